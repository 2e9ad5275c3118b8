using System;
using System.Diagnostics;

namespace FenneTec.Runtime;

/// <summary>
/// Starts and stops activities, and writes their start and stop events to the "FenneTec.Runtime"
/// diagnostic listener when a listener is enabled for them.
/// </summary>
public class FenneTecDiagnosticSource
{
    private static readonly DiagnosticListener _listener = new("FenneTec.Runtime");

    /// <summary>
    /// Starts an activity of that name, as a child of parent when there is one.
    /// </summary>
    public Activity Start(string operationName, Activity parent, Func<ActivityInfo> info)
    {
        var activity = new Activity(operationName);
        if (parent != null)
        {
            activity.SetParentId(parent.Id);
        }

        return _listener.IsEnabled(operationName + ".Start")
            ? _listener.StartActivity(activity, info())
            : activity.Start();
    }

    public void Stop(Activity activity, Func<ActivityInfo> info)
    {
        if (_listener.IsEnabled(activity.OperationName + ".Stop"))
        {
            _listener.StopActivity(activity, info());
        }
        else
        {
            activity.Stop();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace FenneTec.Runtime.StreamProcessing.Tests;

/// <summary>
/// An action and a batch completion that record the bodies they see, and fault when told to.
/// </summary>
public class Recorder : IAction, ICompleteBatches
{
    public List<string> Acted { get; } = new();
    public List<string> Completed { get; } = new();
    public Exception ActionFault { get; set; }
    public Exception CompletionFault { get; set; }

    public Task Action(ActionableContext context)
    {
        Acted.Add(Encoding.UTF8.GetString(context.Body));
        return ActionFault == null ? Task.CompletedTask : Task.FromException(ActionFault);
    }

    public Task Complete(IProcessingContext context)
    {
        Completed.Add(Encoding.UTF8.GetString(context.Body));
        return CompletionFault == null ? Task.CompletedTask : Task.FromException(CompletionFault);
    }
}

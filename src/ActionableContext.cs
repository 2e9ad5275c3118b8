using System.Diagnostics;

namespace FenneTec.Runtime.StreamProcessing;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

public class ActionableContext : IProcessingContext, IControlProcessing
{
    private readonly IList<IControlProcessing> _processingContexts;
    public IDictionary<string, string> Headers { get; set; }
    public byte[] Body { get; set; }
    public object Message { get; set; }

    private readonly TaskCompletionSource<bool> _completion;
    bool IControlProcessing.AutoComplete { get; set; }
    IPipeline IControlProcessing.Pipeline { get; set; }
    bool IControlProcessing.EndOfBatch { get; set; }
    Task IControlProcessing.Task { get; set; }
    Activity IControlProcessing.ActivityTrace { get; set; }

    /// <summary>
    /// Wraps the given contexts, which succeed or fault with this one; it is end of batch when any
    /// of them is. With no contexts it is a message that a source puts into the stream.
    /// </summary>
    public ActionableContext(params IProcessingContext[] contexts)
    {
        _processingContexts = contexts.Select(c => c.GainControl()).ToList();
        _completion = new TaskCompletionSource<bool>();
        IControlProcessing control = this;
        control.Task = _completion.Task;
        control.EndOfBatch = _processingContexts.Any(c => c.EndOfBatch);
    }

    void IControlProcessing.Success()
    {
        foreach (var c in _processingContexts)
        {
            c.Success();
        }

        // TrySetResult leaves an already finished completion unchanged, so repeated or late calls
        // do not throw.
        _completion.TrySetResult(true);
    }

    void IControlProcessing.Fault(Exception ex)
    {
        // Only inner contexts whose tasks are still running are faulted; finished ones keep their
        // outcome.
        foreach (var c in _processingContexts.Where(c => !c.Task.IsCompleted && !c.Task.IsCanceled && !c.Task.IsFaulted))
        {
            c.Fault(ex);
        }

        _completion.TrySetException(ex);
    }
}

/*
 * Maps each incoming processing context to a new actionable context that copies its body, headers
 * and message, turns on auto-completion, and keeps the incoming context's activity trace.
 */
using System;
using System.Reactive.Linq;

namespace FenneTec.Runtime.StreamProcessing;

public class All : IStandingQueryBuilder
{
    public IObservable<ActionableContext> Build(IObservable<IProcessingContext> stream) =>
        stream.Select(PropagateActionableContext);

    private static ActionableContext PropagateActionableContext(IProcessingContext c)
    {
        ActionableContext context = new(c)
        {
            Body = c.Body,
            Headers = c.Headers,
            Message = c.Message
        };

        IControlProcessing control = context.GainControl();
        control.AutoComplete = true;

        // The trace is read from the incoming context's control, so the new context keeps that
        // trace.
        control.ActivityTrace = c.GainControl().ActivityTrace;

        return context;
    }
}

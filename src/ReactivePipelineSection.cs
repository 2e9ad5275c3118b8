/*
 * Resolves a query builder, an action and a batch-completion step from the service provider, then
 * subscribes to a stream of processing contexts and runs the action on each context the query
 * yields. Initialize must run before SubscribeTo, because SubscribeTo uses the fields it sets.
 * Each invocation is traced as a diagnostic activity, and the end-of-batch context also runs the
 * completion step before its outcome is reported.
 */
using FenneTec.Runtime;

namespace FenneTec.Runtime.StreamProcessing;

using System;
using System.Reactive.Linq;
using System.Threading.Tasks;

internal class ReactivePipelineSection : IPipelineSection
{
    private readonly IServiceProvider _resolver;
    private IStandingQueryBuilder _queryBuilder;
    private IAction _action;
    private ICompleteBatches _completion;
    private readonly FenneTecDiagnosticSource _diagnosticSource = new();

    public ReactivePipelineSection(IServiceProvider resolver)
    {
        _resolver = resolver;
    }

    public Task Initialize(string pipelineName, PipelineSectionSettings settings)
    {
        // The cast throws InvalidCastException if the settings are of another section type.
        var reactiveSettings = (ReactivePipelineSectionSettings)settings;

        // An unset type or a null from the provider falls back to All here, and to Noop for the
        // action and completion below.
        _queryBuilder = reactiveSettings.StandingQueryType != null
            ? (IStandingQueryBuilder)_resolver.GetService(reactiveSettings.StandingQueryType) ?? new All()
            : new All();

        _action = reactiveSettings.ActionType != null
            ? (IAction)_resolver.GetService(reactiveSettings.ActionType) ?? new Noop()
            : new Noop();

        _completion = reactiveSettings.CompletionType != null
            ? (ICompleteBatches)_resolver.GetService(reactiveSettings.CompletionType) ?? new Noop()
            : new Noop();

        return Task.CompletedTask;
    }

    public Task SubscribeTo(IObservable<IProcessingContext> stream)
    {
        var query = _queryBuilder.Build(stream);

        var actionName = _action.GetType().Name;

        query
            .Subscribe((r) =>
            {
                // The controlled view supplies the parent trace, the end-of-batch flag and the
                // Success and Fault calls used below.
                var ctx = r.GainControl();

                var activity = _diagnosticSource.Start("Action", ctx.ActivityTrace,
                    () =>
                    {
                        return new ActivityInfo
                        {
                            Name = "Invoke Action",
                            Command = actionName
                        };
                    });
                    
                // A faulted action faults the context; the next continuation runs regardless and
                // checks ctx.Task so it does not then report success.
                _action.Action(r).ContinueWith(t =>
                {
                    if (t.IsFaulted && t.Exception != null)
                    {
                        ctx.Fault(t.Exception);
                    }
                }).ContinueWith(t =>
                {
                    // Only the end-of-batch context runs the completion step before it reports its
                    // outcome; any other context reports success at once unless its action faulted.
                    // Either way the activity is stopped.
                    if (ctx.EndOfBatch)
                    {
                        _completion.Complete(r).ContinueWith(a =>
                        {
                            if (a.IsFaulted && a.Exception != null)
                            {
                                ctx.Fault(a.Exception);
                            }
                            else
                            {
                                ctx.Success();
                            }
                            _diagnosticSource.Stop(activity, () => null);
                        });
                    }
                    else
                    {
                        if (!ctx.Task.IsFaulted)
                        {
                            ctx.Success();
                        }
                        _diagnosticSource.Stop(activity, () => null);
                    }
                });
            });

        // Returns at once; the work happens as the stream pushes items.
        return Task.CompletedTask;
    }
}

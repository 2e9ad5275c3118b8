/*
 * Runs small pipelines end to end: Run builds a reactive-processing configuration, starts it on a
 * Subject and pushes UTF-8 messages with the last marked as ending the batch. Each test then waits
 * on message tasks under a shared limit and checks what a Recorder saw, how faults surface and
 * which activities started.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace FenneTec.Runtime.StreamProcessing.Tests;

public class PipelineTests
{
    /// <summary>
    /// Bounds every wait, so a task that never finishes fails the test instead of hanging it.
    /// </summary>
    private static readonly TimeSpan _limit = TimeSpan.FromSeconds(10);

    [Fact]
    public async Task ActsOnEachMessageAndCompletesTheBatchOnTheLast()
    {
        var recorder = new Recorder();
        var trace = new Activity("Message").Start();
        var starts = new ConcurrentQueue<(Activity Activity, ActivityInfo Info)>();
        IDisposable events = null;
        // AllListeners calls back for listeners that already exist as well as later ones, so the
        // static FenneTec.Runtime listener is found either way; subscribing without a predicate
        // enables all its events, sending FenneTecDiagnosticSource down its StartActivity path.
        using (DiagnosticListener.AllListeners.Subscribe(l =>
               {
                   if (l.Name == "FenneTec.Runtime")
                   {
                       events = l.Subscribe(e =>
                       {
                           if (e.Key == "Action.Start")
                           {
                               // StartActivity starts the activity before writing the event, so
                               // Activity.Current here is the new one.
                               starts.Enqueue((Activity.Current, (ActivityInfo)e.Value));
                           }
                       });
                   }
               }))
        {
            ActionableContext[] messages = await Run(r => r.RespondUsing(recorder).CompleteBatchesWith(recorder),
                trace, "a", "b", "c");

            await Task.WhenAll(messages.Select(m => m.GainControl().Task)).WaitAsync(_limit);
            Assert.True(SpinWait.SpinUntil(() => starts.All(s => s.Activity.IsStopped), _limit));
            events.Dispose();
        }

        Assert.Equal(new[] { "a", "b", "c" }, recorder.Acted);
        Assert.Equal(new[] { "c" }, recorder.Completed);
        // Each of the three messages must yield an Action.Start whose activity's parent is trace,
        // named Invoke Action with Recorder as command.
        Assert.Equal(3, starts.Count(s => s.Activity.ParentId == trace.Id
                                          && s.Info.Name == "Invoke Action"
                                          && s.Info.Command == nameof(Recorder)));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public async Task FaultsTheMessageWhenTheActionOrTheCompletionFaults(bool actionFaults)
    {
        var fault = new InvalidOperationException("boom");
        var recorder = new Recorder
        {
            ActionFault = actionFaults ? fault : null,
            CompletionFault = actionFaults ? null : fault
        };

        ActionableContext[] messages = await Run(r => r.RespondUsing(recorder).CompleteBatchesWith(recorder),
            null, "a");

        Task task = messages[0].GainControl().Task;
        await Assert.ThrowsAnyAsync<Exception>(() => task.WaitAsync(_limit));
        // Flatten unwraps nested AggregateExceptions, so the check holds however deeply the fault
        // is wrapped.
        Assert.Contains(fault, task.Exception.Flatten().InnerExceptions);
    }

    [Fact]
    public async Task RunsWithTheDefaultsWhenNothingIsConfigured()
    {
        ActionableContext[] messages = await Run(_ => { }, null, "a");

        await messages[0].GainControl().Task.WaitAsync(_limit);
    }

    private static async Task<ActionableContext[]> Run(Action<ReactiveProcessingConfiguration> configure,
        Activity trace, params string[] bodies)
    {
        var configuration = new PipelineConfiguration(new ServiceCollection()).EnableReactiveProcessing(configure);
        var stream = new Subject<IProcessingContext>();
        await new Pipeline("test", configuration).Start(stream);

        ActionableContext[] messages = bodies
            .Select(b => new ActionableContext { Body = Encoding.UTF8.GetBytes(b) })
            .ToArray();
        messages[^1].GainControl().EndOfBatch = true;
        foreach (ActionableContext message in messages)
        {
            message.GainControl().ActivityTrace = trace;
            stream.OnNext(message);
        }

        return messages;
    }
}

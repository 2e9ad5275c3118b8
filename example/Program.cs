/*
 * Reads every line of standard input, turns each into a message, marks the last as ending the
 * batch, pushes them through a started reactive pipeline, and reports whether that last message
 * succeeded or faulted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Text;
using FenneTec.Runtime;
using FenneTec.Runtime.StreamProcessing;
using FenneTec.Runtime.StreamProcessing.Example;
using Microsoft.Extensions.DependencyInjection;

// Each line of standard input is one message; the last one ends the batch.
var configuration = new PipelineConfiguration(new ServiceCollection())
    .EnableReactiveProcessing(r => r
        .InterpretMessagesUsing<All>()
        .RespondUsing(new PrintBody())
        .CompleteBatchesWith<PrintBatchComplete>());

// A Subject does not replay, so the pipeline must be started and subscribed before any OnNext.
var stream = new Subject<IProcessingContext>();
await new Pipeline("example", configuration).Start(stream);

var lines = new List<string>();
for (string line; (line = Console.ReadLine()) != null;)
{
    lines.Add(line);
}

List<ActionableContext> messages = lines
    .Select(l => new ActionableContext { Body = Encoding.UTF8.GetBytes(l) })
    .ToList();
// Set before pushing anything; empty input throws here.
IControlProcessing last = messages[^1].GainControl();
last.EndOfBatch = true;
messages.ForEach(stream.OnNext);

try
{
    await last.Task;
    Console.WriteLine("Succeeded");
}
catch (Exception ex)
{
    Console.WriteLine($"Faulted: {ex.Message}");
}

using System;
using System.Threading.Tasks;

namespace FenneTec.Runtime.StreamProcessing.Example;

/// <summary>
/// Prints that the batch is complete.
/// </summary>
public class PrintBatchComplete : ICompleteBatches
{
    public Task Complete(IProcessingContext context)
    {
        Console.WriteLine("Batch complete");
        return Task.CompletedTask;
    }
}

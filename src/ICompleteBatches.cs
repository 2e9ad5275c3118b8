/*
 * Contract for asynchronously completing a batch for a processing context.
 */
using System.Threading.Tasks;

namespace FenneTec.Runtime.StreamProcessing;

public interface ICompleteBatches
{
    Task Complete(IProcessingContext context);
}

/*
 * Serves as both an action and a batch completer, returning already completed tasks.
 */
using System.Threading.Tasks;

namespace FenneTec.Runtime.StreamProcessing;

internal class Noop : IAction, ICompleteBatches
{
    public Task Action(ActionableContext context) => Task.CompletedTask;
    public Task Complete(IProcessingContext context) => Task.CompletedTask;
}

/*
 * Contract for asynchronously handling one actionable context.
 */
using System.Threading.Tasks;

namespace FenneTec.Runtime.StreamProcessing;

public interface IAction
{
    Task Action(ActionableContext context);
}

/*
 * Declares no members; contexts hold their pipeline through this type.
 */
namespace FenneTec.Runtime;

public interface IPipeline
{
}

/*
 * A list of types with no members beyond List<System.Type>.
 */
using System.Collections.Generic;

namespace FenneTec.Runtime.StreamProcessing;

internal class StandingQueryTypes : List<System.Type>
{
}

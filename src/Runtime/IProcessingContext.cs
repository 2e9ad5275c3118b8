using System.Collections.Generic;

namespace FenneTec.Runtime;

/// <summary>
/// One message in a pipeline's stream.
/// </summary>
public interface IProcessingContext
{
    IDictionary<string, string> Headers { get; set; }
    byte[] Body { get; set; }
    object Message { get; set; }
}

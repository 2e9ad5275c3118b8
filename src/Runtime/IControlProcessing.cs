using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace FenneTec.Runtime;

/// <summary>
/// The control side of a message: its outcome, its batch and its trace.
/// </summary>
public interface IControlProcessing
{
    bool AutoComplete { get; set; }
    IPipeline Pipeline { get; set; }
    bool EndOfBatch { get; set; }

    /// <summary>
    /// Finishes when the message is reported as succeeded or faulted.
    /// </summary>
    Task Task { get; set; }

    Activity ActivityTrace { get; set; }
    void Success();
    void Fault(Exception ex);
}

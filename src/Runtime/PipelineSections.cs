using System.Collections.Generic;

namespace FenneTec.Runtime;

/// <summary>
/// The settings of each section of a pipeline, in the order they start.
/// </summary>
public class PipelineSections : List<PipelineSectionSettings>
{
}

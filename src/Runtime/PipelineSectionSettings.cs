namespace FenneTec.Runtime;

public class PipelineSectionSettings
{
    /// <summary>
    /// The section's type, which the pipeline resolves as its IPipelineSection.
    /// </summary>
    public System.Type Type { get; set; }
}

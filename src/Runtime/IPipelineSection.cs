using System;
using System.Threading.Tasks;

namespace FenneTec.Runtime;

/// <summary>
/// A part of a pipeline, set up from its settings and then subscribed to the pipeline's stream.
/// </summary>
public interface IPipelineSection
{
    Task Initialize(string pipelineName, PipelineSectionSettings settings);
    Task SubscribeTo(IObservable<IProcessingContext> stream);
}

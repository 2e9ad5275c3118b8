using System;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;

namespace FenneTec.Runtime;

/// <summary>
/// Starts the sections of a configuration on a stream of messages.
/// </summary>
public class Pipeline : IPipeline
{
    private readonly string _name;
    private readonly PipelineConfiguration _configuration;

    public Pipeline(string name, PipelineConfiguration configuration)
    {
        _name = name;
        _configuration = configuration;
    }

    /// <summary>
    /// Builds the services, then initializes each section with its settings and subscribes it to
    /// the stream, in the order of PipelineSections.
    /// </summary>
    public async Task Start(IObservable<IProcessingContext> stream)
    {
        IServiceProvider provider = _configuration.ServiceCollection.BuildServiceProvider();
        foreach (PipelineSectionSettings entry in _configuration.PipelineSections)
        {
            var section = (IPipelineSection)provider.GetRequiredService(entry.Type);
            await section.Initialize(_name, entry);
            await section.SubscribeTo(stream);
        }
    }
}

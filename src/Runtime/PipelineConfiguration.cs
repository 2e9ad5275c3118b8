using System.Collections.Generic;
using FenneTec.Runtime.ConfigurationSettings;
using Microsoft.Extensions.DependencyInjection;

namespace FenneTec.Runtime;

/// <summary>
/// What a pipeline is built from: its services and its sections.
/// </summary>
public class PipelineConfiguration : SettingsRoot
{
    public PipelineConfiguration(IServiceCollection serviceCollection) : base(new Dictionary<string, object>()) =>
        ServiceCollection = serviceCollection;

    public IServiceCollection ServiceCollection { get; }
    public PipelineSections PipelineSections { get; } = new();
}

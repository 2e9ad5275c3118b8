/*
 * Builds its settings root from the pipeline's settings and keeps the pipeline configuration,
 * which the selector extensions use to reach services and sections.
 */
using FenneTec.Runtime.ConfigurationSettings;

namespace FenneTec.Runtime.StreamProcessing;

public class ReactiveProcessingConfiguration : SettingsRoot
{
    internal ReactiveProcessingConfiguration(PipelineConfiguration configuration) : base(configuration.Settings) =>
        Configuration = configuration;

    internal PipelineConfiguration Configuration { get; }
}

/*
 * Wraps a pipeline configuration and hands its settings to the base extension point, so the
 * reactive setters can reach the pipeline and its services.
 */
using FenneTec.Runtime.ConfigurationSettings;

namespace FenneTec.Runtime.StreamProcessing
{
    public class StreamProcessingPipelineReactiveExtensionPoint : SettingsExtensionPoint
    {
        internal StreamProcessingPipelineReactiveExtensionPoint( StreamProcessingPipelineConfiguration configuration )
            : base( configuration.Settings )
        {
            Configuration = configuration;
        }

        internal StreamProcessingPipelineConfiguration Configuration
        {
            get;
        }
    }
}

/*
 * Exposes reactive processing settings from a pipeline extension point's settings and keeps that
 * pipeline reachable internally.
 */
using FenneTec.Runtime.ConfigurationSettings;

namespace FenneTec.Runtime.StreamProcessing
{
    public class ReactiveProcessingExtensionPoint : SettingsExtensionPoint
    {
        /// <summary>
        /// A null configuration throws here, since its Settings are read before the base
        /// constructor runs.
        /// </summary>
        internal ReactiveProcessingExtensionPoint(StreamProcessingPipelineExtensionPoint configuration) : base(configuration.Settings)
        {
            Configuration = configuration;
        }

        internal StreamProcessingPipelineExtensionPoint Configuration { get; }
    }
}

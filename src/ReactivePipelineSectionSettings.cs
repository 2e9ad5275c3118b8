/*
 * Section settings that hold the standing query, action and completion types chosen through the
 * reactive configuration extensions.
 */
using FenneTec.Runtime.ConfigurationSettings;

namespace FenneTec.Runtime.StreamProcessing;

internal class ReactivePipelineSectionSettings : PipelineSectionSettings
{
    public System.Type StandingQueryType { get; set; }
    public System.Type ActionType { get; set; }
    public System.Type CompletionType { get; set; }
}

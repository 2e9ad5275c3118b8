using System.Collections.Generic;

namespace FenneTec.Runtime.ConfigurationSettings;

/// <summary>
/// Built on a settings store, which configurations built from one another share.
/// </summary>
public class SettingsRoot
{
    public SettingsRoot(IDictionary<string, object> settings) => Settings = settings;

    public IDictionary<string, object> Settings { get; }
}

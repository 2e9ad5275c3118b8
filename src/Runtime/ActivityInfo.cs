namespace FenneTec.Runtime;

/// <summary>
/// The payload of an activity's diagnostic events.
/// </summary>
public class ActivityInfo
{
    public string Name { get; set; }
    public string Command { get; set; }
}

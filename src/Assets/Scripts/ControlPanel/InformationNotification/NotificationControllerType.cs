/// <summary>
/// Lists three control kinds: Throttle, Break and AutoSteering.
/// </summary>
public enum NOTIFICATIONCONTROLLERTYPE
{
    Throttle,
    Break,
    AutoSteering
}

/// <summary>
/// The four track part kinds, numbered 0 to 3.
/// </summary>
public enum TrackPartTypes
{
    Hill = 0,
    CheckPointArea = 1,
    JumpArea = 2,
    Finish = 3
}

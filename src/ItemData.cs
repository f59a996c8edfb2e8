/*
 * Holds one placed item: an ID, written as an XML attribute, plus a position offset and Euler
 * rotation that the visualizer applies relative to its section's frame.
 */
using System.Xml.Serialization;

public class ItemData
{
    [XmlAttribute("itemID")]
    public uint ItemID;

    public float OffSet_X;
    public float OffSet_Y;
    public float OffSet_Z;
    public float Rotation_X;
    public float Rotation_Y;
    public float Rotation_Z;

    internal void ResetValues()
    {
        OffSet_X = 0.0f;
        OffSet_Y = 0.0f;
        OffSet_Z = 0.0f;
        Rotation_X = 0.0f;
        Rotation_Y = 0.0f;
        Rotation_Z = 0.0f;
    }

    public void Initialize()
    {
        ItemID = 0;
        ResetValues();
    }
}

/*
 * Serializable track section: a name, an id, an offset, and the lists of parts and items it holds.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class TrackSectionData
{
    /// <summary>
    /// Shared by all instances and only counts up, giving default names Section_0, Section_1 and so
    /// on. XmlSerializer also runs the constructor when loading, so loads advance it too before the
    /// stored name replaces the default.
    /// </summary>
    static uint _counter = 0;

    [XmlAttributeAttribute("SectionID")]
    public int SectionID;
	public string SectionName;

	public float OffSet_X, OffSet_Y, OffSet_Z;

	[XmlArray("TrackParts"), XmlArrayItem("TrackPart")]
	public List<TrackPartData> TrackParts;

    [XmlArray("TrackItems"), XmlArrayItem("TrackItem")]
    public List<ItemData> Items;

    public TrackSectionData()
    {
        TrackParts = new List<TrackPartData>();
        Items = new List<ItemData>();
        SectionName = "Section_" + (_counter++).ToString();
    }

    public void GenerateGuidID()
    {
        System.Guid guid = System.Guid.NewGuid();
        SectionID = guid.GetHashCode();
    }

    /// <summary>
    /// Gives a new id and zeroes the offset; the name and lists stay as they were.
    /// </summary>
    public void Initialize()
    {
        GenerateGuidID();
        OffSet_X = 0.0f;
        OffSet_Y = 0.0f;
        OffSet_Z = 0.0f;
    }
}

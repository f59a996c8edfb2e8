/*
 * A track's name and its ordered sections, serialized to XML as a TrackSections element of
 * TrackSection items; Initialize renames it and empties the list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class TrackData
{
    public string RoadName;

    [XmlArray("TrackSections"), XmlArrayItem("TrackSection")]
    public List<TrackSectionData> TrackSections = new List<TrackSectionData>();

    public void Initialize(string name)
    {
        RoadName = name;
        TrackSections.Clear();
    }
}

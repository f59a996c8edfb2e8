/*
 * One track-list entry for XML. TrackID is written as an attribute, and the other public fields as
 * child elements.
 */
using System.Xml.Serialization;

public class TrackListXMLTrack
{
    [XmlAttribute("TrackID")]
    public int TrackID;
    public TrackDifficulty TrackDifficultyLevel;
    public string TrackXMLFilename;
    public int TrackThemeID;

    public string TrackThemeText;
    public string TrackInfoText;
    public string TrackImageFilename;

    public float WinTime;
    public int WinMoney;
    public float LastTime;
    public int LastMoney;
}

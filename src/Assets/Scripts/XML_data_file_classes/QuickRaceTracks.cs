/*
 * XML root with a version string and a list of track themes. Initialize sets the version and
 * starts an empty theme list.
 */
using System; 
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRoot("QuickRaceTracks")]
public class QuickRaceTracks 
{ 
    public string Version;

    [XmlArray("TrackThemes")] 
    [XmlArrayItem("TrackTheme")]
    public List<TrackTheme> TrackThemes;
 
    public void Initialize(string version) 
    { 
      Version = version; 
      TrackThemes = new List<TrackTheme>(); 
    }
}

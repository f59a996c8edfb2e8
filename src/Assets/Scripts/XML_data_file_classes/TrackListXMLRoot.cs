/*
 * XML root for the track list: a version string and a list of Track entries.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlRoot("TrackList")]
public class TrackListXMLRoot
{
    public string Version;
    [XmlArray("TrackList")]
    [XmlArrayItem("Track")]
    public List<TrackListXMLTrack> TrackList;
}

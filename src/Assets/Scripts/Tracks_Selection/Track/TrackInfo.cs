using System.Xml.Serialization;

/// <summary>
/// XML element for one track. TrackID is written as an attribute and the other fields as child
/// elements.
/// </summary>
public class TrackInfo {
  [XmlAttribute("TrackID")]
  public int TrackID; 

  public string TrackLoadName;
  public string TrackName;
  public string TrackDescription;
  public string TrackPicture;

  /// <summary>
  /// XmlSerializer needs this public parameterless constructor.
  /// </summary>
  public TrackInfo() 
  { 
    // empty
  }
}

// Static classes are sealed and therefore cannot be inherited
public static class TrackInfoLoader
{
  private static bool loaded = false;

  public static TrackXMLDataStorage TrackXMLDataStorage = null;

  /// <summary>
  /// Loads only once. After a success, calls return true without reloading, while a failure is
  /// retried on the next call.
  /// </summary>
  public static bool LoadTrackInfo()
  {
    if(loaded) 
    {
      return true; // Already initialized the track info 
    }

    TrackXMLDataStorage = new TrackXMLDataStorage(); 

    if(TrackXMLDataStorage.LoadQuickRaceTrackInfoFromResource()) 
    { 
      loaded = true; 
      return true; 
    } 
         
    return false;
  } 
} 

/*
 * XML theme entry with ThemeID as an attribute and a nested TrackInfo list. XmlSerializer uses the
 * empty constructor, while Initialize sets the name and an empty list.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
 
public class TrackTheme
{ 
  [XmlAttribute("ThemeID")]
  public int ThemeID;
  public string ThemeName;
  public string ThemeDescription;
  public string ThemePicture;

  [XmlArray("TrackInfos")] 
  [XmlArrayItem("TrackInfo")]
  public List<TrackInfo> TrackInfos;

  public TrackTheme() 
  { 
    // Empty 
  }

  public void Initialize(string themeName) 
  { 
    ThemeName = themeName; 
    TrackInfos = new List<TrackInfo>(); 
  }
}

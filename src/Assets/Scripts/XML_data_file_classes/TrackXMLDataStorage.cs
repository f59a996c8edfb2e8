/*
 * Keeps the track list in memory and fills it from one of three sources: a bundled TextAsset named
 * TrackInfo, a TrackInfo.xml file under PathForSaving, or a built-in set of twelve entries. Each
 * loader replaces TrackListXMLRootData and sets it to null when its source is missing. Save writes
 * the data to the same path that LoadTrackInfo reads. StartNew and AddVersionnumbers only change
 * memory, so their effect lasts only after a Save.
 */
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using UnityEngine;

public class TrackXMLDataStorage
{
    /// <summary>
    /// In the editor, Application.dataPath is the project's Assets folder, so files go to
    /// Assets/Resources. Once Unity imports a file there, Resources.Load can find it as an asset.
    /// </summary>
    public string PathForSaving = Application.dataPath + "/Resources";

    /// <summary>
    /// Only this class replaces the root object. Callers read it and may edit its contents.
    /// </summary>
    public TrackListXMLRoot TrackListXMLRootData { get; private set; }

    /// <summary>
    /// Loads the TextAsset named TrackInfo from any Resources folder. A missing asset clears the
    /// data and returns false. Malformed XML makes Deserialize throw rather than return false.
    /// </summary>
    public bool LoadQuickRaceTrackInfoFromResource() {
        TextAsset textAsset = Resources.Load<TextAsset>("TrackInfo");
        if (textAsset != null)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(TrackListXMLRoot));

            Debug.Log("Loading QuickRaceTrackInfo from resources.\n");

            TrackListXMLRootData = serializer.Deserialize(new StringReader(textAsset.text)) as TrackListXMLRoot;

            return true; 
        }

        Debug.LogWarning("Can't load QuickRaceTrackInfo from resources.\n");

        TrackListXMLRootData = null; 

        return false;
    }

    /// <summary>
    /// Replaces the data with version "0" and twelve entries with IDs 1 to 12, added in ascending
    /// order, with file names ag1 to ag12. The theme ID always matches the image: 0 goes with
    /// Desert, 1 with CoastalCliffs and 2 with BigCrater. WinMoney follows difficulty (1000 Easy,
    /// 1500 Medium, 2000 Hard), LastMoney is a tenth of it, and WinTime is always below LastTime.
    /// Example: track 1 is 34 for 1000 and 48 for 100.
    /// </summary>
    internal void StartNew()
    {
        TrackListXMLRootData = new TrackListXMLRoot();
        TrackListXMLRootData.Version = "0";
        TrackListXMLRootData.TrackList = new System.Collections.Generic.List<TrackListXMLTrack>();

        // Each entry is its own object, so editing one field changes one list entry only.
        TrackListXMLTrack track1 = new TrackListXMLTrack();
        TrackListXMLTrack track2 = new TrackListXMLTrack();
        TrackListXMLTrack track3 = new TrackListXMLTrack();
        TrackListXMLTrack track4 = new TrackListXMLTrack();
        TrackListXMLTrack track5 = new TrackListXMLTrack();
        TrackListXMLTrack track6 = new TrackListXMLTrack();
        TrackListXMLTrack track7 = new TrackListXMLTrack();
        TrackListXMLTrack track8 = new TrackListXMLTrack();
        TrackListXMLTrack track9 = new TrackListXMLTrack();
        TrackListXMLTrack track10 = new TrackListXMLTrack();
        TrackListXMLTrack track11 = new TrackListXMLTrack();
        TrackListXMLTrack track12 = new TrackListXMLTrack();

        track1.TrackID = 1;
        track1.TrackDifficultyLevel = TrackDifficulty.Easy;
        track1.TrackXMLFilename = "ag1";
        track1.TrackThemeID = 0;
        track1.TrackThemeText = "Smuggler's Moon - Rookie Series";
        track1.TrackInfoText = "Some best racers have started their racing career here.";
        track1.TrackImageFilename = "Desert";
        track1.WinTime = 34;
        track1.WinMoney = 1000;
        track1.LastTime = 48;
        track1.LastMoney = 100;
        TrackListXMLRootData.TrackList.Add(track1);

        track2.TrackID = 2;
        track2.TrackDifficultyLevel = TrackDifficulty.Easy;
        track2.TrackXMLFilename = "ag2";
        track2.TrackThemeID = 1;
        track2.TrackThemeText = "Planet Rossak - Rookie Series";
        track2.TrackInfoText = "They say that some locals can predict the future.";
        track2.TrackImageFilename = "CoastalCliffs";
        track2.WinTime = 35;
        track2.WinMoney = 1000;
        track2.LastTime = 48;
        track2.LastMoney = 100;
        TrackListXMLRootData.TrackList.Add(track2);

        track3.TrackID = 3;
        track3.TrackDifficultyLevel = TrackDifficulty.Medium;
        track3.TrackXMLFilename = "ag3";
        track3.TrackThemeID = 2;
        track3.TrackThemeText = "Kelewan Crater - Expert series";
        track3.TrackInfoText = "Huge crater in middle of great Empire is great place for racing.";
        track3.TrackImageFilename = "BigCrater";
        track3.WinTime = 38;
        track3.WinMoney = 1500;
        track3.LastTime = 50;
        track3.LastMoney = 150;
        TrackListXMLRootData.TrackList.Add(track3);

        track4.TrackID = 4;
        track4.TrackDifficultyLevel = TrackDifficulty.Hard;
        track4.TrackXMLFilename = "ag4";
        track4.TrackThemeID = 0;
        track4.TrackThemeText = "Smuggler's Moon - Master Series";
        track4.TrackInfoText = "Harder ride means bigger prices, even here in middle of desert.";
        track4.TrackImageFilename = "Desert";
        track4.WinTime = 40;
        track4.WinMoney = 2000;
        track4.LastTime = 52;
        track4.LastMoney = 200;
        TrackListXMLRootData.TrackList.Add(track4);

        track5.TrackID = 5;
        track5.TrackDifficultyLevel = TrackDifficulty.Hard;
        track5.TrackXMLFilename = "ag5";
        track5.TrackThemeID = 1;
        track5.TrackThemeText = "Planet Rossak - Master Series";
        track5.TrackInfoText = "It's not easy to predict how drivers survive on this track.";
        track5.TrackImageFilename = "CoastalCliffs";
        track5.WinTime = 42;
        track5.WinMoney = 2000;
        track5.LastTime = 54;
        track5.LastMoney = 200;
        TrackListXMLRootData.TrackList.Add(track5);

        track6.TrackID = 6;
        track6.TrackDifficultyLevel = TrackDifficulty.Easy;
        track6.TrackXMLFilename = "ag6";
        track6.TrackThemeID = 2;
        track6.TrackThemeText = "Kelewan Crater - Rookie series";
        track6.TrackInfoText = "Huge crater in middle of great Empire is great place for racing.";
        track6.TrackImageFilename = "BigCrater";
        track6.WinTime = 34;
        track6.WinMoney = 1000;
        track6.LastTime = 48;
        track6.LastMoney = 100;
        TrackListXMLRootData.TrackList.Add(track6);

        track7.TrackID = 7;
        track7.TrackDifficultyLevel = TrackDifficulty.Easy;
        track7.TrackXMLFilename = "ag7";
        track7.TrackThemeID = 0;
        track7.TrackThemeText = "Smuggler's Moon - Rookie series";
        track7.TrackInfoText = "Some best racers have started their racing career here.";
        track7.TrackImageFilename = "Desert";
        track7.WinTime = 37;
        track7.WinMoney = 1000;
        track7.LastTime = 50;
        track7.LastMoney = 100;
        TrackListXMLRootData.TrackList.Add(track7);

        track8.TrackID = 8;
        track8.TrackDifficultyLevel = TrackDifficulty.Hard;
        track8.TrackXMLFilename = "ag8";
        track8.TrackThemeID = 0;
        track8.TrackThemeText = "Smuggler's Moon - Master series";
        track8.TrackInfoText = "Some best racers have started their racing career here.";
        track8.TrackImageFilename = "Desert";
        track8.WinTime = 41;
        track8.WinMoney = 2000;
        track8.LastTime = 53;
        track8.LastMoney = 200;
        TrackListXMLRootData.TrackList.Add(track8);

        track9.TrackID = 9;
        track9.TrackDifficultyLevel = TrackDifficulty.Hard;
        track9.TrackXMLFilename = "ag9";
        track9.TrackThemeID = 2;
        track9.TrackThemeText = "Kelewan Crater - Master Series";
        track9.TrackInfoText = "It's not easy to predict how drivers survive on this track.";
        track9.TrackImageFilename = "BigCrater";
        track9.WinTime = 38;
        track9.WinMoney = 2000;
        track9.LastTime = 50;
        track9.LastMoney = 200;
        TrackListXMLRootData.TrackList.Add(track9);

        track10.TrackID = 10;
        track10.TrackDifficultyLevel = TrackDifficulty.Medium;
        track10.TrackXMLFilename = "ag10";
        track10.TrackThemeID = 0;
        track10.TrackThemeText = "Smuggler's Moon - Expert Series";
        track10.TrackInfoText = "Some best racers have started their racing career here.";
        track10.TrackImageFilename = "Desert";
        track10.WinTime = 43;
        track10.WinMoney = 1500;
        track10.LastTime = 55;
        track10.LastMoney = 150;
        TrackListXMLRootData.TrackList.Add(track10);

        track11.TrackID = 11;
        track11.TrackDifficultyLevel = TrackDifficulty.Medium;
        track11.TrackXMLFilename = "ag11";
        track11.TrackThemeID = 1;
        track11.TrackThemeText = "Planet Rossak - Expert Series";
        track11.TrackInfoText = "It's not easy to predict how drivers survive on this track.";
        track11.TrackImageFilename = "CoastalCliffs";
        track11.WinTime = 43;
        track11.WinMoney = 1500;
        track11.LastTime = 55;
        track11.LastMoney = 150;
        TrackListXMLRootData.TrackList.Add(track11);

        // Tracks 10 and 12 share a theme text, so entries are told apart by TrackID, not by text.
        track12.TrackID = 12;
        track12.TrackDifficultyLevel = TrackDifficulty.Medium;
        track12.TrackXMLFilename = "ag12";
        track12.TrackThemeID = 0;
        track12.TrackThemeText = "Smuggler's Moon - Expert Series";
        track12.TrackInfoText = "Some best racers have started their racing career here.";
        track12.TrackImageFilename = "Desert";
        track12.WinTime = 40;
        track12.WinMoney = 1500;
        track12.LastTime = 52;
        track12.LastMoney = 150;
        TrackListXMLRootData.TrackList.Add(track12);
    }

    /// <summary>
    /// Parses the version as an int and stores it plus one as a string, so "0" becomes "1". A null
    /// or non-numeric version makes int.Parse throw, and a null root fails before that.
    /// </summary>
    internal void AddVersionnumbers()
    {
        TrackListXMLRootData.Version = (int.Parse(TrackListXMLRootData.Version) + 1).ToString();
    }

    /// <summary>
    /// Reads TrackInfo.xml from PathForSaving. A missing file sets the data to null and returns
    /// false, which the editor shows as a load error.
    /// </summary>
    public bool LoadTrackInfo()
    {
        string filePath = SavePathFromName("TrackInfo");

        if (File.Exists(filePath)) { 
          XmlSerializer serializer = new XmlSerializer(typeof(TrackListXMLRoot));

          // The using block closes the file even when Deserialize throws on malformed XML.
          using (FileStream fileStream = new FileStream(filePath, FileMode.Open))
          {
            Debug.Log("Loading from " + filePath + "\n");

            TrackListXMLRootData = serializer.Deserialize(fileStream) as TrackListXMLRoot;

            return true;
          }
        }

        Debug.LogWarning("Can't find file " + filePath + ".\n");

        TrackListXMLRootData = null;

        return false;
    }

    public bool Save()
    {
        // With no data there is nothing to serialize, so no file is created or overwritten.
        if (TrackListXMLRootData == null) 
        {
          Debug.LogWarning("Nothing to save. Please create new track first.\n");
          return false;
        }

        string filePath = SavePathFromName("TrackInfo");

        // Writes indented UTF-8 with an XML declaration at the top.
        XmlWriterSettings xmlWriterSettings = new XmlWriterSettings()
        {
            Indent = true,
            OmitXmlDeclaration = false,
            Encoding = Encoding.UTF8
        };

        XmlSerializer trackListDataSerializer = new XmlSerializer(typeof(TrackListXMLRoot));

        // FileMode.Create truncates an existing TrackInfo.xml, so earlier contents are replaced,
        // not merged.
        using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
        {
          // The XmlWriter is disposed before the FileStream, which flushes its buffered output
          // into the file first.
          using (XmlWriter xmlWriter = XmlWriter.Create(fileStream, xmlWriterSettings))
          {
            trackListDataSerializer.Serialize(xmlWriter, TrackListXMLRootData);
            Debug.Log("Saving to file " + filePath + " done.\n");
          }
        }

        return true;
    }

    /// <summary>
    /// Joins with a slash and adds .xml, so "TrackInfo" becomes PathForSaving + "/TrackInfo.xml".
    /// </summary>
    private string SavePathFromName(string name)
    {
        return PathForSaving + "/" + name + ".xml";
    }
}

/*
 * Reads and writes tracks and section prefabs as XML files in the project's Resources folder. It
 * keeps one current track, RoadData with its Name; Load, LoadResource, CreateNew and LoadFromText
 * set both on success and clear both on failure. Save writes the current track back. Section
 * prefabs are stored in the same folder with an SPF_ prefix and never touch the current track. The
 * list methods scan the folder and separate the two kinds of file.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

public class XMLDataStorage
{
    public TrackData RoadData { get; private set; }
    public string Name { get; private set; }

    /// <summary>
    /// In the editor, Application.dataPath is the project's Assets folder, so files written here
    /// also sit under Resources, where LoadResource can find them by name.
    /// </summary>
    public string PathForTracks = Application.dataPath + "/Resources";

    string PathFromName(string name)
    {
        return PathForTracks + "/" + name + ".xml";
    }

    public void Save()
    {
        // Needs a current track set by CreateNew or one of the load methods.
        if (RoadData == null || string.IsNullOrEmpty(Name))
        {
            Debug.LogWarning("Nothing to save. Please create new track first.\n");
            return;
        }

        string path = PathFromName(Name);

        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Indent = true;
        settings.OmitXmlDeclaration = false;
        settings.Encoding = Encoding.UTF8;

        XmlSerializer serializer = new XmlSerializer(typeof(TrackData));
        // FileMode.Create overwrites an existing file of the same name.
        using (FileStream stream = new FileStream(path, FileMode.Create))
        {
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                serializer.Serialize(writer, RoadData);
                Debug.Log("Saving to file " + path + " done.\n");
            }
        }

    }

    /// <summary>
    /// Opens the file only if it exists; on success, the current track and Name are replaced.
    /// </summary>
    public bool Load(string name)
    {
        string path = PathFromName(name);

        if(File.Exists(path))
        {
            XmlSerializer serializer = new XmlSerializer(typeof(TrackData));
            using (FileStream stream = new FileStream(path, FileMode.Open))
            {
                Debug.Log("Loading from " + path + "\n");
                RoadData = serializer.Deserialize(stream) as TrackData;
                Name = name;
                return true;
            }
        }
        else
        {
            Debug.LogWarning("Can't find file " + path + ".\n");
            RoadData = null;
            Name = null;
            return false;
        }

    }

    public bool LoadResource(string name)
    {
        // Resources.Load takes the name without the .xml extension, relative to a Resources
        // folder, and returns null when nothing matches; that null is reported as failure.
        TextAsset textAsset = Resources.Load<TextAsset>(name);

        if (textAsset != null)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(TrackData));

            Debug.Log("Loading track " + name + " from resources.\n");
            RoadData = serializer.Deserialize(new StringReader(textAsset.text)) as TrackData;
            Name = name;
            return true;
        }
        else
        {
            Debug.LogWarning("Can't load track " + name + " from resources.\n");
            RoadData = null;
            Name = null;
            return false;
        }

    }

    /// <summary>
    /// Only checks that the name is free and builds an empty track in memory; nothing is written
    /// until Save.
    /// </summary>
    public bool CreateNew(string name)
    {
        string path = PathFromName(name);

        if (File.Exists(path))
        {
            Debug.LogWarning("File " + path + " already exist. Choose different name or load track.\n");
            RoadData = null;
            Name = null;
            return false;
        }
        else
        {
            RoadData = new TrackData();
            RoadData.Initialize(name);
            Name = name;
            return true;
        }

    }

	public bool LoadFromText(string text)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(TrackData));
		XmlReaderSettings readerSettings = new XmlReaderSettings();
		// With XmlResolver set to null, the reader does not fetch external resources the document
		// refers to.
		readerSettings.XmlResolver = null;
		RoadData = serializer.Deserialize(XmlReader.Create(new StringReader(text), readerSettings)) as TrackData;

		// The file name comes from the track name inside the text. If that file already exists,
		// the parsed data is discarded and the current track cleared.
		string path = PathFromName(RoadData.RoadName);
		if (File.Exists(path))
		{
			Debug.LogWarning("File " + path + " already exist. Choose different name or load track.\n");
			RoadData = null;
			Name = null;
			return false;
		}
		else
		{
			Name = RoadData.RoadName;
			return true;
		}
	}

    #region Section Prefab save/load
    /// <summary>
    /// Writes a section prefab to SPF_&lt;name&gt;.xml, overwriting any file of that name.
    /// </summary>
    public void Save(RoadSectionPrefab roadSectionPrefab)
    {
        if (roadSectionPrefab == null || string.IsNullOrEmpty(roadSectionPrefab.SectionPrefabName))
        {
            Debug.LogWarning("Nothing to save. Create section and give it name when saving.\n");
            return;
        }

        string path = PathFromName("SPF_" + roadSectionPrefab.SectionPrefabName);

        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Indent = true;
        settings.OmitXmlDeclaration = false;
        settings.Encoding = Encoding.UTF8;

        XmlSerializer serializer = new XmlSerializer(typeof(RoadSectionPrefab));
        using (FileStream stream = new FileStream(path, FileMode.Create))
        {
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                serializer.Serialize(writer, roadSectionPrefab);
                Debug.Log("Saving road section prefab to file " + path + " done.\n");
            }
        }

    }

    /// <summary>
    /// Returns the prefab, or null if the file is missing; RoadData and Name stay unchanged.
    /// </summary>
    public RoadSectionPrefab LoadSectionPrefab(string name)
    {
        string path = PathFromName("SPF_" + name);

        if (File.Exists(path))
        {
            XmlSerializer serializer = new XmlSerializer(typeof(RoadSectionPrefab));
            using (FileStream stream = new FileStream(path, FileMode.Open))
            {
                Debug.Log("Loading from " + path + "\n");
                return serializer.Deserialize(stream) as RoadSectionPrefab;
            }
        }
        else
        {
            Debug.LogWarning("Can't find file " + path + ".\n");
            return null;
        }
    }

    public List<string> GetPrefabList()
    {
        List<string> sectionPrefabNames = new List<string>();

        DirectoryInfo dirInfo = new DirectoryInfo(PathForTracks);
        FileInfo[] info = dirInfo.GetFiles("SPF_*.xml");

        foreach (FileInfo f in info)
        {
            // Strips the four-character SPF_ prefix and the extension: SPF_Bridge.xml has 14
            // characters and a 4-character extension, so Substring(4, 6) gives Bridge.
            sectionPrefabNames.Add(f.Name.Substring(4, f.Name.Length - f.Extension.Length - 4));
        }

        return sectionPrefabNames;
    }

	public List<string> GetEditorTrackList()
	{
		List<string> trackNames = new List<string>();

		DirectoryInfo dirInfo = new DirectoryInfo(PathForTracks);
		FileInfo[] info = dirInfo.GetFiles("*.xml");

		foreach (FileInfo f in info)
		{
			// Section prefab files share the folder and the pattern, so they are skipped here;
			// Oval.xml gives Oval.
			if (!f.Name.StartsWith("SPF_"))
				trackNames.Add(f.Name.Substring(0, f.Name.Length - f.Extension.Length));
		}

		return trackNames;
	}
    #endregion
}

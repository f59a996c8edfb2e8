/*
 * Editor UI component that starts, loads and saves the track list through a TrackXMLDataStorage
 * and shows each outcome in a Text element. StartNew and Load each replace the storage with a
 * fresh instance. Save only reports success when that storage exists and holds data.
 */
using UnityEngine.UI;
using UnityEngine;

public class TrackListEditorController : MonoBehaviour
{
  public TrackXMLDataStorage TrackXMLDataStorage;
  public Text OutputTextObject;

  private void Start()
  {
    OutputTextObject.text = "Info : Track info not loaded.";
  }

  public void StartNew()
  {
    TrackXMLDataStorage = new TrackXMLDataStorage();
    TrackXMLDataStorage.StartNew();
    OutputTextObject.text = "Info : New track info started.";
  }

  public void Load()
  {
    TrackXMLDataStorage = new TrackXMLDataStorage();
    if (TrackXMLDataStorage.LoadTrackInfo())
    {
      OutputTextObject.text = "Info : Track info loaded.";
    }
    else
    {
      OutputTextObject.text = "ERROR : Failed to load track info.";
    }

  }

  public void Save()
  {
    if (TrackXMLDataStorage != null && TrackXMLDataStorage.Save())
    {
      // The version is raised in memory after the write, so the next save writes the raised
      // number.
      TrackXMLDataStorage.AddVersionnumbers();
      OutputTextObject.text = "Info : Track info saved.";
    }
    else
    {
      OutputTextObject.text = "Info : Nothing to save for track info.";
    }
  }
}

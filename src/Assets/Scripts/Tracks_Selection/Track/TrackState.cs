/*
 * Per-track progress: unlock date text, fastest lap and its date, and finish count.
 */
using System.Xml.Serialization;

public class TrackState {
  public int TrackID; 

  public string UnlockedDateTime;

  public float FastestLap = 0;
  public string FastestLapDateTime;

  public int TrackFinishedCounter = 0; 
}

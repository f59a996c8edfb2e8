/*
 * A serializable container that pairs a version number with a list of track records.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MainStorageData
{
    public uint Version;
    public List<TrackRecord> TrackRecords;
}

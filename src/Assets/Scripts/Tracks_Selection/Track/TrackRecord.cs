/*
 * Serializable best time for one track, with the date it was set.
 */
using System;
using UnityEngine;

[Serializable]
public class TrackRecord
{
    public int TrackID;
    public float RecordTime = 0;
    public DateTime RecordDate = new DateTime();
}

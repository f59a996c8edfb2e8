/*
 * Defines the three track difficulty levels, from Easy to Hard.
 */
using System.Xml.Serialization;

public enum TrackDifficulty
{
    Easy,
    Medium,
    Hard
}

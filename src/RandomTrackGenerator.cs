/*
 * Builds a list of track sections from seeded random hill parts. Every PartsPerSection parts open
 * a new section, and each section after the first gets one item. Each section's last hill is
 * followed by a checkpoint area, or by the finish at the track's end. All values come from one
 * seeded System.Random, so adding or moving an rnd call shifts every later value.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomTrackGenerator
{
    public int PartsPerSection = 4;

    // The heading stays within 80 degrees of the start, so the road always moves on and never crosses itself.
    public List<TrackSectionData> GenerateTrack(int random, int length, int height, int curvature)
    {
        var rnd = new System.Random(random);
        float maxAngle = Mathf.Min(Mathf.Abs(height), 30);
        float maxCurvature = Mathf.Min(Mathf.Abs(curvature), 60);
        length = Mathf.Clamp(length, 1, 1000);
        var sections = new List<TrackSectionData>();
        TrackSectionData section = null;
        float yaw = 0, angle = 0;
        for (int i = 0; i < length; i++)
        {
            int index = i % PartsPerSection;
            if (index == 0)
            {
                section = new TrackSectionData();
                section.Initialize();
                section.SectionID = rnd.Next();
                section.SectionName = "Random_" + random + "_" + sections.Count;
                if (sections.Count > 0)
                {
                    var item = new ItemData();
                    item.Initialize();
                    item.ItemID = 2;
                    item.OffSet_Y = 1;
                    section.Items.Add(item);
                }
                sections.Add(section);
                angle = 0;
            }
            // With four parts per section and length 6, parts 3 and 5 end sections: four hills and
            // a checkpoint area, then two hills and the finish.
            bool last = index == PartsPerSection - 1 || i == length - 1;
            var part = NewPart(rnd, (int)TrackPartTypes.Hill);
            part.F1 = rnd.Next(1, 19);
            float maxCurve = Mathf.Min(maxCurvature, 6 * part.F1);
            // F1 caps the turn (F1 = 3 allows ±18), and the clamp keeps the running yaw between
            // -80 and 80.
            part.F3 = Mathf.Clamp(rnd.Next(-(int)maxCurve, (int)maxCurve + 1), -80 - yaw, 80 - yaw);
            yaw += part.F3;
            angle = Mathf.Clamp(angle + rnd.Next(-10, 11), -maxAngle, maxAngle);
            part.F2 = last ? Mathf.Clamp(angle, -10, 10) : angle;
            part.F4 = rnd.Next(4, 9);
            // For example, F3 = 30 and F1 = 10 give max(4, 4.44), which is ceiled to 5 steps.
            part.Steps = Mathf.Clamp(Mathf.CeilToInt(Mathf.Max(Mathf.Abs(part.F3) / 7.5f, part.F1 / 2.25f)), 1, 8);
            section.TrackParts.Add(part);
            if (last)
            {
                section.TrackParts.Add(NewPart(rnd, i == length - 1 ? (int)TrackPartTypes.Finish : (int)TrackPartTypes.CheckPointArea));
            }
        }
        return sections;
    }

    private TrackPartData NewPart(System.Random rnd, int style)
    {
        var part = new TrackPartData();
        part.Initialize();
        part.PartID = rnd.Next();
        part.PartStyle = style;
        part.ResetValues();
        return part;
    }
}

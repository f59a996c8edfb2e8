/// <summary>
/// Pairs a section prefab's name with its track section data; Initialize sets both.
/// </summary>
public class RoadSectionPrefab
{
    public string SectionPrefabName;
    public TrackSectionData SectionData;

    public void Initialize(string name, TrackSectionData sectionData)
    {
        SectionPrefabName = name;
        SectionData = sectionData;
    }
}

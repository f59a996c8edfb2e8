/*
 * Serializable description of one track part: an id, a style taken from TrackPartTypes, four
 * general-purpose floats and a step count, whose meanings depend on the style.
 */
using System.Xml.Serialization;

public class TrackPartData
{
    [XmlAttributeAttribute("PartID")]
	public int PartID;
    [XmlAttributeAttribute("partStyle")]
    public int PartStyle; // 0 = Road, if other then points not really needed

	public float F1, F2, F3, F4;

	public int Steps;

	/// <summary>
	/// The id is the hash of a new GUID, a 32-bit value that nothing here checks against other
	/// parts.
	/// </summary>
	public void GenerateGuidID()
	{
		System.Guid guid = System.Guid.NewGuid();
		PartID = guid.GetHashCode();
	}

	public void Initialize()
	{
		GenerateGuidID();
		PartStyle = (int)TrackPartTypes.Hill;
		ResetValues();
	}

	/// <summary>
	/// Hill gets length 1, width 4 and one step, which fall inside the editor's slider ranges.
	/// Every other style gets all zeros.
	/// </summary>
	public void ResetValues()
	{
		switch (PartStyle)
		{
			case (int)TrackPartTypes.Hill: F1 = 1; F2 = 0; F3 = 0; F4 = 4; Steps = 1; break;
			case (int)TrackPartTypes.CheckPointArea:
			case (int)TrackPartTypes.JumpArea:
			case (int)TrackPartTypes.Finish: F1 = 0; F2 = 0; F3 = 0; F4 = 0; Steps = 0; break;
			default: F1 = 0; F2 = 0; F3 = 0; F4 = 0; Steps = 0; break;
		}

	}
}

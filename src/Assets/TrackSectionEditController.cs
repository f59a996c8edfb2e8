/*
 * Shows and edits one track section's name and offset through input fields, with its part and item
 * counts shown as read-only text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrackSectionEditController : MonoBehaviour
{
    public InputField SectionNameInputFieldObject;
    public InputField OffsetXInputFieldObject;
    public InputField OffsetYInputFieldObject;
    public InputField OffsetZInputFieldObject;
    public Text CurrentPartCount;
    public Text CurrentItemCount;
    
    TrackSectionData _trackSectionData;

    // SetValues
    public void Initialize(TrackSectionData trackSectionData)
    {
        // The counts are read only here, so they show the lists as they were at the last
        // Initialize.
        _trackSectionData = trackSectionData;

        SectionNameInputFieldObject.text = _trackSectionData.SectionName;
        OffsetXInputFieldObject.text = _trackSectionData.OffSet_X.ToString();
        OffsetYInputFieldObject.text = _trackSectionData.OffSet_Y.ToString();
        OffsetZInputFieldObject.text = _trackSectionData.OffSet_Z.ToString();
        CurrentPartCount.text = _trackSectionData.TrackParts.Count.ToString();
        CurrentItemCount.text = _trackSectionData.Items.Count.ToString();
    }


    #region ValueChangeCallBacks


    /// <summary>
    /// Any text is accepted as the name, including an empty one.
    /// </summary>
    public void SectionNameUpdated(string sectionName)
    {
        _trackSectionData.SectionName = sectionName;
    }

    /// <summary>
    /// Offset text that does not parse leaves the stored value unchanged.
    /// </summary>
    public void OffsetXUpdated(string offSetX)
    {
        if (float.TryParse(offSetX, out float value)) _trackSectionData.OffSet_X = value;
    }

    public void OffsetYUpdated(string offSetY)
    {
        if (float.TryParse(offSetY, out float value)) _trackSectionData.OffSet_Y = value;
    }

    public void OffsetZUpdated(string offSetZ)
    {
        if (float.TryParse(offSetZ, out float value)) _trackSectionData.OffSet_Z = value;
    }

    #endregion
}

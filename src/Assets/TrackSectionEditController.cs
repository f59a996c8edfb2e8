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
        _trackSectionData = trackSectionData;

        SectionNameInputFieldObject.text = _trackSectionData.SectionName;
        OffsetXInputFieldObject.text = _trackSectionData.OffSet_X.ToString();
        OffsetYInputFieldObject.text = _trackSectionData.OffSet_Y.ToString();
        OffsetZInputFieldObject.text = _trackSectionData.OffSet_Z.ToString();
        CurrentPartCount.text = _trackSectionData.TrackParts.Count.ToString();
        CurrentItemCount.text = _trackSectionData.Items.Count.ToString();
    }


    #region ValueChangeCallBacks


    public void SectionNameUpdated(string sectionName)
    {
        _trackSectionData.SectionName = sectionName;
    }

    public void OffsetXUpdated(string offSetX)
    {
        _trackSectionData.OffSet_X = float.Parse(offSetX);
    }

    public void OffsetYUpdated(string offSetY)
    {
        _trackSectionData.OffSet_Y = float.Parse(offSetY);
    }

    public void OffsetZUpdated(string offSetZ)
    {
        _trackSectionData.OffSet_Z = float.Parse(offSetZ);
    }

    #endregion
}

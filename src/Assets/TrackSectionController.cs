/*
 * Drives one row in a list of track sections, in the same pattern as TrackPartController. It shows
 * the section name and forwards the row's edit, remove, move-up and move-down buttons to delegates
 * from its owner. Initialize must come first. The label is set only there, so renaming a section
 * later does not change an existing row.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrackSectionController : MonoBehaviour
{
    public delegate void EditTrackSection(TrackSectionData trackSectionData);
    public delegate void RemoveTrackSection(TrackSectionData trackSectionData);
    public delegate void MoveUpTrackSection(TrackSectionData trackSectionData);
    public delegate void MoveDownTrackSection(TrackSectionData trackSectionData);

    EditTrackSection _onEditTrackSection;
    RemoveTrackSection _onRemoveTrackSection;
    MoveUpTrackSection _onMoveUpTrackSection;
    MoveDownTrackSection _onMoveDownTrackSection;
    TrackSectionData _trackSectionData;

    public Text TextObject;
    public void Initialize(TrackSectionData trackSectionData, EditTrackSection editTrackSectionFunction, RemoveTrackSection removeTrackSectionFunction, MoveUpTrackSection moveUpTrackSectionFunction, MoveDownTrackSection moveDownTrackSectionFunction)
    {
        _trackSectionData = trackSectionData;

        _onEditTrackSection = editTrackSectionFunction;
        _onRemoveTrackSection = removeTrackSectionFunction;
        _onMoveUpTrackSection = moveUpTrackSectionFunction;
        _onMoveDownTrackSection = moveDownTrackSectionFunction;

        TextObject.text = trackSectionData.SectionName;
    }

    public void OnEditClicked()
    {
        _onEditTrackSection(_trackSectionData);
    }

    /// <summary>
    /// The owner is notified before the row destroys its own GameObject.
    /// </summary>
    public void OnRemoveClicked()
    {
        _onRemoveTrackSection(_trackSectionData);
        Destroy(gameObject);
    }

    public void OnMoveUpClicked()
    {
        _onMoveUpTrackSection(_trackSectionData);
    }

    public void OnMoveDownClicked()
    {
        _onMoveDownTrackSection(_trackSectionData);
    }
}

/*
 * Drives one row in a list of track parts. It shows the part id and forwards the row's edit,
 * remove, move-up and move-down buttons to delegates supplied by its owner, passing along the part
 * data. Initialize must be called before any button is pressed, since the delegates are invoked
 * without a null check.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrackPartController : MonoBehaviour
{
    public delegate void EditTrackPart(TrackPartData trackPartData);
    public delegate void RemoveTrackPart(TrackPartData trackPartData);
    public delegate void MoveUpTrackPart(TrackPartData trackPartData);
    public delegate void MoveDownTrackPart(TrackPartData trackPartData);

    EditTrackPart _onEditTrackPart;
    RemoveTrackPart _onRemoveTrackPart;
    MoveUpTrackPart _onMoveUpTrackPart;
    MoveDownTrackPart _onMoveDownTrackPart;
    TrackPartData _trackPartData;

    public Text TextObject;
    public void Initialize(TrackPartData trackPartData, EditTrackPart editTrackPartFunction, RemoveTrackPart removeTrackPartFunction, MoveUpTrackPart moveUpTrackPartFunction, MoveDownTrackPart moveDownTrackPartFunction)
	{
        _trackPartData = trackPartData;

        _onEditTrackPart = editTrackPartFunction;
        _onRemoveTrackPart = removeTrackPartFunction;
        _onMoveUpTrackPart = moveUpTrackPartFunction;
        _onMoveDownTrackPart = moveDownTrackPartFunction;

		TextObject.text = _trackPartData.PartID.ToString();
    }

	public void OnEditClicked()
	{
		_onEditTrackPart(_trackPartData);
    }

	/// <summary>
	/// The owner is told first, then the row destroys its own GameObject, so the list entry
	/// disappears without the owner removing it.
	/// </summary>
	public void OnRemoveClicked()
	{
		_onRemoveTrackPart(_trackPartData);
		Destroy(gameObject);
    }

	public void OnMoveUpClicked()
	{
		_onMoveUpTrackPart(_trackPartData);
	}

	public void OnMoveDownClicked()
	{
		_onMoveDownTrackPart(_trackPartData);
	}
}

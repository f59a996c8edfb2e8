/*
 * Lets the user edit one track item's type, position and rotation, through a panel of UI fields
 * and through keyboard shortcuts. Update, MoveTo and RotateTo all change the stored item data,
 * then call UpdateItemPanel on the track editor controller and rewrite the panel fields from the
 * data through Initialize. The field callbacks work the other way: they parse the typed text
 * straight into the data and do not refresh the panel. Initialize must run first, because every
 * other member works on the item it stores.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemEditController : MonoBehaviour
{
	public TrackEditorController TrackEditorControllerObject;

	public Text ItemTypeText;
	public Slider ItemID_Slider;
	public InputField Offset_X_InputField, Offset_Y_InputField, Offset_Z_InputField;
	public InputField Rotate_X_InputField, Rotate_Y_InputField, Rotate_Z_InputField;

    /// <summary>
    /// The item being edited. Only Initialize assigns it; the key, move, rotate and field handlers
    /// change its values, and Initialize copies them back into the UI.
    /// </summary>
    ItemData _itemData;

    void Update()
    {
        // Records whether any key changed a value this frame, so the editor is notified and the
        // panel refreshed only once, even when several keys went down together.
        bool pressed = false;
        // Left Shift is checked first, so with Shift and Alt both held the keys move by whole
        // units and nothing rotates. Q/E work on Y, W/S on Z and A/D on X; A raises X and D lowers
        // it.
        if (Input.GetKey(KeyCode.LeftShift))
        {
            if (Input.GetKeyDown(KeyCode.Q))
            {
                _itemData.OffSet_Y++;
                pressed = true;
            }
            if (Input.GetKeyDown(KeyCode.E))
            {
                _itemData.OffSet_Y--;
                pressed = true;
            }
            if (Input.GetKeyDown(KeyCode.W))
            {
                _itemData.OffSet_Z++;
                pressed = true;
            }
            if (Input.GetKeyDown(KeyCode.S))
            {
                _itemData.OffSet_Z--;
                pressed = true;
            }
            if (Input.GetKeyDown(KeyCode.A))
            {
                _itemData.OffSet_X++;
                pressed = true;
            }
            if (Input.GetKeyDown(KeyCode.D))
            {
                _itemData.OffSet_X--;
                pressed = true;
            }
        }
        else if (Input.GetKey(KeyCode.LeftAlt))
        {
            // With Left Alt held, each press turns the item by 45 degrees on the same key layout.
            // Angles are not wrapped, so eight presses of Q from 0 give 360.
            if (Input.GetKeyDown(KeyCode.Q))
            {
                _itemData.Rotation_Y += 45;
                pressed = true;
            }
            if (Input.GetKeyDown(KeyCode.E))
            {
                _itemData.Rotation_Y -= 45;
                pressed = true;
            }
            if (Input.GetKeyDown(KeyCode.W))
            {
                _itemData.Rotation_Z += 45;
                pressed = true;
            }
            if (Input.GetKeyDown(KeyCode.S))
            {
                _itemData.Rotation_Z -= 45;
                pressed = true;
            }
            if (Input.GetKeyDown(KeyCode.A))
            {
                _itemData.Rotation_X += 45;
                pressed = true;
            }
            if (Input.GetKeyDown(KeyCode.D))
            {
                _itemData.Rotation_X -= 45;
                pressed = true;
            }
            
        }
        else
        {
            // Without a modifier each press moves the item by 0.1. Repeated float steps can drift,
            // so ten presses from 0 may not land exactly on 1.
            if (Input.GetKeyDown(KeyCode.Q))
            {
                _itemData.OffSet_Y += 0.1f;
                pressed = true;
            }
            if (Input.GetKeyDown(KeyCode.E))
            {
                _itemData.OffSet_Y -= 0.1f;
                pressed = true;
            }
            if (Input.GetKeyDown(KeyCode.W))
            {
                _itemData.OffSet_Z += 0.1f;
                pressed = true;
            }
            if (Input.GetKeyDown(KeyCode.S))
            {
                _itemData.OffSet_Z -= 0.1f;
                pressed = true;
            }
            if (Input.GetKeyDown(KeyCode.A))
            {
                _itemData.OffSet_X += 0.1f;
                pressed = true;
            }
            if (Input.GetKeyDown(KeyCode.D))
            {
                _itemData.OffSet_X -= 0.1f;
                pressed = true;
            }
        }

        // Notifies the track editor controller first, then rewrites the fields from the changed
        // data.
        if (pressed)
        {
            TrackEditorControllerObject.UpdateItemPanel();
            Initialize(_itemData);
        }
    }

    /// <summary>
    /// Snaps each coordinate to one decimal place. For example, x = 3.14159 becomes 31.4159, rounds
    /// to 31, and ends as 3.1.
    /// </summary>
    public void MoveTo(Vector3 location)
    {
        _itemData.OffSet_X = Mathf.Round(location.x * 10.0f)/10.0f;
        _itemData.OffSet_Y = Mathf.Round(location.y * 10.0f)/10.0f;
        _itemData.OffSet_Z = Mathf.Round(location.z * 10.0f)/10.0f;

        TrackEditorControllerObject.UpdateItemPanel();
        Initialize(_itemData);
    }

    /// <summary>
    /// For item ids 6, 8, 9 and 10, the incoming rotation loses its Z tilt and is turned 180
    /// degrees about Y before rounding, so (10, 90, 5) becomes (10, -90, 0). Other ids keep all
    /// three axes. Every angle is then rounded to whole degrees.
    /// </summary>
    public void RotateTo(Vector3 rotation)
    {
        if (_itemData.ItemID == 6)
        {
            rotation.z = 0;
            rotation.y -= 180;
        }
        if (_itemData.ItemID == 8 || _itemData.ItemID == 9 || _itemData.ItemID == 10)
        {
            rotation.z = 0;
            rotation.y -= 180;
        }

        _itemData.Rotation_X = Mathf.Round(rotation.x);
        _itemData.Rotation_Y = Mathf.Round(rotation.y);
        _itemData.Rotation_Z = Mathf.Round(rotation.z);

        TrackEditorControllerObject.UpdateItemPanel();
        Initialize(_itemData);
    }

    /// <summary>
    /// Each inner call notifies the editor and refreshes the panel, so both happen twice. The
    /// position is written before the rotation.
    /// </summary>
    public void MoveAndRotateTo(Vector3 location, Vector3 rotation)
    {
        MoveTo(location);
        RotateTo(rotation);
    }

	/// <summary>
	/// Copies the data into the slider, the type label and the six fields. The numbers use
	/// current-culture ToString, which matches the current-culture TryParse in the field callbacks.
	/// </summary>
	public void Initialize(ItemData itemData)
	{
        _itemData = itemData;

        ItemID_Slider.value = _itemData.ItemID;
        ItemTypeText.text = ItemTypeToString(_itemData.ItemID);
        Offset_X_InputField.text = _itemData.OffSet_X.ToString();
        Offset_Y_InputField.text = _itemData.OffSet_Y.ToString();
        Offset_Z_InputField.text = _itemData.OffSet_Z.ToString();
        Rotate_X_InputField.text = _itemData.Rotation_X.ToString();
        Rotate_Y_InputField.text = _itemData.Rotation_Y.ToString();
        Rotate_Z_InputField.text = _itemData.Rotation_Z.ToString();
	}

	public void OnUpdateClicked()
	{
		TrackEditorControllerObject.UpdateItemPanel();
		Initialize(_itemData);
	}

	/// <summary>
	/// Restores defaults through ResetValues and refreshes the fields. Unlike the other paths, it
	/// does not call UpdateItemPanel.
	/// </summary>
	public void OnResetClicked()
	{
		_itemData.ResetValues();
		Initialize(_itemData);
    }
    #region string conversions

	/// <summary>
	/// Ids 0 to 10 match the prefabs that TrackItemSpawner.BufferedLoader loads; any other id shows
	/// Unknown.
	/// </summary>
	string ItemTypeToString(uint type)
	{
		switch (type)
		{
			case 0: return "ArrowsXYZ";
			case 1: return "FinishLineTrigger";
			case 2: return "CheckpointTrigger";
			case 3: return "SetHeightTrigger";
			case 4: return "FlyCam";
			case 5: return "RoadBlock";
			case 6: return "RoadSign";
            case 7: return "StreetCone";
            case 8: return "GoldenWall";
            case 9: return "SpiceWall";
            case 10: return "WitchWall";

            default: return "Unknown";
		}
	}

    #endregion

    #region ValueChangeCallBacks
		/// <summary>
		/// The slider value is cast to uint, which drops any fraction (3.7 becomes 3). The whole
		/// panel is then refreshed so the type label follows.
		/// </summary>
		public void ItemID_Updated(float newValue)
		{
			_itemData.ItemID = (uint)newValue;
			Initialize(_itemData);
		}

		/// <summary>
		/// Text that does not parse leaves the stored offset unchanged. No refresh runs, so the
		/// field keeps what was typed until the next Initialize.
		/// </summary>
		public void Offset_X_Updated(string newValue)
		{
			if (float.TryParse(newValue, out float value)) _itemData.OffSet_X = value;
		}

		public void Offset_Y_Updated(string newValue)
		{
			if (float.TryParse(newValue, out float value)) _itemData.OffSet_Y = value;
		}

		public void Offset_Z_Updated(string newValue)
		{
			if (float.TryParse(newValue, out float value)) _itemData.OffSet_Z = value;
		}

		/// <summary>
		/// Rotation fields follow the same rule: unparsable text is ignored, and parsed angles are
		/// stored as typed, without rounding or wrapping.
		/// </summary>
		public void Rotate_X_Updated(string newValue)
		{
			if (float.TryParse(newValue, out float value)) _itemData.Rotation_X = value;
		}

		public void Rotate_Y_Updated(string newValue)
		{
			if (float.TryParse(newValue, out float value)) _itemData.Rotation_Y = value;
		}

		public void Rotate_Z_Updated(string newValue)
		{
			if (float.TryParse(newValue, out float value)) _itemData.Rotation_Z = value;
		}

    #endregion
}

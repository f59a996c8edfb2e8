/*
 * Edits one track part in a panel. Initialize writes the id, the style label and the style slider,
 * then rebuilds a lower panel of sliders whose set depends on the part's style. Each slider calls
 * back into a handler that writes one field of the part. Changing the style rebuilds the panel,
 * Update hands the part to the track editor controller, and Reset restores the style's defaults.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrackPartEditController : MonoBehaviour
{
	public GameObject SliderWithTextPrefab;

	public TrackEditorController TrackEditorControllerObject;

	public InputField PartIDInputFieldObject;
	public Text PartTypeText;
	public Slider PartTypeSlider;

	public Transform LowerPanelTransform;

	/// <summary>
	/// The part being edited; Initialize sets it, and every callback below changes it in place.
	/// </summary>
	TrackPartData _trackPartData;

	// SetValues
	public void Initialize (TrackPartData trackPartData)
	{
        _trackPartData = trackPartData;

        PartIDInputFieldObject.text = _trackPartData.PartID.ToString();
        PartTypeText.text = PartTypeToString(_trackPartData.PartStyle);
        PartTypeSlider.value = _trackPartData.PartStyle;

        // Old sliders are removed before new ones are added, so switching style never leaves
        // controls from the previous style.
        ClearLowerPanel();
        switch (_trackPartData.PartStyle)
		{
			// For roads, the four floats are length 1..18, angle -30..30, curve -60..60 and width
			// 2..8, all as whole numbers, plus 1..8 steps. The other styles reuse F1 to F3 as
			// offsets in -10..10 and show no control for F4 or Steps.
			case (int)TrackPartTypes.Hill:
                SpawnFloatSliderToLowerPanel("Length", 1, 18, _trackPartData.F1, F1Updated, true);
                SpawnFloatSliderToLowerPanel("Angle", -30, 30, _trackPartData.F2, F2Updated, true);
                SpawnFloatSliderToLowerPanel("Curve", -60, 60, _trackPartData.F3, F3Updated, true);
                SpawnFloatSliderToLowerPanel("Width", 2, 8, _trackPartData.F4, F4Updated, true);
                SpawnWholeSliderToLowerPanel("Steps", 1, 8, _trackPartData.Steps, StepsUpdated);
                break;
			case (int)TrackPartTypes.CheckPointArea:
			case (int)TrackPartTypes.JumpArea:
			case (int)TrackPartTypes.Finish:
                SpawnFloatSliderToLowerPanel("Offset X", -10, 10, _trackPartData.F1, F1Updated);
                SpawnFloatSliderToLowerPanel("Offset Y", -10, 10, _trackPartData.F2, F2Updated);
                SpawnFloatSliderToLowerPanel("Offset Z", -10, 10, _trackPartData.F3, F3Updated);				
				break;
			default:
                SpawnFloatSliderToLowerPanel("Offset X", -10, 10, _trackPartData.F1, F1Updated);
                SpawnFloatSliderToLowerPanel("Offset Y", -10, 10, _trackPartData.F2, F2Updated);
                SpawnFloatSliderToLowerPanel("Offset Z", -10, 10, _trackPartData.F3, F3Updated);
                break;
		}
    }

	/// <summary>
	/// Calls UpdateTrackPartPanel on the editor before the panel is rebuilt from the part.
	/// </summary>
	public void OnUpdateClicked()
	{
		TrackEditorControllerObject.UpdateTrackPartPanel();
		Initialize(_trackPartData);
	}

	public void OnResetClicked()
	{
		_trackPartData.ResetValues();
		Initialize(_trackPartData);
    }

	#region private methods
	void SpawnFloatSliderToLowerPanel(string topic, float min, float max, float value, SliderController.FloatValueChanged floatValueChangedCallBack)
	{
		SpawnFloatSliderToLowerPanel(topic, min, max, value, floatValueChangedCallBack, false);
	}

	/// <summary>
	/// Instantiates the slider prefab under the lower panel; the prefab must carry a
	/// SliderController.
	/// </summary>
	void SpawnFloatSliderToLowerPanel(string topic, float min, float max, float value, SliderController.FloatValueChanged floatValueChangedCallBack, bool wholeNumbers)
	{
		GameObject newSlider = GameObject.Instantiate(SliderWithTextPrefab);
		newSlider.transform.SetParent(LowerPanelTransform);
		SliderController sliderController = newSlider.GetComponent<SliderController>();
		sliderController.Initialize(topic, min, max, value, floatValueChangedCallBack, wholeNumbers);
	}

	void SpawnWholeSliderToLowerPanel(string topic, int min, int max, int value, SliderController.WholeValueChanged wholeValueChangedCallBack)
	{
		GameObject newSlider = GameObject.Instantiate(SliderWithTextPrefab);
		newSlider.transform.SetParent(LowerPanelTransform);
		SliderController sliderController = newSlider.GetComponent<SliderController>();
		sliderController.Initialize(topic, min, max, value, wholeValueChangedCallBack);
	}

	void ClearLowerPanel()
	{
		// Gathers the children into a list first, then destroys them, rather than destroying while
		// enumerating the transform.
		List<GameObject> gameObjectsToDelete = new List<GameObject>();

		foreach (Transform t in LowerPanelTransform)
		{
			gameObjectsToDelete.Add(t.gameObject);
		}

		foreach (GameObject go in gameObjectsToDelete)
		{
			Destroy(go);
		}
	} 

	/// <summary>
	/// Labels the four known styles; Hill is shown as Road.
	/// </summary>
	string PartTypeToString(int type)
	{
		switch (type)
		{
			case (int)TrackPartTypes.Hill: return "Road";
			case (int)TrackPartTypes.CheckPointArea: return "Checkpoint";
			case (int)TrackPartTypes.JumpArea: return "Jump";
			case (int)TrackPartTypes.Finish: return "FinishArea";
			default: return "Unknown";
		}
	}
	#endregion

	#region ValueChangeCallBacks
	public void PartIDUpdated(string partID)
	{
		if (int.TryParse(partID, out int value)) _trackPartData.PartID = value;
	}

	/// <summary>
	/// Rounds the slider value to the nearest style (2.6 gives 3). The floats and steps are not
	/// reset, so a road length of 5 reappears as Offset X 5 after switching; only Reset applies the
	/// new style's defaults.
	/// </summary>
	public void PartStyleUpdated(float partStyle)
	{
		_trackPartData.PartStyle = Mathf.RoundToInt(partStyle);
		Initialize(_trackPartData);
    }

    /// <summary>
    /// Text that does not parse keeps the old style, but the panel is rebuilt either way.
    /// </summary>
    public void PartStyleUpdated(string partStyle)
    {
        if (int.TryParse(partStyle, out int value)) _trackPartData.PartStyle = value;
        Initialize(_trackPartData);
    }

	/// <summary>
	/// Slider callbacks store the value as given; any range limit comes only from the slider.
	/// </summary>
	public void F1Updated(float f1)
	{
		_trackPartData.F1 = f1;
	}

	public void F2Updated(float f2)
	{
		_trackPartData.F2 = f2;
	}

	public void F3Updated(float f3)
	{
		_trackPartData.F3 = f3;
	}

	public void F4Updated(float f4)
	{
		_trackPartData.F4 = f4;
	}

	public void StepsUpdated(int steps)
	{
		_trackPartData.Steps = steps;
	}

	#endregion
}

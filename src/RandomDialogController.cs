/*
 * Collects seed, length, height and curvature for a random track and passes them to the editor's
 * OnRandomAccept; Cancel calls OnRandomCancel. Text that isn't an integer falls back to the same
 * defaults Initialize writes, 0, 10, 10 and 30, so "abc" typed in Length gives 10.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomDialogController : MonoBehaviour
{
    public TrackEditorController TrackEditorControllerObject;
    public InputField SeedInputField;
    public InputField LengthInputField;
    public InputField HeightInputField;
    public InputField CurvatureInputField;

    public void Initialize()
    {
        SeedInputField.text = "0";
        LengthInputField.text = "10";
        HeightInputField.text = "10";
        CurvatureInputField.text = "30";
    }

    public void OnOkClicked()
    {
        TrackEditorControllerObject.OnRandomAccept(Parse(SeedInputField, 0), Parse(LengthInputField, 10), Parse(HeightInputField, 10), Parse(CurvatureInputField, 30));
    }

    public void OnCancelClicked()
    {
        TrackEditorControllerObject.OnRandomCancel();
    }

    private static int Parse(InputField field, int fallback)
    {
        int value;
        return int.TryParse(field.text, out value) ? value : fallback;
    }
}

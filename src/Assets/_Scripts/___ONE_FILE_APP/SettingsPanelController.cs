/*
 * Lets the player pick the control layout, throttle and steering input, slider deadzone and
 * graphics detail, and stores each choice in MainController's static settings. Each handler plays
 * a click, writes its value, and saves all settings through MainController.SaveSettings, which
 * also reapplies the quality level. It then recolours the option images. UpdateButtonColors marks
 * one image per setting with SelectedColor and the rest with UnselectedColor; Start also shows the
 * application version.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsPanelController : MonoBehaviour {

    public MainMenuController MainMenuControllerObject;
    public Image Gfx_MinImage;
    public Image Gfx_DefaultImage;
    public Image Gfx_HighImage;
    public Image CtrL_DefaultImage;
    public Image CtrL_CenterImage;
    public Image CtrL_ThrottleSliderImage;
    public Image CtrL_ThrottleButtonsImage;
    public Image CtrL_SteeringSliderImage;
    public Image CtrL_SteeringButtonsImage;
    public Image CtrL_SteeringDevRotImage;
    public Image SliderDZ_MinImage;
    public Image SliderDZ_DefaultImage;
    public Image SliderDZ_MaxImage;
    public Color SelectedColor;
    public Color UnselectedColor;

    public Text VersionTextObject;

    void Start()
    {
        UpdateButtonColors();
        // Application.version is the version string set in the player settings.
        VersionTextObject.text = "Version : " + Application.version;
    }

    /// <summary>
    /// Each switch lists default together with case 0, so an out-of-range stored value, such as 5,
    /// highlights the first option of its group.
    /// </summary>
    private void UpdateButtonColors()
    {
        // ControllerLocation 0 highlights the default image and 1 the center image.
        switch (MainController.ControllerLocation)
        {
            case 0:
            default:
                CtrL_DefaultImage.color = SelectedColor;
                CtrL_CenterImage.color = UnselectedColor;
                break;
            case 1:
                CtrL_DefaultImage.color = UnselectedColor;
                CtrL_CenterImage.color = SelectedColor;
                break;
        }

        // Throttle type 0 highlights the slider image and 1 the buttons image.
        switch (MainController.ControllerThrottleType)
        {
            case 0:
            default:
                CtrL_ThrottleSliderImage.color = SelectedColor;
                CtrL_ThrottleButtonsImage.color = UnselectedColor;
                break;
            case 1:
                CtrL_ThrottleSliderImage.color = UnselectedColor;
                CtrL_ThrottleButtonsImage.color = SelectedColor;
                break;
        }

        // Steering type 0 highlights the slider image, 1 the buttons image and 2
        // CtrL_SteeringDevRotImage.
        switch (MainController.ControllerSteeringType)
        {
            case 0:
            default:
                CtrL_SteeringSliderImage.color = SelectedColor;
                CtrL_SteeringButtonsImage.color = UnselectedColor;
                CtrL_SteeringDevRotImage.color = UnselectedColor;
                break;
            case 1:
                CtrL_SteeringSliderImage.color = UnselectedColor;
                CtrL_SteeringButtonsImage.color = SelectedColor;
                CtrL_SteeringDevRotImage.color = UnselectedColor;
                break;
            case 2:
                CtrL_SteeringSliderImage.color = UnselectedColor;
                CtrL_SteeringButtonsImage.color = UnselectedColor;
                CtrL_SteeringDevRotImage.color = SelectedColor;
                break;
        }

        // When nothing is saved the deadzone defaults to 1, which highlights
        // SliderDZ_DefaultImage.
        switch (MainController.ControllerDeadzone)
        {
            case 0:
            default:
                SliderDZ_MinImage.color = SelectedColor;
                SliderDZ_DefaultImage.color = UnselectedColor;
                SliderDZ_MaxImage.color = UnselectedColor;
                break;
            case 1:
                SliderDZ_MinImage.color = UnselectedColor;
                SliderDZ_DefaultImage.color = SelectedColor;
                SliderDZ_MaxImage.color = UnselectedColor;
                break;
            case 2:
                SliderDZ_MinImage.color = UnselectedColor;
                SliderDZ_DefaultImage.color = UnselectedColor;
                SliderDZ_MaxImage.color = SelectedColor;
                break;
        }

        // MainController maps GraphicsDetails 0, 1 and 2 to the Fast, Simple and Good quality
        // levels; here the same values highlight the min, default and high images.
        switch (MainController.GraphicsDetails)
        {
            case 0:
            default:
                Gfx_MinImage.color = SelectedColor;
                Gfx_DefaultImage.color = UnselectedColor;
                Gfx_HighImage.color = UnselectedColor;
                break;
            case 1:
                Gfx_MinImage.color = UnselectedColor;
                Gfx_DefaultImage.color = SelectedColor;
                Gfx_HighImage.color = UnselectedColor;
                break;
            case 2:
                Gfx_MinImage.color = UnselectedColor;
                Gfx_DefaultImage.color = UnselectedColor;
                Gfx_HighImage.color = SelectedColor;
                break;
        }
    }
    
    public void OnControllerLocationSelected(int location)
    {
        // Each handler reaches the audio through MainMenuControllerObject, so that reference must
        // be set.
        MainMenuControllerObject.AudioControllerObject.PlayUIClick();
        MainController.ControllerLocation = location;
        // The value from the UI event is stored as is, and SaveSettings writes every setting, not
        // only this one.
        MainController.SaveSettings();
        UpdateButtonColors();
    }

    public void OnThrottleTypeSelected(int type)
    {
        MainMenuControllerObject.AudioControllerObject.PlayUIClick();
        MainController.ControllerThrottleType = type;
        MainController.SaveSettings();
        UpdateButtonColors();
    }

    public void OnSteeringTypeSelected(int type)
    {
        MainMenuControllerObject.AudioControllerObject.PlayUIClick();
        MainController.ControllerSteeringType = type;
        MainController.SaveSettings();
        UpdateButtonColors();
    }

    public void OnControllerDeadzoneSelected(int deadzone)
    {
        MainMenuControllerObject.AudioControllerObject.PlayUIClick();
        MainController.ControllerDeadzone = deadzone;
        MainController.SaveSettings();
        UpdateButtonColors();
    }

    public void OnGraphicsDetailsSelected(int graphicsDetails)
    {
        MainMenuControllerObject.AudioControllerObject.PlayUIClick();
        MainController.GraphicsDetails = graphicsDetails;
        // Saving right after the change makes SaveSettings apply the new quality level
        // immediately.
        MainController.SaveSettings();
        UpdateButtonColors();
    }
}

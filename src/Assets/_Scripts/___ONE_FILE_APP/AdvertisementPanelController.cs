/*
 * Switches between four mutually exclusive advertisement panels: each Show method activates
 * exactly one of the waiting, success, skipped or failed objects and deactivates the other three,
 * so after any call exactly one of them is visible. All four references must be assigned in the
 * inspector, because every method touches every object.
 */
using UnityEngine;

public class AdvertisementPanelController : MonoBehaviour
{
    public GameObject WaitingPanelObject;
    public GameObject SuccessPanelObject;
    public GameObject SkippedPanelObject;
    public GameObject FailedPanelObject;

    public void ShowWaitingPanel()
    {
        WaitingPanelObject.SetActive(true);
        SuccessPanelObject.SetActive(false);
        SkippedPanelObject.SetActive(false);
        FailedPanelObject.SetActive(false);
    }

    public void ShowSuccessPanel()
    {
        WaitingPanelObject.SetActive(false);
        SuccessPanelObject.SetActive(true);
        SkippedPanelObject.SetActive(false);
        FailedPanelObject.SetActive(false);
    }

    public void ShowSkippedPanel()
    {
        WaitingPanelObject.SetActive(false);
        SuccessPanelObject.SetActive(false);
        SkippedPanelObject.SetActive(true);
        FailedPanelObject.SetActive(false);
    }

    public void ShowFailedPanel()
    {
        WaitingPanelObject.SetActive(false);
        SuccessPanelObject.SetActive(false);
        SkippedPanelObject.SetActive(false);
        FailedPanelObject.SetActive(true);
    }
}

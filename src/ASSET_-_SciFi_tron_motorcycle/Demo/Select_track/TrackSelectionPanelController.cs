/*
 * Fills the track selection area with one button per track and shows the reward status above it.
 * Initialize first shows exactly one of three banners: the pro banner, the full-reward banner, or
 * a warning with the current reward percentage. It then clears old buttons and makes three passes
 * over the track list, adding Easy tracks, then Medium, then Hard. Buttons are therefore grouped
 * by difficulty and keep list order within each group.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrackSelectionPanelController : MonoBehaviour
{
    public GameObject TrackSelectionAreaObject;
    public GameObject TrackSelectionPrefab;
    public GameObject ProObject;
    public GameObject Reward100Object;
    public GameObject RewardWarningObject;
    public Text RewardWarningText;

    void ClearPanelButtons()
    {
        List<GameObject> gameObjects = new List<GameObject>();

        foreach (Transform child in TrackSelectionAreaObject.transform)
        {
            gameObjects.Add(child.gameObject);
        }

        foreach (GameObject gameObject in gameObjects)
        {
            Destroy(gameObject);
        }
    }

    public void Initialize(TrackListXMLRoot trackListXMLRootData, MainMenuController mainMenuController)
    {
        // Pro status overrides the reward check entirely.
        if (MainController.GameStatus.IsPro())
        {
            ProObject.SetActive(true);
            Reward100Object.SetActive(false);
            RewardWarningObject.SetActive(false);
        }
        else
        {
            int reward = MainController.GameStatus.CountRewardPercentage();

            // Only exactly 100 counts as full reward; any other value shows the warning with that
            // number.
            if (reward == 100)
            {
                ProObject.SetActive(false);
                Reward100Object.SetActive(true);
                RewardWarningObject.SetActive(false);
            }
            else
            {
                RewardWarningText.text = "Next track reward will be " + reward + "%.\nWatch advertisement video or buy pro to get better rewards.";
                ProObject.SetActive(false);
                Reward100Object.SetActive(false);
                RewardWarningObject.SetActive(true);
            }
        }


        // Old buttons are removed before new ones are added; Destroy is deferred to the end of the
        // frame, so the old ones remain children for the rest of this call.
        ClearPanelButtons();
        // Tracks whose difficulty matches none of the three passes get no button.
        foreach (TrackListXMLTrack trackData in trackListXMLRootData.TrackList)
        {
            if (trackData.TrackDifficultyLevel == TrackDifficulty.Easy)
            {
                GameObject trackSelectionButton = Instantiate(TrackSelectionPrefab);
                TrackSelectionController trackSelectionController = trackSelectionButton.GetComponent<TrackSelectionController>();
                trackSelectionController.Initialize(trackData, mainMenuController);
                trackSelectionButton.transform.SetParent(TrackSelectionAreaObject.transform);
                // SetParent keeps world scale by default, so scale is reset to one afterwards to
                // undo any scaling picked up from the area.
                trackSelectionButton.transform.localScale = Vector3.one;
            }
        }

        foreach (TrackListXMLTrack trackData in trackListXMLRootData.TrackList)
        {
            if (trackData.TrackDifficultyLevel == TrackDifficulty.Medium)
            {
                GameObject trackSelectionButton = Instantiate(TrackSelectionPrefab);
                TrackSelectionController trackSelectionController = trackSelectionButton.GetComponent<TrackSelectionController>();
                trackSelectionController.Initialize(trackData, mainMenuController);
                trackSelectionButton.transform.SetParent(TrackSelectionAreaObject.transform);
                trackSelectionButton.transform.localScale = Vector3.one;
            }
        }

        foreach (TrackListXMLTrack trackData in trackListXMLRootData.TrackList)
        {
            if (trackData.TrackDifficultyLevel == TrackDifficulty.Hard)
            {
                GameObject trackSelectionButton = Instantiate(TrackSelectionPrefab);
                TrackSelectionController trackSelectionController = trackSelectionButton.GetComponent<TrackSelectionController>();
                trackSelectionController.Initialize(trackData, mainMenuController);
                trackSelectionButton.transform.SetParent(TrackSelectionAreaObject.transform);
                trackSelectionButton.transform.localScale = Vector3.one;
            }
        }
    }
}

/*
 * Fills one track's card from its list entry and the saved GameStatus: theme and track number,
 * records for an unlocked track or the unlock price for a locked one, the track image, and a frame
 * sprite named after the difficulty. The start button is wired to start the race when the track is
 * unlocked, or to open the unlock dialog through MainMenuController when it is locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrackSelectionController : MonoBehaviour
{
    public Image TrackImage;
    public Image FrameImage;

    public Text ThemeInfoText;
    public Text TrackInfoText;
    public Text TrackRecordsText;
    public Text TrackStatsText;

    public Button StartRaceButton;
    public Image ButtonPlayImage;
    public Image ButtonLockImage;
    public Text ButtonText;

    public void Initialize(TrackListXMLTrack track, MainMenuController mainMenuController)
    {
        ThemeInfoText.text = track.TrackThemeText;
        TrackInfoText.text = "Track #" + track.TrackID.ToString();

        bool trackUnlocked = MainController.GameStatus.IsTrackUnlocked(track.TrackID);
        if (trackUnlocked)
        {
            // Assumes an unlocked track has a TrackState; records appear only after at least one
            // finish.
            TrackState state = MainController.GameStatus.GetTrackState(track.TrackID);
            if (state.TrackFinishedCounter > 0)
            {
                // Formatted to two decimals, e.g. 23.456 shows as 23.46.
                TrackRecordsText.text = "Track Record : " + state.FastestLap.ToString("0.00");
                TrackStatsText.text = "Finished " + state.TrackFinishedCounter + " times.";
            }
            else
            {
                TrackRecordsText.text = string.Empty;
                TrackStatsText.text = string.Empty;
            }

            // AddListener appends, so calling Initialize again on the same button adds another
            // handler instead of replacing the first.
            StartRaceButton.onClick.AddListener(
            () =>
            {
                mainMenuController.OnStartRaceButtonClicked(track);
            });
        }
        else
        {
            int unlockPrice = MainController.GameStatus.GetPriceTrackUnlockOption(track.TrackID);

            ButtonPlayImage.enabled = false;
            ButtonText.enabled = false;
            ButtonLockImage.enabled = true;

            TrackRecordsText.text = string.Empty;
            TrackStatsText.text = "Unlock price " + unlockPrice.ToString() + " Gold";

            StartRaceButton.onClick.AddListener(
            () =>
            {
                mainMenuController.OnUnlockTrackButtonClicked(track);
            });
        }

        TrackImage.sprite = MainController.ComponentCacheObject.GetSprite(track.TrackImageFilename);

        // The frame sprite is looked up by the enum member's name, e.g. TrackDifficulty.Easy gives
        // Easy.
        string frameName = track.TrackDifficultyLevel.ToString();
        FrameImage.sprite = MainController.ComponentCacheObject.GetSprite(frameName);
    }
}

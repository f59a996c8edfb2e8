/*
 * Drives the end-of-race screen. An outside caller picks OnNewRecord or OnShowCurrentRecord, and
 * either one computes and grants the gold reward, fills the result texts, queues a cheer or boo
 * clip and starts a background fade. Start hides the statistics panel and sets the starting color,
 * and the two fade flags keep Update idle until StartFading arms them. Update then blends the
 * background color over two seconds and reveals the statistics panel once the blend passes its
 * end.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaceEndedUIController : MonoBehaviour
{
  public RaceController RaceControllerObject;

  public GameObject RaceEndedNewRecordObject;
  public GameObject RaceEndedCurrentRecordObject;
  public Text RaceEndedCurrentRecordText;
  public Text EndTimeTextObject;
  public Text FinishedReward;
  public Text PlaceText;
  public Text PlaceReward;
  public Text ProTopic;
  public Text ProReward;
  public Text TotalReward;
  public GameObject AdWarning;
  public Text AdWarningText;
  public Image FadeBackgroundImage;
  public Color FadeFromColor;
  public Color FadeToColor;
  public GameObject StatisticsView;

  public AudioSource AudioSourceObject;
  public AudioClip AudioClipCheer;
  public AudioClip AudioClipBhoos;

  /// <summary>
  /// Read from Time.timeSinceLevelLoad, the same clock Update uses, so the elapsed fade time is a
  /// plain subtraction.
  /// </summary>
  private float _fadeStartTime;
  private bool _startFade, _fadeFinished;

  private void Start()
  {
    // A placeholder time shown until an entry point runs; CalculateRewards overwrites this text
    // with the same formatting.
    EndTimeTextObject.text = "Time : " + RaceControllerObject.RaceTime.ToString("0.00");
    StatisticsView.SetActive(false);
    FadeBackgroundImage.color = FadeFromColor;
  }

  /// <summary>
  /// Arms Update's fade; calling it again restarts the blend from FadeFromColor and hides nothing
  /// already shown.
  /// </summary>
  private void StartFading()
  {
    _fadeStartTime = Time.timeSinceLevelLoad;
    _startFade = true;
    _fadeFinished = false;
  }

  /// <summary>
  /// Each call runs CalculateRewards, which adds gold through AddReward, so calling an entry point
  /// twice grants the reward twice.
  /// </summary>
  public void OnNewRecord()
  {
    CalculateRewards();
    RaceEndedNewRecordObject.SetActive(true);
    RaceEndedCurrentRecordObject.SetActive(false);
    StartFading();
  }

  public void OnShowCurrentRecord(float record)
  {
    CalculateRewards();
    RaceEndedCurrentRecordText.text = "Current track record : " + record.ToString("0.00");
    RaceEndedNewRecordObject.SetActive(false);
    RaceEndedCurrentRecordObject.SetActive(true);
    StartFading();
  }

  private void PlayRaceFinishedAudio()
  {
    // A time slower than the track's LastTime picks the boo clip, while any other time, including
    // an exact tie, picks the cheer; both start three seconds later.
    if (RaceControllerObject.RaceTime > MainController.SelectedTrackInfo.LastTime)
    {
      AudioSourceObject.clip = AudioClipBhoos;
      AudioSourceObject.PlayDelayed(3f);
    }
    else
    {
      AudioSourceObject.clip = AudioClipCheer;
      AudioSourceObject.PlayDelayed(3f);
    }
  }

  private void CalculateRewards()
  {
    int wholeReward = 0;
    int goldReward = 0;
    int placeReward = 0;

    float raceTime = RaceControllerObject.RaceTime;
    EndTimeTextObject.text = "Time : " + raceTime.ToString("0.00");

    TrackDifficulty difficulty = MainController.SelectedTrackInfo.TrackDifficultyLevel;
    switch (difficulty)
    {
      case TrackDifficulty.Easy:
      // Any difficulty value not listed falls through to the Easy amounts.
      default:
        goldReward = 100;
        placeReward = 150;
        break;
      case TrackDifficulty.Medium:
        goldReward = 150;
        placeReward = 200;
        break;
      case TrackDifficulty.Hard:
        goldReward = 200;
        placeReward = 400;
        break;
    }

    // The finishing gold is always granted; the place bonus is added below.
    wholeReward = goldReward;

    float winTime = MainController.SelectedTrackInfo.WinTime;
    float lastTime = MainController.SelectedTrackInfo.LastTime;
    float timeDelta = lastTime - winTime;

    // Beating WinTime keeps the full place bonus, and finishing slower than LastTime drops it to
    // zero.
    if (raceTime < winTime)
    {
      PlaceText.text = "1st place :";
    }
    else if (raceTime > lastTime)
    {
      placeReward = 0;
      PlaceText.text = "Last place :";
    }
    else
    {
      // The window between WinTime and LastTime is cut into 11 equal sections. For example,
      // WinTime 60 and LastTime 82 give sections of 2 s, and a time of 65 gives ceil(5 / 2) = 3,
      // plus 1, which is place 4. A time equal to WinTime gives place 1 and one equal to LastTime
      // gives place 12.
      float raceTimeFixed = raceTime - winTime;
      float section = timeDelta / 11f;
      int place = Mathf.CeilToInt(raceTimeFixed / section);
      place += 1;
      // Integer division, so 150 gold at place 4 yields 37, not 37.5.
      placeReward = placeReward / place;
      PlaceText.text = "Place #" + place + " :";
    }
    wholeReward += placeReward;

    FinishedReward.text = "+ " + goldReward.ToString() + " Gold";
    if (placeReward > 0)
    {
      PlaceReward.text = "+ " + placeReward.ToString() + " Gold";
    }
    else
    {
      PlaceReward.text = "-";
    }

    int percentage = MainController.GameStatus.CountRewardPercentage();
    // Pro status or a full 100% skips the scaling and hides the percentage row.
    if (MainController.GameStatus.IsPro() || percentage == 100)
    {
      ProTopic.gameObject.SetActive(false);
      ProReward.gameObject.SetActive(false);
    }
    else
    {
      ProTopic.gameObject.SetActive(true);
      ProReward.gameObject.SetActive(true);
      ProReward.text = percentage + "%";
      // Multiplied before dividing to keep precision in integers, so a reward of 250 at 60% gives
      // 15000 / 100 = 150.
      wholeReward = (wholeReward * percentage) / 100;
    }

    TotalReward.text = wholeReward.ToString() + " Gold";
    MainController.GameStatus.AddReward(wholeReward);
    // The percentage is read again after AddReward, so the warning shows whatever value GameStatus
    // reports at that point.
    percentage = MainController.GameStatus.CountRewardPercentage();
    if (percentage == 100)
    {
      AdWarning.SetActive(false);
    }
    else
    {
      AdWarningText.text = "Next track reward will be " + percentage.ToString() +
        "%.\nWatch advertisement video or buy pro to get better rewards.";
      AdWarning.SetActive(true);
    }
    PlayRaceFinishedAudio();
  }

  private void Update()
  {
    if (_fadeFinished == false && _startFade == true)
    {
      float fadeTime = 2f;
      // Color.Lerp clamps t to 1, so frames past two seconds hold FadeToColor, and the strict t >
      // 1 reveals the panel on the first frame after the two seconds.
      float t = (Time.timeSinceLevelLoad - _fadeStartTime) / fadeTime;
      FadeBackgroundImage.color = Color.Lerp(FadeFromColor, FadeToColor, t);
      if (t > 1f)
      {
        _fadeFinished = true;
        StatisticsView.SetActive(true);
      }
    }
  }
}

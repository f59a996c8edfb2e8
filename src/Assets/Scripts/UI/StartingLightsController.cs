/*
 * Runs a countdown from the time since the level loaded. The three lights turn red one by one at
 * 1, 2 and 3 seconds, all turn green at 4 seconds, and the object turns itself off after 5
 * seconds. A sound plays at every change.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartingLightsController : MonoBehaviour
{
  public Image Light1Object;
  public Image Light2Object;
  public Image Light3Object;

  public Sprite DarkLight;
  public Sprite RedLight;
  public Sprite GreenLight;

  public AudioSource AudioSourceObject;

  int _phase;

  private void Start()
  {
    Light1Object.sprite = DarkLight;
    Light2Object.sprite = DarkLight;
    Light3Object.sprite = DarkLight;
    _phase = 0;
  }

  private void Update()
  {
    float raceTime = Time.timeSinceLevelLoad;

    // At most one phase can advance per frame, so a long frame that passes several thresholds
    // catches up over the following frames, one light per frame.
    if (_phase == 0)
    {
      if (raceTime > 1)
      {
        Light1Object.sprite = RedLight;
        AudioSourceObject.Play();
        _phase = 1;
      }
    }
    else if (_phase == 1)
    {
      if (raceTime > 2)
      {
        Light2Object.sprite = RedLight;
        AudioSourceObject.Play();
        _phase = 2;
      }
    }
    else if (_phase == 2)
    {
      if (raceTime > 3)
      {
        Light3Object.sprite = RedLight;
        AudioSourceObject.Play();
        _phase = 3;
      }
    }
    else if (_phase == 3)
    {
      if (raceTime > 4)
      {
        Light1Object.sprite = GreenLight;
        Light2Object.sprite = GreenLight;
        Light3Object.sprite = GreenLight;
        AudioSourceObject.Play();
        _phase = 4;
      }
    }
    else
    {
      if (raceTime > 5)
      {
        // Deactivating the GameObject stops Update, so this branch does not keep running.
        gameObject.SetActive(false);
      }
    }
  }

}

/*
 * Each frame it copies the controller's race time, to two decimals, into the Text cached from this
 * GameObject in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaceTimer : MonoBehaviour
{
  public RaceController RaceControllerObject;

  private Text TimerText;

  private void Start()
  {
    TimerText = gameObject.GetComponent<Text>();
  }

  private void Update()
  {
    TimerText.text = RaceControllerObject.RaceTime.ToString("0.00");
  }
}

/*
 * Shows the controller's current record to two decimals in this GameObject's Text when
 * UpdateRecord runs, and leaves it blank when the record is 9999 or more.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaceRecordUI : MonoBehaviour
{
  public RaceController RaceControllerObject;

  public void UpdateRecord()
  {
    Text raceRecord = gameObject.GetComponent<Text>();
    if (RaceControllerObject.CurrentRecord < 9999)
    {
      raceRecord.text = RaceControllerObject.CurrentRecord.ToString("0.00");
    }
    else
    {
      raceRecord.text = string.Empty;
    }
  }
}

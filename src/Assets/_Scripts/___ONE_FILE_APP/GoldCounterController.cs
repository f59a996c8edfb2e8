/*
 * Shows the player's gold on the Text component of the same GameObject. It polls GameStatus every
 * frame and rewrites the text only when the amount changes; while GameStatus is null it shows
 * Initializing....
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldCounterController : MonoBehaviour
{
    private Text _goldCounterText;
    private int _gold;

    void Start()
    {
        _goldCounterText = GetComponent<Text>();
        UpdateText();
    }

    void Update()
    {
        if (MainController.GameStatus == null)
        {
            _goldCounterText.text = "Initializing...";
            return;
        }

        int gold = MainController.GameStatus.GetGoldAmount();
        if (_gold != gold)
        {
            _gold = gold;
            UpdateText();
        }
    }

    private void UpdateText()
    {
        _goldCounterText.text = "Gold : " + _gold;
    }
}

using UnityEngine;
using UnityEngine.UI;

public class GoldCounterController : MonoBehaviour
{
    private Text _golcCounterText;
    private int _gold;

    void Start()
    {
        _golcCounterText = GetComponent<Text>();
        UpdateText();
    }

    void Update()
    {
        if (MainController.GameStatus == null)
        {
            _golcCounterText.text = "Initializing...";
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
        _golcCounterText.text = "Gold : " + _gold;
    }
}

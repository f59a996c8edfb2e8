/*
 * Sets up a labelled slider row and reports its changes. Initialize sets the topic, range, mode
 * and start value, then adds one listener that refreshes the value text and forwards the value,
 * rounded in the int form. SetUp removes all listeners before setting the value, so the start
 * value reaches no callback and each Initialize replaces the previous one.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderController : MonoBehaviour
{
    public delegate void FloatValueChanged(float value);
    public delegate void WholeValueChanged(int value);

    public Text TopicText;
    public Text ValueText;
    public Slider SliderObject;

    public void Initialize(string topic, float min, float max, float value, FloatValueChanged callBack, bool wholeNumbers)
    {
        SetUp(topic, min, max, value, wholeNumbers);
        SliderObject.onValueChanged.AddListener(v =>
        {
            ShowValue();
            callBack(v);
        });
    }

    public void Initialize(string topic, int min, int max, int value, WholeValueChanged callBack)
    {
        SetUp(topic, min, max, value, true);
        SliderObject.onValueChanged.AddListener(v =>
        {
            ShowValue();
            callBack(Mathf.RoundToInt(v));
        });
    }

    private void SetUp(string topic, float min, float max, float value, bool wholeNumbers)
    {
        TopicText.text = topic;
        SliderObject.onValueChanged.RemoveAllListeners();
        SliderObject.wholeNumbers = wholeNumbers;
        SliderObject.minValue = min;
        SliderObject.maxValue = max;
        SliderObject.value = value;
        ShowValue();
    }

    private void ShowValue()
    {
        // "0.##" keeps at most two decimals: 3.14159 shows as 3.14 and 2 shows as 2.
        ValueText.text = SliderObject.value.ToString("0.##");
    }
}

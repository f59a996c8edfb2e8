/*
 * A reusable prompt: Initialize sets the topic, clears the input and stores a callback, which both
 * OK and Cancel invoke with the typed text and whether it was accepted.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextDialogController : MonoBehaviour
{
    public delegate void DialogClosed(bool accepted, string text);

    public Text TopicText;
    public InputField InputFieldObject;

    private DialogClosed _callback;

    public void Initialize(string topic, DialogClosed callback)
    {
        TopicText.text = topic;
        InputFieldObject.text = "";
        _callback = callback;
    }

    public void OnOkClicked()
    {
        _callback?.Invoke(true, InputFieldObject.text);
    }

    public void OnCancelClicked()
    {
        _callback?.Invoke(false, InputFieldObject.text);
    }
}

/*
 * Shows queued messages one at a time in a popup, each for MessageTime seconds of level time.
 * AddMessage shows a message at once only while the popup is hidden. Update swaps in the next
 * message when the time runs out and hides the popup once the queue is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InformationPopupController : MonoBehaviour
{
    public Text MessageText;
    public GameObject PopupObject;
    public float MessageTime = 3f;

    private readonly Queue<string> _messages = new Queue<string>();
    private float _hideTime;

    public void AddMessage(string text)
    {
        _messages.Enqueue(text);
        if (!PopupObject.activeSelf)
        {
            ShowNext();
        }
    }

    void Update()
    {
        if (PopupObject.activeSelf && Time.timeSinceLevelLoad >= _hideTime)
        {
            if (_messages.Count > 0)
            {
                ShowNext();
            }
            else
            {
                PopupObject.SetActive(false);
            }
        }
    }

    private void ShowNext()
    {
        MessageText.text = _messages.Dequeue();
        _hideTime = Time.timeSinceLevelLoad + MessageTime;
        PopupObject.SetActive(true);
    }
}

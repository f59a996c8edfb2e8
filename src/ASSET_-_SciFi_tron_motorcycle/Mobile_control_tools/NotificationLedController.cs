/*
 * Swaps an Image's sprite among dark, red and green light sprites. There are two separate paths.
 * SetStatus switches between dark and an on sprite chosen by LedType, tracked in _status. SetRed,
 * SetGreen and SetDark track the shown colour in _ledColor and assign the sprite only when it
 * changes. Each path checks only its own flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationLedController : MonoBehaviour
{
    public NOTIFICATIONCONTROLLERTYPE LedType;
    public Image LedObject;
    public Sprite DarkLight;
    public Sprite RedLight;
    public Sprite GreenLight;

    private bool _status;
    private LEDCOLOR _ledColor;

    private enum LEDCOLOR
    {
        Dark,
        Green,
        Red
    }

    // Use this for initialization
    void Start () {
        _status = false;
        LedObject.sprite = DarkLight;
        _ledColor = LEDCOLOR.Dark;
    }
	
    public void SetStatus(bool status)
    {
        if(_status != status)
        {
            if (status)
            {
                SetLedOn();
            }
            else
            {
                LedObject.sprite = DarkLight;
            }

            _status = status;
        }
    }

    public void SetRed()
    {
        // The colour check avoids reassigning the sprite when CarControls calls these every frame.
        if(_ledColor != LEDCOLOR.Red)
        {
            LedObject.sprite = RedLight;
            _ledColor = LEDCOLOR.Red;
        }
    }

    public void SetGreen()
    {
        if (_ledColor != LEDCOLOR.Green)
        {
            LedObject.sprite = GreenLight;
            _ledColor = LEDCOLOR.Green;
        }
    }

    public void SetDark()
    {
        if (_ledColor != LEDCOLOR.Dark)
        {
            LedObject.sprite = DarkLight;
            _ledColor = LEDCOLOR.Dark;
        }
    }

    void SetLedOn()
    {
        // The Break type shows the red sprite; Throttle and any other type show green.
        switch (LedType)
        {
            case (NOTIFICATIONCONTROLLERTYPE.Throttle):
            default:
                LedObject.sprite = GreenLight;
                break;
            case (NOTIFICATIONCONTROLLERTYPE.Break):
                LedObject.sprite = RedLight;
                break;
        }
    }
}

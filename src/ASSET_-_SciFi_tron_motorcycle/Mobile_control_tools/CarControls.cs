/*
 * Turns on-screen controls into the Horizontal and Vertical cross-platform input axes, and steers
 * toward the road when the player lets go. Start shows only the throttle and steering widgets that
 * match the controller settings in MainController. UI callbacks set TargetThrottle and
 * TargetSteering. Update moves Throttle and Steering toward those targets at a fixed rate per
 * second and writes them to the virtual axes. RaceTriggers supplies the car-versus-road angle
 * through CarVsRoadAngle. After steering input has been idle for more than 0.1 seconds while not
 * reversing, AutoSteering sets TargetSteering to a correction, and the LED shows which mode is
 * active.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class CarControls : MonoBehaviour
{
    public bool DebugSlidersOnPC;
    public GameObject CP_SpeedLowSlider;
    public GameObject CP_SpeedLowButtons;
    public GameObject CP_SpeedCenterSlider;
    public GameObject CP_SpeedCenterButtons;
    public GameObject CP_SteerLowSlider;
    public GameObject CP_SteerLowButtons;
    public GameObject CP_SteerCenterSlider;
    public GameObject CP_SteerCenterButtons;

    public GameObject SteerRotateDevice;

    public string horizontalAxisName = "Horizontal"; // The name given to the horizontal axis for the cross platform input
    public string verticalAxisName = "Vertical"; // The name given to the vertical axis for the cross platform input
    CrossPlatformInputManager.VirtualAxis m_HorizontalVirtualAxis; // Reference to the joystick in the cross platform input
    CrossPlatformInputManager.VirtualAxis m_VerticalVirtualAxis; // Reference to the joystick in the cross platform input

    /// <summary>
    /// These are the smoothed values sent to the axes; Update moves them toward TargetThrottle and
    /// TargetSteering.
    /// </summary>
    public float Throttle;
    public float Steering;

    /// <summary>
    /// Units per second that Throttle and Steering can move toward their targets; e.g. 20 covers
    /// the full 0 to 1 range in 0.05 seconds.
    /// </summary>
    public float ThrottleSpeed = 20;
    public float SteeringSpeed = 10;

    private float TargetThrottle;
    private float TargetSteering;
    
    private bool SteeringInputActive;
    /// <summary>
    /// Level time of the last frame with steering input active; auto steering waits until 0.1
    /// seconds after it.
    /// </summary>
    private float timeSteeringWasActive;

    public float CarVsRoadDirection;
    /// <summary>
    /// Road angles at or beyond this many degrees, on either side, leave TargetSteering unchanged.
    /// </summary>
    public float MaxAutoSteeringAngle = 30;
    public NotificationLedController AutoSteeringLed;

    public Slider Steeringvisualizer;

    // Use this for initialization
    void Start () {
        Throttle = 0;
        Steering = 0;
        CarVsRoadDirection = 0;
        timeSteeringWasActive = 0;
        // Starts as if the player is steering, so auto steering stays off until a release callback
        // clears this flag.
        SteeringInputActive = true;

        // Location 0 uses the low widgets and hides the centre ones; any other value does the
        // reverse.
        if(MainController.ControllerLocation == 0)
        {
            // Control on the left side.
            // No need for center controllers.
            CP_SpeedCenterSlider.SetActive(false);
            CP_SpeedCenterButtons.SetActive(false);
            CP_SteerCenterSlider.SetActive(false);
            CP_SteerCenterButtons.SetActive(false);

            if(MainController.ControllerThrottleType == 0)
            {
                CP_SpeedLowSlider.SetActive(true);
                CP_SpeedLowButtons.SetActive(false);
            }
            else
            {
                CP_SpeedLowSlider.SetActive(false);
                CP_SpeedLowButtons.SetActive(true);
            }

            // Steering type 0 is a slider and 1 is buttons; any other value enables
            // SteerRotateDevice instead.
            if(MainController.ControllerSteeringType == 0)
            {
                CP_SteerLowSlider.SetActive(true);
                CP_SteerLowButtons.SetActive(false);
                SteerRotateDevice.SetActive(false);
            }
            else if(MainController.ControllerSteeringType == 1)
            {
                CP_SteerLowSlider.SetActive(false);
                CP_SteerLowButtons.SetActive(true);
                SteerRotateDevice.SetActive(false);
            }
            else
            {
                CP_SteerLowSlider.SetActive(false);
                CP_SteerLowButtons.SetActive(false);
                SteerRotateDevice.SetActive(true);
            }

        }
        else
        {
            // Control on the center.
            // No need for low controllers.
            CP_SpeedLowSlider.SetActive(false);
            CP_SpeedLowButtons.SetActive(false);
            CP_SteerLowSlider.SetActive(false);
            CP_SteerLowButtons.SetActive(false);

            if (MainController.ControllerThrottleType == 0)
            {
                CP_SpeedCenterSlider.SetActive(true);
                CP_SpeedCenterButtons.SetActive(false);
            }
            else
            {
                CP_SpeedCenterSlider.SetActive(false);
                CP_SpeedCenterButtons.SetActive(true);
            }

            if (MainController.ControllerSteeringType == 0)
            {
                CP_SteerCenterSlider.SetActive(true);
                CP_SteerCenterButtons.SetActive(false);
                SteerRotateDevice.SetActive(false);
            }
            else if (MainController.ControllerSteeringType == 1)
            {
                CP_SteerCenterSlider.SetActive(false);
                CP_SteerCenterButtons.SetActive(true);
                SteerRotateDevice.SetActive(false);
            }
            else
            {
                CP_SteerCenterSlider.SetActive(false);
                CP_SteerCenterButtons.SetActive(false);
                SteerRotateDevice.SetActive(true);
            }
        }
    }

    internal void CarVsRoadAngle(float newCarVsRoadDirection)
    {
        CarVsRoadDirection = newCarVsRoadDirection;
    }

    void AutoSteering()
    {
        // Below the limit, it steers against the angle with full lock at 45°; e.g. 18° gives -0.4.
        // The clamp only matters when MaxAutoSteeringAngle is above 45.
        if(Mathf.Abs(CarVsRoadDirection) < MaxAutoSteeringAngle)
        {
            AutoSteeringLed.SetRed();
            TargetSteering = -Mathf.Clamp(CarVsRoadDirection/45.0f, -1.0f, 1.0f);
        }
        else
        {
            // Outside the limit the target is left as it was and only the LED goes dark.
            AutoSteeringLed.SetDark();
        }
    }


    // Update is called once per frame
    void Update () {
        Steeringvisualizer.value = TargetSteering;

        // Approximately skips both the ramp and the axis write once Throttle has settled on its
        // target.
        if (!Mathf.Approximately(Throttle, TargetThrottle))
        {
            if (Throttle < TargetThrottle)
            {
                // Steps by rate times frame time, then clamps so it never overshoots; e.g. going
                // from 0.3 to 1 at 20 per second with 0.016-second frames takes three frames:
                // 0.62, 0.94, then 1.
                Throttle += ThrottleSpeed * Time.deltaTime;
                if (Throttle > TargetThrottle)
                {
                    Throttle = TargetThrottle;
                }
            }
            else
            {
                Throttle -= ThrottleSpeed * Time.deltaTime;
                if (Throttle < TargetThrottle)
                {
                    Throttle = TargetThrottle;
                }
            }

            m_VerticalVirtualAxis.Update(Throttle);
        }

        // While input is active, this records the time and shows green; auto steering does not
        // run.
        if (SteeringInputActive)
        {
            timeSteeringWasActive = Time.timeSinceLevelLoad;
            AutoSteeringLed.SetGreen();
        }
        else if((Time.timeSinceLevelLoad - timeSteeringWasActive) > 0.1)
        {
            // After more than 0.1 seconds idle, it auto-steers only while throttle is zero or
            // forward. Within 0.1 seconds of release, the LED is dark and the target is left
            // alone.
            if (Throttle >= 0)
            {
                AutoSteering();
            }
            else
            {
                AutoSteeringLed.SetDark();
            }
        }
        else
        {
            AutoSteeringLed.SetDark();
        }

        // Steering is ramped after auto steering, so a new target set by AutoSteering starts
        // moving in this same frame.
        if (!Mathf.Approximately(Steering, TargetSteering))
        {
            if (Steering < TargetSteering)
            {
                Steering += SteeringSpeed * Time.deltaTime;
                if (Steering > TargetSteering)
                {
                    Steering = TargetSteering;
                }
            }
            else
            {
                Steering -= SteeringSpeed * Time.deltaTime;
                if (Steering < TargetSteering)
                {
                    Steering = TargetSteering;
                }
            }

            m_HorizontalVirtualAxis.Update(Steering);
        }
    }

    private void OnEnable()
    {
        // to prevent axes missing between OnDisable and OnEnable calls, recreate the axes here.
        // (OnDisable & OnEnable are called for serialization).
        CreateVirtualAxes();

        // Also reset the input values to prevent wrong values remaining.
        m_VerticalVirtualAxis.Update(0);
        m_HorizontalVirtualAxis.Update(0);
    }

    public void OnThrottleChange(float value)
    {
        TargetThrottle = value;
    }

    public void OnSteeringChange(float value)
    {
        TargetSteering = value;
    }

    /// <summary>
    /// Sets whether steering input is held; false lets auto steering start after 0.1 seconds.
    /// </summary>
    public void OnSteeringStatusChanged(bool value)
    {
        SteeringInputActive = value;
    }

    public void LeftReleased()
    {
        // Releasing returns the target to the centre and hands steering over to auto steering.
        TargetSteering = 0;
        SteeringInputActive = false;
    }

    public void Left()
    {
        TargetSteering = -1;
        SteeringInputActive = true;
    }

    public void RightReleased()
    {
        TargetSteering = 0;
        SteeringInputActive = false;
    }

    public void Right()
    {
        TargetSteering = 1;
        SteeringInputActive = true;
    }

    public void ForwardReleased()
    {
        TargetThrottle = 0;
    }

    public void Forward()
    {
        TargetThrottle = 1;
    }

    public void BreakReleased()
    {
        TargetThrottle = 0;
    }

    public void Break()
    {
        // Negative throttle also keeps auto steering from running in Update.
        TargetThrottle = -1;
    }

    void CreateVirtualAxes()
    {
        // create new axes based on axes names
        if (!CrossPlatformInputManager.AxisExists(horizontalAxisName))
        {
            // Creates and registers the axis only if none with this name exists; otherwise it
            // reuses the registered one, so repeated OnEnable calls do not register it twice.
            m_HorizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(horizontalAxisName);
            CrossPlatformInputManager.RegisterVirtualAxis(m_HorizontalVirtualAxis);
        }
        else
        {
            m_HorizontalVirtualAxis = CrossPlatformInputManager.VirtualAxisReference(horizontalAxisName);
        }

        if (!CrossPlatformInputManager.AxisExists(verticalAxisName))
        {
            m_VerticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(verticalAxisName);
            CrossPlatformInputManager.RegisterVirtualAxis(m_VerticalVirtualAxis);
        }
        else
        {
            m_VerticalVirtualAxis = CrossPlatformInputManager.VirtualAxisReference(verticalAxisName);
        }
    }

}

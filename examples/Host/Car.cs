// The car stand-in: Unity's vehicle physics from the Vertical/Horizontal axes, riding on the ground found by a ray down.
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Car : MonoBehaviour
{
    public RaceController RaceControllerObject;
    public float TopSpeed = 40, ReverseSpeed = 10, Acceleration = 12, BrakeForce = 30, Drag = 4;
    public float TurnPerUnit = 11.25f, Gravity = 9.81f, GroundSnap = 1;

    private Rigidbody _body;

    private void Start()
    {
        _body = GetComponent<Rigidbody>();
        // The top speed is scaled by the MotorPower option value v as 1 + 0.05 × (v − 1). For v =
        // 3 the factor is 1.1, so a top speed of 40 becomes 44.
        TopSpeed *= 1 + 0.05f * (MainController.GameStatus.GetActiveOptionValue(CONFIGURATIONOPTIONS.MotorPower) - 1);
    }

    private void Update()
    {
        float dt = Time.deltaTime, yaw = transform.eulerAngles.y;
        Vector3 position = transform.position, velocity = _body.velocity;
        // The car is driven only while it is not rising and ground lies within GroundSnap below
        // it. Otherwise gravity lowers the vertical speed.
        if (velocity.y <= 0 && Ground(position, 0, GroundSnap, out float groundY))
        {
            bool racing = RaceControllerObject.IsRaceActive;
            // Both inputs read zero until the race is active, so the car eases toward a stop at
            // the Drag rate.
            float throttle = racing ? CrossPlatformInputManager.GetAxis("Vertical") : 0;
            float steering = racing ? CrossPlatformInputManager.GetAxis("Horizontal") : 0;
            float speed = Vector3.Dot(new Vector3(velocity.x, 0, velocity.z), transform.forward);
            float target = throttle * (throttle >= 0 ? TopSpeed : ReverseSpeed);
            // Pulling back while moving forward brakes at BrakeForce, scaled by how far the stick
            // is pulled. Chasing a target larger than the current speed uses Acceleration, and
            // anything else uses Drag. For example, with speed 20 and throttle −0.5, the target is
            // −5 and the rate is 30 × 0.5 = 15.
            float rate = throttle < 0 && speed > 0 ? BrakeForce * -throttle : Mathf.Abs(target) > Mathf.Abs(speed) ? Acceleration : Drag;
            speed = Mathf.MoveTowards(speed, target, rate * dt);
            // The turn rate is proportional to speed. A car standing still does not rotate, and a
            // negative speed turns the opposite way.
            yaw += steering * TurnPerUnit * speed * dt;
            // Velocity is rebuilt along the new heading with no vertical part, which keeps a
            // grounded car level.
            velocity = Quaternion.Euler(0, yaw, 0) * Vector3.forward * speed;
        }
        else
        {
            velocity.y -= Gravity * dt;
        }
        Vector3 next = position + velocity * dt;
        // The ray is lifted by the height dropped this frame, so ground passed through during a
        // fall is still found. The snap distance below applies only while the car is not falling.
        if (Ground(next, Mathf.Max(0, position.y - next.y), velocity.y < 0 ? 0 : GroundSnap, out groundY))
        {
            next.y = groundY;
            velocity.y = 0;
        }
        transform.position = next;
        transform.rotation = Quaternion.Euler(0, yaw, 0);
        _body.velocity = velocity;
    }

    private static bool Ground(Vector3 at, float above, float below, out float groundY)
    {
        const float Reach = 1.5f;
        // The ray starts at at.y + above + Reach and runs down to at.y − below. With above 0 and
        // below 1, it covers 1.5 above the point to 1 below it.
        bool hit = Physics.Raycast(at + Vector3.up * (above + Reach), Vector3.down, out RaycastHit info, above + Reach + below);
        groundY = info.point.y;
        return hit;
    }
}

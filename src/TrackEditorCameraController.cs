/*
 * Each frame places the camera at the target plus Offset and aims it at the target. The default
 * offset is 30 up and 30 back, which gives a 45-degree downward look.
 */
using UnityEngine;

public class TrackEditorCameraController : MonoBehaviour
{
    public Vector3 Offset = new Vector3(0, 30, -30);

    private Vector3 _targetPosition;

    public Vector3 GetCurrentTargetPosition()
    {
        return _targetPosition;
    }

    public void SetTargetPosition(Vector3 position)
    {
        _targetPosition = position;
    }

    void Update()
    {
        transform.position = _targetPosition + Offset;
        transform.rotation = Quaternion.LookRotation(_targetPosition - transform.position);
    }
}

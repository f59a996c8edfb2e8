/*
 * Holds one cross-section of a road: its left and right edge points, their UVs and the section's
 * rotation, from which its downward direction is derived.
 */
using UnityEngine;

public class RoadCoordinate
{
    public Vector3 leftCoordinate, rightCoordinate;
    public Vector2 leftUV, rightUV;

    private Quaternion _direction;

    public RoadCoordinate(Vector3 left, Vector3 right, Vector2 leftUv, Vector2 rightUv, Quaternion direction)
    {
        leftCoordinate = left;
        rightCoordinate = right;
        leftUV = leftUv;
        rightUV = rightUv;
        _direction = direction;
    }

    public Quaternion GetDirection()
    {
        return _direction;
    }

    public Vector3 GetDownDirection()
    {
        return _direction * Vector3.down;
    }
}

/*
 * Pairs a position with a rotation; track parts return these as road points.
 */
using UnityEngine;

public class MiniTransform {
    public Vector3 position;
    public Quaternion Direction;
}

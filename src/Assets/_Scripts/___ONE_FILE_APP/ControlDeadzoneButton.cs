/*
 * Empty MonoBehaviour component; attaching it to a GameObject adds no behaviour.
 */
using UnityEngine;

public class ControlDeadzoneButton : MonoBehaviour
{
}

/*
 * Declares MainStorage, a plain class with no fields or methods.
 */
using UnityEngine;

public class MainStorage
{


}

using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Fires OnCarEnter the first time a Car-tagged collider enters, then removes its own GameObject.
/// </summary>
public class CollisionOnce : MonoBehaviour
{

  public UnityEvent OnCarEnter;
  public Vector3 MyCoordinates;
  public Quaternion MyRotation;

    /// <summary>
    /// Don't start your coroutines and then call this function
    /// Instead this should be called before those coroutines are finishied.
    /// This updates coordinates and rotation to match current situation. 
    /// </summary>
  public void UpdateMyInformation() {
    MyCoordinates = transform.position;
    MyRotation = transform.rotation;
  }

  private void OnTriggerEnter(Collider collider)
  {
    // Destroys itself 
    // Very simple class of controlling object positions in scene 

    if (collider.gameObject.tag == "Car") {
      OnCarEnter.Invoke();
      // Listeners run before the destroy, so they still see this object during the callback.
      Destroy(gameObject);
    }
  }
}

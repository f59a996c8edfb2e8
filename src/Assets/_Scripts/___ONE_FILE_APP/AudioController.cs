/*
 * Plays the assigned UI click audio source when asked.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
    public AudioSource UIClickAudioSource;

    public void PlayUIClick()
    {
        UIClickAudioSource.Play();
    }
}

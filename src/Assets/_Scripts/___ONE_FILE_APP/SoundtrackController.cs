/*
 * Plays background music with timed volume fades and a mute toggle. Update waits for
 * MainController.DataLoaded, then initializes from the saved MusicMute setting and fades in over 5
 * seconds unless muted. Each frame it interpolates the volume from the start level to the target
 * level of the current fade. When a fade to zero completes, it stops the AudioSource and sets
 * Mute. SetMute applies a change and saves it; MuteWithoutSave only applies it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundtrackController : MonoBehaviour
{
    public Toggle ToggleObject;
    public AudioSource AudioSourceObject;
    public float MaxVolume = 0.6f;

    private float _fadeLength;
    private float _fadeStartedTime;
    public float CurrentVolume;
    private float _startVolume;
    private float _targetVolume;
    public bool Mute;

    private bool _initialized;

    private void Start()
    {
        _initialized = false;
        ToggleObject.gameObject.SetActive(false);
    }

    private void Initialize()
    {
        Mute = MainController.MusicMute;
        ToggleObject.isOn = Mute;
        ToggleObject.gameObject.SetActive(true);

        AudioSourceObject.volume = 0f;

        _fadeLength = 5f;
        _fadeStartedTime = Time.timeSinceLevelLoad;
        CurrentVolume = 0f;
        _startVolume = 0f;
        _targetVolume = 0f;

        if (!Mute)
            FadeIn(5f);
        else
        {
            AudioSourceObject.Stop();
            AudioSourceObject.volume = 0f;
        }

        _initialized = true;
    }

    public void MuteWithoutSave(bool value)
    {
        // Returns when already in the requested state: muting is ignored when already muted or
        // fading to zero, and unmuting is ignored when neither is the case.
        if (value == (Mute || Mathf.Approximately(_targetVolume, 0f)))
            return;

        if (value == true)
        {
            // Mute stays false during the half-second fade; Update sets it once the volume reaches
            // zero.
            FadeOut(0.5f);
        }
        else
        {
            Mute = false;
            FadeIn(1f);
        }
    }

    public void SetMute(bool value)
    {
        MuteWithoutSave(value);
        
        MainController.MusicMute = value;
        MainController.SaveSettings();
    }

    public void FadeIn(float time)
    {
        AudioSourceObject.Play();

        _startVolume = CurrentVolume;
        _targetVolume = MaxVolume;
        _fadeStartedTime = Time.timeSinceLevelLoad;
        _fadeLength = time;
    }

    public void FadeOut(float time)
    {
        _startVolume = CurrentVolume;
        _targetVolume = 0f;
        _fadeStartedTime = Time.timeSinceLevelLoad;
        _fadeLength = time;
    }

    private void Update()
    {
        if (!_initialized)
        {
            if (MainController.DataLoaded)
                Initialize();
            else
                return;
        }

        // While muted nothing below runs, so the volume changes only after MuteWithoutSave clears
        // Mute.
        if (Mute)
            return;

        if (Mathf.Approximately(_targetVolume, CurrentVolume))
        {
            // No need to change volume.
            if(Mathf.Approximately(_targetVolume, 0f))
            {
                // Mute!
                AudioSourceObject.Stop();
                Mute = true;
            }

            return;
        }


        float currentTime = Time.timeSinceLevelLoad;
        // Mathf.Lerp clamps this fraction to 0..1. For example, FadeIn(5) from 0 to 0.6 gives a
        // fraction of 0.5 and a volume of 0.3 at 2.5 s, and after 5 s the volume settles at the
        // target.
        float lerpValue = (currentTime - _fadeStartedTime) / _fadeLength;
        
        CurrentVolume = Mathf.Lerp(_startVolume, _targetVolume, lerpValue);

        AudioSourceObject.volume = CurrentVolume;
    }
}

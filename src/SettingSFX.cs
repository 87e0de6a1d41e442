/*
 * Keeps this object's AudioSource muted while sound is off. It applies the stored setting on
 * enable and every later change from the settings event.
 */
using UnityEngine;

public class SettingSFX : MonoBehaviour
{

    void OnEnable()
    {
        Events.OnSFXSettings += MuteParameters;
        GetComponent<AudioSource>().mute = !PrefsManager.SFX;
    }

    void OnDisable()
    {
        Events.OnSFXSettings -= MuteParameters;
    }

    void MuteParameters(bool value)
    {
        GetComponent<AudioSource>().mute = !value;
    }
}

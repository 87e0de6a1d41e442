/*
 * Sound toggle that shows its state through Animator triggers matching the stored SFX setting.
 */
using UnityEngine;
using UnityEngine.UI;

public class SFX : MonoBehaviour
{
    public Sprite sfxEnabled;
    public Sprite sfxDisabled;

    private void OnEnable()
    {
        if (PrefsManager.SFX == true)
        {
            GetComponent<Animator>().SetTrigger("EnableSFX");
        }
        else
        {
            GetComponent<Animator>().SetTrigger("DisableSFX");
        }
    }

    public void ChangeSfxState()
    {
        // The assignment flips and stores the setting, which also raises the settings event, and
        // the condition then tests the new value.
        if (PrefsManager.SFX = !PrefsManager.SFX)
        {
            GetComponent<Animator>().SetTrigger("EnableSFX");
        }
        else
        {
            GetComponent<Animator>().SetTrigger("DisableSFX");
        }
    }
}

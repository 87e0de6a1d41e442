/*
 * Wraps the PlayerPrefs keys for the best score, the sound setting and the day or night mode,
 * writing a default the first time a key is read or set.
 */
using UnityEngine;

public static class PrefsManager
{
    public static int TopScore
    {
        get
        {
            if (!PlayerPrefs.HasKey("TopScore"))
            {
                PlayerPrefs.SetInt("TopScore", 0);
            }
            return PlayerPrefs.GetInt("TopScore");
        }
        set
        {
            if (!PlayerPrefs.HasKey("TopScore"))
            {
                PlayerPrefs.SetInt("TopScore", 0);
            }
            // Only a higher value replaces the stored one, so TopScore acts as a running maximum:
            // setting 800 over a stored 1200 keeps 1200.
            if (value > PlayerPrefs.GetInt("TopScore"))
            {
                PlayerPrefs.SetInt("TopScore", value);
            }
        }
    }

    public static bool SFX
    {
        get
        {
            // Sound is stored as an int, 1 for on and 0 for off, and defaults to on; any nonzero
            // value reads as on.
            if (!PlayerPrefs.HasKey("SFX"))
            {
                PlayerPrefs.SetInt("SFX", 1);
            }

            int sfx = PlayerPrefs.GetInt("SFX");

            if (sfx == 0)
                return false;
            else return true;

        }
        set
        {
            if (!PlayerPrefs.HasKey("SFX"))
            {
                PlayerPrefs.SetInt("SFX", 1);
            }

            if (value == false)
            {
                PlayerPrefs.SetInt("SFX", 0);
            }
            else
            {
                PlayerPrefs.SetInt("SFX", 1);
            }

            // Listeners are notified on every set, even when the value does not change.
            Events.ChangeSFXSettings(value);
        }
    }

    public static string Mode
    {
        get
        {
            if (!PlayerPrefs.HasKey("Mode"))
            {
                PlayerPrefs.SetString("Mode", "Day");
            }
            return PlayerPrefs.GetString("Mode");
        }
        set
        {
            if (!PlayerPrefs.HasKey("Mode"))
            {
                PlayerPrefs.SetString("Mode", "Day");
            }
            PlayerPrefs.SetString("Mode", value);
        }
    }
}

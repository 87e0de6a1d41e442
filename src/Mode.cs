/*
 * Switches the look between day and night. The stored mode drives an Animator and picks the
 * background and line sprites. ChangeBackground flips the stored value and fires the matching
 * transition trigger, while SwapSprites reads the stored mode again to apply the sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mode : MonoBehaviour
{
    public Sprite dayLine;
    public Sprite nightLine;

    public Image[] lines;
    public Sprite day;
    public Sprite night;
    public SpriteRenderer background;
    public Sprite dayButton;
    public Sprite nightButton;

    void OnEnable()
    {
        string mode = PrefsManager.Mode;

        // Any other stored value leaves the Animator's IsDay parameter unchanged.
        if (mode == "Day")
        {
            GetComponent<Animator>().SetBool("IsDay", true);
        }
        else if (mode == "Night")
        {
            GetComponent<Animator>().SetBool("IsDay", false);
        }

        SwapSprites();
    }

    public void ChangeBackground()
    {
        string mode = PrefsManager.Mode;

        if (mode == "Day")
        {
            mode = "Night";
            GetComponent<Animator>().SetTrigger("Enable Night");
        }
        else if (mode == "Night")
        {
            mode = "Day";
            GetComponent<Animator>().SetTrigger("Enable Day");
        }

        PrefsManager.Mode = mode;
    }

    public void SwapSprites()
    {
        string mode = PrefsManager.Mode;

        if (mode == "Day")
        {
            background.sprite = day;
        }
        else
        {
            background.sprite = night;
        }

        SwapLines(mode);
    }

    private void SwapLines(string mode)
    {
        for (int i = 0; i < lines.Length; i++)
        {
            Image line = lines[i];

            if (mode == "Day")
            {
                line.sprite = dayLine;
            }
            else if (mode == "Night")
            {
                line.sprite = nightLine;
            }
        }
    }
}

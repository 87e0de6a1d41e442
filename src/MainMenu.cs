/*
 * Main menu that shows the saved top score whenever it is enabled, and starts a round after the
 * play button's sound and animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public Text topScoreText;
    public Level level;

    void OnEnable()
    {
        topScoreText.text =  PrefsManager.TopScore.ToString();
    }

    public void StartGame(Animator anim)
    {
        anim.GetComponent<AudioSource>().Play();
        anim.SetTrigger("Play");

        // The 0.4 s delay lets the button animation play before the start event switches panels.
        StartCoroutine(StartDelay(0.4f));
    }

    private IEnumerator StartDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        Events.StartGame();
        gameObject.SetActive(false);
    }
}

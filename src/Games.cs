/*
 * Plays the Games animation, then after 0.4 seconds opens the configured URL, so the animation is
 * seen before the link opens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Games : MonoBehaviour
{
    public string pubUrl;

    public void OpenMarketAfterDelay()
    {
        GetComponent<Animator>().SetTrigger("Games");
        StartCoroutine(Delay());
    }

    private IEnumerator Delay()
    {
        yield return new WaitForSeconds(0.4f);
        Application.OpenURL(pubUrl);
    }

}

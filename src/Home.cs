/*
 * Plays the Home animation, waits 0.4 seconds, hides the given object and then raises the
 * leave-game event to go back to the menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Home : MonoBehaviour
{
    public GameObject objToDisable;

    public void LeaveAfterDelay()
    {
        GetComponent<Animator>().SetTrigger("Home");
        StartCoroutine(Delay());
    }

    private IEnumerator Delay()
    {
        yield return new WaitForSeconds(0.4f);
        objToDisable.SetActive(false);
        Events.LeaveGame();
    }
}

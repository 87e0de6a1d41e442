/*
 * Plays the Play animation and after 0.4 seconds raises leave and then start, so the old board and
 * figures are torn down before new ones are made.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Restart : MonoBehaviour
{
    public void RestartAfterDelay()
    {
        GetComponent<Animator>().SetTrigger("Play");
        StartCoroutine(Delay());
    }

    private IEnumerator Delay()
    {
        yield return new WaitForSeconds(0.4f);
        Events.LeaveGame();
        Events.StartGame();
    }
}

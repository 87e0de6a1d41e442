/*
 * Plays the button's Play animation, then after 0.4 seconds hides one object and shows another, so
 * the animation runs before the swap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Continue : MonoBehaviour
{
    public GameObject objToDisable, objToEnable;

    public void DisableAfterDelay()
    {
        GetComponent<Animator>().SetTrigger("Play");
        StartCoroutine(Delay());
    }

    private IEnumerator Delay()
    {
        yield return new WaitForSeconds(0.4f);
        objToDisable.SetActive(false);
        objToEnable.SetActive(true);
    }
}

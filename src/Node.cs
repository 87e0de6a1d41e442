/*
 * One board cell. It holds a chip, records whether it is empty, and clears itself when the
 * nodes-clear event arrives if it has been flagged. Flagging and clearing are separate steps, so
 * every full line can be marked before any cell is emptied.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Node : MonoBehaviour
{
    public bool isEmpty = true;
    GameObject chip;
    bool clear;
    float delay;

    void OnEnable()
    {
        Events.OnNodesClear += Clear;
    }
    void OnDisable()
    {
        Events.OnNodesClear -= Clear;
    }

    public void Fill(GameObject chip)
    {
        isEmpty = false;
        this.chip = chip;
        chip.transform.parent = transform;
        chip.transform.localPosition = Vector3.zero;
        chip.GetComponent<Renderer>().sortingOrder = 1;
    }

    public void FlagToClear()
    {
        clear = true;
    }
    public void FlagToClear(float delay)
    {
        // The first flag wins, so a cell on both a full column and a full row keeps the column's
        // delay and is cleared and scored once.
        if (clear) return;

        clear = true;
        this.delay = delay;
    }

    public void Clear()
    {
        if (clear)
        {
            if (delay > 0)
            {
                StartCoroutine(Delay());
            }
            else
            {
                chip.GetComponent<Chip>().StartDestroyAnimation(delay);
            }

            Events.AddToScore(1);
            // The cell is marked empty at once, even while its chip is still waiting to animate.
            isEmpty = true;
            clear = false;
        }
    }

    /// <summary>
    /// Takes the chip and delay at the start, so a chip placed on the cell during the wait stays.
    /// </summary>
    private IEnumerator Delay()
    {
        GameObject chip = this.chip;
        float delay = this.delay;
        this.delay = 0;
        yield return new WaitForSeconds(delay);
        chip.GetComponent<Chip>().StartDestroyAnimation(delay);
    }
}

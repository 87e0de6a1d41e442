/*
 * Plays a chip's destroy animation and sound, and removes the chip's whole GameObject on request.
 */
using UnityEngine;

public class Chip : MonoBehaviour
{
    public void StartDestroyAnimation(float pitch)
    {
        GetComponent<Animator>().SetTrigger("Destroy");
        // The offset is added to the current pitch, so chips cleared with a larger delay sound
        // higher.
        GetComponent<AudioSource>().pitch += pitch;
        GetComponent<AudioSource>().Play();
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }
}

/*
 * Builds a draggable piece out of chip objects, one per entry in points, and moves it between its
 * spawn spot and the pointer. Initialize must run first, after points is filled, because every
 * other method reads the chips array it creates. Grab makes Update follow the pointer, Release
 * starts a coroutine that slides the piece back, and Grab or Place stop that coroutine. Place
 * checks nothing itself; CanPlace is the test for whether every chip sits over an empty node.
 * Place hands the chips to nodes, reports score and node positions through Events, and then
 * destroys the piece.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Figure : MonoBehaviour
{
    /// <summary>
    /// Local chip positions relative to the figure; must be set before Initialize is called.
    /// </summary>
    [HideInInspector] public Vector2[] points;
    private GameObject[] chips;

    private Vector3 offset;
    private Transform spawnSpot;
    private Animator animator;

    private bool followInput;

    private float spawnScale = .6f;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    // Initialize
    public void Initialize(GameObject chip, Transform spawnSpot)
    {
        chips = new GameObject[points.Length];

        this.spawnSpot = spawnSpot;
        transform.parent = spawnSpot;

        //spawn chips for each point
        for (int i = 0; i < points.Length; i++)
        {
            GameObject newChip = Instantiate(chip, Vector3.zero, Quaternion.identity);
            newChip.transform.parent = transform;
            newChip.transform.localPosition = points[i];
            chips[i] = newChip;
        }

        transform.localScale = new Vector3(spawnScale, spawnScale, 1f);

        //set initial position
        offset = Vector3.zero;
        // Shifts the figure left by half of the last point's x, scaled: a last point at x = 2
        // gives offset.x = -(2 / 2) * 0.6 = -0.6.
        offset.x -= (points[points.Length - 1].x/2) * spawnScale;
        transform.localPosition = offset;
    }

    // Grab figure
    public void Grab()
    {
        // Stops a running BackToSpawnSpot so it does not pull against the pointer-following in
        // Update.
        StopAllCoroutines();
        animator.SetTrigger("Grab");
        // The collider is off while dragging and comes back on in Release.
        GetComponent<Collider2D>().enabled = false;
        followInput = true;
        
    }

    // Release figure
    public void Release()
    {
        GetComponent<Collider2D>().enabled = true;
        animator.SetTrigger("Release");
        followInput = false;
        StartCoroutine(BackToSpawnSpot());
    }

    // Placed
    public void Place()
    {
        StopAllCoroutines();
        // Score grows by one per chip.
        Events.AddToScore(chips.Length);
        PlaceChipsOnField();
        animator.SetTrigger("Place");
        for (int i = 0; i < chips.Length; i++)
        {
            GameObject chip = chips[i];
            if (i == 0) {
                // Only the first chip plays its sound, so a placement makes one sound, not one per
                // chip.
                chip.GetComponent<AudioSource> ().Play ();
            }
            chip.GetComponent<Animator>().SetTrigger("Place");

        }
        followInput = false;
        Destroy(gameObject);
    }

    //snap chips to field
    void PlaceChipsOnField ()
    {
        GetComponent<Collider2D> ().enabled = false;

        //to delete filled lines
        Vector2[] nodes = new Vector2[chips.Length]; 

        // Chips that miss a node leave their nodes entry at the default Vector2.zero.
        for (int i = 0; i < chips.Length; i++)
        {
            GameObject chip = chips [i];
            // A zero-direction raycast returns the collider lying under the chip's position.
            RaycastHit2D hit = Physics2D.Raycast (chip.transform.position, Vector2.zero);
            if (hit.collider != null && hit.collider.tag == "Node") {
                nodes [i] = chip.transform.position;
                hit.collider.GetComponent<Node> ().Fill (chip);
            }
        }
        Events.PlaceFigure (this, nodes);
    }

    // Check chips overlapping
    public bool CanPlace ()
    {
        // Any chip over nothing, over a non-Node collider, or over a filled node blocks placement;
        // an empty chips array returns true.
        foreach (GameObject chip in chips) {
            RaycastHit2D hit = Physics2D.Raycast (chip.transform.position, Vector2.zero);
            if (hit.collider != null) {
                if (hit.collider.tag == "Node") {
                    if (!hit.collider.GetComponent<Node> ().isEmpty) {
                        Debug.Log ("Not empty");
                        return false;
                    }
                } else {
                    return false;
                }
            } else {
                return false;
            }
        }
        return true;
    }

    // return back to spawning spot if not placed
    IEnumerator BackToSpawnSpot()
    {
        // The exact comparison ends because MoveTowards lands exactly on the target once it is
        // within the step of 100 units per second.
        while(transform.position != spawnSpot.position + offset)
        {
            transform.position = Vector3.MoveTowards(transform.position, spawnSpot.position + offset, Time.deltaTime * 100);
            yield return null;
        }
    }
    
    private void Update()
    {
        
        if (followInput)
        {
            
            // Holds the piece 1.5 units above the pointer, plus the centering offset, so it is not
            // hidden under the finger.
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition) + offset + Vector3.up * 1.5f;
            pos.z = 0f;
            // Lerp with deltaTime * 20 moves part of the way each frame, smoothing the motion.
            transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime * 20);
        }
    }

    // destroy itself
    private void SelfDestruct()
    {
        Destroy(gameObject);
    }
}

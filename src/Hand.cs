/*
 * Polls touch input on each physics step. It grabs the figure under the first finger, and once
 * every finger is lifted it either places the held figure or releases it.
 */
using UnityEngine;

public class Hand : MonoBehaviour
{
    private Figure grabbedFigure;

    private void FixedUpdate()
    {
        if (Input.touchCount > 0 && grabbedFigure == null)
        {
            if(Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                Vector2 point = Input.GetTouch(0).position;
                point = Camera.main.ScreenToWorldPoint(point);
                // A zero-direction raycast works as a point test: it hits only a collider lying
                // under the touch point.
                RaycastHit2D hit = Physics2D.Raycast(point, Vector2.zero);
                if (hit.collider != null && hit.collider.tag == "Figure")
                {
                    grabbedFigure = hit.collider.GetComponent<Figure>();
                    grabbedFigure.Grab();
                }
            }
        }
        else if (Input.touchCount == 0 && grabbedFigure != null)
        {
            if (grabbedFigure.CanPlace())
                grabbedFigure.Place();
            else
                grabbedFigure.Release();
            grabbedFigure = null;
        }

    }
}

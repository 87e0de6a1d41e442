/*
 * Owns the 10×10 grid of board cells. It spawns the cell objects, answers whether a figure's shape
 * fits anywhere on the grid, and flags full columns and rows for clearing. Flagging only marks
 * cells; the cells are emptied later, when the nodes-clear event reaches each one. Figures are
 * given as arrays of integer cell offsets from an anchor cell.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Field : MonoBehaviour
{
    public GameObject nodePrefab;
    public Transform container;

    private int xSize = 10;
    private int ySize = 10;

    private Node[,] nodeField;

    public void CreateEmptyField()
    {
        StartCoroutine(SpawnNodes());
    }

    public void DestroyField()
    {
        foreach (Node node in nodeField)
        {
            Destroy(node.gameObject);
        }
    }

    IEnumerator SpawnNodes()
    {
        nodeField = new Node[xSize, ySize];

        yield return new WaitForSeconds(0.2f);

        for (int x = 0; x < xSize; x++)
        {
            for (int y = 0; y < ySize; y++)
            {
                // Subtracting 4.5 centres the grid on the origin: x = 0 gives -4.5 and x = 9 gives
                // 4.5.
                GameObject node = Instantiate(nodePrefab, new Vector3(x - 4.5f, y - 4.5f, 0), transform.rotation);
                node.transform.parent = container;
                nodeField[x, y] = node.GetComponent<Node>();
            }
            // Yielding after each column spreads creation over frames, so the columns appear one
            // by one.
            yield return new WaitForSeconds(0.001f);
        }
    }

    public bool CheckForSpace(Vector2[] figure)
    {
        int topX = TopX(figure);
        int topY = TopY(figure);

        // Anchors run only as far as the shape's largest offset allows. For offsets
        // (0,0),(1,0),(2,0), topX is 2, so x runs from 0 to 7 and the rightmost cell stays inside
        // the grid.
        for (int x = 0; x < xSize - topX; x++)
        {
            for (int y = 0; y < ySize - topY; y++)
            {
                for (int i = 0; i < figure.Length; i++)
                {
                    // The first occupied cell rejects this anchor; reaching the last offset
                    // without a break means every cell of the shape is empty.
                    if (!nodeField[x + (int)figure[i].x, y + (int)figure[i].y].isEmpty)
                        break;
                    else if (i == figure.Length - 1)
                        return true;
                }
            }
        }
        return false;
    }

    public void CheckForVerticalRows()
    {
        for (int x = 0; x < xSize; x++)
        {
            bool isFull = true;

            for (int y = 0; y < ySize; y++)
            {
                if (nodeField[x, y].isEmpty)
                    isFull = false;

            }

            if (isFull)
            {
                for (int y = 0; y < ySize; y++)
                {
                    // The delay grows along the column at y / 30 seconds, so y = 0 clears at once
                    // and y = 9 waits 0.3 s, and the chips vanish one after another.
                    nodeField[x, y].FlagToClear(y/30f);
                }                
            }
        }
    }

    public void CheckForHorizontalRows()
    {
        for (int y = 0; y < ySize; y++)
        {
            bool isFull = true;

            for (int x = 0; x < xSize; x++)
            {
                if (nodeField[x, y].isEmpty)
                    isFull = false;

            }

            if (isFull)
            {
                for (int x = 0; x < xSize; x++)
                {
                    nodeField[x, y].FlagToClear(x/30f);
                }
            }
        }
    }

    /// <summary>
    /// Largest x offset in the shape, starting from 0 and truncated to int.
    /// </summary>
    int TopX(Vector2[] array)
    {
        float max = 0;

        foreach (Vector2 v in array)
        {
            if (v.x >= max)
                max = v.x;
        }
        return (int)max;
    }
    int TopY(Vector2[] array)
    {
        float max = 0;

        foreach (Vector2 v in array)
        {
            if (v.y >= max)
                max = v.y;
        }
        return (int)max;
    }
}

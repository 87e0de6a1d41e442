/*
 * Fills the three figure slots with randomly chosen figure prefabs, gives each a random chip
 * prefab and its matching spawn spot, and resets the figure count to three.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public GameObject[] chips;
    public GameObject[] figures;

    public Transform[] spawnSpots;

    [HideInInspector]
    public int figuresCount;

    public void SpawnNewFigures(Figure[] spawnedFigures)
    {
        // Needs at least three spawn spots and non-empty prefab arrays.
        for (int i = 0; i < 3; i++)
        {
            GameObject figure = Instantiate(GetRandomFigure());
            figure.GetComponent<Figure>().Initialize(GetRandomChip(), spawnSpots[i]);
            spawnedFigures[i] = figure.GetComponent<Figure>();
        }
        figuresCount = 3;
    }

    private GameObject GetRandomChip()
    {
        return chips[Random.Range(0, chips.Length)];
    }

    private GameObject GetRandomFigure()
    {
        return figures[Random.Range(0, figures.Length)];
    }

}

/*
 * Copies a random prefab at this object's position and rotation every interval seconds, starting
 * one interval after Start, until endCreator cancels the repeat.
 */
using UnityEngine;

public class WallCreator : MonoBehaviour
{
    [SerializeField]
    private GameObject[] prefabs;
    [SerializeField]
    private float interval = 1.5f;

    // Start is called before the first frame update
    void Start()
    {
        InvokeRepeating("createObstacle", interval, interval);
    }

    private void createObstacle()
    {
        Instantiate(prefabs[Random.Range(0, prefabs.Length)], transform.position, transform.rotation);
    }

    public void endCreator()
    {
        CancelInvoke("createObstacle");
    }
}

/*
 * Spawns a random cluster at every spawn point: each point gets one to three butterflies, each
 * copied from one of the first two prefabs and placed at the point's x and y with z set to 0.
 */
using UnityEngine;

public class SCButterflyController : MonoBehaviour
{
    [SerializeField]
    private Transform[] spawnPoint;

    [SerializeField]
    private GameObject[] butterflyPrefabs;

    public void SpawnButterfly()
    {
        for (int j = 0; j < spawnPoint.Length; j++)
        {
            var spawnCount = Random.Range(1, 4);
            for (int i = 0; i < spawnCount; i++)
            {
                GameObject tPrefab = butterflyPrefabs[Random.Range(0, 2)];
                tPrefab = Instantiate(tPrefab);
                tPrefab.transform.position = new Vector2(spawnPoint[j].position.x, spawnPoint[j].position.y);
            }
        }
    }

}

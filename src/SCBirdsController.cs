/*
 * Runs two looping bird flights, left to right and right to left. Each side's spawn coroutine
 * waits two seconds, instantiates a random prefab at a random lane, and starts a move coroutine.
 * The move coroutine waits one second and tweens the bird to the same lane on the far side. The
 * tween's completion callback destroys the bird and restarts the spawn step, so the loop continues
 * until a side is disabled.
 */
using UnityEngine;
using System.Collections;

public class SCBirdsController : MonoBehaviour
{
    /// <summary>
    /// Given to LeanTween.move as its time argument, so a larger value makes each crossing slower.
    /// </summary>
    [SerializeField]
    private int speed = 1200;

    [SerializeField]
    private Transform[] spawnPointsL;

    [SerializeField]
    private Transform[] spawnPointsR;

    [SerializeField]
    private GameObject[] birdsPrefabsL;

    [SerializeField]
    private GameObject[] birdsPrefabsR;

    private Transform targetA;

    private Transform targetB;

    private Transform currentBirdA;

    private Transform currentBirdB;

    /// <summary>
    /// When false the spawn step ends without a bird, and since only the tween callback restarts
    /// the loop, that side stays idle until started again.
    /// </summary>
    [SerializeField]
    private bool enableBirdsA = true;

    [SerializeField]
    private bool enableBirdsB = true;

    private Coroutine SpawnBirdACort;

    private Coroutine SpawnBirdBCort;

    private Coroutine MoveBirdACort;

    private Coroutine MoveBirdBCort;

    public void SpawnBirdCallback()
    {
        StartCoroutine(SpawnBirds());
    }

    private IEnumerator SpawnBirds()
    {
        SpawnBirdACallback();
        // With each spawn step's own two-second wait, the first A bird appears at about 2 s and
        // the first B bird at about 5 s.
        yield return new WaitForSeconds(3);
        SpawnBirdBCallback();
    }

    public void SpawnBirdACallback()
    {
        SpawnBirdACort = StartCoroutine(SpawnBirdsA());
    }

    public void SpawnBirdBCallback()
    {
        SpawnBirdBCort = StartCoroutine(SpawnBirdsB());
    }

    private IEnumerator SpawnBirdsA()
    {
        yield return new WaitForSeconds(2);

        if (enableBirdsA)
        {
            // Integer Random.Range excludes its maximum, giving lane 0 to 2 and prefab 0 or 1, so
            // the spawn arrays need three entries and the prefab arrays two.
            var spawnIndex = Random.Range(0, 3);
            GameObject tPrefab = birdsPrefabsL[Random.Range(0, 2)];
            tPrefab = Instantiate(tPrefab);
            tPrefab.transform.position = new Vector2(spawnPointsL[spawnIndex].position.x, spawnPointsL[spawnIndex].position.y);
            MoveBirdACort = StartCoroutine(MoveJobA(tPrefab, spawnIndex));
        }
    }

    private IEnumerator SpawnBirdsB()
    {
        yield return new WaitForSeconds(2);

        if (enableBirdsB)
        {
            var spawnIndex = Random.Range(0, 3);
            GameObject tPrefab = birdsPrefabsR[Random.Range(0, 2)];
            tPrefab = Instantiate(tPrefab);
            tPrefab.transform.position = new Vector2(spawnPointsR[spawnIndex].position.x, spawnPointsR[spawnIndex].position.y);
            MoveBirdBCort = StartCoroutine(MoveJobB(tPrefab, spawnIndex));
        }
    }

    private IEnumerator MoveJobA(GameObject pObject, int pIndex)
    {
        yield return new WaitForSeconds(1);
        // Reusing the lane index on the other side makes a bird leaving left lane 1 land on right
        // lane 1.
        targetA = spawnPointsR[pIndex];
        var SpawnPosition = (Vector2)targetA.position;
        LeanTween.move(pObject, SpawnPosition, speed).setOnComplete(() => {
        Destroy(pObject);
        StopCoroutine(SpawnBirdACort);
        StopCoroutine(MoveBirdACort);
        StartCoroutine(SpawnBirdsA());
      });
    }

    private IEnumerator MoveJobB(GameObject pObject, int pIndex)
    {
        yield return new WaitForSeconds(1);
        targetB = spawnPointsL[pIndex];
        var SpawnPosition = (Vector2)targetB.position;
        LeanTween.move(pObject, SpawnPosition, speed).setOnComplete(() => {
        Destroy(pObject);
        StopCoroutine(SpawnBirdBCort);
        StopCoroutine(MoveBirdBCort);
        StartCoroutine(SpawnBirdsB());
      });
    }


}

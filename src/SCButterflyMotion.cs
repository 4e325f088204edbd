/*
 * Makes an object wander: every one or two seconds it picks a random vector with each component in
 * [-3, 3] and moves along it in local space at Speed times that vector per second.
 */
using UnityEngine;

public class SCButterflyMotion : MonoBehaviour
{
    [SerializeField]
    private int Speed = 20;

    private int zOrder = 1;

    Vector2 target;

    float timer = 0;
    int sec;

    // Use this for initialization
    void Start()
    {
        target = ResetTarget();
        sec = ResetSec();
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        if (timer > sec)
        {
            target = ResetTarget();
            sec = ResetSec();
        }

        transform.Translate(target * Speed * Time.deltaTime);
    }

    Vector2 ResetTarget()
    {
        return new Vector2(UnityEngine.Random.Range(-3f, 3f), UnityEngine.Random.Range(-3f, 3f));
    }

    int ResetSec()
    {
        // Resetting the timer here means every new target also restarts the countdown.
        timer = 0;
        return UnityEngine.Random.Range(1, 3);
    }
}

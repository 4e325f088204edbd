using System.Collections;
using UnityEngine;

/// <summary>
/// Farm weather: fair weather brings birds and butterflies, and a thunderstorm comes when enough
/// days have passed since the last one.
/// </summary>
public class SCWeatherManager : MonoBehaviour
{
    public static SCWeatherManager instance;

    private const string KEY_LAST_STORM_TIME = "LastThunderStormTime";
    private const long SECONDS_PER_DAY = 24 * 60 * 60;

    [SerializeField]
    private SCBirdsController birdsController_;

    [SerializeField]
    private SCButterflyController butterflyController_;

    [SerializeField]
    private ThunderStormScript thunderStorm_;

    /// <summary>
    /// Seconds a thunderstorm lasts before fair weather returns.
    /// </summary>
    [SerializeField]
    private float stormDuration_ = 10f;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Starts a thunderstorm when at least days days (server time) have passed since the last one,
    /// so 0 always brings one; otherwise the weather stays fair.
    /// </summary>
    public void CheckWeatherUpdate(int days)
    {
        long serverTime = VGGameLoader.sharedInstance().getServerTime();
        long lastStormTime = long.Parse(PlayerPrefs.GetString(KEY_LAST_STORM_TIME, "0"));

        if (serverTime - lastStormTime >= days * SECONDS_PER_DAY)
        {
            PlayerPrefs.SetString(KEY_LAST_STORM_TIME, serverTime.ToString());
            StartCoroutine(thunderStorm());
        }
        else
        {
            SpawnBirdsAndButterfly();
        }
    }

    public void SpawnBirdsAndButterfly()
    {
        birdsController_.SpawnBirdCallback();
        butterflyController_.SpawnButterfly();
    }

    private IEnumerator thunderStorm()
    {
        thunderStorm_.gameObject.SetActive(true);
        // The storm finds its sound in Start, which runs on the frame after it is switched on.
        yield return null;
        thunderStorm_.PlayThunderSound();
        yield return new WaitForSeconds(stormDuration_);
        thunderStorm_.gameObject.SetActive(false);
        SpawnBirdsAndButterfly();
    }
}

/*
 * Keeps the storm object on the camera's x and y while holding its own depth, and sets the thunder
 * volume from the music setting.
 */
using UnityEngine;

public class ThunderStormScript : MonoBehaviour
{
    public Camera Camera;

    AudioSource ThunderSound;

    // Start is called before the first frame update
    void Start()
    {
        if (Camera == null)
        {
            Camera = Camera.main;
        }

        ThunderSound = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(this.Camera.transform.position.x, Camera.transform.position.y, transform.position.z);
    }

    public void PlayThunderSound()
    {
        // A missing setting counts as 1, so sound is on by default. This only sets the volume and
        // does not start playback.
        if (PlayerPrefs.GetInt("bgMusicVolume", 1) >= 1)
        {
            ThunderSound.volume = 1f;
        }
        else{
            ThunderSound.volume = 0f;
        }
    }
}

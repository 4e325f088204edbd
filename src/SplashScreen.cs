/*
 * Stores this component in the static me field on Awake so other code can reach it; Start does
 * nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashScreen : MonoBehaviour
{
    public string loadLevelName;

    private bool isLoading;

    public Image LoadingBar;

    public static SplashScreen me;

    private void Awake()
    {
        SplashScreen.me = this;
    }

    private void Start()
    {
    }
}

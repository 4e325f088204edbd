/*
 * Runs a tappable board that offers gems for watching a rewarded video ad. Awake stores the
 * instance and starts a loop that checks ad availability every five seconds. When a video is ready
 * the loop lights the sunburst and untints the gem; when none is ready it dims both and requests a
 * new ad. getInstance restyles and relabels the text before returning the instance, so Awake must
 * have run first. handleRewardVideoBoard turns a screen tap into a world point, tests it against
 * the board sprite and starts the video, with a one-second lockout between taps.
 */
using System.Collections;
using UnityEngine;

public class SCEarnCurrencyBoard : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, and the last Awake wins. It is null until then, so calling getInstance earlier
    /// throws a NullReferenceException.
    /// </summary>
    private static SCEarnCurrencyBoard _instance;


    [SerializeField]
    private TextMesh freeGemsLbl_;

    [SerializeField]
    private SpriteRenderer board;

    private bool isClicked;
    public SpriteRenderer Gem;
    public SpriteRenderer Sunburst;

    private void Awake()
    {
        _instance = this;
        StartCoroutine(CheckIfRewardedAdAvailable());
    }

    public static SCEarnCurrencyBoard getInstance()
    {
        // Each call sets opaque black text and the "AnimalsIn" sorting layer again and refreshes
        // the localized label.
        Renderer component = _instance.freeGemsLbl_.GetComponent<Renderer>();
        component.material.color = new Color(0f, 0f, 0f, 1f);
        component.sortingLayerName = "AnimalsIn";
        _instance.updateLabelText();
        return _instance;
    }

    private bool handleSingleTouchEvent(GridPoint modelPoint, Vector2 touchLocation)
    {
        return false;
    }

    private Vector2 locationInNode(Vector2 touchLocation)
    {
        return touchLocation;
    }

    private void setPositionByCCPoint(Vector3 _position)
    {
        transform.position = _position;
    }

    public void setPositionByGridPoint(GridPoint coordinates)
    {
        transform.position = SCSettings.GetPositionAtGridPoint(coordinates);
    }

    public void playAnimation(string animName)
    {
    }

    public void handleRewardVideoBoard(Vector2 touchLocation)
    {
        if (!isClicked)
        {
            // The lockout starts on every call, even when the tap misses the board, so any second
            // call within one second is ignored.
            StartCoroutine(EnableGemBoard());
            Vector3 worldPoint = Camera.main.ScreenToWorldPoint(touchLocation);
            Vector2 _touchLocation = new Vector2(worldPoint.x, worldPoint.y);
            // A tap counts only when the point lies inside the sprite's world bounds and the
            // pan-zoom layer is letting touches through.
            if (this.board.bounds.Contains(_touchLocation) && CCLayerPanZoom.getSharedPanZoom().shouldPassTouches)
            {
                SoundManager.sharedSoundManager(true).playButtonTapMusic();
                SCAdsManager.sharedInstance().showRewardedVideo(VideoRewards.GEMS);
                // showRewardedVideo is called first. The clicked flag is set only if a video
                // reports available after that call.
                if (SCAdsManager.sharedInstance().checkIfRewardedVideoAvailable())
                {
                    Constants.GemRewardClicked = true;
                }
                SCAnalyticsManager.sharedSCAnalyticsManager(true).LogScreen("RewardedBoard_Clicked");
                // The guard stops a second shake from starting while one is still running on this
                // object.
                if (!LeanTween.isTweening(base.gameObject))
                {
                    LeanTween.scale(base.gameObject, new Vector3(.85f * 1f, .85f * 1f, .85f * 1f), .5f).setEaseShake();
                }
            }
        }
    }

    IEnumerator EnableGemBoard()
    {
        isClicked = true;
        yield return new WaitForSeconds(1);
        isClicked = false;
    }
    private void updateLabelText()
    {
        freeGemsLbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TEXT_FREE_GEMS_TWO_LINE);
    }


    public IEnumerator CheckIfRewardedAdAvailable()
    {
        // Loops for the life of the coroutine, which Unity stops when the object is disabled or
        // destroyed.
        for (; ; )
        {
            yield return new WaitForSeconds(5);
            if (SCAdsManager.sharedInstance().checkIfRewardedVideoAvailable())
            {
                Sunburst.gameObject.SetActive(true);
                // Pure white leaves the gem sprite untinted.
                Gem.color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
            }
            else
            {
                Sunburst.gameObject.SetActive(false);
                Gem.color = new Color(0.3301887f, 0.2040317f, 0.2040317f);
                StartCoroutine(AdHelper.SharedAdHelper().RequestRewradBasedAd());
            }
        }
    }
}

/*
 * Runs the dock scene object: a Spine mole walking between two gate points, and boat sprites
 * tweened for each dock state. UpdateSprites swaps in the unlocked harbour art and sets
 * isUnlocked, without which playAnimation(kDockState) does nothing. The Processing and Completed
 * states send the empty or loaded boat on 8-second tweens, hold isDiabled true until those finish,
 * and then reset the boat or show output icons through the parent SCUIDock. A coroutine started by
 * scheduleDock later asks the dock manager to check the remaining process time.
 */
using System;
using System.Collections;
using UnityEngine;
using Spine.Unity;

/*
 	@classname SCDock
  	@created Nov 03, 2014
	@description Displays the dock
*/
public class SCDock : MonoBehaviour
{
    /// <summary>
    /// Last-awakened dock, returned by getInstance.
    /// </summary>
    private static SCDock Dock ;
	/// <summary>
	/// Stays false until UpdateSprites runs, and while false playAnimation(kDockState) returns
	/// before touching any sprite.
	/// </summary>
	bool isUnlocked;
	
    #region Protected Members
    /**
 @ member{shadow_} renderes the shadow of the mine
*/
    [SerializeField]
    private SpriteRenderer shadow_;

    [SerializeField]
    private SpriteRenderer mineImage_;

    [SerializeField]
    private SpriteRenderer mineTitle_;

    [SerializeField]
    private SpriteRenderer lockPlanks_;

    [SerializeField]
    private SpriteRenderer leftCoveringEdge;

    [SerializeField]
    private SpriteRenderer workInProgressIcon_;
    #endregion

    [SerializeField]
    private SkeletonAnimation moleCharacter;

    [SerializeField]
    private Transform MoleGatePointStart;

    [SerializeField]
    private Transform MoleGatePointEnd;

    [SerializeField]
    private SpriteRenderer Harbor;

    [SerializeField]
    private SpriteRenderer Boat;

	[SerializeField]
	private SpriteRenderer Board;
	

    [SerializeField]
    private GameObject EmptyBoat;

    [SerializeField]
    private GameObject StandingBoat;

    [SerializeField]
    private GameObject LoadedBoat;

    /// <summary>
    /// True while a boat tween started by playAnimation(kDockState) is running; it is reset by
    /// ResetBoatPosition or DisplayOutPutHandler when the tween completes.
    /// </summary>
    public bool isDiabled;

    void Awake()
    {
        Dock = this;
    }


    /// <summary>
    /// Sprites are loaded by path from a Resources folder, and the standalone Boat renderer is
    /// hidden once the dock is unlocked.
    /// </summary>
    public void UpdateSprites()
    {
		Harbor.sprite = Resources.Load<Sprite>("Dock/harbour_Ok");
		Boat.gameObject.SetActive(false);
		Board.sprite = Resources.Load<Sprite>("Dock/board_OK");


		isUnlocked = true;

    }

    void Start()
    {
        // Subscribes once in Start, so every animation end on the mole's track reaches
        // completedAnimationSequenceNamed.
        moleCharacter.state.End += MoleCharacter_state_End;
    }

    private void MoleCharacter_state_End(Spine.TrackEntry trackEntry)
    {
        completedAnimationSequenceNamed(trackEntry.animation.Name);
    }

    #region Object Instance
    public static SCDock getInstance()
    {
        return Dock;
    }
    #endregion

    #region Animation Sequence_CallBack_Handler

    /// <summary>
    /// back_walk shows the work icon, and front_walk loops idle_02 and shows outputs. Any other
    /// name builds a map of three idle names with weights 80, 10 and 10 for
    /// SCUtil.getByProbability, and keeps animName only when the result is neither empty nor "0".
    /// </summary>
    private void completedAnimationSequenceNamed(string name)
    {
        string animName = name;

        switch (animName)
        {
            case "back_walk":
                this.workInProgressIcon_.enabled = true;
                break;

            case "front_walk":
                this.playAnimation("idle_02");
				this.displayOutPutIcons(true);
                break;
            default:
                ELMap map = new ELMap();
                map.setKeyValue("idle_03", new ELDouble(80));
                map.setKeyValue("idle_04", new ELDouble(10));
                map.setKeyValue("idle_02", new ELDouble(10));
                string animationName = SCUtil.getByProbability(map);

                if ((animationName != "") && (animationName != "0"))
                {
                    animName = animationName;
                }
                break;
        }
    }
    #endregion

    /// <summary>
    /// The name is always set looping on track 0. back_walk moves the mole to the end gate and
    /// front_walk moves it to the start gate, each over 1 s and then idling on idle_02; any other
    /// name only moves the mole to the start gate.
    /// </summary>
    public void playAnimation(string animationSequenceName, float duration = 0.0f)
    {
        moleCharacter.AnimationState.SetAnimation(0, animationSequenceName, true);

        if (animationSequenceName.Equals("back_walk"))
        {
            LeanTween.move(moleCharacter.gameObject, this.MoleGatePointEnd.position, 1).setOnComplete(delegate
            {
                this.moleCharacter.AnimationState.SetAnimation(0, "idle_02", true);
            });
        }
        else if (animationSequenceName.Equals("front_walk"))
        {
            LeanTween.move(moleCharacter.gameObject, this.MoleGatePointStart.position, 1).setOnComplete(delegate
            {
                this.moleCharacter.AnimationState.SetAnimation(0, "idle_02", true);
            });
        }
        else
        {
            LeanTween.move(moleCharacter.gameObject, this.MoleGatePointStart.position, 1);
        }
    }

    #region Scheduler
    sc_kObjectType getObjectType()
    {
        return sc_kObjectType.sc_kObjectTypeDock;
    }

    /// <summary>
    /// Handle of the latest scheduler coroutine; each scheduleDock call overwrites it, so only the
    /// most recent one can be stopped.
    /// </summary>
    private Coroutine scheduledRoutine;

    public void scheduleDock(float time)
    {
        scheduledRoutine = StartCoroutine(schduler(time));
    }

    /// <summary>
    /// Waits the given number of seconds once, then hands control to the dock manager.
    /// </summary>
    IEnumerator schduler(float time)
    {
        yield return new WaitForSeconds(time);
        SCGameState.sharedGameState().GetDockManager().checkRemainingProcessTime();
    }

    public void unScheduleDock(float dt)
    {
        // Stops the coroutine started by scheduleDock.
        if (scheduledRoutine != null)
        {
            StopCoroutine(scheduledRoutine);
            scheduledRoutine = null;
        }
    }
    #endregion

    #region Dock Specific
    /*
	 @description Checks whether the touch hits a non transparent part of the dock image
	 @params pixelPoint : Vector3
	 @returns bool
	*/
    public bool isMyTouch(Vector3 pixelPoint)
    {
        // With GL pixel reading, the helper is called without a key; otherwise it is called with
        // the key "mine".
        sc_kTouchType sc_kTouchTypeState = SCMainController.sharedMainController().getTouchDetectionType();

        bool isMine = true;

        if (sc_kTouchTypeState == sc_kTouchType.sc_kTouchTypeGLReadPixel)
        {
            isMine = SCSettings.isTransparentWithSprite(this.mineImage_, pixelPoint);
            SC.Log("MoleMine Touching Transparent: " + isMine.ToString());
        }
        else
        {
            string key = "mine";
            isMine = SCSettings.isTransparentWithSprite(this.mineImage_, pixelPoint, key);
        }

        // The helper's result is inverted, so the touch counts only where the image is not
        // reported as transparent.
        if (!isMine)
        {
            return true;
        }

        return false;
    }
    #endregion	

    #region Object UI Logic

    /// <summary>
    /// Passing false does nothing here; the icons are rendered only when true is passed and an
    /// SCUIDock is found on this object or a parent.
    /// </summary>
    private void displayOutPutIcons(bool display)
    {
        if (display)
        {
            SCUIDock uiDock = GetComponentInParent<SCUIDock>();
            if (uiDock)
            {
                uiDock.renderOutputs();
            }
        }
	}

    /// <summary>
    /// Shared resets run first, so every state starts with the shadow on and with the planks,
    /// output icons and work icon off, before the case adjusts them.
    /// </summary>
    public void playAnimation(kDockState DockState)
    {
		if(!isUnlocked){
			return;
		}
		shadow_.enabled = true;
        lockPlanks_.enabled = false;
		displayOutPutIcons(false);
        workInProgressIcon_.enabled = false;

        string animationSequenceName = "";

        switch (DockState)
        {
            case kDockState.kDockStateNone:
                shadow_.enabled = false;
                lockPlanks_.enabled = false;
                break;

            case kDockState.kDockStateFree:
                StandingBoat.SetActive(true);
                EmptyBoat.SetActive(false);
                LoadedBoat.SetActive(false);

                // The loaded boat is parked at the same local point the empty boat sails to, so a
                // later Completed tween starts from there.
                LoadedBoat.transform.localPosition = new Vector3(1320, -890, 0);
                break;
            case kDockState.kDockStateProcessing:
                isDiabled = true;

                StandingBoat.SetActive(false);
                EmptyBoat.SetActive(true);
                LoadedBoat.SetActive(false);

                SoundManager.sharedSoundManager().playShipSoundEffect();

                // The empty boat sails to the fixed point over 8 s, and ResetBoatPosition then
                // hides it, returns it to the origin and clears isDiabled.
                LeanTween.moveLocal(EmptyBoat, new Vector2(1320, -890), 8f).setOnComplete(ResetBoatPosition);

                workInProgressIcon_.enabled = true;
                break;

            case kDockState.kDockStateCompleted:
                isDiabled = true;

                StandingBoat.SetActive(false);
                EmptyBoat.SetActive(false);
                LoadedBoat.SetActive(true);
                
                // The loaded boat returns to the local origin over 8 s, and only then do outputs
                // appear and isDiabled clear.
                LeanTween.moveLocal(LoadedBoat, new Vector2(0, 0), 8f).setOnComplete(DisplayOutPutHandler);


                break;
        }

        if (animationSequenceName != "")
        {
            playAnimation(animationSequenceName);
        }
    }

    void ResetBoatPosition()
    {
        EmptyBoat.SetActive(false);
        EmptyBoat.transform.localPosition = Vector3.zero;
        isDiabled = false;
    }

    void DisplayOutPutHandler()
    {
        SoundManager.sharedSoundManager().playShipSoundEffect();
        isDiabled = false;
        displayOutPutIcons(true);
    }

    private void resourceNeededCallback(bool result, int gemUsed)
    {

    }


    #endregion


    #region Touch Handling
    /// <summary>
    /// Hit test against the dock image's world bounds only, with no transparency check; modelPoint
    /// is not used, and Camera.main must exist.
    /// </summary>
    public bool handleSingleTouchEvent(GridPoint modelPoint, Vector3 touchLocation)
    {
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(touchLocation);
        Vector2 worldPoint = new Vector2(worldPos.x, worldPos.y);
        bool isTouchValid = mineImage_.bounds.Contains(worldPoint);

        return isTouchValid;
    }
    #endregion

    void visit()
    {

    }

}

/*
 * Drives the mole mine's scene object by turning a mine state into a looping Spine animation and a
 * LeanTween move of the mole between two gate points. Spine's End event feeds the ended
 * animation's name back in, which shows the work icon or the output icons. A static reference set
 * in Awake is what getInstance hands out. Touch tests look at the mine sprite, and a one-shot
 * coroutine hands a timed check to the mole mine manager.
 */
using UnityEngine;
using System.Collections;
using Spine;
using Spine.Unity;
using AnimationState = Spine.AnimationState;
using System.Collections;
using TrackEntryDelegate = Spine.AnimationState.TrackEntryDelegate;
using SkeletonAnimation = Spine.Unity.SkeletonAnimation;

//@class SCMoleMine
public class  SCMoleMine: MonoBehaviour
{
	/// <summary>
	/// Every instance overwrites this in Awake, so getInstance returns the last one awakened.
	/// </summary>
	private static SCMoleMine moleMine;
	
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

	[SerializeField]
	private SkeletonAnimation moleCharacter;

	/// <summary>
	/// Target of the front_walk move and of the move for any name other than the two walks;
	/// MoleGatePointEnd is the target of back_walk.
	/// </summary>
	[SerializeField]
	private Transform MoleGatePointStart;
	
	[SerializeField]
	private Transform MoleGatePointEnd;

	private Coroutine schedulerCoroutine;


	
	private void  Awake ()
	{
		moleMine = this;	
	}
	
	private void  Start ()
	{
		// Each End event on the skeleton's state is routed here by animation name. Since
		// playAnimation always sets looping entries, End arrives when an entry is replaced, for
		// example when a tween callback swaps a walk for idle_02.
		moleCharacter.state.End += MoleCharacter_state_End;	
	}

	void MoleCharacter_state_End (TrackEntry trackEntry)
	{
		completedAnimationSequenceNamed (trackEntry.animation.Name);

	}
	
	public static SCMoleMine getInstance (){
		return moleMine;
	}


	
	/// <summary>
	/// An ended back_walk shows the work-in-progress icon. An ended front_walk plays idle_02 and
	/// asks the parent UI to render outputs. Any other name draws a weighted idle choice.
	/// </summary>
	private void  completedAnimationSequenceNamed (string name)
	{
		string animationNameStr = name;

		if ( animationNameStr == "back_walk") {
			workInProgressIcon_.enabled= true;
		} else if ( animationNameStr == "front_walk") {
			playAnimation("idle_02");
			//idle_02
			displayOutPutIcons (true);
		} else {
			// Weights of 80, 10 and 10 favour idle_03; a result of "" or "0" leaves the ended
			// animation's name in place.
			ELMap animationStatesMap = new ELMap ();
			animationStatesMap.setKeyValue ("idle_03" , new ELDouble (80));
			animationStatesMap.setKeyValue ("idle_04", new ELDouble(10));
			animationStatesMap.setKeyValue ("idle_02", new ELDouble(10));
			string idleAnimationName = SCUtil.getByProbability (animationStatesMap);
			if( idleAnimationName != "" && idleAnimationName != "0"){
				animationNameStr = idleAnimationName;
			}
			
		}

	}
	
	/// <summary>
	/// Sets the animation on track 0 and tweens the mole for one second. back_walk goes to the end
	/// gate and front_walk to the start gate, and each switches to looping idle_02 on arrival. Any
	/// other name just moves the mole back to the start gate.
	/// </summary>
	public void  playAnimation (string animationSequenceName ,float duration = 0)
	{
		moleCharacter.AnimationState.SetAnimation(0, animationSequenceName, true);

		if( animationSequenceName.Equals ("back_walk") ){
			LeanTween.move(moleCharacter.gameObject, MoleGatePointEnd.position, 1.0f).setOnComplete(() => {
				moleCharacter.AnimationState.SetAnimation(0, "idle_02", true);
			});
		} else if ( animationSequenceName.Equals ("front_walk") ){

			LeanTween.move(moleCharacter.gameObject, MoleGatePointStart.position, 1.0f).setOnComplete(() => {
				moleCharacter.AnimationState.SetAnimation(0, "idle_02", true);
			});
		} else {
			LeanTween.move(moleCharacter.gameObject, MoleGatePointStart.position, 1.0f);
		}


	}

	private sc_kObjectType getObjectType ()
	{
		return sc_kObjectType.sc_kObjectTypeMoleMine;
	}
	
	

	/// <summary>
	/// Waits the given seconds, then asks the manager to check remaining process time. A second
	/// call overwrites the stored handle, so only the newest coroutine can be stopped by
	/// unScheduleMoleMine.
	/// </summary>
	public void  scheduleMoleMine (float time)
	{
		schedulerCoroutine = StartCoroutine(schduler(time));
	}
	
	IEnumerator schduler(float time)
	{
		yield return new WaitForSeconds(time);
		SCGameState.sharedGameState (true).getMoleMineManager().checkRemainingProcessTime();
	}
	
	public void  unScheduleMoleMine (float dt)
	{
		if (schedulerCoroutine != null) {
			StopCoroutine (schedulerCoroutine);
			schedulerCoroutine = null;
		}
	}
	
	/// <summary>
	/// Returns true only when the touched pixel of the mine sprite is not transparent. The touch
	/// detection type chooses between the pixel-reading check, which also logs, and the check keyed
	/// by "mine".
	/// </summary>
	public bool  isMyTouch (Vector3 pixelPoint)
	{
		sc_kTouchType touchType = SCMainController.sharedMainController (true).getTouchDetectionType ();
		
		bool isTransparent = true;
		
		if (touchType == sc_kTouchType.sc_kTouchTypeGLReadPixel) {
			isTransparent = SCSettings.isTransparentWithSprite (mineImage_, pixelPoint);
			SC.Log("MoleMine Touching Transparent: "+isTransparent);
		} else {
			string key = "mine";
			isTransparent = SCSettings.isTransparentWithSprite (mineImage_, pixelPoint, key);
		}
		
		if (!isTransparent) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Only a true argument has an effect: it finds SCUIMoleMine on this object or a parent and
	/// renders its outputs.
	/// </summary>
	private void  displayOutPutIcons (bool display)
	{

		if (display) {
			SCUIMoleMine uiMoleMine = gameObject.GetComponentInParent<SCUIMoleMine>();
			if( uiMoleMine ){
				uiMoleMine.renderOutputs ();
			}
		}
	}



	/// <summary>
	/// Resets the visuals first, and the lock planks end up hidden on every path. None also hides
	/// the shadow and plays nothing, because the empty name skips playAnimation.
	/// </summary>
	public void  playAnimation (kMoleMineState mineState)
	{
		shadow_.enabled = true;
		lockPlanks_.enabled = false;
		displayOutPutIcons (false);
		workInProgressIcon_.enabled = false;
 
		string animationName = "";
		switch (mineState) {
		case kMoleMineState.kMoleMineStateNone:
			shadow_.enabled = false;
			lockPlanks_.enabled = false;	
			break;
		case kMoleMineState.kMoleMineStateFree:
			animationName = "idle_02";
			break;
		case kMoleMineState.kMoleMineStateProcessing:
			animationName = "back_walk";
			break;	
		case kMoleMineState.kMoleMineStateCompleted:

			animationName = "front_walk";
			break;
		}	

		if (animationName != "") {
			playAnimation(animationName);
		}
	}	
	
	private void  resourceNeededCallback (bool result ,int gemUsed )
	{
	}	
	
	public bool handleSingleTouchEvent(GridPoint modelPoint, Vector3 touchLocation)
	{
		// Only x and y are kept; Contains gets the point as a Vector3 with z of 0.
		Vector3 objectWorldInitialPoint = Camera.main.ScreenToWorldPoint (touchLocation);
		
		Vector2 objectInitialPoint = new Vector2 (objectWorldInitialPoint.x, objectWorldInitialPoint.y);
		return  mineImage_.bounds.Contains(objectInitialPoint);
	}
	
	private void  visit ()
	{
	}
}

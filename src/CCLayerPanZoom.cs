/*
 * Routes gestures from the TouchInputController on the main camera into the game's main
 * controller. Clicks become single-touch events, long taps select a movable object and switch on
 * dragging mode, drags move that object and tween the camera focus near screen edges, and drag
 * stop ends a pending placement. Finger down caches the touch's grid and screen points, which the
 * long-tap handler reuses, so it must fire before long-tap progress. Start plays tutorial steps
 * chosen by player level and train repair state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BitBenderGames;

public class CCLayerPanZoom : MonoBehaviour
{
	
	private TouchInputController touchInputController;
	private MobileTouchCamera mobileTouchCamera;

	/// <summary>
	/// Assigned at the end of Awake, so it holds the component that ran Awake most recently;
	/// getSharedPanZoom returns it.
	/// </summary>
	static CCLayerPanZoom sharedInstance;
	Camera cam;

	/// <summary>
	/// Screen-space regions in the UI. While an object is being dragged, a touch inside any of them
	/// tweens the camera focus object toward the touch.
	/// </summary>
	[SerializeField]
	RectTransform TopBoundery, BottomBoundry, LeftBoundery, RightBoundery;

	/// <summary>
	/// When false, clicks, finger-down caching and long-tap selection are skipped. Drag update and
	/// drag stop do not check it.
	/// </summary>
	public bool shouldPassTouches = true;

	public void Awake()
	{
		// MobileTouchCamera.Instance must already exist here, because the camera and both input
		// components are taken from it.
		cam = MobileTouchCamera.Instance.main;
		mobileTouchCamera = cam.GetComponent<MobileTouchCamera>();
		touchInputController = cam.GetComponent<TouchInputController>();

		touchInputController.OnInputClick += new TouchInputController.InputClickDelegate(TouchInputController_OnInputClick);
		touchInputController.OnDragStart += new TouchInputController.InputDragStartDelegate(TouchInputController_OnDragStart);
		touchInputController.OnDragStop += new TouchInputController.DragStopDelegate(TouchInputController_OnDragStop);
		touchInputController.OnDragUpdate += new TouchInputController.DragUpdateDelegate(TouchInputController_OnDragUpdate);

		touchInputController.OnFingerDown += new TouchInputController.Input1PositionDelegate(TouchInputController_OnFingerDown);
		touchInputController.OnFingerUp += new Action(TouchInputController_OnFingerUp);

		touchInputController.OnPinchStart += new TouchInputController.PinchStartDelegate(TouchInputController_OnPinchStart);
		touchInputController.OnPinchStop += new Action(TouchInputController_OnPinchStop);
		touchInputController.OnLongTapProgress += new TouchInputController.InputLongTapProgress(TouchInputController_OnLongTapProgress);

		touchInputController.OnPinchUpdate += new TouchInputController.PinchUpdateDelegate(TouchInputController_OnPinchUpdate);
		touchInputController.OnPinchUpdateExtended += new TouchInputController.PinchUpdateExtendedDelegate(HandlePinchUpdateExtendedDelegate);

		sharedInstance = this;
	}

	/// <summary>
	/// A level-2 player who has not seen the bread note gets it. Otherwise, on the reskin at or
	/// above the train unlock level, the train intro steps are chosen. If the train is already
	/// called and neither intro is done, all three train steps are marked done so they are skipped.
	/// If the train is ready to repair, the control menu is disabled and the NPC intro plays first;
	/// the station intro plays only once the NPC intro is done.
	/// </summary>
	private void Start()
	{
		SCGameState gameState = SCGameState.sharedGameState();
		SCTutorialManager sharedTM = gameState.getTutorialManager();
		bool bread = sharedTM.isDone(kTutorialStep.kTutorialTruckCollectAction);
		if(!bread)
		{
			sharedTM.setPositionsForTutorialArrow();
		}
		
		SCGameState.sharedGameState().getGameMode();

		int playerLevel = gameState.getUser().getLevel();
		int trainUnlockLevel = SCGameState.sharedGameState().getTrainOrdersManager().getTrainUnlockLevel();

		if(!sharedTM.isDone(kTutorialStep.kTutorialBreadMakingNote) && playerLevel == 2)
		{
			sharedTM.playTutorial(kTutorialStep.kTutorialBreadMakingNote, 2f);
		}
		else if (VGGameConfig.sharedInstance().isGreenAcresReskin() &&
		         playerLevel >= trainUnlockLevel )
		{
			bool trainNPC = sharedTM.isDone(kTutorialStep.kTutorialTrainIntroNPC);
			bool trainStation = sharedTM.isDone(kTutorialStep.kTutorialTrainIntroStation);

			if (gameState.getTrainOrdersManager().getTrainRepairStatus() == kGTrainRepairModeType.kgTrainCalled &&
			    !trainNPC && !trainStation) 
			{
				sharedTM.setDone(kTutorialStep.kTutorialTrainIntroNPC, 1f);
				sharedTM.setDone(kTutorialStep.kTutorialTrainIntroStation, 1f);
				sharedTM.setDone(kTutorialStep.kTutorialTrainTutorialDone, 1f);
			}

			if (gameState.getTrainOrdersManager().getTrainRepairStatus() == kGTrainRepairModeType.kgTrainReadyToRepair && 
			    !trainNPC)
			{
				SCControlLayer.sharedControlLayer().controlMenuSetEnabled(kControlMenuButtonsEnabled.kEnableNone);
				sharedTM.playTutorial(kTutorialStep.kTutorialTrainIntroNPC, 1f);
				
			} else if (gameState.getTrainOrdersManager().getTrainRepairStatus() == kGTrainRepairModeType.kgTrainReadyToRepair &&
			           !trainStation)
			{
				SCControlLayer.sharedControlLayer().controlMenuSetEnabled(kControlMenuButtonsEnabled.kEnableNone);
				sharedTM.playTutorial(kTutorialStep.kTutorialTrainIntroStation, 1f);
			}
		}
	}

	void HandlePinchUpdateExtendedDelegate(PinchUpdateData pinchUpdateData)
	{
	}

	void TouchInputController_OnPinchUpdate(Vector3 pinchCenter, float pinchDistance, float pinchStartDistance) 
	{
	}

	/// <summary>
	/// Ignored while touches are blocked, a tutorial is active or an object is being placed. The
	/// position comes from lastModelPoint and lastPixelPoint, not from the gesture itself. If
	/// nothing is selected, a movable object near the touch is selected first.
	/// </summary>
	void TouchInputController_OnLongTapProgress(float progress) {

		if (!shouldPassTouches || SCGameState.sharedGameState().getTutorialManager().isTutorialActive())
		{
			return;
		}
		
		SCMainController sharedMainController = SCMainController.sharedMainController();
		// if an object is already being placed just return as touches don't matter
		if (sharedMainController.proposedObject_ != null) {
			return;
		}

		GridPoint modelPoint = SCSettings.GetGridPointFromScreenPosition(lastPixelPoint);
		if( sharedMainController.selectedObject_ == null )
		{
			SCUIObject foundObject = sharedMainController.getGridController().findObjectInGridTouchWindowNearModelPointAndTouchPoint(lastModelPoint, lastPixelPoint);
			if( foundObject != null && foundObject.getIsMovable())
			{
				foundObject.setObjectTouchState(sc_kObjectTouchState.sc_kObjectTouchStateSelect);
				sharedMainController.selectedObject_ = foundObject;

			}

		}
		
		if( sharedMainController.selectedObject_ != null && sharedMainController.selectedObject_.getIsMovable())

		{
			// Thresholds on progress: at 0.5 only the selection bar updates. At 0.97 the bar
			// updates, then is hidden, the select event fires and dragging mode turns on.
			if (progress > 0.25f)
			{
				sharedMainController.updateSelectionBar(progress, lastPixelPoint);
			}

			if ( progress > 0.95f)
			{
				sharedMainController.hideSelectionBar();
				sharedMainController.objectSelectTouchEventAtModelPoint(lastModelPoint, lastPixelPoint);
				
				sharedMainController.isObjectDraggingMode_ = true;				

				sharedMainController.hideSelectionBar();
			}
		}
	}

	void TouchInputController_OnFingerUp() {
	}

	void TouchInputController_OnPinchStop() {
		
	}

	void TouchInputController_OnPinchStart(Vector3 pinchCenter, float pinchDistance) 
	{
	}

	/// <summary>
	/// Written by the finger-down handler and read by the long-tap handler. They keep their old
	/// values when shouldPassTouches is false.
	/// </summary>
	private GridPoint lastModelPoint;
	private Vector2 lastPixelPoint;

	/// <summary>
	/// Unless visiting a neighbor, this asks the main controller whether the touch starts dragging
	/// an object. When visiting, the dragging flag keeps its previous value.
	/// </summary>
	void TouchInputController_OnFingerDown(Vector3 pos) 
	{
		if (shouldPassTouches)
		{
			SCMainController sharedMainController = SCMainController.sharedMainController();
			GridPoint modelPoint = SCSettings.GetGridPointFromScreenPosition(pos);
			Vector3 pixelPoint = pos;
			
			//cache values
			this.lastModelPoint = modelPoint;
			this.lastPixelPoint = pixelPoint;
			
			// lets see if we can drag around a certain object
			if (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeVisitingNeighbor)
			{
				//do nothing
			}
			else
			{
				sharedMainController.isObjectDraggingMode_ = sharedMainController.isObjectDraggingMode(new GridPoint(modelPoint.x, modelPoint.y),
				                                                                                       pixelPoint);
			}
		}
		
	}

	void TouchInputController_OnDragUpdate(Vector3 dragPosStart, Vector3 dragPosCurrent, Vector3 correctionOffset) 
	{
		SCGameState gameState = SCGameState.sharedGameState();
		SCMainController sharedMainController = SCMainController.sharedMainController();

		// Tutorial step 22 and a train moving during the tutorial both freeze dragging.
		if (gameState.getTutorialManager().isTutorialActive() &&
		    gameState.getUser().getTutorialStep() == 22)
		{
			return;
		}

		if (SCGameState.sharedGameState().getTrainOrdersManager().isTrainMovingDuringTutorial())
		{
			return;
		}

		// Any drag clears a pending long-tap selection, unless an object is being placed.
		if (sharedMainController.proposedObject_ == null && sharedMainController.selectedObject_ != null) {
			sharedMainController.selectedObject_.setObjectTouchState(sc_kObjectTouchState.sc_kObjectTouchStatIdle);
			sharedMainController.hideSelectionBar();
			sharedMainController.selectedObject_ = null;
		}

		if( sharedMainController.isObjectDraggingMode_ )
		{
			MobileTouchCamera.Instance.OnDragSceneObject();

			GridPoint modelPoint = SCSettings.GetGridPointFromScreenPosition(dragPosCurrent);

			// A grid point with both coordinates at or below zero is replaced by the drag's start
			// point.
			if(modelPoint.x <= 0 && modelPoint.y <= 0)
			{
				modelPoint = SCSettings.GetGridPointFromScreenPosition(dragPosStart);
			}

			// The grid point is shifted by −2 on both axes, so (10,7) becomes (8,5). The same
			// shift is used on drag stop.
			sharedMainController.applyCurrentActionOnTouchesMovedAtModelPoint(new GridPoint(modelPoint.x-2, modelPoint.y - 2));

			if(CheckInSpriteRenderer(TopBoundery, dragPosCurrent) || CheckInSpriteRenderer(BottomBoundry, dragPosCurrent) || 
			   CheckInSpriteRenderer(LeftBoundery, dragPosCurrent) || CheckInSpriteRenderer(RightBoundery, dragPosCurrent))
			{
				// Checks tweens on the focus object, which the move targets, so only one move runs
				// at a time.
				if(!LeanTween.isTweening(FocusCameraOnItem.Instance.gameObject))
				{
					LeanTween.move(FocusCameraOnItem.Instance.gameObject, UnityEngine.Camera.main.ScreenToWorldPoint(dragPosCurrent), 1f).setSpeed(200f);
				}
			}
			else
			{
				LeanTween.cancel(this.gameObject);
			}
		}
	}

	/// <summary>
	/// True when the screen point falls inside rect, projected through Camera.main.
	/// </summary>
	public bool CheckInSpriteRenderer(RectTransform rect,Vector2 touchLocation)// in UGUI
	{
		return RectTransformUtility.RectangleContainsScreenPoint(rect, touchLocation, UnityEngine.Camera.main);
	}

	bool isFocusing;

	/// <summary>
	/// Coroutine taking about one second: it keeps the item in focus for 0.5 s, then focuses the
	/// camera on it for 0.5 s, with isFocusing true throughout.
	/// </summary>
	IEnumerator KeepFocused(GridPoint pos)
	{
		isFocusing = true;

		FocusCameraOnItem.Instance.KeepInFocusDuringDrag(SCSettings.GetPositionAtGridPoint(pos));
		yield return new WaitForSeconds(0.5f);

		FocusCameraOnItem.Instance.FocusCameraOnTarget(SCSettings.GetPositionAtGridPoint(pos));
		yield return new WaitForSeconds(0.5f);

		isFocusing = false;
	}

	/// <summary>
	/// Posting resumes only if dragging mode is on, and any selection is cleared. A proposed object
	/// is then dropped at the release point, shifted by −2 like in drag update. The dragging flag
	/// itself is not reset here.
	/// </summary>
	void TouchInputController_OnDragStop(Vector3 dragStopPos, Vector3 dragFinalMomentum) 
	{
		SCMainController sharedMainController = SCMainController.sharedMainController();
		if( sharedMainController.isObjectDraggingMode_ )
		{
			SCGameState.sharedGameState().resumePosting();
		}
		
		if (sharedMainController.selectedObject_ != null) {

			sharedMainController.hideSelectionBar();
			sharedMainController.selectedObject_ = null;
		}
		
		
		
		if( sharedMainController.proposedObject_ != null) {
			Vector2 position = (Vector2)sharedMainController.proposedObject_.transform.position;
			Vector2 rePos = GridManager.instance.screen_to_map(position.x, position.y);
			
			GridPoint modelPoint = SCSettings.GetGridPointFromScreenPosition(dragStopPos);
			
			sharedMainController.applyCurrentActionOnTouchesEndAfterMoveAtModelPoint(new GridPoint(modelPoint.x-2, modelPoint.y - 2), false);
		}
	}

	void TouchInputController_OnDragStart(Vector3 pos, bool isLongTap) 
	{
	}

	/// <summary>
	/// Long-tap clicks are left to the long-tap handler. A missing main controller is logged to
	/// analytics instead of throwing.
	/// </summary>
	void TouchInputController_OnInputClick(Vector3 clickPosition, bool isDoubleClick, bool isLongTap) 
	{
		//  the first action will always be fwd to the MainController class
		if (!isLongTap)
		{
			GridPoint modelPoint = SCSettings.GetGridPointFromScreenPosition(clickPosition);
			
			if (shouldPassTouches)
			{
				SCMainController sharedMainController = SCMainController.sharedMainController();
				if (sharedMainController != null)
				{
					sharedMainController.singleTouchEventAtModelPoint(modelPoint, clickPosition);
				}
				else
				{
					SCAnalyticsManager.sharedSCAnalyticsManager().LogError("Class:CCLayerPanZoom => " +
					                                                       "SCMainController Instance NULL");
				}
				
				// if its a neighbor we don't want to initate tut
				if (SCGameState.sharedGameState().getGameMode() == 
				    sc_kGameMode.sc_kGameModeVisitingNeighbor) { return; }
				
				// At or above the train unlock level, clicks also go to the train orders manager
				// while either train intro step is still undone. Both branches make the same call.
				if (VGGameConfig.sharedInstance().isGreenAcresReskin())
				{
					SCTutorialManager sharedTM = SCGameState.sharedGameState().getTutorialManager();
					int trainUnlockLevel = SCGameState.sharedGameState().getTrainOrdersManager().getTrainUnlockLevel();
					
					if (SCGameState.sharedGameState().getUser().getLevel() >= trainUnlockLevel)
					{
						bool trainNPC = sharedTM.isDone(kTutorialStep.kTutorialTrainIntroNPC);
						bool trainStation = sharedTM.isDone(kTutorialStep.kTutorialTrainIntroStation);
						
						GridPoint p = SCSettings.GetGridPointFromScreenPosition(clickPosition);
						
						if (!trainNPC)
						{
							SCGameState.sharedGameState().getTrainOrdersManager().handleSpecialObjsSingleTouchEvent(modelPoint, clickPosition);
						}
						else if (!trainStation)
						{
							SCGameState.sharedGameState().getTrainOrdersManager().handleSpecialObjsSingleTouchEvent(modelPoint, clickPosition);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns null until some instance has run Awake.
	/// </summary>
	public static CCLayerPanZoom getSharedPanZoom()
	{
		return sharedInstance;
	}

	/// <summary>
	/// Inverts its argument: resetTouchState(true) stops touches being passed on, and false allows
	/// them.
	/// </summary>
	public void resetTouchState(bool shouldPass) {
		this.shouldPassTouches = !shouldPass;
	}

}

/*
 * Drives one NPC visitor on screen: its arrival, its idle wander, the tap that opens its trade
 * popup, and its departure after a trade choice. scheduleNPCArrival compares the model's arrival
 * time with server time and then calls displayNPCVisitor, either at once or after a LeanTween
 * delay; that call sets position and depth and runs startCCBAnimation. The visitor either snaps to
 * its spot or walks in, then reaches reachedAtdestination, which goes idle and starts a delayed
 * moveToAvailablePosition coroutine that tweens it to a free grid point through moveToDestination.
 * goSiemenGo stops that coroutine and hands the departure to the NPC visitor manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SCNpcVisitorUI : SCWalkCharacterUI
{

	/// <summary>
	/// Set by scheduleNPCArrival and read by displayNPCVisitor: New walks the visitor in along
	/// comingPath_, Arrived places it at its spot at once.
	/// </summary>
	sc_kNPCVisitorPosition position_;
	/// <summary>
	/// Set only by scheduleRandomMove and never cleared here, so reachedAtdestination schedules a
	/// random move only the first time it runs.
	/// </summary>
	bool isAlreadySchedule_;
	/// <summary>
	/// Set by goSiemenGo; once true, taps are ignored and reachedAtdestination no longer resets the
	/// idle animation or state.
	/// </summary>
	bool isGoing_;


	/// <summary>
	/// Animation state names, passed through GetAnimationName to walkAnimation.changeState.
	/// </summary>
	public const string WALK_FRONT = "WalkFront";
	public const string WALK_BACK = "WalkBack";
	public const string HAPPY = "Happy";
	public const string SAD = "Sad";
	public const string IDLE = "Idle";

	/// <summary>
	/// Kept so scheduleRandomMove and goSiemenGo can stop a pending move before starting another
	/// one or leaving.
	/// </summary>
	Coroutine moveToAvailablePosition_couroutine;

	public SCNpcVisitorUI ()
	{
		position_ = sc_kNPCVisitorPosition.sc_kNPCVisitorPositionNone;
	}

	public SCNpcVisitorUI(SCNpcVisitorModel model)
		:base((SCWalkModel) model)
	{
		position_ = sc_kNPCVisitorPosition.sc_kNPCVisitorPositionNone;
		isAlreadySchedule_ = false;
		isGoing_ = false;
	}

	/// <summary>
	/// The Arrived branch resets pathIndex_ to 0, snaps to the model's grid point and calls
	/// reachedAtdestination directly. Any other position plays WALK_BACK unmirrored and runs the
	/// inherited moveOnComingPath coroutine.
	/// </summary>
	public void startCCBAnimation(sc_kNPCVisitorPosition position)
	{
		string visitorPath = SCUtil.getResourceFolderPath(((SCVGNpcVisitor)modelObject_.getVGObject()),kGResourceType.kGResourceTypeZip);

		walkAnimation = this.GetComponent<SCWalkAnimationUI> ();

		if (position == sc_kNPCVisitorPosition.sc_kNPCVisitorPositionArrived) {
			pathIndex_ = 0;
			Vector3 arivedPosition = SCSettings.GetPositionAtGridPoint (modelObject_.getLocation());
			// The two-argument Vector3 constructor sets z to 0.
			arivedPosition = new Vector3(arivedPosition.x,arivedPosition.y);
			this.transform.position = arivedPosition;
			reachedAtdestination ();
		} else {
			walkAnimation.changeState (WALK_BACK);
			walkAnimation.transform.localScale = new Vector3 (1, 1, 1);
			StartCoroutine (moveOnComingPath ());
		}
	}

	public SCWalkAnimationUI getWalkAnimation()
	{
		return walkAnimation;
	}
	/// <summary>
	/// Only at pathIndex_ 2 does anything happen: the sprite is set back to unmirrored scale.
	/// </summary>
	public override void goingPathCallback ()
	{
		switch (pathIndex_) {
		case 0:
			break;
		case 1:
			break;
		case 2:
			walkAnimation.transform.localScale = new Vector3 (1, 1, 1);
			break;
		case 3:
			break;
		default:
			break;

		}
	}

	/// <summary>
	/// At pathIndex_ 2 the sprite is mirrored horizontally, and the coroutine then yields one
	/// frame.
	/// </summary>
	public override System.Collections.IEnumerator comingPathCallback ()
	{
		switch (pathIndex_) {
		case 0:
			break;
		case 1:
			break;
		case 2:
			walkAnimation.transform.localScale = new Vector3 (-1, 1, 1);
			break;
		default:
			break;
		}
		yield return null;
	}


	void OnMouseDown()
	{
		handleTouch ();
	}

	public void handleTouch()
	{
		// Taps count only while the visitor stands idle and is not leaving. A walking visitor and
		// one that has traded ignore them.
		if (getNpcVisitorState () == sc_kNPCVisitorsState.sc_kNPCVisitorsStateIdle && !isGoing_) {
			SoundManager.sharedSoundManager (true).playButtonTapMusic ();
			// The tap sound plays even when the popup manager refuses a new popup, and the shop
			// closes in both cases.
			if (SCGameState.sharedGameState (true).getPopUpManager ().canAdd ()) {
				SCVGNpcVisitor visitor = (SCVGNpcVisitor)modelObject_.getVGObject ();
				string visitorPath = SCUtil.getResourceFolderPath (visitor, kGResourceType.kGResourceTypeZip);
				string visitorImagePath = ELFileUtil.getBundledPathWithFile (visitorPath);
				string visitorImagePathOnTrade = visitorPath + "1";
				string visitorName = visitor.getName ();
				SCGameState.sharedGameState (true).getPopUpManager ().addAndShowPopUp (SCVisitorLayer.getInstance (this, visitorPath, visitorName));
			}
			SCControlLayer.sharedControlLayer (true).closeShopIfOpen ();
		}
	}

	public bool tradeAccept()
	{
		SCNpcVisitorModel npcVisitorModel = (SCNpcVisitorModel)modelObject_;
		string itemId = npcVisitorModel.getItemId ();
		int userRequestedQuantity = npcVisitorModel.getQuantity ();
		// The flag is set before the check runs so that the resource checker can react to a
		// shortage.
		SCMainController.sharedMainController (true).showResourceNeedOnCollide = true;
		SCResourceChecker resourceChecker = new SCResourceChecker ((SCLayer)this);
		bool check = resourceChecker.checkResourcesAvailablity (itemId, userRequestedQuantity, "default_msg");
		SCVGNpcVisitor npcVisitor = (SCVGNpcVisitor)npcVisitorModel.getVGObject ();
		// On success the visitor leaves at once as an accepted trade. The caller gets the same
		// bool, so it knows whether the popup's accept went through.
		if (check == true) {
			goSiemenGo (sc_kNPCVisitorsOrderTradeType.sc_kNPCVisitorsOrderTradeAccept);
		}
		return check;

	}

	public void tradeDecline()
	{
		SCNpcVisitorModel npcVisitorModel = (SCNpcVisitorModel)modelObject_;
		string itemId = npcVisitorModel.getItemId ();
		int userRequestedQuantity = npcVisitorModel.getQuantity ();
		SCVGNpcVisitor npcVisitor = (SCVGNpcVisitor)npcVisitorModel.getVGObject ();
		goSiemenGo (sc_kNPCVisitorsOrderTradeType.sc_kNPCVisitorsOrderTradeDecline);
	}

	/// <summary>
	/// A true result here also starts the accepted-trade departure, the same as a successful check
	/// in tradeAccept.
	/// </summary>
	public override void resourceNeededCallback(bool result, int gemUsed){
		if (result == true) {
			SCNpcVisitorModel npcVisitorModel = (SCNpcVisitorModel)modelObject_;
			string itemId = npcVisitorModel.getItemId ();
			goSiemenGo (sc_kNPCVisitorsOrderTradeType.sc_kNPCVisitorsOrderTradeAccept);
		}
	}

	public sc_kObjectType getObjectType()
	{
		return sc_kObjectType.sc_kObjectTypeNPCVisitors;
	}
	public void goSiemenGo(sc_kNPCVisitorsOrderTradeType type)
	{
		// Setting isGoing_ first makes taps and a later reachedAtdestination skip idle handling
		// while the visitor departs.
		isGoing_ = true;
		// Stopping the pending random move keeps it from tweening the visitor elsewhere during the
		// departure.
		if (moveToAvailablePosition_couroutine != null)
			StopCoroutine (moveToAvailablePosition_couroutine);
		if (walkAnimation) {
			if (type == sc_kNPCVisitorsOrderTradeType.sc_kNPCVisitorsOrderTradeDecline)
				walkAnimation.changeState (GetAnimationName (SAD));
			else
				walkAnimation.changeState (GetAnimationName (HAPPY));

			walkAnimation.transform.localScale = new Vector3 (-1, 1, 1);
		}
		// NPC generation is unscheduled before the manager carries out the trade and the departure
		// over goingTotalTime().
		SCGameState.sharedGameState (true).getNPCVisitorManager ().unscheduleNPCGeneration ();
		SCGameState.sharedGameState (true).getNPCVisitorManager ().doTradeWithNPCVisitor((SCNpcVisitorModel)modelObject_, type, goingTotalTime());
	}

		
	public override void reachedAtdestination()
	{
		if (!isGoing_) {
			SCNpcVisitorModel npcVisitorModel = (SCNpcVisitorModel)modelObject_;
			string itemId = npcVisitorModel.getItemId ();
			// An empty item id means no request has been assigned yet, so the manager fills one in
			// before the visitor goes idle.
			if (itemId == "")
				SCGameState.sharedGameState (true).getNPCVisitorManager ().updateVisitorWithRequestedItem (npcVisitorModel);
			walkAnimation.transform.localScale = new Vector3 (-1, 1, 1);
			walkAnimation.changeState (GetAnimationName (IDLE));
			// The idle state is what lets handleTouch and moveToAvailablePosition act.
			setNpcVisitorState (sc_kNPCVisitorsState.sc_kNPCVisitorsStateIdle);
		}
		if (!isAlreadySchedule_) {
			scheduleRandomMove ();
		}
	}

	public void scheduleRandomMove()
	{
		isAlreadySchedule_ = true;
		if (moveToAvailablePosition_couroutine != null)
			StopCoroutine (moveToAvailablePosition_couroutine);
		SCVGNpcVisitor npcVisitorVg = (SCVGNpcVisitor)modelObject_.getVGObject ();
		// The wait before the next move is the visitor's idle interval, cast to float seconds for
		// WaitForSeconds.
		float dt = (float)npcVisitorVg.getIdleInterval ();
		moveToAvailablePosition_couroutine = StartCoroutine(moveToAvailablePosition(dt));
	}

	public void displayNPCVisitor(float dt)
	{
		
		int zOrder;
		// A New visitor starts at the first point of comingPath_. Depth is 12070 + 71·x + 85·y;
		// for point (3,2) that is 12070 + 213 + 170 = 12453.
		if (position_ == sc_kNPCVisitorPosition.sc_kNPCVisitorPositionNew) {
			SCVGPathPoints pathPoint = (SCVGPathPoints)comingPath_.getValueAtIndex (0);
			Vector3 location = SCSettings.GetPositionAtGridPoint (new GridPoint (pathPoint.getX (), pathPoint.getY ()));
			this.transform.position = location;
			zOrder = 12070 + (71 * pathPoint.getX () + 85 * pathPoint.getY ());
		} else {
			zOrder = 12070 + (71 * modelObject_.getLocation ().x + 85 * modelObject_.getLocation ().y);
		}
		startCCBAnimation (position_);
		getWalkAnimation ().ReOrder (zOrder);
	}

	public void scheduleNPCArrival()
	{
		long serverTime = VGGameLoader.sharedInstance ().getServerTime ();
		// For example, an arrival time of 1000 and a server time of 940 give a delay of 60, which
		// delayedCall receives as a float. A delay of exactly 0 still takes the New path.
		long scheduleTime = ((SCNpcVisitorModel)modelObject_).getArrivalTime () - serverTime;
		if (scheduleTime >= 0) {
			LeanTween.delayedCall (scheduleTime, () => {
				displayNPCVisitor(0);
			});
			// This is set right after the call is registered, so the delayed displayNPCVisitor
			// sees New and walks the visitor in.
			position_ = sc_kNPCVisitorPosition.sc_kNPCVisitorPositionNew;
		} else {
			// A negative delay means the arrival time has passed, so the visitor is shown at its
			// spot at once.
			position_ = sc_kNPCVisitorPosition.sc_kNPCVisitorPositionArrived;
			displayNPCVisitor ((0));
		}
	}

	public override void moveToDestination()
	{
		// The walking state makes handleTouch and a pending moveToAvailablePosition ignore the
		// visitor until reachedAtdestination sets it idle again.
		setNpcVisitorState (sc_kNPCVisitorsState.sc_kNPCVisitorsStateWalking);
		GridPoint Endpoint = modelObject_.getLocation ();
		// The facing is chosen by comparing the target grid point with the current map position
		// taken from the screen transform.
		Vector2 startpoint = GridManager.instance.screen_to_map (this.transform.position.x, this.transform.position.y);
		if (Endpoint.x < startpoint.y) {
			walkAnimation.changeState (GetAnimationName (WALK_BACK));
			walkAnimation.transform.localScale = new Vector3 (1, 1, 1);
		} else if (Endpoint.x > startpoint.y) {
			walkAnimation.changeState (GetAnimationName (WALK_FRONT));
			walkAnimation.transform.localScale = new Vector3 (-1, 1, 1);
		} else if (Endpoint.y > startpoint.x) {
			walkAnimation.changeState (GetAnimationName (WALK_FRONT));
			walkAnimation.transform.localScale = new Vector3 (1, 1, 1);
		} else {
			walkAnimation.changeState (GetAnimationName (WALK_BACK));
			walkAnimation.transform.localScale = new Vector3 (-1, 1, 1);
		}
		Vector3 moveTo = SCSettings.GetPositionAtGridPoint (Endpoint);
		moveTo = new Vector3 (moveTo.x, moveTo.y);
		float time = calculateRequiredTime (moveTo);

		// Every update reorders depth using the target grid location. Completion calls
		// reachedAtdestination, which sets the visitor idle again.
		LeanTween.move (this.gameObject, moveTo, time).setSpeed (time).setOnComplete (() => {
			reachedAtdestination ();
		}).setOnUpdate((float f) => {
			getWalkAnimation().ReOrder(12070 + (71*modelObject_.getLocation().x + 85 * modelObject_.getLocation().y));
		});
	}


	public IEnumerator moveToAvailablePosition(float dt)
	{
		yield return new WaitForSeconds (dt);
		// The move happens only if the visitor is still idle after the wait.
		if (getNpcVisitorState () == sc_kNPCVisitorsState.sc_kNPCVisitorsStateIdle) {
			GridPoint avaiablePoint = SCGameState.sharedGameState (true).getNPCVisitorManager ().getAvailaleNPCPosition ();
			SCNpcVisitorModel npcVisitorModel = (SCNpcVisitorModel)modelObject_;

			GridPoint npcLocation = npcVisitorModel.getLocation ();

			if (avaiablePoint.x < npcLocation.x) {
				walkAnimation.changeState (GetAnimationName (WALK_BACK));
				walkAnimation.transform.localScale = new Vector3 (-1, 1, 1);
			} else if (avaiablePoint.x > npcLocation.x) {
				walkAnimation.changeState (GetAnimationName (WALK_FRONT));
				walkAnimation.transform.localScale = new Vector3 (1, 1, 1);
			} else if (avaiablePoint.y > npcLocation.y) {
				walkAnimation.changeState (GetAnimationName (WALK_FRONT));
				walkAnimation.transform.localScale = new Vector3 (-1, 1, 1);
			} else {
				walkAnimation.changeState (GetAnimationName (WALK_BACK));
				walkAnimation.transform.localScale = new Vector3 (1, 1, 1);
			}

			// The model's location has to be updated first, because moveToDestination reads its
			// target from the model. That call then sets the walk animation and facing again from
			// its own comparison.
			npcVisitorModel.setLocation(avaiablePoint);

			moveToDestination ();
		}
	}

	public void unScheduleNPCArrival()
	{
	}

	/// <summary>
	/// Returns the name unchanged.
	/// </summary>
	string GetAnimationName(string name)
	{
		return name;
	}
}

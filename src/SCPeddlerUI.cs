using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
* @class SCPeddlerUI
* @Inherit SCWalkCharacterUI.
* @Description UI manage class for peddler character.
*
* @Property {bool} isPopUpOpen_, flag to set wether the peddler popup is open or not.
* @Property {bool} isPeddlerTimeEnd_, flag to set wether peddler time is end or not.
* @Property {bool} isPeddlerGoing_, flag to set wether peddler is going or nit.
* @Property {sc_kNPCVisitorPosition} position_, enum for peddler position.
* @Property {GameObject} carlos, game object variable for carlos character.
*
*/

public class SCPeddlerUI : SCWalkCharacterUI {

	sc_kNPCVisitorPosition position_;
	bool isGoing_;
	bool isPopUpOpen_;
	bool isPeddlerTimeEnd_;
	Coroutine peddlerTimeEndRoutine_;
	Coroutine displayPeddlerRoutine_;
	public bool isPeddlerGoing_;
	public GameObject carlos;
	public const string WALK_FRONT = "WalkFront";
	public const string WALK_BACK = "WalkBack";
	public const string HAPPY = "Happy"; 
	public const string SAD = "Sad";
	public const string IDLE = "Idle";

	/** @description method for initializing variables for peddler character.	
	*/
	public void InitUI() {
		position_ = sc_kNPCVisitorPosition.sc_kNPCVisitorPositionNone;
		isGoing_ = false;
		isPopUpOpen_ = false;
		isPeddlerTimeEnd_ = false;
		isPeddlerGoing_ = false;
		createPaths();
	}

	public void InitUI(SCPeddlerModel model) {
		Initialize(model);
		position_ = sc_kNPCVisitorPosition.sc_kNPCVisitorPositionNone;
		isGoing_ = false;
		isPopUpOpen_ = false;
		isPeddlerTimeEnd_ = false;
		createPaths();
	}

	/**
     * @description method is use to get SCWalkAnimationUI reference.
     * @return walkAnimation, obj of SCWalkAnimationUI.
     */
	public SCWalkAnimationUI getWalkAnimation() {
		return walkAnimation;
	}

	/** @description method is use for going to path callback.
	*/
	public void goingPathCallback() {

	}

	/** @description method is use for coming to path callback.
	*/
	public override IEnumerator comingPathCallback() {
		yield return null;
	}

	private void OnMouseDown() {
		handleTouch();
	}

	/**
	* @description method is use for handle on touch on peddler character.
	*/
	public void handleTouch() {
		if(getNpcVisitorState() == sc_kNPCVisitorsState.sc_kNPCVisitorsStateIdle &&  isGoing_ == false ) {
			SoundManager.sharedSoundManager().playButtonTapMusic();
			if(SCGameState.sharedGameState().getPopUpManager().canAdd()) {

				SCPeddlerModel model_ = (SCPeddlerModel)modelObject_;
				// Same empty order check as on arrival, so the popup never opens over a missing
				// order.
				if(model_.getItemId() == "" || model_.getItemId() == "0" || model_.getQuantity() == -1 || model_.getPrice() == -1) {
					SCPeddlerManager.getInstance().updatePeddlerWithItemId(false, "", false);
				}

				// Set before the popup shows so a leave timer firing meanwhile only marks the time
				// as ended instead of walking him off.
				isPopUpOpen_ = true;
				SCGameState.sharedGameState().getPopUpManager().addAndShowPopUp(SCPeddlerPopUp.getInstance());

			}
			SCControlLayer.sharedControlLayer().closeShopIfOpen();
		}
	}

	/**
	* @description method for do trade with peddler after return from the store .
	* @param {sc_kPeddlerOrderTradeType} tradeStatus, sc_kPeddlerOrderTradeType enum.
	* @param {string} item_meta_id for the item to serve for special order.
	*/
	public void doTradeWithPeddler(sc_kPeddlerOrderTradeType tradeStatus, string itemId = "") {
		isPopUpOpen_ = false;
		bool updateSpecial = false;
		bool updatePeddlerTime = true;
		bool goDestination = true;
		bool currentOrderSpecial = (modelObject_ as SCPeddlerModel).getIsSpecialOrder();
		switch(tradeStatus) {
		case sc_kPeddlerOrderTradeType.sc_kPeddlerOrderTradeNone:
			// Closing the popup without a trade keeps him waiting, unless his time ran out while
			// it was open.
			if(isPeddlerTimeEnd_ == false) {
				goDestination = false;
			}
			break;
		case sc_kPeddlerOrderTradeType.sc_kPeddlerOrderTradeAccept:
			// A special order that is accepted or declined does not leave; arrival is reset to now
			// so he stays on the spot.
			if(currentOrderSpecial) {
				updatePeddlerTime = false;
			}
			break;
		case sc_kPeddlerOrderTradeType.sc_kPeddlerOrderTradeDecline:
			if(currentOrderSpecial) {
				updatePeddlerTime = false;
			}
			break;
		case sc_kPeddlerOrderTradeType.sc_kPeddlerOrderTradeSpecial:
			updateSpecial = true;
			break;
		default:
			break;
		}
		// Cleared before acting so a pending time end is not handled twice.
		isPeddlerTimeEnd_ = false;
		if(goDestination) {
			if(updatePeddlerTime) {
				stopPeddlerTimeEndCallback();
				isPeddlerGoing_ = true;
				goPeddlerGo(tradeStatus);
			} else {
				long arrivalTime = VGGameLoader.sharedInstance().getServerTime();
				(modelObject_ as SCPeddlerModel).setArrivalTime(arrivalTime);
			}
			walkAnimation.hideBubbleNode();
			updatePeddler(updatePeddlerTime, itemId, updateSpecial);
		}
	}

	public IEnumerator peddlerTimeEndCallback(bool repeatFlag, float delay) {

		if(repeatFlag) {
			while(true) {
				yield return new WaitForSeconds(delay);
				// With repeatFlag the time end check runs every delay seconds until the coroutine
				// is stopped.
				peddlerTimeEnd(0.0f);
			}
		} else {
			yield return new WaitForSeconds(delay);
			peddlerTimeEnd(0.0f);
		}
	}

	/**
	* @description method to stop the running peddler leaving timer.
	*/
	private void stopPeddlerTimeEndCallback() {
		if(peddlerTimeEndRoutine_ != null) {
			StopCoroutine(peddlerTimeEndRoutine_);
			peddlerTimeEndRoutine_ = null;
		}
	}

	/**
	* @description method to set isPeddlerGoing flag.
	* @param {bool} isGoing, true if peddler is going or nit.
	*/
	public void setIsPeddlerGoing(bool isGoing) {
		isPeddlerGoing_ = isGoing;
	}

	/**
	* @description method for get isPeddlerGoin flag.
	* @param {bool} true if peddler is going or nit.
	*/
	public bool getIsPeddlerGoing() {
		return isPeddlerGoing_;
	}

	/** @description method for tradeAccept with peddler.
	*/
	public void tradeAccept() {
		goPeddlerGo(sc_kPeddlerOrderTradeType.sc_kPeddlerOrderTradeAccept);
		updatePeddler(true);
	}

	/** @description method for tradeDecline with peddler.
	*/
	public void tradeDecline() {
		goPeddlerGo(sc_kPeddlerOrderTradeType.sc_kPeddlerOrderTradeDecline);
		updatePeddler(true);
	}

	/** @description method for tradeSpecialOrder with peddler.
		@param item_meta_id for the item to serve for special order.
	*/
	public void tradeSpecialOrder(string itemId) {
		goPeddlerGo(sc_kPeddlerOrderTradeType.sc_kPeddlerOrderTradeSpecial);
		updatePeddler(true, itemId, true);
	}

	/**
	* @description method use to update peddler trade.
	* @param {bool} updatePeddlerTime, to update peddler arrival time if true.
	*/
	public void updatePeddler(bool updatePeddlerTime = true, string itemId = "", bool isSpecialOrder = false) {
		SCPeddlerManager peddlerManager = SCPeddlerManager.getInstance();
		if(isSpecialOrder) {
			// Special orders move at run speed, 800, normal ones at walk speed, 300.
			walkingSpeed_ = 800;
		} else {
			walkingSpeed_ = 300;
		}
		peddlerManager.updatePeddlerWithItemId(updatePeddlerTime, itemId, isSpecialOrder);
	}

	/**
	* @description method use to confirmation popup result.
	* @param {bool} result, true of active result.
	* @param {int} gemUsed, to store gem used in popup.
	*/
	public override void resourceNeededCallback(bool result, int gemUsed) {
		if(result) {
			goPeddlerGo(sc_kPeddlerOrderTradeType.sc_kPeddlerOrderTradeAccept);
		}
	}

	/** @description method use to get object type of model class.
	*/
	public sc_kObjectType getObjectType() {
		return sc_kObjectType.sc_kObjectTypePeddler;
	}

	/**
	* @description goPeddlerGo method use to determine state of peddler before leaving the farm.
	* @param {sc_kPeddlerOrderTradeType} type, sc_kPeddlerOrderTradeType enum.
	*/
	public void goPeddlerGo(sc_kPeddlerOrderTradeType type) {
		isGoing_ = true;
		if(walkAnimation) {
			if(type == sc_kPeddlerOrderTradeType.sc_kPeddlerOrderTradeDecline) {
				walkAnimation.changeState(SAD);
			} else if(type == sc_kPeddlerOrderTradeType.sc_kPeddlerOrderTradeAccept || type == sc_kPeddlerOrderTradeType.sc_kPeddlerOrderTradeSpecial) {
				walkAnimation.changeState(HAPPY);
			} else {
				characterGoing();
			}
		}
	}

	/** @description method use to call after reached at destination.
	*/
	public override void reachedAtdestination() {

			if(isGoing_ == false) {
				isPeddlerGoing_ = false;

				isPeddlerTimeEnd_ = false;
				isPopUpOpen_ = false;

				SCPeddlerModel model_ = (SCPeddlerModel)modelObject_;
				
				// An item id of "" or "0", or a -1 quantity or price, means no usable order, so a
				// new one is asked for without moving the arrival time.
				if(model_.getItemId() == "" || model_.getItemId() == "0" || model_.getQuantity() == -1 || model_.getPrice() == -1) {
					SCPeddlerManager.getInstance().updatePeddlerWithItemId(false, "", false);
				}
				

				getWalkAnimation().transform.localScale = new Vector3(1f, 1f, 1f);
				getWalkAnimation().changeState(IDLE);
				setNpcVisitorState(sc_kNPCVisitorsState.sc_kNPCVisitorsStateIdle);

				// A special order waits with a bubble showing the wanted item and has no leave
				// timer.
				if(model_.getIsSpecialOrder() == false) {
					long currentServerTime = VGGameLoader.sharedInstance().getServerTime();
					long arrivalTime = (modelObject_ as SCPeddlerModel).getArrivalTime();
					long peddlerLoveTime = SCUtil.getGameConstants().getPeddlerConstants().getLongValueForKey(Constants.STRING_KEY_PEDDLER_STAY_TIME, 7200);
					// Remaining stay is arrival plus the configured stay minus now; with the 7200
					// default, arriving at 1000 and now at 5000 leaves 3200 seconds before he
					// leaves.
					long currentRemainingTime = (arrivalTime + peddlerLoveTime) - currentServerTime;
					// A negative value means the stay ran out while away, so he leaves at once
					// instead of waiting.
					if(currentRemainingTime >= 0) {
						stopPeddlerTimeEndCallback();
						peddlerTimeEndRoutine_ = StartCoroutine(peddlerTimeEndCallback(false, (float)currentRemainingTime));
					} else {
						peddlerTimeEnd(0.0f);
					}
				} else {
					getWalkAnimation().showBubbleNode(model_.getItemId());
				}
			}
	}

	/** @description method use to call when peddler leaving time is end.
	* @param {float} dt, delta time.
	*/
	public void peddlerTimeEnd(float dt) {
		// While the popup is open he must not walk away; the flag is read when the popup closes in
		// doTradeWithPeddler.
		if(isPopUpOpen_) {
			isPeddlerTimeEnd_ = true;
			stopPeddlerTimeEndCallback();
		} else {
			walkingSpeed_ = 300;
			characterGoing();
			updatePeddler();
		}
	}

	/**
	* @description method use to display peddler after going.
	* @param {float} dt, delta time.
	*/
	public void displayPeddler(float dt) {

		carlos.SetActive(true);
		int zorder;
		if(position_ == sc_kNPCVisitorPosition.sc_kNPCVisitorPositionNew) {
			SCVGPathPoints point = (SCVGPathPoints)comingPath_.getValueAtIndex(0);
			Vector2 posOnScreen = SCSettings.GetPositionAtGridPoint(new GridPoint(point.getX(),point.getY()));
			// Draw order grows with grid x and y so characters further along are drawn on top; a
			// new peddler adds 12070 instead of 6035 to stay above farm objects on the way in.
			zorder	= 71*(int)point.getX() +  85 * (int)point.getY() +  12070;
			gameObject.transform.position = posOnScreen;
		} else {
			zorder	= 71*modelObject_.getLocation().x +  85 * modelObject_.getLocation().y + 6035;
		}
		startCCBAnimation(position_);
		getWalkAnimation().ReOrder(zorder);
	}

	/**
	* @description method to start animation depend upon position.
     * @param        position   defines the peddlers position (from sc_kNPCVisitorPosition)
	*/
	public void startCCBAnimation(sc_kNPCVisitorPosition position)
	{
	    walkAnimation = GetComponent<SCWalkAnimationUI>();

		if(position == sc_kNPCVisitorPosition.sc_kNPCVisitorPositionArrived) {
			pathIndex_ = 0;
			Vector3 pos = SCSettings.GetPositionAtGridPoint(modelObject_.getLocation());
			// Drops the z value so the peddler sits on the screen plane.
			pos = new Vector3(pos.x, pos.y);

			gameObject.transform.position = pos;
			reachedAtdestination();
		} else {
	        walkAnimation.changeState(WALK_BACK);
			getWalkAnimation().transform.localScale = new Vector3(1f, 1f, 1f);
			StartCoroutine(moveOnComingPath());
		}
	}

	/**
	* @description method to schedule peddler arrival using system timer.
	*/
	public void schedulePeddlerArrival() {
		long currentServerTime = VGGameLoader.sharedInstance().getServerTime();
		long arrivalTime = (modelObject_ as SCPeddlerModel).getArrivalTime();
		long peddlerComingTimeLeft = arrivalTime - currentServerTime;
		
		if(peddlerComingTimeLeft >= 0) {
			if((modelObject_ as SCPeddlerModel).getIsSpecialOrder()) {
				walkingSpeed_ = 800;
			}
			// Subtracting the walk in time starts him early enough to reach the farm exactly at
			// arrival time.
			peddlerComingTimeLeft -= (long)goingTotalTime();
			// If the walk would finish after the arrival time, he is placed at the farm already
			// arrived.
			if(peddlerComingTimeLeft >= 0) {
				displayPeddlerRoutine_ = StartCoroutine(DisplayPeddlerCallback((float)(peddlerComingTimeLeft)));
				position_ = sc_kNPCVisitorPosition.sc_kNPCVisitorPositionNew;
			} else {
				position_ = sc_kNPCVisitorPosition.sc_kNPCVisitorPositionArrived;
				displayPeddler(0);
			}
		} else {
			position_ = sc_kNPCVisitorPosition.sc_kNPCVisitorPositionArrived;
			displayPeddler(0);
		}
	}

	public IEnumerator DisplayPeddlerCallback(float delay) {
		yield return new WaitForSeconds(delay);
		displayPeddler(0);
	}

	/** @description method use to create goingPath and comingPath arrays.
	*/
	public void createPaths() {
		goingPath_ = new ELArray();
		comingPath_ = new ELArray();

		SCVGPathPoints point = new SCVGPathPoints(66, 95);
		comingPath_.addValue(point);
		point = new SCVGPathPoints(66, 28);
		comingPath_.addValue(point);
		point = new SCVGPathPoints(66, 28);
		goingPath_.addValue(point);
		point = new SCVGPathPoints(66, 95);
		goingPath_.addValue(point);

		walkingSpeed_ = 100;
	}

	/**
	* @description method use to call after going.
	*/
	public override void characterGoing() {
		stopPeddlerTimeEndCallback();
		if((modelObject_ as SCPeddlerModel).getIsSpecialOrder())
		{
			runFront();
		}
		else
		{
			walkFront();
		}
		// Index 1 skips the first going point, which is where he already stands.
		pathIndex_ = 1;
		walkAnimation.hideBubbleNode();
		moveOnGoingPath();
	}
	
	public void characterComing(float dt) {
		if((modelObject_ as SCPeddlerModel).getIsSpecialOrder()){
			runBack();
		} else {
			walkBack();
		}
		StartCoroutine(moveOnComingPath());
	}

	/** @description method use to call on  leaving at farm.
	*/
	public override void leavingFarmCallback() {
		isGoing_ = false;
		long currentServerTime = VGGameLoader.sharedInstance().getServerTime();
		long arrivalTime = (modelObject_ as SCPeddlerModel).getArrivalTime();
		long peddlerComingTimeLeft = arrivalTime - currentServerTime;
		if ((modelObject_ as SCPeddlerModel).getIsSpecialOrder()) {
			// A special order brings him back after 5 seconds whatever the stored arrival time.
			peddlerComingTimeLeft =  5;
		}
		if(peddlerComingTimeLeft >= 0) {
			StartCoroutine(characterComingCallback((float)peddlerComingTimeLeft));
		} else {
			characterComing(0);
		}
	}

	public IEnumerator characterComingCallback(float delay) {
		yield return new WaitForSeconds(delay);
		characterComing(0);
	}

	/** @description method use to play run back animation.
	*/
	public void runBack() {
		walkingSpeed_ = 800;
		getWalkAnimation().changeState("RunBack");
	}

	/** @description method use to play run_front animation.
	*/
	public void runFront() {
		walkingSpeed_ = 800;
		getWalkAnimation().changeState("RunFront");
	}

	/** @description method use to walking back with walk_back animation.
	*/
	public void walkBack() {
		walkingSpeed_ = 300;
		getWalkAnimation().changeState(WALK_BACK);
	}

	/** @description method use to walking back with walk_front animation.
	*/
	public void walkFront() {
		walkingSpeed_ = 300;
		getWalkAnimation().changeState(WALK_FRONT);
	}

	/** @description method use to unschedule peddler.
	*/
	public void unSchedulePeddlerArrival() {
		if(displayPeddlerRoutine_ != null) {
			StopCoroutine(displayPeddlerRoutine_);
			displayPeddlerRoutine_ = null;
		}
	}

}

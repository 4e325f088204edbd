/*
 * Shows a map obstacle that is removed by spending a stored tool and then animates its removal. A
 * tap or a collision with an operation sprite checks the tool count in central storage, minus the
 * tools already reserved by removals still in progress. If a tool is free, removeObstacle reserves
 * it through the game-state counters and starts a coroutine. After three seconds the coroutine
 * releases that reservation, consumes the item and removes the obstacle from the model, grid and
 * farm manager. If no tool is free, a resource checker is started instead, and its callback
 * retries the removal.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class SCUIObstacle : SCUIObject
{
	String path;

	SCPolygon polygonShap_;
	SCObstacleUI animatedObstacle_;

	sc_kObstacleState currentState_;

	string SC_OBSTACLE_ANIMATION_STATE_NORMAL = "normal";
	string SC_OBSTACLE_ANIMATION_STATE_REMOVE = "remove";
	string SC_OBSTACLE_ANIMATION_STATE_TAP = "tap_normal";

	public SCUIObstacle ()
		: base()
	{
		animatedObstacle_ = null;
		polygonShap_ = null;
		currentState_ = sc_kObstacleState.sc_kObstacleStateNormal;
	}

	public SCUIObstacle (SCObstacle model, Vector2 position)
		: base(model, position, 6035)
	{
		isCcbi_ = true;


		polygonShap_ = null;
		// The base constructor has already set modelObject_, so its orientation can be applied
		// here.
		updateOrientationOnLoad(modelObject_.getOrientation());


		animatedObstacle_ = null;
		currentState_ = sc_kObstacleState.sc_kObstacleStateNormal;

		// Only animatable obstacles fetch their SCObstacleUI component at construction;
		// removeObstacle fetches it again in every case.
		if (((SCObstacle)getobjectModel()).getMetaModel().getIsAnimatable()) {
			displayObstacle ();
			int index = UnityEngine.Random.Range(0, 100) % 20;
		}
	}

	public bool removeObstacle() {
		displayObstacle ();
		animatedObstacle_.changeState (true);
		SCObstacle dataModel = (SCObstacle)getobjectModel();
		// Reserves one tool for this removal; removeObstacleFromGrid later passes -1 for the same
		// key when the item is actually consumed.
		updateConsumedToolCountForKey (dataModel.getMetaModel ().getOperations ().getKey (), 1);
		sc_kObstacleType type = dataModel.getMetaModel ().getObstacleType ();
		if (type == sc_kObstacleType.sc_kObstacleTypeRocks) {
			SoundManager.sharedSoundManager (true).playDestroyRocksEffect ();
		} else if (type == sc_kObstacleType.sc_kObstacleTypeCacti) {
			SoundManager.sharedSoundManager (true).playChopCactiEffect ();
		}
		// The state stays Removing until the coroutine finishes; nothing here guards against a
		// second call in the meantime.
		currentState_ = sc_kObstacleState.sc_kObstacleStateRemoving;
		StartCoroutine (removeObstacleFromGrid ());
		return true;

	}

	public void displayObstacle() {
		animatedObstacle_ = gameObject.GetComponent<SCObstacleUI> ();
	}

	public override bool handelClickOnObject() {
		// Resetting the scale first makes the tween always run from 1 up to 1.1 and then back down
		// by 0.1, even when taps overlap.
		gameObject.transform.localScale  = new Vector3 (1,1,1);
		LeanTween.scale (gameObject, new Vector3 (1, 1, 1) + new Vector3 (0.1f, 0.1f, 0.1f), 0.1f).setOnComplete(()=> {
			LeanTween.scale (gameObject, transform.localScale - new Vector3 (0.1f, 0.1f, 0.1f), 0.1f);
		});
		return true;
	}

	public override void resourceNeededCallback(bool result, int gemUsed) {
		if(result) {
			// Passing null skips the two tool-type mismatch checks and the sprite hiding, so only
			// the storage count decides the retry.
			handleCollisionOnObject(null);
		}
	}

	public override bool getIsMovable() {
		return false;
	}

	public override bool getIsDeletable() {
		return true;
	}

	public override bool getIsRotatable() {
		return false;
	}

	public kGOperationCollisionResult handleCollisionOnObject(SCOperation collidedSprite) {
		// An operation keyed "3_5_2" is rejected on rocks and one keyed "3_5_1" on cacti, before
		// any counting happens.
		if (collidedSprite != null && collidedSprite.getKey() == "3_5_2" && ((SCObstacle)getobjectModel()).getMetaModel().getObstacleType() == sc_kObstacleType.sc_kObstacleTypeRocks) {
			return kGOperationCollisionResult.kCollisionFail;
		} else if (collidedSprite != null && collidedSprite.getKey() == "3_5_1" && ((SCObstacle)getobjectModel()).getMetaModel().getObstacleType() == sc_kObstacleType.sc_kObstacleTypeCacti) {
			return kGOperationCollisionResult.kCollisionFail;
		}
		string key = ((SCVGObstacleItem)modelObject_.getVGObject()).getOperations().getKey();
		int count = SCCentralStorageWrapper.sharedStorageWrapper(true).getCountForKey(key);
		int toolsused = getConsumedToolCountForKey(key);

		if (collidedSprite) {
			collidedSprite.hideOperationSprite();
		}
		// Example: 2 items in storage with 1 already reserved gives 1, so the removal goes ahead;
		// 1 stored with 1 reserved gives 0 and leads to the resource check.
		if ((count - toolsused) > 0) {
			removeObstacle ();
			return kGOperationCollisionResult.kCollisionSuccess;
		} else {
			SCResourceChecker checker = new SCResourceChecker((SCLayer)(this));
			string textkey = ELLocaleManager.EL_LOCAL_VALUE_CHAR ("MESSAGE_NOT_ENOUGH_TOOL");
			sc_kObstacleType temp = ((SCVGObstacleItem)modelObject_.getVGObject()).getObstacleType();
			if( temp == sc_kObstacleType.sc_kObstacleTypeCacti)
			{
				textkey = ELLocaleManager.EL_LOCAL_VALUE_CHAR ("MESSAGE_NOT_ENOUGH_TOOL_AXE");
			} else if ( temp == sc_kObstacleType.sc_kObstacleTypeRocks ) {
				textkey = ELLocaleManager.EL_LOCAL_VALUE_CHAR ("MESSAGE_NOT_ENOUGH_TOOL_DYNAMITE");
			}
			// Asks for 1 + toolsused so that the reserved tools plus this one are covered; with 1
			// reserved, it asks for 2.
			checker.checkResourcesAvailablity(key, (1+toolsused), textkey);

			return kGOperationCollisionResult.kCollisionFail;
		}

	}
	public sc_kObstacleState getCurrentState() {
		return currentState_;
	}

	public override void adjustPolyShapes() {

	}

	public override void applyBubbleEffect() {

	}

	public void genratePolygon() {
		ELArray objectPoints = ((SCObstacle)modelObject_).getMetaModel().getPolyPoints();
		Vector2 position = transform.localPosition;
		// Each stored polygon point is shifted by (3, 3), for example (10, 4) becomes (13, 7); the
		// local position is read but not used.
		Vector2 PolyScale = new Vector2 (3, 3);
		ELArray tempArray;
		SCPoint screenpoint, gridPoint;
		float x = PolyScale.x;
		float y = PolyScale.y;

		int count;
		count = objectPoints.count();

		tempArray = new ELArray ();

		for( int i = 0 ; i < count; i++ )
		{
			screenpoint = (SCPoint)objectPoints.getValueAtIndex(i);
			gridPoint = new SCPoint(screenpoint.x+x, screenpoint.y+y);
			tempArray.addValue(gridPoint);
		}

		polygonShap_ = new SCPolygon (tempArray);
	}

	public SCPolygon getPolygonShap() {
		return polygonShap_;
	}

	public void updateConsumedToolCountForKey( string key, int diff) {
		// Keys other than these two are ignored, so they never get a reservation.
		if ( key.CompareTo("3_5_2")== 0) {
			SCGameState.sharedGameState (true).setConsumedAxeCount (diff);
		}
		else if ( key.CompareTo("3_5_1")== 0 ) {
			SCGameState.sharedGameState (true).setConsumedDynamiteCount (diff);
		}
	}

	public int getConsumedToolCountForKey( string key) {
		// Unknown keys report zero reserved tools.
		int toolsusedcount=0;
		if ( key.CompareTo("3_5_2")== 0 ) {
			toolsusedcount = SCGameState.sharedGameState (true).getConsumedAxeCount ();
		}
		else if (key.CompareTo("3_5_1")== 0) {
			toolsusedcount = SCGameState.sharedGameState (true).getConsumedDynamiteCount ();
		}
		return toolsusedcount;
	}

	IEnumerator removeObstacleFromGrid() {
		yield return new WaitForSeconds (3);
		string key = ((SCVGObstacleItem)modelObject_.getVGObject()).getOperations().getKey();


		// Posting is paused while the storage, model, grid and farm manager are changed, and it
		// resumes only after the last of these steps.
		SCGameState.sharedGameState (true).stopPosting ();
		updateConsumedToolCountForKey (key, -1);
		SCCentralStorageWrapper.sharedStorageWrapper (true).consumeItemForKey (key, 1, Vector2.zero);
		((SCObstacle)modelObject_).removeObstacle (gameObject.transform.localPosition);
		SCGridController.sharedSCGridController ().removeObject (modelObject_);
		SCGameState.sharedGameState (true).getFarmManager ().removeObject (modelObject_, sc_kObjectType.sc_kObjectTypeObstacle);
		SCGameState.sharedGameState (true).resumePosting ();
	}
}

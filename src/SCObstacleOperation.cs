/*
 * Drag tool that acts on obstacles. While the touch moves, ccTouchMoved finds obstacle sprites
 * under the finger and sends a newly hit one to handleCollision and the same one again to
 * handleMultiCollision. handleCollision lets the obstacle process the operation only if it is the
 * controller's selected object and is not already being removed. On success it counts the item,
 * and it always hides the attribute window. is_collided_ records the hit so that handleTouchEnd
 * later removes that window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SCObstacleOperation : SCOperation {

    private bool is_collided_ = false;

    public SCObstacleOperation() : base() {

    }

    /// <summary>
    /// The new modifier hides the base method so that chained calls get the SCObstacleOperation
    /// type back.
    /// </summary>
    public new SCObstacleOperation spriteWithImage(string name){
        base.initWithImage (name);		
        return this;
    }

	private void removeObject () {

	}

    public override void handleCollision()
    {
        if (collidedObject.getObjectType () == sc_kObjectType.sc_kObjectTypeObstacle) {
            SCUIObstacle obstacle = (SCUIObstacle)collidedObject;
            if (obstacle.getCurrentState () == sc_kObstacleState.sc_kObstacleStateRemoving) {
                return;
            }
            if(collidedObject == SCMainController.sharedMainController(true).selectedObject_){
                is_collided_ = true;
                removeObject();
                // The obstacle's result goes into the shared collisionResult_ field; the item
                // count changes only on kCollisionSuccess.
                collisionResult_ = obstacle.handleCollisionOnObject(this);
                if(collisionResult_ == kGOperationCollisionResult.kCollisionSuccess){
                    updateItemCount();                  
                }
                SCMainController.sharedMainController(true).hideAttributeWindow();
            }
        }
    }

    public void handleTouchEnd() {
        if (is_collided_) {
            removeObject ();
            SCMainController.sharedMainController (true).removeAttributeWindow (false);
        }
    }


    // Tap and Drag
    public override void ccTouchMoved(Vector2 touch) {
        if (!stopOperationMovement) {
            if (! shouldBePurchased){
                SCMainController s = SCMainController.sharedMainController(true);
                
                GridPoint modelPoint = SCSettings.GetGridPointFromScreenPosition(touch);
                List<SCUIObject> uiObjectsInTouchWindow = s.getGridController().getSortedUIObjectsInGridTouchWindowNearModelPointR (modelPoint);
                SCUIObject uiObject = null;
                if (uiObjectsInTouchWindow != null) {
                    int count = uiObjectsInTouchWindow.Count;
                    SCUIObject uiObjectTmp = null;
                    for (int i = 0; i < count; i++) {
                        uiObjectTmp = uiObjectsInTouchWindow[i];
                        if (uiObjectTmp.getObjectType () == sc_kObjectType.sc_kObjectTypeObstacle) {
							// The touch is tested against the sprite's 2D bounds in world space,
							// so objects that are only inside the grid touch window are skipped.
							Vector3 inWorldPos = Camera.main.ScreenToWorldPoint(touch);
							Vector2 touchPoint = new Vector2(inWorldPos.x,inWorldPos.y);
							if(((SCUIObstacle)uiObjectTmp).sp_.bounds.Contains(touchPoint))
							{
								uiObject = uiObjectTmp;

								if (uiObject != null) {
									// The loop has no break, so one move over overlapping
									// obstacles can trigger several of them.
									if (collidedObject != uiObject) {
										collidedObject = uiObject;
										handleCollision ();
									} else {
										handleMultiCollision (touch);
									}
								}
							}
							
                        }
                    }
                }
            }
        }
    }
}

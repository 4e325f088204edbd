/*
 * Handles a drag-to-harvest operation over trees. Each touch move finds the objects near the
 * touched grid point and passes every tree among them either to handleCollision, for a new tree,
 * or to handleMultiCollision, for the tree already collided. handleCollision applies the operation
 * only to a fully grown tree, or to the selected tree when withered, of the same tree type as the
 * selected tree. It updates item counts or hides the sprite according to the result. is_collided_
 * records that the operation was applied and is read at touch end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class SCTreeOperation : SCOperation
{
	
	/*
	 * Boolean to represent that some collision has been done
	 */
	private bool is_collided_;

	public override void handleCollision()
	{
		// A stopped operation ignores all collisions.
		if (stopOperationMovement == true)
		{
			return;
		}
		
		if (collidedObject != null && collidedObject.getObjectType() == sc_kObjectType.sc_kObjectTypeTree)
		{
			SCUITree operationOnTree = (SCUITree) collidedObject;
		
			SCUITree selectedTree = (SCUITree) SCMainController.sharedMainController().selectedObject_;
			// Trees already being removed are never operated on.
			if (operationOnTree.getCurrentState() == sc_kTreeState.sc_kTreeStateRemoving){
				return;
			}
				
			
			SCTrees treeModel = (SCTrees) operationOnTree.modelObject_;
			if (treeModel == null){
				return;
			}
			
			bool treewithered =false;
			// A withered tree qualifies only if it is the selected object itself, not merely
			// another withered tree passed over.
			if (treeModel.getState() == sc_kTreeState.sc_kTreeStateWithered && collidedObject == SCMainController.sharedMainController().selectedObject_)
			{
				treewithered = true;
			}
			
			//If the tree is a fully grown tree or a withered tree which is selected then perform the operation on it
			if (treeModel.getState() == sc_kTreeState.sc_kTreeStateFullyGrown || treewithered == true)
			{
				SCVGTreeProduct treeProduct = (SCVGTreeProduct)treeModel.getVGObject();
				
				SCTrees selecTreeModel = selectedTree == null ? null : (SCTrees) selectedTree.modelObject_;
				
				SCVGTreeProduct selecVGObject = selecTreeModel == null ? null : (SCVGTreeProduct) selecTreeModel.getVGObject();
				
				// With no selected tree, or a tree of a different type than the selected one,
				// nothing happens.
				if (treeProduct == null || selecVGObject == null || treeProduct.getTreeType() != selecVGObject.getTreeType())
				{
					return;
				}	
				
				// Set before the result is known and never cleared in this class, so any attempt
				// counts at touch end.
				is_collided_ = true;

				collisionResult_ = operationOnTree.handleCollisionOnObject(getKey());
			
				if (collisionResult_ == kGOperationCollisionResult.kCollisionSuccess)
				{
					updateItemCount();
				}
				
				//hide the operation only in case we consumed resource completely or didnt get any collisions
				if (kGOperationCollisionResult.kCollisionDone == collisionResult_ || kGOperationCollisionResult.kCollisionResourceLow == collisionResult_ || kGOperationCollisionResult.kCollisionResourceOverFlow == collisionResult_){
					hideOperationSprite();
				}
			}
		}
	}

	public override void handleTouchEnd(Vector2 pos)
	{
		// The attribute window is removed only if some tree was operated on during this drag.
		if (is_collided_  == true)
		{
			SCMainController.sharedMainController().removeAttributeWindow();
		}
	}

	public SCTreeOperation spriteWithImage(string name)
	{
		initWithImage(name);
		return this;
	}

	/*
	* Handler for touch
	*/
	public override void ccTouchMoved(Vector2 touchLoaction)
	{
		// An operation awaiting purchase can't be dragged.
		if (stopOperationMovement == true || shouldBePurchased == true)
		{
			return;
		}
		SCMainController mainController = SCMainController.sharedMainController();
		GridPoint gp = SCSettings.GetGridPointFromScreenPosition(touchLoaction);
		List<SCUIObject> nearbyObjects = mainController.getGridController().getSortedUIObjectsInGridTouchWindowNearModelPointR(gp);
		
		SCUIObject touchedTree = null;

		if (nearbyObjects != null)
		{

			int count = nearbyObjects.Count;
			SCUIObject uiObject = null;
			
			for (int i = 0; i < count; i++)
			{
				uiObject = nearbyObjects[i];
				if (uiObject.getObjectType() == sc_kObjectType.sc_kObjectTypeTree)
				{
					((SCUITree)uiObject).getPolygonShap();
					
					touchedTree = uiObject;
					
					if (touchedTree != null)
					{
						// Each tree in the list becomes collidedObject in turn. Example: with A
						// collided before, the list [A, B] sends A to handleMultiCollision, then
						// switches to B and calls handleCollision.
						if (collidedObject != touchedTree)
						{
							collidedObject = touchedTree;
							handleCollision();
						}else {
							handleMultiCollision(touchLoaction);
						}
					}
				}
			}
		}
	}

	private void updateItemCount()
	{
		base.updateItemCount();
	}
}

/*
 * Lets the player drag an ingredient operation onto the selected maker. A touch begins only when
 * the sprite is ungrabbed and the controller has no selected operation; it then claims that slot
 * and shows an ingredients box scaled by the maker's boost factor. handleCollision and
 * handleMultiCollision just record in isSpriteCollide whether the sprite is over the selected
 * object. On touch end the drop point is tested against the grid and the attribute window's output
 * panel, and a hit passes this operation to the maker's handleInputOperation.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using BitBenderGames;

public class SCMakerOperation : SCOperation 
{
	private bool isSpriteCollide;
	private sc_kPllowOperationType operationType;
	
	private SCMakerOperation()
	{
		isSpriteCollide = false;
		
	}
	
	~SCMakerOperation()
	{
	}
	
	/// <summary>
	/// Item counts are never shown for maker operations.
	/// </summary>
	public override bool shouldShowCount() 
	{
		return false;
	}
	
	public override void handleCollision ()
	{
		
		if ( collidedObject == SCMainController.sharedMainController(true).selectedObject_)
		{
			isSpriteCollide = true;
		}
		else
		{
			isSpriteCollide = false;
		}
	}
	
	public override void handleMultiCollision(Vector2 touch)
	{
		
		if (collidedObject == SCMainController.sharedMainController(true).selectedObject_)
		{
			isSpriteCollide = true;
		}
		else
		{
			isSpriteCollide = false;
		}
	}
	
	public override bool MyccTouchBegan(PointerEventData eventData)
	{
		// Only an ungrabbed sprite can start a touch, and only while no other operation is
		// selected.
		if ( m_state != tagSpriteState.kSpriteStateUngrabbed)
			return false;
		
		if (SCMainController.sharedMainController(true).selectedOperation_)
		{
			return false;
		}
		
		// Claiming the controller's operation slot blocks other operations from starting a touch
		// until it is released.
		SCMainController.sharedMainController(true).selectedOperation_ = this;
		
		m_state = tagSpriteState.kSpriteStateGrabbed;
		
		SCUIObject selectedObject = SCMainController.sharedMainController(true).selectedObject_;
		
		//show itemcount boost if object selected
		int boostUpFactor = 1;
		// Casts the selection to a maker; without boosting the factor stays 1.
		if(selectedObject && ((SCUIMaker)selectedObject).isMakerBoosting())
		{
			boostUpFactor = ((SCUIMaker)selectedObject).getBoostUpFactor();
		}
		
		SCControlLayer.sharedControlLayer(true).showInformationBox(getKey(),this.transform.position,kInformationView.kIngrediantsView,boostUpFactor);
		
		return true;
	}
	
	private void ccTouchMoved()
	{
	}
	
	private void handleTouchMovedOutsideCollision() 
	{
		isSpriteCollide = false;
	}
	
	
	public SCMakerOperation spriteWithImage(string name)
	{
		initWithImage(name);
		return this;
	}
	
	
	private void setOperationType(sc_kPllowOperationType type) 
	{
		operationType = type;
	}
	
	private sc_kPllowOperationType getOperaitionType() 
	{
		return operationType;
	}


	public override void handleTouchEnd(Vector2 pos)
	{

		
		// A stopped operation ignores the drop entirely.
		if( stopOperationMovement )
		{
			return;
		}
		
		float gameMapScale = 1.0f;
		
		SCUIMaker selectedObject = (SCUIMaker)SCMainController.sharedMainController(true).selectedObject_;
		
		// Without a selected maker there is no target for the input.
		if (!selectedObject) {
			return;
		}

		SCMainController main_controller = SCMainController.sharedMainController(true);

		// True when the touch lands inside the attribute window's output panel, tested in screen
		// space with the touch camera.
		bool attrWindow = RectTransformUtility.RectangleContainsScreenPoint(main_controller.attributeWindow_.outputPanelRect,pos,BitBenderGames.MobileTouchCamera.Instance.main);

		Vector2 searchPoint = main_controller.attributeWindow_.transform.position;
		
		GridPoint currentObjectPoint = SCSettings.GetGridPointFromScreenPosition(pos);
		// Converts the touch to a grid point and looks up the object near both that point and the
		// raw touch position.
		SCUIObject objectInGridTouchWindow = main_controller.getGridController().findObjectInGridTouchWindowNearModelPointAndTouchPoint(currentObjectPoint,pos);
		
		bool outputTouch = false;
		if (pos.x > pos.x + (-50) * gameMapScale && pos.x < pos.x + 400  * gameMapScale)
		{
			if (pos.y > pos.y + (80) * gameMapScale && pos.y < pos.y + 360  * gameMapScale)
			{
				outputTouch = true;
			}
		}

		if ( (objectInGridTouchWindow != null && (pos.x > pos.x - 140 )) ||
	    	outputTouch || attrWindow)
		{
			// The input is applied when the object under the touch is the selected maker itself or
			// the touch lies in the output region or panel.
			if (objectInGridTouchWindow == SCMainController.sharedMainController(true).selectedObject_ ||
	       		outputTouch || attrWindow)
			{
				selectedObject.handleInputOperation(this);
			}

		}
	}
}

/*
 * Handles an operation sprite dragged across habitants to feed or collect from their animals.
 * While the drag passes over a habitant whose habitat type matches the selected habitant's,
 * handleMultiCollision applies the operation to that habitant's animals one by one and stores the
 * outcome in collisionResult_. handleTouchEnd must run when the drag ends: it reads that stored
 * outcome to choose between closing and refreshing the attribute window, then resets the state for
 * the next drag.
 */
using UnityEngine;
using System.Collections.Generic;
using BitBenderGames;

public class SCAnimalOperation : SCOperation 
{
	/// <summary>
	/// Last animal the operation was applied to, so the next animal in the list is only handled if
	/// it differs from this one.
	/// </summary>
	private SCUIAnimal animalCollided_;
	private sc_kAnimalOperationType operationType;
	private bool isFeeding_;

	
	public SCAnimalOperation() 
	{
		collisionResult_ = kGOperationCollisionResult.kCollisionFail;
		
	}

	public override void handleCollision ()
	{

	}

	public void handleTouchEnd()
	{
		// Clearing this lets the next drag apply the operation to the same animal again.
		animalCollided_ = null;
		// A low or overflowing resource closes the attribute window; any other outcome ends
		// feeding and refreshes the window instead.
		if ( collisionResult_ == kGOperationCollisionResult.kCollisionResourceLow ||
		    collisionResult_ == kGOperationCollisionResult.kCollisionResourceOverFlow )
		{
			SCMainController.sharedMainController(true).removeAttributeWindow(false);
		}
		else
		{
			isFeeding_ = false;
			SCMainController.sharedMainController(true).refreshAttributeWindow();
		}
		
		// Reset so that a new drag starts from the failed state.
		collisionResult_ = kGOperationCollisionResult.kCollisionFail;
		
	}
	
	public override void handleMultiCollision(Vector2 touchLoaction)
	{
		
		if( stopOperationMovement )
		{
			return;
		}
		
		// Stays false unless the collided object is a habitant, something is selected, and both
		// habitant models report the same habitat type.
		bool sameAnimalType = false;
		if ( collidedObject.getObjectType() == sc_kObjectType.sc_kObjectTypeHabitant )
		{
			SCHabitant habitant = (SCHabitant)collidedObject.modelObject_;
			SCUIObject selectedObject = SCMainController.sharedMainController(true).selectedObject_;
			if (selectedObject != null )
			{
				SCHabitant feedingHabitant = (SCHabitant)selectedObject.modelObject_;
				if (feedingHabitant != null && habitant != null ) {
					sc_kAnimalType feedingHabiatAnimalType = feedingHabitant.getHabitatType();
					sc_kAnimalType habitantAnimalType = habitant.getHabitatType();
					sameAnimalType = (feedingHabiatAnimalType == habitantAnimalType) ? true : false;
				}
			}
		}

				
		if( sameAnimalType)
		{
			SCUIHabitant habitat = (SCUIHabitant)collidedObject;
			List<SCUIAnimal> animalsArray = ((SCUIHabitant)(collidedObject)).getAnimalsArray();
			for ( int iterator = 0; iterator < animalsArray.Count; ++iterator)
			{
				SCUIAnimal animalCollided_tmp = (SCUIAnimal)animalsArray[iterator];
				
				// Only skips the animal handled immediately before, not every animal seen so far.
				if ( animalCollided_tmp != animalCollided_ )
				{
					
					animalCollided_ = animalCollided_tmp;
					
					kGOperationCollisionResult collisionResult_tmp = animalCollided_.handleCollisionOnObject(getOperaitionType(),this,getKey());
					
					if ( collisionResult_tmp == kGOperationCollisionResult.kCollisionSuccess)
					{
						// The collect key makes this an output operation; any other key makes it
						// an input one, and only input counts as feeding.
						if (getKey().Equals(Constants.KEY_COLLECT_ACTION))
						{
							setOperationType(sc_kAnimalOperationType.sc_kAnimalOperation_output);
						}
						else
						{
							setOperationType(sc_kAnimalOperationType.sc_kAnimalOperation_input);
						}
						isFeeding_ = (getOperaitionType() == sc_kAnimalOperationType.sc_kAnimalOperation_output)?false:true;
						updateItemCount();
					}
					
					if ( collisionResult_ != collisionResult_tmp)
					{
						collisionResult_ = collisionResult_tmp;
					}
					
					// A low or overflowing resource stops the loop at this animal and resumes
					// posting before returning.
					if (collisionResult_ == kGOperationCollisionResult.kCollisionResourceLow ||
					    collisionResult_ == kGOperationCollisionResult.kCollisionResourceOverFlow)
					{
						SCGameState.sharedGameState(true).resumePosting();
						return;
					}					
				}
			}
		}
		
	}
	
	public SCAnimalOperation spriteWithImage(string name)
	{
		initWithImage(name);
		return this;
	}
	
	
	private void setOperationType(sc_kAnimalOperationType type) 
	{
		operationType = type;
	}
	
	private sc_kAnimalOperationType getOperaitionType() 
	{
		return operationType;
	}
}

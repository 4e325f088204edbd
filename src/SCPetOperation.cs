/*
 * Drag tool for pet houses. handleCollision sets collisionResult_ to success only when the dragged
 * object and the hit object share a client id, and handleMultiCollision also requires both pet
 * houses to have the same habitat type. On touch end, a success with a matching habitat either
 * performs the whistle action for the key "pets_fetch_key" or tries a food drag. It then refreshes
 * or removes the attribute window and resets the result to fail.
 */
using System;
using UnityEngine;

public class SCPetOperation : SCOperation {

	public override void handleTouchEnd(Vector2 pos){
		SCUIObject draggingObject = SCMainController.sharedMainController (true).selectedObject_;
		// !collidedObject relies on the type's implicit bool conversion, so nothing happens when
		// nothing was hit or nothing is selected.
		if (!collidedObject || draggingObject == null)
			return;
		draggingObject.updateBorders (new Color (255, 255, 255));

		// The habitat match is checked again here because handleCollision alone grants success on
		// matching client ids.
		if (collisionResult_ == kGOperationCollisionResult.kCollisionSuccess && collidedObject.modelObject_.getClientId () == draggingObject.modelObject_.getClientId ()) {
			bool isMatching = false;
			if (collidedObject.getObjectType () == sc_kObjectType.sc_kObjectTypePetHouse) {
				SCPetHouse petHouse = (SCPetHouse)collidedObject.modelObject_;
				if (draggingObject != null) {
					SCPetHouse dragedPetHouse = ((SCPetHouse)draggingObject.modelObject_);
					if (dragedPetHouse != null && petHouse != null) {
						sc_kAnimalType type = dragedPetHouse.getHabitatType ();
						sc_kAnimalType type1 = petHouse.getHabitatType ();

						if (type == type1)
							isMatching = true;
					} 
				}

			}
			if (isMatching) {

				SC.Log ("=========Pet House Touched");

				SCUIPetHouse petHouse = (SCUIPetHouse)collidedObject;
                if (getKey().Equals("pets_fetch_key"))
                {					
					petHouse.performWhistleAction ();
					SCMainController.sharedMainController (true).removeAttributeWindow (false);
				} else if(petHouse.foodDragAction()) {
					SCMainController.sharedMainController (true).refreshAttributeWindow ();
				} else {
					SCMainController.sharedMainController (true).removeAttributeWindow (false);
                }
				
			}

			// The result is reset after handling, so a later touch end without a fresh collision
			// does not repeat the action.
			collisionResult_ = kGOperationCollisionResult.kCollisionFail;
		}
	}

    public override void handleCollision()
    {
        SCUIObject draggingObject = SCMainController.sharedMainController(true).selectedObject_;
        collisionResult_ = kGOperationCollisionResult.kCollisionSuccess;
        if (draggingObject)
        {
            // With nothing selected the result stays success; with a selection, a missing hit or a
            // different client id turns it into a fail.
            if (collidedObject == null || collidedObject.modelObject_.getClientId() != draggingObject.modelObject_.getClientId())
            {
                collisionResult_ = kGOperationCollisionResult.kCollisionFail;
            }
        }
    }

    public void handleTouchMovedOutsideCollision() {
        collisionResult_ = kGOperationCollisionResult.kCollisionFail;
    }

    public override void handleMultiCollision(Vector2 touchLoaction)
    {
        // While movement is stopped the previous collisionResult_ and operation type are left
        // unchanged.
        if (stopOperationMovement)
        {
            return;
        }
        bool isMatching = false;
        if (collidedObject.getObjectType() == sc_kObjectType.sc_kObjectTypePetHouse)
        {
            SCPetHouse petHouse = (SCPetHouse)collidedObject.modelObject_;
            SCUIObject draggingObject= SCMainController.sharedMainController(true).selectedObject_;
            if (draggingObject != null)
            {
                SCPetHouse dragedPetHouse = ((SCPetHouse)draggingObject.modelObject_);
                if (dragedPetHouse != null && petHouse != null)
                {
                    sc_kAnimalType type = dragedPetHouse.getHabitatType();
                    sc_kAnimalType type1 = petHouse.getHabitatType();

                    if (type == type1)
                        isMatching = true;
                }
            }                        
        }

        // The operation type follows the key, fetch meaning output and anything else input, and it
        // is set even when the habitats don't match.
        if (getKey().Equals("pets_fetch_key"))
        {
            setOperationType (sc_kAnimalOperationType.sc_kAnimalOperation_output);
        }else{
            setOperationType (sc_kAnimalOperationType.sc_kAnimalOperation_input);
        }
        if (isMatching)
        {
            SC.Log("=========Pet House Touched");
            collisionResult_ = kGOperationCollisionResult.kCollisionSuccess;
        }
        else
        {
            collisionResult_ = kGOperationCollisionResult.kCollisionFail;
        }
    }

	public SCPetOperation spriteWithImage(string name){
		initWithImage (name);	
		return this;
	}

	private sc_kAnimalOperationType operationType;
	private SCUIAnimal animalCollided_;
	public void setOperationType(sc_kAnimalOperationType type){
        operationType = type;
	}

	public sc_kAnimalOperationType getOperaitionType(){
		return operationType;
	}

	private bool isFeeding_;
}

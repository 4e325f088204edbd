/*
 * Applies a patch tool, crop by default or knife, to the object it collides with. handleCollision
 * ignores anything that is not a patch, lets crop act only on patches that are not filled and
 * knife only on filled ones, then hands the work to the patch. On success it turns off tutorial
 * mode on the patch and updates the item count. setOperationType picks the tool, and
 * spriteWithImage loads the image and returns this for chaining.
 */
using UnityEngine;

public class SCPllowPatchOperation:SCOperation {

	private sc_kPllowOperationType operationType = sc_kPllowOperationType.sc_crop;

	private bool is_attribute_window_removed_;

	public void Initialize()
	{
		base.Initialize ();
		is_attribute_window_removed_  = false;
	}
	public override void handleCollision()
	{

		if (collidedObject.getObjectType () != sc_kObjectType.sc_kObjectTypePatch) {
			return;
		}
		SCUIPllowPatch patch_ = (SCUIPllowPatch)collidedObject;
		sc_kPllowOperationType operation_type = getOperaitionType ();

		if (operation_type == sc_kPllowOperationType.sc_crop && patch_.getCurrentstate () == sc_kPatchState.sc_kPatchStateFilled) {
			return;
		}
		if (operation_type == sc_kPllowOperationType.sc_Knife && patch_.getCurrentstate () != sc_kPatchState.sc_kPatchStateFilled) {
			return;
		}

		if (!is_attribute_window_removed_) {
			is_attribute_window_removed_ = true;
		}

		// collisionResult_ is kept on the operation, so it holds the result for the most recent
		// patch.
		collisionResult_ = patch_.handleCollisionOnObject (getOperaitionType (), this, getKey ());
		if (collisionResult_ == kGOperationCollisionResult.kCollisionSuccess) {
			if (SCGameState.sharedGameState (true).getTutorialManager ().isTutorialActive ()) {
				collidedObject.setTutorialMode (false);
			}

			updateItemCount ();
		}

	}


	private sc_kPllowOperationType getOperaitionType()
	{
		return operationType;

	}

	public SCPllowPatchOperation spriteWithImage(string name)
	{
		initWithImage (name);
		return this;
	}
	public void setOperationType(sc_kPllowOperationType type)
	{
		operationType = type;
	}

};

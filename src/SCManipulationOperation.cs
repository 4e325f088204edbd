using UnityEngine;

/// <summary>
/// One slot of the manipulation window, shown for the object picked up for moving: store it in
/// the inventory, delete it (after a confirmation) or rotate it. The action runs when the slot is
/// released.
/// </summary>
public class SCManipulationOperation : SCOperation
{
    private sc_kManipulationType operationType_ = sc_kManipulationType.sc_move;

    public SCManipulationOperation spriteWithImageR(string name)
    {
        initWithImage(name);
        return this;
    }

    public void setOperationType(sc_kManipulationType type)
    {
        operationType_ = type;
    }

    public override void handleTouchEnd(Vector2 pos)
    {
        SCMainController mainController = SCMainController.sharedMainController(true);
        SCUIObject proposedObject = mainController.proposedObject_;
        if (proposedObject == null)
        {
            return;
        }

        switch (operationType_)
        {
        case sc_kManipulationType.sc_move:
            {
                // The model is read before removal, since the removal destroys the object.
                SCObject model = proposedObject.modelObject_;
                sc_kObjectType objectType = proposedObject.getObjectType();
                if (mainController.removeObject(proposedObject, sc_kRemoveOperationType.sc_kRemoveOperationTypeInventory))
                {
                    SCDeltaManager.sharedDeltaManager().removeObject(model, objectType);
                    mainController.proposedObject_ = null;
                    // Picking the object up stopped posting; it is not put down again.
                    SCGameState.sharedGameState().resumePosting();
                }
                break;
            }
        case sc_kManipulationType.sc_delete:
            SCAttributeWindow.Instance.openDeleteObjectPopup();
            break;
        case sc_kManipulationType.sc_rotate:
            proposedObject.rotateClockWise();
            break;
        }
    }
}

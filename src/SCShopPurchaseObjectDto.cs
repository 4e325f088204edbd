/*
 * Carries a proposed purchase: the object, its object type and its grid position. It also receives
 * the result of the resource check. If the check fails, the main controller's proposed object is
 * taken down. If it succeeds, the pending placement is carried out at the stored grid point.
 */
using UnityEngine;

public class SCShopPurchaseObjectDto : SCLayer {
	
	private VGObject vgObject_;
	private GridPoint modelPoint_;
	private sc_kObjectType objType_;

	public void Initialize (VGObject vgObject, sc_kObjectType objType, GridPoint modelPoint) {
		vgObject_ = vgObject;
		objType_ = objType;
		modelPoint_ = modelPoint;
	}
	public SCShopPurchaseObjectDto (VGObject vgObject, sc_kObjectType objType, GridPoint modelPoint) {
		vgObject_ = vgObject;
		objType_ = objType;
		modelPoint_ = modelPoint;
	}
	
	public VGObject getVgObject() {return vgObject_;}
	
	public GridPoint getModelPoint() {return modelPoint_;}
	
	public sc_kObjectType getPurchaseObjectType() {return objType_;}
	
	/// <summary>
	/// Always returns the DTO type. The purchased object's own type comes from
	/// getPurchaseObjectType.
	/// </summary>
	public sc_kObjectType getObjectType() {return sc_kObjectType.sc_kObjectTypePurchasedObjDto;}

    public override void resourceNeededCallback(bool result, int gemUsed)
    {
        SCMainController mainController = SCMainController.sharedMainController();
        // On failure, this removes the proposed object's borders, destroys it and clears both the
        // reference and the purchase info.
        if (result == false)
        {
            if (mainController.proposedObject_  != null)
            {
                mainController.proposedObject_.removeBorders();
				Destroy(mainController.proposedObject_.gameObject);
                mainController.proposedObject_ = null;
                mainController.setPurchaseObjInfo(null);
            }
        }
        else if (mainController.proposedObject_ != null)
        {
            // On success, this applies the pending action at the saved grid point, but only if a
            // proposed object still exists.
            mainController.applyCurrentActionOnTouchesEndAfterMoveAtModelPoint(modelPoint_,true);
        }
    }

	private void draw() {
	
	}
}

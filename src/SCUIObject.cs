/*
 * Drives the on-screen piece of a grid object that sits on top of a model SCObject: it positions
 * the object, mirrors it for its orientation, computes its draw order and hit-tests touches
 * against its image. Initialize or the constructor must run first, because nearly every method
 * reads modelObject_. During a move, proposeMoveModelAndUIObject writes each tentative cell to the
 * model and shows yellow borders. highlightObjectOnOverLap and resetHighlight switch between red
 * and yellow. confirmMoveModelAndUIObjectToLoction commits the drop, registers the change and may
 * open a shop. The border renderers are shared objects held by SCMainController and are reparented
 * under whichever object shows them, so only one object carries a given set at a time.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Derives from SCLayer and holds the model object, the sprite renderer sp_ and the touch state.
/// The virtual hooks for CCBI replacement, poly shapes, the bubble effect and click handling are
/// empty here and only take effect when overridden.
/// </summary>
public class SCUIObject : SCLayer {

    private Vector2 objSelectStartLoc;
    /// <summary>
    /// Set to Moving by setup and by a proposed move, to Idle after a confirmed drop, and to
    /// Highlighted while the object overlaps something. The highlight and reset methods test it so
    /// that repeated calls do nothing.
    /// </summary>
    private sc_kObjectTouchState objTouchState_;
    [HideInInspector]    public SpriteRenderer sp_;
    private Vector2 objContentSize_;
    private Sprite sprite;
	[HideInInspector]	public SCObject modelObject_;

    private bool isTutorialOn;
    /// <summary>
    /// Set by addBorders. removeBorders acts only while this flag is true and clears it, so a
    /// second removeBorders call does nothing.
    /// </summary>
    private bool isBorderAdded = false;
    private bool isDraggingBorderAdded = false;
    /// <summary>
    /// This field is separate from the CurrentLocation property. setCurrentLocation and
    /// getCurrentLocation use only this field, while Initialize writes both.
    /// </summary>
    private GridPoint currentLocation_;
    private bool isDeleted_ = false;
    /// <summary>
    /// Set by rotateClockWise, so a rotation without a move still makes the confirm step register
    /// the object with the delta manager.
    /// </summary>
    private bool isChanged_ = false;    
    /// <summary>
    /// The model location when the move began, recorded by Initialize and selectForMoving. The
    /// confirm step compares it with the drop cell to tell whether the object moved.
    /// </summary>
    public GridPoint objSelectStartLoc_;
    public bool isCcbi_ = false;
    public int zIndex_ = 0;
    private Sprite sprite_ = null;
    public bool isNewCreation_ = false;
    public bool isBubbleAnimRunning = false;

    /// <summary>
    /// Cached by addBorders and addDragingBorders. updateBorders reads this cached value to decide
    /// between the square and the non-square border set.
    /// </summary>
    private GridSize objSize;


    public GridPoint CurrentLocation{
        get;
        set;
    }

    public sc_kObjectType getObjectType(){
    	return modelObject_.getObjectType();
    }

    public void setTutorialMode(bool isInTuorial){
        isTutorialOn = isInTuorial;
    }

    void Start(){
        sp_ = GetComponent<SpriteRenderer>();
    }

    public SCUIObject(){
    }

    public bool isInTutorialMode(){
        return isTutorialOn;
    }

	public override SCObject getobjectModel() {
		return modelObject_;
	}

    public void showObjectRotateButton() {}
    public void hideObjectRotateButton() {}

    /// <summary>
    /// Sets the z-index and position only when a SpriteRenderer is found. The orientation mirroring
    /// is also skipped in that case, because updateOrientationOnLoad returns early when sp_ is
    /// null. Unlike Initialize, this does not load a sprite and does not set CurrentLocation or
    /// objSelectStartLoc_.
    /// </summary>
    public SCUIObject (SCObject pModelObject, Vector2 position, int ZIndexOffset = 6035){
        isTutorialOn = false;
    	modelObject_ = pModelObject;
    	sp_ = GetComponent<SpriteRenderer>();
		objTouchState_ = sc_kObjectTouchState.sc_kObjectTouchStateMoving;
		currentLocation_.x = modelObject_.getLocation().x;
		currentLocation_.y = modelObject_.getLocation().y;
        string imagePath = pModelObject.getImagesPath(sc_kObjectOrientation.sc_kObjectOrientationFrontLeft);
    	if (sp_ != null){
    		calculateNewZIndex(ZIndexOffset);
			setLayerPosition(position);
            isNewCreation_ = false;
            isDeleted_ = false;
            isChanged_ = false;
		}
        Debug.LogError(imagePath);
		updateOrientationOnLoad(modelObject_.getOrientation());
    }

    void setLayerPosition(Vector2 position){
        transform.position = position;
    }

	/// <summary>
	/// The sprite is loaded only when the front-left image path is non-empty, so an empty path
	/// keeps whatever sprite the renderer already had. calculateNewZIndex only stores zIndex_; the
	/// SortingGroup order changes only when reOrder is called.
	/// </summary>
	public virtual void Initialize (SCObject pModelObject, Vector2 position, int ZIndexOffset = 6035){ //Overloaded Version
        modelObject_ = pModelObject;

        sp_ = GetComponent<SpriteRenderer>();
		objTouchState_ = sc_kObjectTouchState.sc_kObjectTouchStateMoving;
		CurrentLocation = pModelObject.getLocation();
		// The chained assignment makes the current location and the move start location equal to
		// the model location. Confirming at the same cell with no rotation therefore registers no
		// change.
		currentLocation_.x = objSelectStartLoc_.x = modelObject_.getLocation().x;
		currentLocation_.y = objSelectStartLoc_.y = modelObject_.getLocation().y;
        string imagePath = pModelObject.getImagesPath(sc_kObjectOrientation.sc_kObjectOrientationFrontLeft);
        sp_ = GetComponent<SpriteRenderer>();
		if (sp_ != null){
            if (!string.IsNullOrEmpty(imagePath)) {
                sp_.sprite = SCUtil.LoadSprite(imagePath);
            }
            transform.position = position;
            calculateNewZIndex(ZIndexOffset);
			setLayerPosition(position);
            isNewCreation_ = false;
            isDeleted_ = false;
            isChanged_ = false;
		}
		updateOrientationOnLoad(modelObject_.getOrientation());
	}

    public void setObjectTouchState(sc_kObjectTouchState state){
        objTouchState_ = state;
    }

    public virtual void speedUpCurrentProcess() {}


    /// <summary>
    /// Reparents the shared dragging border renderers under this object and lays them out from the
    /// model's grid size. Square footprints use the four btc/bbc/brc/blc dragging pieces, and other
    /// footprints use the line pieces.
    /// </summary>
    public void addDragingBorders(Color color, bool isSelected = false) {
        isDraggingBorderAdded = true;

        Vector2 gridCellSize = new Vector2(GridManager.instance.gridCellWidth, GridManager.instance.gridCellHeight);
        objSize = getObjectSize();


        SCMainController.sharedMainController().btcDragging.transform.SetParent(this.transform);
        SCMainController.sharedMainController().bbcDragging.transform.SetParent(this.transform);
        SCMainController.sharedMainController().brcDragging.transform.SetParent(this.transform);
        SCMainController.sharedMainController().blcDragging.transform.SetParent(this.transform);

        if (objSize.width == objSize.height) 
        {
            SCMainController.sharedMainController().btcDragging.enabled = true;
            SCMainController.sharedMainController().bbcDragging.enabled = true;
            SCMainController.sharedMainController().brcDragging.enabled = true;
            SCMainController.sharedMainController().blcDragging.enabled = true;

            SCMainController.sharedMainController().btcDragging.color = color;
            SCMainController.sharedMainController().bbcDragging.color = color;
            SCMainController.sharedMainController().brcDragging.color = color;
            SCMainController.sharedMainController().blcDragging.color = color;

            // The offsets scale with the footprint width. For example, with width 2 the top piece
            // sits at cellHeight*2, the right piece at (128, 64) and the left piece at (-128, 64),
            // while the bottom piece stays at the origin.
            SCMainController.sharedMainController().btcDragging.transform.localPosition =
                new Vector3(0, gridCellSize.y*objSize.width);
            SCMainController.sharedMainController().bbcDragging.transform.localPosition =
                new Vector3(0, 0);
            SCMainController.sharedMainController().brcDragging.transform.localPosition =
                new Vector3(64 * objSize.width, 32 * objSize.width);
            SCMainController.sharedMainController().blcDragging.transform.localPosition =
                new Vector3(-64 * objSize.width, 32 * objSize.width);
        

        } else {
            // Only the top and bottom line pieces are shown here, but all four are recoloured and
            // scaled, so the right and left pieces are already set up if something enables them
            // later.
            SCMainController.sharedMainController().btlDragging.enabled = true;
            SCMainController.sharedMainController().bblDragging.enabled = true;
            SCMainController.sharedMainController().brlDragging.enabled = false;
            SCMainController.sharedMainController().bllDragging.enabled = false;

            SCMainController.sharedMainController().btlDragging.color = color;
            SCMainController.sharedMainController().bblDragging.color = color;
            SCMainController.sharedMainController().brlDragging.color = color;
            SCMainController.sharedMainController().bllDragging.color = color;

            SCMainController.sharedMainController().btlDragging.transform.localScale =
                new Vector3(objSize.width, objSize.height, 1);
            SCMainController.sharedMainController().bblDragging.transform.localScale =
                new Vector3(objSize.width, objSize.height, 1);
            SCMainController.sharedMainController().brlDragging.transform.localScale =
                new Vector3(objSize.width, objSize.height, 1);
            SCMainController.sharedMainController().bllDragging.transform.localScale =
                new Vector3(objSize.width, objSize.height, 1);

            SCMainController.sharedMainController().btlDragging.transform.localPosition = new Vector3(0, gridCellSize.y);
            // The bottom line piece drops by 64 for each unit of width beyond 1. For example,
            // width 3 gives y = (1 - 3) * 64 = -128.
            SCMainController.sharedMainController().bblDragging.transform.localPosition = new Vector3(0, (1 - objSize.width) * 64);
        
        }


    }

    /// <summary>
    /// Uses the same layout as addDragingBorders but with the non-dragging renderer set. This
    /// variant also scales the square pieces by the footprint size, and it marks isBorderAdded so
    /// that removeBorders knows to undo it.
    /// </summary>
    public void addBorders(Color color, bool isSelected = false) {
        isBorderAdded = true;

        Vector2 gridCellSize = new Vector2(GridManager.instance.gridCellWidth, GridManager.instance.gridCellHeight);
        objSize = getObjectSize();


        SCMainController.sharedMainController().btc.transform.SetParent(this.transform);
        SCMainController.sharedMainController().bbc.transform.SetParent(this.transform);
        SCMainController.sharedMainController().brc.transform.SetParent(this.transform);
        SCMainController.sharedMainController().blc.transform.SetParent(this.transform);


        if (objSize.width == objSize.height)
        { 
            SCMainController.sharedMainController().btc.enabled = true;
            SCMainController.sharedMainController().bbc.enabled = true;
            SCMainController.sharedMainController().brc.enabled = true;
            SCMainController.sharedMainController().blc.enabled = true;

            SCMainController.sharedMainController().btc.color = color;
            SCMainController.sharedMainController().bbc.color = color;
            SCMainController.sharedMainController().brc.color = color;
            SCMainController.sharedMainController().blc.color = color;

            SCMainController.sharedMainController().btc.transform.localScale =
                new Vector3(objSize.width, objSize.height, 1);
            SCMainController.sharedMainController().bbc.transform.localScale =
                new Vector3(objSize.width, objSize.height, 1);
            SCMainController.sharedMainController().brc.transform.localScale =
                new Vector3(objSize.width, objSize.height, 1);
            SCMainController.sharedMainController().blc.transform.localScale =
                new Vector3(objSize.width, objSize.height, 1);


            SCMainController.sharedMainController().btc.transform.localPosition =
                new Vector3(0, gridCellSize.y * objSize.width);
            SCMainController.sharedMainController().bbc.transform.localPosition =
                new Vector3(0, 0);
            SCMainController.sharedMainController().brc.transform.localPosition =
                new Vector3(64 * objSize.width, 32 * objSize.width);
            SCMainController.sharedMainController().blc.transform.localPosition =
                new Vector3(-64 * objSize.width, 32 * objSize.width);

        }
        else {
            SCMainController.sharedMainController().btl.enabled = true;
            SCMainController.sharedMainController().bbl.enabled = true;
            SCMainController.sharedMainController().brl.enabled = false;
            SCMainController.sharedMainController().bll.enabled = false;

            SCMainController.sharedMainController().btl.color = color;
            SCMainController.sharedMainController().bbl.color = color;
            SCMainController.sharedMainController().brl.color = color;
            SCMainController.sharedMainController().bll.color = color;

            SCMainController.sharedMainController().btl.transform.localScale =
                new Vector3(objSize.width, objSize.height, 1);
            SCMainController.sharedMainController().bbl.transform.localScale =
                new Vector3(objSize.width, objSize.height, 1);
            SCMainController.sharedMainController().brl.transform.localScale =
                new Vector3(objSize.width, objSize.height, 1);
            SCMainController.sharedMainController().bll.transform.localScale =
                new Vector3(objSize.width, objSize.height, 1);

            SCMainController.sharedMainController().btl.transform.localPosition = new Vector3(0, gridCellSize.y);
            SCMainController.sharedMainController().bbl.transform.localPosition = new Vector3(0, (1 - objSize.width) * 64);

        }
    }

    /// <summary>
    /// Returns all eight non-dragging pieces to the shared Borders container and hides them. The
    /// dragging set is not touched here.
    /// </summary>
    public void removeBorders() {
        if (isBorderAdded) {
            isBorderAdded = false;
            SCMainController.sharedMainController().btc.transform.SetParent(SCMainController.sharedMainController().Borders.transform);
            SCMainController.sharedMainController().bbc.transform.SetParent(SCMainController.sharedMainController().Borders.transform);
            SCMainController.sharedMainController().brc.transform.SetParent(SCMainController.sharedMainController().Borders.transform);
            SCMainController.sharedMainController().blc.transform.SetParent(SCMainController.sharedMainController().Borders.transform);
            SCMainController.sharedMainController().btl.transform.SetParent(SCMainController.sharedMainController().Borders.transform);
            SCMainController.sharedMainController().bbl.transform.SetParent(SCMainController.sharedMainController().Borders.transform);
            SCMainController.sharedMainController().brl.transform.SetParent(SCMainController.sharedMainController().Borders.transform);
            SCMainController.sharedMainController().bll.transform.SetParent(SCMainController.sharedMainController().Borders.transform);

            SCMainController.sharedMainController().btc.enabled = false;
            SCMainController.sharedMainController().bbc.enabled = false;
            SCMainController.sharedMainController().brc.enabled = false;
            SCMainController.sharedMainController().blc.enabled = false;
            SCMainController.sharedMainController().btl.enabled = false;
            SCMainController.sharedMainController().bbl.enabled = false;
            SCMainController.sharedMainController().brl.enabled = false;
            SCMainController.sharedMainController().bll.enabled = false;
        }
    }


    public virtual void replaceImagewithCCbi(bool isNewGeneration = false) {
        Debug.Log("replaceImagewithCCbi_ virtual function");
    }

    /// <summary>
    /// A negative x or y marks a location that was never placed, and such a location returns before
    /// the model, the transform or the touch state are changed. Otherwise the drop is committed and
    /// then classified as either a new purchase or a repositioned existing object.
    /// </summary>
    public virtual void confirmMoveModelAndUIObjectToLoction(GridPoint loc,Vector2 pixelPoint,  bool isInventory){

        // if model object has a location then it is not a new creation and it will have an actual location on the grid
        // models initialized with -1, -1 correspond to new creations.
        if (loc.x < 0 || loc.y < 0) {
            return;
        }
        // move the model and ui object to the final location 
        setObjectAnUIModelLocation(loc,pixelPoint);
        // update the touch state
        setObjectTouchState(sc_kObjectTouchState.sc_kObjectTouchStatIdle);

        // if it is a new object being purchased the true for replacing the sprite with CCBI
        if (isNewCreation_) {
            // The flag is cleared before the follow-up work, so a later confirm of the same object
            // takes the reposition branch instead of registering it as a purchase again.
            isNewCreation_ = false;
            SoundManager.sharedSoundManager().playObjectPlaceEffect();
            replaceImagewithCCbi(true);

            // A new object is registered with both the delta manager and the farm manager. A
            // repositioned object only goes to the delta manager.
            SCDeltaManager.sharedDeltaManager().addObject(modelObject_, getObjectType());
            SCGameState.sharedGameState().getFarmManager().addObject(modelObject_, getObjectType());

            SCTutorialManager tutorialManager = SCGameState.sharedGameState().getTutorialManager();
            // The tutorial step is marked done only once, and only when the placed item's store
            // key is the bread maker key.
            if (!tutorialManager.isDone(kTutorialStep.kTutorialBuyBreadMakerAction) && getobjectModel().getStoreKey() == Constants.KEY_BREAD_MAKER){
                tutorialManager.setDone(kTutorialStep.kTutorialBuyBreadMakerAction, 0.5f);
            }


            // Open shop if object needs more things
            openShopIfRequired();
        }
        // if a newly created object is being repositioned
        else if (isChanged_ || objSelectStartLoc_.x != modelObject_.getLocation().x || objSelectStartLoc_.y != modelObject_.getLocation().y)
        {
            // Reached when a rotation set isChanged_ or when the drop cell differs from
            // objSelectStartLoc_. The model location was already overwritten above, so this check
            // compares the start cell with the drop cell.
            SCDeltaManager.sharedDeltaManager().addObject(modelObject_, getObjectType());
        }

        // adjust oolys and pollys if needed
        adjustPolyShapes() ;
    }


    /// <summary>
    /// Writes the grid cell to the model and the pixel point to the transform together, so the
    /// model and the view never disagree about the object's position.
    /// </summary>
    void setObjectAnUIModelLocation(GridPoint modelPoint, Vector2 pixelPoint){
        modelObject_.setLocation(modelPoint);
        transform.position = pixelPoint;
    }

    public virtual void adjustPolyShapes(){}


    // Helper function to open shop if object needs more things
    void openShopIfRequired(){
        // Each branch casts to the model and UI types that match its object type. A mismatched
        // subclass would throw InvalidCastException. Types not listed here open nothing.
        sc_kObjectType type = getObjectType();
        if (type == sc_kObjectType.sc_kObjectTypePatch) {

            // is patch is empty open shop to sell seeds
            string seedKey = modelObject_.getStoreKey();
            SCLevelManager levelManager = SCLevelManager.sharedSCLevelManager();
            int currentLevel = SCGameState.sharedGameState().getUser().getLevel();
            int currentCountForLevel = levelManager.getStoreItemCountForItemAndLevel (seedKey, currentLevel, "storeItems");
            int neededCount = levelManager.getStoreItemUsedCountForItemAndLevel(seedKey, (int)getObjectType ());
            // Opens the recently opened shop while the level allows more of this seed item than
            // are used. For example, with 2 used and 3 allowed, the shop opens; with 3 used and 3
            // allowed, it does not.
            if (neededCount < currentCountForLevel) {
                SCControlLayer.sharedControlLayer().openShop(kGShopsCategoryType.kGRecentlyOpenedShop, "");
            }
        } else if (type == sc_kObjectType.sc_kObjectTypeHabitant) {
            SCHabitant Habitant = (SCHabitant)modelObject_;
            if (Habitant.getAnimalCount() < ((SCUIHabitant)this).getAnimalLimitCount()) {
                // selectedObject_ points at this object only for the duration of the openShop call
                // and is set back to null right after it.
                SCMainController.sharedMainController().selectedObject_ = this;
                SCControlLayer.sharedControlLayer().openShop(kGShopsCategoryType.kGAnimalShop, "");
                SCMainController.sharedMainController().selectedObject_ = null;
            }
        
        } else if(type == sc_kObjectType.sc_kObjectTypePetHouse){
            SCPetHouse petHouse = (SCPetHouse)modelObject_;
            if (petHouse.getAnimalCount() < ((SCUIPetHouse)this).getPetLimitCount()) {
                SCMainController.sharedMainController().selectedObject_ = this;
                SCControlLayer.sharedControlLayer().openShop(kGShopsCategoryType.kGAnimalShop, "");
                SCMainController.sharedMainController().selectedObject_ = null;
            }
        }else if(type == sc_kObjectType.sc_kObjectTypeDecoration){
            // Decorations open the decorations shop on every new placement, with no count check.
            SCControlLayer.sharedControlLayer().openShop(kGShopsCategoryType.kGDecorationsShop, "");
        }
    }

    public GridPoint getObjectLocation(){
        return modelObject_.getLocation();
    }




	/// <summary>
	/// Returns true when the touch lands on an opaque pixel. The method picks which image to test
	/// based on the controller's touch detection type and on whether the object is shown as CCBI.
	/// </summary>
	public bool isMyTouch (Vector2 pixelPoint) {
        sc_kTouchType type = SCMainController.sharedMainController().getTouchDetectionType ();
		bool isTrans = true;
		if (type == sc_kTouchType.sc_kTouchTypeGLReadPixel) {  // GLReadPixel Type
			isTrans = SCSettings.isTransparentWithSprite(sp_,pixelPoint);
		} else {
            string imagePath;
            // Makers and trees are tested against fixed named images, and patches ask their
            // subclass for a static image. All other types use the model's front-left image.
            if (getObjectType() == sc_kObjectType.sc_kObjectTypeMaker) {
                imagePath = "Makers_Construction_State";
            } else if (getObjectType() == sc_kObjectType.sc_kObjectTypeTree) {
                imagePath = "TreePlace";
            } else if (getObjectType() == sc_kObjectType.sc_kObjectTypePatch) {
                imagePath = ((SCUIPllowPatch)this).getStaticImageForTouchDetection();
            } else {
                imagePath = modelObject_.getImagesPath(sc_kObjectOrientation.sc_kObjectOrientationFrontLeft);
            }
            if (isCcbi_) {
                // A CCBI object has no usable sprite on sp_, so a temporary GameObject is created
                // with the chosen image. It is used for the transparency test and then destroyed.
                GameObject go = new GameObject("For CCBI Touch Dedection");
                SpriteRenderer sp = (SpriteRenderer) go.AddComponent (typeof(SpriteRenderer));
                sp.sprite = SCUtil.LoadSprite(imagePath);
				isTrans = SCSettings.isTransparentWithSprite(sp, pixelPoint);
                UnityEngine.Object.Destroy(go);
            } else {
				isTrans = SCSettings.isTransparentWithSprite(sp_, pixelPoint);
			}
        }
		if (!isTrans) {
			return true;
		}
        return false;
    }

    
    public sc_kObjectTouchState getObjectTouchState(){return objTouchState_;}


    /// <summary>
    /// Moves the model and the transform straight to the proposed cell and records it as the
    /// current location. Both branches draw the same yellow borders, so animals and pets look the
    /// same as other objects while being moved.
    /// </summary>
    public void proposeMoveModelAndUIObject(GridPoint loc, Vector2 pixelPoint){ 
    	// propose a location for the layer, if the configuration is allowed on production grid then the object will be moved to this location on touch up.
    	setObjectAnUIModelLocation(loc, pixelPoint);    	
    	setCurrentLocation(loc);
        if (modelObject_.getObjectType() != sc_kObjectType.sc_kObjectTypeAnimal && modelObject_.getObjectType() != sc_kObjectType.sc_kObjectTypePets)
            addBorders(new Color(1.0f, 1.0f, 0f));
        else
            addBorders(new Color (1.0f, 1.0f, 0f));
		setObjectTouchState(sc_kObjectTouchState.sc_kObjectTouchStateMoving);
    }

	/// <summary>
	/// These three getters assume the model's VG object is an SCVGGridProduct; the cast throws for
	/// any other type.
	/// </summary>
	public virtual bool getIsRotatable(){ 
        return ((SCVGGridProduct)modelObject_.getVGObject()).getIsRotatable();
    } 

	public virtual bool getIsMovable(){ 
        return ((SCVGGridProduct)modelObject_.getVGObject()).getIsMovable();
    }

    public virtual bool getIsDeletable(){ 
        return ((SCVGGridProduct)modelObject_.getVGObject()).getIsDeletable();
    }

    public bool getIsInventoryMovable(){
        // Because of short-circuit evaluation, the cast to SCVGDecorationProduct only happens for
        // decoration and special decoration types.
        return ((getObjectType() == sc_kObjectType.sc_kObjectTypeDecoration || getObjectType() == sc_kObjectType.sc_kObjectTypeSpecialDecoration) &&
                ((SCVGDecorationProduct)modelObject_.getVGObject()).getMovableToInventory());
    }

    /// <summary>
    /// Advances one step through the orientation cycle, updates the model and the mirroring, and
    /// sets isChanged_ so the rotation is saved on confirm.
    /// </summary>
    public void rotateClockWise() {  
        sc_kObjectOrientation nextOrientation = getNextOrientationForRotation ();
        updateOrientationOnLoad (nextOrientation);
		isChanged_ = true;
    }

    /// <summary>
    /// The cycle is FrontLeft to RearLeft to RearRight to FrontRight and back to FrontLeft. Any
    /// other orientation value goes to RearLeft.
    /// </summary>
    sc_kObjectOrientation getNextOrientationForRotation () {
        sc_kObjectOrientation nextOrientation = modelObject_.getOrientation ();
        switch (modelObject_.getOrientation ()) {
        case sc_kObjectOrientation.sc_kObjectOrientationFrontLeft:
            nextOrientation = sc_kObjectOrientation.sc_kObjectOrientationRearLeft;
            break;
        case sc_kObjectOrientation.sc_kObjectOrientationRearLeft:
            nextOrientation = sc_kObjectOrientation.sc_kObjectOrientationRearRight;
            break;
        case sc_kObjectOrientation.sc_kObjectOrientationRearRight:
            nextOrientation = sc_kObjectOrientation.sc_kObjectOrientationFrontRight;
            break;
        case sc_kObjectOrientation.sc_kObjectOrientationFrontRight:
            nextOrientation = sc_kObjectOrientation.sc_kObjectOrientationFrontLeft;
            break;
        default:
            nextOrientation = sc_kObjectOrientation.sc_kObjectOrientationRearLeft;
            break;
        }
        return nextOrientation;
    }



    /// <summary>
    /// Stores the orientation on the model first, then mirrors the transform: FrontLeft and
    /// RearRight get scale (1,1,1), and FrontRight and RearLeft get (-1,1,1). Other values change
    /// the model but leave the scale alone. Nothing happens at all when sp_ is null.
    /// </summary>
    public void updateOrientationOnLoad(sc_kObjectOrientation pOrientation) {
    	if (sp_ == null) {
    		return;
    	}
        modelObject_.setOrientation(pOrientation);
        SCObject modelObject = modelObject_;
		if (modelObject.getOrientation() == sc_kObjectOrientation.sc_kObjectOrientationFrontLeft || 
			modelObject.getOrientation() == sc_kObjectOrientation.sc_kObjectOrientationFrontRight) {
			if(modelObject.getOrientation() == sc_kObjectOrientation.sc_kObjectOrientationFrontLeft){
                rotateObject(false);
                return;
            }
            rotateObject(true);
			return;
		} 
        else if ( modelObject.getOrientation() == sc_kObjectOrientation.sc_kObjectOrientationRearLeft || 
			modelObject.getOrientation() == sc_kObjectOrientation.sc_kObjectOrientationRearRight) {
            if(modelObject.getOrientation() == sc_kObjectOrientation.sc_kObjectOrientationRearLeft){
                rotateObject(true);
                return;
            }
            rotateObject(false);
        }

    }

    /// <summary>
    /// Sets the local scale outright instead of multiplying it, so any other local scale on this
    /// transform is replaced.
    /// </summary>
    void rotateObject (bool rotate) 
    {
		if (rotate)
		{
			transform.localScale = new Vector3(-1, 1, 1);
		}
		else
		{
			transform.localScale = new Vector3(1, 1, 1);
		}
    }

   public void highlightObjectOnOverLap () {
        // Returns early when the object is already highlighted, so the sort order and border
        // colour are set only once per highlight.
        if (getObjectTouchState() == sc_kObjectTouchState.sc_kObjectTouchStateHighlighted || sp_ == null) {
            return;
        }
        // The sort order is raised to a fixed high value so that the overlapping object draws
        // above its neighbours. It stays there until reOrder recomputes it.
        GetComponent<SortingGroup>().sortingOrder = 32766;
        setObjectTouchState(sc_kObjectTouchState.sc_kObjectTouchStateHighlighted); 
        updateBorders(new Color(255,0,0));
   }

    /// <summary>
    /// Recolours whichever set matches the cached objSize. Square footprints recolour both the
    /// normal and the dragging pieces, while non-square footprints recolour only the normal line
    /// pieces.
    /// </summary>
    public void updateBorders (Color color) {
        if (objSize.width == objSize.height)
        {
            SCMainController.sharedMainController().btc.color = color;
            SCMainController.sharedMainController().bbc.color = color;
            SCMainController.sharedMainController().brc.color = color;
            SCMainController.sharedMainController().blc.color = color;

            SCMainController.sharedMainController().btcDragging.color = color;
            SCMainController.sharedMainController().bbcDragging.color = color;
            SCMainController.sharedMainController().brcDragging.color = color;
            SCMainController.sharedMainController().blcDragging.color = color;
        }
        else {
            SCMainController.sharedMainController().btl.color = color;
            SCMainController.sharedMainController().bbl.color = color;
            SCMainController.sharedMainController().brl.color = color;
            SCMainController.sharedMainController().bll.color = color;
        }
    }

    public GridSize getObjectSize () { return modelObject_.getSize (); }

    /// <summary>
    /// Anchors the order on the cell at the far edge of the footprint height, then weights x and y.
    /// For example, location (3,5) with height 2 gives the point (3,4), so zIndex_ = 71*3 + 85*4 +
    /// 2*6035 = 213 + 340 + 12070 = 12623.
    /// </summary>
    public virtual void calculateNewZIndex (int ZIndexOffset) {
        GridSize size = modelObject_.getSize ();
        GridPoint loc = modelObject_.getLocation ();
        GridPoint point = new GridPoint (loc.x, loc.y - (size.height - 1));
        zIndex_ = 71 * point.x + 85 * point.y + 2 * ZIndexOffset;
    }

    /// <summary>
    /// Recomputes zIndex_ and applies it to the SortingGroup. This also undoes the raised order set
    /// by highlightObjectOnOverLap.
    /// </summary>
    public virtual void reOrder (int ZIndexOffset = 6035) {
        calculateNewZIndex (ZIndexOffset);
        GetComponent<SortingGroup>().sortingOrder = zIndex_;
    }

    
    public void resetHighlight () {
        // Animals get red borders added whatever their touch state, before the highlight check
        // runs.
        if (modelObject_ != null && modelObject_.getObjectType () == sc_kObjectType.sc_kObjectTypeAnimal) {
            addBorders(new Color(1.0f, 0f, 0f));
        } 
        // Only a highlighted object with a sprite renderer goes back to the Moving state with
        // yellow borders. The sort order is left as it is.
        if (getObjectTouchState() != sc_kObjectTouchState.sc_kObjectTouchStateHighlighted) {
            return;
        }
        if (sp_ == null) {
            return;
        }
        setObjectTouchState(sc_kObjectTouchState.sc_kObjectTouchStateMoving);
        updateBorders(new Color(1.0f,1.0f,0f));
    }


    public void setCurrentLocation(GridPoint loc) {currentLocation_ = loc;} 
    public GridPoint getCurrentLocation () {return currentLocation_;}

    /// <summary>
    /// Records the starting cell before a move begins, so the confirm step can tell whether the
    /// object ended somewhere else.
    /// </summary>
    public void selectForMoving() { 
		objSelectStartLoc_.x = modelObject_.getLocation().x;
        objSelectStartLoc_.y = modelObject_.getLocation().y;
        addBorders(new Color(1.0f, 1.0f, 0f));
    }

    public virtual void applyBubbleEffect() {}

    public virtual bool handelClickOnObject() {
        return false;
    }

    public bool getIsDeleted () {return isDeleted_;}
    public void setIsDeleted (bool flag) {isDeleted_ = flag;}



    /// <summary>
    /// Hands the removal to the main controller and then clears its proposed object, so no pending
    /// move still points at this object.
    /// </summary>
    public virtual void removeSelfFromGrid (sc_kRemoveOperationType opType) {
        SCMainController.sharedMainController().removeObject (this, opType);
        SCMainController.sharedMainController().proposedObject_ = null;
    }

	/// <summary>
	/// Returns objContentSize_, which this class never assigns, so the base version yields the zero
	/// vector.
	/// </summary>
	public virtual Vector2 getObjContentSize(){
		return objContentSize_;
	}
}

/*
 * Renders a placed decoration in one of two ways. An animatable decoration gets a prefab instance.
 * A fence gets a sprite that changes with its neighbours. Moving a fence or removing it from the
 * grid makes adjacent fences recompute their textures, through adjustFence and updateFenceTexture.
 * Placing a new item paid in coins reports the spend to the quest manager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

//--------------------------------------------------------------------------------------
public class SCUIDecoration : SCUIObject {
	string path;
	SCDecorationUI animatedDecoration_;
	Vector3 bubbleZoomScale;
	Vector3 bubbleNormalScale;

	/// <summary>
	/// Orientations 0 and 3 keep the natural facing; every other value mirrors x, so the bubble
	/// pulse keeps the current flip.
	/// </summary>
	void Orientation(){
		int num = (int)modelObject_.getOrientation ();
		if (num == 3 || num == 0) {
			bubbleZoomScale = new Vector3 (1.1f, 1.1f, 1.1f);
			bubbleNormalScale = new Vector3 (1f, 1f, 1f);
		} 
		else 
		{
			bubbleZoomScale = new Vector3 (-1.1f, 1.1f, 1.1f);
			bubbleNormalScale = new Vector3 (-1f, 1f, 1f);
		}
	}

	/// <summary>
	/// Builds the same way as the model-taking constructor. An animatable decoration swaps the
	/// sprite for a prefab; a fence loads the base sprite "0", then the texture stored in the
	/// model.
	/// </summary>
	public void Initialize (SCDecoration pModel, Vector2 position)
	{
		base.Initialize(pModel, position, 6035);
		animatedDecoration_ = null;
		if((modelObject_ as SCDecoration).getMetaModel().getIsAnimatable()) 
		{
			isCcbi_ = true;
			sp_.enabled = false;
			displayDecoration();
			updateOrientationOnLoad((modelObject_ as SCObject).getOrientation());
			
		}
		else if ((modelObject_ as SCDecoration).getMetaModel().getIsFence()) 
		{
			string folderPath = SCUtil.getResourceFolderPath((modelObject_ as SCDecoration).getVGObject(),kGResourceType.kGResourceTypeZip);
			string path = folderPath + "0";
			sp_.sprite = SCUtil.LoadSprite(path);
			updateFenceTexture((modelObject_ as SCDecoration).getFenceTextureType());
		}
	}
  
  public SCUIDecoration(SCDecoration pModel, Vector2 position) : base(pModel, position, 6035)
  {
  	animatedDecoration_ = null;
	  if( (modelObject_ as SCDecoration).getMetaModel().getIsAnimatable()) {
	    isCcbi_ = true;
	    sp_.enabled = false;
	    displayDecoration();
	    updateOrientationOnLoad((modelObject_ as SCObject).getOrientation());
	    
	  } else if ((modelObject_ as SCDecoration).getMetaModel().getIsFence()) {
	    string folderPath = SCUtil.getResourceFolderPath((modelObject_ as SCDecoration).getVGObject(),kGResourceType.kGResourceTypeZip);
	    string path = folderPath +"0";
	    sp_.sprite = SCUtil.LoadSprite(path);
	    updateFenceTexture((modelObject_ as SCDecoration).getFenceTextureType());
	  }
  }

  public SCUIDecoration() { 
  	animatedDecoration_ = null;
  }
    
  public override void confirmMoveModelAndUIObjectToLoction (GridPoint loc, Vector2 pixelPoint, bool isInventory)
	{
		// The coin-spend quest counts only new placements paid in coins; moves and placements from
		// inventory are skipped.
		if (isNewCreation_ && !isInventory)
		{
			string objKey = modelObject_.getStoreKey();
			SCVGGridProduct gridProduct = (SCVGGridProduct)modelObject_.getVGObject();
			kGPremiumItemType currencyType = SCUtil.getBuyCurrencyType(gridProduct);
			int baseBucket = gridProduct.getBuyBucketForCurrency((int)currencyType).getValue();
			if (currencyType == kGPremiumItemType.kItemCoin)
			{
				SCGameState.sharedGameState().getQuestManager().performQuestAction(sc_kQuestAction.sc_kQuestActionCoinsSpendPlacingDecorations, objKey, baseBucket);
			}
		}
		
			base.confirmMoveModelAndUIObjectToLoction(loc,pixelPoint,isInventory);

	}

	public override void applyBubbleEffect() {
		Orientation ();
		isBubbleAnimRunning = true;
		// Pulses to 110% over 0.1 s, then back to normal size over another 0.1 s.
		LeanTween.scale(gameObject, bubbleZoomScale, 0.1f).setOnComplete(()=> { 
			LeanTween.scale(gameObject, bubbleNormalScale, 0.1f).setOnComplete(()=> { 
			});
		});
	}

  public bool handelClickOnObject ()
	{
		return true;
	}

	string getAnimationName ()
	{
		return "decoration";
	}
	
  void completedAnimationSequenceNamed (string name)
	{
		if(name.Equals("bubble"))
		{
			animatedDecoration_.changeState("normal");
		}
	}
    
    
  /// <summary>
  /// Reads the store key and price but returns only the shop-decoration event key; the map is not
  /// written.
  /// </summary>
  private string populateLogInfoAngReturnBuyingEventKey (ELMap map)
	{
		SCObject currentSCObject = modelObject_;
		ELString param1 = new ELString(currentSCObject.getStoreKey());
		
		//addsing cost details.
		SCVGGridProduct gridProduct = (SCVGGridProduct)currentSCObject.getVGObject();
		kGPremiumItemType currencyType = SCUtil.getBuyCurrencyType(gridProduct);
		ELInt param2 = new ELInt(gridProduct.getBuyBucketForCurrency((int)currencyType).getValue());
		
		return "ANALYTICS_LOG_EVID_SHOPDECO";
	}
  
  private void displayDecoration ()
	{
		// The prefab path is the decoration's resource folder followed by "decoration"; a missing
		// prefab leaves nothing shown, since the sprite was disabled.
		path = SCUtil.getResourceFolderPath((modelObject_ as SCDecoration).getVGObject(),kGResourceType.kGResourceTypeZip);
		string decorationPath = path + getAnimationName ();
		GameObject deocrationPrefabObject = SCUtil.LoadGameObject(decorationPath);
		
		if(deocrationPrefabObject != null)
		{
			GameObject decorationObject = GameObject.Instantiate(deocrationPrefabObject, transform);
			decorationObject.transform.localPosition = Vector3.zero;
		}
	}
	
	public override void removeSelfFromGrid (sc_kRemoveOperationType opType)
	{
				// The location is read before removal, so the former neighbours can still be
				// found.
				GridPoint point = getObjectLocation ();
				SCGameState.sharedGameState().stopPosting();
				if (SCMainController.sharedMainController().removeObject (this, opType)) {
						setIsDeleted (true);
						// With giveControlToNeighbour true and adjustSelf false, only the top and
						// left fences re-texture themselves.
						adjustFence (point, true, false);
						SCDeltaManager.sharedDeltaManager ().removeObject (getobjectModel (), getObjectType ());
				}
				SCGameState.sharedGameState().resumePosting();
				SCMainController.sharedMainController().proposedObject_ = null;
	}

	/// <summary>
	/// The model's texture type is set before loading, so the model is updated even if the sprite
	/// file is missing; in that case the old sprite stays shown.
	/// </summary>
	void updateFenceTexture(sc_kFenceTexture textureType)
	{
		(modelObject_ as SCDecoration).setFenceTextureType(textureType);
		// The file name is the enum's integer value appended to the resource folder path.
		string fName = ((int)textureType).ToString();
		string folderPath = SCUtil.getResourceFolderPath((modelObject_ as SCDecoration).getVGObject(),kGResourceType.kGResourceTypeZip);
		fName = folderPath+fName;

		Sprite sp = SCUtil.LoadSprite( fName );
		if(sp)	 
			this.sp_.sprite = sp;
	}

	/// <summary>
	/// Non-fences return at once. A fence decides its own texture from its right and bottom
	/// neighbours. When asked, it first makes its top and left neighbours re-adjust. Those
	/// neighbours are called with giveControlToNeighbour false, which stops them recursing back,
	/// and postDelta queues their models for sync.
	/// </summary>
	public void adjustFence (GridPoint gridPoint , bool giveControlToNeighbour,bool adjustSelf = true, bool postDelta = true)
	{
		if (!(modelObject_ as SCDecoration).getMetaModel().getIsFence())
		{
			return;
		}

		string objectStoreKey = getobjectModel().getStoreKey();
		Dictionary<sc_kFencePosition, SCUIObject> dictFence;
		dictFence = SCGridController.sharedSCGridController().findDecorationsForKeyInGridTouchWindowNearModelPointR(this,gridPoint,objectStoreKey);
		if (dictFence == null)
		{
			// With no neighbour dictionary, the fence falls back to the simple texture if it is
			// adjusting itself.
			if (adjustSelf){
				updateFenceTexture(sc_kFenceTexture.sc_kFenceTextureSimple);
			}			
			return;
		}

		SCUIDecoration tempDec = null;
		SCUIDecoration tempDec1 = null;
		SCUIObject tempObj, tempObj1;
		tempObj = tempObj1 = null;
		dictFence.TryGetValue(sc_kFencePosition.sc_kFencePositionTop, out tempObj);
		tempDec = tempObj as SCUIDecoration;
		if (giveControlToNeighbour && tempDec) {
			tempDec.adjustFence(tempDec.getObjectLocation(),false);
			if (postDelta) {
				SCDeltaManager.sharedDeltaManager().addObject(tempDec.modelObject_,tempDec.getObjectType());
			}
		}

		tempDec = null;
		dictFence.TryGetValue(sc_kFencePosition.sc_kFencePositionLeft, out tempObj);
		tempDec = tempObj as SCUIDecoration;
		if (giveControlToNeighbour && tempDec) {
			tempDec.adjustFence(tempDec.getObjectLocation(),false);
			if (postDelta) {
				SCDeltaManager.sharedDeltaManager().addObject(tempDec.modelObject_,tempDec.getObjectType());
			}
		}
		tempDec = null;
		if (!adjustSelf)
		{
			return;
		}
		
		dictFence.TryGetValue(sc_kFencePosition.sc_kFencePositionRight, out tempObj);
		dictFence.TryGetValue(sc_kFencePosition.sc_kFencePositionBottom, out tempObj1);
		tempDec = tempObj as SCUIDecoration;
		tempDec1 = tempObj1 as SCUIDecoration;
		// Both neighbours present gives the corner texture; one gives its side; neither gives
		// simple.
		if( tempDec && tempDec1 )
		{
			updateFenceTexture(sc_kFenceTexture.sc_kFenceTextureRightBottom);
			
		}
		else if( tempDec )
		{
			updateFenceTexture(sc_kFenceTexture.sc_kFenceTextureRight);
			
		}
		else if (tempDec1 )
		{
			updateFenceTexture(sc_kFenceTexture.sc_kFenceTextureBottom);
			
		}
		else {
			updateFenceTexture(sc_kFenceTexture.sc_kFenceTextureSimple);
		}		
	}
}

/*
 * Tells the player that the barn or silo is full and offers its upgrade. initViewFor sets
 * localized texts and the next upgrade image for the storage type. The tick button then opens the
 * upgrade popup, or the storage panel when no next level exists. While visiting a neighbour and
 * the type is not the barn, both steps build the storage object from the neighbour farm's first
 * silo instead of the controller's.
 */
using UnityEngine;
using UnityEngine.UI;

public class SCStorageFullPopUpLayer : SCBasePopUp {
	
	public static SCStorageFullPopUpLayer Instance;

	kGStorageType storageType_; 

	[SerializeField]
	private Text descLabel;
	[SerializeField]
	private Image itemImage;
	[SerializeField]
	private Button tickButton_;
	[SerializeField]
	private Text storageTitleLbl_;

	
	// Use this for initialization
	void Start () {
		// The first instance to start is kept.
		if(Instance==null)
		{
			Instance = this;
		}
		
	}
	
	private bool init()
	{
		return true;
	}
	
	
	/// <summary>
	/// Defaults the type to silo until initViewFor sets it.
	/// </summary>
	public SCStorageFullPopUpLayer(){
		descLabel = null;
		itemImage = null;
		tickButton_ = null;
		storageTitleLbl_ = null;
		storageType_ = kGStorageType.kStorageSilo;
	}
	
	/// <summary>
	/// The view is set up on the object this is called on, while the static Instance is what gets
	/// returned.
	/// </summary>
	public SCStorageFullPopUpLayer getInstance(kGStorageType storageType)
	{
				
		initViewFor (storageType);
		SoundManager.sharedSoundManager (true).playOrderItemsMissingEffect ();
		return Instance;
	}
	

	void initViewFor(kGStorageType storageType)
	{
		
		storageType_ = storageType;
		// Any type other than barn gets the silo texts.
		if(storageType == kGStorageType.kStorageBarn)
		{
			//set the barn context
			storageTitleLbl_.text =ELLocaleManager.EL_LOCAL_VALUE("BARN_FULL_LABEL");
			descLabel.text =ELLocaleManager.EL_LOCAL_VALUE("BARN_FULL_DESC");
		}else
		{
			//set the silo context
			storageTitleLbl_.text = ELLocaleManager.EL_LOCAL_VALUE("SILO_FULL_LABEL");
			descLabel.text = ELLocaleManager.EL_LOCAL_VALUE("SILO_FULL_DESC");
		}
		
		SCStorageController  ctrl = SCStorageController.sharedSCStorageController (true);
		
		
		
		SCUIObject storageObj = ctrl.getStorageUIObject(storageType_);
		
		bool isVistingFriend = SCGameState.sharedGameState(true).getGameMode() == sc_kGameMode.sc_kGameModeVisitingNeighbor;
		if(isVistingFriend)
		{
			ELArray storageArray = null;
			// For a barn while visiting, no array is fetched and the storage object is left as is.
			if(storageType_!= kGStorageType.kStorageBarn)
			{
				storageArray = SCGameState.sharedGameState(true).getFarmManager().getCurrentFarm().getSilos();
			}		
			if(storageArray != null)
			{
				storageObj = SCUIObjectFactory.createUIObjectFromModelR( (SCStorage) storageArray.getValueAtIndex(0));
			}
		}
		
		// With no storage object the texts stay updated but the image keeps its previous sprite.
		if(storageObj==null)
		{		
			return;
		}
		
		string imgName = ctrl.getNextUpgradeStorageImage(storageObj);
		
		itemImage.sprite = SCUtil.LoadSprite(imgName);
		
		
	}
	
	
	
	public void crossButtonPressed()
	{
		
		SoundManager.sharedSoundManager (true).playButtonTapMusic ();
		SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
	}
	

	public void tickButtonPressed() 
	{
		
		SCStorageController ctrl = SCStorageController.sharedSCStorageController (true);
		kGStorageType storageType = storageType_;
		SCUIObject storageObj = ctrl.getStorageUIObject(storageType);
		bool isVistingFriend = SCGameState.sharedGameState(true).getGameMode() == sc_kGameMode.sc_kGameModeVisitingNeighbor;		
		
		if(isVistingFriend)
		{
			
			ELArray storageArray = null;
			if(storageType_!= kGStorageType.kStorageBarn)
			{
				storageArray = SCGameState.sharedGameState(true).getFarmManager().getCurrentFarm().getSilos();
			}		
			if(storageArray != null)
			{
				storageObj = SCUIObjectFactory.createUIObjectFromModelR( (SCStorage) storageArray.getValueAtIndex(0));
			}
		}
		
		// Returning here leaves this popup open.
		if(storageObj==null)
		{			
			return;
		}
		
		SCStoragePopUpInfo infoObj = new SCStoragePopUpInfo ();
		
		ctrl.populateStorageInfo (infoObj, storageObj);
		

		// This popup is removed before the branch. At max level the storage panel opens in its
		// place; otherwise the upgrade popup is added only if the manager can take another.
		SCGameState.sharedGameState (true).getPopUpManager().removeCurrentPopUp();
		if(infoObj.isNextLevelExist())
		{
			SCStorageUpgradePopUp upgradePopUp =   SCStorageUpgradePopUp.instance.getInstance ();
			upgradePopUp.updateUiForStorageType (storageObj,infoObj.getUpgradeItemsMap ());
			
			if(SCGameState.sharedGameState (true).getPopUpManager().canAdd())
			{
				SCGameState.sharedGameState (true).getPopUpManager().addAndShowPopUp (upgradePopUp);
			}
			
		} else
		{
			
			//calling controlLayer open storage if user
			SCControlLayer.sharedControlLayer (true).openStoragePanel(storageType, true);
		}
		
		
	}

	
}

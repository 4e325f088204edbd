/*
 * Runs the farm scene and routes player input on it. Awake reads remote tuning values, caches the
 * grid controllers and starts timed startup coroutines; loadObjects then builds a UI object for
 * each model in the current farm, registers it on a grid and finishes startup (truck, train,
 * popups, tutorials, posting). Touches arrive through the single-touch, long-press, touches-moved
 * and touches-ended methods, which share selectedObject_ (the tapped object showing its attribute
 * window) and proposedObject_ (the object being placed or moved). proposedObject_ is resolved by
 * confirmMove or confirmAnimalAddition, which pay for new items through purchaseProposedObject and
 * then clear it. Game-state posting is stopped while grid changes are in progress and resumed once
 * they finish; the class also swaps the farm for the match-three scene and posts state when the
 * app pauses or quits.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
public class SCMainController : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake and returned by sharedMainController; every other class reaches this
	/// controller through that accessor.
	/// </summary>
	private static SCMainController shared_instance;

	bool ignoreObjectClick_ = false;

	/// <summary>
	/// Set to true whenever a new object is created and proposed for placement
	/// (createAndProposeUIObject, AddSeaFood, addAndProposeObject).
	/// </summary>
	public bool isObjectDraggingMode_ = false;

	[Header("Popups Place")]
	public RectTransform popupPositionIn;
	public RectTransform popupPositionOut;

	//---------Borders--------
	[Header ("Borders")]
	public SpriteRenderer btc;
	public SpriteRenderer bbc;
	public SpriteRenderer brc;
	public SpriteRenderer blc;
	public SpriteRenderer btl;
	public SpriteRenderer bbl;
	public SpriteRenderer brl;
	public SpriteRenderer bll;
	public GameObject Borders;

	public SpriteRenderer btcDragging;
	public SpriteRenderer bbcDragging;
	public SpriteRenderer brcDragging;
	public SpriteRenderer blcDragging;
	public SpriteRenderer btlDragging;
	public SpriteRenderer bblDragging;
	public SpriteRenderer brlDragging;
	public SpriteRenderer bllDragging;
	//------------------------
	public SCRacoon racon;
	/// <summary>
	/// Enabled or disabled by checkToAddDailyLoginRaccon according to the train repair state, with
	/// a matching localized description.
	/// </summary>
	public SCTutorialRacoon racoonObj;

	[Header ("Racoon Bubbles")]
    public SpriteRenderer DailyLoginBonusBubble;
	
	public SCPeddlerSpecialOrderPopUp sCPeddlerSpecialOrderPopUp;
	[HideInInspector]
	public bool showResourceNeedOnCollide;
	public GameObject internetPop;
	public Text Match3DialogText;
	public Text Match3DownloadText;
	public GameObject MatchThreeDownloadPopUp;
	public GameObject homePrefabs;
	public GameObject makersPrefab;
	public GameObject animalPrefab;
	public GameObject StoragePrefeb;
	public GameObject habitantprefab;
	public GameObject expansionPrefab;
	public GameObject orderTruckPrefab;
	public GameObject pllowPatchPrefeb;
	public GameObject StorageBarnPrefeb;
	public GameObject ordersBoardPrefab;
	public GameObject decorationsPrefab;
	public GameObject expansionBorderPrefab;
	public GameObject fruitTreePrefab;

	[Header("Long Tap Progress")]
	[SerializeField] private GameObject selectionSprite_;
	[SerializeField] private Image sp1;
	[SerializeField] private Image sp2;
	[SerializeField] private Image sp3;

	/// <summary>
	/// Floating message text used by addBubbleLabel; statusLabelTopPosition supplies only the y
	/// value the message drifts up to.
	/// </summary>
	[SerializeField] private Text statusLabel;
	[SerializeField] private Transform statusLabelTopPosition;
	[SerializeField] private GameObject mainCamera_;

	/// <summary>
	/// Farm camera, environment and farm UI are switched off while the match-three instance is
	/// running and switched back on when it ends.
	/// </summary>
	[SerializeField] private GameObject matchThreeCore_, matchThree_, matchThreeCamera_, environment_, FarmDayUI, matchThreeEventSystem;
	[SerializeField] private GameObject matchThreePrefab;

	public bool SaveButtonTutorialisActive;

	/// <summary>
	/// Match-three instance created by ShowMatch3Cort and destroyed by HideMatch3Cort or
	/// RestartMatchThree.
	/// </summary>
	GameObject ClonedMatch3Object;

	#region Tree Prefabs
	public GameObject obsTreeOnePrefab;
	public GameObject obsTreeTwoPrefab;
	public GameObject obsStoneOnePrefab;
	public GameObject obsStoneTwoPrefab;
	public GameObject obsTreeRedPrefab;
	public GameObject obsTreeOrngPrefab;
	#endregion

	#region Pet House Prefabs

	public GameObject petHousePrefab;

	#endregion

	#region Pet Prefabs


	public GameObject petPrefab;
	public GameObject CatPrefab;
	public GameObject DogPrefab;
	public GameObject HorsePrefab;

	#endregion

	public SCUIMoleMine sCUIMoleMine;
	public SCMoleMine sCMoleMine;
	public SCUITrain sCUITrain;
	public SCTrainStation trainStation;
	public SCUIDock sCUIDock;
	public SCDock sCDock;

	public GameObject UIDrop;
	public GameObject dailyLoginBonusRacoonPrefeb;

	public SCTimerWindow timerWindow_;

	// This will hold the UI object thats currently selected for showing simple attributes window
	public SCUIObject selectedObject_;

	// This will hold the UIObject thats currently selected for - moving, upgrading, sell, grid changing etc.
	[HideInInspector]
	public SCUIObject proposedObject_;

	/// <summary>
	/// Cleared each time createAttributeWindow runs, so a new attribute window never starts with a
	/// previous operation selected.
	/// </summary>
	[HideInInspector]
	public SCOperation selectedOperation_;

	[HideInInspector]
	public SCAttributeWindow attributeWindow_; // Holds the attributewindow in focus...
	private GridPoint touchDiffFromBaseLocation_; // This Vec2 will hold the difference between base location of an object and touched location.

	/// <summary>
	/// Main object grid; loadObjects registers most farm objects here, and placement, moves and
	/// removals update it.
	/// </summary>
	private SCGridController gridController_; // Holds the simgleton instance of gridController...
	
	[Header("Match Three")] 
	private sc_kTouchType touchDetectionType_; // This will hold the type of touch detection used for picking and dropping objects on the scene...
	private SCPetsGridController petsGridController_;
	/// <summary>
	/// Holder for a pending shop purchase. checkObjectPurchased creates it on a new GameObject,
	/// purchaseProposedObject charges through it and destroys that GameObject, and many paths reset
	/// it to null. It is tested as a Unity object, so `if (purchaseObjInfo_)` is false once it is
	/// null or destroyed.
	/// </summary>
	private SCShopPurchaseObjectDto purchaseObjInfo_;

	public bool match3Instantiated;
	public Button MatchThreeButton;

	public GameObject Internetloading;
	/// <summary>
	/// Rotated without end by rotateSpinner, which Awake starts.
	/// </summary>
	public Image internet_spinner;

	/// <summary>
	/// Extended grid: expansions are registered here, and it decides whether a location is valid
	/// while an object is dragged.
	/// </summary>
	SCExtendedGridController extendedGridController_;
	
	[SerializeField] Text LoadingTipText;

	public GameObject loadingScreen;
	
	/// <summary>
	/// Waits one second, then hides the loading screen and shows the tutorial message layer, so the
	/// loading tip stays up for at least that long.
	/// </summary>
	IEnumerator DisableLoadingScreen()
	{
		yield return new WaitForSeconds(1);
		loadingScreen.SetActive(false);
		SCControlLayer.sharedControlLayer().Tutorial_MessageLayer.gameObject.SetActive(true);
	}

	private void Awake()
	{		
		
		// Remote values arrive as doubles and are truncated by the int cast; for example, 12.9
		// becomes 12.
		Constants.REWARDED_VIDEO_GEMS = (int)RemoteValues.Instance.getRemoteValue("Rewarded_Gems").DoubleValue;
		Constants.REWARDED_VIDEO_COINS = (int)RemoteValues.Instance.getRemoteValue("Rewarded_Coins").DoubleValue;
		PlayerPrefs.SetInt(Constants.REMOTE_TIME_SPAN, (int)RemoteValues.Instance.getRemoteValue("Time_Span").DoubleValue);						
		LoadingTipText.text = ELLocaleManager.EL_LOCAL_VALUE(Constants.LOCALIZE_KEY_LOADING_TOOL_TIP);
		
		StartCoroutine(DisableLoadingScreen());
		// One-time grant guarded by a PlayerPrefs flag. The flag is set as soon as the coroutine
		// starts, even though the items are added one second later.
		if(PlayerPrefs.GetInt("NewCropsRewarded", 0) == 0)
		{
			StartCoroutine(NewCropsRewarded());
			PlayerPrefs.SetInt("NewCropsRewarded", 1);			
		}						
		StartCoroutine(UpdateLanguageFirstTime());
		// The singleton becomes available only here; until then, sharedMainController(false)
		// returns null.
		shared_instance = this;		
		// Only the side effect is used here: the first run stores the start date, and later runs
		// store the day count in AdCounterInDays.
		getDateDifferencesforAd();
		StartCoroutine(rotateSpinner());
		gridController_ = SCGridController.sharedSCGridController();
		petsGridController_ = SCPetsGridController.sharedSCPetsGridController();
		extendedGridController_ = SCExtendedGridController.sharedSCExtendedGridController();
		// With no colliders on items, picking relies on the read-pixel mode, which other code
		// reads through getTouchDetectionType.
		touchDetectionType_ = sc_kTouchType.sc_kTouchTypeGLReadPixel; // We are not using collider on items hence we will be using GLReadPixel Mechanism.	
		Screen.sleepTimeout = SleepTimeout.NeverSleep;	
		// Pending local notifications are cleared at launch; OnApplicationPause schedules them
		// again when the app goes to the background.
		SCNotificationManager.sharedNotificationManager().unscheduleAllNotifications();
	}

	/// <summary>
	/// After one second, walks the five product keys with suffixes 15 through 19 and adds three of
	/// each to storage, but only for products the user's level already unlocks. For example, at
	/// level 8 a product visible from level 10 is skipped.
	/// </summary>
	IEnumerator NewCropsRewarded()
	{   		
		yield return new WaitForSeconds(1);
		for(int i = 15; i <= 19; i++)
		{			
			SCVGStorageOperationProduct product = (SCVGStorageOperationProduct)VGObject.getObjectForKey("3_2_" + i);
			if(SCGameState.sharedGameState().getUser().getLevel() >= product.getVisibleFromLevel())
			{				
				SCStorageManager.sharedStorageManager().addItem("3_2_" + i, 3, "2");
			}
		}
	}
	/// <summary>
	/// Runs forever, rotating the spinner by -10 degrees about z every frame; at 60 frames per
	/// second that is 600 degrees per second.
	/// </summary>
	public IEnumerator rotateSpinner()
	{	
		while(true)
		{
			yield return new WaitForEndOfFrame ();	
			internet_spinner.gameObject.transform.Rotate(new Vector3(0,0,-10.0f)); // rotating the loading spinner over the time.
		}	
	}

	/// <summary>
	/// Builds the language popup's view before the popup manager shows it.
	/// </summary>
	public void languageButtonPressed()
	{
		SoundManager.sharedSoundManager().playButtonTapMusic();
		SCSelectLanguagePopUp popup_ = SCSelectLanguagePopUp.getInstance();
		popup_.creatView();
		SCGameState.sharedGameState().getPopUpManager().addAndShowPopUp(popup_);
	}

	/// <summary>
	/// Loads the mole mine and the dock; loadObjects calls this after the farm objects are in
	/// place.
	/// </summary>
	private void addFarmBoundaries()
	{
		SCGameState.sharedGameState().getMoleMineManager().loadMoleMine();
		SCGameState.sharedGameState().GetDockManager().loadDock();
	}

	/// <summary>
	/// Returns the instance set in Awake. When none exists and createInstanceIfNull is true, it
	/// assigns a newly constructed one; with false it can return null.
	/// </summary>
	public static SCMainController sharedMainController(bool createInstanceIfNull = true)
	{
		if ( createInstanceIfNull && shared_instance == null)
		{
			shared_instance = new SCMainController();
		}
		return shared_instance;
	}

	public SCGridController getGridController()
	{
		return gridController_;
	}
	/// <summary>
	/// Starts the JSON download and touches the game loader singleton so it exists once the scene
	/// starts.
	/// </summary>
	void Start()
	{
		SCJsonManager.sharedSCJsonManager().downloadJsonFile(null,"");
		SCGameLoader.sharedSCGameLoader();
		PlayerPrefs.GetInt(Constants.IS_FIRST_TIME,0);
	}

	/// <summary>
	/// On the first run, saves today's date in the "MM / dd / yyyy" format and returns 0. On later
	/// runs, parses the saved date and today's date in that same format, stores the whole-day
	/// difference in AdCounterInDays and returns it. For example, a date saved ten days earlier
	/// yields 10. Formatting today as a date string drops the time of day, so the subtraction
	/// always gives whole days.
	/// </summary>
	public static  int getDateDifferencesforAd()
	{
		if(PlayerPrefs.GetString("AppStartDate",Constants.EMPTY_STRING).Equals(Constants.EMPTY_STRING))
		{
			string date=System.DateTime.Now.ToString("MM / dd / yyyy");
			PlayerPrefs.SetString("AppStartDate",date);
			return Constants.INT_ZERO;
		}
		else
		{
			System.DateTime starDate=(System.DateTime.ParseExact(PlayerPrefs.GetString("AppStartDate",Constants.EMPTY_STRING),"MM / dd / yyyy",System.Globalization.CultureInfo.CurrentCulture));
			System.DateTime today=(System.DateTime.ParseExact(System.DateTime.Now.ToString("MM / dd / yyyy"),"MM / dd / yyyy",System.Globalization.CultureInfo.CurrentCulture));
			int days=(int)(today-starDate).TotalDays;
			PlayerPrefs.SetInt("AdCounterInDays",days);
			return days;
		}
	}

	// This will return the type of touch detction on the items..
	public sc_kTouchType getTouchDetectionType()
	{
		return touchDetectionType_;
	}

	/// <summary>
	/// Passes the pet and target cell to the pet manager, then clears the purchase holder and
	/// proposedObject_. Its result is always false, so confirmAnimalAddition never reopens the shop
	/// after a pet.
	/// </summary>
	bool addPetObject(SCUIPet animal,GridPoint GLoc)
	{
		bool shouldRethrow_delegate = false;
		SCGameState.sharedGameState().getPetManager().checkAndAddPet(animal, GLoc);
		animal.removeBorders ();
		if(purchaseObjInfo_)
		{
			purchaseObjInfo_ = null;
		}	
		proposedObject_ = null;
		return shouldRethrow_delegate;
	}

	/// <summary>
	/// Shows the no-internet popup, marks the popup manager as showing a popup and refreshes its
	/// touch status; onCloseInternetPopUp reverses both.
	/// </summary>
	public void CheckInternetPopUp()
	{
		internetPop.SetActive (true);
		SCGameState.sharedGameState().getPopUpManager().setIsShowingPopup(true);
		SCGameState.sharedGameState().getPopUpManager().setTouchStatus();
	}

	public void onCloseInternetPopUp()
	{
		SoundManager.sharedSoundManager().playButtonTapMusic();
		internetPop.SetActive (false);
		SCGameState.sharedGameState().getPopUpManager().setIsShowingPopup(false);
		SCGameState.sharedGameState().getPopUpManager().setTouchStatus();
	}

	/// <summary>
	/// Chooses one of three paths: start match three when the asset bundle is already downloaded;
	/// show the internet popup when offline; otherwise ask the player to confirm the download.
	/// </summary>
	public void ShowMatchTree()
	{
		if(Match3AssetsBundleDownload.instance.ifAssetsBundleDownloaded())
		{
			ShowMatch3Cort();
		}
		
		else if (SCUtil.GetIsInternetConnected() == false)
		{
			CheckInternetPopUp();
			Match3DialogText.text = ELLocaleManager.EL_LOCAL_VALUE (Constants.MATCH_THREE_INTERNET_POPUP);
		}
		else
		{
			MatchThreeDownloadPopUp.SetActive (true);
			Match3DownloadText.text = ELLocaleManager.EL_LOCAL_VALUE (Constants.MATCH_THREE_GAME_LOADING);
		}
	}

	/// <summary>
	/// The match-three button stays non-interactable while the bundle downloads, and the progress
	/// bar is shown before the download starts.
	/// </summary>
	public void OnYesPressed()
	{
		MatchThreeButton.interactable = false;
		Match3AssetsBundleDownload.instance.ProgressBarBase.SetActive (true);
		Match3AssetsBundleDownload.instance.DownloadAssetsBundle ();
		SoundManager.sharedSoundManager().playButtonTapMusic();
		MatchThreeDownloadPopUp.SetActive(false);
		SCGameState.sharedGameState().getPopUpManager().setIsShowingPopup(false);
		SCGameState.sharedGameState().getPopUpManager().setTouchStatus();
	}

	public void OnNoPressed()
	{
		SoundManager.sharedSoundManager().playButtonTapMusic();
		MatchThreeDownloadPopUp.SetActive(false);
		SCGameState.sharedGameState().getPopUpManager().setIsShowingPopup(false);
		SCGameState.sharedGameState().getPopUpManager().setTouchStatus();
	}

	/// <summary>
	/// Waits half a second, then applies the saved language code; -1 is passed when no code has
	/// been stored.
	/// </summary>
	public IEnumerator UpdateLanguageFirstTime()
	{
		yield return new WaitForSeconds(0.5f);
		SCUtil.changeCurrentLanguageWith((kVGLangugaeCode)PlayerPrefs.GetInt("currentLangCode", -1));
	}

	/// <summary>
	/// Marks match three as playing, so OnApplicationPause skips scheduling notifications. It then
	/// switches music to the match-three setting, instantiates the bundle's prefab at the origin
	/// and hides the farm camera, environment and UI.
	/// </summary>
	public void ShowMatch3Cort()
	{
		SCGameQuit.sharedInstance.PlayingMatchThree = true;	
		MatchThreeButton.interactable = false;
		SoundManager.sharedSoundManager().SetBackgroundMusicForMatch3(0);
		ClonedMatch3Object = (GameObject)Instantiate(Match3AssetsBundleDownload.instance.Match3Prefab, new Vector3(0, 0, 0), Quaternion.identity);
		mainCamera_.SetActive(false);
		environment_.SetActive(false);
		FarmDayUI.SetActive(false);
	}

	/// <summary>
	/// Clears the showing flags right away; the scene teardown happens one second later in
	/// HideMatch3Cort with the same win result.
	/// </summary>
	public void HideMatchTree(bool isWin)
	{
		Constants.MatchThreeShowing = false;
		PlayerPrefs.SetInt("IS_COMING_FROM_MATCH3", 0);
		StartCoroutine(HideMatch3Cort(isWin));
	}

	/// <summary>
	/// Tears down the running instance and restores the farm without delay, reports a non-win to
	/// the control layer, and then calls ShowMatch3Cort, which creates a fresh instance.
	/// </summary>
	public void RestartMatchThree()
	{
		Destroy(ClonedMatch3Object);
		environment_.SetActive(true);
		mainCamera_.SetActive(true);
		FarmDayUI.SetActive(true);
		Constants.MatchThreeShowing = false;
		if (SoundManager.sharedSoundManager().isBackgroundMusicOn())
		{
			SoundManager.sharedSoundManager().SetBackgroundMusicForMatch3(1);
		}	
		SCControlLayer.sharedControlLayer().hideMatch3(false);
		ShowMatch3Cort();
	}

	/// <summary>
	/// Reverse of ShowMatch3Cort after a one-second wait. Farm music is restored only when
	/// background music is on.
	/// </summary>
	public IEnumerator HideMatch3Cort(bool isWin)
	{
		yield return new WaitForSeconds(1);
		Destroy(ClonedMatch3Object);
		environment_.SetActive(true);
		mainCamera_.SetActive(true);
		FarmDayUI.SetActive(true);
		if (SoundManager.sharedSoundManager().isBackgroundMusicOn())
		{
			SoundManager.sharedSoundManager().SetBackgroundMusicForMatch3(1);
		}	
		SCControlLayer.sharedControlLayer().hideMatch3(isWin);
	}
	
	/// <summary>
	/// Commits a dragged animal or pet at modelPoint. Pets go to addPetObject and other animals go
	/// to addAnimal. During the chicken tutorial, once the purchase action is done, success is
	/// forced to false so the shop is not reopened. Posting is resumed at the end even when no
	/// animal was proposed.
	/// </summary>
	public void confirmAnimalAddition(GridPoint modelPoint)
	{
		if(proposedObject_ && proposedObject_ is SCUIAnimal)
		{
			bool addedSuccessfully = false;
			if(proposedObject_.getObjectType() == sc_kObjectType.sc_kObjectTypePets)
			{
				addedSuccessfully = addPetObject((SCUIPet)proposedObject_,modelPoint);
			}
			else
			{
				addedSuccessfully = addAnimal((SCUIAnimal)proposedObject_,modelPoint);
				SCTutorialManager tutorialManager = SCGameState.sharedGameState().getTutorialManager();
				bool isChickenTutActive = tutorialManager.isTutorialActive();
				bool isActionDone = tutorialManager.isDone(kTutorialStep.kTutorialChickenPurchaseAction);

				if(isChickenTutActive && isActionDone)
				{
					addedSuccessfully = false;
				}
			}			
			
			if(addedSuccessfully)
			{
				// addAnimal returns true only when the habitant still has room after this animal,
				// so the shop reopens only in that case and the player can buy another.
				SCControlLayer.sharedControlLayer().openShop(kGShopsCategoryType.kGRecentlyOpenedShop, "");
			}
		}

		SCGameState.sharedGameState().resumePosting();
	}

	/// <summary>
	/// Refreshes the shared attribute window. The focused attribute window and the tutorial arrow
	/// are updated only when one is open.
	/// </summary>
	public void refreshAttributeWindow()
	{
		SCAttributeWindow.Instance.populateUI(Vector3.zero,true);
		if(attributeWindow_)
		{
			showResourceNeedOnCollide = true;
			attributeWindow_.populateUI(Vector2.zero,true);
			adjustTutorialArrowPositionOnAttributWindow();
		}
	}
	
	public void updateGridLabelLanguage()
	{
	
	}
	
	/// <summary>
	/// Active only during the tutorial after the chicken-purchase visual step: the arrow points at
	/// Finish Now when a speed-up is offered, otherwise at the attribute window itself.
	/// </summary>
	public void adjustTutorialArrowPositionOnAttributWindow()
	{
		SCTutorialManager tutorialManager = SCGameState.sharedGameState().getTutorialManager();
		bool isVisualDone = tutorialManager.isDone(kTutorialStep.kTutorialChickenPurchaseVisual);
		
		if(tutorialManager.isTutorialActive() && isVisualDone)
		{
			if(attributeWindow_.isSpeedUpOptionAvailable())
			{
				tutorialManager.updateArrowPosition(kTutorialArrowContainerType.kContainerAttributeFinishNow);
			}
			else
			{
				tutorialManager.updateArrowPosition(kTutorialArrowContainerType.kContainerAttributeWindow);
			}
		}
	}
	
	/// <summary>
	/// Places the dragged animal into the habitant at GLoc, if there is one. Type mismatch and a
	/// full habitant only show a message; a missing habitant also destroys the dragged object. On
	/// success the animal is paid for and the result tells whether room remains. For example, with
	/// count 1 and limit 3 the animal is added and (1+1)&lt;3 returns true; with count 2 it returns
	/// false. Every path removes borders and clears the purchase holder and proposedObject_.
	/// </summary>
	public bool addAnimal(SCUIAnimal animal,GridPoint GLoc)
	{
		bool retValue = false;
		
		bool shouldRethrow = false;
		SCUIObject obj = getGridController().getUIObjectAtModelPoint(GLoc);
		if( obj != null && obj is SCUIHabitant)
		{
			SCUIHabitant habitant = (SCUIHabitant)obj;
			SCAnimal animalModel = (SCAnimal)animal.getobjectModel();
			SCHabitant habitantModel = (SCHabitant)obj.getobjectModel();
			if(animalModel.getAnimalType() == habitantModel.getHabitatType())
			{
				int animalCount = habitantModel.getAnimalCount();
				int habitantLimitCount = habitant.getAnimalLimitCount();
				if(animalCount < habitantLimitCount)
				{
					SCTutorialManager tutorialManager = SCGameState.sharedGameState().getTutorialManager();
					kTutorialStep step = (kTutorialStep)SCGameState.sharedGameState().getUser().getTutorialStep();
					SCGameState.sharedGameState().stopPosting (); // This will stop the posting mechanism...
					// While the tutorial is on the chicken-purchase step, placing a hen advances
					// that step's counter.
					if(step == kTutorialStep.kTutorialChickenPurchaseAction && animalModel.getAnimalType() == sc_kAnimalType.sc_kAnimalTypeHen)
					{
						tutorialManager.updateCounter(step);
					}
					SCGameState.sharedGameState().stopPosting (); // This will stop the posting mechanism...
					((SCUIHabitant)obj).addAnimalToHabitant(animal);
					// Must run before proposedObject_ is cleared below, because
					// purchaseProposedObject reads the product and position from proposedObject_.
					purchaseProposedObject();
					SCGameState.sharedGameState().resumePosting ();
					retValue = (animalCount + 1) < habitantLimitCount;
				}
				else
				{
					SC.Log("Over limit animals can not add in habitant");
					addBubbleLabel(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_ANIMAL_MAX_LIMIT),obj.transform.position,0f,350f);
				}
			}
			else
			{
				SC.Log("Habitant can not manage the animal type");
			
				string ElLocalCharTxt = ELLocaleManager.EL_LOCAL_VALUE_CHAR("CAN_NOT_MANAGE");
				string space = " ";
				string strReplace = ElLocalCharTxt + space + animal.getAnimalTypeString();
			
				addBubbleLabel(strReplace,obj.transform.position,0f,350f);
			}		
		}
		else
		{
			// No habitant under the drop point: the message appears at that cell's world position,
			// and the dragged object is destroyed instead of being placed on open ground.
			SC.Log("PLACE ANIMALS IN PENS!");
			Vector2 GLoc_vec = SCSettings.GetPositionAtGridPoint(GLoc);
			addBubbleLabel(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_PLACE_IN_PENS),GLoc_vec,0f,350f);
			animal.removeBorders();
			// This will make sure that the proposed object go back to the position from where its purchased...
			shouldRethrow = true;
			// This proposed object has to destroy because its indentified that it cant be placed as far as habitant is concern...
			Destroy(proposedObject_.gameObject);
		}
		
		if(!shouldRethrow)
		{
			animal.removeBorders();
			shouldRethrow = false;
		}
		
		if(purchaseObjInfo_)
		{
			purchaseObjInfo_=null;
		}
		proposedObject_ = null;

		return retValue;
	}
	
	
	/// <summary>
	/// Single-tap entry point. It clears any current selection, ignores taps while the train moves
	/// during the tutorial, and then does one of two things. With nothing proposed, the raccoon,
	/// then a grid object, then the earn-currency board and special objects get the tap. With an
	/// object proposed, the tap commits it through confirmAnimalAddition or confirmMove.
	/// </summary>
	public void singleTouchEventAtModelPoint(GridPoint modelPoint, Vector2 pixelPoint)
	{
		SCGameState.sharedGameState().getFarmManager().getCurrentFarm();
		if(selectedObject_!=null)
		{
			hideSelectionBar();
			selectedObject_ = null;
		}
		
		// All taps are ignored while the train moves during the tutorial, so the selection is
		// cleared but nothing new is opened.
		if(SCGameState.sharedGameState().getTrainOrdersManager().isTrainMovingDuringTutorial())
		{
			return;
		}
				
		bool handlerStatus = false;
		if(proposedObject_==null) // This implies that there is no object currently in consideration(there for proposing the valid location)...
		{
			if(racon != null)
			{
				if ( racon.handleSingleTouchEvent(modelPoint, pixelPoint) ) 
				{
					return;
				}
			}

			// Lets look if the single touch has occured on any of the BGPatch and UIObjects...
			SCUIObject touchedObject = petsGridController_.findObjectInGridTouchWindowNearModelPointAndTouchPoint(modelPoint,pixelPoint);
			
			if(touchedObject != null)
			{
				// Obstacles and trees that are already being removed ignore taps.
				if((touchedObject.getObjectType() == sc_kObjectType.sc_kObjectTypeObstacle && ((SCUIObstacle)touchedObject).getCurrentState() == sc_kObstacleState.sc_kObstacleStateRemoving)
					|| (touchedObject.getObjectType() == sc_kObjectType.sc_kObjectTypeTree && ((SCUITree)touchedObject).getCurrentState() == sc_kTreeState.sc_kTreeStateRemoving))
				{
					return;
				}
				 
				// While a tutorial runs, only objects flagged for tutorial mode respond to taps.
				if(SCGameState.sharedGameState().getTutorialManager().isTutorialActive() && !touchedObject.isInTutorialMode())
				{
					return;
				} 
				
				// Ok making the required method call on the UIObject..
				handelClickOnObjects(touchedObject);

				sc_kObjectType objectType = touchedObject.getObjectType();
				switch(objectType)
				{
					// Decorations, decoration barns and storages, and the home get only the
					// generic click handling above.
					case sc_kObjectType.sc_kObjectTypeDecoration:
					case sc_kObjectType.sc_kObjectTypeDecorationBarn:
					case sc_kObjectType.sc_kObjectTypeDecorationStorage:
					case sc_kObjectType.sc_kObjectTypeHome:
						break;
					case sc_kObjectType.sc_kObjectTypePatch:
					case sc_kObjectType.sc_kObjectTypeMaker:
					case sc_kObjectType.sc_kObjectTypeAnimal:
					// Patches, makers, animals and obstacles become the selection, open an
					// attribute window at the tap and have the camera focus on them.
					case sc_kObjectType.sc_kObjectTypeObstacle:
					{
						// Ok if we are unable to identify the opeartion then we are assuming that user want to show the attributes window...
						touchedObject.setObjectTouchState(sc_kObjectTouchState.sc_kObjectTouchStateShowAttribute);
						selectedObject_ = touchedObject;
						createAttributeWindow (pixelPoint);

						touchedObject.getObjectSize();
						BitBenderGames.FocusCameraOnItem.Instance.FocusCameraOnTarget(touchedObject.transform.position);
					}
					break;
					case sc_kObjectType.sc_kObjectTypeTree:
					{
						touchedObject.setObjectTouchState(sc_kObjectTouchState.sc_kObjectTouchStateShowAttribute);
						selectedObject_ = touchedObject;
						var tree = (SCTrees)touchedObject.getobjectModel();
						// Trees become the selection in every mode but open their window only in
						// production mode, not while visiting a neighbour.
						if(SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeProduction)
						{
							createAttributeWindow(pixelPoint);
						}
					}
					break;
					case sc_kObjectType.sc_kObjectTypePets:
					{
						((SCUIPet)touchedObject).handleSingleTouchEvent(modelPoint,pixelPoint);
					}
					break;
					case sc_kObjectType.sc_kObjectTypePetHouse:
					{
						touchedObject.setObjectTouchState(sc_kObjectTouchState.sc_kObjectTouchStateShowAttribute);
						selectedObject_ = touchedObject;
						SCUIPetHouse petHouse = (SCUIPetHouse)touchedObject;
						// An idle pet house opens the animal shop; a busy one shows its attribute
						// window.
						if(petHouse.getCurrentstate() == sc_kHabitantState.sc_kHabitantStateIdle)
						{
							SCControlLayer.sharedControlLayer().openShop(kGShopsCategoryType.kGAnimalShop);
						}
						else
						{
							createAttributeWindow(pixelPoint);
						}

					}		
					break;
					case sc_kObjectType.sc_kObjectTypeHabitant:
					{
						touchedObject.setObjectTouchState(sc_kObjectTouchState.sc_kObjectTouchStateShowAttribute);
						selectedObject_ = touchedObject;
						SCUIHabitant habitant = (SCUIHabitant)touchedObject;
						// Stays true outside tutorials. During a tutorial it holds whether the
						// chicken-purchase action is done, so until then tapping any habitant
						// opens the animal shop. After that, only an idle habitant opens the shop,
						// and a busy one focuses the camera and shows its window.
						bool isAnimalPurchaseTutorialActive = true;
						SCTutorialManager tutorialManager = SCGameState.sharedGameState().getTutorialManager();
						if(tutorialManager.isTutorialActive())
						{
							isAnimalPurchaseTutorialActive = tutorialManager.isDone(kTutorialStep.kTutorialChickenPurchaseAction);
						}
						if(habitant.getCurrentstate() == sc_kHabitantState.sc_kHabitantStateIdle || isAnimalPurchaseTutorialActive == false)
						{
							SCControlLayer.sharedControlLayer().openShop(kGShopsCategoryType.kGAnimalShop);	
						}
						else
						{
							// The habitant's world position is used for both the camera focus and
							// the window, not the raw tap point.
							Vector3 pixelPointVector = new Vector3(touchedObject.transform.position.x,touchedObject.transform.position.y,touchedObject.transform.position.z);
							BitBenderGames.FocusCameraOnItem.Instance.FocusCameraOnTarget(pixelPointVector);
				
							createAttributeWindow(pixelPointVector);
						}
					}
					break;
					default:
					{
						
					}
					break;
				}
			}
			else // Otherwise lets try to see if we can apply operation for current proposedObject_...
			{
				if(proposedObject_!=null && proposedObject_ is SCUIAnimal)
				{
					confirmAnimalAddition(proposedObject_.getObjectLocation());
				}
				else
				{
					SCAnimalOperationController.CurrentHabitant = "";
					confirmMove();
				}
			}
		}
		else
		{
			// With an object proposed, any tap commits it: animals through confirmAnimalAddition
			// at their current location, everything else through confirmMove.
			if(proposedObject_!=null && proposedObject_ is SCUIAnimal)
			{
				confirmAnimalAddition(proposedObject_.getObjectLocation());
			}
			else
			{
				SCAnimalOperationController.CurrentHabitant = "";
				confirmMove();
			}
		}

		
		// Runs only if the tap left nothing proposed; the board decides on its own whether the
		// point hits it.
		if(proposedObject_==null)
		{
            SCEarnCurrencyBoard.getInstance().handleRewardVideoBoard(pixelPoint);
		}
		// handlerStatus stays false in this method, so this check depends only on proposedObject_
		// being null.
		if ( proposedObject_ == null && !handlerStatus ) 
		{
			// Handle Train Station..
			if (handleSpecialObjsSingleTouchEvent(modelPoint, pixelPoint ) ) 
			{
				return;
			}
		}
		
		
	}

	/// <summary>
	/// Handles objects outside the normal grid logic and returns true when one of them takes the
	/// touch. It does nothing during a tutorial. Inside the valid model area only the order truck
	/// is asked. Outside it, the train manager is asked first, then, in production mode only, the
	/// mole mine and then the dock. The first match becomes selectedObject_ and its manager handles
	/// the touch.
	/// </summary>
	bool handleSpecialObjsSingleTouchEvent(GridPoint modelPoint, Vector2 pixelPoint)
	{
		SCGameState sharedGame = SCGameState.sharedGameState();
		if (sharedGame.getTutorialManager().isTutorialActive()) {
			return false;
		}

		bool obj_status = false;
		if (SCSettings.isModelPointValid(modelPoint)) {
			SCOrderTruck orderTruck = SCOrderTruck.sharedInstance();
			if(orderTruck!=null) {
				obj_status = orderTruck.handleSingleTouchEvent(modelPoint, pixelPoint);
				if(obj_status) {
					return true;
				}
			}
		} else { // That means modelPoint is outside valid range..
			if ( sharedGame.getTrainOrdersManager().handleSpecialObjsSingleTouchEvent(modelPoint, pixelPoint) ) {
				return true;
				}
			if (sharedGame.getGameMode() == sc_kGameMode.sc_kGameModeProduction) {
				SCUIMoleMine signboard = sCUIMoleMine;
				if (signboard) {
					obj_status = signboard.confirmToucheOnMine(modelPoint, pixelPoint);
					}
				if(obj_status) {
					selectedObject_ = signboard;
					sharedGame.getMoleMineManager().handleTouchOnMoleMine(pixelPoint);
					return true;
					}

				SCUIDock _dock = sCUIDock;
				if(_dock) {
					obj_status = _dock.confirmToucheOnMine(modelPoint, pixelPoint);
				}
				if(obj_status) {
					selectedObject_ = _dock;
					sharedGame.GetDockManager().handleTouchOnDock(pixelPoint);
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Outside neighbour visits, shows a "coming soon" message and ripple effect for two cell
	/// regions. For example, (95, 40) matches the first region, and (48, 34) matches the second.
	/// (48, 36) matches neither, because y must be 33 to 35 when x is 48 or 49.
	/// </summary>
	private void comingSoonClicks(GridPoint modelPoint, Vector3 pos1)
	{
		if(SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeVisitingNeighbor)
		{
			return;
		}
		int x = modelPoint.x;
		int y = modelPoint.y;
		Vector3 pos = SCSettings.GetPositionAtGridPoint(modelPoint);
		if( (x > 93 && y > 32) || ( (x == 48 || x == 49) && (y > 32 && y < 36) ) )
		{
			addBubbleLabel(ELLocaleManager.EL_LOCAL_VALUE_CHAR("MESSAGE_COMING_SOON"),pos,0f,350f);
			SCParticlesManager.Instance.PlayRipplesParticles(pos);
		}
	}

	// This method will be called when we need to propose UIObject for dragging...
	public void objectSelectTouchEventAtModelPoint(GridPoint modelPoint, Vector2 pixelPoint)
	{
		// Growing-crop tracking is reset before any selection change.
		SCGameState.sharedGameState().getFarmManager().getCurrentFarm().resetGrowingCropsArray();
		if(proposedObject_==null)
		{
			if(selectedObject_==null) // No object was selected for movement then we should return now...
			{
				return;
			}
			
			if(selectedObject_ && selectedObject_.getObjectType() == sc_kObjectType.sc_kObjectTypeTree && ((SCUITree)selectedObject_).getCurrentState() == sc_kTreeState.sc_kTreeStateRemoving)
			{
				return;
			}
			
			// This means that nobody has any object proposed for operation...
			if(selectedObject_!=null && selectedObject_.getIsMovable())
			{
				// The selection is moved into proposedObject_ and selectedObject_ is cleared, so
				// the next tap goes to the commit path in singleTouchEventAtModelPoint.
				proposedObject_ = selectedObject_;
				// Lets open the attributes window item...
				createAttributeWindow(proposedObject_.transform.position);
			
				// This will declare the object as selected one and the user will have some options related to the selected object.
				// The options are -- confirm the move... || cancel the move...
				selectedObject_ = null;
				proposedObject_.selectForMoving();
			}
		}
		else
		{
			confirmMove();
			proposedObject_ = null;
		}
	}
   
    /// <summary>
    /// Removes the borders of the selected and proposed objects and closes the attribute window if
    /// one is open. Once the chicken-purchase action is done in an active tutorial, the tutorial
    /// arrow returns to the grid. proposedObject_ is not cleared here.
    /// </summary>
    public void removeAttributeWindow(bool shouldObjectNull = false)
	{
		if(selectedObject_)
			selectedObject_.removeBorders();
		if (attributeWindow_)
		{
			if(proposedObject_)
				proposedObject_.removeBorders();
			SCTutorialManager tutorialManager = SCGameState.sharedGameState().getTutorialManager();
			bool isVisualDone = tutorialManager.isDone(kTutorialStep.kTutorialChickenPurchaseAction);
			
			if(tutorialManager.isTutorialActive() && isVisualDone)
			{
				tutorialManager.placeArrowOnGrid();
			}
			
			
			attributeWindow_.RemoveAttributeWindow();
		}
	}
	
	// This will from where the upgrade button on attribute window is pressed..
	public void hideAttributeWindow()
	{
		if (attributeWindow_)
		{
			if(selectedObject_)
				selectedObject_.removeBorders();
			if(proposedObject_)
				proposedObject_.removeBorders();
			attributeWindow_.RemoveAttributeWindow();
		}
	}
	
	/// <summary>
	/// The timer window opens only when the popup manager accepts another popup; otherwise the call
	/// does nothing.
	/// </summary>
	public void createTimerWindow(sc_kObjectType objectType)
	{
		if(SCGameState.sharedGameState().getPopUpManager().canAdd())
		{
			timerWindow_.gameObject.SetActive(true);			
			timerWindow_.initUI((int)objectType);	
			showResourceNeedOnCollide = true;	
		}
	}
	
	/// <summary>
	/// The information box is hidden even when there is no timer window.
	/// </summary>
	public void removeTimerWindow(bool shouldObjectNull = true)
	{	SCControlLayer.sharedControlLayer().hideInformationBox();
		if (timerWindow_)
		{
			timerWindow_.gameObject.SetActive(false);			
		}
	}

	/// <summary>
	/// Returns false for null, and for the orders board before the truck-collect tutorial step
	/// unless the board is in tutorial mode. Otherwise it plays the bubble effect and returns the
	/// object's own click result.
	/// </summary>
	public bool handelClickOnObjects(SCUIObject clickedObject)
	{
		if(clickedObject == null)
		{
			return false;
		}
		
		bool isTruckTutorialDone = SCGameState.sharedGameState().getTutorialManager().isDone(kTutorialStep.kTutorialTruckCollectAction);
		if(clickedObject.getObjectType() == sc_kObjectType.sc_kObjectTypeOrdersBoard && !isTruckTutorialDone && !clickedObject.isInTutorialMode())
		{
			return false;
		}

		clickedObject.applyBubbleEffect();
		bool handled = clickedObject.handelClickOnObject();
		
		return handled;
	}
	
	/// <summary>
	/// Clears the selected operation, then opens the shared attribute window at pixelPoint if the
	/// popup manager allows it and moves the tutorial arrow onto it.
	/// </summary>
	public void createAttributeWindow(Vector3 pixelPoint)
	{
		sharedMainController().selectedOperation_=null;
		if( SCGameState.sharedGameState().getPopUpManager().canAdd())
		{
			attributeWindow_ = SCAttributeWindow.Instance.getInstance(pixelPoint);
			attributeWindow_.CredateAttributeWindow();
			showResourceNeedOnCollide = true;
			adjustTutorialArrowPositionOnAttributWindow();
		}
	}

	/// <summary>
	/// Waits one second so the loaded scene settles, then resumes any pending tutorial.
	/// </summary>
	public IEnumerator ResumeTutorialAfterDelay(SCTutorialManager _tutorialManager)
	{
		yield return new WaitForSeconds(1);

		_tutorialManager.resumeTutorialsIfPending();
	}
	
	/// <summary>
	/// Builds the scene from the current farm model, in order: trees, expansions (on the extended
	/// grid), decorations, featured items, habitats with their animals, pet houses with pets and
	/// bowls, makers with slots, patches with crops, and then barns and silos outside neighbour
	/// visits. NPCs and the peddler come next, then obstacles. The truck state, orders, boundaries,
	/// tutorial resume, posting and startup popups follow, and the objects are already on the grid
	/// when posting starts. Each created object gets the same sort value and is registered on its
	/// grid at its stored location and size.
	/// </summary>
	public void loadObjects()
	{
		SC.Log("Application SCMainController.loadObjects");
		SCFarmManager fManager = SCGameState.sharedGameState().getFarmManager();
		ELArray objects = fManager.getCurrentFarm().getTreesR();
		
		if(objects!=null)
		{
			for(int i=0; i< objects.count();i++)
			{
				SCObject obj = (SCObject)objects.getValueAtIndex(i);
				if(obj != null)
				{
					
					SCUIObject ob = SCUIObjectFactory.createUIObjectFromModelR(obj);
					if(ob!=null)
					{
						ob.reOrder(6035);
						gridController_.updateObjectAreaGrid(ob,ob.getObjectLocation(),ob.getObjectSize());
						ob.replaceImagewithCCbi();
					}
				}
			}
		}
		
		// Expansions are registered on the extended grid, not the main grid, so
		// removeExpandadObject removes them from there.
		ELArray expansions = fManager.getCurrentFarm().getExpanionR();
		
		if(expansions!=null)
		{
			for(int i=0; i< expansions.count();i++)
			{
				SCObject obj = (SCObject)expansions.getValueAtIndex(i);
				
				if(obj != null)
				{
					SCUIObject ob = SCUIObjectFactory.createUIObjectFromModelR(obj);
					if(ob!=null)
					{
						ob.reOrder(6035);
						extendedGridController_.updateObjectAreaGrid(ob, ob.getObjectLocation(),ob.getObjectSize());
					}
				}
			}
		}
		
		ELArray decorations = fManager.getCurrentFarm().getDecorations();
		
		if(decorations!=null)
		{
			for(int i=0; i< decorations.count();i++)
			{
				SCObject obj = (SCObject)decorations.getValueAtIndex(i);
				
				if(obj != null)
				{
					SCUIObject ob = SCUIObjectFactory.createUIObjectFromModelR(obj);
					if(ob!=null)
					{
						ob.reOrder(6035);
						gridController_.updateObjectAreaGrid(ob,ob.getObjectLocation(),ob.getObjectSize());
					}
				}
			}
		}
		
		ELArray featuredItems = fManager.getCurrentFarm().getFeaturedItems();
		
		
		if(featuredItems!=null)
		{
			for(int i=0; i< featuredItems.count();i++)
			{
				SCObject obj = (SCObject)featuredItems.getValueAtIndex(i);
				
				if(obj != null)
				{
					SCUIObject ob = SCUIObjectFactory.createUIObjectFromModelR(obj);
					if(ob!=null)
					{
						ob.reOrder(6035);
						gridController_.updateObjectAreaGrid(ob,ob.getObjectLocation(),ob.getObjectSize());
					}
				}
			}
			
			// Runs once after all featured items are on the grid, so the orders board can be
			// refreshed.
			SCGameState.sharedGameState().getTruckOrderManager().updateOrdersBoard();
		}
		
		ELArray habitats = fManager.getCurrentFarm().getHabitatsR();
		//habitants
		if(habitats!=null)
		{
			for(int i=0; i< habitats.count();i++)
			{
			 	SCObject obj = (SCObject)habitats.getValueAtIndex(i);
				
				if(obj != null)
				{
					SCUIObject ob = SCUIObjectFactory.createUIObjectFromModelR(obj);
					if(ob!=null)
					{
						ob.reOrder(6035);
						gridController_.updateObjectAreaGrid(ob,ob.getObjectLocation(),ob.getObjectSize());
						((SCUIHabitant)ob).populateAnimalsFromServer();						
					}
				}
			}
		}

		ELArray petHouses = fManager.getCurrentFarm().getPetHousesR();
        //Pethouses
        if (petHouses != null)
        {
            for (int i = 0; i < petHouses.count(); i++)
            {
                SCObject obj = (SCObject)petHouses.getValueAtIndex(i);

                if (obj != null)
                {
                    SCUIObject ob = SCUIObjectFactory.createUIObjectFromModelR(obj);
                    if (ob != null)
                    {
                        ob.reOrder(6035);
                        gridController_.updateObjectAreaGrid(ob, ob.getObjectLocation(), ob.getObjectSize());
                        SCUIPetHouse PetUI = (SCUIPetHouse)ob;
                        PetUI.populatePetsFromServer();
                        PetUI.populatePetBowls();
                    }
                }
            }
        }
        
		ELArray makers = fManager.getCurrentFarm().getMakersR();
		if(makers!=null)
		{
			for(int i=0; i< makers.count();i++)
			{
				SCObject obj = (SCObject)makers.getValueAtIndex(i);
				
				if(obj != null)
				{
					SCUIObject ob = SCUIObjectFactory.createUIObjectFromModelR(obj);
					if(ob!=null)
					{
						ob.reOrder(6035);
						gridController_.updateObjectAreaGrid(ob,ob.getObjectLocation(),ob.getObjectSize());
						((SCUIMaker)ob).populateSlotsFromServer();
					}
				}
			}
		}
		
		
		
		ELArray patches = fManager.getCurrentFarm().getPatches();	
		if(patches != null)
		{
			for(int i=0; i< patches.count();i++)
			{
				SCObject obj = (SCObject)patches.getValueAtIndex(i);
				// Patches are cast to the plow-patch UI and model types to restore each crop from
				// its stored crop key.
				SCUIObject ob = SCUIObjectFactory.createUIObjectFromModelR(obj);
				if(ob!=null)
				{
					gridController_.updateObjectAreaGrid(ob,ob.getObjectLocation(),ob.getObjectSize());
					ob.reOrder(6035);
					SCUIPllowPatch pllp=(SCUIPllowPatch)ob;
					SCPllowPatch model=(SCPllowPatch)obj;
					pllp.populteCropState(model.getCropKey());
				}
			}
		}
		
		
		// While visiting a neighbour the barn and silo lists stay null, so those loops are
		// skipped.
		ELArray barns = null;
		if(SCGameState.sharedGameState().getGameMode() != sc_kGameMode.sc_kGameModeVisitingNeighbor)
		{
			barns = fManager.getCurrentFarm().getBarns();
		}
		if(barns!=null)
		{
			for(int i=0; i< barns.count();i++)
			{
				SCObject obj = (SCObject)barns.getValueAtIndex(i);
				
				if(obj != null)
				{
					SCUIObject ob = SCUIObjectFactory.createUIObjectFromModelR(obj);
					if(ob!=null)
					{
						ob.reOrder(6035);
						gridController_.updateObjectAreaGrid(ob,ob.getObjectLocation(),ob.getObjectSize());
					}
				}
			}
		}

		ELArray silos = null;
		if(SCGameState.sharedGameState().getGameMode() != sc_kGameMode.sc_kGameModeVisitingNeighbor)
		{
			silos = fManager.getCurrentFarm().getSilos();
		}
		if(silos!=null)
		{
			for(int i=0; i< silos.count();i++)
			{
				SCObject obj = (SCObject)silos.getValueAtIndex(i);
				
				if(obj != null)
				{
					SCUIObject ob = SCUIObjectFactory.createUIObjectFromModelR(obj);
					if(ob!=null)
					{
						ob.reOrder(6035);
						gridController_.updateObjectAreaGrid(ob,ob.getObjectLocation(),ob.getObjectSize());
					}
				}
			}
		}

		SCGameState gState = SCGameState.sharedGameState();
		if(gState.getGameMode() != sc_kGameMode.sc_kGameModeVisitingNeighbor)
		{
			// Lets load the NPC's...
			gState.getNPCVisitorManager().loadNPCs();		
			// Lets load the peddler...
			SCPeddlerManager.getInstance().loadPeddler();
		}

		ELArray obstacles = fManager.getCurrentFarm().getObstacles();
		
		if(obstacles!=null)
		{	  
            for (int i=0; i< obstacles.count();i++)
			{
				SCObject obj = (SCObject)obstacles.getValueAtIndex(i);
				
				if(obj != null)
				{
					Debug.Log("SCOBSTACLE++++ROBIN++++" + obj.clientId_);
					SCUIObject ob = SCUIObjectFactory.createUIObjectFromModelR(obj);
					if(ob!=null)
					{
						ob.reOrder(6035);
						gridController_.updateObjectAreaGrid(ob,ob.getObjectLocation(),ob.getObjectSize());
					}
				}
			}
		}
		
		// This part handles the truck operations for the strts of the app...
		SCTutorialManager tutorialManager = gState.getTutorialManager();
		
		
		
		if(gState.getGameMode() != sc_kGameMode.sc_kGameModeVisitingNeighbor)
		{
			SCOrderTruck orderTruck = SCOrderTruck.sharedInstance();
			// Truck start state: below the level at which the truck product becomes visible, it
			// waits to deliver after a turn; otherwise it sits in its default spot once the
			// truck-arrival tutorial step is done, or is absent before that.
			SCVGFeaturedItemProduct orderTruckProduct =(SCVGFeaturedItemProduct)VGObject.getObjectForKey("1_3_2");
			 
			if(gState.getUser().getLevel()<orderTruckProduct.getVisibleFromLevel())
			{
				orderTruck.resetTruckPosition(SCOrderTruck.kTruckStates.kSCTruckDeliverAfterTurn);
			}else if(tutorialManager.isDone(kTutorialStep.kTutorialTruckArrivalStart))
			{
				orderTruck.resetTruckPosition(SCOrderTruck.kTruckStates.kSCTruckDefault);
			}
			else
			{
				orderTruck.resetTruckPosition(SCOrderTruck.kTruckStates.kSCTruckNotPresent);
			}
		}
		
		// Lets fill up the mapped position of the orders...
		ELMap possibleOrdersMap = gState.getTruckOrderManager().getFilledPosMapR();
		// This will add an order internally to which may add an (ELMap,SCOrder) Pair...
		gState.getTruckOrderManager().addOrderToMapIfAvailable(possibleOrdersMap);
		addFarmBoundaries();

        StartCoroutine(ResumeTutorialAfterDelay(tutorialManager));
	
		bool tutorialTrainIntroDone = tutorialManager.isDone(kTutorialStep.kTutorialTrainOrderDone);
		
		// Posting starts only after every object has been loaded and registered.
		gState.startPostMechanism();
		
		// If tutorial is not pending and mode is no train orders enabled then we should consider to show this popup...
		
		bool isTutorialActive = tutorialManager.isTutorialActive();
		bool trainOrdersEnabled = SCGameState.sharedGameState().getTrainOrdersManager().isTrainOrdersEnabled();
		
		// The startup popup shows only if the daily-login note step is done, no tutorial is
		// active, it is not the case that train orders are enabled with the train intro
		// unfinished, and no startup popup is already showing. For example, with train orders
		// enabled but the intro not done, it is skipped.
		if ((tutorialManager.isDone(kTutorialStep.kTutorialDailyLoginNote)) && !isTutorialActive && !(!tutorialTrainIntroDone && trainOrdersEnabled) && !(SCGameState.sharedGameState().getPopUpManager().isShowingStartupPopUp()))
		{
			SCGameState.sharedGameState().getPopUpManager().showStartUpPopUpIfAvailable();
		}
		
		// ---- Load the train station
		SCGameState.sharedGameState().getTrainOrdersManager().loadStation();
		SCGameState.sharedGameState().getTrainOrdersManager().loadUITrain();
		
		
		SCGameState.sharedGameState().getTrainOrdersManager().showLevelUpIfRequired();
		// The earn-currency board is added once the daily-login note step is done, or once the
		// thank-you note step is done outside a neighbour visit.
		if(tutorialManager.isDone(kTutorialStep.kTutorialDailyLoginNote) || (tutorialManager.isDone(kTutorialStep.kTutorialThankYouNote) && SCGameState.sharedGameState().getGameMode() != sc_kGameMode.sc_kGameModeVisitingNeighbor))
		{
			addAndShowEarnFreeCurrencyBoard();
		}

		SCGameState.sharedGameState().getTrainOrdersManager().showLevelUpIfRequired();
		
		StartCoroutine(SCFIrstTimeLanguageCheck.instance.ShowFirstTimeLanguagePopUp());

		// Weather, the daily login raccoon, the save-button tutorial and the multiplier-pack
		// restore run only after the thank-you note step and never while visiting a neighbour.
		if(tutorialManager.isDone(kTutorialStep.kTutorialThankYouNote) && SCGameState.sharedGameState().getGameMode() != sc_kGameMode.sc_kGameModeVisitingNeighbor)
		{
			StartCoroutine(ChangeWeatherEveryTime());
			
			checkToAddDailyLoginRaccon ();
			ShowSaveButtonTutorialHandler();
			RestoreMultiPackHandler();
		}
		SCControlLayer.sharedControlLayer();
	}


    /// <summary>
    /// Places the earn-currency board at the fixed grid cell (55, 20).
    /// </summary>
    public void addAndShowEarnFreeCurrencyBoard()
    {
		SCEarnCurrencyBoard board = SCEarnCurrencyBoard.getInstance();
		
		GridPoint boardPoint = new GridPoint();
        boardPoint.x = 55;
        boardPoint.y = 20;
		board.setPositionByGridPoint(boardPoint);
	
    }

	// This will move an object to new proposed location and repopulate the gridPositions...	
	public void confirmMove()
	{
		if(proposedObject_==null)
			return;
		
		if(proposedObject_.getObjectTouchState() == sc_kObjectTouchState.sc_kObjectTouchStateSelect)
		{
			SCGameState.sharedGameState().resumePosting();
			return;
		}
		
	  
		hideSelectionBar();
		
		// lets find out the current location of the proposed object...
		// If the object is outside the borders or continaing them over the bad areas we will return the object to its original pos..
		// Else we will accept the move and move it...
		
		bool shouldSimplyUpdateGridPositions = false;
		
		GridPoint modelPoint = proposedObject_.getObjectLocation();
		SCGameState.sharedGameState().stopPosting ();
		// An x or y of 255 is treated as off-grid; setDragTouchEndLocationOfObject uses the same
		// value to detect first placement.
		if(modelPoint.x == 255 || modelPoint.y == 255 || ( purchaseObjInfo_ && (proposedObject_.getObjectTouchState() == sc_kObjectTouchState.sc_kObjectTouchStateHighlighted || proposedObject_.getObjectType() == sc_kObjectType.sc_kObjectTypeAnimal) ) )
		{
			// This implies that our proposed position is outside the valid gridArea...
			addBubbleLabel(ELLocaleManager.EL_LOCAL_VALUE_CHAR("NOT_ENOUGH_SPACE"),proposedObject_.transform.position,0f,350f);
			
			//Adjust the fence sprites based on the model location...
			adjustFenceForModelPoint(proposedObject_.getObjectLocation(),true);

			if(purchaseObjInfo_ == null)
			{
				// For an object that was already owned, the grid area at its location is updated
				// with null instead of the object; a fresh purchase is destroyed along with its
				// holder instead.
				gridController_.updateObjectAreaGrid(null,proposedObject_.getObjectLocation(),proposedObject_.getObjectSize());
			}
			else
			{
				proposedObject_.removeBorders();
				Destroy(proposedObject_.gameObject);
				purchaseObjInfo_ = null;
			}
			proposedObject_.removeBorders();
			Destroy(proposedObject_);
			proposedObject_=null;
			SCControlLayer.sharedControlLayer().openShop(kGShopsCategoryType.kGRecentlyOpenedShop);
			SCGameState.sharedGameState().resumePosting();
			return;
		}
		else
		{
			// A shop purchase that is not highlighted is written into the grid before being paid
			// for.
			if(purchaseObjInfo_ && proposedObject_.getObjectTouchState() != sc_kObjectTouchState.sc_kObjectTouchStateHighlighted)
			{
				gridController_.updateObjectAreaGrid(proposedObject_,proposedObject_.getObjectLocation(),proposedObject_.getObjectSize());
			}
		}
		
 
		// First we will see if the new model is fresh and needs purchase to be confirmed...
		if(proposedObject_.isNewCreation_== true)
		{
			// Inventory is tried first. shouldSimplyUpdateGridPositions becomes true only when a
			// stored copy is actually consumed. If the item exists but consuming fails, or it is
			// absent, the object is bought instead.
			string skey = proposedObject_.modelObject_.getStoreKey();
			// Before actually deducting the currency for this proposed object try to see if object is already available in the user's account...
			if(SCGameState.sharedGameState().getInventoryManager().isItemExistInInventory(skey))
			{
				if(!SCGameState.sharedGameState().getInventoryManager().consumeItemForKey(skey,1))
				{
					// The item is not consumed successfully from the inventory so lets go with paying for it...
					purchaseProposedObject();
				}
				else
				{
					shouldSimplyUpdateGridPositions = true;
				}
			}
			else
			{
				purchaseProposedObject();
			}
		}
		
		// Now we will see if the current proposed object is moved successfully...
		GridPoint finalLocation = proposedObject_.getObjectLocation();
   		proposedObject_.resetHighlight();

		Vector2 newPosition = SCSettings.GetPositionAtGridPoint(finalLocation);
		proposedObject_.confirmMoveModelAndUIObjectToLoction(finalLocation,newPosition,shouldSimplyUpdateGridPositions);
		
		bool proposedMoveOfObject = false;
		// Compares with the location where the move started. The old cell's fences are adjusted
		// only when the object actually moved; the final cell's fences are always adjusted.
		if(proposedObject_.objSelectStartLoc_.x != finalLocation.x || proposedObject_.objSelectStartLoc_.y != finalLocation.y)
		{
			proposedMoveOfObject = true;
		}
		// Lets update the fence sprites based on the model location...
		if(proposedMoveOfObject)
			adjustFenceForModelPoint(proposedObject_.objSelectStartLoc_,proposedMoveOfObject);
			
		adjustFenceForModelPoint(proposedObject_.getObjectLocation(),proposedMoveOfObject);
			
		proposedObject_.reOrder(6035);
		
		proposedObject_.removeBorders();
		removeAttributeWindow();
		proposedObject_ = null;
		SCGameState.sharedGameState().resumePosting();
	
	}
	
	// This method will be used to adjust the fences elements on the model...
	void adjustFenceForModelPoint(GridPoint point,bool postDelta = true)
	{
		if(proposedObject_ == null)
			return;
		if(proposedObject_.getObjectType() != sc_kObjectType.sc_kObjectTypeDecoration)
			return;
		
		SCUIDecoration decoration_ = proposedObject_ as SCUIDecoration;
		
		GridPoint prevLocation = decoration_.getCurrentLocation();
		proposedObject_.setCurrentLocation(point);
		if(prevLocation.x >=0 && prevLocation.y>=0)
		{
			decoration_.adjustFence(prevLocation,true,true,postDelta);
		}
		// Lets adjust the fence elments based on the model...
		decoration_.adjustFence(point,true,true,postDelta);
	}
	
	// This method will return the current status of the dragging mode...
	public bool isObjectDraggingMode(GridPoint modelPoint, Vector2 pixelPoint)
	{
		if(proposedObject_ == null)
			return false; // there is no object previously picked so current state can never be the object dragging...
		
		// Checking if it is my touch or not...
		if(!proposedObject_.isMyTouch(pixelPoint))
		{
			if( ! proposedObject_.isNewCreation_)
			{	// we should set the state of the view to ideal...
				proposedObject_.setObjectTouchState(sc_kObjectTouchState.sc_kObjectTouchStatIdle);			
			}
			
			if( ! (proposedObject_ is SCUIAnimal) )
			{
				confirmMove();	
			}
			return false;
		}
		else // Lets move the proposed object as user is supposed to be trying to move the proposed object now...
		{
			if( proposedObject_.getObjectTouchState() != sc_kObjectTouchState.sc_kObjectTouchStateHighlighted)
			{
				proposedObject_.setObjectTouchState(sc_kObjectTouchState.sc_kObjectTouchStateReadyToMove);	
			}
			SCGameState.sharedGameState().stopPosting ();
		}
		return true;
	}
	
	// This method will assume that users touch has ended so we may able to end the dragging mode..
	public bool setDragTouchEndLocationOfObject(GridPoint modelPoint)
	{
		if(proposedObject_ is SCUIAnimal)
		{
			confirmAnimalAddition(modelPoint);
			
			return true; 
		}
		else
		{
			// If the opeartion is not already performed on the proposedObject then we will be updating the proposedObject...
			if(proposedObject_.getObjectTouchState() != sc_kObjectTouchState.sc_kObjectTouchStateHighlighted)
			{
				// This will calculate the new Position of the UIObject as per the currentModelPoint touched...
				Vector2 newPoint = SCSettings.GetPositionAtGridPoint(modelPoint);
			
				GridPoint curPoint = proposedObject_.getObjectLocation();
				//check to see if point is ok to proceed
				if(curPoint.x == 255 || curPoint.y == 255 ||  proposedObject_.isNewCreation_)
				{
					// This object is being placed for the first time...
					gridController_.updateObjectAreaGrid(proposedObject_,modelPoint,proposedObject_.getObjectSize());
				}
				else
				{
					// This object was already there we will just update the position...
					gridController_.moveSCUIObjectInObjectAreaGrid(proposedObject_.getObjectLocation(),modelPoint);
				}
			
				// This method will propose the movement of object to a new position...
				proposedObject_.proposeMoveModelAndUIObject(modelPoint,newPoint);

				if(proposedObject_.isNewCreation_ == true)
				{
					return false;
				}
				else  // This is for showing the highlight on the object when object is picked up for rearranging the things do...
				{
					return true;
				}
			}
			else
			{
				return false; // And proposed object continues to be in fresh purchase status...
			}
		}
	}
	
	// This method will create an UIObject on the passed position then add that to scene
	// by it and then assume that to be a proposed object and bringing it on 
	// dragging mode so that user can pick that object and move it over some valid position...
	public void createAndProposeUIObject(VGObject vgObject, sc_kObjectType objType, Vector2 pTouch)
	{
		if(proposedObject_ != null)
		{
			if(proposedObject_.isNewCreation_)
			{
				proposedObject_.removeBorders();
				Destroy(proposedObject_.gameObject);
				proposedObject_ = null;
			}
			else
			{
				proposedObject_.setObjectTouchState(sc_kObjectTouchState.sc_kObjectTouchStatIdle);	
				confirmMove();	
			}
		}
		
		GridPoint modelPoint = SCSettings.GetGridPointFromScreenPosition(pTouch);
		
		// Lets create the UIObject from the VGObject...
		SCUIObject mObj = SCUIObjectFactory.createObject(vgObject, modelPoint,pTouch,objType);
		
 		// Now add it to the field and then assume it to the progress mode...
		isObjectDraggingMode_	= true;
		addAndProposeObject(mObj);
	}

	/// <summary>
	/// Same flow as createAndProposeUIObject, but the object always starts at grid cell (84, 42),
	/// whatever the touch position, and is written into the grid right away.
	/// </summary>
	public void AddSeaFood(VGObject vgObject, sc_kObjectType objType, Vector2 pTouch)
	{
		if(proposedObject_ != null)
		{
			if(proposedObject_.isNewCreation_)
			{
				proposedObject_.removeBorders();
				Destroy(proposedObject_.gameObject);
				proposedObject_ = null;
			}
			else
			{
				proposedObject_.setObjectTouchState(sc_kObjectTouchState.sc_kObjectTouchStatIdle);
				confirmMove();
			}
		}
		
		GridPoint modelPoint = new GridPoint(84,42);
		
		// Lets create the UIObject from the VGObject...
		SCUIObject mObj = SCUIObjectFactory.createObject(vgObject, modelPoint,pTouch,objType);
		
		// Now add it to the field and then assume it to the progress mode...
		isObjectDraggingMode_	= true;
		addAndProposeObject(mObj);
		gridController_.updateObjectAreaGrid(mObj,mObj.getObjectLocation(),mObj.getObjectSize());
	}

	/// <summary>
	/// Makes a freshly created object the proposal. A null object only shows a message at the
	/// camera position. The object is marked as a new creation, highlighted when its cell is
	/// invalid and it is not an animal, proposed at its own position and stored in proposedObject_;
	/// the final overlap highlight runs in every case.
	/// </summary>
	void addAndProposeObject(SCUIObject obj)
	{
		if(obj==null)
		{
			Debug.Log("E Error");
			SCMainController.sharedMainController().addBubbleLabel("Coming Soon. . . !\nJust be patient. Let the game come to you.\n Don't rush. Be quick, but don't hurry.",Camera.main.transform.position,0f,0f);
			return;
		}
		
		// Set the bool status for new creation variable...
		obj.isNewCreation_ = true;
		
		GridPoint modelPoint = obj.getObjectLocation();
		Vector2 position = obj.transform.position;
		if(position.x==0)
		{
			Debug.Log("E Error");
		}
		// Lets set the model of the proposed position...
		if(!extendedGridController_.isValidLocationToMove(modelPoint,obj) && !(obj is SCUIAnimal))
		{
			obj.highlightObjectOnOverLap();
		}
		
		obj.proposeMoveModelAndUIObject(modelPoint, position);
		
		// proposedObject_ is set to NULL when the objec is cancelled or when object is paid for...
		proposedObject_ = obj;
		// Now treat this activity as in-progress node which is dragging mode...
		isObjectDraggingMode_ = true;
		
		obj.highlightObjectOnOverLap();
	}
	
	/// <summary>
	/// Asks a tool-generation controller for a tool key. When a non-empty key comes back, after 1.5
	/// seconds one unit is added to storage with an animation from position.
	/// </summary>
	public void checkAndGenerateTool(Vector2 position)
	{
	    SCToolGenerationController scToolGenController = new SCToolGenerationController();
	    string native_key = scToolGenController.checkAndGenerateTool ();

	    if(native_key != "")
	    {
			LeanTween.delayedCall(1.5f,delegate() {
	            SCCentralStorageWrapper.sharedStorageWrapper().addItem(native_key,1,position,true,1.5f);
	        });
	    }
		
	}

	/// This will update the raw attribtue of the game...
	/// This method will be having
	/// 1. location offscreen from where we should be animating the currency...
	/// 2. amount of currency...
	/// 3. type of arithmatic operation to perform...
	/// 4. type of currency...

	public void updateAndLogCurrency(string location, int amount, kGArithmaticOperationType opType, kGPremiumItemType currType, string actionPerformed, string ticketMetaId = "")
	{
		if(location!="" && amount > 0)
		{
			if(opType == kGArithmaticOperationType.kGArithmaticSubtract)
			{
				if(Constants.IsAndroidDevice())
				{
					Dictionary<string, long> log_params = new Dictionary<string, long>() { { actionPerformed, 1 }, { currType.ToString(), -amount } };
					GameOfWhales.Converting(log_params, location);
				}
				Dictionary<string, long> logParams = new Dictionary<string, long>() { { actionPerformed, 1 }, { currType.ToString(), -amount } };
				CustomLogs.instance.logEvent(logParams, location);
			}
			if(opType == kGArithmaticOperationType.kGArithmaticAdd)
			{
				if(Constants.IsAndroidDevice())
				{
					Dictionary<string, long> log_params = new Dictionary<string, long>() { { actionPerformed, 1 }, { currType.ToString(), amount } };
					GameOfWhales.Converting(log_params, location);
				}
				Dictionary<string, long> logParams = new Dictionary<string, long>() { { actionPerformed, 1 }, { currType.ToString(), amount } };
				CustomLogs.instance.logEvent(logParams, location);
			}
		}

		if(currType == kGPremiumItemType.kItemCoin)
		{
			SCGameState.sharedGameState().getUser().updateCoins(opType,amount);
		}
		else if(currType == kGPremiumItemType.kItemGem)
		{
			SCGameState.sharedGameState().getUser().updateBucks(opType,amount);
		}
		else if(currType == kGPremiumItemType.kItemVoucher)
		{
			SCGameState.sharedGameState().getUser().updateVouchers(opType,amount);
		}
		else if(currType == kGPremiumItemType.kItemTrainPoints)
		{
			SCGameState.sharedGameState().getUserStats().addAndUpdateTrainPoints(amount,opType);
		}
		else if(currType == kGPremiumItemType.kItemEventPoints)
		{
		}
		else if(currType == kGPremiumItemType.kItemTickets)
		{
			SCGameState.sharedGameState().getUser().updateTicketsByMetaId(ticketMetaId,opType,amount);
		}
	}

	public void moveLayerToModelPoint(GridPoint modelPoint, float time = 1f, bool shouldTransformCenter = true)
	{
	}
	
	public void moveLayerToModelPoint(Vector2 modelPoint, float time = 1f,bool shouldTransformCenter = true)
	{
	}
	
	/// <summary>
	/// Returns false for null; otherwise the storage controller performs the upgrade and supplies
	/// the result.
	/// </summary>
	public bool upgradeStorage(SCUIObject obj)
	{
		if(obj == null)
		{
			return false;
		}
		return SCStorageController.sharedSCStorageController().upgradeStorage(obj);
	}
	
	/// <summary>
	/// Charges for proposedObject_. The analytics category is "&lt;object type&gt;-&lt;product
	/// name&gt;-BUY". Pets pay their ticket cost. Other items pay the product's base cost in its
	/// buy currency; with the reskin flag on, a positive incremental cost for (used count + 1)
	/// replaces it, and animals skip the +1. For example, a non-animal item with a used count of 2
	/// is priced at count 3. A pending holder is charged and then destroyed. Positive product XP is
	/// awarded at the object's position.
	/// </summary>
	public void purchaseProposedObject()
	{
		SCVGProduct product  = (SCVGProduct)proposedObject_.modelObject_.getVGObject ();
		sc_kObjectType type = proposedObject_.getObjectType();
		string category = SCUtil.getSCUIObjectType(type);
		category = category + "-" + product.getName() + "-BUY";
		if(type == sc_kObjectType.sc_kObjectTypePets)
		{
			ELMap costList = (((SCVGPetProduct)product).getCostInTickets());
			if(costList != null)
			{
				if(purchaseObjInfo_)
				{
					SCResourceChecker resourceChecker= new SCResourceChecker(purchaseObjInfo_);
					resourceChecker.performPurchaseActionWithTicketCost(costList, category, true);	
					proposedObject_.removeBorders();
					Destroy(purchaseObjInfo_.gameObject);		
					purchaseObjInfo_ = null;
				}
				else
				{
					SCResourceChecker resourceChecker = new SCResourceChecker(proposedObject_);
					resourceChecker.performPurchaseActionWithTicketCost(costList, category, false);
				}
			}
		}
		else
		{
			kGPremiumItemType currType = SCUtil.getBuyCurrencyType (product);
			int baseCost = product.getBuyBucketForCurrency((int)currType).getValue();
			sc_kObjectType currObjectType=product.getType();
			
			int itemCount=SCLevelManager.sharedSCLevelManager().getStoreItemUsedCountForItemAndLevel(product.getKey(),(int)currObjectType);
			if(currObjectType != sc_kObjectType.sc_kObjectTypeAnimal)		//Purchasing animals does not increase base cost
			{
				itemCount+=1;
			}
			
			// This will apply greenAcre method to get cost
			if(VGGameConfig.sharedInstance().isGreenAcresReskin())
			{
				int finalCost = SCUtil.getIncrementalCostForItem(product.getKey(),itemCount,currType);
				if(finalCost > Constants.INT_ZERO)
				{
					baseCost = finalCost;
				}
			}
			
			if(purchaseObjInfo_)
			{
				SCResourceChecker resourceChecker = new SCResourceChecker(purchaseObjInfo_);
				resourceChecker.performPurchaseActionWithPrice(proposedObject_.modelObject_.getVGObject().getKey(), baseCost, currType, category, true);
				
				proposedObject_.removeBorders();
				Destroy(purchaseObjInfo_.gameObject);		
				purchaseObjInfo_ = null;
			}
			else
			{
				SCResourceChecker resourceChecker = new SCResourceChecker(proposedObject_);
				resourceChecker.performPurchaseActionWithPrice(proposedObject_.modelObject_.getVGObject().getKey(), baseCost, currType, category, false);
			}
		}

		int xpLimit = product.getXP();
		if(xpLimit > 0)
		{
			SCLevelController.sharedSCLevelController().updateExperienceLevel(xpLimit,proposedObject_.transform.position);
		}
	}
	
	/// <summary>
	/// Only deletable objects are removed, from both the farm model and the extended grid; for
	/// others the call does nothing.
	/// </summary>
	public void removeExpandadObject(SCUIObject pObject)
	{
		if(pObject.getIsDeletable())
		{
			SCGameState.sharedGameState().getFarmManager().removeObject(pObject.modelObject_,pObject.getObjectType());
			SCExtendedGridController.sharedSCExtendedGridController().removeObject(pObject.getobjectModel());
		}
	}

	/// <summary>
	/// Drag update. Returns false when nothing is proposed. On a valid cell the highlight is
	/// cleared and decoration fences follow when the cell changed. On an invalid cell a non-pet
	/// animal gets a red border, turned yellow over a habitant of its type with room left; other
	/// objects get the overlap highlight. The object always snaps to the cell's world position.
	/// </summary>
	public bool applyCurrentActionOnTouchesMovedAtModelPoint(GridPoint modelPoint)
	{
		if(proposedObject_!=null )
		{
			Vector2 newPoint = SCSettings.GetPositionAtGridPoint(new GridPoint(modelPoint.x,modelPoint.y));
 
			if( extendedGridController_.isValidLocationToMove(modelPoint,proposedObject_))
			{
				proposedObject_.resetHighlight();
				if(modelPoint.x != proposedObject_.getCurrentLocation().x || modelPoint.y != proposedObject_.getCurrentLocation().y)
				{
					adjustFenceForModelPoint(modelPoint,false);
				}
			}
			else
			{
				// The case when proposed object is animal..
				if((proposedObject_ is SCUIAnimal) &&  (proposedObject_.getObjectType() != sc_kObjectType.sc_kObjectTypePets))
				{
					proposedObject_.updateBorders(new Color(255,0,0));
					SCUIObject targetObject = gridController_.getUIObjectAtModelPoint(modelPoint);
					if(targetObject != null && targetObject.getObjectType() == sc_kObjectType.sc_kObjectTypeHabitant)
					{
						SCAnimal animalModel = (SCAnimal)proposedObject_.getobjectModel();
						SCHabitant habitantModel = (SCHabitant)targetObject.getobjectModel();
						if(animalModel.getAnimalType() == habitantModel.getHabitatType())
						{
							int animalCount = habitantModel.getAnimalCount();
							int habitantLimitCount = ((SCUIHabitant)targetObject).getAnimalLimitCount();
							if(animalCount < habitantLimitCount)
							{
								proposedObject_.updateBorders(new Color(1f,1f,0f));
							}
						}
					}
				}
				else
				{
					proposedObject_.highlightObjectOnOverLap();
				}
			}
			// Set the position of the current proposed object's u_rendered image...
			proposedObject_.transform.position = newPoint;

			return true;
		}
		return false;

	}

	// This has to be called just to locate the top left and other.
	public bool applyCurrentActionOnTouchesEndAfterMoveAtModelPoint(GridPoint modelPoint, bool callbackCall)
	{
		if(selectedObject_!=null)
		{
			hideSelectionBar();
			selectedObject_ = null;
		}
		
		// If it is a newly proposed object then lets ask for purchase...
	
		if (proposedObject_ != null)
		{
			if (proposedObject_.isNewCreation_ == true && !callbackCall && !checkObjectPurchased(modelPoint))
			{
				return false;
			}
			if(setDragTouchEndLocationOfObject(modelPoint) == false) // After object is dropped...
			{
				if(proposedObject_.isNewCreation_ != true)
				{
					addBubbleLabel(ELLocaleManager.EL_LOCAL_VALUE_CHAR("NOT_ENOUGH_SPACE"),proposedObject_.transform.position,0f,350f);
				}
				confirmMove();
			}
			
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Replaces the stored holder; passing null simply clears it.
	/// </summary>
	public void setPurchaseObjInfo(SCShopPurchaseObjectDto info)
	{
		if(purchaseObjInfo_)
		{
			purchaseObjInfo_ = null;
		}
			
		if(info != null)
		{
			purchaseObjInfo_ = info;
		}
	}
	
	private int index = 1, count = 1;
	
	/// <summary>
	/// Moves the progress holder to the touch and sets the three images by percent. Above 0.75 all
	/// three are filled; above 0.5 the first two are filled and the third stays empty; above 0.25
	/// only the first is filled, with all three shown; otherwise only the first, empty, image is
	/// shown. For example, 0.6 gives two filled and one empty.
	/// </summary>
	public void updateSelectionBar(float percent ,Vector2 touchPos)
	{
		// Converts the screen touch into the holder's local space through the touch camera, and
		// then back to world space, to place it under the finger.
		Vector2 screen;RectTransformUtility.ScreenPointToLocalPointInRectangle (selectionSprite_.transform as RectTransform, touchPos, BitBenderGames.MobileTouchCamera.Instance.main, out screen);
		
		selectionSprite_.transform.position = selectionSprite_.transform.TransformPoint(screen);		
		selectionSprite_.SetActive (true);
		sp1.sprite = SCUtil.LoadSprite ("Common/Loading_Arrow");
		sp2.sprite = SCUtil.LoadSprite ("Common/Loading_Arrow");
		sp3.sprite = SCUtil.LoadSprite ("Common/Loading_Arrow");
		sp1.enabled = true;
		sp2.enabled = true;
		sp3.enabled = true;
		
		
		if(percent > 0.75f)
		{
			sp1.sprite = SCUtil.LoadSprite ("Common/Loading_Arrow_F");
			sp2.sprite = SCUtil.LoadSprite ("Common/Loading_Arrow_F");
			sp3.sprite = SCUtil.LoadSprite ("Common/Loading_Arrow_F");
			sp1.enabled = true;
			sp2.enabled = true;
			sp3.enabled = true;
		}
		else if(percent > 0.5f)
		{
			sp1.sprite = SCUtil.LoadSprite ("Common/Loading_Arrow_F");
			sp2.sprite = SCUtil.LoadSprite ("Common/Loading_Arrow_F");
			sp1.enabled = true;
			sp2.enabled = true;
			sp3.enabled = true;
		}
		else if(percent > 0.25f)
		{
			sp1.sprite = SCUtil.LoadSprite ("Common/Loading_Arrow_F");
			sp2.sprite = SCUtil.LoadSprite ("Common/Loading_Arrow");
			sp1.enabled = true;
			sp2.enabled = true;
			sp3.enabled = true;
		}
		else
		{			 
			sp1.sprite = SCUtil.LoadSprite ("Common/Loading_Arrow");
			sp1.enabled = true;
			sp2.enabled = false;
			sp3.enabled = false;
		}
	}

	/// <summary>
	/// Home: when its featured product is active and the user's level reaches its visible level,
	/// opens the quests popup if allowed. Otherwise it shows a maintenance message, or the unlock
	/// text followed by the level number, for example the text followed by "12". Orders board:
	/// opens the orders popup if allowed and refreshes the board.
	/// </summary>
	public void featureObjectsBubbleEffectCallback(sc_kObjectType objType, SCUIObject obj)
	{
		if(objType == sc_kObjectType.sc_kObjectTypeHome)
		{
			SCObject objModel = obj.modelObject_;
			if(objModel != null)
			{
				SCVGFeaturedItemProduct currentActiveProduct = (SCVGFeaturedItemProduct)objModel.getVGObject();
				if(currentActiveProduct != null)
				{
					bool isActive = currentActiveProduct.isActive();
					int visibleLevel = currentActiveProduct.getVisibleFromLevel();
					int currentLevel = SCGameState.sharedGameState().getUser().getLevel();
					SC.Log("HomeClicked");
					if(isActive && (currentLevel >= visibleLevel))
					{
						if(SCGameState.sharedGameState().getPopUpManager().canAdd())
						{
							SCQuestsPopUp questPopup = SCQuestsPopUp.getInstance();
							SCGameState.sharedGameState().getPopUpManager().addAndShowPopUp(questPopup);

							// The quests popup is refreshed 0.2 seconds after being shown.
							LeanTween.delayedCall(0.2f,delegate() {
								questPopup.Refresh();
							});
						}
					}
					else
					{
						if(!isActive)
						{
							addBubbleLabel(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_FEATURE_UNDER_MAINTAINANCE),obj.transform.position,0f,350f);
						}
                        else
                        {
                            string tempString = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_FEATURE_UNLOCK_AT_LEVEL) + visibleLevel.ToString();
                            addBubbleLabel(tempString, obj.transform.position, 0f, 350f);
                        }
					}
				}
			}							
		}
		else if(objType == sc_kObjectType.sc_kObjectTypeOrdersBoard)
		{
			SC.Log("OrdersBoardClicked");
			Instantiate(sharedMainController().animalPrefab);
			SCPopUpManager popUpManager = SCGameState.sharedGameState().getPopUpManager();
			if(popUpManager.canAdd())
			{
				SCOrdersPopup popup = SCOrdersPopup.sharedOrderPopup(true);
				popUpManager.addAndShowPopUp(popup);
				SCGameState.sharedGameState().getTruckOrderManager().updateOrdersBoard();
			}	
		}
	}

	public void hideSelectionBar()
	{
		if(selectionSprite_ != null)
		{
			selectionSprite_.SetActive (false);
		}
	}
	
	/// <summary>
	/// Validates and prices a new drop. Animals and pets that cannot go at modelPoint are destroyed
	/// with their holder and the method returns false; so is a highlighted non-animal. An item
	/// already in the inventory passes. Otherwise a new holder is created and the resource checker
	/// decides whether the player can pay: ticket cost for pets, currency for others, with the
	/// reskin incremental cost for (used count + 1). Expects proposedObject_ to be set.
	/// </summary>
	public bool checkObjectPurchased(GridPoint modelPoint)
	{
		bool shouldAvailablePurchaseOptions = false;
		if(proposedObject_!=null && proposedObject_ is SCUIAnimal)
		{
			bool shouldRemove = false;
			if(proposedObject_.getObjectType() == sc_kObjectType.sc_kObjectTypePets)
			{
				shouldAvailablePurchaseOptions = true;
				// For pets only the pet manager's placement check matters, and their price is
				// later read in tickets.
				shouldRemove = !SCGameState.sharedGameState().getPetManager().checkPetAnimalPlacment((SCUIPet)proposedObject_,modelPoint);
			}
			else
			{
				SCUIObject obj = getGridController().getUIObjectAtModelPoint(modelPoint);
				if(obj != null && obj is SCUIHabitant)
				{
					SCUIHabitant habitant = (SCUIHabitant)obj;
					SCAnimal animalModel = (SCAnimal)proposedObject_.getobjectModel();
					SCHabitant habitantModel = (SCHabitant)obj.getobjectModel();
					if(animalModel.getAnimalType() == habitantModel.getHabitatType())
					{
						int animalCount = habitantModel.getAnimalCount();
						int habitantLimitCount = habitant.getAnimalLimitCount();
						if(animalCount >= habitantLimitCount)
						{
							addBubbleLabel(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_ANIMAL_MAX_LIMIT),obj.transform.position,0f,350f);
							shouldRemove = true;
						}
					}
					else
					{				
						string ElLocalCharTxt = ELLocaleManager.EL_LOCAL_VALUE_CHAR("CAN_NOT_MANAGE");
						string space = " ";
						string strReplace = ElLocalCharTxt + space + ((SCUIAnimal)proposedObject_).getAnimalTypeString();
					
						addBubbleLabel(strReplace,obj.transform.position,0f,350f);
						shouldRemove = true;
					}		
				}
				else
				{
					Vector2 GLoc_vec = SCSettings.GetPositionAtGridPoint(modelPoint);
					addBubbleLabel(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_PLACE_IN_PENS),GLoc_vec,0f,350f);
					shouldRemove = true;
			        
				}
			}
			if(shouldRemove)
			{
				proposedObject_.removeBorders();
				if(purchaseObjInfo_ != null)
				{
					proposedObject_.removeBorders();
					Destroy(purchaseObjInfo_.gameObject);
					purchaseObjInfo_ = null;
				}
				proposedObject_.removeBorders();
				Destroy(proposedObject_.gameObject);
				proposedObject_ = null;
				return false;
			}
		}
		else if (proposedObject_.getObjectTouchState() == sc_kObjectTouchState.sc_kObjectTouchStateHighlighted)
		{
			if(proposedObject_.getObjectType() == sc_kObjectType.sc_kObjectTypeDecoration)
			{
				adjustFenceForModelPoint(proposedObject_.getObjectLocation(),false);
			}
			
			addBubbleLabel(ELLocaleManager.EL_LOCAL_VALUE_CHAR("NOT_ENOUGH_SPACE"),proposedObject_.transform.position,0f,350f);
			
			proposedObject_.removeBorders();
			Destroy(proposedObject_.gameObject);
			proposedObject_ = null;
			return false;
		}
		
		bool isAlreadyPaidForObject = false;
		string skey = proposedObject_.modelObject_.getStoreKey();
		int availableCountOfObjects = SCGameState.sharedGameState().getInventoryManager().getInventoryCountForItem(skey);
		if( availableCountOfObjects > 0)
		{
			isAlreadyPaidForObject = true;
		}
		else
		{

			if(purchaseObjInfo_)
			{
				proposedObject_.removeBorders();
				purchaseObjInfo_ = null;
			}

			// The holder lives on its own new GameObject at the object's position;
			// purchaseProposedObject destroys that GameObject after charging.
			GameObject holder_ = new GameObject();
			purchaseObjInfo_ = holder_.AddComponent(typeof(SCShopPurchaseObjectDto)) as SCShopPurchaseObjectDto;
			purchaseObjInfo_.Initialize(proposedObject_.modelObject_.getVGObject(),proposedObject_.getObjectType(),modelPoint);
			
			holder_.transform.position = proposedObject_.transform.position;
		
			SCVGProduct vgProduct = (SCVGProduct)proposedObject_.modelObject_.getVGObject ();
		
			SCResourceChecker resourceChecker= new SCResourceChecker(purchaseObjInfo_);
			if(shouldAvailablePurchaseOptions)
			{
				ELMap costObj = ((SCVGPetProduct)vgProduct).getCostInTickets();
				if(costObj != null)
				{
					// Lets see if this is suitable for simple deduction...
					isAlreadyPaidForObject = resourceChecker.canPurchaseItemWithTicketCost(costObj,true,true);
				}
			}
			else 
			{

				kGPremiumItemType currType = SCUtil.getBuyCurrencyType (vgProduct);
				int baseCost = vgProduct.getBuyBucketForCurrency((int)currType).getValue();
				int itemCount=SCLevelManager.sharedSCLevelManager().getStoreItemUsedCountForItemAndLevel(skey,(int)vgProduct.getType());
				
				// This will apply greenAcre method to get cost
				if(VGGameConfig.sharedInstance().isGreenAcresReskin())
				{
					int finalCost = SCUtil.getIncrementalCostForItem(skey,itemCount + 1,currType);
					if(finalCost > Constants.INT_ZERO)
					{
						baseCost = finalCost;
					}
				}
				
				isAlreadyPaidForObject = resourceChecker.canPurchaseItemWithPrice(baseCost,currType,true,true);
				
			}
		}

		if(isAlreadyPaidForObject == true)
			return true;
		  	
		return false;
	}

	/// <summary>
	/// After two seconds, if the store reports the multiplier product as purchased, restores the
	/// pack and saves the "Ads" flag as 1.
	/// </summary>
	public IEnumerator RestoreMultiPack()
	{
		yield return new WaitForSeconds(2.0f);
		if(InAppPurchaser.instance.ifInAppisPurchased ("lbf_multiplier_01"))
		{
			SCGameState.sharedGameState().getMultiplicationOfferManager().restoreMultiplierPack();
			PlayerPrefs.SetInt("Ads", 1);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// The restore check runs only on Android devices.
	/// </summary>
	public void RestoreMultiPackHandler()
	{
		if(Constants.IsAndroidDevice ())
		{
			StartCoroutine(RestoreMultiPack());
		}
	}
	
	public void ShowSaveButtonTutorialHandler()
	{
		
		StartCoroutine(ShowSaveButtonTutorial());
	}
	/// <summary>
	/// Shows the save-button tutorial two seconds after load, but only while its PlayerPrefs flag
	/// is still 0. It shows the message and arrow, switches the touch camera to drag mode and
	/// resets pan-zoom touches.
	/// </summary>
	public IEnumerator ShowSaveButtonTutorial()
	{
		if(PlayerPrefs.GetInt("SavebuttonTutorialShowed",0) == 0)
		{
			yield return new WaitForSeconds(2.0f);
			SaveButtonTutorialisActive = true;
			SCControlLayer.Instance.Tutorial_MessageLayer.SetDescription(ELLocaleManager.EL_LOCAL_VALUE(Constants.SAVE_BUTTON_TUTORIAL),0,"");
			SCControlLayer.Instance.Tutorial_MessageLayer.SetFontSize(40);
			SCControlLayer.Instance.Tutorial_MessageLayer.showPopUp();
			SCControlLayer.Instance.SaveButtonArrow.SetActive(true);
			BitBenderGames.MobileTouchCamera.Instance.setDragMode(true);
			CCLayerPanZoom.getSharedPanZoom().resetTouchState(true);
		}
		yield return new WaitForEndOfFrame();
	}
   
	/// <summary>
	/// With the reskin flag on and the player at the train unlock level, it returns early until
	/// both train intro steps are done. Otherwise it compares the last daily-login use time with
	/// the server time. A new period (enough elapsed time, or any smaller year, month or day) shows
	/// the daily-bonus raccoon. Failing that, in the reskin at train level, the tutorial raccoon
	/// reflects the train repair state. The raccoon is hidden again if the bonus is already taken.
	/// </summary>
	public void checkToAddDailyLoginRaccon()
	{
		if(VGGameConfig.sharedInstance().isGreenAcresReskin())
		{
			SCTutorialManager tutorialManager = SCGameState.sharedGameState().getTutorialManager();
			int trainUnlockLevel = SCGameState.sharedGameState().getTrainOrdersManager().getTrainUnlockLevel();
			if(SCGameState.sharedGameState().getUser().getLevel() >= trainUnlockLevel)
			{
				bool tutorialTrainIntroDone = tutorialManager.isDone(kTutorialStep.kTutorialTrainIntroNPC);
				bool trainStationIntroDone = tutorialManager.isDone(kTutorialStep.kTutorialTrainIntroStation);

				if(tutorialTrainIntroDone == false)
				{
					return;
				}

				if(trainStationIntroDone == false)
				{
					return;
				}
			}
		}
		
		
		long lastUsageTime = SCGameState.sharedGameState().getUserStats().getDailyLoginUseTime(); // It is the TimeStramp fo the lastUsageTime..
	
		// Both timestamps are read as milliseconds from the Unix epoch and converted to local
		// dates; the same offsets are added to both dates, so the field comparison below is
		// unaffected.
		System.DateTime previouseLoginTimeDate = (new System.DateTime(1970,1,1,0,0,0,System.DateTimeKind.Utc));
		System.DateTime revivedPreviousLoginLocalTimeDate = previouseLoginTimeDate.AddMilliseconds(lastUsageTime).ToLocalTime();
		
		//Declaring year, month and day variables for previous login or used time...
		int previousYear = 1900 + revivedPreviousLoginLocalTimeDate.Year;
		int previousMonth = revivedPreviousLoginLocalTimeDate.Month + 1;
		int previousDay = revivedPreviousLoginLocalTimeDate.Day;
		
		//Getting server time in Epoch format
		long currentServerTime = VGGameLoader.sharedInstance().getServerTime();
		
		System.DateTime currentTimeDate = (new System.DateTime(1970,1,1,0,0,0,System.DateTimeKind.Utc));
		System.DateTime revivedCurrentLocalTimeDate = currentTimeDate.AddMilliseconds(currentServerTime).ToLocalTime();
		
		//Declaring year, month and day variables for Current Server time...
		int currentYear = 1900 + revivedCurrentLocalTimeDate.Year;
		int currentMonth = revivedCurrentLocalTimeDate.Month + 1;
		int currentDay = revivedCurrentLocalTimeDate.Day;
		
		//Variable for result of difference for two times in Epoch time format
		double timeDifference = (currentServerTime - lastUsageTime)/(60.0*60.0*24.0);
		
		bool comparison = (timeDifference * 24.0 >= 6) ? true : false;
	
		SC.Log("previouseUse date "+previousDay+","+previousMonth+","+previousYear);
		SC.Log("previouseUse date "+currentDay+","+currentMonth+","+currentYear);
		
		
		int levelCondition = SCGameState.sharedGameState().getUser().getLevel();
		int trainLevel = SCGameState.sharedGameState().getTrainOrdersManager().getTrainUnlockLevel();
		racon.UpdateDailyLoginText (); 
        if (comparison || previousYear < currentYear || previousMonth < currentMonth || previousDay < currentDay)
		{
			// The free-bonus flag is reset only when the quotient reaches 1, not merely on a date
			// change.
			if(timeDifference >= 1)
			{
				SCGameState.sharedGameState().getDailyLoginManager().SetIsFreeBonusAvailed(false);
			}
			dailyLoginBonusRacoonPrefeb.SetActive(true);
			if(DailyLoginBonusBubble != null)
			{
				DailyLoginBonusBubble.GetComponent <SpriteRenderer>().enabled = true;
			}
		}
		else if(VGGameConfig.sharedInstance().isGreenAcresReskin() && levelCondition >= trainLevel)
		{				
			// The tutorial raccoon is switched off first and re-enabled only for one of the three
			// repair states while the train tutorial is unfinished.
			if(racoonObj.isActiveAndEnabled)
			{
				racoonObj.enabled = false;
			}
			if(!SCGameState.sharedGameState().getTutorialManager().isDone(kTutorialStep.kTutorialTrainTutorialDone))
			{
				if(SCGameState.sharedGameState().getTrainOrdersManager().getTrainRepairStatus() == kGTrainRepairModeType.kgTrainReadyToRepair)
				{
					racoonObj.enabled = true;				
					racoonObj.setDescription(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_TRAIN_ORDERS_INTRO_RACOON_REPAIR));
				}
				else
				if(SCGameState.sharedGameState().getTrainOrdersManager().getTrainRepairStatus() == kGTrainRepairModeType.kgTrainRepairing)
				{
					racoonObj.enabled = true;
					racoonObj.setDescription(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_TRAIN_ORDERS_INTRO_RACOON_REPAIRING));
				}
				else
				if(SCGameState.sharedGameState().getTrainOrdersManager().getTrainRepairStatus() == kGTrainRepairModeType.kgTrainRepaired)
				{
					racoonObj.enabled = true;
					racoonObj.setDescription(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_TRAIN_ORDERS_INTRO_RACOON_TRAIN_CALLED));
				}	
			}		
		}	
		else
		{
			Debug.Log(">>>> Available login Bonus not available");
		}

		if(SCGameState.sharedGameState().getDailyLoginManager().GetIsFreeBonusAvailed ())
		{
			dailyLoginBonusRacoonPrefeb.SetActive(false);
		}
	}


	/// <summary>
	/// Shows text at position and restarts the effect. Earlier tweens on the label are cancelled so
	/// a new message does not inherit them. The color is forced to opaque white, then the text
	/// fades to 0 alpha over 4 seconds while moving to the top marker's y; setSpeed(60) sets how
	/// fast it moves.
	/// </summary>
	public void addBubbleLabel(string text, Vector2 position, float deltaX = 0f, float deltaY = 350f, bool isControlLayerPoint = false, Color color = default(Color), bool forceShow = false)
	{
		statusLabel.text = text;
		statusLabel.color = color;
		statusLabel.transform.position = position;
		
		// Applying the fade out effect..
		statusLabel.color = new Color(1f,1f,1f,1f);
		LeanTween.cancel(statusLabel.gameObject);
		
		LeanTween.textAlpha(statusLabel.GetComponent <RectTransform> (),0f,4f);
	
		// Making the label move to upside direction...
		LeanTween.move(statusLabel.gameObject,new Vector3(position.x, statusLabelTopPosition.position.y, 0), 4.0f).setSpeed (60f);
	}
	
	public SCTrainStation getTrainStation()
	{
		return trainStation;
	}
	
	/// <summary>
	/// Creates a drop animation object and plays it with the given image, count and start position.
	/// </summary>
	public void UIDropAnimation(string imagePath,int count,Vector3 position)
	{
		SCUIDrop slideImage = Instantiate(UIDrop).GetComponent<SCUIDrop>();
		slideImage.SetImage(imagePath);
		slideImage.consumedItemsAnimation(count,position);
	}
	
	
	/// <summary>
	/// Only inventory-movable or deletable objects can be removed. An inventory removal succeeds
	/// only if the item is added back to the inventory, and it closes the attribute window. Any
	/// other removal type succeeds directly. On success the model leaves the farm and the main
	/// grid.
	/// </summary>
	public bool removeObject(SCUIObject obj, sc_kRemoveOperationType opType)
	{
		if(obj == null)
		{
			return false;
		}
		
		bool bValue = false;
		if(obj.getIsInventoryMovable() || obj.getIsDeletable())
		{
			if(opType == sc_kRemoveOperationType.sc_kRemoveOperationTypeInventory)
			{
				bValue = SCGameState.sharedGameState().getInventoryManager().addItemForKey(obj.modelObject_.getStoreKey(),1,obj.transform.position,false);
				removeAttributeWindow();
			}
			else
			{
				bValue = true;
			}
			
			if(bValue)
			{
				SCGameState.sharedGameState().getFarmManager().removeObject(obj.modelObject_,obj.getObjectType());
				SCGridController.sharedSCGridController().removeObject(obj.modelObject_);
			}
		}
		
		return bValue;
	}
	
	public SCExtendedGridController getExtendedGridController()
	{
		return extendedGridController_;
	}
	
	public void Destroy1(GameObject gameobj)
	{
		Destroy (gameobj);
	}
	
	/// <summary>
	/// Regaining focus clears scheduled notifications, matching the launch behaviour in Awake.
	/// </summary>
	void OnApplicationFocus(bool hasFocus) {
		if(hasFocus)
		{
			SCNotificationManager.sharedNotificationManager().unscheduleAllNotifications();
		}
	}
	
	/// <summary>
	/// Going to the background outside match three schedules notifications and force-posts the game
	/// state. Resuming, or pausing during match three, clears scheduled notifications instead.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if(pauseStatus)
		{
			if(!SCGameQuit.sharedInstance.PlayingMatchThree)
			{
				SCNotificationManager.sharedNotificationManager().scheduleNotifications();
				PerformOnApplicationDidEnterBackgroundTasks();
				return;
			}
		}
		SCNotificationManager.sharedNotificationManager().unscheduleAllNotifications();
	}

	void OnApplicationQuit()
	{
		PerformOnApplicationDidEnterBackgroundTasks();
	}
	
	/// <summary>
	/// Forces an immediate post of the game state; used on pause and on quit.
	/// </summary>
	public void PerformOnApplicationDidEnterBackgroundTasks()
	{
	    SCGameState.sharedGameState().getGameStateHandler().forcePostGameState();
	}


	/// <summary>
	/// Asks the weather manager to check for an update with a 30-day value.
	/// </summary>
	void SechdudualWeatherChange()
	{
		int days = 30;
		SCWeatherManager.instance.CheckWeatherUpdate(days);
	}
	/// <summary>
	/// Two seconds after load, checks the saved session counter. When counter % 15 equals 10
	/// (sessions 10, 25, 40 and so on), it runs a weather check with 0 days and shows the rate-us
	/// popup; otherwise it spawns birds and butterflies. The counter is then incremented, so each
	/// load moves it on by one.
	/// </summary>
	IEnumerator ChangeWeatherEveryTime()
	{
		yield return new WaitForSeconds(2.0f);
		if(PlayerPrefs.GetInt(Constants.USER_SESSIONS, 0) % 15 == 10)
		{
			int days = 0;
			SCWeatherManager.instance.CheckWeatherUpdate(days);
			SCGameState.sharedGameState().getPopUpManager().addAndShowPopUp(SCRateUsPopUp.sharedInstance);
		}
		else
		{
			SCWeatherManager.instance.SpawnBirdsAndButterfly();
		}
		PlayerPrefs.SetInt(Constants.USER_SESSIONS, PlayerPrefs.GetInt(Constants.USER_SESSIONS, 0) + 1);
	}
}

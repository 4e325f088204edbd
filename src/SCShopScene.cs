/*
 * Drives a sliding shop panel whose tabs each list purchasable catalog items in a recycled
 * scroller. A tab change goes through setTabSelected, which applies tutorial overrides, highlights
 * the tab button and calls initViewFor. initViewFor rebuilds shopItems from the catalog, filters
 * it, picks an autoScrollIndex and reloads the scroller, which then pulls rows back through the
 * IEnhancedScrollerDelegate methods. Per-tab count bubbles mirror counts kept by SCLevelController
 * and are cleared through it as tabs are left. Show and Hide tween the panel between two positions
 * and switch camera and HUD modes, while showShopPanel combines showing with scrolling to a new or
 * selected item.
 */
using UnityEngine;
using System;
using UnityEngine.UI;


using System.Xml.XPath;
using EnhancedUI.EnhancedScroller;

using BitBenderGames;
/// <summary>
/// Choices passed to tabsMenuSetEnabled, which tutorial steps use to limit the tab buttons the
/// player can press.
/// </summary>
public enum kShopTabsEnabled
{
	kEnableNone,
	kEnableMakersTab,
	kEnableAnimalsTab,
	kEnableAllTabs
}
    
/// <summary>
/// Acts as the scroller's delegate, so the row count, row size and cell content all come from
/// shopItems.
/// </summary>
public class SCShopScene : MonoBehaviour,IEnhancedScrollerDelegate
{
    public Transform ItemInfoOutPosition;
    public Transform ItemInfoInPosition;
    public SCShopCell cellViewPrefab;
    public EnhancedUI.EnhancedScroller.EnhancedScroller scroller;
	private int touchCount;

	private bool isShopHidden;
	private bool isSwipedRight;
	private bool isObjPurchased;
	private int selectedTouchId;
	/// <summary>
	/// Row in shopItems to scroll to, with -1 meaning none found yet; setTabSelected resets it so
	/// that initViewFor's loop records only the first match.
	/// </summary>
	private int autoScrollIndex;
	/// <summary>
	/// Set by createTableView once a tab has produced at least one item; GetCellView passes the
	/// count highlight to cells only after that.
	/// </summary>
	private bool isShownFirstTime;
	public SCShopCell selectedCell;

	private bool shouldRemoveFromParent;
	public kGShopsCategoryType selectedTab ;
	/// <summary>
	/// When zero or more, the decoration tab scrolls to this row instead of any row chosen by
	/// auto-scroll; a negative value turns that off.
	/// </summary>
	public int lastPurchasedDecorationIndex;

	/// <summary>
	/// Filtered, display-ordered items for the current tab; the scroller's row indices are indices
	/// into this array.
	/// </summary>
	private ELArray shopItems = new ELArray();
	[SerializeField]
	private GameObject shopCell;
	[SerializeField]
	private GameObject shopCellParent;
	[SerializeField]
	private Image treeIcon;
	[SerializeField]
	private Image treeBubble;
	[SerializeField]
	private Image makerBubble;
	[SerializeField]
	private Image makerIcon;
	[SerializeField]
	private Text titleLabel;
	[SerializeField]
	private Image animalIcon;
	[SerializeField]
	private Image animalBubble;
	[SerializeField]
	private SCButton treeTabButton;
	[SerializeField]
	private Image containerIcon;
	[SerializeField]
	private Image containerBubble;
	[SerializeField]
	private Image decorationBubble;
	[SerializeField]
	private Image decorationIcon;
	[SerializeField]
	private SCButton makerTabButton;
	
	[SerializeField]
	private SCButton animalTabButton;
	[SerializeField]
	private Text treeBubbleLabel;
	[SerializeField]
	private Text makerBubbleLabel;
	[SerializeField]
	private Text animalBubbleLabel;
	[SerializeField]
	private SCButton containerTabButton;
	[SerializeField]
	private SCButton decorationTabButton;
	[SerializeField]
	private Text containerBubbleLabel;
	[SerializeField]
	private Text decorationBubbleLabel;

	/// <summary>
	/// Set by the first instance to wake, and kept when later instances wake.
	/// </summary>
	public static SCShopScene Instance;
	private SCUIHabitant selectedHabitant;

	/// <summary>
	/// Registers this object as the shared instance only if none exists yet, and always registers
	/// it as the scroller's delegate so the scroller has a source for its rows.
	/// </summary>
	private void Awake()
	{
		if (Instance == null) {
			Instance = this;
		}
		scroller.Delegate = this;
	}

	/// <summary>
	/// Opens the shop on the given tab, habitants by default: all bubbles are hidden, the tab is
	/// selected (which rebuilds the list), labels are refreshed and the panel slides in. The
	/// returned object is the static Instance, which need not be this object.
	/// </summary>
	public SCShopScene getInstance(kGShopsCategoryType openedTab = kGShopsCategoryType.kGHabitantsShop)
	{
		hideShopTabCounts ();
		setTabSelected(openedTab, true);
		updateLabels();
		Show();
		return Instance;

	}
		
	/// <summary>
	/// Resets the stored count for each category one by one, hiding its bubble, then sets the level
	/// controller's from-level to the user's current level, the value later passed to
	/// isItemNewForLevel.
	/// </summary>
	public void hideAllShopTabCountForTab(){
		hideShopTabCountForTab(kGShopsCategoryType.kGPatchShop);
		hideShopTabCountForTab(kGShopsCategoryType.kGTreesShop);
		hideShopTabCountForTab(kGShopsCategoryType.kGAnimalShop);
		hideShopTabCountForTab(kGShopsCategoryType.kGMakersShop);
		hideShopTabCountForTab(kGShopsCategoryType.kGHabitantsShop);
		hideShopTabCountForTab(kGShopsCategoryType.kGDecorationsShop);

		SCLevelController  lvlcontroller = SCLevelController.sharedSCLevelController ();
		lvlcontroller.setFromUserLevel(SCGameState.sharedGameState(true).getUser().getLevel());
	}

	/// <summary>
	/// Only hides the five bubbles; unlike hideShopTabCountForTab, it leaves the counts stored in
	/// SCLevelController untouched.
	/// </summary>
	void hideShopTabCounts ()
	{

		treeBubble.gameObject.SetActive(false);
		makerBubble.gameObject.SetActive(false);
		animalBubble.gameObject.SetActive(false);
		containerBubble.gameObject.SetActive(false);
		decorationBubble.gameObject.SetActive(false);
	}

	/// <summary>
	/// kEnableNone has no case of its own, so it lands in the default branch and enables every tab
	/// like kEnableAllTabs.
	/// </summary>
	void tabsMenuSetEnabled(kShopTabsEnabled enabledTabs)
	{
		bool allowAll = false, allowMakers = false, allowAnimals = false;
		switch(enabledTabs)
		{
		case kShopTabsEnabled.kEnableMakersTab:
			allowMakers = true;
			break;
		case kShopTabsEnabled.kEnableAnimalsTab:
			allowAnimals = true;
			break;
		case kShopTabsEnabled.kEnableAllTabs:
		default:
			allowAll = true;
			allowMakers = true;
			allowAnimals = true;
			break;
		}

		treeTabButton.setEnabled(allowAll);
		makerTabButton.setEnabled(allowMakers);
		animalTabButton.setEnabled(allowAnimals);
		containerTabButton.setEnabled(allowAll);
		decorationTabButton.setEnabled(allowAll);
	}

	public void setTabSelected(kGShopsCategoryType type, bool hideCount = true)
	{

		// The count hidden here belongs to the tab being left, since selectedTab still holds the
		// old value at this point.
		if (hideCount) {
			hideShopTabCountForTab (selectedTab);
		}
		SCGameState gamestate = SCGameState.sharedGameState (true);
		// During the tutorial, step 9 forces the animal tab and step 16 the maker tab, whatever
		// type the caller asked for, and only that tab is left enabled.
		if (gamestate.getTutorialManager ().isTutorialActive ()) {
			int tutorialStep = gamestate.getUser ().getTutorialStep ();
			if (tutorialStep == 9) {
				type = kGShopsCategoryType.kGAnimalShop;
				tabsMenuSetEnabled(kShopTabsEnabled.kEnableAnimalsTab);
			}

			else if (tutorialStep == 16) {
				type = kGShopsCategoryType.kGMakersShop;
				tabsMenuSetEnabled(kShopTabsEnabled.kEnableMakersTab);
			}
		}

		selectedTab = type;
		autoScrollIndex = -1;

		// Clears every tab's selected look before the chosen tab is highlighted and given a short
		// shake tween.
		resetButtonStates();

		SoundManager.sharedSoundManager().playButtonTapMusic();
		switch (type) {
		case kGShopsCategoryType.kGDecorationsShop:
			decorationTabButton.SetSelected();
			LeanTween.scale(decorationTabButton.gameObject, new Vector3(1.2f, 1.2f, 1f), 0.3f).setEaseShake();
			break;
		case kGShopsCategoryType.kGHabitantsShop:
			// The habitants category is shown on the container tab button.
			containerTabButton.SetSelected();
			LeanTween.scale(containerTabButton.gameObject, new Vector3(1.2f, 1.2f, 1f), 0.3f).setEaseShake();
			break;
		case kGShopsCategoryType.kGTreesShop:
			treeTabButton.SetSelected();
			LeanTween.scale(treeTabButton.gameObject, new Vector3(1.2f, 1.2f, 1f), 0.3f).setEaseShake();
			break;
		case kGShopsCategoryType.kGAnimalShop:
			animalTabButton.SetSelected();
			LeanTween.scale(animalTabButton.gameObject, new Vector3(1.2f, 1.2f, 1f), 0.3f).setEaseShake();
			break;
		case kGShopsCategoryType.kGMakersShop:
			makerTabButton.SetSelected();
			LeanTween.scale(makerTabButton.gameObject, new Vector3(1.2f, 1.2f, 1f), 0.3f).setEaseShake();
			break;

		}
		// Rebuilds the list for the final type, so tutorial overrides apply to the content as well
		// as to the buttons.
		initViewFor(type);
	}

	/// <summary>
	/// kNone stands for the current tab. The stored count is reset first and the matching bubble
	/// hidden after; the patch and habitants categories share the container bubble, and other
	/// categories only have their count reset.
	/// </summary>
	private void hideShopTabCountForTab(kGShopsCategoryType tab){
		if (tab == kGShopsCategoryType.kNone) {
			tab = selectedTab;
		}
		SCLevelController levelController = SCLevelController.sharedSCLevelController ();
		levelController.resetBubbleCountForTab (tab);

		switch (tab) {
		case kGShopsCategoryType.kGPatchShop:
			containerBubble.gameObject.SetActive (false);
			break;
		case kGShopsCategoryType.kGTreesShop:
			treeBubble.gameObject.SetActive (false);
			break;
		case kGShopsCategoryType.kGAnimalShop:
			animalBubble.gameObject.SetActive (false);
			break;
		case kGShopsCategoryType.kGMakersShop:
			makerBubble.gameObject.SetActive (false);
			break;
		case kGShopsCategoryType.kGHabitantsShop:
			containerBubble.gameObject.SetActive (false);
			break;

		case kGShopsCategoryType.kGDecorationsShop:
			decorationBubble.gameObject.SetActive (false);
			break;
		}
	}

	/// <summary>
	/// Localizes the title and the three offer indicators on the control layer, which all use the
	/// same mega sale title key; the current tab is rebuilt only when the stored language popup
	/// flag is 1.
	/// </summary>
	public void updateLabels()
	{
		titleLabel.text = ELLocaleManager.EL_LOCAL_VALUE("SHOP_TEXT");

		SCControlLayer.sharedControlLayer().OfferITextndicator.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.MEGA_SALE_POP_UP_TITLE);
		SCControlLayer.sharedControlLayer().GemOfferIndicatorText.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.MEGA_SALE_POP_UP_TITLE);
		SCControlLayer.sharedControlLayer().CoinOfferIndicatorText.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.MEGA_SALE_POP_UP_TITLE);

		if (PlayerPrefs.GetInt(Constants.FIRST_TIME_LANGUAGE_POPUP,0) == 1) {
			initViewFor (selectedTab);
		}
	}
	/// <summary>
	/// Asks the scroller to re-query every row from shopItems without rebuilding the list itself.
	/// </summary>
	public void refreshTab()
	{
		scroller.ReloadData();
	}
	/// <summary>
	/// With flag true the panel opens and may scroll; with flag false it hides and remembers
	/// shouldRemove. isShopHidden always holds the inverse of flag.
	/// </summary>
	public void showShopPanel(bool flag = false, bool shouldRemove = false, bool scroll=false)
	{
		isShopHidden = !flag;
		if (flag == true) {
			Show ();

			SCGameState gamestate = SCGameState.sharedGameState (true);
			if (gamestate.getTutorialManager ().isTutorialActive ()) {
				int tutorialStep = gamestate.getUser ().getTutorialStep ();
				// At tutorial step 16 the makers tab is selected and the method ends before bubble
				// counts or scrolling are handled.
				if (tutorialStep == 16) {
					//intially show makers tab
					setTabSelected (kGShopsCategoryType.kGMakersShop, true);
					return;
				}
			}

			//we need to show the new item unlocked for the latest level first since we call the same function for com update and object update
			updateAllTabsForCount();


			bool isAutoScrollItemAvailable = false;
			// getAutoScrollStatus returns the new-unlock sentinel, an animal key to find, or an
			// empty string when there is neither.
			string selectedAnimalKey = getAutoScrollStatus();
			bool isNewUnlock = selectedAnimalKey.Equals ("newItemUnlocked;");
			if (!isNewUnlock) {
				isAutoScrollItemAvailable = !selectedAnimalKey.Equals ("");
			}

			int scrpos = 0;
			bool doScroll = false;
			if (isNewUnlock || isAutoScrollItemAvailable) {
				doScroll = true;
				// Searches the already-built shopItems, so the index refers to the rows as
				// currently loaded; if nothing matches, autoScrollIndex keeps its earlier value.
				updateAutoScrollIndex(isNewUnlock, selectedAnimalKey);
				scrpos = autoScrollIndex;
			}else{
				// Without an auto-scroll target, the decoration tab falls back to the last
				// purchased decoration's row, and a negative index rebuilds the tab and returns
				// without a jump. Example: on the trees tab with lastPurchasedDecorationIndex 4,
				// neither branch acts and doScroll stays false.
				if(selectedTab == kGShopsCategoryType.kGDecorationsShop){
					if(lastPurchasedDecorationIndex >= 0){
						doScroll = true;
						scrpos = lastPurchasedDecorationIndex;
					}
				}
				if(lastPurchasedDecorationIndex<0){
					initViewFor (selectedTab);
					return;
				}
			}

			// The jump happens only when the caller passed scroll as true.
			if (scroll && scroller!=null && doScroll)
				scroller.JumpToDataIndex(scrpos);
		}
		else {
			Hide ();	
			// Kept for use once the hide animation has finished.
			shouldRemoveFromParent=shouldRemove;
			SC.Log("Setting variabble to remove shop after animation");


		}


	}
	private void resetButtonStates()
	{
		containerTabButton.SetNormal();
		animalTabButton.SetNormal();
		makerTabButton.SetNormal();
		treeTabButton.SetNormal();
		decorationTabButton.SetNormal();
	}

	/// <summary>
	/// For each of five categories whose count the level controller says to show, the count is read
	/// from shopTabBubbleCountMap keyed by the enum name (default 0). The bubble is shown only for
	/// a positive count; a zero count leaves an already visible bubble as it is. The patch category
	/// is not checked here.
	/// </summary>
	private void updateAllTabsForCount()
	{
		SCLevelController levelController = SCLevelController.sharedSCLevelController ();

		if(levelController.toShowCountForTab (kGShopsCategoryType.kGMakersShop)){
			string tabkey = kGShopsCategoryType.kGMakersShop.ToString();
			int makerCount = levelController.shopTabBubbleCountMap.getIntValueForKey(tabkey, 0);
			if (makerCount > 0) {
				updateShopTabCounts (makerCount, kGShopsCategoryType.kGMakersShop);
			}

		}

		if(levelController.toShowCountForTab (kGShopsCategoryType.kGAnimalShop)){
			string tabkey = kGShopsCategoryType.kGAnimalShop.ToString();
			int animalCount = levelController.shopTabBubbleCountMap.getIntValueForKey(tabkey, 0);

			if(animalCount > 0){
				updateShopTabCounts (animalCount, kGShopsCategoryType.kGAnimalShop);
			}
		}

		if(levelController.toShowCountForTab (kGShopsCategoryType.kGTreesShop)){
			string tabkey = kGShopsCategoryType.kGTreesShop.ToString();
			int treeCount = levelController.shopTabBubbleCountMap.getIntValueForKey(tabkey, 0);

			if(treeCount>0){
				updateShopTabCounts (treeCount, kGShopsCategoryType.kGTreesShop);
			}
		}

		if(levelController.toShowCountForTab (kGShopsCategoryType.kGHabitantsShop)){
			string tabkey = kGShopsCategoryType.kGHabitantsShop.ToString();
			int habitantCount = levelController.shopTabBubbleCountMap.getIntValueForKey(tabkey, 0);

			if(habitantCount > 0){
				updateShopTabCounts (habitantCount, kGShopsCategoryType.kGHabitantsShop);
			}
		}

		if(levelController.toShowCountForTab (kGShopsCategoryType.kGDecorationsShop)){
			string tabkey = kGShopsCategoryType.kGDecorationsShop.ToString();
			int decorationCount = levelController.shopTabBubbleCountMap.getIntValueForKey(tabkey, 0);

			if (decorationCount > 0) {
				updateShopTabCounts (decorationCount, kGShopsCategoryType.kGDecorationsShop);
			}
		}
	}


	/// <summary>
	/// Writes the count into the tab's bubble label and shows the bubble; patch and habitants both
	/// use the container bubble, and the decoration bubble is shown with its label unchanged.
	/// </summary>
	public void updateShopTabCounts(int count, kGShopsCategoryType tab)
	{
		switch (tab) {
		case kGShopsCategoryType.kGPatchShop:
			containerBubbleLabel.text = count.ToString ();
			containerBubble.gameObject.SetActive (true);
			break;
		case kGShopsCategoryType.kGTreesShop:
			treeBubbleLabel.text = count.ToString ();
			treeBubble.gameObject.SetActive (true);
			break;
		case kGShopsCategoryType.kGAnimalShop:
			animalBubbleLabel.text = count.ToString ();
			animalBubble.gameObject.SetActive (true);
			break;
		case kGShopsCategoryType.kGMakersShop:
			makerBubbleLabel.text = count.ToString ();
			makerBubble.gameObject.SetActive (true);
			break;
		case kGShopsCategoryType.kGHabitantsShop:
			containerBubbleLabel.text = count.ToString ();
			containerBubble.gameObject.SetActive (true);
			break;

		case kGShopsCategoryType.kGDecorationsShop:
			decorationBubble.gameObject.SetActive (true);
			break;
		}
	}

	private void initViewFor( kGShopsCategoryType type)
	{
		if (shopItems.count() > 0) {
			shopItems.emptyVector ();
		}
		// Catalog keys are "1_" followed by the category's numeric value, so a category whose
		// value is 3 is read from "1_3".
		ELArray shopItemsDict = ((VGCategory)VGObject.getObjectForKey (1.ToString () + "_" + ((int)type).ToString ())).getItems().getAllValuesN();

		// The animal tab also lists building-shop items and the habitants tab animal-building
		// items; both are merged into the same array before ordering.
		if (type == kGShopsCategoryType.kGAnimalShop) {
			ELArray housedAnimalArray = ((VGCategory)VGObject.getObjectForKey (1.ToString () + "_" + ((int)kGShopsCategoryType.kGBuildingShop).ToString ())).getItems().getAllValuesN();
			SCUtil.mergeELArrays (shopItemsDict, housedAnimalArray);
		} else if (type == kGShopsCategoryType.kGHabitantsShop) {
			ELArray animalBuildingsArray = ((VGCategory)VGObject.getObjectForKey (1.ToString () + "_" + ((int)kGShopsCategoryType.kGAnimalBuildingShop).ToString ())).getItems().getAllValuesN();
			SCUtil.mergeELArrays (shopItemsDict, animalBuildingsArray);
		}

		// Items are put into display order before filtering, so the rows follow the catalog's
		// display order.
		ELArray temporaryShopItems = SCUtil.reorderArrayAccordingToDisplayOrderR (shopItemsDict);



		bool isAutoScrollItemAvailable = false;
		string selectedAnimalKey = getAutoScrollStatus();
		int userLevel = SCGameState.sharedGameState (true).getUser().getLevel ();
		bool isNewUnlock =  selectedAnimalKey.Equals("newItemUnlocked;");
		if (!isNewUnlock) {
			isAutoScrollItemAvailable = !selectedAnimalKey.Equals ("");
		}
		int itemsCount = temporaryShopItems.count();
		int shopitemstoshrow = 0;
		for (int i=0; i<itemsCount; i++) {
			SCVGGridProduct gridProduct = ( SCVGGridProduct )temporaryShopItems.getValueAtIndex(i );
			if (gridProduct.getName ().Equals ("Tractor")) {
				Debug.Log ("kuc");
			}
			// isInWarehouse is true when the player holds none of the item; special decorations
			// and inactive items are skipped then, but they stay listed while the player holds at
			// least one.
			bool isInWarehouse = SCGameState.sharedGameState (true).getInventoryManager ().getInventoryCountForItem (
				                    gridProduct.getKey ()) <= 0;
			if ((gridProduct.getType () == sc_kObjectType.sc_kObjectTypeSpecialDecoration || !gridProduct.isActive()) && isInWarehouse) {
				continue;
			}

			// Items whose minimum-to-maximum version range excludes the bundled app version are
			// dropped.
			if (!SCUtil.doVersionExistsBetween (ELUtil.getBundledVersion (), gridProduct.getMinVersion (), gridProduct.getMaxVersion ())) {
				continue;
			}

			//Scroll positioning for newly unlocked items
			if (isNewUnlock && autoScrollIndex == -1) {
				string prdctKey = gridProduct.getKey ();
				SCLevelManager lvlmanager = SCLevelManager.sharedSCLevelManager ();
				int fromLevel = SCLevelController.sharedSCLevelController ().getFromUserLevel ();
				if (lvlmanager.isItemNewForLevel (prdctKey, userLevel, fromLevel)) {
					// The count of kept rows is used instead of i so the index matches the
					// scroller row. Example: if the first source item is filtered out and the
					// second is new, autoScrollIndex becomes 0.
					autoScrollIndex = shopitemstoshrow;
				}
			} else if(isAutoScrollItemAvailable && autoScrollIndex == -1){
				string prdctKey = gridProduct.getKey ();
				if (selectedAnimalKey.Equals (prdctKey)) {
					autoScrollIndex = shopitemstoshrow;
				}
			}
			shopItems.addValue (gridProduct);
			shopitemstoshrow++;
		}
		// On the decoration tab, a non-negative lastPurchasedDecorationIndex replaces any row
		// found above.
		if(selectedTab == kGShopsCategoryType.kGDecorationsShop){
			if(lastPurchasedDecorationIndex >= 0){
				autoScrollIndex = lastPurchasedDecorationIndex;
			}
		}
        // Bubble counts are refreshed after the list is built and before the scroller reloads.
        updateAllTabsForCount();

		createTableView ();
		scroller.ReloadData();

	}
	/// <summary>
	/// Marks the first time a tab has produced rows; later calls change nothing.
	/// </summary>
	public void createTableView ()
	{
		if (shopItems.count () > 0) {
			if(!isShownFirstTime){
				isShownFirstTime = true;
			}
		}

	}
	/// <summary>
	/// An animal key is looked for only on the animal tab, using the object selected in the main
	/// controller: a pet house gives its animal type, and any other object is tried as a habitant.
	/// A non-empty animal key wins; otherwise the sentinel is returned when the current tab's count
	/// should show, and an empty string when it should not.
	/// </summary>
	private string getAutoScrollStatus ()
	{
		bool isAutoScrollitem = false;
		string animalkey = "";
		bool isSelectedObjectAvailable = false;
		bool toShowCountForTab =  SCLevelController.sharedSCLevelController().toShowCountForTab(selectedTab);
		if (selectedTab == kGShopsCategoryType.kGAnimalShop) {
			SCUIObject selectedObject = SCMainController.sharedMainController ().selectedObject_;
			isSelectedObjectAvailable = selectedObject != null;
			if (isSelectedObjectAvailable) {
				if (selectedObject.getObjectType () == sc_kObjectType.sc_kObjectTypePetHouse) {
					SCUIPetHouse petHouseObj = ( SCUIPetHouse )selectedObject;
					if ( petHouseObj != null) {
						SCPetHouse petHouse = ( SCPetHouse ) petHouseObj.modelObject_;
						if ( petHouse != null) {
							SCVGPetHouseProduct petHouseVgGridPrdct = ( SCVGPetHouseProduct )petHouse.getVGObject ();
							if (petHouseVgGridPrdct != null) {
								animalkey = SCUtil.getAnimalKeyForAnimalType (petHouseVgGridPrdct.getAnimalType ());
								isAutoScrollitem = !( animalkey.Equals ("") );
							}
						}
					}
				} else {
					try{
						selectedHabitant = ( SCUIHabitant )selectedObject;
					}catch( System.InvalidCastException ){
						Debug.Log("InvalidCast");
					}

					if ( selectedHabitant != null) {
						SCHabitant habitant = ( SCHabitant ) selectedHabitant.modelObject_;
						if ( habitant != null) {
							SCVGHabitantProduct habitantVgGridPrdct = ( SCVGHabitantProduct )habitant.getVGObject ();
							if ( habitantVgGridPrdct != null) {
								animalkey = SCUtil.getAnimalKeyForAnimalType (habitantVgGridPrdct.getAnimalType ());
								isAutoScrollitem = !( animalkey.Equals ("") );
							}
						}
					}
				}
			}
		}

		if (isAutoScrollitem) {
			return animalkey;	
		} else if(toShowCountForTab) {
			return "newItemUnlocked;";
		}
		return "";
	}

	/// <summary>
	/// Stops at the first match. In new-unlock mode, that is the first item isItemNewForLevel
	/// reports for the user's level and the controller's from-level; otherwise it is the first item
	/// whose key equals selectedAnimalKey.
	/// </summary>
	private void updateAutoScrollIndex(bool isNewUnlock, string selectedAnimalKey)
	{
		if (shopItems != null) {
			int itemsCount = shopItems.count ();
			int userLevel = SCGameState.sharedGameState (true).getUser().getLevel ();
			for (int i=0; i < itemsCount; i++) {
				SCVGGridProduct gridProduct = ( SCVGGridProduct )shopItems.getValueAtIndex (i);
				if (isNewUnlock) {
					string prdctKey = gridProduct.getKey ();
					SCLevelManager lvlmanager = SCLevelManager.sharedSCLevelManager ();
					int fromLevel = SCLevelController.sharedSCLevelController ().getFromUserLevel ();
					if (lvlmanager.isItemNewForLevel (prdctKey, userLevel, fromLevel)) {
						autoScrollIndex = i;
						break;
					}
				} else {
					string prdctKey = gridProduct.getKey ();
					if (selectedAnimalKey.Equals (prdctKey)) {
						autoScrollIndex = i;
						break;
					}
				}
			}
		}
	}
    #region Button click functions

    /// <summary>
    /// Each tab handler rebuilds only when the tab changes; pressing the current tab just reapplies
    /// its selected look.
    /// </summary>
    public void treeTabPressed()
	{
		if (getSelectedTab () != kGShopsCategoryType.kGTreesShop) {
			setTabSelected (kGShopsCategoryType.kGTreesShop, true);
		}else{
			treeTabButton.SetSelected ();
		}
    }

    public void makerTabPressed()
	{
		if (getSelectedTab() != kGShopsCategoryType.kGMakersShop) {
			setTabSelected(kGShopsCategoryType.kGMakersShop, true);
		}else{
			makerTabButton.SetSelected();	
		}

    }

    public void animalTabPressed()
	{
		if (getSelectedTab () != kGShopsCategoryType.kGAnimalShop) {
			setTabSelected (kGShopsCategoryType.kGAnimalShop, true);
		}else{
			animalTabButton.SetSelected ();
		}
	}
    public void containerTabPressed()
	{
		if (getSelectedTab () != kGShopsCategoryType.kGHabitantsShop) {
			setTabSelected (kGShopsCategoryType.kGHabitantsShop, true);
		}else{
			containerTabButton.SetSelected ();
		}
	}

    public void decorationTabPressed()
	{
		if (getSelectedTab () != kGShopsCategoryType.kGDecorationsShop) {
			setTabSelected (kGShopsCategoryType.kGDecorationsShop, true);
		}else{
			decorationTabButton.SetSelected ();
		}
    }

    #endregion

    #region Getters and Setters

    public kGShopsCategoryType getSelectedTab()
    {
        return selectedTab;
    }

	public void scrollToSpecificItem( string itemMetaKey)
	{
		if (shopItems != null) {
			int itemsCount = shopItems.count ();

			for (int i=0; i < itemsCount; i++) {
				SCVGGridProduct gridProduct = ( SCVGGridProduct )shopItems.getValueAtIndex (i);
				if (gridProduct.getKey().Equals(itemMetaKey)) {
					break;
				}
			}
		}
		Debug.Log ("Scroll TO Index");
		SC.Log ("Scroll to specific Index Implimentation Remaining ");
	}

	#endregion

    /// <summary>
    /// Puts the camera into shop mode, resets the pan-zoom touch state and hides the left HUD. Any
    /// running tween on the panel is cancelled first, so a hide still in progress cannot fight the
    /// spring slide-in.
    /// </summary>
    private void Show()
    {
		MobileTouchCamera.Instance.setShopMode (true);
		CCLayerPanZoom.getSharedPanZoom ().resetTouchState (true);
        LeanTween.cancel(gameObject);
		SCControlLayer.sharedControlLayer ().showLeftHud (false);

        LeanTween.moveX(gameObject, ItemInfoInPosition.position.x, 0.2f).setEaseSpring();
    }

    /// <summary>
    /// Mirror of Show that also clears the control layer's isShopOpened flag; the slide-out uses no
    /// easing.
    /// </summary>
    public void Hide()
    {
		MobileTouchCamera.Instance.setShopMode (false);
		CCLayerPanZoom.getSharedPanZoom ().resetTouchState (false);
		SCControlLayer.sharedControlLayer ().isShopOpened = false;

		LeanTween.cancel(gameObject);
		SCControlLayer.sharedControlLayer ().showLeftHud (true);
		LeanTween.moveX (gameObject, ItemInfoOutPosition.position.x, 0.2f);
    }


	#region IEnhancedScrollerDelegate

	/// <summary>
	/// Gets the number of rows to be generated by the scroller
	/// </summary>
	/// <param name="scroller">The scroller requesting the data size</param>
	/// <returns>The number of rows the scroller should use</returns>
	public int GetNumberOfCells(EnhancedUI.EnhancedScroller.EnhancedScroller scroller)
	{
		return shopItems.count ();
	}
	/// <summary>
	/// Gets the size of the row.
	/// </summary>
	/// <param name="scroller">The scroller requesting the row size</param>
	/// <param name="dataIndex">The index of the row we are getting the size for</param>
	/// <returns>The size of the row the scroller should use for the row identified by the dataIndex</returns>
	public float GetCellViewSize(EnhancedUI.EnhancedScroller.EnhancedScroller scroller, int dataIndex)
	{
		// Every row has the same fixed height.
		return 200f;
	}
	/// <summary>
	/// Gets the cell to be displayed. Remember that for recycling you should call scroller.GetCellView to get an existing cell and
	/// only create a new cell when there is no existing cell.
	/// </summary>
	/// <param name="scroller">The scroller requesting the cell</param>
	/// <param name="dataIndex">The index of the row of data that we need a cell for</param>
	/// <param name="cellIndex">The index of the cell that we will need</param>
	/// <returns>The cell for the scroller to use</returns>
	public EnhancedUI.EnhancedScroller.EnhancedScrollerCellView GetCellView(EnhancedUI.EnhancedScroller.EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		// When the list is empty, no cell is made.
		if (shopItems.count () <= 0) {
			return null;
		}
		SCShopCell cellView = scroller.GetCellView (cellViewPrefab) as SCShopCell;
		int cellViewIndex = cellIndex;
		if (cellView == null) {
			// When the scroller has no cell to recycle, one is taken from SCShopCell.Instance.
			cellView = SCShopCell.Instance.getInstance();
		}
		// Update the cell with the data needed
		SCVGGridProduct gridProduct = ( SCVGGridProduct )shopItems.getValueAtIndex(cellViewIndex );
		// Cells show counts only when the current tab's count should show and some tab has already
		// produced rows.
		bool toShowCountForTab = 
			SCLevelController.sharedSCLevelController ().toShowCountForTab (selectedTab);
		cellView.updateCell(gridProduct, toShowCountForTab && isShownFirstTime);
		return cellView;
	}
	#endregion
} 

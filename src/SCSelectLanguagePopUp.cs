using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

/// <summary>
/// Popup listing the supported languages two per scroller row. On close it reloads localized text
/// across the game if the language changed.
/// </summary>
public class SCSelectLanguagePopUp : SCBasePopUp , IEnhancedScrollerDelegate {
	public static SCSelectLanguagePopUp instance;
	private ELArray languages;
	public bool languageChanged_;
	private SCLanguageCell selectedCell;
	public Text titleLabel;
	// Enhanced Scroller specific variables.....
	public SCLanguageCell cellViewPrefab;
	public EnhancedScroller scroller;

	private void Awake()
	{
		instance = this;
		languages = new ELArray();
		scroller.Delegate = this;
	}
	/// <summary>
	/// Also resets the title text each time it is fetched, so the title follows the current
	/// language. This needs Awake to have set instance first.
	/// </summary>
	public static SCSelectLanguagePopUp getInstance()
	{
		instance.titleLabel.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("SELECT_LANGUAGE_TEXT");
		
		return instance;
	}
	/// <summary>
	/// Rebuilds the list from the supported-languages config. If the config or its keys are
	/// missing, it returns early and the previous list is kept.
	/// </summary>
	public void creatView()
	{
		ELMap languages = VGGameConfig.sharedInstance().getSupportedLanguages();
		ELArray keys = (languages != null ? languages.getAllKeysN() : null);
		
		if(languages == null || keys == null)
			return;
		
		int count = keys.count();
		// Clears the list first so repeated opens do not add the same languages again.
		this.languages.emptyVector();
		
		for(int index =0; index < count; index++){
			
			string key = keys.getStringValueAtIndex(index, "");
			// Assumes every key maps to a map; any other value makes the cast throw.
			ELMap langData = (ELMap) languages.getValueForKey(key);
			
			string name = langData.getStringValueForKey("name", "");
			string langCode = langData.getStringValueForKey("langCode", "");
			string image = langData.getStringValueForKey("flagImage", "");
			// A missing langOrder becomes -1, which puts that language ahead of every entry with a
			// real order.
			int langOrder =  langData.getIntValueForKey("langOrder",-1);
			SCLanguageCellInfo cellInfo = new SCLanguageCellInfo(image,name, langCode, false, langOrder);
			this.languages.addValue(cellInfo);
		}
		createTableView();
	}
	
	/// <summary>
	/// Skips the base removePopUp, so PopupGUI is not hidden here. Language reload work runs only
	/// when languageChanged_ is set.
	/// </summary>
	public override void removePopUp()
	{
		if(languageChanged_){
			SCControlLayer controlLayer = SCControlLayer.sharedControlLayer();
			controlLayer.performLanguageChangeTasks();
			SCGameState.sharedGameState().getTutorialManager().performLanguageChangedTasks();
			
			// to reload all store & product items
			SCInAppOverlay.sharedInstance().populateInAppItems();
			SCInAppOverlay.sharedInstance().configureProducts();
			SCSettingLayer toggleButton = SCSettingLayer.sharedSettingsPopup();
			// The settings popup may not exist yet; the Unity null check avoids calling a
			// destroyed or unset object.
			if(toggleButton)
			{
				toggleButton.performLanuageChanges();
				
				toggleButton.updateLanguageFlag(SCUtil.getLanguageFlagPath());
			}
		}
	}

	private void createTableView()
	{
		if(languages == null)
		{
			return;
		}
		
		int numLanguages = languages.count();
	}

	#region EnhancedScroller Handlers
	/// <summary>
	/// This tells the scroller the number of cells that should have room allocated. This should be the length of your data array.
	/// </summary>
	/// <param name="scroller">The scroller that is requesting the data size</param>
	/// <returns>The number of cells</returns>
	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		// two languages are shown per cell
		return (int)Mathf.Ceil((float)languages.count() / 2f);
	}

	/// <summary>
	/// This tells the scroller what the size of a given cell will be. Cells can be any size and do not have
	/// to be uniform. For vertical scrollers the cell size will be the height. For horizontal scrollers the
	/// cell size will be the width.
	/// </summary>
	/// <param name="scroller">The scroller requesting the cell size</param>
	/// <param name="dataIndex">The index of the data that Scroller is requesting</param>
	/// <returns>The size of the cell</returns>
	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
		return 259;
	}

	/// <summary>
	/// Gets the cell to be displayed. You can have numerous cell types, allowing variable cell sizes
	/// </summary>
	/// <param name="scroller">The EnhancedScroller requesting the cell</param>
	/// <param name="dataIndex">The index of the data that the scroller is requesting</param>
	/// <param name="cellIndex">The index of the list. This will likely be different from the dataIndex if the scroller is looping</param>
	/// <returns>The cell for the scroller to use</returns>
	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		// first, we get a cell from the scroller by passing a prefab.
		// if the scroller finds one it can recycle it will do so, otherwise
		// it will create a new cell.
		int pDataIndex = dataIndex; 
		SCLanguageCell cellView = scroller.GetCellView(cellViewPrefab) as SCLanguageCell;

		// Row 2 shows languages 4 and 5. When the second index runs past the end, that slot gets
		// null.
		int firstObjectIndex = pDataIndex * 2;
		int secondObjectIndex = (firstObjectIndex) + 1;

		if(secondObjectIndex < languages.count()){
			cellView.updateCell((SCLanguageCellInfo)languages.getValueAtIndex(firstObjectIndex),(SCLanguageCellInfo)languages.getValueAtIndex(secondObjectIndex));

		}
		else{
			cellView.updateCell((SCLanguageCellInfo)languages.getValueAtIndex(firstObjectIndex),null);
			
		}
		
		return cellView;

	}
	
	#endregion


	public void closeButtonPressed()
	{
		SCGameState state = SCGameState.sharedGameState();
		SCPopUpManager manager = state.getPopUpManager();
		manager.removeCurrentPopUp();

		SCGameState.sharedGameState();
		// Marks the first-launch language prompt as seen, so closing by any path sets the flag.
		PlayerPrefs.SetInt(Constants.FIRST_TIME_LANGUAGE_POPUP,1);

	}
}

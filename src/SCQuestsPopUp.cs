/*
 * Shows the quest list in an EnhancedScroller, with this popup acting as the scroller's delegate
 * for cell count, size and views. getInstance loads the ordered quest items, sets the title and
 * starts the achievement intro tutorial if it is not done. The scroller methods read questVGItems,
 * so initView must have loaded a non-null list before the scroller asks for cells. Closing the
 * popup clears the home notification when no quest can be claimed.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;

public class SCQuestsPopUp : SCBasePopUp ,IEnhancedScrollerDelegate
{

	int touchCount;
	ELArray questVGItems;
	SCQuestsCell selectedCell;
    public static SCQuestsPopUp questsPopup;

	public SCQuestsCell cellViewPrefab;
	public EnhancedScroller scroller;
	public Text hintLabel;
	public Image questHintBG;
	public Text titleLabel;
	[SerializeField]
	private Image backgroundSprite;

	[SerializeField]
	private Text  questStatusLabel;
	void Start(){
		// The first instance to start is kept, and every instance sets itself as its scroller's
		// delegate.
		if(questsPopup == null){
			questsPopup = this; 
		}
		scroller.Delegate=this;
	}
	
	public static SCQuestsPopUp getInstance ()
	{
		// Reloads the item list on each call, so the cells reflect the quest manager's current
		// order.
		questsPopup.initView();
		questsPopup.titleLabel.text =  ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_ACHIEVEMENTS);
		
		SCTutorialManager tutorialMan = SCGameState.sharedGameState(true).getTutorialManager();
		if(!tutorialMan.isDone(kTutorialStep.kTutorialAchievementIntroNote))
		{
			tutorialMan.playTutorial (kTutorialStep.kTutorialAchievementIntroNote , 1.0f);
		}

		
		return questsPopup;
	}
	
	void initView(){
		SCQuestManager questMan = SCGameState.sharedGameState (true).getQuestManager ();
		questVGItems = questMan.getOrderedVGItems ();
		if (questVGItems != null) {

			questStatusLabel.text = questMan.getQuestsStatusString();
			// The status label and the achievement pass run only when the manager returned a list;
			// the pass also needs the flagged build type and normal game mode.
			if (VGGameConfig.sharedInstance ().isAmazonBuild () && (int)SCGameState.sharedGameState(true).getGameMode() == (int)sc_kGameMode.sc_kGameModeNormal ) {
				loadGameCircleAchievement ();
			}

		}
	}
	
	public void  Refresh ()
	{
		// Both reload and jump are skipped while the scroller is inactive in the hierarchy.
		if(scroller.transform.gameObject.activeInHierarchy)
		{
			scroller.ReloadData ();
			scrollToClaimableIndex();
		}
	}

	public void scrollToClaimableIndex(){
		if(scroller.transform.gameObject.activeInHierarchy)
		{
			int index = SCGameState.sharedGameState(true).getQuestManager().getFirstClaimableQuestIndex();
			// Index 0 is already at the top, and closeButtonPressed reads -1 as "nothing
			// claimable", so only positive indexes scroll.
			if(index > 0)
				scroller.JumpToDataIndex(index);
		}
	}
	private void  loadGameCircleAchievement ()
	{
		if (questVGItems != null) {
			int count = questVGItems.count ();
			for (int i = 0; i < count; i++) {
				SCVGQuestItem obj = (SCVGQuestItem)(questVGItems.getValueAtIndex(i));
				
				if (obj != null) {
					string key = obj.getKey ();
					SCQuestModel model = SCGameState.sharedGameState(true).getQuestManager().getModelForKey (key);
					if (model != null) {
						int stage = (int)model.getStage();
						int stageCount = obj.getCount (stage);
						int totalCount = model.getCount ();
						int currentStage = 1;
						
						int currentCount = obj.getCount (currentStage);
						bool isTimeBased = obj.isTimeBased();
						// Starting at stage 1, currentStage advances while the total reaches that
						// stage's count, or every time for time-based items, and stops at the
						// model's stage. Example: counts 10, 50 and 100, stage 3, total 60: 60≥10
						// gives stage 2, 60≥50 gives stage 3, then 60<100 ends the loop.
						while (totalCount >= currentCount || isTimeBased) {
							if(currentStage < stage)
							{

								currentStage++;
								currentCount = obj.getCount (currentStage);
							}
							else
							{
								break;
							}
							
						}  
						
						Mathf.Ceil (totalCount * 100 / (float)stageCount);
						
						// Keys for stages other than 3 get "_" and the stage number appended.
						if (stage != 3) {
							key = key + "_" + stage;
						}
					}
				}
			}
		}
	}
	
	private void  removePopUp ()
	{
	}
	
	public void  closeButtonPressed ()
	{
		SoundManager.sharedSoundManager (true).playCancelEffect ();
		SCGameState.sharedGameState (true).getPopUpManager().removeCurrentPopUp ();
		
		SCUIFeaturedItem featuredItem= SCGameState.sharedGameState (true).getFarmManager ().getFeatureItemForObjectType (sc_kObjectType.sc_kObjectTypeHome);
		int claimableIndex = SCGameState.sharedGameState (true).getQuestManager ().getFirstClaimableQuestIndex ();
		// The notification is hidden only when the home feature item exists and no quest is
		// claimable (-1).
		if(featuredItem && claimableIndex == -1)
			featuredItem.showNotificationSprite(false,"");
	}

	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		int count = questVGItems.count ();
		return count ;
	}
	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
		
		// Every cell has the same fixed height of 270.
		return 270;
	}
	
	// IMPLEMENT THE NEW CELL VIEW DELEGATE FUNCTION
	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		// first, we get a cell from the scroller by passing a prefab.
		// if the scroller finds one it can recycle it will do so, otherwise
		// it will create a new cell.
		SCQuestsCell cellView = scroller.GetCellView(cellViewPrefab) as SCQuestsCell;
		// Binds the recycled cell back to this popup before filling it with data.
		cellView.getInstance (this);
		
		// get the game object data from the main data structure
		SCVGQuestItem data =  (SCVGQuestItem)questVGItems.getValueAtIndex(dataIndex);
		
		// update the cell's data
		cellView.updateCell(data);
		
		// return the cell to the scroller
		return cellView;
	}

}

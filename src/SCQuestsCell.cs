/*
 * Displays one quest in a scroller: its name, the current stage's rewards, a progress bar, the
 * claim button and three stage buttons. updateCell looks up the player's quest model by the item
 * key. Without a model it draws stage 1, status 1 and count 0. For timed quests a coroutine waits
 * out the remaining time and then redraws the cell through refreshView. getInstance must run first
 * to set the parent popup, which claimButtonPressed uses. Stage buttons show hints through the
 * popup's static instance.
 */
using System.Collections;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

public class SCQuestsCell : EnhancedScrollerCellView
{
    /// <summary>
    /// True while a timer wait is pending; updateCell starts a new wait only when this is false.
    /// </summary>
    private bool isScheduleRunning;
    private string questHintString;
    private SCQuestsPopUp parentRef;

    private sc_kQuestStage questStage;
    private sc_kQuestStatus questStatus;
    private SCQuestModel cellQuestModel;
    private SCVGQuestItem cellQuestItem;
    /// <summary>
    /// Stage and world position of the last touched stage icon; cellIconTouched sets them and
    /// enableQuestHintPanel reads them.
    /// </summary>
    private sc_kQuestStage selectedStage;
    private Vector3 position;

    [SerializeField] private Text xpLabel;
    [SerializeField] private Image xpAwardIcon;
    [SerializeField] private Button questButton;
    [SerializeField] private Text currencyLabel;
    [SerializeField] private Text questNameLabel;
    [SerializeField] private Text questDescLabel;
    [SerializeField] private Image questCellBgSprite;

    [SerializeField] private Image currencyAwardIcon;
    [SerializeField] private Text questButtonLabel;
    [SerializeField] private Button stage1MenuButton;
    [SerializeField] private Button stage2MenuButton;
    [SerializeField] private Button stage3MenuButton;
    [SerializeField] private Text subTaskStatusLabel;
    [SerializeField] private Image questRewardItemImageIcon;
    [SerializeField] private Image completionStatusGrowbarBg;
    [SerializeField] private Image completionStatusGrowbarMid;
    [SerializeField] private Image completionStatusGrowbarEnd;
    [SerializeField] private Image completionStatusGrowbarStart;

    private Coroutine checkAndRunSchedulerCoroutine = null;

    /// <summary>
    /// Disabling stops the timer coroutine, so the flag is cleared too. Otherwise the next
    /// updateCell would see a pending timer and never start a new one.
    /// </summary>
    void OnDisable()
    {
        this.isScheduleRunning = false;
        this.StopAllCoroutines();
    }

    public void getInstance(SCQuestsPopUp aParentRef)
    {
        this.parentRef = aParentRef;
        this.questButtonLabel.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_ACHEIVEMENT_CLAIM);
    }

    /// <summary>
    /// Redraws from the current model with the same quest item, after stopping the stored
    /// coroutine; updateCell reassigns cellQuestItem.
    /// </summary>
    private void refreshView ()
    {
        SCVGQuestItem item = this.cellQuestItem;
        this.cellQuestItem = null;
        if (this.checkAndRunSchedulerCoroutine != null) {
            this.StopCoroutine (this.checkAndRunSchedulerCoroutine);
        }
        this.updateCell (item);
    }

    /// <summary>
    /// Claims only for stages 1 to 3. The cell's world position is passed as the reward animation's
    /// start point. The cell then redraws from the updated model and, if it is still active, asks
    /// the parent to scroll to a claimable entry.
    /// </summary>
    private void claimButtonPressed ()
    {
        SoundManager.sharedSoundManager(true).playButtonTapMusic ();
        if (this.questStage == sc_kQuestStage.sc_kQuestStage1 || this.questStage == sc_kQuestStage.sc_kQuestStage2 ||
            this.questStage == sc_kQuestStage.sc_kQuestStage3) {
			
            SCQuestManager qmanager = SCGameState.sharedGameState(true).getQuestManager();
            Vector2 startPoint = this.getAnimationStartPoint();
            qmanager.claimRewardsOfQuest(cellQuestModel, startPoint);
            this.refreshView();
            if (this.gameObject.activeInHierarchy) {
                this.parentRef.scrollToClaimableIndex();
            }
		}
	}
	
	/// <summary>
	/// Works in two phases. With no wait pending and time left, it marks one pending only if the
	/// cell is active, then starts a coroutine that waits the remaining seconds. When that
	/// coroutine calls back, the flag is still set, so the else branch clears it, stops coroutines
	/// and redraws. The redraw reaches updateCell, which schedules again if the quest is still
	/// timed, not expired and has time left.
	/// </summary>
	private void checkAndRunScheduler1 ()
	{
		if (!this.isScheduleRunning) {
			int time = (int)cellQuestModel.getRemainingTime();
			if (time > 0) {
				this.isScheduleRunning = this.gameObject.activeInHierarchy;
                if (this.checkAndRunSchedulerCoroutine != null) {
                    this.StopCoroutine (this.checkAndRunSchedulerCoroutine);
                }
                else if (this.gameObject.activeInHierarchy) {
                    this.StartCoroutine (this.checkAndRunScheduler (time));
                }
			}
		} else {
			this.isScheduleRunning = false;
			this.unscheduleAllSelectors ();
			this.refreshView ();
		}
	}

    /// <summary>
    /// Waits the given number of seconds, then calls back into checkAndRunScheduler1.
    /// </summary>
    private IEnumerator checkAndRunScheduler(float dt)
    {
        yield return new WaitForSeconds(dt);
        this.checkAndRunScheduler1();
    }

    private Vector2 getAnimationStartPoint ()
	{
		return this.transform.position; 
	}
	
	/// <summary>
	/// A claimed quest hides the claim button and progress bar and leaves all stage buttons
	/// interactable. Otherwise the claim button replaces the progress bar only when claimable,
	/// earlier stages' buttons are interactable, and the current stage's button is interactable
	/// only when claimable. Example: stage 2, not claimable gives stage 1 on, stages 2 and 3 off.
	/// </summary>
	private void setUpClaimButtonsState() {
		bool isClaimed = this.questStatus == sc_kQuestStatus.sc_kQuestStatusClaimed;
		this.stage1MenuButton.interactable =  isClaimed;
		this.stage2MenuButton.interactable =  isClaimed;
		this.stage3MenuButton.interactable =  isClaimed;
		if (isClaimed) {
            this.questButton.gameObject.SetActive(false);
            this.questButtonLabel.enabled = false;
            this.completionStatusGrowbarBg.gameObject.SetActive(false);
        } else {
			bool shouldEnabled = this.questStatus == sc_kQuestStatus.sc_kQuestStatusClaimable;
            this.questButton.gameObject.SetActive(shouldEnabled);
            this.questButtonLabel.enabled = shouldEnabled;
            this.completionStatusGrowbarBg.gameObject.SetActive(!shouldEnabled);
            switch (this.questStage) {
                case sc_kQuestStage.sc_kQuestStage1:
                    if (shouldEnabled) {
                        this.stage1MenuButton.interactable = true;
                    }
                    break;
                case sc_kQuestStage.sc_kQuestStage2:
                    this.stage1MenuButton.interactable = true;
                    if (shouldEnabled) {
                        this.stage2MenuButton.interactable = true;
                    }
                    break;
                case sc_kQuestStage.sc_kQuestStage3:
                    this.stage1MenuButton.interactable = true;
                    this.stage2MenuButton.interactable = true;
                    if (shouldEnabled) {
                        this.stage3MenuButton.interactable = true;
                    }
                    break;
            }
        }
    }
	
	/// <summary>
	/// Rounds count/target up to a whole percentage, caps it at 100 and turns it into a 0 to 1
	/// fill. Example: 3 of 7 gives ceil(42.86) = 43, fill 0.43, start cap shown and end cap hidden.
	/// 7 or more of 7 fills fully and shows the end cap. 0 hides both caps.
	/// </summary>
	private void updateProgressBar(int completedSteps, int totalSteps) {
		float returnValue = 0;
		{
			returnValue = Mathf.Ceil(((float)completedSteps / (float)totalSteps) * 100);
			returnValue = returnValue > 100 ? 100 : returnValue;
			bool isComplete = returnValue == 100;
			returnValue = returnValue / 100;
			if (returnValue <= 0) {
                this.completionStatusGrowbarMid.fillAmount = 0;
                this.completionStatusGrowbarEnd.enabled = false;
                this.completionStatusGrowbarStart.enabled = false;
				return;
			}
            this.completionStatusGrowbarStart.enabled = true;
            this.completionStatusGrowbarEnd.enabled = isComplete;
        }
        this.completionStatusGrowbarMid.fillAmount = returnValue;
	}

    private string getQuestHintString()
    {
		return questHintString;
	}

	/// <summary>
	/// Scales the selected stage's button to 1.2 while its hint shows and back to 1 when hidden.
	/// </summary>
	private void imageIconScaleUp(bool flag)	{
		Button btn = null;
		switch (this.selectedStage)	{
			case sc_kQuestStage.sc_kQuestStage1:
				btn = this.stage1MenuButton;
				break;
			case sc_kQuestStage.sc_kQuestStage2:
				btn = this.stage2MenuButton;
				break;
			case sc_kQuestStage.sc_kQuestStage3:
				btn = this.stage3MenuButton;
				break;
		}
		if (flag)
			btn.transform.localScale = new Vector3 (1.2f,1.2f,1f);
		else btn.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Icons 1 to 3 select a stage, record its button position and fetch that stage's hint text.
	/// Any other number selects no stage and keeps the previous position and hint.
	/// </summary>
	public void cellIconTouched(int selectedIcon){
		if (selectedIcon == 1)	{
			this.selectedStage = sc_kQuestStage.sc_kQuestStage1;
			this.position = this.stage1MenuButton.transform.position;
		} else if (selectedIcon == 2) {
			this.selectedStage = sc_kQuestStage.sc_kQuestStage2;
			this.position = this.stage2MenuButton.transform.position;
		} else if (selectedIcon == 3) {
			this.selectedStage = sc_kQuestStage.sc_kQuestStage3;
			this.position = this.stage3MenuButton.transform.position;
		} else {
			this.selectedStage = sc_kQuestStage.sc_kQuestStageNone;
		}

		if (this.selectedStage != sc_kQuestStage.sc_kQuestStageNone)
		{
			this.questHintString = this.cellQuestItem.getHintDescription((int)selectedStage);
		}
	}

	/// <summary>
	/// Moves the shared hint panel onto the last touched icon and shows it in upper case, so
	/// cellIconTouched must run first.
	/// </summary>
	public void enableQuestHintPanel (bool shouldEnable)
	{
		SCQuestsPopUp.questsPopup.questHintBG.gameObject.transform.position = this.position;
		SCQuestsPopUp.questsPopup.questHintBG.gameObject.SetActive (shouldEnable);
		imageIconScaleUp (shouldEnable);
		SCQuestsPopUp.questsPopup.hintLabel.text = getQuestHintString ().ToUpper ();
	}

	/// <summary>
	/// Starts the expiry timer only for timed quests whose status is not 4, and stops a running one
	/// otherwise or when no model exists. Labels, rewards and progress all come from the model's
	/// current stage.
	/// </summary>
	public void updateCell(SCVGQuestItem questVGItem) {

		this.cellQuestItem = questVGItem;
		int count = 0;
		int status = 1;
		sc_kQuestStage stage = sc_kQuestStage.sc_kQuestStage1;
		SCQuestModel model = SCGameState.sharedGameState(true).getQuestManager().getModelForKey(questVGItem.getKey());
		if (model != null) {
			stage = model.getStage();
			status = model.getStatus();
			count = model.getCount ();
			this.cellQuestModel = model;
			bool isQuest = model.isTimeBasedQuest();
			bool expire = status == 4;
			if(isQuest && !expire) {
				if (!this.isScheduleRunning) {
                    this.checkAndRunScheduler1();
				}
			} else if ((!isQuest || expire) && this.isScheduleRunning) {
                this.isScheduleRunning = false;
				this.unscheduleAllSelectors ();
			}
		} else {
			if (this.isScheduleRunning) {
                this.isScheduleRunning = false;
                this.unscheduleAllSelectors ();
			}
		}
		
		this.questNameLabel.text = questVGItem.getName();
		this.xpLabel.text = questVGItem.getXP((int)stage).ToString();
		this.questDescLabel.text = questVGItem.getDescription((int)stage);
        	this.currencyLabel.text = questVGItem.getCurrencyValue((int)stage).ToString();
        	int countToSet = questVGItem.getCount((int)stage);
        	// Shows progress as "count / target", with the target taken from this stage's item
        	// data.
        	string query = count + " / " + countToSet;
        	this.subTaskStatusLabel.text = query;
        	this.updateProgressBar (count, countToSet);
		// Currency type 1 shows the gem icon and any other type shows the coin icon.
		if (cellQuestItem.getCurrencyType ((int)stage) == 1) {
            this.currencyAwardIcon.sprite = SCUtil.LoadSprite("Common/gem_icon_medium");
        } else {
            this.currencyAwardIcon.sprite = SCUtil.LoadSprite("Common/coin_icon_medium");
        }

        	// The reward image always uses stage 3's reward item. It is drawn opaque only at stage
        	// 3 and half transparent before.
        	string rewardItemImagePath = SCUtil.getThumnailImagePath(questVGItem.getRewardItemMetaKey((int)sc_kQuestStage.sc_kQuestStage3));
        	this.questRewardItemImageIcon.sprite = SCUtil.LoadSprite(rewardItemImagePath);
		SC.Log ("rewardItemImagePath " + rewardItemImagePath);
		if (stage == sc_kQuestStage.sc_kQuestStage3) {
            this.questRewardItemImageIcon.color = Color.white;
        }
        else {
            this.questRewardItemImageIcon.color = new Color(1,1,1,0.5f);
        }
        // Stored before setUpClaimButtonsState, which reads both values.
        this.questStage = stage;
        this.questStatus = (sc_kQuestStatus)status;
        this.setUpClaimButtonsState();
    }

    /// <summary>
    /// Stops every coroutine on this cell, not only the timer.
    /// </summary>
    private void unscheduleAllSelectors ()
    {
        this.StopAllCoroutines ();
    }

    /// <summary>
    /// Claims only when the status is claimable; claimButtonPressed then checks the stage as well.
    /// </summary>
    public void questButtonPressed () {
        if (this.questStatus == sc_kQuestStatus.sc_kQuestStatusClaimable) {
            this.claimButtonPressed();
        }
	}
}

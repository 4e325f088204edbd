/*
 * Shows a countdown for a running repair, with the remaining time and a speed-up price that
 * shrinks as the repair nears its end. initUI must run first: it records the object type, picks
 * the repair timer map from the train orders manager for type 36 or from the dock manager for type
 * 55, reads start time, total time and cost from its "Timer" entry, and starts a half-second
 * refresh coroutine. When the dock countdown goes below zero, the coroutine completes the dock
 * repair itself. A tap outside the timer background hides the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SCTimerWindow : SCLayer, IPointerDownHandler {
	/// <summary>
	/// Either 36 (train repair) or 55 (dock repair) in the code below; other values select no timer
	/// map.
	/// </summary>
	private int objectType_;

	private int slotPrice;

	private ELMap timerStats;

	private int slotPriceType;

	private bool isUIRefreshed;

	private int pageBulletsCount;

	private int speedUpStartTime;

	private int speedUpTotalTime;

	private int speedUpTotalCost;

	private int speedUpPriceType;

	public Text speedUpPriceLabel;

	public Text speedUpRemainingTimeLabel;

	public RectTransform speedUpTimerBg;

	private int currentPageNumber;

	public Coroutine cort;

	private SCUIObject touchedObject_;

	private kAttributeWindowType windowType;

	private void Awake()
	{
	}

	/// <summary>
	/// Order matters: the type picks the timer map, and populateTimerUI reads from that map.
	/// </summary>
	public void initUI(int objectType)
	{
		setObjectType(objectType);
		generateTimerArray();
		populateTimerUI();
	}

	public void setObjectType(int objectType)
	{
		objectType_ = objectType;
	}

	/// <summary>
	/// Any type other than 36 or 55 leaves timerStats unchanged, so populateTimerUI then reads
	/// whatever map was there before.
	/// </summary>
	public void generateTimerArray()
	{
		switch (objectType_)
		{
		case 36:
			timerStats = SCGameState.sharedGameState(true).getTrainOrdersManager().getRepairTimerMap();
			break;
		case 55:
			timerStats = SCGameState.sharedGameState(true).GetDockManager().getRepairTimerMap();
			break;
		}
	}

	public void populateTimerUI()
	{
		ELMap subELMap = (ELMap)timerStats.getValueForKey("Timer");
		speedUpStartTime = subELMap.getIntValueForKey("Start_Time");
		speedUpTotalTime = subELMap.getIntValueForKey("Total_Time_required");
		string speedUpCost = subELMap.getStringValueForKey("SpeedUp_Cost", "");
		// Kept as an int for the per-tick prorated price; the string form above is only the first
		// label text.
		speedUpTotalCost = subELMap.getIntValueForKey("SpeedUp_Cost");
		speedUpPriceLabel.text = speedUpCost;
		if (objectType_ == 36)
		{
			int timeRemaining = SCUtil.getRemainingTime(speedUpStartTime, speedUpTotalTime);
			Mathf.Ceil((float)speedUpTotalCost / (float)speedUpTotalTime * (float)timeRemaining);
			speedUpRemainingTimeLabel.text = SCUtil.getFormattedTime((int)SCGameState.sharedGameState(true).getTrainOrdersManager().getTrainRepairRemainingTime());
		}
		// The handle is kept so the coroutine can stop itself once the timer has expired.
		cort = StartCoroutine(updateTimerUI(0.5f));
	}

	public void adjustPosition()
	{
	}

	public void releaseMemory()
	{
		timerStats = null;
	}

	public void updateLabelText()
	{
	}

	public IEnumerator updateTimerUI(float delay)
	{
		for (;;)
		{
			yield return new WaitForSeconds(delay);
			int timeRemaining = SCUtil.getRemainingTime(speedUpStartTime, speedUpTotalTime);
			string formattedTimeRemaining = SCUtil.getFormattedTime(timeRemaining);
			float progressRatio = SCUtil.getPercentComplete(speedUpStartTime, speedUpTotalTime);
			// Cost scales linearly with time left and rounds up: total cost 30 over 600 s with 101
			// s left gives 5.05, shown as 6.
			int speedUpCost = (int)Mathf.Ceil((float)speedUpTotalCost / (float)speedUpTotalTime * (float)timeRemaining);
			speedUpPriceLabel.text = speedUpCost.ToString();
			if (formattedTimeRemaining == "")
			{
				formattedTimeRemaining = "0 Sec";
			}
			// While time remains, only the labels change; the completion branch below runs only
			// once the remaining time is negative.
			if (timeRemaining >= 0)
			{
				speedUpRemainingTimeLabel.text = formattedTimeRemaining;
				continue;
			}
			if (objectType_ == 55)
			{
				SCGameState.sharedGameState(true).GetDockManager().performDockRepairTask();
			}
			StopCoroutine(cort);
		}
	}

	public void updateProgressBar(float progressRatio)
	{

	}

	public void shouldHideTimerComponents(bool shouldHide)
	{
	}

	public bool isSpeedUpOptionAvailable()
	{
		return true;
	}

	/// <summary>
	/// Type 36 passes this window to the train orders manager, which can call back into
	/// resourceNeededCallback.
	/// </summary>
	public void speedUpButtonPressed()
	{
		switch (objectType_)
		{
		case 36:
			SCGameState.sharedGameState(true).getTrainOrdersManager().performTrainRepairTask(true, this);
			break;
		case 55:
			SCGameState.sharedGameState(true).GetDockManager().performDockRepairTask();
			break;
		}
	}

	public override void removePopUp()
	{
	}

	public override void resourceNeededCallback(bool result, int gemUsed)
	{
		// Gems are charged at the manager's time-based speed-up cost, not the gemUsed argument,
		// and only while the train exists and repair time is left.
		if (objectType_ == 36)
		{
			SCTrainOrderManager trainOrdersManager = SCGameState.sharedGameState(true).getTrainOrdersManager();
			if (result && trainOrdersManager.isTrainObjectExist())
			{
				double timeRemaining = trainOrdersManager.getTrainRepairRemainingTime();
				int gemUsedTemp = 0;
				if (timeRemaining <= 0.0)
				{
					// Returning here also skips removing the timer window below.
					return;
				}
				gemUsedTemp = (int)trainOrdersManager.getTrainRepairTimeBasedSpeedUpCost();
				SCResourceChecker resourceChecker2 = new SCResourceChecker(this);
				resourceChecker2.performPurchaseActionWithPrice("", gemUsedTemp, kGPremiumItemType.kItemGem, "TRAIN_REPAIR_SHORTCUT");
				SCGameState.sharedGameState(true).getTrainOrdersManager().repairTrain();
			}
		}
		SCMainController.sharedMainController(true).removeTimerWindow(true);
	}

	public int getObjectType()
	{
		return objectType_;
	}

	/// <summary>
	/// Deactivating the GameObject also stops the refresh coroutine running on it.
	/// </summary>
	public void OnPointerDown(PointerEventData eventData)
	{
		if (RectTransformUtility.RectangleContainsScreenPoint(speedUpTimerBg, eventData.position, Camera.main) == false)
		{
			gameObject.SetActive(false);
		}
	}
}

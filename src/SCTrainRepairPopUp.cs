/*
 * Two Unity components drive the train repair feature: a popup and the station sprite. The popup
 * reads repair status, currency type and cost from the train orders manager reached through
 * SCGameState. The repair button asks that manager to perform the repair. resourceNeededCallback
 * then charges coins or gems through SCResourceChecker, advances the status, refreshes the
 * station, schedules the completion notification and closes the popup. The station swaps its
 * sprite by repair status and turns taps inside its sprite into showing train orders. Each class
 * keeps one static instance set in Awake, and later copies destroy their own GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SCTrainRepairPopUp : SCLayer
{
	public Image priceIcon;
	
	public Text titleLbl_;
	public Text repairTimeTitleLbl_;
	public Text priceLabel;
	public Text buttonTextLbl_;

	private static SCTrainRepairPopUp trainRepairPopup_ 	    = null;

	/// <summary>
	/// The first popup to wake becomes the static instance, and any different instance destroys its
	/// GameObject, so getInstance returns that first one.
	/// </summary>
	void Awake()
	{
		if (trainRepairPopup_ == null)
		{
			trainRepairPopup_ = this;
		}
		else
	    {
			if (trainRepairPopup_ != this)
			{
				Destroy(gameObject);
			}
	    }
	}

	/// <summary>
	/// The labels are refreshed before returning, so callers get text that matches the current
	/// repair state; this needs Awake to have set the instance.
	/// </summary>
	public static SCTrainRepairPopUp getInstance()
	{
		trainRepairPopup_.updateLabelsText();
		return trainRepairPopup_;
	}

	public bool init()
	{
		return true;
	}

	/// <summary>
	/// Labels are filled only in kgTrainReadyToRepair; in any other status they keep their last
	/// text. The icon is the gem sprite for kItemGem and the coin sprite for every other currency
	/// type.
	/// </summary>
	public void updateLabelsText()
	{
		kGTrainRepairModeType secondTitle  = SCGameState.sharedGameState (true).getTrainOrdersManager().getTrainRepairStatus();
		kGPremiumItemType repairCostType = SCGameState.sharedGameState(true).getTrainOrdersManager().getTrainRepairCurrencyType();

		if(secondTitle == kGTrainRepairModeType.kgTrainReadyToRepair)
		{
			titleLbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TRAIN_REPAIR_TITLE);
			buttonTextLbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TRAIN_START_REPAIRING_TEXT);
			if(repairCostType == kGPremiumItemType.kItemGem)
			{
				priceIcon.sprite = Resources.Load<Sprite>("Common/gem_icon");
			}
			else
			{
				priceIcon.sprite = Resources.Load<Sprite>("Common/coin_icon");
			}
			long currentTotalRepairCost  = SCGameState.sharedGameState (true).getTrainOrdersManager().getTrainRepairCost ();
			// The cost is shown as a plain integer, for example 1500 becomes "1500".
			priceLabel.text = currentTotalRepairCost.ToString();
			repairTimeTitleLbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TRAIN_REPAIR_MESSAGE);
		}
	}

	public void updateUIStates()
	{
		updateLabelsText();
	}

	public void crossButtonPressed()
	{
		SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
		SoundManager.sharedSoundManager(true).playCancelEffect();
		SCMainController.sharedMainController (true).checkToAddDailyLoginRaccon ();
	}

	/// <summary>
	/// Passing false to resourceNeededCallback skips the purchase branch and only removes the
	/// current popup. The manager's popup reference and next-orders flag are then cleared before
	/// this layer removes itself.
	/// </summary>
	public void RemovePopUp()
	{
		resourceNeededCallback(false, 0);
		SCControlLayer.sharedControlLayer(true).hideInformationBox(false);
		SCGameState.sharedGameState(true).getTrainOrdersManager().setTrainRepairPopUp(null);
		SCGameState.sharedGameState(true).getTrainOrdersManager().setNextOrdersPopUpOpened(false);
		removePopUp();
	}
    public void repairButtonPressed()
	{
		// A delay of 0 is passed; performRepairTask does not read its argument.
		performRepairTask(0);
	}

	public void performRepairTask(float dt)
	{
		// This popup is passed to the manager as the second argument.
		if(SCGameState.sharedGameState(true).getTrainOrdersManager().performTrainRepairTask(false, this) == false)
		{
			long currentTotalRepairCost  = SCGameState.sharedGameState (true).getTrainOrdersManager().getTrainRepairCost ();
			long currentBalance = SCGameState.sharedGameState(true).getUser().getCoins();

			int missingCoin = (int)(currentTotalRepairCost - currentBalance);
			float conversionRate = SCGameConstants.sharedGameConstants(true).getGemsToCoinsConversion();
			int missingGem = (int)Mathf.Ceil(missingCoin/conversionRate);
		}
		// The station state and the daily login check run whether or not the manager accepted the
		// repair.
		SCGameState.sharedGameState(true).getTrainOrdersManager().updateTrainStationState();
		SCMainController.sharedMainController (true).checkToAddDailyLoginRaccon ();
	}

	/// <summary>
	/// The status at call time picks the branch. kgTrainRepairing means a speed-up paid in gems at
	/// the time-based cost, and success moves the status to kgTrainRepaired. Any other status means
	/// starting the repair at the manager's cost and currency, and success moves the status to
	/// kgTrainRepairing stamped with server time. Status changes only when result is true and the
	/// train object exists.
	/// </summary>
	public override void resourceNeededCallback(bool result, int gemUsed)
	{
		bool isSpeedUpTask = false;
		if( SCGameState.sharedGameState(true).getTrainOrdersManager().getTrainRepairStatus() == kGTrainRepairModeType.kgTrainRepairing)
		{
			isSpeedUpTask = true;
		}

		SCTrainOrderManager trainMgr = SCGameState.sharedGameState(true).getTrainOrdersManager();
		if( result && trainMgr.isTrainObjectExist()  )
		{
			if(isSpeedUpTask)
			{
				double diffTime = 	trainMgr.getTrainRepairRemainingTime();
				int speedUpCost = 0;
				// If the repair time has already run out, the method returns without charging,
				// changing status or closing the popup.
				if(diffTime <= 0.0f)
				{
				    return;
				}

				speedUpCost = (int)trainMgr.getTrainRepairTimeBasedSpeedUpCost();

				SCResourceChecker checker = new SCResourceChecker(this);
				checker.performPurchaseActionWithPrice("", speedUpCost, kGPremiumItemType.kItemGem, "TRAIN_REPAIR_SHORTCUT", false);
			}
			else
			{
				long currentCoinBalance = 0;
				if(gemUsed > 0)
				{
					long summPriceGem = SCGameState.sharedGameState(true).getTrainOrdersManager().getTrainRepairCost();
					currentCoinBalance = SCGameState.sharedGameState(true).getUser().getCoins();
				}
				long repairCost = trainMgr.getTrainRepairCost();
				SCResourceChecker checker = new SCResourceChecker(this);
				// Coin prices pass true as the last argument and gem prices pass false.
				if(trainMgr.getTrainRepairCurrencyType() == kGPremiumItemType.kItemCoin)
				{
					checker.performPurchaseActionWithPrice("", (int)repairCost, kGPremiumItemType.kItemCoin, "TRAIN_REPAIR_START", true);
				}
				else
				{
					checker.performPurchaseActionWithPrice("", (int)repairCost, kGPremiumItemType.kItemGem, "TRAIN_REPAIR_START", false);
				}
			}
			//modify Locomotive states
			SCGameState.sharedGameState(true).getTrainOrdersManager().setTrainRepairStatus(isSpeedUpTask ? kGTrainRepairModeType.kgTrainRepaired : kGTrainRepairModeType.kgTrainRepairing, true, VGGameLoader.sharedInstance().getServerTime());

			//handle Station states
			SCGameState.sharedGameState(true).getTrainOrdersManager().updateTrainStationState();

			//Schedule repair complete notification
			SCGameState.sharedGameState(true).getTrainOrdersManager().scheduleTrainRepairing();

			// After the status change, station refresh and notification scheduling, the daily
			// login check runs again.
			SCMainController.sharedMainController (true).checkToAddDailyLoginRaccon ();
		}
		// This runs for a false result or a missing train object too, so a declined purchase still
		// closes the popup.
		SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
	}

	public void resourceNeededCallbackForRepair(bool result,int gemUsed, bool isSpeedUpTask )
	{
		
	}

	public sc_kObjectType getObjectType()
	{
		return sc_kObjectType.sc_kObjectTypeTrainModel;
	}

}


/// <summary>
/// Station sprite whose image tracks the train repair status and which turns taps into showing
/// train orders.
/// </summary>
public class SCTrainStation : MonoBehaviour
{
	private SpriteRenderer stationUiCurrent_;
	public SpriteRenderer notificationIcon_;

    private SCTrainStationLeaderboard leaderBoard_;

    private static SCTrainStation _instance;

	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}
		else
		{
			if (_instance != this)
			{
				Destroy(this.gameObject);
			}
		}
	}

    // Use this for initialization
    void Start ()
	{
		// The renderer is cached here, and updateStationState fetches it again if it is called
		// before Start.
		stationUiCurrent_ = GetComponent<SpriteRenderer>();
	}

    public bool init()
	{
		leaderBoard_ = SCTrainStationLeaderboard.getInstance();
		return true;
    }
    public static SCTrainStation getInstance()
	{
        return _instance;
    }
    /// <summary>
    /// Locked, ready, initial and any unknown value show "station", repairing shows
    /// "station_repairing", repaired shows "station_complete" and called shows "station_repaired".
    /// The renderer is enabled after every update.
    /// </summary>
    public void updateStationState(int trainRepairStatus)
	{
		if (stationUiCurrent_ == null) 
		{
			stationUiCurrent_ = GetComponent<SpriteRenderer>();
		}

        if (trainRepairStatus == Constants.kgTrainLocked || trainRepairStatus == Constants.kgTrainReadyToRepair
            || trainRepairStatus == Constants.kgTrainInitial)
        {
			stationUiCurrent_.sprite = Resources.Load<Sprite>("TrainStation/station");
        }
        else if(trainRepairStatus == Constants.kgTrainRepairing)
        {
			stationUiCurrent_.sprite = Resources.Load<Sprite>("TrainStation/station_repairing");
        }
        else if(trainRepairStatus == Constants.kgTrainRepaired)
		{
			stationUiCurrent_.sprite = Resources.Load<Sprite>("TrainStation/station_complete");
        }
        else if(trainRepairStatus == Constants.kgTrainCalled)
        {
			stationUiCurrent_.sprite = Resources.Load<Sprite>("TrainStation/station_repaired");
        }
        else
        {
			stationUiCurrent_.sprite = Resources.Load<Sprite>("TrainStation/station");
        }
		stationUiCurrent_.enabled = true;
    }
    public void completedAnimationSequenceNamed(string name)
	{

    }
    public sc_kObjectType getObjectType()
	{
        return sc_kObjectType.sc_kObjectTypeNone;
    }

	/// <summary>
	/// Returns true only for a tap inside the station sprite, after asking the manager to show
	/// orders for modelPoint.
	/// </summary>
	public bool handleSingleTouchEvent(GridPoint modelPoint,Vector2 touchLocation)
	{
		bool isTouched = false;
		if(isMyTouch(touchLocation, false))
		{
			SCGameState.sharedGameState(true).getTrainOrdersManager().showTrainOrders(modelPoint);
			isTouched = true;
		}
		return isTouched;
	}

	// Verifies whether the touch has occurred on the station ui or not.
	public bool isMyTouch(Vector2 pixelPoint, bool isLeaderBoard)
	{
		Vector2 worldPoint;
		// The screen point goes through the main camera and z is dropped, so the bounds test uses
		// the point at z 0.
		Vector3 tmp = UnityEngine.Camera.main.ScreenToWorldPoint(pixelPoint);
		worldPoint = new Vector2 (tmp.x, tmp.y);

		return stationUiCurrent_.bounds.Contains(worldPoint);
	}

	public void playAnimation(string state)
	{
	}

	/// <summary>
	/// In normal game mode nothing changes. Otherwise the icon is shown only when display is true,
	/// at least one order is requested and the manager requires display; when display is true and
	/// orders exist but display is not required, the icon is left as it was.
	/// </summary>
	public void displayNotificationIcon(bool display)
	{
		if(SCGameState.sharedGameState(true).getGameMode() == sc_kGameMode.sc_kGameModeNormal)
		{
			return;
		}

		int count = SCGameState.sharedGameState(true).getTrainOrdersManager().getCurrentlyRequestedOrderCount();

		if(display && count > 0)
		{
			if(!SCGameState.sharedGameState(true).getTrainOrdersManager().isDisplayRequiredOnNeighbour(false))
			{
				return;
			}
			notificationIcon_.enabled = true;
		}
		else
		{
			if(notificationIcon_ != null)
			{
				notificationIcon_.enabled = false;
			}
		}
	}
}

/*
 * Manages the train-order feature: it loads or generates the train model and its nine orders,
 * fills orders from storage or through neighbour help, pays out the shipment reward and drives the
 * train UI, repairs and gem shortcuts. Orders reach trainOrdersMap_ in one of three ways: from the
 * server through SCTrainOrdersHandler, which calls back into loadArrayFromServer; rebuilt locally
 * by generateNewTrainOrders; or filled in by populateTrainOrders. loadUITrain and
 * loadUitrainAfterCall then compare the train's arrival time with server time to decide whether
 * the train is on its way, at the station, or past its station window. Once past that window, the
 * shipment is rewarded and a new set of orders is generated. ordersGetCallInprogress_ and
 * trainLoadDone_ together let the UI load wait for an order fetch that is still running. Changed
 * models are handed to SCDeltaManager, often between stopPosting and resumePosting calls that are
 * kept in pairs on every path.
 */
using System;
using UnityEngine;

public class SCTrainOrderManager : SCTrainOrdersHandlerDelegate
{
	/// <summary>
	/// Maps each product meta id to an ELArray of SCTrainOrderModel; there is one key per train
	/// car. Null until orders are loaded or generated. Most counting and lookup methods below walk
	/// every key and then every order under it.
	/// </summary>
	private ELMap trainOrdersMap_;

	/// <summary>
	/// Set when an order fetch is sent and cleared by loadArrayFromServer whether the fetch brings
	/// orders or not. While it is set, loadUITrain does not generate orders locally and does not
	/// run loadUitrainAfterCall.
	/// </summary>
	private bool ordersGetCallInprogress_;

	/// <summary>
	/// Set at the end of loadUITrain. loadArrayFromServer reads it to call loadUITrain again, which
	/// finishes a UI load that had to wait for the fetch.
	/// </summary>
	private bool trainLoadDone_;

	/// <summary>
	/// These two flags are set from outside through setNextOrdersPopUpOpened and
	/// setOrdersPopUpOpened. loadUitrainAfterCall reads them to refresh whichever popup is open.
	/// </summary>
	private bool isNextOrderPopUpOpened_;

	private bool isOrdersPopUpOpened_;

	/// <summary>
	/// Replaced by a new handler, with this object as its delegate, on each order fetch and each
	/// train-points post.
	/// </summary>
	private SCTrainOrdersHandler handler;

	/// <summary>
	/// Obtained lazily, from SCUITrain.Instance() or from the main controller. Several methods call
	/// it without a null check, so those methods need an earlier load to have set it.
	/// </summary>
	private SCUITrain trainUiObject_;

	private SCTrainModel trainObject_;

	private SCTrainOrdersHelpManager helpManager_;

	private SCTrainNextOrdersPopUp nextOrdersPopUp_;

	private SCTrainRepairPopUp repairPopUp_;

	private SCTrainOrdersPopUp trainOrdersPopUp_;

	/// <summary>
	/// Rebuilt from scratch on each getRepairTimerMap call.
	/// </summary>
	private ELMap trainRepairStatsMap_;

	private bool trainMoving_;

	/// <summary>
	/// Written when the train departs or its station window runs out. cancelAllRequestsCallBack
	/// reads it to decide whether the UI should be reloaded after the help requests are cancelled.
	/// </summary>
	private sc_kTrainMoveType trainMoveType_;

	/// <summary>
	/// Set when the train intro tutorial starts the train. isTrainMovingDuringTutorial clears it
	/// once the train has stopped.
	/// </summary>
	private bool trainMovingDuringTutorial_;

	/// <summary>
	/// Keyed by order id. Each value holds the user_level and user_xps the server returned after a
	/// successful help call.
	/// </summary>
	private ELMap responseDataAfterHelp_;

	/// <summary>
	/// Keyed by order id. Each value is the same id, added when a server update fills a
	/// help-requested order while the train UI exists.
	/// </summary>
	private ELMap serverUpdatesAfterHelp_;

	/// <summary>
	/// A JSON list of store/category key pairs. It is passed as is to
	/// SCUtil.getUnlockedProductsTillLevelR to limit which products can become train orders.
	/// </summary>
	private string APPLICABLE_CATEGORIES = "[{\"store_key\":3,\"category_key\":1},{\"store_key\":3,\"category_key\":2},{\"store_key\":3,\"category_key\":3},{\"store_key\":3,\"category_key\":4},{\"store_key\":3,\"category_key\":6}]";

	/// <summary>
	/// Starts with no orders, no train model and no popups, and with the train shown as not moving
	/// at the station.
	/// </summary>
	public SCTrainOrderManager()
	{
		trainOrdersMap_ = null;
		trainOrdersPopUp_ = null;
		nextOrdersPopUp_ = null;
		repairPopUp_ = null;
		handler = null;
		isNextOrderPopUpOpened_ = false;
		isOrdersPopUpOpened_ = false;
		trainLoadDone_ = false;
		ordersGetCallInprogress_ = false;
		trainObject_ = null;
		trainMoving_ = false;
		helpManager_ = null;
		trainMoveType_ = sc_kTrainMoveType.sc_kNoMoveOnStation;
		responseDataAfterHelp_ = null;
		serverUpdatesAfterHelp_ = null;
		trainRepairStatsMap_ = null;
		trainMovingDuringTutorial_ = false;
	}

	/// <summary>
	/// Counts the orders in the HelpRequested state across all cars. It returns 0 when there is no
	/// map or the map has no keys. isDisplayRequiredOnNeighbour uses this count to hide the train
	/// from visitors when nothing is requested.
	/// </summary>
	public int getCurrentlyRequestedOrderCount()
	{
		if (trainOrdersMap_ == null)
		{
			return 0;
		}
		ELArray allKeysN = trainOrdersMap_.getAllKeysN();
		if (allKeysN == null)
		{
			return 0;
		}
		int keyCount = allKeysN.count();
		int requestedCount = 0;
		for (int i = 0; i < keyCount; i++)
		{
			string metaId = allKeysN.getStringValueAtIndex(i, string.Empty);
			ELArray orders = (ELArray)trainOrdersMap_.getValueForKey(metaId);
			// Each order is cast to SCTrainOrderModel, so every value under a key must be an
			// ELArray of order models.
			if (orders != null && orders.count() >= 1)
			{
				int orderCount = orders.count();
				for (int j = 0; j < orderCount; j++)
				{
					SCTrainOrderModel order = (SCTrainOrderModel)orders.getValueAtIndex(j);
					if (order.getOrderState() == sc_kTrainOrderState.sc_kTrainOrderStateHelpRequested)
					{
						requestedCount++;
					}
				}
			}
		}
		return requestedCount;
	}

	/// <summary>
	/// Returns false when visiting a neighbour with an isFollowing value of -1, or when the
	/// player's own level is below the unlock level. The level check uses the player's level even
	/// while visiting.
	/// </summary>
	public bool isTrainOrdersEnabled()
	{
		if (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeVisitingNeighbor && SCGameState.sharedGameState().getIsFollowing() == -1)
		{
			return false;
		}
		if (SCGameState.sharedGameState().getUser().getLevel() < getTrainUnlockLevel())
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Clears the tutorial flag as soon as the train is no longer moving, so after the tutorial
	/// train stops this returns false without any other reset.
	/// </summary>
	public bool isTrainMovingDuringTutorial()
	{
		if (trainMovingDuringTutorial_ && !isTrainMoving())
		{
			trainMovingDuringTutorial_ = false;
		}
		return trainMovingDuringTutorial_;
	}

	/// <summary>
	/// Sends an order fetch only when the relevant farm has reached the unlock level. The own
	/// player's level is used at home; when visiting, the neighbour's level is used, and the method
	/// returns quietly if there is no neighbour user or isFollowing is -1.
	/// </summary>
	public void sendServerCallToLoadOrders()
	{
		int level = SCGameState.sharedGameState().getUser().getLevel();
		if (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeVisitingNeighbor)
		{
			if (SCGameState.sharedGameState().getIsFollowing() == -1)
			{
				return;
			}
			SCUser neighborUser = SCGameState.sharedGameState().getNeighborUser();
			if (neighborUser != null)
			{
				level = neighborUser.getLevel();
			}
			else
			{
				return;
			}
		}
		if (level < getTrainUnlockLevel())
		{
			return;
		}
		// The in-progress flag is set before the request goes out, so a loadUITrain that runs
		// before the reply holds back local order generation.
		ordersGetCallInprogress_ = true;
		handler = new SCTrainOrdersHandler();
		handler.setDelegate(this);
		handler.sendRequestToServer();
	}

	public ELMap getOrdersMap()
	{
		return trainOrdersMap_;
	}

	/// <summary>
	/// True only when at least one car key exists in the order map.
	/// </summary>
	public bool isOrdersGenerated()
	{
		if (trainOrdersMap_ == null || trainOrdersMap_.count() < 1)
		{
			return false;
		}
		return true;
	}

	public SCTrainModel getTrainObject()
	{
		return trainObject_;
	}

	/// <summary>
	/// Handles a tap on the train station. Below the unlock level in normal mode it shows an unlock
	/// bubble. Otherwise, after the reskin tutorial and repair checks, it opens the orders popup
	/// when the train has arrived, or the next-orders popup when the train is still on its way.
	/// </summary>
	public void showTrainOrders(GridPoint modelPoint)
	{
		sc_kGameMode gameMode = SCGameState.sharedGameState().getGameMode();
		if (gameMode == sc_kGameMode.sc_kGameModeVisitingNeighbor && SCGameState.sharedGameState().getIsFollowing() == -1)
		{
			return;
		}
		int level = SCGameState.sharedGameState().getUser().getLevel();
		int trainUnlockLevel = getTrainUnlockLevel();
		// Uses the player's own level. While visiting a followed neighbour this branch is skipped,
		// and the display checks below decide instead.
		if (level < trainUnlockLevel && gameMode == sc_kGameMode.sc_kGameModeNormal)
		{
			Vector2 positionAtGridPoint = SCSettings.GetPositionAtGridPoint(modelPoint);
			string separator = " ";
			string label = ELLocaleManager.EL_LOCAL_VALUE_CHAR("UNLOCK_AT_LEVEL") + separator + getTrainUnlockLevel();
			SCMainController.sharedMainController().addBubbleLabel(label, positionAtGridPoint, 0f, 350f);
		}
		else
		{
			// Passing true lets the own farm pass this check even before the order map exists. The
			// trainObject_ check that follows still applies.
			if (!isDisplayRequiredOnNeighbour(ignoreOrderNull: true))
			{
				return;
			}
			if (trainObject_ == null)
			{
				return;
			}
			// The reskin flow takes several taps. The first tap only marks the NPC intro done and
			// returns. The next tap marks the station intro done, turns all control buttons back
			// on, and then goes on to the repair-status routing.
			if (VGGameConfig.sharedInstance().isGreenAcresReskin())
			{
				SCTutorialManager tutorialManager = SCGameState.sharedGameState().getTutorialManager();
				bool introNpcDone = tutorialManager.isDone(kTutorialStep.kTutorialTrainIntroNPC);
				bool introStationDone = tutorialManager.isDone(kTutorialStep.kTutorialTrainIntroStation);
				if (!introNpcDone)
				{
					tutorialManager.setDone(kTutorialStep.kTutorialTrainIntroNPC, 1f);
					return;
				}
				if (introNpcDone && !introStationDone)
				{
					tutorialManager.setDone(kTutorialStep.kTutorialTrainIntroStation, 1f);
					SCControlLayer.sharedControlLayer().controlMenuSetEnabled(kControlMenuButtonsEnabled.kEnableAllButtons);
				}
				// Each repair state goes to its own screen and returns: a timer window while
				// repairing, the completion path when repaired, and the repair popup when ready to
				// repair. Only other states reach the order popups.
				if (trainObject_.getTrainRepairStatus() == kGTrainRepairModeType.kgTrainRepairing)
				{
					SCMainController.sharedMainController().createTimerWindow(sc_kObjectType.sc_kObjectTypeTrainModel);
					return;
				}
				if (trainObject_.getTrainRepairStatus() == kGTrainRepairModeType.kgTrainRepaired)
				{
					completedAnimationCallBack();
					SCMainController.sharedMainController().checkToAddDailyLoginRaccon();
					return;
				}
				if (trainObject_.getTrainRepairStatus() == kGTrainRepairModeType.kgTrainReadyToRepair)
				{
					trainUiObject_.openTrainRepairPopUp();
					return;
				}
			}
			long serverTime = VGGameLoader.sharedInstance().getServerTime();
			long trainArrivedAt = trainObject_.getTrainArrivedAt();
			SCPopUpManager popUpManager = SCGameState.sharedGameState().getPopUpManager();
			// The train counts as arrived once trainArrivedAt is at or before server time. The
			// orders popup is only created when none is held in trainOrdersPopUp_, so a second tap
			// does not stack another one.
			if (trainArrivedAt <= serverTime)
			{
				if (getTrainOrdersPopUpIfAvailable() == null)
				{
					SCTrainOrdersPopUp ordersPopUp = SCTrainOrdersPopUp.getInstance();
					popUpManager.addAndShowPopUp(ordersPopUp);
					ordersPopUp.populateOrdersView();
				}
				SCTutorialManager introTutorialManager = SCGameState.sharedGameState().getTutorialManager();
				if (!introTutorialManager.isDone(kTutorialStep.kTutorialTrainOrderIntroNote))
				{
					introTutorialManager.playTutorial(kTutorialStep.kTutorialTrainOrderIntroNote, 1f);
				}
			}
			else if (gameMode == sc_kGameMode.sc_kGameModeNormal && popUpManager.canAdd())
			{
				// The next-orders popup is only shown on the own farm and only when the popup
				// manager accepts a new popup.
				SCTrainNextOrdersPopUp nextOrdersPopUp = SCTrainNextOrdersPopUp.getInstance();
				popUpManager.addAndShowPopUp(nextOrdersPopUp);
			}
		}
	}

	/// <summary>
	/// Ends a repair. It sets the status to Called without changing the repair time, updates the
	/// station's look from that status, and then has the UI call the train in.
	/// </summary>
	public void completedAnimationCallBack()
	{
		setTrainRepairStatus(kGTrainRepairModeType.kgTrainCalled, repairTimeUpdated: false, 0L);
		updateTrainStationState();
		callTrainAfterRepair();
	}

	/// <summary>
	/// Replaces any existing train model with a new one built from the map. It always returns true.
	/// </summary>
	public bool populateTrainModel(ELMap map)
	{
		trainObject_ = new SCTrainModel();
		trainObject_.populateModel(map);
		return true;
	}

	/// <summary>
	/// Reads exactly nine entries, indices 0 to 8, as three groups of three. Each group is stored
	/// under the meta id of its last order, so the three orders of a car must share one meta id and
	/// sit next to each other in mapArr.
	/// </summary>
	public bool populateTrainOrders(ELArray mapArr)
	{
		trainOrdersMap_ = new ELMap();
		int index = 0;
		for (int i = 0; i < 3; i++)
		{
			string metaId = "";
			ELArray orders = new ELArray();
			for (int j = 0; j < 3; j++)
			{
				ELMap map = (ELMap)mapArr.getValueAtIndex(index);
				SCTrainOrderModel order = new SCTrainOrderModel();
				order.populateModel(map);
				SCDeltaManager.sharedDeltaManager().addObject(order, sc_kObjectType.sc_kObjectTypeTrainOrders);
				metaId = order.getMetaId();
				orders.addValue(order);
				index++;
			}
			// setKeyValue is used per car. If two groups share a meta id, the later group takes
			// that key.
			trainOrdersMap_.setKeyValue(metaId, orders);
		}
		return true;
	}

	/// <summary>
	/// Groups the server's orders by meta id, skipping any entry whose populateModel returns false.
	/// A null or empty array leaves the existing map untouched and returns false. Both paths clear
	/// the in-progress flag and reload the UI when an earlier loadUITrain has already run.
	/// </summary>
	public bool loadArrayFromServer(ELArray orders)
	{
		// On an empty reply the old trainOrdersMap_ is kept. The reload that follows can then
		// generate orders locally, since loadUitrainAfterCall does so only when the map is null.
		if (orders == null || orders.count() < 1)
		{
			ordersGetCallInprogress_ = false;
			if (trainLoadDone_)
			{
				loadUITrain(0f);
			}
			return false;
		}
		trainOrdersMap_ = new ELMap();
		int orderCount = orders.count();
		for (int i = 0; i < orderCount; i++)
		{
			ELMap map = (ELMap)orders.getValueAtIndex(i);
			SCTrainOrderModel order = new SCTrainOrderModel();
			if (order.populateModel(map))
			{
				ELArray metaOrders = (ELArray)trainOrdersMap_.getValueForKey(order.getMetaId());
				if (metaOrders == null)
				{
					metaOrders = new ELArray();
				}
				// The existing array for this meta id is removed and stored again after the new
				// order is appended, so each key ends up holding every parsed order with that meta
				// id, in server order.
				trainOrdersMap_.deleteValueForKey(order.getMetaId());
				metaOrders.addValue(order);
				trainOrdersMap_.setKeyValue(order.getMetaId(), metaOrders);
			}
		}
		if (helpManager_ == null)
		{
			helpManager_ = new SCTrainOrdersHelpManager();
		}
		// The help manager is created on first use and rebuilt from the fresh order map, so its
		// lookups by order id match the models held here.
		helpManager_.populateModelsFromTrainOrders(trainOrdersMap_);
		ordersGetCallInprogress_ = false;
		if (trainLoadDone_)
		{
			loadUITrain(0f);
		}
		return true;
	}

	/// <summary>
	/// Adds five fixed orders, all with meta id 3_1_2 and ids "0" to "4", to the existing map;
	/// trainOrdersMap_ must already be non-null. Counts grow as i+1, XP as 2i+2 and coins as
	/// 3(i+1); for i = 2 that is a count of 3, 6 XP and 9 coins. Each model is stored directly
	/// under its order id.
	/// </summary>
	public bool loadDummyOrders()
	{
		int dummyCount = 5;
		for (int i = 0; i < dummyCount; i++)
		{
			ELMap orderMap = new ELMap();
			orderMap.setKeyValue("state", new ELInt(0));
			orderMap.setKeyValue("meta_id", new ELString("3_1_2"));
			orderMap.setKeyValue("cid", new ELString(i.ToString()));
			orderMap.setKeyValue("helper_id", new ELString(i.ToString()));
			orderMap.setKeyValue("helper_name", new ELString(i.ToString()));
			orderMap.setKeyValue("count", new ELInt(i + 1));
			orderMap.setKeyValue("reward_xps", new ELInt(2 * i + 2));
			orderMap.setKeyValue("reward_coins", new ELInt(3 * (i + 1)));
			orderMap.setKeyValue("reward_train_points", new ELInt(0));
			SCTrainOrderModel order = new SCTrainOrderModel();
			order.populateModel(orderMap);
			trainOrdersMap_.setKeyValue(order.getOrderId(), order);
		}
		return true;
	}

	/// <summary>
	/// Runs the train-order tutorial once. It removes the current popup if the popup manager allows
	/// it, marks the step done, and then starts the intro train.
	/// </summary>
	public void playTutorial()
	{
		SCTutorialManager tutorialManager = SCGameState.sharedGameState().getTutorialManager();
		if (!tutorialManager.isDone(kTutorialStep.kTutorialTrainOrderDone))
		{
			SCPopUpManager popUpManager = SCGameState.sharedGameState().getPopUpManager();
			if (popUpManager.shouldRemovePopUp() && popUpManager.canRemoveCurrentPopUp())
			{
				popUpManager.removeCurrentPopUp();
			}
			tutorialManager.setDone(kTutorialStep.kTutorialTrainOrderDone, 1f);
			trainTutorialIntroStepDone();
		}
	}

	/// <summary>
	/// Lazily takes the train UI from the main controller, activates its first child and
	/// initialises it. It then sets the tutorial-moving flag before applying the repair variant or
	/// the plain variant of the tutorial start settings.
	/// </summary>
	public void trainTutorialIntroStepDone()
	{
		if (trainUiObject_ == null)
		{
			trainUiObject_ = SCMainController.sharedMainController().sCUITrain;
			trainUiObject_.transform.GetChild(0).gameObject.SetActive(value: true);
			trainUiObject_.SCUITrainInit(false, false);
		}
		trainMovingDuringTutorial_ = true;
		if (VGGameConfig.sharedInstance().isGreenAcresReskin())
		{
			trainUiObject_.applyRepairTutorialStartSettings();
		}
		else
		{
			trainUiObject_.applyTutorialStartSettings();
		}
	}

	/// <summary>
	/// Needs trainUiObject_ to be set, since the call is made without a null check.
	/// </summary>
	public void callTrainAfterRepair()
	{
		trainUiObject_.callTrainAfterRepair();
	}

	/// <summary>
	/// Forwards to the UI's repaired callback, with the same need for a set trainUiObject_.
	/// </summary>
	public void repairTrain()
	{
		trainUiObject_.trainRepaired_Callback(0f);
	}

	/// <summary>
	/// Creates the train model if none exists yet. The repair start time is written only when
	/// repairTimeUpdated is true; otherwise the repairTime argument is ignored. The model is always
	/// handed to the delta manager.
	/// </summary>
	public void setTrainRepairStatus(kGTrainRepairModeType trainRepairMode, bool repairTimeUpdated = false, long repairTime = 0)
	{
		if (trainObject_ == null)
		{
			trainObject_ = new SCTrainModel();
		}
		trainObject_.setTrainRepairStatus(trainRepairMode);
		if (repairTimeUpdated)
		{
			trainObject_.setTrainRepairStartTime(repairTime);
		}
		SCDeltaManager.sharedDeltaManager().addObject(trainObject_, sc_kObjectType.sc_kObjectTypeTrainModel);
	}

	/// <summary>
	/// Builds a new round of up to three cars with three identical orders each, and sets the
	/// train's arrival time and rewards. It returns at once unless the game is in normal mode and
	/// train orders are enabled. Callers wrap it in stopPosting and resumePosting.
	/// </summary>
	public void generateNewTrainOrders(long timeBeforeArrive, bool setPoints, bool isNormalFlow, bool isLevelupCall)
	{
		if (SCGameState.sharedGameState().getGameMode() != sc_kGameMode.sc_kGameModeNormal || !isTrainOrdersEnabled())
		{
			return;
		}
		string userId = SCGameState.sharedGameState().getUser().getUserId();
		// The user id must parse as a 64-bit integer, because Convert.ToInt64 throws otherwise.
		// Example: user id 10 gives 10 % 3 + 1 = 2. With hourOffset 2 the group index is (2 + 2) %
		// 3 = 1, which selects group "A". The group shifts each time another 3600 of server time
		// passes since the start time.
		int userGroupOffset = (int)(Convert.ToInt64(userId) % 3) + 1;
		long serverTime = VGGameLoader.sharedInstance().getServerTime();
		int hourOffset = (int)((serverTime - getTrainOrderStartTime()) / 3600 % 3);
		int groupIndex = (userGroupOffset + hourOffset) % 3;
		string group;
		switch (groupIndex)
		{
		case 1:
			group = "A";
			break;
		case 0:
			group = "C";
			break;
		default:
			group = "B";
			break;
		}
		SCTrainOrderJsonManager trainOrdersJsonManager = SCGameState.sharedGameState().getTrainOrdersJsonManager();
		ELArray unlockedItemsByGroupR = getUnlockedItemsByGroupR(group, trainOrdersJsonManager);
		ELMap metaIdMap = new ELMap();
		ELMap metaIdProbMap = new ELMap();
		populateMaps(unlockedItemsByGroupR, metaIdMap, metaIdProbMap);
		// Each product starts with weight 1.0, and this count is the total weight passed to
		// getByProbability. It drops by one each time a product is picked, so it always matches
		// the sum of the weights still in the map.
		double remainingItemCount = unlockedItemsByGroupR.count();
		int totalXps = 0;
		trainOrdersMap_ = new ELMap();
		if (trainObject_ == null)
		{
			trainObject_ = new SCTrainModel();
		}
		else
		{
			// Existing cars are reset, and the session number is advanced before it is stamped on
			// the new orders. This lets later session_num checks tell this round apart from the
			// one before.
			trainObject_.resetCarsMap();
		}
		trainObject_.updateTrainSessionNum();
		int level = SCGameState.sharedGameState().getUser().getLevel();
		int carCount = 0;
		int trainSessionNum = trainObject_.getTrainSessionNum();
		for (int j = 0; j < 3; j++)
		{
			// An empty result means nothing could be picked, for example once fewer products than
			// cars remain. That car slot is skipped. Removing the picked key keeps the three cars
			// on different products.
			string metaId = SCUtil.getByProbability(metaIdProbMap, remainingItemCount, false);
			if (metaId == string.Empty)
			{
				continue;
			}
			metaIdProbMap.deleteValueForKey(metaId);
			remainingItemCount -= 1.0;
			SCVGStorageOperationProduct product = (SCVGStorageOperationProduct)metaIdMap.getValueForKey(metaId);
			if (product == null)
			{
				continue;
			}
			carCount++;
			sc_kTrainCarsType trainOrderCarType = (sc_kTrainCarsType)product.getTrainOrderCarType();
			// The car colour is a random value from 1 to 3. Car keys are the slot index j as a
			// string.
			sc_kTrainCarsColorType type = (sc_kTrainCarsColorType)SCUtil.getRandomNumberInRange(1, 3, 123);
			trainObject_.updateTrainCar(j.ToString(), trainOrderCarType, type);
			ELArray orders = new ELArray();
			ELMap coinsInfoForLevel = trainOrdersJsonManager.getCoinsInfoForLevel(level);
			int minCoins = coinsInfoForLevel.getIntValueForKey("min_coins", 0);
			int maxCoins = coinsInfoForLevel.getIntValueForKey("max_coins", 0);
			int randomCoins = SCUtil.getRandomNumberInRange(minCoins, maxCoins, 123);
			int orderRewardCoins = product.getOrderRewardCoins();
			// orderRewardCoins must be non-zero, or the integer division throws. Example: min 50
			// and max 150 with a roll of 100, and 8 coins per item, gives 100 / 8 = 12 items.
			int itemCount = randomCoins / orderRewardCoins;
			int itemMaxQuantityLimit = getItemMaxQuantityLimit();
			// Clamps the count to at least 1. When the configured limit is 1 or more, the count is
			// also capped at that limit; a limit below 1 means no cap. With a limit of 15, the 12
			// above stays 12, giving 96 reward coins.
			itemCount = ((itemCount >= 1) ? ((itemMaxQuantityLimit >= 1) ? System.Math.Min(itemMaxQuantityLimit, itemCount) : itemCount) : 1);
			int rewardCoins = itemCount * orderRewardCoins;
			int orderRewardXps = product.getOrderRewardXps();
			int rewardXps = itemCount * orderRewardXps;
			// The help factor is truncated to an int before it is multiplied, so a factor of 0.5
			// gives 0 points. The floor that follows then raises this to 1.
			int rewardTrainPoints = rewardXps * (int)getTrainPointsFactorForHelp();
			rewardTrainPoints = ((rewardTrainPoints >= 1) ? rewardTrainPoints : 1);
			for (int k = 0; k < 3; k++)
			{
				totalXps += rewardXps;
				SCTrainOrderModel order = new SCTrainOrderModel();
				order.setItemCount(itemCount);
				order.setMetaId(product.getKey());
				order.setOrderState(sc_kTrainOrderState.sc_kTrainOrderStateNormal);
				order.setRewardCoins(rewardCoins);
				order.setRewardXps(rewardXps);
				// Order ids run 0 to 8 by car slot and position. For example, the third order of
				// the second car (j = 1, k = 2) gets id "5". The ids stay the same even when a
				// slot is skipped.
				int orderIndex = 3 * j + k;
				string orderId = orderIndex.ToString();
				order.setOrderId(orderId);
				order.setUserId(userId);
				order.setTrainSessionNum(trainSessionNum);
				order.setRewardTrainPoints(rewardTrainPoints);
				SCDeltaManager.sharedDeltaManager().addObject(order, sc_kObjectType.sc_kObjectTypeTrainOrders);
				orders.addValue(order);
			}
			trainOrdersMap_.setKeyValue(metaId, orders);
		}
		// Adds the back car under the key equal to the number of cars that got products, which is
		// "3" when all three slots were filled.
		trainObject_.updateTrainCar(carCount.ToString(), sc_kTrainCarsType.sc_kBackCar, sc_kTrainCarsColorType.sc_kCarColor0);
		float xpScaleFactorMin = getXpScaleFactorMin();
		float xpScaleFactorMax = getXpScaleFactorMax();
		float xpScaleFactor = SCUtil.getRandomNumberInRange(xpScaleFactorMin, xpScaleFactorMax);
		// The random scale factor is also truncated before it is multiplied. For example, total XP
		// of 36 (three cars of 3 × 4 XP) with a factor of 1.8 gives 36 × 1 = 36.
		int trainRewardXps = totalXps * (int)xpScaleFactor;
		long arrivalTime = serverTime + getTrainArrivalInterval();
		// Outside the normal departure flow, the arrival time is based on the UI's travel time. A
		// requested delay is kept only when it is longer than that travel time; otherwise the
		// train arrives after exactly one move time. For example, a delay of 6400 against a move
		// time of 30 gives serverTime + 6400.
		if (!isNormalFlow)
		{
			if (trainUiObject_ == null)
			{
				trainUiObject_ = SCUITrain.Instance();
				trainUiObject_.SCUITrainInit(false, false);
			}
			int moveTime = (int)trainUiObject_.getTrainTowardsStationMoveTime();
			if (timeBeforeArrive > 0 && timeBeforeArrive > moveTime)
			{
				arrivalTime = serverTime + timeBeforeArrive;
			}
			else
			{
				arrivalTime = serverTime + moveTime;
				setPoints = true;
			}
		}
		// A level-up call overrides every other arrival time, so the train arrives one unit after
		// the current server time.
		if (isLevelupCall)
		{
			arrivalTime = serverTime + 1;
		}
		int trainOrderRewardTicketCount = getTrainOrderRewardTicketCount();
		trainObject_.setHelpUsedOrderCount(0);
		trainObject_.setTrainArrivedAt(arrivalTime);
		trainObject_.setTrainOrderRewardTrainPoints(0);
		trainObject_.setTrainOrderRewardVouchers(trainOrderRewardTicketCount);
		trainObject_.setTrainOrderRewardXps(trainRewardXps);
		SCDeltaManager.sharedDeltaManager().addObject(trainObject_, sc_kObjectType.sc_kObjectTypeTrainModel);
	}

	/// <summary>
	/// Returns the help manager, creating it only when createIfNot is true. Otherwise it may return
	/// null.
	/// </summary>
	public SCTrainOrdersHelpManager getTrainOrdersHelpManager(bool createIfNot)
	{
		if (helpManager_ == null & createIfNot)
		{
			helpManager_ = new SCTrainOrdersHelpManager();
		}
		return helpManager_;
	}

	/// <summary>
	/// Returns the first order, across all cars, whose id matches. It returns null for an empty id,
	/// a missing map or no match.
	/// </summary>
	public SCTrainOrderModel getTrainOrderForId(string orderId)
	{
		if (orderId == string.Empty || trainOrdersMap_ == null)
		{
			return null;
		}
		ELArray allKeysN = trainOrdersMap_.getAllKeysN();
		if (allKeysN == null)
		{
			return null;
		}
		int keyCount = allKeysN.count();
		for (int i = 0; i < keyCount; i++)
		{
			string metaId = allKeysN.getStringValueAtIndex(i, string.Empty);
			ELArray orders = (ELArray)trainOrdersMap_.getValueForKey(metaId);
			if (orders == null || orders.count() < 1)
			{
				continue;
			}
			for (int j = 0; j < orders.count(); j++)
			{
				SCTrainOrderModel order = (SCTrainOrderModel)orders.getValueAtIndex(j);
				if (order.getOrderId() == orderId)
				{
					return order;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Gathers unlocked products in the given group, minus that level's exclusion list. It may
	/// return null when no unlocked product list is available.
	/// </summary>
	public ELArray getUnlockedItemsByGroupR(string group, SCTrainOrderJsonManager manager)
	{
		int level = SCGameState.sharedGameState().getUser().getLevel();
		// Products are counted up to one level below the player's level, and never below level 1.
		// So level 1 and level 2 both use level 1, and level 10 uses level 9.
		int productLevel = level - 1;
		if (productLevel < 1)
		{
			productLevel = 1;
		}
		ELArray unlockedProductsTillLevelR = SCUtil.getUnlockedProductsTillLevelR(productLevel, APPLICABLE_CATEGORIES);
		if (unlockedProductsTillLevelR == null)
		{
			return null;
		}
		ELMap excludedItemsMapR = getExcludedItemsMapR(manager, productLevel);
		ELArray items = new ELArray();
		int productCount = unlockedProductsTillLevelR.count();
		for (int i = 0; i < productCount; i++)
		{
			SCVGStorageOperationProduct product = (SCVGStorageOperationProduct)unlockedProductsTillLevelR.getValueAtIndex(i);
			if (product != null && product.getTrainOrderGroup() == group)
			{
				string key = product.getKey();
				// A null exclusion map means nothing is excluded. Otherwise a product is dropped
				// when its key is present in the map.
				if (excludedItemsMapR == null || excludedItemsMapR.getValueForKey(key) == null)
				{
					items.addValue(product);
				}
			}
		}
		return items;
	}

	/// <summary>
	/// Fills metaIdMap with key → product and metaIdProbMap with key → 1.0, so every product is
	/// equally likely. Null entries are skipped, and a null or empty list leaves both maps
	/// unchanged.
	/// </summary>
	public void populateMaps(ELArray items, ELMap metaIdMap, ELMap metaIdProbMap)
	{
		if (items == null || items.count() < 1)
		{
			return;
		}
		int itemCount = items.count();
		for (int i = 0; i < itemCount; i++)
		{
			SCVGStorageOperationProduct product = (SCVGStorageOperationProduct)items.getValueAtIndex(i);
			if (product != null)
			{
				string key = product.getKey();
				metaIdMap.setKeyValue(key, product);
				metaIdProbMap.setKeyValue(key, new ELDouble(1.0));
			}
		}
	}

	/// <summary>
	/// Completes the "arrive now" gem shortcut once the purchase is confirmed. It does nothing when
	/// result is false, when there is no train, or when the train has already arrived.
	/// </summary>
	public void resourceNeededCallback(bool result, int gemUsed)
	{
		if (!result || trainObject_ == null)
		{
			return;
		}
		long serverTime = VGGameLoader.sharedInstance().getServerTime();
		long trainArrivedAt = trainObject_.getTrainArrivedAt();
		if (trainArrivedAt > serverTime)
		{
			int trainShortcutCost = getTrainShortcutCost();
			int cost = 0;
			long trainArrivalInterval = getTrainArrivalInterval();
			double remainingTime = trainArrivedAt - serverTime;
			// The gem cost is the unwaited share of the arrival interval times the shortcut cost,
			// rounded up. Example: 3600 remaining of 14400 with a cost of 8 gives ceil(0.25 × 8) =
			// 2. performTrainArrivalShortCutTask uses the same formula for its affordability
			// check.
			cost = (int)System.Math.Ceiling(remainingTime / trainArrivalInterval * trainShortcutCost);
			SCResourceChecker resourceChecker = new SCResourceChecker(trainUiObject_);
			SCGameState.sharedGameState().stopPosting();
			int moveTime = ((trainUiObject_ != null) ? ((int)trainUiObject_.getTrainTowardsStationMoveTime()) : 0);
			// The arrival time is moved to now plus the UI move time, or to now when there is no
			// UI. This happens before the purchase and the arrival signal, so both see a train
			// that is arriving.
			trainObject_.setTrainArrivedAt(serverTime + moveTime);
			resourceChecker.performPurchaseActionWithPrice("", cost, kGPremiumItemType.kItemGem, "TRAIN_GETNEXTORDERS_SHORTCUT");
			if (trainUiObject_ != null)
			{
				trainUiObject_.SignalTrainArrivalCallback(1f);
			}
			SCDeltaManager.sharedDeltaManager().addObject(trainObject_, sc_kObjectType.sc_kObjectTypeTrainModel);
			SCGameState.sharedGameState().resumePosting();
			SCAnalyticsManager.sharedSCAnalyticsManager().LogVirtualCurrency(ResourceFlowType.Sink, "Gems", gemUsed, "Get Now Train", "Get Train Now. Remaining Time " + remainingTime);
		}
	}

	/// <summary>
	/// Charges for a repair or a repair speed-up through SCResourceChecker after a confirmed
	/// result. A speed-up with no time left charges nothing. Coin repairs pass an extra true
	/// argument that gem repairs do not.
	/// </summary>
	public void resourceNeededCallbackForTrainRepair(bool result, int gemUsed, bool isSpeedUpTask)
	{
		if (result && trainObject_ != null)
		{
			if (isSpeedUpTask)
			{
				double trainRepairRemainingTime = getTrainRepairRemainingTime();
				if (trainRepairRemainingTime <= 0.0)
				{
					return;
				}
				long trainRepairTimeBasedSpeedUpCost = getTrainRepairTimeBasedSpeedUpCost();
				SCResourceChecker speedUpChecker = new SCResourceChecker(trainUiObject_);
				speedUpChecker.performPurchaseActionWithPrice("", (int)trainRepairTimeBasedSpeedUpCost, kGPremiumItemType.kItemGem, "TRAIN_REPAIR_SHORTCUT");
			}
			else
			{
				long trainRepairCost = getTrainRepairCost();
				SCResourceChecker repairChecker = new SCResourceChecker(trainUiObject_);
				if (getTrainRepairCurrencyType() == kGPremiumItemType.kItemCoin)
				{
					repairChecker.performPurchaseActionWithPrice("", (int)trainRepairCost, kGPremiumItemType.kItemCoin, "TRAIN_REPAIR_START", true);
				}
				else
				{
					repairChecker.performPurchaseActionWithPrice("", (int)trainRepairCost, kGPremiumItemType.kItemGem, "TRAIN_REPAIR_START");
				}
			}
		}
	}

	/// <summary>
	/// Fills an order from the player's storage and grants its rewards. If the items cannot be
	/// consumed, the order is left as it is. Popup anchor positions default to zero when no orders
	/// popup is held, and the effects then start from the origin.
	/// </summary>
	public void resourceNeededCallbackForOrderId(string orderId, bool result, int gemUsed)
	{
		if (!result)
		{
			return;
		}
		SCTrainOrdersPopUp trainOrdersPopUpIfAvailable = getTrainOrdersPopUpIfAvailable();
		Vector2 xpPos = Vector2.zero;
		Vector2 coinPos = Vector2.zero;
		Vector2 itemPos = Vector2.zero;
		// Level and experience are read before any reward is applied, so the neighbour-help path
		// hands the help manager the values from before the fill.
		if (trainOrdersPopUpIfAvailable != null)
		{
			xpPos = trainOrdersPopUpIfAvailable.getXpPos().getCCPoint();
			coinPos = trainOrdersPopUpIfAvailable.getCoinPos().getCCPoint();
			itemPos = trainOrdersPopUpIfAvailable.getItemPos().getCCPoint();
		}
		SCTrainOrderModel trainOrderForId = getTrainOrderForId(orderId);
		if (trainOrderForId == null)
		{
			return;
		}
		SCGameState.sharedGameState().stopPosting();
		SCUser user = SCGameState.sharedGameState().getUser();
		int level = user.getLevel();
		long experience = user.getExperience();
		// The items are consumed first. Only when that succeeds do the order state and rewards
		// change, so a failed consume grants nothing.
		if (SCCentralStorageWrapper.sharedStorageWrapper().consumeItemForKey(trainOrderForId.getMetaId(), trainOrderForId.getItemCount(), itemPos))
		{
			if (helpManager_ == null)
			{
				helpManager_ = new SCTrainOrdersHelpManager();
			}
			string logText = "TRAINORDER_OWNFARM_ORDERFILL-(" + trainOrderForId.getMetaId() + ":" + trainOrderForId.getItemCount() + ")";
			// Any mode other than mode value 0 is treated as filling a neighbour's order. That
			// fill also grants train points and XP directly, and records the current user as the
			// helper.
			if (SCGameState.sharedGameState().getGameMode() != 0)
			{
				SCUser neighborUser = SCGameState.sharedGameState().getNeighborUser();
				logText = "TRAINORDER_NEIGHBOURFARM_ORDERFILL-(" + trainOrderForId.getMetaId() + ":" + trainOrderForId.getItemCount() + ")-";
				if (neighborUser != null)
				{
					logText += neighborUser.getUserId();
				}
				SCMainController.sharedMainController().updateAndLogCurrency(string.Empty, trainOrderForId.getRewardCoins(), kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemCoin, logText);
				SCMainController.sharedMainController().updateAndLogCurrency(string.Empty, trainOrderForId.getRewardTrainPoints(), kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemTrainPoints, logText);
				SCLevelController.sharedSCLevelController().updateUserExperience(trainOrderForId.getRewardXps());
				SCGameState.sharedGameState().getQuestManager().performQuestAction(sc_kQuestAction.sc_kQuestActionTrainPointsCollect, Constants.KEY_COLLECT_ACTION, trainOrderForId.getRewardTrainPoints());
				trainOrderForId.setHelperFbUid(string.Empty);
				trainOrderForId.setHelpingUserId(user.getUserId());
				trainOrderForId.setHelpingUserName(string.Empty);
				trainOrderForId.setOrderState(sc_kTrainOrderState.sc_kTrainOrderStateFilled);
				SCDeltaManager.sharedDeltaManager().addObject(trainOrderForId, sc_kObjectType.sc_kObjectTypeTrainOrders);
				// The neighbour order is marked Filled and registered before the help manager is
				// told. On a failed server reply, updateOrderOnServerCallDone reverses the items
				// and currencies.
				helpManager_.helpNeighborOrder(trainOrderForId, gemUsed, level, experience);
			}
			else
			{
				bool wasHelpRequested = false;
				// Filling one's own help-requested order takes back the help slot that
				// makeHelpRequestForOrderId added. It marks the order HelpFilled rather than
				// Filled, and later also withdraws the help request.
				if (trainOrderForId.getOrderState() == sc_kTrainOrderState.sc_kTrainOrderStateHelpRequested)
				{
					wasHelpRequested = true;
					int helpUsedOrderCount = trainObject_.getHelpUsedOrderCount();
					helpUsedOrderCount--;
					trainObject_.setHelpUsedOrderCount(helpUsedOrderCount);
					SCDeltaManager.sharedDeltaManager().addObject(trainObject_, sc_kObjectType.sc_kObjectTypeTrainModel);
					trainOrderForId.setHelperFbUid(string.Empty);
					trainOrderForId.setHelpingUserId(user.getUserId());
					trainOrderForId.setHelpingUserName(string.Empty);
					trainOrderForId.setOrderState(sc_kTrainOrderState.sc_kTrainOrderStateHelpFilled);
				}
				else
				{
					trainOrderForId.setOrderState(sc_kTrainOrderState.sc_kTrainOrderStateFilled);
				}
				SCMainController.sharedMainController().updateAndLogCurrency(string.Empty, trainOrderForId.getRewardCoins(), kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemCoin, logText);
				SCBezierEffectControlLayer coinEffect = (SCBezierEffectControlLayer)new GameObject().AddComponent(typeof(SCBezierEffectControlLayer));
				int rewardCoins = trainOrderForId.getRewardCoins();
				coinEffect.createBezierStars(coinPos, rewardCoins, kBezierEffectType.kBezierEffectTypeCoin, "Common/coin_icon", 0f);
				SCLevelController.sharedSCLevelController().updateExperienceLevel(trainOrderForId.getRewardXps(), xpPos);
				SCDeltaManager.sharedDeltaManager().addObject(trainOrderForId, sc_kObjectType.sc_kObjectTypeTrainOrders);
				SCGameState.sharedGameState().getQuestManager().performQuestAction(sc_kQuestAction.sc_kQuestActionTrainOrderCoinsCollect, Constants.KEY_COLLECT_ACTION, trainOrderForId.getRewardCoins());
				// The help request is only removed after the order state and rewards are
				// registered, and only for orders that were help-requested before this fill.
				if (wasHelpRequested)
				{
					helpManager_.removeHelpRequiredTrainOrder(trainOrderForId, false, gemUsed);
				}
			}
		}
		SCGameState.sharedGameState().resumePosting();
	}

	/// <summary>
	/// Only tag 6 is handled. If the train was set to come towards the station in normal mode, the
	/// UI load is run again; this continues the loadUitrainAfterCall path that stopped to cancel
	/// help requests. The move type is then reset either way.
	/// </summary>
	public void cancelAllRequestsCallBack(bool isSuccess, ELMap responseMap, int tag, sc_kHelpRequestErrorCode status)
	{
		if (tag == 6)
		{
			bool isNormalMode = SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeNormal;
			if (trainMoveType_ == sc_kTrainMoveType.sc_kTowardsStation && isNormalMode)
			{
				generateNewOrdersAfterServerCall(0f);
			}
			trainMoveType_ = sc_kTrainMoveType.sc_kNoMoveAwayFromStation;
		}
	}

	/// <summary>
	/// Goes through the shared game state's train orders manager rather than this instance
	/// directly. dt is not used.
	/// </summary>
	public void generateNewOrdersAfterServerCall(float dt)
	{
		SCGameState.sharedGameState().getTrainOrdersManager().loadUITrain(0f);
	}

	public void setTrainMoveType(sc_kTrainMoveType type)
	{
		trainMoveType_ = type;
	}

	/// <summary>
	/// Handles the server reply for an order call. A successful tag-1 call for a known order ends
	/// here. A failed tag-3 call where the train was already processed syncs the order first.
	/// Replies without the is_help flag in action_data stop after that point.
	/// </summary>
	public void updateOrderOnServerCallDone(string orderId, bool isSuccess, ELMap responseMap, int tag, sc_kHelpRequestErrorCode status)
	{
		bool isHelp = false;
		ELMap actionData = null;
		ELMap helpedInfo = null;
		if (responseMap != null)
		{
			actionData = (ELMap)responseMap.getValueForKey("action_data");
			if (actionData != null)
			{
				isHelp = actionData.getBoolValueForKey("is_help");
				helpedInfo = (ELMap)actionData.getValueForKey("helped_info");
			}
		}
		SCTrainOrderModel trainOrderForId = getTrainOrderForId(orderId);
		// This early return happens before any posting pause, so nothing needs to be resumed on
		// this path.
		if (isSuccess && tag == 1 && trainOrderForId != null)
		{
			return;
		}
		if (!isSuccess && tag == 3 && status == sc_kHelpRequestErrorCode.sc_kHelpRequestTrainAlreadyProcessed)
		{
			updateOrderOnAlreadyFilledFailure(trainOrderForId, helpedInfo);
		}
		if (!isHelp)
		{
			return;
		}
		SCUser user = SCGameState.sharedGameState().getUser();
		if (trainOrderForId == null)
		{
			return;
		}
		SCGameState.sharedGameState().stopPosting();
		// A failed help call gives back the items at once, even when the reply carries no
		// action_data. The gem refund, level restore and currency reversal below need action_data.
		if (!isSuccess)
		{
			string metaId = trainOrderForId.getMetaId();
			int itemCount = trainOrderForId.getItemCount();
			SCCentralStorageWrapper.sharedStorageWrapper().addItem(metaId, itemCount);
			if (actionData != null)
			{
				int gemUsed = actionData.getIntValueForKey("gem_used", 0);
				if (gemUsed > 0)
				{
					SCMainController.sharedMainController().updateAndLogCurrency(string.Empty, gemUsed, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemGem, "TRAINORDERS_HELP_REVERT");
				}
				int userLevel = actionData.getIntValueForKey("user_level", 0);
				long userXps = actionData.getLongLongValueForKey("user_xps");
				if (userLevel > 0 && userXps > 0)
				{
					user = SCGameState.sharedGameState().getUser();
					user.setLevel(userLevel);
					user.setExperience(userXps);
				}
				// When the server says the help was already processed, the order is re-read from
				// helped_info if the session matches or is unknown (-1). If the session is
				// different, all help-requested orders are expired locally without being sent to
				// the delta manager.
				if (status == sc_kHelpRequestErrorCode.sc_kHelpRequestAlreadyProcessed || status == sc_kHelpRequestErrorCode.sc_kHelpRequestTrainAlreadyProcessed)
				{
					if (helpedInfo != null)
					{
						int sessionNum = helpedInfo.getIntValueForKey("session_num", -1);
						if (sessionNum == -1 || sessionNum == trainOrderForId.getTrainSessionNum())
						{
							trainOrderForId.populateModel(helpedInfo);
						}
						else if (sessionNum != trainOrderForId.getTrainSessionNum())
						{
							updateOrdersSetExpired(updateDelta: false);
						}
					}
				}
				// The train points and coins granted by the neighbour fill are subtracted again,
				// and the HUD and popups are then refreshed by updateOnHelpCallFailure.
				SCMainController.sharedMainController().updateAndLogCurrency(string.Empty, trainOrderForId.getRewardTrainPoints(), kGArithmaticOperationType.kGArithmaticSubtract, kGPremiumItemType.kItemTrainPoints, "TRAINORDERS_HELP_REVERT");
				SCMainController.sharedMainController().updateAndLogCurrency(string.Empty, trainOrderForId.getRewardCoins(), kGArithmaticOperationType.kGArithmaticSubtract, kGPremiumItemType.kItemCoin, "TRAINORDERS_HELP_REVERT");
				updateOnHelpCallFailure(0f);
			}
		}
		else if (isHelp)
		{
			// On success, the server's level and XP are kept per order id for later use, but only
			// when both are positive. The order is marked HelpFilled and the train points are
			// posted.
			if (actionData != null)
			{
				int userLevelAfterHelp = actionData.getIntValueForKey("user_level", 0);
				long userXpsAfterHelp = actionData.getLongLongValueForKey("user_xps", 0L);
				if (userLevelAfterHelp > 0 && userXpsAfterHelp > 0)
				{
					if (responseDataAfterHelp_ == null)
					{
						responseDataAfterHelp_ = new ELMap();
					}
					ELMap helpResponse = new ELMap();
					helpResponse.setKeyValue("user_level", new ELInt(userLevelAfterHelp));
					helpResponse.setKeyValue("user_xps", new ELLong(userXpsAfterHelp));
					responseDataAfterHelp_.setKeyValue(orderId, helpResponse);
				}
			}
			// trainUiObject_ is used without a null check here, so a successful help reply needs a
			// loaded train UI.
			trainUiObject_.playRewardanimationAfterHelpDone(0f);
			trainOrderForId.setOrderState(sc_kTrainOrderState.sc_kTrainOrderStateHelpFilled);
			trainOrderForId.setHelpingUserId(user.getUserId());
			SCDeltaManager.sharedDeltaManager().addObject(trainOrderForId, sc_kObjectType.sc_kObjectTypeTrainOrders);
			postTrainPointsToServer();
		}
		SCGameState.sharedGameState().resumePosting();
	}

	/// <summary>
	/// Shows the station's notification icon, refreshes the HUD and closes the current popup when
	/// the manager allows it. dt is not used.
	/// </summary>
	public void updateOnHelpCallFailure(float dt)
	{
		SCTrainStation trainStation = SCMainController.sharedMainController().getTrainStation();
		if (trainStation != null)
		{
			trainStation.displayNotificationIcon(true);
		}
		SCControlLayer.sharedControlLayer().updatePlayerHud(0f);
		SCPopUpManager popUpManager = SCGameState.sharedGameState().getPopUpManager();
		if (popUpManager != null && popUpManager.shouldRemovePopUp() && popUpManager.canRemoveCurrentPopUp())
		{
			popUpManager.removeCurrentPopUp();
		}
	}

	/// <summary>
	/// Replaces the handler with a new one for this post, in the same way
	/// sendServerCallToLoadOrders does.
	/// </summary>
	public void postTrainPointsToServer()
	{
		handler = new SCTrainOrdersHandler();
		handler.setDelegate(this);
		handler.postTrainPointsToServer();
	}

	public ELMap getResponseDataAfterHelpDone()
	{
		return responseDataAfterHelp_;
	}

	public ELMap getServerUpdatesAfterHelpDone()
	{
		return serverUpdatesAfterHelp_;
	}

	/// <summary>
	/// Brings an order in line with the server's helped_info after an already-processed failure.
	/// The model is only re-read when the session matches or is unknown. On the own farm, the order
	/// is then marked MutualFilled whatever was read.
	/// </summary>
	public void updateOrderOnAlreadyFilledFailure(SCTrainOrderModel order, ELMap helpedMap)
	{
		if (order == null || helpedMap == null)
		{
			return;
		}
		SCGameState.sharedGameState().stopPosting();
		int sessionNum = helpedMap.getIntValueForKey("session_num", -1);
		if (sessionNum == -1 || sessionNum == order.getTrainSessionNum())
		{
			order.populateModel(helpedMap);
		}
		if (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeNormal)
		{
			order.setOrderState(sc_kTrainOrderState.sc_kTrainOrderStateMutualFilled);
		}
		SCDeltaManager.sharedDeltaManager().addObject(order, sc_kObjectType.sc_kObjectTypeTrainOrders);
		SCGameState.sharedGameState().resumePosting();
	}

	/// <summary>
	/// Applies neighbour-help updates pushed by the server. Entries are matched by their cid order
	/// id. It needs helpManager_, so it does nothing before orders have been loaded or a help
	/// manager created.
	/// </summary>
	public void handleServerUpdates(ELArray updates)
	{
		if (updates == null || helpManager_ == null)
		{
			return;
		}
		int updateCount = updates.count();
		for (int i = 0; i < updateCount; i++)
		{
			ELMap update = (ELMap)updates.getValueAtIndex(i);
			if (update == null)
			{
				continue;
			}
			string orderId = update.getStringValueForKey("cid");
			if (orderId == string.Empty)
			{
				continue;
			}
			SCTrainOrderHelpModel trainHelpModelByOrderId = helpManager_.getTrainHelpModelByOrderId(orderId);
			if (trainHelpModelByOrderId == null)
			{
				continue;
			}
			SCTrainOrderModel trainOrderModelByOrderId = helpManager_.getTrainOrderModelByOrderId(orderId);
			// Only orders whose help model still reads HelpRequired are changed. An update
			// arriving for an order that is already handled is skipped.
			if (trainOrderModelByOrderId != null && trainHelpModelByOrderId.getHelpStatus() == sc_kHelpType.sc_kHelpTypeHelpRequired)
			{
				trainHelpModelByOrderId.populate(update);
				trainOrderModelByOrderId.setHelperFbUid(trainHelpModelByOrderId.getHelperFbId());
				trainOrderModelByOrderId.setHelpingUserId(trainHelpModelByOrderId.getHelperID());
				trainOrderModelByOrderId.setHelpingUserName(trainHelpModelByOrderId.getHelperName());
				trainOrderModelByOrderId.setOrderState(sc_kTrainOrderState.sc_kTrainOrderStateFilled);
				// The order id is recorded and the UI refreshed only when the train UI exists. The
				// order model is registered either way.
				if (trainUiObject_ != null)
				{
					if (serverUpdatesAfterHelp_ == null)
					{
						serverUpdatesAfterHelp_ = new ELMap();
					}
					serverUpdatesAfterHelp_.setKeyValue(orderId, new ELString(orderId));
					trainUiObject_.updateUiOnServerUpdates(0f);
				}
				SCDeltaManager.sharedDeltaManager().addObject(trainOrderModelByOrderId, sc_kObjectType.sc_kObjectTypeTrainOrders);
			}
		}
	}

	/// <summary>
	/// Setters and getters for the popups. The popups store themselves here, and showTrainOrders
	/// checks getTrainOrdersPopUpIfAvailable to avoid opening a second orders popup.
	/// </summary>
	public void setTrainOrdersPopUp(SCTrainOrdersPopUp popUp)
	{
		trainOrdersPopUp_ = popUp;
	}

	public void setNextTrainOrdersPopUp(SCTrainNextOrdersPopUp popUp)
	{
		nextOrdersPopUp_ = popUp;
	}

	public SCTrainNextOrdersPopUp getNextTrainOrdersPopUp()
	{
		return nextOrdersPopUp_;
	}

	public void setTrainRepairPopUp(SCTrainRepairPopUp popUp)
	{
		repairPopUp_ = popUp;
	}

	public SCTrainRepairPopUp getTrainRepairPopUp()
	{
		return repairPopUp_;
	}

	public SCTrainOrdersPopUp getTrainOrdersPopUpIfAvailable()
	{
		return trainOrdersPopUp_;
	}

	public bool isTrainMoving()
	{
		return trainMoving_;
	}

	public void setTrainMoving(bool moving)
	{
		trainMoving_ = moving;
	}

	/// <summary>
	/// Returns false at once outside mode value 0. On the own farm it resets the neighbour-visit XP
	/// gain and the level before the visit to 0 before returning whether a level-up popup was
	/// shown.
	/// </summary>
	public bool showLevelUpIfRequired()
	{
		bool result = false;
		if (SCGameState.sharedGameState().getGameMode() != 0)
		{
			return result;
		}
		int userLevelBeforeVisitNeighbour = 0;
		int level = SCGameState.sharedGameState().getUser().getLevel();
		if (level > userLevelBeforeVisitNeighbour && userLevelBeforeVisitNeighbour > 0)
		{
			SCLevelUpPopup popup = SCLevelUpPopup.instance.getInstance(level, userLevelBeforeVisitNeighbour);
			SCGameState.sharedGameState().getPopUpManager().addAndShowPopUp(popup);
			if (SCMainController.sharedMainController().selectedOperation_ != null)
			{
				SCMainController.sharedMainController().selectedOperation_.hideOperationSprite();
			}
			result = true;
		}
		SCGameState.sharedGameState().setUserGainXpsOnNeighbour(0L);
		SCGameState.sharedGameState().setUserLevelBeforeVisitNeighbour(0);
		return result;
	}

	/// <summary>
	/// The main entry point for placing the train UI. Below the unlock level it only creates the UI
	/// on the own farm. It runs the tutorial when that is still pending, handles the repair states,
	/// and otherwise either shows the train at the station while an order fetch is running or hands
	/// over to loadUitrainAfterCall. dt is not used.
	/// </summary>
	public void loadUITrain(float dt = 0f)
	{
		int level = SCGameState.sharedGameState().getUser().getLevel();
		bool isVisiting = SCGameState.sharedGameState().getGameMode() != 0;
		int levelBeforeVisit = 0;
		if (level < getTrainUnlockLevel() || (!isVisiting && level > levelBeforeVisit && levelBeforeVisit > 0 && levelBeforeVisit < getTrainUnlockLevel()))
		{
			if (!isVisiting && trainUiObject_ == null)
			{
				trainUiObject_ = SCUITrain.Instance();
				trainUiObject_.SCUITrainInit(true, true);
				if (VGGameConfig.sharedInstance().isGreenAcresReskin())
				{
					trainUiObject_.setPositionOfTrain(false, false);
				}
			}
			return;
		}
		bool tutorialDone = SCGameState.sharedGameState().getTutorialManager().isDone(kTutorialStep.kTutorialTrainOrderDone);
		// On the own farm an unfinished tutorial takes over completely. playTutorial starts the
		// intro train and this call returns without setting trainLoadDone_.
		if (!tutorialDone && !isVisiting)
		{
			playTutorial();
			return;
		}
		// In any of the three repair states, the train is placed away from the station and its
		// move event is scheduled with false, and order handling is skipped.
		if (trainObject_ != null && (trainObject_.getTrainRepairStatus() == kGTrainRepairModeType.kgTrainReadyToRepair || trainObject_.getTrainRepairStatus() == kGTrainRepairModeType.kgTrainRepairing || trainObject_.getTrainRepairStatus() == kGTrainRepairModeType.kgTrainRepaired))
		{
			if (trainUiObject_ == null)
			{
				trainUiObject_ = SCUITrain.Instance();
				trainUiObject_.SCUITrainInit(true, true);
			}
			trainUiObject_.setPositionOfTrain(false, false);
			trainUiObject_.scheduleMoveEvent(false);
		}
		else
		{
			// Orders are generated locally only on the own farm, with no fetch running and no
			// order map yet.
			if (tutorialDone && !ordersGetCallInprogress_ && getOrdersMap() == null && !isVisiting)
			{
				SCGameState.sharedGameState().stopPosting();
				generateNewTrainOrders(0L, setPoints: true, isNormalFlow: false, isLevelupCall: false);
				SCGameState.sharedGameState().resumePosting();
			}
			if (trainObject_ == null)
			{
				return;
			}
			long serverTime = VGGameLoader.sharedInstance().getServerTime();
			long trainArrivedAt = trainObject_.getTrainArrivedAt();
			long elapsedSinceArrival = serverTime - trainArrivedAt;
			// While a fetch is still running, a train already within its station window is drawn
			// at the station right away. In other cases nothing is drawn until loadArrayFromServer
			// triggers the next loadUITrain.
			if (ordersGetCallInprogress_ && trainArrivedAt <= serverTime && elapsedSinceArrival <= getTrainOnStationInterval())
			{
				if (trainUiObject_ == null)
				{
					trainUiObject_ = SCUITrain.Instance();
					trainUiObject_.SCUITrainInit(true, false);
				}
				trainUiObject_.setPositionOfTrain(true, false);
				trainUiObject_.updateTrainCars(trainObject_);
				trainUiObject_.applyTrainOnStationLoadSettings();
			}
			else if (!ordersGetCallInprogress_)
			{
				// With no fetch running, the full timing logic runs now.
				loadUitrainAfterCall();
			}
			// Marks the first load as done, so a later fetch completion in loadArrayFromServer
			// calls loadUITrain again.
			trainLoadDone_ = true;
		}
	}

	/// <summary>
	/// Decides where the train should be from its arrival time and the station window. It settles
	/// an expired round first, and then refreshes any open order popup.
	/// </summary>
	public void loadUitrainAfterCall()
	{
		bool isVisiting = SCGameState.sharedGameState().getGameMode() != 0;
		if (getOrdersMap() == null && !isVisiting)
		{
			SCGameState.sharedGameState().stopPosting();
			generateNewTrainOrders(0L, setPoints: false, isNormalFlow: false, isLevelupCall: false);
			SCGameState.sharedGameState().resumePosting();
		}
		if (trainObject_ == null)
		{
			return;
		}
		long serverTime = VGGameLoader.sharedInstance().getServerTime();
		long trainArrivedAt = trainObject_.getTrainArrivedAt();
		long elapsedSinceArrival = serverTime - trainArrivedAt;
		bool trainCalled = false;
		bool pointsSet = trainObject_.isTrainPointsSet();
		// Past the station window: a visitor expires the help-requested orders; the owner is paid
		// out if points were set, and a new round is generated with the train heading to the
		// station.
		if (elapsedSinceArrival > getTrainOnStationInterval())
		{
			bool setExpire = false;
			bool genOrders = false;
			int trainSessionNum = trainObject_.getTrainSessionNum();
			ELArray helpRequiredOrdersR = getHelpRequiredOrdersR();
			if (isVisiting)
			{
				setExpire = true;
				trainMoveType_ = sc_kTrainMoveType.sc_kNoMoveAwayFromStation;
			}
			else
			{
				if (pointsSet)
				{
					awardRewardsOfShipment(playAnim: false, expire: true, updateQuest: true);
				}
				genOrders = true;
				trainMoveType_ = sc_kTrainMoveType.sc_kTowardsStation;
			}
			// When help requests are still open, this returns true and the load stops here.
			// cancelAllRequestsCallBack later reloads the UI with the new orders.
			if (sendCancelAllhelpRequestToServer(!isVisiting, trainSessionNum, setExpire, genOrders, helpRequiredOrdersR))
			{
				return;
			}
			// No help requests were open, so the new round already exists. Its arrival time is
			// read again, and the train is treated as called with no points set.
			trainArrivedAt = trainObject_.getTrainArrivedAt();
			trainCalled = true;
			pointsSet = false;
		}
		// Once arrived, the owner's base points are set if they are not set yet. The UI is
		// initialised differently for a freshly called train, which gets an arrival signal, than
		// for one already waiting, which is placed at the station with its cars.
		if (trainArrivedAt <= serverTime)
		{
			if (!isVisiting && !trainObject_.isTrainPointsSet())
			{
				trainObject_.setTrainOrderRewardTrainPoints(getTrainBasePoints());
				SCDeltaManager.sharedDeltaManager().addObject(trainObject_, sc_kObjectType.sc_kObjectTypeTrainModel);
			}
			if (trainUiObject_ == null)
			{
				trainUiObject_ = SCMainController.sharedMainController().sCUITrain;
			}
			trainUiObject_.SCUITrainInit(!trainCalled, false);
			if (trainCalled)
			{
				if (!isVisiting)
				{
					trainUiObject_.SignalTrainArrivalCallback(0f);
				}
			}
			else
			{
				trainUiObject_.setPositionOfTrain(true, false);
				trainUiObject_.updateTrainCars(trainObject_);
				trainUiObject_.applyTrainOnStationLoadSettings();
			}
		}
		else
		{
			// The train is still on its way. Any round with points set is paid out first, which
			// only happens when all nine orders are filled. The train is then placed away and its
			// move event scheduled with true.
			if (pointsSet)
			{
				awardRewardsOfShipment(playAnim: false, expire: true, updateQuest: true);
			}
			if (trainUiObject_ == null)
			{
				trainUiObject_ = SCMainController.sharedMainController().sCUITrain;
			}
			trainUiObject_.setPositionOfTrain(false, false);
			trainUiObject_.scheduleMoveEvent(true);
		}
		// The next-orders popup takes priority. When it is open and present, it is re-initialised
		// and the orders popup is not touched.
		if (isNextOrderPopUpOpened_)
		{
			SCTrainNextOrdersPopUp nextTrainOrdersPopUp = getNextTrainOrdersPopUp();
			if (nextTrainOrdersPopUp != null)
			{
				nextTrainOrdersPopUp.initView();
				return;
			}
		}
		else if (isOrdersPopUpOpened_)
		{
			SCTrainOrdersPopUp trainOrdersPopUpIfAvailable = getTrainOrdersPopUpIfAvailable();
			if (trainOrdersPopUpIfAvailable != null)
			{
				trainOrdersPopUpIfAvailable.populateOrdersView();
			}
		}
	}

	/// <summary>
	/// On the reskin, sets the station's look from the train's repair status. Otherwise the station
	/// instance is only fetched.
	/// </summary>
	public void loadStation()
	{
		SCTrainStation trainStation = SCTrainStation.getInstance();
		if (VGGameConfig.sharedInstance().isGreenAcresReskin() && trainObject_ != null)
		{
			trainStation.updateStationState((int)trainObject_.getTrainRepairStatus());
		}
	}

	/// <summary>
	/// Pays out a full shipment: tickets, train points and the round's stored XP, plus quest
	/// progress. Nothing is paid unless all nine orders count as filled. updateQuest is not read;
	/// the quest actions always run.
	/// </summary>
	public void awardRewardsOfShipment(bool playAnim, bool expire, bool updateQuest)
	{
		if (trainObject_ == null)
		{
			return;
		}
		int currentlyFilledOrderCount = getCurrentlyFilledOrderCount();
		// Nine is three cars of three orders. Any round with a skipped car can never reach it.
		int requiredOrderCount = 9;
		if (currentlyFilledOrderCount < requiredOrderCount)
		{
			return;
		}
		if (expire)
		{
			updateOrdersSetExpired(updateDelta: true);
		}
		// Points are the base points plus the time bonus. For example, base 20 plus a bonus of 10
		// gives 30 points.
		int trainPoints = getTrainBasePoints();
		trainPoints += getTrainTimeBonusPoints();
		int trainOrderRewardVouchers = trainObject_.getTrainOrderRewardVouchers();
		string randomTrainTicket = getRandomTrainTicket();
		// The picked ticket's used count goes up by the voucher count before the tickets are
		// granted. getRandomTrainTicket reads these counts to adjust later picks.
		new SCCustomProbabilyManager().updateItemsProbablityUsedCount(kProbablityFeature.kProbablityFeatureTrainTickets, randomTrainTicket, trainOrderRewardVouchers);
		SCMainController.sharedMainController().updateAndLogCurrency(string.Empty, trainOrderRewardVouchers, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemTickets, "TRAINORDERS_ALLORDERS_SHIPMENT", randomTrainTicket);
		SCMainController.sharedMainController().updateAndLogCurrency(string.Empty, trainPoints, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemTrainPoints, "TRAINORDERS_ALLORDERS_SHIPMENT");
		postTrainPointsToServer();
		if (playAnim)
		{
			SCTrainOrdersPopUp trainOrdersPopUpIfAvailable = getTrainOrdersPopUpIfAvailable();
			Vector2 xpPos = Vector2.zero;
			Vector2 voucherPos = Vector2.zero;
			Vector2 trainPointPos = Vector2.zero;
			if (trainOrdersPopUpIfAvailable != null)
			{
				xpPos = trainOrdersPopUpIfAvailable.getTrainXpPos().getCCPoint();
				voucherPos = trainOrdersPopUpIfAvailable.getTrainVoucherPos().getCCPoint();
				trainPointPos = trainOrdersPopUpIfAvailable.getTrainPointPos().getCCPoint();
			}
			SCLevelController.sharedSCLevelController().updateExperienceLevel(trainObject_.getTrainOrderRewardXps(), xpPos);
			if (randomTrainTicket != string.Empty)
			{
				string thumnailImagePath = SCUtil.getThumnailImagePath(randomTrainTicket);
				SCBezierEffectControlLayer ticketEffect = (SCBezierEffectControlLayer)new GameObject().AddComponent(typeof(SCBezierEffectControlLayer));
				ticketEffect.createBezierStars(voucherPos, trainOrderRewardVouchers, kBezierEffectType.kBezierEffectTypeTrainTicket, thumnailImagePath, 0.5f);
			}
			SCBezierEffectControlLayer trainPointEffect = (SCBezierEffectControlLayer)new GameObject().AddComponent(typeof(SCBezierEffectControlLayer));
			float flyDelay = 0f;
			trainPointEffect.createBezierStars(trainPointPos, trainPoints, kBezierEffectType.kBezierEffectTypeTrainPoint, "Common/train_icon", flyDelay);
		}
		else
		{
			SCLevelController.sharedSCLevelController().updateUserExperience(trainObject_.getTrainOrderRewardXps());
			SCControlLayer.sharedControlLayer().updatePlayerHud(0f);
		}
		SCQuestManager questManager = SCGameState.sharedGameState().getQuestManager();
		questManager.performQuestAction(sc_kQuestAction.sc_kQuestActionTrainPointsCollect, Constants.KEY_COLLECT_ACTION, trainPoints);
		questManager.performQuestAction(sc_kQuestAction.sc_kQuestActionConsecutiveTrainOrders, Constants.KEY_COLLECT_ACTION, 1);
	}

	/// <summary>
	/// Used when the train leaves. It pays out with animation and without expiring orders, and then
	/// generates the next round in the normal flow, all in one posting pause.
	/// </summary>
	public void awardRewardsAndGenerateOrdersOnTrainDeparture()
	{
		if (trainObject_ != null)
		{
			SCGameState.sharedGameState().stopPosting();
			awardRewardsOfShipment(playAnim: true, expire: false, updateQuest: true);
			generateNewTrainOrders(0L, setPoints: false, isNormalFlow: true, isLevelupCall: false);
			SCGameState.sharedGameState().resumePosting();
		}
	}

	/// <summary>
	/// A forced ship departs whatever has been filled and cancels open help requests, and always
	/// returns true. Without force, the train departs only when nine orders are filled, and the
	/// current popup is removed first.
	/// </summary>
	public bool shipTrainOrders(bool forceShip)
	{
		int currentlyFilledOrderCount = getCurrentlyFilledOrderCount();
		if (forceShip)
		{
			trainMoveType_ = sc_kTrainMoveType.sc_kAwayFromStation;
			int trainSessionNum = (trainObject_ == null) ? 0 : trainObject_.getTrainSessionNum();
			ELArray helpRequiredOrdersR = getHelpRequiredOrdersR();
			if (trainUiObject_ != null)
			{
				trainUiObject_.departTrain(0f);
			}
			sendCancelAllhelpRequestToServer(moveTrain: true, trainSessionNum, setExpire: false, genOrders: false, helpRequiredOrdersR);
			return true;
		}
		// The unforced path calls departTrain without a null check, so it needs a loaded train UI.
		if (currentlyFilledOrderCount >= 9)
		{
			SoundManager.sharedSoundManager().playButtonTapMusic();
			SCGameState.sharedGameState().getPopUpManager().removeCurrentPopUp();
			trainUiObject_.departTrain(0f);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Optionally generates a new round and expires help-requested orders, then asks the help
	/// manager to cancel the given requests. Returns true only when there were help orders to
	/// cancel; moveTrain is not read.
	/// </summary>
	public bool sendCancelAllhelpRequestToServer(bool moveTrain, int session, bool setExpire, bool genOrders, ELArray helpOrders)
	{
		if (genOrders)
		{
			long timeBeforeArrive = 0L;
			long serverTime = VGGameLoader.sharedInstance().getServerTime();
			long trainArrivedAt = trainObject_.getTrainArrivedAt();
			bool pointsSet = trainObject_.isTrainPointsSet();
			long elapsedSinceArrival = serverTime - trainArrivedAt;
			if (elapsedSinceArrival > getTrainOnStationInterval())
			{
				// The new arrival delay is the arrival interval minus the time already overrun
				// past the station window. Example: interval 14400, window 72000 and 80000 elapsed
				// give 14400 − 8000 = 6400. A negative delay, or a round with no points set, uses
				// 0 instead, which means one UI move time.
				timeBeforeArrive = getTrainArrivalInterval() - (elapsedSinceArrival - getTrainOnStationInterval());
				if (timeBeforeArrive < 0 || !pointsSet)
				{
					timeBeforeArrive = 0L;
				}
			}
			SCGameState.sharedGameState().stopPosting();
			generateNewTrainOrders(timeBeforeArrive, setPoints: false, isNormalFlow: false, isLevelupCall: false);
			SCGameState.sharedGameState().resumePosting();
		}
		// A null list means there was nothing to cancel. The move type is then reset, and the
		// caller goes on loading at once.
		if (helpOrders != null)
		{
			if (setExpire)
			{
				updateOrdersSetExpired(updateDelta: true);
			}
			if (helpManager_ == null)
			{
				helpManager_ = new SCTrainOrdersHelpManager();
			}
			helpManager_.cancelAllHelpsOnOrders(helpOrders, session);
			return true;
		}
		// Reached only when no help orders were passed, so cancelAllRequestsCallBack will not run
		// for this call.
		trainMoveType_ = sc_kTrainMoveType.sc_kNoMoveAwayFromStation;
		return false;
	}

	/// <summary>
	/// Checks that the repair or speed-up can be paid for through refObj and then reports success
	/// to refObj's own callback. A speed-up with no time left counts as done without any charge.
	/// </summary>
	public bool performTrainRepairTask(bool isSpeedUpTask, SCLayer refObj)
	{
		if (trainObject_ != null)
		{
			if (isSpeedUpTask)
			{
				double trainRepairRemainingTime = getTrainRepairRemainingTime();
				long speedUpCost = 0L;
				// A repair whose time has already run out needs no speed-up, so true is returned
				// without checking gems.
				if (trainRepairRemainingTime <= 0.0)
				{
					return true;
				}
				speedUpCost = getTrainRepairTimeBasedSpeedUpCost();
				if (new SCResourceChecker(refObj).canPurchaseItemWithPrice((int)speedUpCost, kGPremiumItemType.kItemGem, true))
				{
					refObj.resourceNeededCallback(result: true, (int)speedUpCost);
					return true;
				}
			}
			else
			{
				long repairCost = getTrainRepairCost();
				if (getTrainRepairCurrencyType() == kGPremiumItemType.kItemGem)
				{
					if (new SCResourceChecker(refObj).canPurchaseItemWithPrice((int)repairCost, getTrainRepairCurrencyType(), true))
					{
						refObj.resourceNeededCallback(result: true, (int)repairCost);
						return true;
					}
				}
				else if (new SCResourceChecker(refObj).canPurchaseItemWithPrice((int)repairCost, getTrainRepairCurrencyType(), true))
				{
					refObj.resourceNeededCallback(result: true, (int)repairCost);
					return true;
				}
			}
		}
		return false;
	}

	public bool isTrainObjectExist()
	{
		if (trainObject_ != null)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Works like the overload above, but uses the train UI as the checker's owner and completes
	/// through resourceNeededCallbackForTrainRepair. The coin check here passes one more true
	/// argument than the gem check.
	/// </summary>
	public bool performTrainRepairTask(bool isSpeedUpTask)
	{
		if (trainObject_ != null)
		{
			if (isSpeedUpTask)
			{
				double trainRepairRemainingTime = getTrainRepairRemainingTime();
				long speedUpCost = 0L;
				if (trainRepairRemainingTime <= 0.0)
				{
					return true;
				}
				speedUpCost = getTrainRepairTimeBasedSpeedUpCost();
				if (new SCResourceChecker(trainUiObject_).canPurchaseItemWithPrice((int)speedUpCost, kGPremiumItemType.kItemGem, true))
				{
					resourceNeededCallbackForTrainRepair(result: true, (int)speedUpCost, isSpeedUpTask: true);
					return true;
				}
			}
			else
			{
				long repairCost = getTrainRepairCost();
				if (getTrainRepairCurrencyType() == kGPremiumItemType.kItemGem)
				{
					if (new SCResourceChecker(trainUiObject_).canPurchaseItemWithPrice((int)repairCost, getTrainRepairCurrencyType(), true))
					{
						resourceNeededCallbackForTrainRepair(result: true, (int)repairCost, isSpeedUpTask: false);
						return true;
					}
				}
				else if (new SCResourceChecker(trainUiObject_).canPurchaseItemWithPrice((int)repairCost, getTrainRepairCurrencyType(), true, true))
				{
					resourceNeededCallbackForTrainRepair(result: true, (int)repairCost, isSpeedUpTask: false);
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Checks whether the arrive-now shortcut can be paid for and, if so, runs
	/// resourceNeededCallback with the computed gem cost. It returns true with no charge when the
	/// train has already arrived, and false when there is no train or too few gems.
	/// </summary>
	public bool performTrainArrivalShortCutTask()
	{
		if (trainObject_ != null)
		{
			long serverTime = VGGameLoader.sharedInstance().getServerTime();
			long trainArrivedAt = trainObject_.getTrainArrivedAt();
			int trainShortcutCost = getTrainShortcutCost();
			long trainArrivalInterval = 0L;
			int cost = 0;
			double remainingTime = 0.0;
			if (trainArrivedAt <= serverTime)
			{
				return true;
			}
			trainArrivalInterval = getTrainArrivalInterval();
			remainingTime = trainArrivedAt - serverTime;
			cost = (int)System.Math.Ceiling(remainingTime / trainArrivalInterval * trainShortcutCost);
			if (new SCResourceChecker(trainUiObject_).canPurchaseItemWithPrice(cost, kGPremiumItemType.kItemGem, true))
			{
				resourceNeededCallback(result: true, cost);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Counts the orders in Filled, MutualFilled, Helped or HelpFilled. Shipping and payout compare
	/// this count with nine.
	/// </summary>
	public int getCurrentlyFilledOrderCount()
	{
		if (trainOrdersMap_ == null)
		{
			return 0;
		}
		ELArray allKeysN = trainOrdersMap_.getAllKeysN();
		if (allKeysN == null)
		{
			return 0;
		}
		int keyCount = allKeysN.count();
		int filledCount = 0;
		for (int i = 0; i < keyCount; i++)
		{
			string metaId = allKeysN.getStringValueAtIndex(i, string.Empty);
			ELArray orders = (ELArray)trainOrdersMap_.getValueForKey(metaId);
			if (orders != null && orders.count() >= 1)
			{
				int orderCount = orders.count();
				for (int j = 0; j < orderCount; j++)
				{
					SCTrainOrderModel order = (SCTrainOrderModel)orders.getValueAtIndex(j);
					if (order.getOrderState() == sc_kTrainOrderState.sc_kTrainOrderStateFilled || order.getOrderState() == sc_kTrainOrderState.sc_kTrainOrderStateMutualFilled || order.getOrderState() == sc_kTrainOrderState.sc_kTrainOrderStateHelped || order.getOrderState() == sc_kTrainOrderState.sc_kTrainOrderStateHelpFilled)
					{
						filledCount++;
					}
				}
			}
		}
		return filledCount;
	}

	/// <summary>
	/// Collects the ids of help-requested orders as ELString values. It returns null rather than an
	/// empty array when there are none, because callers test for null to decide whether a
	/// cancellation is needed.
	/// </summary>
	public ELArray getHelpRequiredOrdersR()
	{
		if (trainOrdersMap_ == null)
		{
			return null;
		}
		ELArray allKeysN = trainOrdersMap_.getAllKeysN();
		if (allKeysN == null)
		{
			return null;
		}
		int keyCount = allKeysN.count();
		ELArray helpOrderIds = new ELArray();
		for (int i = 0; i < keyCount; i++)
		{
			string metaId = allKeysN.getStringValueAtIndex(i, string.Empty);
			ELArray orders = (ELArray)trainOrdersMap_.getValueForKey(metaId);
			if (orders != null && orders.count() >= 1)
			{
				int orderCount = orders.count();
				for (int j = 0; j < orderCount; j++)
				{
					SCTrainOrderModel order = (SCTrainOrderModel)orders.getValueAtIndex(j);
					if (order.getOrderState() == sc_kTrainOrderState.sc_kTrainOrderStateHelpRequested)
					{
						helpOrderIds.addValue(new ELString(order.getOrderId()));
					}
				}
			}
		}
		if (helpOrderIds == null)
		{
			return null;
		}
		if (helpOrderIds.count() < 1)
		{
			return null;
		}
		return helpOrderIds;
	}

	/// <summary>
	/// Only orders in HelpRequested are moved to Expired. Other states are left as they are. Pass
	/// false to change local state without registering the orders.
	/// </summary>
	public void updateOrdersSetExpired(bool updateDelta)
	{
		if (trainOrdersMap_ == null)
		{
			return;
		}
		ELArray allKeysN = trainOrdersMap_.getAllKeysN();
		if (allKeysN == null)
		{
			return;
		}
		int keyCount = allKeysN.count();
		for (int i = 0; i < keyCount; i++)
		{
			string metaId = allKeysN.getStringValueAtIndex(i, string.Empty);
			ELArray orders = (ELArray)trainOrdersMap_.getValueForKey(metaId);
			if (orders == null || orders.count() < 1)
			{
				continue;
			}
			int orderCount = orders.count();
			for (int j = 0; j < orderCount; j++)
			{
				SCTrainOrderModel order = (SCTrainOrderModel)orders.getValueAtIndex(j);
				if (order.getOrderState() == sc_kTrainOrderState.sc_kTrainOrderStateHelpRequested)
				{
					order.setOrderState(sc_kTrainOrderState.sc_kTrainOrderStateExpired);
					if (updateDelta)
					{
						SCDeltaManager.sharedDeltaManager().addObject(order, sc_kObjectType.sc_kObjectTypeTrainOrders);
					}
				}
			}
		}
	}

	/// <summary>
	/// Decides whether the train should be shown. On the own farm it needs only a train model, plus
	/// orders unless ignoreOrderNull is set. A visitor also needs the train to have arrived, to be
	/// within its station window, and to have at least one help-requested order.
	/// </summary>
	public bool isDisplayRequiredOnNeighbour(bool ignoreOrderNull)
	{
		bool isVisiting = SCGameState.sharedGameState().getGameMode() != 0;
		if (!isVisiting && getOrdersMap() == null && !ignoreOrderNull)
		{
			return false;
		}
		if (trainObject_ == null)
		{
			return false;
		}
		long serverTime = VGGameLoader.sharedInstance().getServerTime();
		long trainArrivedAt = trainObject_.getTrainArrivedAt();
		long elapsedSinceArrival = serverTime - trainArrivedAt;
		if (isVisiting && elapsedSinceArrival > getTrainOnStationInterval())
		{
			return false;
		}
		int currentlyRequestedOrderCount = SCGameState.sharedGameState().getTrainOrdersManager().getCurrentlyRequestedOrderCount();
		if (isVisiting && currentlyRequestedOrderCount <= 0)
		{
			return false;
		}
		if (trainArrivedAt <= serverTime)
		{
			return true;
		}
		if (!isVisiting)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Gives the same count as getCurrentlyRequestedOrderCount, by the same walk over the map.
	/// </summary>
	public int GetCurrentlyRequestedOrderCount()
	{
		if (trainOrdersMap_ == null)
		{
			return 0;
		}
		ELArray allKeysN = trainOrdersMap_.getAllKeysN();
		if (allKeysN == null)
		{
			return 0;
		}
		int keyCount = allKeysN.count();
		int requestedCount = 0;
		for (int i = 0; i < keyCount; i++)
		{
			string metaId = allKeysN.getStringValueAtIndex(i, string.Empty);
			ELArray orders = (ELArray)trainOrdersMap_.getValueForKey(metaId);
			if (orders != null && orders.count() >= 1)
			{
				int orderCount = orders.count();
				for (int j = 0; j < orderCount; j++)
				{
					SCTrainOrderModel order = (SCTrainOrderModel)orders.getValueAtIndex(j);
					if (order.getOrderState() == sc_kTrainOrderState.sc_kTrainOrderStateHelpRequested)
					{
						requestedCount++;
					}
				}
			}
		}
		return requestedCount;
	}

	/// <summary>
	/// Own farm only. It takes a help slot on the train, marks the order HelpRequested and passes
	/// it to the help manager. trainObject_ must exist once the order is found.
	/// </summary>
	public bool makeHelpRequestForOrderId(string orderId)
	{
		if (SCGameState.sharedGameState().getGameMode() != 0)
		{
			return false;
		}
		SCTrainOrderModel trainOrderForId = getTrainOrderForId(orderId);
		if (trainOrderForId == null)
		{
			return false;
		}
		SCGameState.sharedGameState().stopPosting();
		int helpUsedOrderCount = trainObject_.getHelpUsedOrderCount();
		helpUsedOrderCount++;
		trainObject_.setHelpUsedOrderCount(helpUsedOrderCount);
		trainOrderForId.setOrderState(sc_kTrainOrderState.sc_kTrainOrderStateHelpRequested);
		SCDeltaManager.sharedDeltaManager().addObject(trainOrderForId, sc_kObjectType.sc_kObjectTypeTrainOrders);
		SCDeltaManager.sharedDeltaManager().addObject(trainObject_, sc_kObjectType.sc_kObjectTypeTrainModel);
		if (helpManager_ == null)
		{
			helpManager_ = new SCTrainOrdersHelpManager();
		}
		helpManager_.askForHelpForOrderModel(trainOrderForId);
		SCGameState.sharedGameState().resumePosting();
		return true;
	}

	/// <summary>
	/// Wraps the order's item need in a one-entry map of meta id to count. When the storage check
	/// passes, it fills the order at once with no gems used.
	/// </summary>
	public bool checkAndFillOrderForOrderId(string orderId, SCTrainOrdersPopUp popup)
	{
		SCTrainOrderModel trainOrderForId = getTrainOrderForId(orderId);
		if (trainOrderForId == null)
		{
			return false;
		}
		ELMap requiredItems = new ELMap();
		ELInt itemCountValue = new ELInt(trainOrderForId.getItemCount());
		requiredItems.setKeyValue(trainOrderForId.getMetaId(), itemCountValue);
		SCMainController.sharedMainController().showResourceNeedOnCollide = true;
		SCResourceChecker resourceChecker = new SCResourceChecker(popup);
		if (resourceChecker.checkResourcesAvailablity(requiredItems, "default_msg", false))
		{
			resourceNeededCallbackForOrderId(orderId, result: true, 0);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Adds one log entry per car, taken from the first order of each array, under train_orders in
	/// commonMap. Cars with empty arrays are left out.
	/// </summary>
	public void populateOrderLogs(ELMap commonMap)
	{
		if (commonMap == null || trainOrdersMap_ == null)
		{
			return;
		}
		ELArray allKeysN = trainOrdersMap_.getAllKeysN();
		if (allKeysN == null)
		{
			return;
		}
		int keyCount = allKeysN.count();
		ELArray orderLogs = new ELArray();
		for (int i = 0; i < keyCount; i++)
		{
			string metaId = allKeysN.getStringValueAtIndex(i, string.Empty);
			ELArray orders = (ELArray)trainOrdersMap_.getValueForKey(metaId);
			if (orders != null && orders.count() >= 1)
			{
				SCTrainOrderModel order = (SCTrainOrderModel)orders.getValueAtIndex(0);
				if (order != null)
				{
					ELMap logMapR = order.getLogMapR();
					orderLogs.addValue(logMapR);
				}
			}
		}
		commonMap.setKeyValue("train_orders", orderLogs);
	}

	/// <summary>
	/// The station gets the touch first. The train UI sees it only when the station does not handle
	/// it.
	/// </summary>
	public bool handleSpecialObjsSingleTouchEvent(GridPoint modelPoint, Vector2 pixelPoint)
	{
		SCTrainStation trainStation = SCMainController.sharedMainController().getTrainStation();
		if (trainStation != null && trainStation.handleSingleTouchEvent(modelPoint, pixelPoint))
		{
			return true;
		}
		if (trainUiObject_ != null && trainUiObject_.handleSingleTouchEvent(modelPoint, pixelPoint))
		{
			return true;
		}
		return false;
	}

	public void loadTrainImagesFromPlist()
	{
	}

	/// <summary>
	/// Returns the configured repair duration, or 0 when there are no train constants.
	/// </summary>
	public double getTrainRepairTime()
	{
		ELMap trainOrderConstants = SCUtil.getGameConstants().getTrainOrderConstants();
		if (trainOrderConstants == null)
		{
			return 0.0;
		}
		return trainOrderConstants.getLongValueForKey("train_repair_time");
	}

	/// <summary>
	/// The station and the train model are used without null checks on the reskin, so both need to
	/// exist there.
	/// </summary>
	public void updateTrainStationState()
	{
		SCTrainStation trainStation = SCMainController.sharedMainController().getTrainStation();
		if (VGGameConfig.sharedInstance().isGreenAcresReskin())
		{
			trainStation.updateStationState((int)trainObject_.getTrainRepairStatus());
		}
	}

	/// <summary>
	/// Builds the data for the repair timer window, using the repair start time and the total time,
	/// both cast to int. The speed-up cost shown is the flat configured cost, not the time-based
	/// one.
	/// </summary>
	public ELMap getRepairTimerMap()
	{
		if (trainRepairStatsMap_ != null)
		{
			trainRepairStatsMap_ = null;
		}
		trainRepairStatsMap_ = new ELMap();
		ELMap timerMap = new ELMap();
		int repairStartTime = (int)trainObject_.getTrainRepairStartTime();
		int repairTime = (int)getTrainRepairTime();
		ELInt intValue = null;
		ELString stringValue = new ELString("station_repaired.png");
		timerMap.setKeyValue("imageName", stringValue);
		intValue = new ELInt(repairStartTime);
		timerMap.setKeyValue("Start_Time", intValue);
		intValue = new ELInt(repairTime);
		timerMap.setKeyValue("Total_Time_required", intValue);
		stringValue = new ELString(ELLocaleManager.EL_LOCAL_VALUE_CHAR("FINISH_NOW_LABEL"));
		timerMap.setKeyValue("Status_Text", stringValue);
		stringValue = new ELString(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TRAIN_STATION_TEXT));
		timerMap.setKeyValue("Window_Title", stringValue);
		ELLong speedUpCost = new ELLong(getTrainRepairSpeedUpCost());
		timerMap.setKeyValue("SpeedUp_Cost", speedUpCost);
		intValue = new ELInt(1);
		timerMap.setKeyValue("SpeedUp_Currency_Type", intValue);
		trainRepairStatsMap_.setKeyValue("Timer", timerMap);
		return trainRepairStatsMap_;
	}

	public void scheduleTrainRepairing()
	{
		trainUiObject_.scheduleMoveEvent(false);
	}

	/// <summary>
	/// Casts the configured currency type to kGPremiumItemType. It returns kItemNone when there are
	/// no train constants.
	/// </summary>
	public kGPremiumItemType getTrainRepairCurrencyType()
	{
		ELMap trainOrderConstants = SCUtil.getGameConstants().getTrainOrderConstants();
		if (trainOrderConstants == null)
		{
			return kGPremiumItemType.kItemNone;
		}
		return (kGPremiumItemType)(int)trainOrderConstants.getLongValueForKey("repair_cost_currency_type");
	}

	/// <summary>
	/// Picks the gem or coin price according to the currency type. Any other type costs 0.
	/// </summary>
	public int getTrainRepairCost()
	{
		ELMap trainOrderConstants = SCUtil.getGameConstants().getTrainOrderConstants();
		if (trainOrderConstants == null)
		{
			return 0;
		}
		kGPremiumItemType trainRepairCurrencyType = getTrainRepairCurrencyType();
		if (trainRepairCurrencyType == kGPremiumItemType.kItemGem)
		{
			return (int)trainOrderConstants.getLongValueForKey("repair_cost_gems");
		}
		if (trainRepairCurrencyType == kGPremiumItemType.kItemCoin)
		{
			return (int)trainOrderConstants.getLongValueForKey("repair_cost_coins");
		}
		return 0;
	}

	public long getTrainRepairSpeedUpCost()
	{
		ELMap trainOrderConstants = SCUtil.getGameConstants().getTrainOrderConstants();
		if (trainOrderConstants == null)
		{
			return 0L;
		}
		return trainOrderConstants.getLongValueForKey("repair_short_cut_cost");
	}

	/// <summary>
	/// The speed-up price scales with the repair time still left and is rounded up. Example: 1800
	/// left of 3600 with a flat cost of 10 gives ceil(0.5 × 10) = 5. It is 0 once the repair is
	/// done.
	/// </summary>
	public long getTrainRepairTimeBasedSpeedUpCost()
	{
		long trainRepairSpeedUpCost = getTrainRepairSpeedUpCost();
		long repairTime = (long)getTrainRepairTime();
		double trainRepairRemainingTime = getTrainRepairRemainingTime();
		if (trainRepairRemainingTime <= 0.0)
		{
			return 0L;
		}
		return (int)System.Math.Ceiling(trainRepairRemainingTime / repairTime * trainRepairSpeedUpCost);
	}

	public kGTrainRepairModeType getTrainRepairStatus()
	{
		return trainObject_.getTrainRepairStatus();
	}

	/// <summary>
	/// Time left is the repair time minus the time since the repair started, never below 0.
	/// Example: repair time 3600, started 1000 earlier, gives 2600.
	/// </summary>
	public long getTrainRepairRemainingTime()
	{
		long serverTime = VGGameLoader.sharedInstance().getServerTime();
		long trainRepairStartTime = trainObject_.getTrainRepairStartTime();
		long repairTime = (long)getTrainRepairTime();
		long elapsedRepairTime = serverTime - trainRepairStartTime;
		if (elapsedRepairTime < repairTime)
		{
			return repairTime - elapsedRepairTime;
		}
		return 0L;
	}

	/// <summary>
	/// The bonus counts how many whole bonus-time factors are left in the station window, and is
	/// never below 0. Example: arrival 1000, window 72000, now 37000 and factor 3600 give 36000 /
	/// 3600 = 10.
	/// </summary>
	public int getTrainTimeBonusPoints()
	{
		if (trainObject_ == null)
		{
			return 0;
		}
		int bonusPoints = (int)((trainObject_.getTrainArrivedAt() + getTrainOnStationInterval() - VGGameLoader.sharedInstance().getServerTime()) / getTrainBonusTimeFactor());
		if (bonusPoints >= 0)
		{
			return bonusPoints;
		}
		return 0;
	}

	/// <summary>
	/// Falls back to 500 when there are no train constants or the key is missing. On the reskin,
	/// the player's level, or the neighbour's level when visiting, decides which threshold applies.
	/// </summary>
	public int getTrainUnlockLevel()
	{
		ELMap trainOrderConstants = SCUtil.getGameConstants().getTrainOrderConstants();
		if (trainOrderConstants == null)
		{
			return 500;
		}
		int unlockLevel = trainOrderConstants.getIntValueForKey("train_unlockLevel", 500);
		if (VGGameConfig.sharedInstance().isGreenAcresReskin())
		{
			int greenAcreUnlockLevel = trainOrderConstants.getIntValueForKey("train_greenAcre_unlockLevel", 500);
			int level = SCGameState.sharedGameState().getUser().getLevel();
			if (SCGameState.sharedGameState().getGameMode() != 0)
			{
				level = SCGameState.sharedGameState().getNeighborUser().getLevel();
			}
			// A farm that already has a train and sits between the two thresholds keeps the lower
			// base threshold. Example: base 10, reskin 15 and level 12 give 10 with a train and 15
			// without one.
			if (level >= unlockLevel && level < greenAcreUnlockLevel && trainObject_ != null)
			{
				return unlockLevel;
			}
			return greenAcreUnlockLevel;
		}
		return unlockLevel;
	}

	/// <summary>
	/// Each getter below reads one value from the train constants. Each has its own fallback for
	/// when the constants are missing, and most of those fallbacks match the key default given to
	/// the map lookup.
	/// </summary>
	public int getTrainBasePoints()
	{
		ELMap trainOrderConstants = SCUtil.getGameConstants().getTrainOrderConstants();
		if (trainOrderConstants == null)
		{
			return 0;
		}
		return trainOrderConstants.getIntValueForKey("train_base_points");
	}

	public int getTrainShortcutCost()
	{
		ELMap trainOrderConstants = SCUtil.getGameConstants().getTrainOrderConstants();
		if (trainOrderConstants == null)
		{
			return 1;
		}
		return trainOrderConstants.getIntValueForKey("train_shortcut_cost", 1);
	}

	public float getXpScaleFactorMin()
	{
		ELMap trainOrderConstants = SCUtil.getGameConstants().getTrainOrderConstants();
		if (trainOrderConstants == null)
		{
			return 0f;
		}
		return trainOrderConstants.getFloatValueForKey("xp_scale_factor_min");
	}

	public float getXpScaleFactorMax()
	{
		ELMap trainOrderConstants = SCUtil.getGameConstants().getTrainOrderConstants();
		if (trainOrderConstants == null)
		{
			return 0f;
		}
		return trainOrderConstants.getFloatValueForKey("xp_scale_factor_max");
	}

	public int getMaxHelpOrdersLimit()
	{
		ELMap trainOrderConstants = SCUtil.getGameConstants().getTrainOrderConstants();
		if (trainOrderConstants == null)
		{
			return 0;
		}
		return trainOrderConstants.getIntValueForKey("max_help_orders_limit");
	}

	public float getTrainOrderRateMin()
	{
		ELMap trainOrderConstants = SCUtil.getGameConstants().getTrainOrderConstants();
		if (trainOrderConstants == null)
		{
			return 0f;
		}
		return trainOrderConstants.getFloatValueForKey("train_order_min_rate");
	}

	public float getTrainOrderRateMax()
	{
		ELMap trainOrderConstants = SCUtil.getGameConstants().getTrainOrderConstants();
		if (trainOrderConstants == null)
		{
			return 0f;
		}
		return trainOrderConstants.getFloatValueForKey("train_order_max_rate");
	}

	/// <summary>
	/// Used as the divisor in getTrainTimeBonusPoints, so a configured value of 0 would make that
	/// division throw.
	/// </summary>
	public int getTrainBonusTimeFactor()
	{
		ELMap trainOrderConstants = SCUtil.getGameConstants().getTrainOrderConstants();
		if (trainOrderConstants == null)
		{
			return 3600;
		}
		return trainOrderConstants.getIntValueForKey("train_bonus_time_factor", 3600);
	}

	public int getNoOfFrieghtTrainCars()
	{
		ELMap trainOrderConstants = SCUtil.getGameConstants().getTrainOrderConstants();
		if (trainOrderConstants == null)
		{
			return 3;
		}
		return trainOrderConstants.getIntValueForKey("no_of_frieght_cars", 3);
	}

	/// <summary>
	/// Used as the base time for the group rotation in generateNewTrainOrders.
	/// </summary>
	public long getTrainOrderStartTime()
	{
		ELMap trainOrderConstants = SCUtil.getGameConstants().getTrainOrderConstants();
		if (trainOrderConstants == null)
		{
			return 1388534400L;
		}
		return trainOrderConstants.getLongValueForKey("train_order_start_time", 1388534400L);
	}

	/// <summary>
	/// Used as the arrival delay for a normal new round, and as the denominator in the arrive-now
	/// cost.
	/// </summary>
	public long getTrainArrivalInterval()
	{
		ELMap trainOrderConstants = SCUtil.getGameConstants().getTrainOrderConstants();
		if (trainOrderConstants == null)
		{
			return 14400L;
		}
		return trainOrderConstants.getLongValueForKey("train_arrival_interval", 14400L);
	}

	/// <summary>
	/// The station window is how long after arrival the train stays before its round is settled,
	/// and the basis of the time bonus.
	/// </summary>
	public long getTrainOnStationInterval()
	{
		ELMap trainOrderConstants = SCUtil.getGameConstants().getTrainOrderConstants();
		if (trainOrderConstants == null)
		{
			return 72000L;
		}
		return trainOrderConstants.getLongValueForKey("train_on_station_interval", 72000L);
	}

	public float getTrainPointsFactorForHelp()
	{
		ELMap trainOrderConstants = SCUtil.getGameConstants().getTrainOrderConstants();
		if (trainOrderConstants == null)
		{
			return 0f;
		}
		return trainOrderConstants.getFloatValueForKey("train_points_factor_for_help");
	}

	public int getLeaderboardDisplayUserLimit()
	{
		ELMap trainOrderConstants = SCUtil.getGameConstants().getTrainOrderConstants();
		if (trainOrderConstants == null)
		{
			return 10;
		}
		return trainOrderConstants.getIntValueForKey("leadeboard_display_user_limit", 10);
	}

	/// <summary>
	/// The cap on items per order in generateNewTrainOrders. A configured value below 1 turns the
	/// cap off.
	/// </summary>
	public int getItemMaxQuantityLimit()
	{
		ELMap trainOrderConstants = SCUtil.getGameConstants().getTrainOrderConstants();
		if (trainOrderConstants == null)
		{
			return 15;
		}
		return trainOrderConstants.getIntValueForKey("item_max_quantity", 15);
	}

	public ELMap getTrainTicketProbMap()
	{
		ELMap trainOrderConstants = SCUtil.getGameConstants().getTrainOrderConstants();
		if (trainOrderConstants == null)
		{
			return null;
		}
		return (ELMap)trainOrderConstants.getValueForKey("ticket_prob_map");
	}

	/// <summary>
	/// Returns 0 when the constants are missing, but 15 when only the key is missing.
	/// </summary>
	public int getTrainOrderRewardTicketCount()
	{
		ELMap trainOrderConstants = SCUtil.getGameConstants().getTrainOrderConstants();
		if (trainOrderConstants == null)
		{
			return 0;
		}
		return trainOrderConstants.getIntValueForKey("tickets_reward_count", 15);
	}

	/// <summary>
	/// Sums the configured ticket weights into a denominator and asks SCCustomProbabilyManager to
	/// adjust the weights by how often each ticket has been used. It picks from the adjusted map,
	/// or from the raw map when no adjusted map is returned. Empty keys are left out of the sum.
	/// </summary>
	public string getRandomTrainTicket()
	{
		ELMap trainTicketProbMap = getTrainTicketProbMap();
		if (trainTicketProbMap == null)
		{
			return string.Empty;
		}
		ELArray allKeysN = trainTicketProbMap.getAllKeysN();
		if (allKeysN == null)
		{
			return string.Empty;
		}
		double denominator = 0.0;
		int keyCount = allKeysN.count();
		for (int i = 0; i < keyCount; i++)
		{
			string ticketKey = allKeysN.getStringValueAtIndex(i, string.Empty);
			if (ticketKey != string.Empty)
			{
				double weight = trainTicketProbMap.getDoubleValueForKey(ticketKey);
				denominator += weight;
			}
		}
		ELMap updatedProbMap = new SCCustomProbabilyManager().getUpdatedProbMapAccordingToUsedCountR(trainTicketProbMap, kProbablityFeature.kProbablityFeatureTrainTickets, denominator);
		if (updatedProbMap == null)
		{
			return SCUtil.getByProbability(trainTicketProbMap);
		}
		return SCUtil.getByProbability(updatedProbMap);
	}

	/// <summary>
	/// Turns the level's exclusion list into a map keyed by item key, so the lookups in
	/// getUnlockedItemsByGroupR are by key. Empty keys are skipped, and a null list gives null.
	/// </summary>
	public ELMap getExcludedItemsMapR(SCTrainOrderJsonManager manager, int level)
	{
		ELArray excludedItemsForLevel = manager.getExcludedItemsForLevel(level);
		if (excludedItemsForLevel == null)
		{
			return null;
		}
		ELMap excludedItems = new ELMap();
		int itemCount = excludedItemsForLevel.count();
		for (int i = 0; i < itemCount; i++)
		{
			string itemKey = excludedItemsForLevel.getStringValueAtIndex(i, string.Empty);
			if (itemKey != string.Empty)
			{
				excludedItems.setKeyValue(itemKey, new ELString(itemKey));
			}
		}
		return excludedItems;
	}

	/// <summary>
	/// Handles the reply for a request made through the other request path exactly like a handler
	/// reply.
	/// </summary>
	public bool loadArrayFromServerThroughVgRequest(ELArray mapsArray)
	{
		return loadArrayFromServer(mapsArray);
	}

	public void releaseTrainHandler()
	{
	}

	public void setNextOrdersPopUpOpened(bool opened)
	{
		isNextOrderPopUpOpened_ = opened;
	}

	public void setOrdersPopUpOpened(bool opened)
	{
		isOrdersPopUpOpened_ = opened;
	}

	public bool isOrdersPopUpOpened()
	{
		return isOrdersPopUpOpened_;
	}

	/// <summary>
	/// Returns the time left until arrival, or −1 once the train has arrived. Example: arrival 5000
	/// and now 4200 give 800; now 5200 gives −1. It returns 0 when there is no train.
	/// </summary>
	public long getTrainArrivalTime()
	{
		if (trainObject_ == null)
		{
			return 0L;
		}
		long serverTime = VGGameLoader.sharedInstance().getServerTime();
		long timeToArrival = trainObject_.getTrainArrivedAt() - serverTime;
		if (timeToArrival < 0)
		{
			timeToArrival = -1L;
		}
		return timeToArrival;
	}

	public bool isNextOrdersPopUpOpened()
	{
		return isNextOrderPopUpOpened_;
	}
}

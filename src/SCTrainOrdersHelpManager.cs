/*
 * Tracks help requests on train orders as help models stored in the base help manager, and turns
 * player actions into pending requests. Models come either from local train orders that are in the
 * help-requested state or from server entries. Asking, cancelling all helps and removing or
 * gifting each store a tag and data in fields, set deltaPreperationInProgress_ and stop the game
 * state's post mechanism, then call checkAndCreateHandler. That call runs
 * prepareDeltaAndGenrateHandler unless the post status is CantPost. The prepare step acts on
 * currentTag_ and clears the flag, so the fields must be set before the check runs.
 */
using UnityEngine;

/// <summary>
/// Models are matched to train orders by comparing the help model's client ID with the order ID.
/// </summary>
public class SCTrainOrdersHelpManager : SKAskHelpManager
{
	private helpRequestTag currentTag_;

	/// <summary>
	/// While true, cancelAllHelpsOnOrders and removeHelpRequiredTrainOrder refuse to start. It
	/// stays true when the post status is CantPost, until prepareDeltaAndGenrateHandler runs.
	/// </summary>
	private bool deltaPreperationInProgress_;

	/// <summary>
	/// Help model that the pending request acts on; the Delete and SendGift paths remove it from
	/// the manager.
	/// </summary>
	private SCTrainOrderHelpModel currentOrderModel_;

	/// <summary>
	/// Payload for the cancel-all request; its presence decides whether prepare releases every help
	/// item.
	/// </summary>
	private ELMap cancelAllRequestDataToPost_;

	private string currOrderId_;

	/// <summary>
	/// Action data for remove or gift requests, with is_help false and the gems used.
	/// </summary>
	private ELMap operDataToFillOrder_;

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Walks every meta ID's list of train orders and adds a fresh help-required model for each
	/// order in the help-requested state. It does not check for an existing model, and lookups
	/// return the first match.
	/// </summary>
	public void populateModelsFromTrainOrders(ELMap trainOdersMap)
	{
		if (trainOdersMap == null)
		{
			return;
		}
		ELArray allKeysN = trainOdersMap.getAllKeysN();
		if (allKeysN == null)
		{
			return;
		}
		for (int i = 0; i < allKeysN.count(); i++)
		{
			// Empty keys are skipped, as are keys whose value is not an array.
			string metaId = allKeysN.getStringValueAtIndex(i, "");
			if (metaId != "")
			{
				ELArray orders = (ELArray)trainOdersMap.getValueForKey(metaId);
				if (orders == null)
				{
					continue;
				}
				for (int j = 0; j < orders.count(); j++)
				{
					SCTrainOrderModel orderModel = (SCTrainOrderModel)orders.getValueAtIndex(j);
					if (orderModel != null && orderModel.getOrderState() == sc_kTrainOrderState.sc_kTrainOrderStateHelpRequested)
					{
						SCTrainOrderHelpModel helpModel = new SCTrainOrderHelpModel();
						helpModel.setClientID(orderModel.getOrderId());
						helpModel.setHelperID("");
						helpModel.setHelperName("");
						helpModel.setHelpStatus(sc_kHelpType.sc_kHelpTypeHelpRequired);
						addObject(helpModel);
					}
				}
			}
		}
	}

	/// <summary>
	/// Adds only the entries whose populate call succeeds and skips the rest; the result is true in
	/// every case.
	/// </summary>
	public bool loadFromServer(ELArray helpArray)
	{
		for (int i = 0; i < helpArray.count(); i++)
		{
			ELMap response = (ELMap)helpArray.getValueAtIndex(i);
			SCTrainOrderHelpModel helpModel = new SCTrainOrderHelpModel();
			if (helpModel.populate(response))
			{
				addObject(helpModel);
			}
		}
		return true;
	}

	/// <summary>
	/// Linear scan that returns the first model whose client ID equals orderId, or null.
	/// </summary>
	public SCTrainOrderHelpModel getTrainHelpModelByOrderId(string orderId)
	{
		ELArray helpItems = getHelpItems();
		if (helpItems == null)
		{
			return null;
		}
		for (int i = 0; i < helpItems.count(); i++)
		{
			SCTrainOrderHelpModel helpModel = (SCTrainOrderHelpModel)helpItems.getValueAtIndex(i);
			if (helpModel.getClientID() == orderId)
			{
				return helpModel;
			}
		}
		return null;
	}

	public SCTrainOrderModel getTrainOrderModelByOrderId(string orderId)
	{
		SCGameState gameState = SCGameState.sharedGameState(true);
		SCTrainOrderManager trainOrdersManager = gameState.getTrainOrdersManager();
		return trainOrdersManager.getTrainOrderForId(orderId);
	}

	/// <summary>
	/// Marks the order as needing help, creating a model if none exists. Unlike cancel and remove,
	/// it does not check deltaPreperationInProgress_ before starting.
	/// </summary>
	public bool askForHelpForOrderModel(SCTrainOrderModel orderModel)
	{
		if (orderModel == null)
		{
			return false;
		}
		currOrderId_ = orderModel.getOrderId();
		deltaPreperationInProgress_ = true;
		SCGameState gameState = SCGameState.sharedGameState(true);
		gameState.stopPostMechanism();
		SCTrainOrderHelpModel trainHelpModelByOrderModel = getTrainHelpModelByOrderModel(orderModel);
		if (trainHelpModelByOrderModel == null)
		{
			SCTrainOrderHelpModel newHelpModel = new SCTrainOrderHelpModel();
			newHelpModel.setClientID(orderModel.getOrderId());
			addObject(newHelpModel);
			// Looks the model up again after adding it, so the instance used below is the one the
			// manager holds.
			trainHelpModelByOrderModel = getTrainHelpModelByOrderModel(orderModel);
		}
		trainHelpModelByOrderModel.setHelpStatus(sc_kHelpType.sc_kHelpTypeHelpRequired);
		currentOrderModel_ = trainHelpModelByOrderModel;
		currentTag_ = helpRequestTag.helpRequestTagAsk;
		checkAndCreateHandler();
		return true;
	}

	/// <summary>
	/// Records a neighbour's help on an existing model and stores action_data in the model's
	/// help-neighbour map. It returns early when the game mode's numeric value is 0 or no model
	/// exists, and it does not touch the in-progress flag.
	/// </summary>
	public void helpNeighborOrder(SCTrainOrderModel orderModel, int gemUsed, int level, long exps)
	{
		if (orderModel == null || (int)SCGameState.sharedGameState(true).getGameMode() == 0)
		{
			return;
		}
		SCTrainOrderHelpModel trainHelpModelByOrderModel = getTrainHelpModelByOrderModel(orderModel);
		if (trainHelpModelByOrderModel == null)
		{
			return;
		}
		currOrderId_ = orderModel.getOrderId();
		trainHelpModelByOrderModel.setHelpStatus(sc_kHelpType.sc_kHelpTypeHelped);
		trainHelpModelByOrderModel.setHelperFbId(orderModel.gethelperFbUid());
		trainHelpModelByOrderModel.setHelperID(orderModel.getHelpingUserId());
		trainHelpModelByOrderModel.setHelperName(orderModel.getHelpingUserName());
		trainHelpModelByOrderModel.setSessionNum(orderModel.getTrainSessionNum());
		currentOrderModel_ = trainHelpModelByOrderModel;
		ELMap actionData = new ELMap();
		// Example: gemUsed 2, level 15 and exps 3400 give is_help true, user_xps 3400, user_level
		// 15 and gem_used 2.
		actionData.setKeyValue("is_help", new ELBool(true));
		actionData.setKeyValue("user_xps", new ELLong(exps));
		actionData.setKeyValue("user_level", new ELInt(level));
		actionData.setKeyValue("gem_used", new ELInt(gemUsed));
		trainHelpModelByOrderModel.getHelpNeighbourDataR().setKeyValue("action_data", actionData);
		new SCTrainOrdersHelpHandler(helpRequestTag.helpRequestTagHelp);
		Vector2 windowSize = SCGameLoader.sharedSCGameLoader().getWindowSize();
		Vector2 screenSizeForCentering = new Vector2((windowSize.x / 2f > 480f) ? (windowSize.y / 2f) : 480f, (windowSize.y / 2f > 320f) ? (windowSize.y / 2f) : 320f);
		SCGameState gameState = SCGameState.sharedGameState(true);
		SCUser neighborUser = gameState.getNeighborUser();
		if (neighborUser != null && gameState.getGameMode() == sc_kGameMode.sc_kGameModeVisitingNeighbor)
		{
			neighborUser.getUserId();
		}
	}

	/// <summary>
	/// Despite the parameter name, each element is read as an order ID string. Only IDs that
	/// already have a help model are sent, so ["a", "", "b"] with a model for "a" alone posts
	/// train_order_cid ["a"]. If no ID qualifies, it returns false and leaves the state unchanged.
	/// </summary>
	public bool cancelAllHelpsOnOrders(ELArray orderModels, int session)
	{
		if (orderModels == null)
		{
			return false;
		}
		if (deltaPreperationInProgress_)
		{
			return false;
		}
		ELArray orderIds = new ELArray();
		for (int i = 0; i < orderModels.count(); i++)
		{
			string orderId = orderModels.getStringValueAtIndex(i, "");
			if (!(orderId == "") && getTrainHelpModelByOrderId(orderId) != null)
			{
				ELString orderIdValue = new ELString(orderId);
				orderIds.addValue(orderIdValue);
			}
		}
		if (orderIds == null)
		{
			return false;
		}
		if (orderIds.count() < 1)
		{
			return false;
		}
		orderIds.count();
		deltaPreperationInProgress_ = true;
		SCGameState gameState = SCGameState.sharedGameState(true);
		gameState.stopPostMechanism();
		cancelAllRequestDataToPost_ = new ELMap();
		ELInt sessionValue = new ELInt(session);
		cancelAllRequestDataToPost_.setKeyValue("session_num", sessionValue);
		cancelAllRequestDataToPost_.setKeyValue("train_order_cid", orderIds);
		// is_help_expired is 0 when the game mode's numeric value is 0 and 1 otherwise.
		ELInt helpExpiredValue = new ELInt((int)SCGameState.sharedGameState(true).getGameMode() == 0 ? 0 : 1);
		cancelAllRequestDataToPost_.setKeyValue("is_help_expired", helpExpiredValue);
		currentTag_ = helpRequestTag.helpRequestTagCancelAllHelps;
		checkAndCreateHandler();
		SCGameState visitState = SCGameState.sharedGameState(true);
		SCUser neighborUser = visitState.getNeighborUser();
		if (neighborUser != null && visitState.getGameMode() == sc_kGameMode.sc_kGameModeVisitingNeighbor)
		{
			neighborUser.getUserId();
		}
		return true;
	}

	/// <summary>
	/// Closes a help-required order by sending a gift or by deleting it, chosen by sendGift. It is
	/// refused while visiting a neighbour, while another request is being prepared, or when the
	/// order has no help model.
	/// </summary>
	public bool removeHelpRequiredTrainOrder(SCTrainOrderModel orderModel, bool sendGift, int gemUsed)
	{
		if (orderModel == null || SCGameState.sharedGameState(true).getGameMode() == sc_kGameMode.sc_kGameModeVisitingNeighbor)
		{
			return false;
		}
		if (deltaPreperationInProgress_)
		{
			return false;
		}
		SCTrainOrderHelpModel trainHelpModelByOrderModel = getTrainHelpModelByOrderModel(orderModel);
		if (trainHelpModelByOrderModel == null)
		{
			return false;
		}
		currOrderId_ = orderModel.getOrderId();
		trainHelpModelByOrderModel.setSessionNum(orderModel.getTrainSessionNum());
		trainHelpModelByOrderModel.setHelperFbId(orderModel.gethelperFbUid());
		trainHelpModelByOrderModel.setHelperID(orderModel.getHelpingUserId());
		trainHelpModelByOrderModel.setHelperName(orderModel.getHelpingUserName());
		deltaPreperationInProgress_ = true;
		SCGameState gameState = SCGameState.sharedGameState(true);
		gameState.stopPostMechanism();
		// The status becomes GiftSent in both cases; only currentTag_ tells the gift and delete
		// paths apart.
		trainHelpModelByOrderModel.setHelpStatus(sc_kHelpType.sc_kHelpTypeGiftSent);
		currentOrderModel_ = trainHelpModelByOrderModel;
		operDataToFillOrder_ = new ELMap();
		operDataToFillOrder_.setKeyValue("is_help", new ELBool(false));
		operDataToFillOrder_.setKeyValue("gem_used", new ELInt(gemUsed));
		if (sendGift)
		{
			currentTag_ = helpRequestTag.helpRequestTagSendGift;
		}
		else
		{
			currentTag_ = helpRequestTag.helpRequestTagDelete;
		}
		checkAndCreateHandler();
		return true;
	}

	/// <summary>
	/// Same match as getTrainHelpModelByOrderId, but keyed by the order model and returning null
	/// early for an empty list.
	/// </summary>
	private SCTrainOrderHelpModel getTrainHelpModelByOrderModel(SCTrainOrderModel orderModel)
	{
		ELArray helpItems = getHelpItems();
		if (helpItems == null || helpItems.count() == 0)
		{
			return null;
		}
		for (int i = 0; i < helpItems.count(); i++)
		{
			SCTrainOrderHelpModel helpModel = (SCTrainOrderHelpModel)helpItems.getValueAtIndex(i);
			if (helpModel.getClientID() == orderModel.getOrderId())
			{
				return helpModel;
			}
		}
		return null;
	}

	/// <summary>
	/// Carries out the pending request according to currentTag_, then clears the in-progress flag
	/// so that new cancel or remove requests are accepted.
	/// </summary>
	private void prepareDeltaAndGenrateHandler()
	{
		new SCTrainOrdersHelpHandler(currentTag_);
		switch (currentTag_)
		{
		case helpRequestTag.helpRequestTagCancelAllHelps:
			if (cancelAllRequestDataToPost_ != null)
			{
				// Cancel-all drops every stored help item, not only the ones whose IDs were
				// collected.
				releaseHelpItems();
			}
			break;
		case helpRequestTag.helpRequestTagSendGift:
		case helpRequestTag.helpRequestTagDelete:
		{
			// Builds a single-order payload from the current model's client ID and session, with
			// is_help_expired fixed at 0 and the stored action data attached when present.
			ELMap deleteData = new ELMap();
			ELArray orderIds = new ELArray();
			ELString orderIdValue = new ELString(currentOrderModel_.getClientID());
			orderIds.addValue(orderIdValue);
			ELInt sessionValue = new ELInt(currentOrderModel_.getSessionNum());
			deleteData.setKeyValue("session_num", sessionValue);
			deleteData.setKeyValue("train_order_cid", orderIds);
			ELInt helpExpiredValue = new ELInt(0);
			deleteData.setKeyValue("is_help_expired", helpExpiredValue);
			if (operDataToFillOrder_ != null)
			{
				deleteData.setKeyValue("action_data", operDataToFillOrder_);
			}
			// The model leaves the manager here, so later lookups for this order return null.
			removeObject(currentOrderModel_);
			break;
		}
		case helpRequestTag.helpRequestTagAsk:
			break;
		case helpRequestTag.helpRequestTagHelp:
			break;
		}
		deltaPreperationInProgress_ = false;
	}

	/// <summary>
	/// Runs the same post-status check as checkAndCreateHandler, so a request held back by CantPost
	/// can be carried out on a later call; dt is not read.
	/// </summary>
	private void waitAndWatchGamePostStatus(float dt)
	{
		sc_kPostDataStatus postDataStatus = SCGameState.sharedGameState(true).getPostDataStatus();
		SC.Log("postSatatus : " + postDataStatus);
		if (postDataStatus == sc_kPostDataStatus.sc_kPostDataStatusCantPost)
		{
		}
		else
		{
			prepareDeltaAndGenrateHandler();
		}
	}

	private void checkAndCreateHandler()
	{
		sc_kPostDataStatus postDataStatus = SCGameState.sharedGameState(true).getPostDataStatus();
		SC.Log("postSatatus :" + postDataStatus);
		if (postDataStatus == sc_kPostDataStatus.sc_kPostDataStatusCantPost)
		{
			return;
		}
		prepareDeltaAndGenrateHandler();
	}

	/// <summary>
	/// Any of the three statuses checked below sets the inherited message_ to the localized
	/// already-filled text; other statuses leave message_ unchanged.
	/// </summary>
	private void askHelpSuccessCallback(ELMap response, sc_kHelpRequestErrorCode status, int tag)
	{
		SC.Log("CallBack : " + status);
		if (status == sc_kHelpRequestErrorCode.sc_kHelpRequestErrorCodeObjectNotFound)
		{
			message_ = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TRAIN_ORDER_ALREADY_FILLED);
		}
		if (status == sc_kHelpRequestErrorCode.sc_kHelpRequestAlreadyProcessed || status == sc_kHelpRequestErrorCode.sc_kHelpRequestTrainAlreadyProcessed)
		{
			message_ = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TRAIN_ORDER_ALREADY_FILLED);
		}
	}
}

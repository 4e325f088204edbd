/*
 * Holds the game's shared keys and tuning values as public static fields of one static class, so
 * every caller reads and writes the same copy for as long as the scripting domain stays loaded.
 * Apart from the two platform checks there is no logic here. The field initialisers run once, in
 * textual order, when Constants is first touched. A few fields copy their value at that moment
 * from GConstants, VGConstants or enum members. The string keys must keep their exact text,
 * because saved data, config maps and localisation tables are looked up by that text. Since no
 * field is readonly, any caller may change a value, and every later reader sees the change.
 */
using UnityEngine;

/// <summary>
/// Static keys and values shared across the game: PlayerPrefs keys, localisation keys, keys of the
/// config and save maps, ids, counts, times and prices. Fields are public static and not readonly,
/// because some are set at run time (remote values, screen flags).
/// </summary>
public static class Constants
{
	/// <summary>
	/// Platform checks on the running player.
	/// </summary>
	public static bool IsAndroidDevice()
	{
		// Application.platform reports the player the code is running in, not the build target.
		// Inside the Unity Editor it gives an editor value, so this returns false there even when
		// the project targets Android. The iOS check below behaves the same way.
		return Application.platform == RuntimePlatform.Android;
	}

	public static bool IsIOSDevice()
	{
		// IPhonePlayer is Unity's single value for every iOS player, iPad included, so this check
		// cannot tell the devices apart.
		return Application.platform == RuntimePlatform.IPhonePlayer;
	}

	/// <summary>
	/// Flags set while the game runs.
	/// </summary>
	public static bool CoinRewardClicked = false;
	/// <summary>
	/// These flags, like CoinRewardClicked above, start false only when the scripting domain loads,
	/// and nothing in this class resets them. A flag left true by one screen is therefore still
	/// true after a scene change, until some code clears it.
	/// </summary>
	public static bool GemRewardClicked = false;
	public static bool RewardAdCollected = false;
	public static bool IsDockReady = false;
	public static bool LEVEL_UP_SHOWING = false;
	public static bool MatchThreeShowing = false;

	/// <summary>
	/// Rewarded-video amounts. SCMainController.Awake overwrites them with the remote values
	/// "Rewarded_Gems" and "Rewarded_Coins".
	/// </summary>
	public static int REWARDED_VIDEO_GEMS = 2;
	/// <summary>
	/// Both amounts are plain ints read at the moment of use. A caller that copies one into its own
	/// variable before the remote overwrite keeps the earlier number; reading the field each time
	/// picks up the overwritten value.
	/// </summary>
	public static int REWARDED_VIDEO_COINS = 50;

	/// <summary>
	/// Names also declared in GConstants and VGConstants; they hand on the one value.
	/// </summary>
	public static string KG_KEY_IS_SPECIAL_ORDER = GConstants.KG_KEY_IS_SPECIAL_ORDER;
	/// <summary>
	/// Each of these is read once, when Constants is first initialised. A later assignment to the
	/// GConstants or VGConstants member, or to the field here, does not reach the other side, so
	/// the two names can hold different values at run time.
	/// </summary>
	public static string KG_KEY_Free_SPECIAL_ORDER_CONSUMED = GConstants.KG_KEY_Free_SPECIAL_ORDER_CONSUMED;
	public static string KG_KEY_SECOND_LAST_ITEM = GConstants.KG_KEY_SECOND_LAST_ITEM;
	public static string KG_KEY_LAST_ITEM = GConstants.KG_KEY_LAST_ITEM;
	public static string KG_S_CRITICAL = GConstants.KG_S_CRITICAL;
	/// <summary>
	/// The loader status codes are ints, so a status only matches when it carries the same int that
	/// VGConstants defines. Because they are static fields and not constants, they cannot be used
	/// as case labels in a switch; comparisons must use if or equality tests.
	/// </summary>
	public static int VG_LOADER_STATUS_CODE_OPTIONAL_UPDATE = VGConstants.VG_LOADER_STATUS_CODE_OPTIONAL_UPDATE;
	public static int VG_LOADER_STATUS_CODE_FORCE_UPDATE = VGConstants.VG_LOADER_STATUS_CODE_FORCE_UPDATE;
	public static int VG_LOADER_STATUS_CODE_META_DATA_ERROR = VGConstants.VG_LOADER_STATUS_CODE_META_DATA_ERROR;
	public static int VG_LOADER_STATUS_CODE_USER_STATE_ERROR = VGConstants.VG_LOADER_STATUS_CODE_USER_STATE_ERROR;
	public static int VG_LOADER_STATUS_CODE_GAME_CLOSE = VGConstants.VG_LOADER_STATUS_CODE_GAME_CLOSE;
	public static int VG_LOADER_STATUS_CODE_CONFIG_FAILED = VGConstants.VG_LOADER_STATUS_CODE_CONFIG_FAILED;
	public static int VG_LOADER_STATUS_CODE_GAMESTATE_MISMATCH = VGConstants.VG_LOADER_STATUS_CODE_GAMESTATE_MISMATCH;
	public static int VG_LOADER_STATUS_CODE_QUOTA_EXCEED = VGConstants.VG_LOADER_STATUS_CODE_QUOTA_EXCEED;

	/// <summary>
	/// Train repair states as the int the station compares; they hand on kGTrainRepairModeType.
	/// </summary>
	public static int kgTrainLocked = (int)kGTrainRepairModeType.kgTrainLocked;
	/// <summary>
	/// Each cast yields the enum member's underlying int. Renumbering kGTrainRepairModeType
	/// therefore changes these ints, and an int kept from before the change can then match a
	/// different state. kgTrainLocked above is initialised the same way.
	/// </summary>
	public static int kgTrainInitial = (int)kGTrainRepairModeType.kgTrainInitial;
	public static int kgTrainReadyToRepair = (int)kGTrainRepairModeType.kgTrainReadyToRepair;
	public static int kgTrainRepairing = (int)kGTrainRepairModeType.kgTrainRepairing;
	public static int kgTrainRepaired = (int)kGTrainRepairModeType.kgTrainRepaired;
	public static int kgTrainCalled = (int)kGTrainRepairModeType.kgTrainCalled;

	/// <summary>
	/// PlayerPrefs and ELUserDefaults keys; the text equals the name. ADS_SHOWN_LOG and
	/// ADS_CLICKED_LOG are appended to an ad id.
	/// </summary>
	public static string ADS_SHOWN_LOG = "ADS_SHOWN_LOG";
	/// <summary>
	/// The shown and clicked keys must stay different texts. With the same ad id in front, the two
	/// records then land under different keys instead of overwriting each other.
	/// </summary>
	public static string ADS_CLICKED_LOG = "ADS_CLICKED_LOG";
	/// <summary>
	/// Saved values are found by the exact key text. Changing any of these strings leaves earlier
	/// saved values under the old key, where the game no longer reads them. Renaming only the field
	/// keeps the text and is harmless.
	/// </summary>
	public static string ASSETS_BUNDLE_DOWNLOADED = "ASSETS_BUNDLE_DOWNLOADED";
	public static string CHRISTMAS_OFFER_COUNT = "CHRISTMAS_OFFER_COUNT";
	public static string CURRENT_CLICKED_INAPP_ITEM = "CURRENT_CLICKED_INAPP_ITEM";
	public static string FIRST_TIME_LANGUAGE_POPUP = "FIRST_TIME_LANGUAGE_POPUP";
	public static string IS_FIRST_TIME = "IS_FIRST_TIME";
	public static string REMOTE_TIME_SPAN = "REMOTE_TIME_SPAN";
	public static string USER_SESSIONS = "USER_SESSIONS";
	public static string VIDEO_GEMS_REWARDED = "VIDEO_GEMS_REWARDED";
	public static string VIDEO_COINS_REWARDED = "VIDEO_COINS_REWARDED";
	public static string KEY_OFFER_WALL_GEM_COUNT = "KEY_OFFER_WALL_GEM_COUNT";
	public static string MULTIPLIER_KEY_STATUS = "MULTIPLIER_KEY_STATUS";
	public static string STARTER_PACK_KEY_STATUS = "STARTER_PACK_KEY_STATUS";
	public static string OFFER_PACK_KEY_STATUS = "OFFER_PACK_KEY_STATUS";
	public static string KEY_MEGA_SALE_STATUS = "KEY_MEGA_SALE_STATUS";
	public static string KEY_WINTER_SALE_STATUS = "KEY_WINTER_SALE_STATUS";

	/// <summary>
	/// Keys of the CustomConfig block, of the pack maps it holds and of the pack models kept in the
	/// save. Each pack is its own map, so the short keys repeat across packs.
	/// </summary>
	public static string DAILY_LOGIN_PKG = "daily_login_pkg";
	public static string KEY_MEGA_SALE_PACK = "mega_sale_pack";
	/// <summary>
	/// Several fields below share one text: STARTER_PACK_GEMS, OFFER_PACK_GEMS and KEY_GEMS are all
	/// "gems", and KEY_BUNDLE_ID and BUNDLE_ID are both "bundle_id". They are still separate
	/// fields, so editing one changes lookups only where that field is used, and the config map
	/// must then carry the new text.
	/// </summary>
	public static string STARTER_PACK_GEMS = "gems";
	public static string STARTER_PACK_COINS = "coins";
	public static string STARTER_PACK_IS_ENABLE = "is_enable";
	public static string STARTER_PACK_DECO_KEY = "deco_key";
	public static string STARTER_PACK_PRICE = "price";
	public static string STARTER_PACK_BUNDLE_ID = "bundle_id";
	public static string STARTER_PACK_DISCOUNT_RATE = "discount_rate";
	public static string STARTER_PACK_DISCOUNTED_PRICE = "discounted_price";
	/// <summary>
	/// The starter and offer packs use "start_at" and "expire_after". The multiplier and other
	/// offers use "offer_starts" together with "offer_ends" or "offer_duration". A key from one
	/// family does not find a value written under the other.
	/// </summary>
	public static string STARTER_PACK_START_AT = "start_at";
	public static string STARTER_PACK_EXPIRE_AFTER = "expire_after";
	public static string STARTER_PACK_KEY_LEVEL_REQUIRED = "level_required";
	public static string OFFER_PACK_GEMS = "gems";
	public static string OFFER_PACK_COINS = "coins";
	/// <summary>
	/// The offer pack's item keys put the number in the middle, as in "item_1_key". ITEM_KEY1 to
	/// ITEM_KEY11 below put it at the end, as in "item_key1". The two sets therefore address
	/// different map entries and cannot be swapped.
	/// </summary>
	public static string OFFER_PACK_ITEM_1_KEY = "item_1_key";
	public static string OFFER_PACK_ITEM_2_KEY = "item_2_key";
	public static string OFFER_PACK_ITEM_3_KEY = "item_3_key";
	public static string OFFER_PACK_ITEM_4_KEY = "item_4_key";
	public static string OFFER_PACK_ITEM_5_KEY = "item_5_key";
	public static string OFFER_PACK_PRICE = "price";
	public static string OFFER_PACK_BUNDLE_ID = "bundle_id";
	public static string OFFER_PACK_START_AT = "start_at";
	public static string OFFER_PACK_EXPIRE_AFTER = "expire_after";
	public static string OFFER_PACK_KEY_LEVEL_REQUIRED = "level_required";
	public static string MULTIPLIER_FACTOR = "multiplier_factor";
	public static string MULTIPLIER_OFFER_STARTS = "offer_starts";
	public static string MULTIPLIER_OFFER_ENDS = "offer_ends";
	public static string KEY_GEMS = "gems";
	public static string KEY_COINS = "coins";
	public static string KEY_PRICE = "price";
	public static string KEY_PRICE_ORIGINAL = "price_original";
	public static string KEY_BUNDLE_ID = "bundle_id";
	public static string BUNDLE_ID = "bundle_id";
	public static string KEY_OFFER_TYPE = "offer_type";
	public static string KEY_OFFER_STARTS = "offer_starts";
	public static string OFFER_DURATION = "offer_duration";
	/// <summary>
	/// "is_enabled" here and "is_enable" for the starter pack are different keys, so a flag written
	/// under one is not found under the other.
	/// </summary>
	public static string KEY_IS_ENABLED = "is_enabled";
	public static string KEY_ITEM_KEYS = "item_keys";
	public static string KEY_ITEM_COUNT = "item_count";
	/// <summary>
	/// There are eleven numbered keys, "item_key1" to "item_key11". A map with a twelfth item has
	/// no field here to read it by.
	/// </summary>
	public static string ITEM_KEY1 = "item_key1";
	public static string ITEM_KEY2 = "item_key2";
	public static string ITEM_KEY3 = "item_key3";
	public static string ITEM_KEY4 = "item_key4";
	public static string ITEM_KEY5 = "item_key5";
	public static string ITEM_KEY6 = "item_key6";
	public static string ITEM_KEY7 = "item_key7";
	public static string ITEM_KEY8 = "item_key8";
	public static string ITEM_KEY9 = "item_key9";
	public static string ITEM_KEY10 = "item_key10";
	public static string ITEM_KEY11 = "item_key11";

	/// <summary>
	/// Text maps of offers and news: the map sits under the key, and each text under the key
	/// plus "_" and the language code, e.g. "description_en". "title" is also read literally.
	/// </summary>
	public static string KEY_TEXT_DESCRIPTION = "description";
	public static string KEY_TEXT_TITLE = "title";

	/// <summary>
	/// Keys of other maps: user info, peddler constants, purchase transactions.
	/// </summary>
	public static string kG_KEY_SHOW_DOUBLE_SPIN = "show_double_spin";
	public static string STRING_KEY_PEDDLER_STAY_TIME = "peddler_stay_time";
	public static string STRING_KEY_SPECIAL_ORDER_COST = "special_order_cost";
	public static string KEY_TRANSACTION_DATA_ID = "transaction_data_id";
	public static string KEY_TRANSACTION_DATA_STATE = "transaction_data_state";

	/// <summary>
	/// Analytics parameter names and event sub-categories.
	/// </summary>
	public static string ANALYTICS_LOG_LEVEL = "level";
	/// <summary>
	/// The text, not the field name, is what goes out as the parameter name, so changing it makes
	/// the value appear under a new name.
	/// </summary>
	public static string ANALYTICS_LOG_ACT_DATE = "act_date";
	public static string ANALYTICS_LOG_REG_DATE = "reg_date";
	public static string ANALYTICS_LOG_GEM_BALANCE = "gem_balance";
	public static string ANALYTICS_LOG_COIN_BALANCE = "coin_balance";
	public static string ANALYTICS_LOG_PLAYER_ID = "player_id";
	public static string ANALYTICS_LOG_XP_REWARD = "xp_reward";
	public static string ANALYTICS_LOG_COINS_REWARD = "coins_reward";
	public static string ANALYTICS_LOG_EVID_INAPPGEMS = "inapp_gems";
	public static string ANALYTICS_LOG_EVID_INAPPGEMS2 = "inapp_gems2";
	public static string ANALYTICS_LOG_EVID_INAPPCOINS = "inapp_coins";
	public static string ANALYTICS_LOG_EVID_INAPPSTARTERPACK = "inapp_starter_pack";
	public static string ANALYTICS_LOG_EVID_SHOPTREE = "shop_tree";

	/// <summary>
	/// Meta keys and ids. Storage items are filed under the client id of their storage object, so
	/// the barn must carry cid "3" and the silo cid "2"; the peddler asks for those two.
	/// </summary>
	public static string KEY_BREAD_MAKER = "1_6_1";
	public static string KEY_COLLECT_ACTION = "collect";
	public static string STRING_VOUCHER_STORE_KEY = "voucher";
	/// <summary>
	/// The storage types are strings, so a lookup keyed by the int 3 or 2 will not match. Compare
	/// or index with these texts instead.
	/// </summary>
	public static string kProductStorageTypeBarn = "3";
	public static string kProductStorageTypeSilo = "2";
	/// <summary>
	/// Despite the STRING prefix, this field holds an int: the underlying value of
	/// kGStoreId.kGStoreIdConfigs, read once at initialisation like the category below.
	/// </summary>
	public static int STRING_NPC_VISITORS_STORE_KEY = (int)kGStoreId.kGStoreIdConfigs;
	public static int STRING_NPC_VISITORS_CATEGORY_KEY = (int)kSCVGConfigurationType.kSCVGConfigurationTypeNpcVisitor;
	public static string STRING_LEVEL_TRAIN_ORDERS_COINS_JSON = "levelTrainOrdersCoins.json";

	/// <summary>
	/// Animation clip names of the tree, the tag of the train engine and pet sound paths.
	/// </summary>
	public static string GROWING_ANIMATION = "growing";
	/// <summary>
	/// Each clip name is matched by its text, and nothing checks it when the code compiles.
	/// Renaming a clip in the animation assets needs the same change here.
	/// </summary>
	public static string GROWN_ANIMATION = "grown";
	public static string WITHERED_ANIMATION = "withered";
	public static string COLLECTING_FRUITS_ANIMATION = "collecting_fruits";
	public static string REMOVE_WITHERED_TREE_TAG = "remove_withered_tree";
	/// <summary>
	/// A Unity tag must be added to the project's tag list before use. If it is missing, Unity
	/// reports an error instead of quietly finding no object.
	/// </summary>
	public static string TRAIN_ENGINE_TAG = "TrainEngine";
	/// <summary>
	/// All four paths share the "Sounds/" folder prefix and carry no file extension, so moving that
	/// folder means editing each path.
	/// </summary>
	public static string KGAME_SOUND_PET_CAT = "Sounds/pet_cat";
	public static string KGAME_SOUND_PET_DOG = "Sounds/pet_dog";
	public static string KGAME_SOUND_PET_HORSE = "Sounds/pet_horse";
	public static string KGAME_SOUND_PET_FETCH = "Sounds/pet_fetch";

	/// <summary>
	/// Pop-up layer of each tutorial step.
	/// </summary>
	public static string TUTORIAL_MESSAGE_LAYER = "TutorialMessageLayer";
	/// <summary>
	/// Each layer name is matched as written, so a layer renamed elsewhere needs the same change
	/// here.
	/// </summary>
	public static string TUTORIAL_RACOON = "TutorialRacoon";
	public static string TUTORIAL_CROPS_SEEDING = "TutorialCropsSeeding";
	public static string TUTORIAL_CROPS_MULTIPLY = "TutorialCropsMultiply";
	public static string TUTORIAL_CHICKEN_PURCHASE = "TutorialChickenPurchase";
	public static string TUTORIAL_CHICKEN_FEEDING = "TutorialChickenFeeding";
	public static string TUTORIAL_EGG_COLLECT = "TutorialEggCollect";
	public static string TUTORIAL_BREAD_MAKER = "TutorialBreadMaker";

	/// <summary>
	/// Counts, prices and times (seconds). The two -1 flags mark a missing value, so 0 stays a
	/// real count or level.
	/// </summary>
	public static string EMPTY_STRING = "";
	public static int INT_ZERO = 0;
	/// <summary>
	/// Dividing an int second count by this gives whole minutes by integer division. For example,
	/// 150 / 60 is 2, and 150 % 60 gives the remaining 30 seconds.
	/// </summary>
	public static int SECS_IN_A_MIN = 60;
	public static int QUEST_TOTAL_STAGES = 3;
	/// <summary>
	/// Both flags are -1, so a test for them should compare for equality with the field. A test
	/// such as value &lt;= 0 would also catch a real count or level of 0.
	/// </summary>
	public static int FLAG_COUNT_NON_PRODUCT_ITEM = -1;
	public static int FLAG_COUNT_MIN_UNLOCKLEVEL = -1;
	public static int ITEM_UNLOCK_COUNT_BUFFER = 1;
	/// <summary>
	/// 1,000,000 sits far below int's maximum of 2,147,483,647. Even the sum of two values at this
	/// limit, 2,000,000, stays in range.
	/// </summary>
	public static int MAX_BUCKS_LIMIT = 1000000;
	public static int FACEBOOK_LIKE_GEMS_COUNT = 5;
	/// <summary>
	/// Like every field here, the dock values are writable. A change made at run time lasts until
	/// the scripting domain reloads and is not saved by this class.
	/// </summary>
	public static int DockRepairCost = 100;
	/// <summary>
	/// Sixty seconds, which is one minute by SECS_IN_A_MIN.
	/// </summary>
	public static int DockRepairTime = 60;
	public static int DockSpeedUpCost = 5;
	/// <summary>
	/// This cost equals DockSpeedUpCost at 5, but it is a separate field, so the two costs can be
	/// changed independently.
	/// </summary>
	public static int MATCH_THREE_SPEED_UP_COST = 5;
	/// <summary>
	/// The interval is a float while the other times are ints. Arithmetic that mixes it with an int
	/// gives a float. Storing the result back in an int needs an explicit cast, which truncates, so
	/// 60.9 becomes 60.
	/// </summary>
	public static float MATCH_THREE_TIME_INTERVAL = 60f;
	public static int MatchThreeLevels = 10;

	/// <summary>
	/// Localisation keys. The text is the key, except where the code already reads the same text
	/// under another key.
	/// </summary>
	public static string KG_L_INAPP_PRODUCT_LOAD_FAILED = "KG_L_INAPP_PRODUCT_LOAD_FAILED";
	/// <summary>
	/// Each text is the key looked up in the localisation table, so the table entry must match it
	/// exactly.
	/// </summary>
	public static string BECOME_VIP_TAG = "BECOME_VIP_TAG";
	public static string MEMBERSHIP_TAG = "MEMBERSHIP_TAG";
	public static string MEGA_DESC_TAG = "MEGA_DESC_TAG";
	public static string SUB_DESC_TAG = "SUB_DESC_TAG";
	public static string FREE_TRIAL = "FREE_TRIAL";
	public static string VIP_MEMBER = "VIP_MEMBER";
	public static string VIP_TEXT = "VIP_TEXT";
	public static string MEGA_VIP_TEXT = "MEGA_VIP_TEXT";
	public static string MEGA_SALE_POP_UP_TITLE = "MEGA_SALE_POP_UP_TITLE";
	public static string MULTIPLIER_MSG = "MULTIPLIER_MSG";
	public static string DAILY_BONUS_MESSAGE_FREE = "DAILY_BONUS_MESSAGE_FREE";
	public static string DAILY_BONUS_WATCH_AD_MSG_GEM_AWARDED = "DAILY_BONUS_WATCH_AD_MSG_GEM_AWARDED";
	public static string DAILY_BONUS_WATCH_AD_MSG_COIN_AWARDED = "DAILY_BONUS_WATCH_AD_MSG_COIN_AWARDED";
	public static string MATCH_THREE_GAME_LOADING = "MATCH_THREE_GAME_LOADING";
	public static string MATCH_THREE_INTERNET_POPUP = "MATCH_THREE_INTERNET_POPUP";
	public static string MATCH_THREE_SPEED_UP_MSG = "MATCH_THREE_SPEED_UP_MSG";
	public static string RESTORE_BUTTON = "RESTORE_BUTTON";
	public static string SAVE_BUTTON_TUTORIAL = "SAVE_BUTTON_TUTORIAL";
	public static string SEND_EMAIL = "SEND_EMAIL";
	public static string TEXT_RECOVER_GAME = "TEXT_RECOVER_GAME";
	public static string TEXT_REDEEM_CODE = "TEXT_REDEEM_CODE";
	public static string TUTORIAL_DOCK_INTRO_RACOON = "TUTORIAL_DOCK_INTRO_RACOON";
	public static string LOCALIZE_KEYTEXT_AVAILED_CODE = "LOCALIZE_KEYTEXT_AVAILED_CODE";
	public static string LOCALIZE_KEYTEXT_INVALID_CODE = "LOCALIZE_KEYTEXT_INVALID_CODE";
	public static string LOCALIZE_KEYTEXT_WRONG_CODE = "LOCALIZE_KEYTEXT_WRONG_CODE";
	public static string LOCALIZE_KEY_ACHEIVEMENT_CLAIM = "LOCALIZE_KEY_ACHEIVEMENT_CLAIM";
	public static string LOCALIZE_KEY_ACHIEVEMENTS = "LOCALIZE_KEY_ACHIEVEMENTS";
	public static string LOCALIZE_KEY_ANIMAL_CHICKEN = "LOCALIZE_KEY_ANIMAL_CHICKEN";
	public static string LOCALIZE_KEY_ANIMAL_COW = "LOCALIZE_KEY_ANIMAL_COW";
	public static string LOCALIZE_KEY_ANIMAL_MAX_LIMIT = "LOCALIZE_KEY_ANIMAL_MAX_LIMIT";
	public static string LOCALIZE_KEY_ANIMAL_PIG = "LOCALIZE_KEY_ANIMAL_PIG";
	public static string LOCALIZE_KEY_ANIMAL_SHEEP = "LOCALIZE_KEY_ANIMAL_SHEEP";
	public static string LOCALIZE_KEY_A_VALUE_NOW_ONLY_TEXT = "LOCALIZE_KEY_A_VALUE_NOW_ONLY_TEXT";
	public static string LOCALIZE_KEY_BOOST = "LOCALIZE_KEY_BOOST";
	public static string LOCALIZE_KEY_BOOSTING = "LOCALIZE_KEY_BOOSTING";
	public static string LOCALIZE_KEY_CONGRATULATIONS_TEXT = "LOCALIZE_KEY_CONGRATULATIONS_TEXT";
	public static string LOCALIZE_KEY_DOCK_REPAIR_MESSAGE = "LOCALIZE_KEY_DOCK_REPAIR_MESSAGE";
	public static string LOCALIZE_KEY_DOCK_UNLOCK_BUBBLE_MESSAGE = "LOCALIZE_KEY_DOCK_UNLOCK_BUBBLE_MESSAGE";
	public static string LOCALIZE_KEY_EVENT_TIME_LEFT_TEXT = "LOCALIZE_KEY_EVENT_TIME_LEFT_TEXT";
	public static string LOCALIZE_KEY_FEATURE_UNDER_MAINTAINANCE = "LOCALIZE_KEY_FEATURE_UNDER_MAINTAINANCE";
	public static string LOCALIZE_KEY_FEATURE_UNLOCK_AT_LEVEL = "LOCALIZE_KEY_FEATURE_UNLOCK_AT_LEVEL";
	/// <summary>
	/// Here the field name and the text differ: the table is read under "FINISH_NOW_LABEL".
	/// LOCALIZE_KEY_GEMS_TITLE below reads "GEMS" in the same way. To find other users of these
	/// entries, search by the text, not by the field name.
	/// </summary>
	public static string LOCALIZE_KEY_FINISH_NOW = "FINISH_NOW_LABEL";
	public static string LOCALIZE_KEY_FREE_COINS = "LOCALIZE_KEY_FREE_COINS";
	public static string LOCALIZE_KEY_FREE_GEMS = "LOCALIZE_KEY_FREE_GEMS";
	public static string LOCALIZE_KEY_GAME_NAME = "LOCALIZE_KEY_GAME_NAME";
	public static string LOCALIZE_KEY_GEMS_TITLE = "GEMS";
	public static string LOCALIZE_KEY_GET_COINS = "LOCALIZE_KEY_GET_COINS";
	public static string LOCALIZE_KEY_GET_GEMS = "LOCALIZE_KEY_GET_GEMS";
	public static string LOCALIZE_KEY_GET_NOW = "LOCALIZE_KEY_GET_NOW";
	public static string LOCALIZE_KEY_GROW_INSTANTLY = "LOCALIZE_KEY_GROW_INSTANTLY";
	public static string LOCALIZE_KEY_HUNGRY = "LOCALIZE_KEY_HUNGRY";
	public static string LOCALIZE_KEY_LOADING_FAIL_STATUS = "LOCALIZE_KEY_LOADING_FAIL_STATUS";
	public static string LOCALIZE_KEY_LOADING_TOOL_TIP = "LOCALIZE_KEY_LOADING_TOOL_TIP";
	public static string LOCALIZE_KEY_MESSAGE_TREE_WATERED = "LOCALIZE_KEY_MESSAGE_TREE_WATERED";
	public static string LOCALIZE_KEY_MINE_POPUP_CONFIRM_LABEL = "LOCALIZE_KEY_MINE_POPUP_CONFIRM_LABEL";
	public static string LOCALIZE_KEY_MINE_POPUP_DESC = "LOCALIZE_KEY_MINE_POPUP_DESC";
	public static string LOCALIZE_KEY_MINE_POPUP_TITLE = "LOCALIZE_KEY_MINE_POPUP_TITLE";
	public static string LOCALIZE_KEY_MINE_UNLOCK_BUBBLE_MESSAGE = "LOCALIZE_KEY_MINE_UNLOCK_BUBBLE_MESSAGE";
	public static string LOCALIZE_KEY_MOLE_MINE_NAME_TEXT = "LOCALIZE_KEY_MOLE_MINE_NAME_TEXT";
	public static string LOCALIZE_KEY_NOTIFICATION_ANIMALS_MISSING = "LOCALIZE_KEY_NOTIFICATION_ANIMALS_MISSING";
	public static string LOCALIZE_KEY_NOTIFICATION_COME_BACK_AND_PLAY = "LOCALIZE_KEY_NOTIFICATION_COME_BACK_AND_PLAY";
	public static string LOCALIZE_KEY_NOTIFICATION_DAILY_SPIN_TEXT = "LOCALIZE_KEY_NOTIFICATION_DAILY_SPIN_TEXT";
	public static string LOCALIZE_KEY_NOTIFICATION_DOCK_NOTIFICATION_TEXT = "LOCALIZE_KEY_NOTIFICATION_DOCK_NOTIFICATION_TEXT";
	public static string LOCALIZE_KEY_NOTIFICATION_IS_READY_TEXT = "LOCALIZE_KEY_NOTIFICATION_IS_READY_TEXT";
	public static string LOCALIZE_KEY_NOTIFICATION_MATCH_THREE_TEXT = "LOCALIZE_KEY_NOTIFICATION_MATCH_THREE_TEXT";
	public static string LOCALIZE_KEY_NOTIFICATION_MINE_NOTIFICATION_TEXT = "LOCALIZE_KEY_NOTIFICATION_MINE_NOTIFICATION_TEXT";
	public static string LOCALIZE_KEY_NOTIFICATION_READY_FOR_HARVEST = "LOCALIZE_KEY_NOTIFICATION_READY_FOR_HARVEST";
	public static string LOCALIZE_KEY_NOT_ENOUGH_TICKETS = "LOCALIZE_KEY_NOT_ENOUGH_TICKETS";
	/// <summary>
	/// The text differs from the field name here too: it is "NO_MORE_UPGARDE_AVAILABLE". The lookup
	/// uses it exactly as written, so it must stay equal to the table entry.
	/// </summary>
	public static string LOCALIZE_KEY_NO_MORE_UPGRADE_AVAILABLE = "NO_MORE_UPGARDE_AVAILABLE";
	public static string LOCALIZE_KEY_NO_ORDER_AVAILABLE = "LOCALIZE_KEY_NO_ORDER_AVAILABLE";
	public static string LOCALIZE_KEY_ORDERS = "LOCALIZE_KEY_ORDERS";
	public static string LOCALIZE_KEY_PEDDLER_INTRO = "LOCALIZE_KEY_PEDDLER_INTRO";
	public static string LOCALIZE_KEY_PEDDLER_INTRO_TEXT = "LOCALIZE_KEY_PEDDLER_INTRO_TEXT";
	/// <summary>
	/// The PEDLER keys and the PEDDLER keys above are separate entries, and a search for one
	/// spelling misses the other.
	/// </summary>
	public static string LOCALIZE_KEY_PEDLER_BACK_TEXT = "LOCALIZE_KEY_PEDLER_BACK_TEXT";
	public static string LOCALIZE_KEY_PEDLER_DAILOG_TEXT = "LOCALIZE_KEY_PEDLER_DAILOG_TEXT";
	public static string LOCALIZE_KEY_PEDLER_DAILOG_TEXT2 = "LOCALIZE_KEY_PEDLER_DAILOG_TEXT2";
	public static string LOCALIZE_KEY_PEDLER_DAILOG_TEXT3 = "LOCALIZE_KEY_PEDLER_DAILOG_TEXT3";
	public static string LOCALIZE_KEY_PEDLER_DESCRIPTION_TEXT = "LOCALIZE_KEY_PEDLER_DESCRIPTION_TEXT";
	public static string LOCALIZE_KEY_PEDLER_FREE_TEXT = "LOCALIZE_KEY_PEDLER_FREE_TEXT";
	public static string LOCALIZE_KEY_PEDLER_NO_NEED = "LOCALIZE_KEY_PEDLER_NO_NEED";
	public static string LOCALIZE_KEY_PEDLER_PURCHASE_BUTTON_TEXT = "LOCALIZE_KEY_PEDLER_PURCHASE_BUTTON_TEXT";
	public static string LOCALIZE_KEY_PEDLER_SPECIAL_ORDER = "LOCALIZE_KEY_PEDLER_SPECIAL_ORDER";
	public static string LOCALIZE_KEY_PEDLER_STATUS_TEXT = "LOCALIZE_KEY_PEDLER_STATUS_TEXT";
	public static string LOCALIZE_KEY_PEDLER_TIMER_TEXT = "LOCALIZE_KEY_PEDLER_TIMER_TEXT";
	public static string LOCALIZE_KEY_PLACE_IN_PENS = "LOCALIZE_KEY_PLACE_IN_PENS";
	public static string LOCALIZE_KEY_PRODUCTION_QUEUE_FULL = "LOCALIZE_KEY_PRODUCTION_QUEUE_FULL";
	public static string LOCALIZE_KEY_READY_TO_COLLECT = "LOCALIZE_KEY_READY_TO_COLLECT";
	public static string LOCALIZE_KEY_RECOVER = "LOCALIZE_KEY_RECOVER";
	public static string LOCALIZE_KEY_REPORT_THIS_ERROR = "LOCALIZE_KEY_REPORT_THIS_ERROR";
	public static string LOCALIZE_KEY_REPORT_THIS_ISSUE_STATUS = "LOCALIZE_KEY_REPORT_THIS_ISSUE_STATUS";
	public static string LOCALIZE_KEY_RESOURCE_NEEDED_COIN_SHORT_MESSAGE_1 = "LOCALIZE_KEY_RESOURCE_NEEDED_COIN_SHORT_MESSAGE_1";
	public static string LOCALIZE_KEY_RESOURCE_NEEDED_COIN_SHORT_MESSAGE_2 = "LOCALIZE_KEY_RESOURCE_NEEDED_COIN_SHORT_MESSAGE_2";
	public static string LOCALIZE_KEY_REWARDS_MSG = "LOCALIZE_KEY_REWARDS_MSG";
	public static string LOCALIZE_KEY_REWARDS_TEXT = "LOCALIZE_KEY_REWARDS_TEXT";
	public static string LOCALIZE_KEY_SETTING_FEEDBACK_LABEL = "LOCALIZE_KEY_SETTING_FEEDBACK_LABEL";
	public static string LOCALIZE_KEY_SETTING_HELP_LABEL = "LOCALIZE_KEY_SETTING_HELP_LABEL";
	public static string LOCALIZE_KEY_SPECIAL_OFFER_PURCHASE_BUTTON_TEXT = "LOCALIZE_KEY_SPECIAL_OFFER_PURCHASE_BUTTON_TEXT";
	public static string LOCALIZE_KEY_SPECIAL_OFFER_TIME_LEFT = "LOCALIZE_KEY_SPECIAL_OFFER_TIME_LEFT";
	public static string LOCALIZE_KEY_STARTER_PACK_TEXT = "LOCALIZE_KEY_STARTER_PACK_TEXT";
	public static string LOCALIZE_KEY_START_THE_ACTION = "LOCALIZE_KEY_START_THE_ACTION";
	public static string LOCALIZE_KEY_TEXT_APP_STORE = "LOCALIZE_KEY_TEXT_APP_STORE";
	public static string LOCALIZE_KEY_TEXT_CUSTOM_ITEM_DETAIL_DOUBLE_OFFER = "LOCALIZE_KEY_TEXT_CUSTOM_ITEM_DETAIL_DOUBLE_OFFER";
	public static string LOCALIZE_KEY_TEXT_CUSTOM_ITEM_DETAIL_FREE_ITEM = "LOCALIZE_KEY_TEXT_CUSTOM_ITEM_DETAIL_FREE_ITEM";
	public static string LOCALIZE_KEY_TEXT_CUSTOM_ITEM_TITLE_DOUBLE_OFFER = "LOCALIZE_KEY_TEXT_CUSTOM_ITEM_TITLE_DOUBLE_OFFER";
	public static string LOCALIZE_KEY_TEXT_FREE_GEMS_TWO_LINE = "LOCALIZE_KEY_TEXT_FREE_GEMS_TWO_LINE";
	public static string LOCALIZE_KEY_TEXT_GOOGLE_PLAY = "LOCALIZE_KEY_TEXT_GOOGLE_PLAY";
	public static string LOCALIZE_KEY_TEXT_NEW_VERSION_AVAILABLE = "LOCALIZE_KEY_TEXT_NEW_VERSION_AVAILABLE";
	public static string LOCALIZE_KEY_TEXT_NOTIFICATION_TRAIN_ARRIVED = "LOCALIZE_KEY_TEXT_NOTIFICATION_TRAIN_ARRIVED";
	public static string LOCALIZE_KEY_TEXT_NOT_NOW = "LOCALIZE_KEY_TEXT_NOT_NOW";
	public static string LOCALIZE_KEY_TEXT_RECOVERY_MSG = "LOCALIZE_KEY_TEXT_RECOVERY_MSG";
	public static string LOCALIZE_KEY_TEXT_SELL = "LOCALIZE_KEY_TEXT_SELL";
	public static string LOCALIZE_KEY_TEXT_WATCH_VIDEO = "LOCALIZE_KEY_TEXT_WATCH_VIDEO";
	public static string LOCALIZE_KEY_THANK_YOU_TITLE = "LOCALIZE_KEY_THANK_YOU_TITLE";
	public static string LOCALIZE_KEY_TIME_BONUS_TEXT = "LOCALIZE_KEY_TIME_BONUS_TEXT";
	public static string LOCALIZE_KEY_TRAIN_ORDERS_ALL_FILLED = "LOCALIZE_KEY_TRAIN_ORDERS_ALL_FILLED";
	public static string LOCALIZE_KEY_TRAIN_ORDERS_ARRIVE_MESG = "LOCALIZE_KEY_TRAIN_ORDERS_ARRIVE_MESG";
	public static string LOCALIZE_KEY_TRAIN_ORDERS_CAST_OFF_BUTTON_MESG = "LOCALIZE_KEY_TRAIN_ORDERS_CAST_OFF_BUTTON_MESG";
	public static string LOCALIZE_KEY_TRAIN_ORDERS_CAST_OFF_MESG = "LOCALIZE_KEY_TRAIN_ORDERS_CAST_OFF_MESG";
	public static string LOCALIZE_KEY_TRAIN_ORDERS_CAST_OFF_TITLE = "LOCALIZE_KEY_TRAIN_ORDERS_CAST_OFF_TITLE";
	public static string LOCALIZE_KEY_TRAIN_ORDERS_LEAVE_MESG = "LOCALIZE_KEY_TRAIN_ORDERS_LEAVE_MESG";
	public static string LOCALIZE_KEY_TRAIN_ORDERS_SHIPMENT_MESG = "LOCALIZE_KEY_TRAIN_ORDERS_SHIPMENT_MESG";
	public static string LOCALIZE_KEY_TRAIN_ORDERS_SHORT_CUT_BUTTON_MESG = "LOCALIZE_KEY_TRAIN_ORDERS_SHORT_CUT_BUTTON_MESG";
	public static string LOCALIZE_KEY_TRAIN_ORDERS_TITLE = "LOCALIZE_KEY_TRAIN_ORDERS_TITLE";
	public static string LOCALIZE_KEY_TRAIN_ORDER_ALREADY_FILLED = "LOCALIZE_KEY_TRAIN_ORDER_ALREADY_FILLED";
	public static string LOCALIZE_KEY_TRAIN_ORDER_NO_HELP_ORDER_AVIALABLE = "LOCALIZE_KEY_TRAIN_ORDER_NO_HELP_ORDER_AVIALABLE";
	public static string LOCALIZE_KEY_TRAIN_ORDER_SELECT_HELP_ORDER = "LOCALIZE_KEY_TRAIN_ORDER_SELECT_HELP_ORDER";
	public static string LOCALIZE_KEY_TRAIN_REPAIR_MESSAGE = "LOCALIZE_KEY_TRAIN_REPAIR_MESSAGE";
	public static string LOCALIZE_KEY_TRAIN_REPAIR_TITLE = "LOCALIZE_KEY_TRAIN_REPAIR_TITLE";
	public static string LOCALIZE_KEY_TRAIN_START_REPAIRING_TEXT = "LOCALIZE_KEY_TRAIN_START_REPAIRING_TEXT";
	public static string LOCALIZE_KEY_TRAIN_STATION_TEXT = "LOCALIZE_KEY_TRAIN_STATION_TEXT";
	public static string LOCALIZE_KEY_TUTORIAL_ACHIEVEMENT_INTRO = "LOCALIZE_KEY_TUTORIAL_ACHIEVEMENT_INTRO";
	public static string LOCALIZE_KEY_TUTORIAL_BARNSILO_ITEM_SALE = "LOCALIZE_KEY_TUTORIAL_BARNSILO_ITEM_SALE";
	public static string LOCALIZE_KEY_TUTORIAL_BREAD_MAKER_TITLE = "LOCALIZE_KEY_TUTORIAL_BREAD_MAKER_TITLE";
	public static string LOCALIZE_KEY_TUTORIAL_BREAD_MAKING_ACTION = "LOCALIZE_KEY_TUTORIAL_BREAD_MAKING_ACTION";
	public static string LOCALIZE_KEY_TUTORIAL_BREAD_MAKING_NOTE = "LOCALIZE_KEY_TUTORIAL_BREAD_MAKING_NOTE";
	public static string LOCALIZE_KEY_TUTORIAL_BREAD_SPEED_UP_ACTION = "LOCALIZE_KEY_TUTORIAL_BREAD_SPEED_UP_ACTION";
	public static string LOCALIZE_KEY_TUTORIAL_BUY_BREAD_MAKER_ACTION = "LOCALIZE_KEY_TUTORIAL_BUY_BREAD_MAKER_ACTION";
	public static string LOCALIZE_KEY_TUTORIAL_CHICKEN_BUY_ITEM_DESC = "LOCALIZE_KEY_TUTORIAL_CHICKEN_BUY_ITEM_DESC";
	public static string LOCALIZE_KEY_TUTORIAL_CHICKEN_BUY_ITEM_NAME = "LOCALIZE_KEY_TUTORIAL_CHICKEN_BUY_ITEM_NAME";
	public static string LOCALIZE_KEY_TUTORIAL_CHICKEN_FEED_ACTION = "LOCALIZE_KEY_TUTORIAL_CHICKEN_FEED_ACTION";
	public static string LOCALIZE_KEY_TUTORIAL_CHICKEN_FEED_MORE_MESSAGE = "LOCALIZE_KEY_TUTORIAL_CHICKEN_FEED_MORE_MESSAGE";
	public static string LOCALIZE_KEY_TUTORIAL_CHICKEN_FEED_TITLE = "LOCALIZE_KEY_TUTORIAL_CHICKEN_FEED_TITLE";
	public static string LOCALIZE_KEY_TUTORIAL_CHICKEN_PURCHASE_ACTION = "LOCALIZE_KEY_TUTORIAL_CHICKEN_PURCHASE_ACTION";
	public static string LOCALIZE_KEY_TUTORIAL_CHICKEN_PURCHASE_MORE_MESSAGE = "LOCALIZE_KEY_TUTORIAL_CHICKEN_PURCHASE_MORE_MESSAGE";
	public static string LOCALIZE_KEY_TUTORIAL_CHICKEN_PURCHASE_ONE_MORE_MESSAGE = "LOCALIZE_KEY_TUTORIAL_CHICKEN_PURCHASE_ONE_MORE_MESSAGE";
	public static string LOCALIZE_KEY_TUTORIAL_CHICKEN_PURCHASE_TITLE = "LOCALIZE_KEY_TUTORIAL_CHICKEN_PURCHASE_TITLE";
	public static string LOCALIZE_KEY_TUTORIAL_CHICKEN_PURCHASE_TWO_MORE_MESSAGE = "LOCALIZE_KEY_TUTORIAL_CHICKEN_PURCHASE_TWO_MORE_MESSAGE";
	public static string LOCALIZE_KEY_TUTORIAL_CROPS_HARVESTING_ACTION = "LOCALIZE_KEY_TUTORIAL_CROPS_HARVESTING_ACTION";
	public static string LOCALIZE_KEY_TUTORIAL_CROPS_HARVESTING_TITLE = "LOCALIZE_KEY_TUTORIAL_CROPS_HARVESTING_TITLE";
	public static string LOCALIZE_KEY_TUTORIAL_CROPS_HARVEST_MORE_MESSAGE = "LOCALIZE_KEY_TUTORIAL_CROPS_HARVEST_MORE_MESSAGE";
	public static string LOCALIZE_KEY_TUTORIAL_CROPS_MULTIPLY_TITLE = "LOCALIZE_KEY_TUTORIAL_CROPS_MULTIPLY_TITLE";
	public static string LOCALIZE_KEY_TUTORIAL_CROPS_SEEDING_ACTION = "LOCALIZE_KEY_TUTORIAL_CROPS_SEEDING_ACTION";
	public static string LOCALIZE_KEY_TUTORIAL_CROPS_SEEDING_TITLE = "LOCALIZE_KEY_TUTORIAL_CROPS_SEEDING_TITLE";
	public static string LOCALIZE_KEY_TUTORIAL_CROPS_SEED_MORE_MESSAGE = "LOCALIZE_KEY_TUTORIAL_CROPS_SEED_MORE_MESSAGE";
	public static string LOCALIZE_KEY_TUTORIAL_CROPS_TAKETIME_NOTE = "LOCALIZE_KEY_TUTORIAL_CROPS_TAKETIME_NOTE";
	public static string LOCALIZE_KEY_TUTORIAL_DAILY_LOGIN_NOTE = "LOCALIZE_KEY_TUTORIAL_DAILY_LOGIN_NOTE";
	public static string LOCALIZE_KEY_TUTORIAL_DEAD_TREE_INTRO = "LOCALIZE_KEY_TUTORIAL_DEAD_TREE_INTRO";
	public static string LOCALIZE_KEY_TUTORIAL_EGG_COLLECT_ACTION = "LOCALIZE_KEY_TUTORIAL_EGG_COLLECT_ACTION";
	public static string LOCALIZE_KEY_TUTORIAL_EGG_COLLECT_MORE_MESSAGE = "LOCALIZE_KEY_TUTORIAL_EGG_COLLECT_MORE_MESSAGE";
	public static string LOCALIZE_KEY_TUTORIAL_EGG_COLLECT_TITLE = "LOCALIZE_KEY_TUTORIAL_EGG_COLLECT_TITLE";
	public static string LOCALIZE_KEY_TUTORIAL_EXPLORE_FARM_NOTE = "LOCALIZE_KEY_TUTORIAL_EXPLORE_FARM_NOTE";
	public static string LOCALIZE_KEY_TUTORIAL_GIFT_CATALOG_INTRO = "LOCALIZE_KEY_TUTORIAL_GIFT_CATALOG_INTRO";
	public static string LOCALIZE_KEY_TUTORIAL_GUEST_USER_NOTE = "LOCALIZE_KEY_TUTORIAL_GUEST_USER_NOTE";
	public static string LOCALIZE_KEY_TUTORIAL_NEWSPAPER_AD_INTRO = "LOCALIZE_KEY_TUTORIAL_NEWSPAPER_AD_INTRO";
	public static string LOCALIZE_KEY_TUTORIAL_ORDER_BOARD_INFO_NOTE = "LOCALIZE_KEY_TUTORIAL_ORDER_BOARD_INFO_NOTE";
	public static string LOCALIZE_KEY_TUTORIAL_ORDER_BOARD_TAP_ACTION = "LOCALIZE_KEY_TUTORIAL_ORDER_BOARD_TAP_ACTION";
	public static string LOCALIZE_KEY_TUTORIAL_ORDER_SHIP_NOTE = "LOCALIZE_KEY_TUTORIAL_ORDER_SHIP_NOTE";
	public static string LOCALIZE_KEY_TUTORIAL_REGISTRATION_INTRO = "LOCALIZE_KEY_TUTORIAL_REGISTRATION_INTRO";
	public static string LOCALIZE_KEY_TUTORIAL_REGISTRATION_REAMAINDER = "LOCALIZE_KEY_TUTORIAL_REGISTRATION_REAMAINDER";
	public static string LOCALIZE_KEY_TUTORIAL_REMOVE_MAKER_COVER_ACTION = "LOCALIZE_KEY_TUTORIAL_REMOVE_MAKER_COVER_ACTION";
	public static string LOCALIZE_KEY_TUTORIAL_SHOP_ADJUST_PRICE = "LOCALIZE_KEY_TUTORIAL_SHOP_ADJUST_PRICE";
	public static string LOCALIZE_KEY_TUTORIAL_SHOP_INTRO = "LOCALIZE_KEY_TUTORIAL_SHOP_INTRO";
	public static string LOCALIZE_KEY_TUTORIAL_SHOP_POST_SALE = "LOCALIZE_KEY_TUTORIAL_SHOP_POST_SALE";
	public static string LOCALIZE_KEY_TUTORIAL_SOCIAL_FOLLOWER_INTRO = "LOCALIZE_KEY_TUTORIAL_SOCIAL_FOLLOWER_INTRO";
	public static string LOCALIZE_KEY_TUTORIAL_SOCIAL_FRIEND_INTRO = "LOCALIZE_KEY_TUTORIAL_SOCIAL_FRIEND_INTRO";
	public static string LOCALIZE_KEY_TUTORIAL_SPEEDUP_MAKER_CONSTRUCTION_ACTION = "LOCALIZE_KEY_TUTORIAL_SPEEDUP_MAKER_CONSTRUCTION_ACTION";
	public static string LOCALIZE_KEY_TUTORIAL_SPEED_UP_EGG_ACTION = "LOCALIZE_KEY_TUTORIAL_SPEED_UP_EGG_ACTION";
	public static string LOCALIZE_KEY_TUTORIAL_SPEED_UP_MORE_MESSAGE = "LOCALIZE_KEY_TUTORIAL_SPEED_UP_MORE_MESSAGE";
	public static string LOCALIZE_KEY_TUTORIAL_SPEED_UP_ONE_MORE_MESSAGE = "LOCALIZE_KEY_TUTORIAL_SPEED_UP_ONE_MORE_MESSAGE";
	public static string LOCALIZE_KEY_TUTORIAL_SPEED_UP_TWO_MORE_MESSAGE = "LOCALIZE_KEY_TUTORIAL_SPEED_UP_TWO_MORE_MESSAGE";
	public static string LOCALIZE_KEY_TUTORIAL_THANK_YOU_NOTE = "LOCALIZE_KEY_TUTORIAL_THANK_YOU_NOTE";
	public static string LOCALIZE_KEY_TUTORIAL_TRAIN_ORDERS_INTRO = "LOCALIZE_KEY_TUTORIAL_TRAIN_ORDERS_INTRO";
	public static string LOCALIZE_KEY_TUTORIAL_TRAIN_ORDERS_INTRO_CONTINUED = "LOCALIZE_KEY_TUTORIAL_TRAIN_ORDERS_INTRO_CONTINUED";
	public static string LOCALIZE_KEY_TUTORIAL_TRAIN_ORDERS_INTRO_RACOON = "LOCALIZE_KEY_TUTORIAL_TRAIN_ORDERS_INTRO_RACOON";
	public static string LOCALIZE_KEY_TUTORIAL_TRAIN_ORDERS_INTRO_RACOON_REPAIR = "LOCALIZE_KEY_TUTORIAL_TRAIN_ORDERS_INTRO_RACOON_REPAIR";
	public static string LOCALIZE_KEY_TUTORIAL_TRAIN_ORDERS_INTRO_RACOON_REPAIRING = "LOCALIZE_KEY_TUTORIAL_TRAIN_ORDERS_INTRO_RACOON_REPAIRING";
	public static string LOCALIZE_KEY_TUTORIAL_TRAIN_ORDERS_INTRO_RACOON_TRAIN_CALLED = "LOCALIZE_KEY_TUTORIAL_TRAIN_ORDERS_INTRO_RACOON_TRAIN_CALLED";
	public static string LOCALIZE_KEY_TUTORIAL_TRUCK_ARRIVAL_NOTE = "LOCALIZE_KEY_TUTORIAL_TRUCK_ARRIVAL_NOTE";
	public static string LOCALIZE_KEY_TUTORIAL_TRUCK_COLLECT_ACTION = "LOCALIZE_KEY_TUTORIAL_TRUCK_COLLECT_ACTION";
	public static string LOCALIZE_KEY_TUTORIAL_TRUCK_RETURN_WAIT_ACTION = "LOCALIZE_KEY_TUTORIAL_TRUCK_RETURN_WAIT_ACTION";
	public static string LOCALIZE_KEY_TUTORIAL_VISITING_LIKE = "LOCALIZE_KEY_TUTORIAL_VISITING_LIKE";
	public static string LOCALIZE_KEY_TUTORIAL_WELCOME_NOTE = "LOCALIZE_KEY_TUTORIAL_WELCOME_NOTE";
	public static string LOCALIZE_KEY_VISITOR_NO_BUTTON_TEXT = "LOCALIZE_KEY_VISITOR_NO_BUTTON_TEXT";
	public static string LOCALIZE_KEY_VISITOR_STATUS_LABEL = "LOCALIZE_KEY_VISITOR_STATUS_LABEL";
	public static string LOCALIZE_KEY_VISITOR_WAIT_BUTTON_TEXT = "LOCALIZE_KEY_VISITOR_WAIT_BUTTON_TEXT";
	public static string LOCALIZE_KEY_VISITOR_YES_BUTTON_TEXT = "LOCALIZE_KEY_VISITOR_YES_BUTTON_TEXT";
	public static string LOCALIZE_KEY_WAIT_OR_GET = "LOCALIZE_KEY_WAIT_OR_GET";
	/// <summary>
	/// This name lacks the KEY part of the others but works the same way: its text is the lookup
	/// key.
	/// </summary>
	public static string LOCALIZE_NO_INTERNET_ISSUE = "LOCALIZE_NO_INTERNET_ISSUE";
}

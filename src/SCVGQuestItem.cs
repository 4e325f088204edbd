/*
 * Maps rows of a SQLite game-data query onto quest, ticket, storage and tree item objects, and
 * parses the packed text columns in those rows. VGObject.populate consumes the first 13 columns.
 * Each subclass's populate calls its base first and then reads its own columns by position, so
 * each getQueryCols string must list columns in the order populate reads them, and
 * getQueryColCount must match. Packed columns split on VG_PARSE_RECORD_SAPERTOR into records and
 * on VG_PARSE_FIELD_SEPERATOR into fields. Per-stage quest values sit in maps keyed by stage
 * number, and static VGObject maps resolve categories and products by underscore-joined keys.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

/// <summary>
/// Quest definition whose per-stage task counts, XP, currency, reward items and timers are parsed
/// from packed columns in populate and read back by stage number through the getters below.
/// </summary>
public class SCVGQuestItem : VGItem
{
    int type_;
    int subType_;
    string item_id_;
    int unlockLevel_;
    int sortingOrder_;

    /// <summary>
    /// Stage number to ELInt XP reward, filled from the reward_xp column.
    /// </summary>
    ELMapI questXPs_;
	/// <summary>
	/// Stage number to ELInt timer value, which getDescription substitutes as minutes.
	/// </summary>
	ELMapI stageTimer_;
	
	string description_;
	/// <summary>
	/// Stage number to ELString reward item key.
	/// </summary>
	ELMapI rewardItems_;
	string preReqQuestId_;
	
	float minVersion_;
    float maxVersion_;

	/// <summary>
	/// Set only when the stage_timer column holds text; it gates the '-' substitution in
	/// getDescription and getHintDescription.
	/// </summary>
	bool isTimeBasedQuest;

    string hintDescription_;
    /// <summary>
    /// Stage number to SCVGQuestStageRewardCurrencyModel.
    /// </summary>
    ELMapI rewardCurrency_;
    /// <summary>
    /// Stage number to ELInt task count, filled from the count column.
    /// </summary>
    ELMapI questTasksCount_;

    string google_play_id_;

    /// <summary>
    /// All maps are created here so the getters can call count() on them even for a quest that
    /// populate never filled.
    /// </summary>
    public SCVGQuestItem()
    {
        type_ = 0;
        subType_ = 0;
        item_id_ = "";
        unlockLevel_ = 0;
        description_ = "";
        preReqQuestId_ = "";
        hintDescription_ = "";
        isTimeBasedQuest = false;
        questXPs_ = new ELMapI();
		stageTimer_ = new ELMapI();
        rewardItems_ = new ELMapI();
		rewardCurrency_ = new ELMapI();
        questTasksCount_ = new ELMapI();
    }

    public static string getQueryCols()
    {
        // Sixteen columns are appended here, matching the 16 added in getQueryColCount and the
        // read order in populate.
        return VGItem.getQueryCols() + ",description,hint_description,type,sub_type,count,item_key,reward_xp,reward_currency,reward_items,unlock_level,pre_req_quest_id,sorting_order,stage_timer,min_version,max_version,google_play_id";
    }

    public static int getQueryColCount()
    {
        return VGObject.getQueryColCount() + 16;
    }

    public override void populate(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, System.Object aParentRef, System.Object aCustomObj)
    {
        base.populate(aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj);
        // Quest columns are read from VGObject.getQueryColCount() onward, in the order
        // getQueryCols appends them: description, hint_description, type, sub_type, count, and so
        // on.
        int idx = VGObject.getQueryColCount();
        description_ = ELSqliteDbObject.getStringVal(aRowResult, idx++, "");
        hintDescription_ = ELSqliteDbObject.getStringVal(aRowResult, idx++, "");
        type_ = ELSqliteDbObject.getIntVal(aRowResult, idx++, 0);
        subType_ = ELSqliteDbObject.getIntVal(aRowResult, idx++, 0);

        string lTargetAction;
        // The post-increment advances idx before GetString, so idx - 1 addresses the column just
        // checked; the same pattern repeats for every packed column below.
        if (!aRowResult.IsDBNull(idx++))
        {
            lTargetAction = aRowResult.GetString(idx - 1);
        }
        else
        {
            lTargetAction = "";
        }

        if (!String.IsNullOrEmpty(lTargetAction))
        {
            // Each record is a stage and a task count; for example "1{field}5{record}2{field}8"
            // maps stage 1 to 5 and stage 2 to 8. RemoveEmptyEntries drops empty records, but a
            // record with fewer than two fields makes lInfoParts[1] throw.
            string[] lTargetParts = lTargetAction.Split(new char[1] { VGConstants.VG_PARSE_RECORD_SAPERTOR }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string lPart in lTargetParts)
            {
                string[] lInfoParts = lPart.Split(new char[1] { VGConstants.VG_PARSE_FIELD_SEPERATOR }, StringSplitOptions.RemoveEmptyEntries);

                int stageNum = VGUtil.getIntField(lInfoParts[0]);
                ELInt val = new ELInt(VGUtil.getIntField(lInfoParts[1]));
                questTasksCount_.setKeyValue(stageNum, val);
            }
        }
        item_id_ = ELSqliteDbObject.getStringVal(aRowResult, idx++, "");

        string reward_xp_str;
        if (!aRowResult.IsDBNull(idx++))
            reward_xp_str = aRowResult.GetString(idx - 1);
        else
            reward_xp_str = "";

        if (!String.IsNullOrEmpty(reward_xp_str))
        {
            // Same stage-and-value record layout as the count column, giving XP per stage.
            string[] lParts = reward_xp_str.Split(new char[1] { VGConstants.VG_PARSE_RECORD_SAPERTOR }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string lPart in lParts)
            {
                string[] lInfoParts = lPart.Split(new char[1] { VGConstants.VG_PARSE_FIELD_SEPERATOR }, StringSplitOptions.RemoveEmptyEntries);

                int stageNum = VGUtil.getIntField(lInfoParts[0]);
                ELInt val = new ELInt(VGUtil.getIntField(lInfoParts[1]));
                questXPs_.setKeyValue(stageNum, val);
            }
        }

        string reward_currency_str;
        if (!aRowResult.IsDBNull(idx++))
            reward_currency_str = aRowResult.GetString(idx - 1);
        else
            reward_currency_str = "";

        if (!String.IsNullOrEmpty(reward_currency_str))
        {
            string[] lParts = reward_currency_str.Split(new char[1] { VGConstants.VG_PARSE_RECORD_SAPERTOR }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string lPart in lParts)
            {
                // Each record carries stage, currency type and value; the model parses it, and the
                // stage it reports becomes the map key.
                SCVGQuestStageRewardCurrencyModel lModel = new SCVGQuestStageRewardCurrencyModel(lPart);
                rewardCurrency_.setKeyValue(lModel.getStageNumber(), lModel);
            }
        }

        string reward_items_str;
        if (!aRowResult.IsDBNull(idx++))
            reward_items_str = aRowResult.GetString(idx - 1);
        else
            reward_items_str = "";

        if (!String.IsNullOrEmpty(reward_items_str))
        {
            string[] lParts = reward_items_str.Split(new char[1] { VGConstants.VG_PARSE_RECORD_SAPERTOR }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string lPart in lParts)
            {
                string[] lInfoParts = lPart.Split(new char[1] { VGConstants.VG_PARSE_FIELD_SEPERATOR }, StringSplitOptions.RemoveEmptyEntries);

                int stageNum = VGUtil.getIntField(lInfoParts[0]);
                // The reward item value is kept as a string key and is not parsed as a number.
                ELString val = new ELString(VGUtil.getStrField(lInfoParts[1]));
                rewardItems_.setKeyValue(stageNum, val);
            }
        }

        // A NULL unlock level or sorting order defaults to 1, not 0.
        unlockLevel_ = ELSqliteDbObject.getIntVal(aRowResult, idx++, 1);
        preReqQuestId_ = ELSqliteDbObject.getStringVal(aRowResult, idx++, "");
        sortingOrder_ = ELSqliteDbObject.getIntVal(aRowResult, idx++, 1);

        string stage_timer_str;
        if (!aRowResult.IsDBNull(idx++))
            stage_timer_str = aRowResult.GetString(idx - 1);
        else
            stage_timer_str = "";

        if (!String.IsNullOrEmpty(stage_timer_str))
        {
            // Non-empty timer text alone marks the quest as time based.
            isTimeBasedQuest = true;
            string[] lParts = stage_timer_str.Split(new char[1] { VGConstants.VG_PARSE_RECORD_SAPERTOR }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string lPart in lParts)
            {
                string[] lInfoParts = lPart.Split(new char[1] { VGConstants.VG_PARSE_FIELD_SEPERATOR }, StringSplitOptions.RemoveEmptyEntries);
                int x = VGUtil.getIntField(lInfoParts[0]);
                ELInt y = new ELInt(VGUtil.getIntField(lInfoParts[1]));
                stageTimer_.setKeyValue(x, y);
            }
        }

        // The minimum version is clamped up to 1, so a NULL column or a value of 0.5 both yield 1.
        minVersion_ = (float)ELSqliteDbObject.getDoubleVal(aRowResult, idx++, 1);
        if (minVersion_ < 1)
        {
            minVersion_ = 1;
        }
        // A maximum below 1 becomes -1; a NULL column (read with default -1) or a value of 0.5
        // both end as -1.
        maxVersion_ = (float)ELSqliteDbObject.getDoubleVal(aRowResult, idx++, -1);
        if (maxVersion_ < 1)
        {
            maxVersion_ = -1;
        }

        // A NULL Google Play id is stored as the literal text "Not In DB" rather than null or
        // empty, so an emptiness check will not treat it as missing.
        if (!aRowResult.IsDBNull(idx++))
        {
            google_play_id_ = aRowResult.GetString(idx - 1);
        }
        else
        {
            google_play_id_ = "Not In DB";
        }
    }

    public string getGooglePlayId()
    {
        return google_play_id_;
    }

    public int getType()
    {
        return type_; 
    }

    public int getSubType()
    {
        return subType_; 
    }

    public bool isTimeBased()
    {
        return isTimeBasedQuest;
    }

    public string getItemId()
    {
        return item_id_;
    }

    public float getMinimumVersion()
    {
        return minVersion_;
    }

    public float getMaximumVersion()
    {
        return maxVersion_;
    }

    public int getUnlockLevel()
    {
        return unlockLevel_;
    }

    public int getSortingOrder()
    {
        return sortingOrder_;
    }

    /// <summary>
    /// Returns 0 both when no XP was loaded and when the stage has no entry, since 0 is passed as
    /// the lookup default.
    /// </summary>
    public int getXP(int stageNum)
    {
        if (questXPs_ != null && questXPs_.count() > 0)
            return questXPs_.getIntValueForKey(stageNum, 0);
        return 0;
    }
    
    /// <summary>
    /// Task count for the stage, or 0 when absent; getDescription fills it into the text.
    /// </summary>
    public int getCount(int stageNum)
    {
        if(questTasksCount_ != null && questTasksCount_.count() > 0)
            return questTasksCount_.getIntValueForKey(stageNum, 0);
        return 0;
    }

    /// <summary>
    /// Timer value for the stage, or 0 when absent.
    /// </summary>
    public int getTimerMinutes(int stageNum)
    {
        if (stageTimer_ != null && stageTimer_.count() > 0)
            return stageTimer_.getIntValueForKey(stageNum, 0);
        return 0;
    }

    /// <summary>
    /// The cast assumes rewardCurrency_ holds only SCVGQuestStageRewardCurrencyModel values, as
    /// populate stores them. A stage with no model gives null and so 0.
    /// </summary>
    public int getCurrencyType(int stageNum)
    {
        if(rewardCurrency_ != null && rewardCurrency_.count() > 0)
        {
            SCVGQuestStageRewardCurrencyModel lModel = (SCVGQuestStageRewardCurrencyModel)rewardCurrency_.getValueForKey(stageNum);
            if(lModel != null)
                return lModel.getCurrencyType();
        }

        return 0;
    }

    /// <summary>
    /// Same lookup as getCurrencyType, but returns the amount.
    /// </summary>
    public int getCurrencyValue(int stageNum)
    {
        if (rewardCurrency_ != null && rewardCurrency_.count() > 0)
        {
            SCVGQuestStageRewardCurrencyModel lModel = (SCVGQuestStageRewardCurrencyModel)rewardCurrency_.getValueForKey(stageNum);

            if (lModel != null)
                return lModel.getcurrencyValue();
        }

        return 0;
    }

	/// <summary>
	/// Replaces the first '_' with the stage's task count and, for time-based quests only, the
	/// first remaining '-' with the timer minutes. Example: "Collect _ logs in - minutes" for a
	/// stage with count 8 and timer 30 becomes "Collect 8 logs in 30 minutes". Only one occurrence
	/// of each marker is replaced.
	/// </summary>
	public string getDescription(int stageNum)
	{
        int find_index = -1;
        string des_string = description_;
        int count = getCount(stageNum);

        // IndexOf returns -1 when the marker is absent, so the guard skips the replacement; when
        // found, the index always lies inside the string.
        find_index = des_string.IndexOf('_');
        if (find_index >= 0 && find_index < des_string.Length)
            des_string = des_string.replace(find_index, 1, count.ToString());

		if (isTimeBasedQuest)
		{
			find_index = des_string.IndexOf('-');
            if (find_index >= 0 && find_index < des_string.Length)
            {
                int time = getTimerMinutes(stageNum);
                des_string = des_string.replace(find_index, 1, time.ToString());
            }
		}

        return des_string;
	}

    /// <summary>
    /// Applies the same substitution as getDescription to the hint text.
    /// </summary>
    public string getHintDescription(int stageNum)
    {
        int find_index = -1;
        string des_string = hintDescription_;
        int count = getCount(stageNum);

        find_index = des_string.IndexOf('_');
        if (find_index >= 0 && find_index < des_string.Length)
            des_string = des_string.replace(find_index, 1, count.ToString());

        if (isTimeBasedQuest)
        {
            find_index = des_string.IndexOf('-');
            if (find_index >= 0 && find_index < des_string.Length)
            {
                int time = getTimerMinutes(stageNum);
                des_string = des_string.replace(find_index, 1, time.ToString());
            }
        }

        return des_string;
    }

    /// <summary>
    /// Reward item key for the stage, or empty when none was loaded.
    /// </summary>
    public string getRewardItemMetaKey(int stageNum)
	{
        if (rewardItems_ != null && rewardItems_.count() > 0)
            return rewardItems_.getStringValueForKey(stageNum, "");
        return "";
    }
	
	/// <summary>
	/// The short overload widens to int so callers with a short id reach the override below.
	/// </summary>
	public string getResourceCheckPath(short aResourceId)
	{
		return getResourceCheckPath((int)aResourceId);
	}

	/// <summary>
	/// Resource 2 maps to the fixed path "/2/". Every other id yields the resource-1 name constant
	/// followed by the version of resource 1, which getResourceVersion reports as -1 when resource
	/// 1 is absent.
	/// </summary>
	public override string getResourceCheckPath(int aResourceId)
	{
		if(aResourceId == 2)
		{
			return "/2/";
		}
		return GConstants.G_GRID_PRODUCT_RESOURCE_1_NAME + getResourceVersion(1);
	}
}

public static class StringExtention
{
	/// <summary>
	/// Removes length characters from startingIndex and inserts substring there; for example
	/// "a_b".replace(1, 1, "12") gives "a12b". StringBuilder.Remove throws
	/// ArgumentOutOfRangeException if the range falls outside the string.
	/// </summary>
	public static string replace(this string str, int startingIndex, int length, string substring)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder(str);
		sb.Remove(startingIndex, length);
		sb.Insert(startingIndex, substring);
		return sb.ToString();
	}
}

/// <summary>
/// Per-stage currency reward parsed from one record of three fields: stage, currency type, value.
/// </summary>
public class SCVGQuestStageRewardCurrencyModel : ELObject
{
    int stageNum;
    int currencyType;
    int currencyValue;

    public SCVGQuestStageRewardCurrencyModel(string aCommaSepRow)
    {
        // Empty fields are dropped, so fewer than three non-empty fields makes the indexing below
        // throw.
        String[] lParts = aCommaSepRow.Split(new char[1] { VGConstants.VG_PARSE_FIELD_SEPERATOR }, StringSplitOptions.RemoveEmptyEntries);

        stageNum = VGUtil.getIntField(lParts[0]);
        currencyType = VGUtil.getIntField(lParts[1]);
        currencyValue = VGUtil.getIntField(lParts[2]);
        
    }

    public int getStageNumber()
    {
        return stageNum;
    }

    public int getcurrencyValue()
    {
        return currencyValue;
    }

    public int getCurrencyType()
    {
        return currencyType;
    }
}

/// <summary>
/// Slot price and unlock level parsed from one record of three fields, in the order price type,
/// price, unlock level.
/// </summary>
public class SCVGSlotsInfo : ELObject
{
    int price_type_;
    int price_;
    int unlock_level_;

    public SCVGSlotsInfo(String aCommaSepRow)
    {
        String[] lParts = aCommaSepRow.Split(new char[1] { VGConstants.VG_PARSE_FIELD_SEPERATOR }, StringSplitOptions.RemoveEmptyEntries);

        price_type_ = VGUtil.getIntField(lParts[0]);
        price_ = VGUtil.getIntField(lParts[1]);
        unlock_level_ = VGUtil.getIntField(lParts[2]);
    }

    public int getPrice()
    {
        return price_; 
    }

    public int getPriceType()
    {
        return price_type_; 
    }

    public int getUnlockLevel()
    {
        return unlock_level_;
    }
}

/// <summary>
/// Storage product with an initial capacity and per-level upgrade data, read after the
/// SCVGGridProduct columns.
/// </summary>
public class SCVGStorageProduct : SCVGGridProduct
{
    int initial_storage_capacity_;
    /// <summary>
    /// Keyed by upgrade level as a string. It stays null when the upgrade column is NULL or empty,
    /// so callers of getUpgradeInfo must allow null.
    /// </summary>
    ELMap upgrade_info_;

    public static string getQueryCols()
    {
        return SCVGGridProduct.getQueryCols() + ",initial_storage_capacity, storage_upgrade_info";
    }

    public static int getQueryColCount()
    {
        return SCVGGridProduct.getQueryColCount() + 2;
    }

    public override void populate(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, System.Object aParentRef, System.Object aCustomObj)
    {
        base.populate(aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj);

        int idx = SCVGGridProduct.getQueryColCount();

        initial_storage_capacity_ = ELSqliteDbObject.getIntVal(aRowResult, idx++, 0);

        string lUpgradeInfoString;
        if (!aRowResult.IsDBNull(idx++))
            lUpgradeInfoString = aRowResult.GetString(idx - 1);
        else
            lUpgradeInfoString = "";

        if (!String.IsNullOrEmpty(lUpgradeInfoString))
        {
            upgrade_info_ = new ELMap();
            string[] lParts = lUpgradeInfoString.Split(new char[1] { VGConstants.VG_PARSE_RECORD_SAPERTOR }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string lPart in lParts)
            {
                SCVGUpgradeInfo lUpgradeInfo = new SCVGUpgradeInfo(lPart);
                // Any negative item count marks the row invalid and stops parsing at once; records
                // already added stay in upgrade_info_.
                if (lUpgradeInfo.getItem1Count() < 0 || lUpgradeInfo.getItem2Count() < 0 || lUpgradeInfo.getItem3Count() < 0)
                {
                    pSqliteStatus.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeInvalidData;
                    return;
                }

                // The level becomes the map's text key; for example, level 3 gives "3".
                string upgradelevel = "" + lUpgradeInfo.getUpgradeLevel();

                upgrade_info_.setKeyValue(upgradelevel, lUpgradeInfo);
            }
        }
    }

    public ELMap getUpgradeInfo()
    {
        return upgrade_info_;
    }
}

public class SCVGTicketCost : ELObject
{
    int redTicketCount_;
    int blueTicketCount_;
    int greenTicketCount_;
    int yellowTicketCount_;

    public SCVGTicketCost(String aCommaSepRow)
    {
        
    }

    public int getRedTicketCount()
    {
        return redTicketCount_; 
    }

    public int getGreenTicketCount()
    {
        return greenTicketCount_; 
    } 

    public int getBlueTicketCount()
    {
        return blueTicketCount_; 
    } 

    public int getYellowTicketCount()
    {
        return yellowTicketCount_;
    }  
}

/// <summary>
/// Ticket item with description, probability and gem cost, read after the 13 base columns.
/// </summary>
public class SCVGTicketItem : VGItem
{
	int probability_;

    int gemsCost_;

    string description_;

	public static string getQueryCols()
	{
		return VGItem.getQueryCols() + ",description,probability,gems_cost";
	}
	
	public static int getQueryColCount()
	{
		return VGObject.getQueryColCount() + 3;
	}
	
	public override void populate(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, System.Object aParentRef, System.Object aCustomObj)
	{
		base.populate(aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj);
		int idx = VGObject.getQueryColCount();
        description_ = ELSqliteDbObject.getStringVal(aRowResult, idx++, "");
        probability_ = ELSqliteDbObject.getIntVal(aRowResult, idx++, 0);
        // The gem cost is read as a double and truncated toward zero, so 4.9 becomes 4 and -0.5
        // becomes 0 and passes the check below.
        gemsCost_ = (int)ELSqliteDbObject.getDoubleVal(aRowResult, idx++, 0);

        // A negative cost flags the row invalid; fields already set keep their values.
        if (gemsCost_ < 0)
        {
            pSqliteStatus.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeInvalidData;
            return;
        }

	}
	
	/// <summary>
	/// Same path rule as SCVGQuestItem.getResourceCheckPath.
	/// </summary>
	public override string getResourceCheckPath(int aResourceId)
	{
		if(aResourceId == 2)
		{
			return "/2/";
		}
		return GConstants.G_GRID_PRODUCT_RESOURCE_1_NAME + getResourceVersion(1);
	}

    public int getGemsCost()
    {
        return gemsCost_; 
    }
}

/// <summary>
/// Tree product; populate reads the eight columns of getQueryCols after the SCVGGridProduct
/// columns, in that exact order.
/// </summary>
public class SCVGTreeProduct : SCVGGridProduct
{	
	protected ELArray output_;
    protected int treeType_;
    protected ELArray polyPoints_; // Could be NULL
	protected string output_string_;
	
	// GameData Information
	protected int growing_time_;
	protected int growing_xp_;
    protected int speedup_cost_;
    protected int harvest_frequency_;
    private kGPremiumItemType speedup_currecny_;
    private ObstacleOperation withered_operation_;

	public static string getQueryCols()
	{
		return SCVGGridProduct.getQueryCols() + ",growing_time,speedup_cost,growing_xp,harvest_frequency,output,withered_operation,poly_points,tree_type";
	}
	
	public override void populate(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, System.Object aParentRef, System.Object aCustomObj)
	{
		base.populate(aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj);
		
		int idx = SCVGGridProduct.getQueryColCount();
		// GetInt32 is used without a NULL check here and for growing_xp, harvest_frequency and
		// tree_type, so those columns must hold integers.
		growing_time_ = aRowResult.GetInt32(idx++);
        
        string lTargetAction;
        if (!aRowResult.IsDBNull(idx++))
            lTargetAction = aRowResult.GetString(idx - 1);
        else
            lTargetAction = "";

        if (!String.IsNullOrEmpty(lTargetAction))
        {
            // Only the first record is used: its two fields are the speed-up currency type, cast
            // to kGPremiumItemType, and the cost. An empty column leaves both at their default
            // values.
            string[] lParts = lTargetAction.Split(new char[1] { VGConstants.VG_PARSE_RECORD_SAPERTOR }, StringSplitOptions.RemoveEmptyEntries);
            string[] lInfoParts = lParts[0].Split(new char[1] { VGConstants.VG_PARSE_FIELD_SEPERATOR }, StringSplitOptions.RemoveEmptyEntries);

            speedup_currecny_ = (kGPremiumItemType)VGUtil.getIntField(lInfoParts[0]);
            speedup_cost_ = VGUtil.getIntField(lInfoParts[1]);

            // A negative cost stops population, leaving later columns unread, including growing XP
            // and tree type.
            if (speedup_cost_ < 0)
            {
                pSqliteStatus.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeInvalidData;
                return;
            }
        }
		growing_xp_ = aRowResult.GetInt32(idx++);
		harvest_frequency_ = aRowResult.GetInt32(idx++);

        string lOutputString;
        if (!aRowResult.IsDBNull(idx++))
            lOutputString = aRowResult.GetString(idx - 1);
        else
            lOutputString = "";

		if(!String.IsNullOrEmpty(lOutputString))
		{
			// output_ stays null when the column is empty; getOutputString and getOutputCount
			// treat null as no entries.
			output_ = new ELArray();
			string[] lParts = lOutputString.Split(new char[1] { VGConstants.VG_PARSE_RECORD_SAPERTOR }, StringSplitOptions.RemoveEmptyEntries);
			foreach(string lPart in lParts)
			{
				SCVGOutputInfo info = new SCVGOutputInfo(lPart);
				output_.addValue(info);
			}
		}
        
        string lWitheredOperation;
        if (!aRowResult.IsDBNull(idx++))
            lWitheredOperation = aRowResult.GetString(idx - 1);
        else
            lWitheredOperation = "";

        if (!String.IsNullOrEmpty(lWitheredOperation))
        {
            string[] lParts = lWitheredOperation.Split(new char[1] { VGConstants.VG_PARSE_RECORD_SAPERTOR }, StringSplitOptions.RemoveEmptyEntries);
            // Only the first record builds the withered operation; an empty column leaves it null.
            withered_operation_ = new ObstacleOperation(lParts[0]);
        }
        
        string lPolyPoints;
        if (!aRowResult.IsDBNull(idx++))
            lPolyPoints = aRowResult.GetString(idx - 1); 
        else
            lPolyPoints = "";
		if(!String.IsNullOrEmpty(lPolyPoints))
		{
            polyPoints_ = new ELArray();
            string[] lParts = lPolyPoints.Split(new char[1] { VGConstants.VG_PARSE_RECORD_SAPERTOR }, StringSplitOptions.RemoveEmptyEntries);
            foreach(string lPart in lParts)
            {
				// Each record is an x and y float pair, turned into an SCPoint and appended in
				// column order.
				string[] lInfoParts = lPart.Split(new char[1] { VGConstants.VG_PARSE_FIELD_SEPERATOR }, StringSplitOptions.RemoveEmptyEntries);
				
				float x = VGUtil.getFloatField(lInfoParts[0]);
				float y = VGUtil.getFloatField(lInfoParts[1]);
				
				SCPoint lPoint = new SCPoint(x, y);
				polyPoints_.addValue(lPoint);
            }
		}
		
        treeType_ = aRowResult.GetInt32(idx++);
    }
    
    public ObstacleOperation getWitheredOperation()
    {
        return withered_operation_;
    }

	public int getTreeType()
	{
		return treeType_;
	}

	public ELArray getPolyPoints()
	{
		return polyPoints_;
	}

    public kGPremiumItemType getSpeedupCurrencyType()
    {
        return speedup_currecny_; 
    }

    public int getSpeedupCost()
    {
		return speedup_cost_;
    }
	
	public int getGrowingTime()
	{
		return growing_time_;
	}
	
	public int getHarvestFrequency()
	{
		return harvest_frequency_;
	}
	
	public int getGrowingXP()
	{
		return growing_xp_;
	}
	
	/// <summary>
	/// The loop overwrites lRetStr on each pass, so the result is the id of the last output entry,
	/// or empty when there is none.
	/// </summary>
	public string getOutputString()
	{
		int lCount = output_ != null ? output_.count() : 0;
        string lRetStr = "";
		for(int i=0;i<lCount; i++)
		{
			lRetStr = ((SCVGOutputInfo)output_.getValueAtIndex(i)).getId();
		}
		return lRetStr;
	}
	
	/// <summary>
	/// Sums quantities across all output entries; for example, entries of 2 and 3 give 5, and no
	/// outputs give 0.
	/// </summary>
	public int getOutputCount()
	{
		int lCount = output_ != null ? output_.count() : 0;
		int lRetCount = 0;
		for(int i=0;i<lCount; i++)
		{
			lRetCount += ((SCVGOutputInfo)output_.getValueAtIndex(i)).getQuantity();
		}
		return lRetCount;
	}
	
	public static int getQueryColCount()
	{
		// Eight matches the eight columns appended in getQueryCols.
		return SCVGGridProduct.getQueryColCount() + 8;
	}

}

/// <summary>
/// One storage upgrade level parsed from a record of nine fields: level, capacity, three
/// key-and-count pairs, then an image-update flag.
/// </summary>
public class SCVGUpgradeInfo : ELObject
{
    int upgradeLevel_;
    int upgradeCapacity_;
    int imageUpdateRequired_;
    int item1Count_;
    int item2Count_;
    int item3Count_;
    String item1Key_;
    String item2Key_;
    String item3Key_;

    public SCVGUpgradeInfo(String aCommaSepRow)
    {
        // Because empty entries are dropped, a blank field shifts later values left, and fewer
        // than nine non-empty fields makes the indexing throw.
        String[] lParts = aCommaSepRow.Split(new char[1] { VGConstants.VG_PARSE_FIELD_SEPERATOR }, StringSplitOptions.RemoveEmptyEntries);

        upgradeLevel_ = VGUtil.getIntField(lParts[0]);
        upgradeCapacity_ = VGUtil.getIntField(lParts[1]);
        item1Key_ = VGUtil.getStrField(lParts[2]);
        item1Count_ = VGUtil.getIntField(lParts[3]);
        item2Key_ = VGUtil.getStrField(lParts[4]);
        item2Count_ = VGUtil.getIntField(lParts[5]);
        item3Key_ = VGUtil.getStrField(lParts[6]);
        item3Count_ = VGUtil.getIntField(lParts[7]);
        imageUpdateRequired_ = VGUtil.getIntField(lParts[8]);
    }

    public int getItem1Count()
    {
        return item1Count_;
    }

    public int getItem2Count()
    {
        return item2Count_;
    }

    public int getItem3Count()
    {
        return item3Count_;
    }

    public String getItem1Key()
    {
        return item1Key_; 
    }

    public String getItem2Key()
    {
       return item2Key_; 
    }

    public String getItem3Key()
    {
        return item3Key_;
    }

    public int getUpgradeLevel()
    {
        return upgradeLevel_;
    }

    /// <summary>
    /// Any positive flag value counts as true; 0 and negative values are false.
    /// </summary>
    public bool isImageUpdateRequired()
    {
        if (imageUpdateRequired_ > 0)
            return true;
        else
            return false;
    }

    public int getUpgradeCapacity()
    {
        return upgradeCapacity_;
    }
}

/// <summary>
/// Base for items read from the game-data database; it consumes the 13 shared columns and keeps the
/// static lookup maps.
/// </summary>
public class VGObject : ELSqliteDbObject
{
    public int id_;
    //holds  resources version
    public ELMapI resourceInfo_;
    /// <summary>
    /// Shared by all instances and keyed by strings such as "3_7" for a category and "3_7_12" for a
    /// product; getObjectForKey reads it, and freeAccessMap empties it.
    /// </summary>
    public static ELMap sVGAccessMap_ = new ELMap();
    public static ELMapI sVGStoresMap_ = new ELMapI();

    /// <summary>
    /// The ten localized names, in the order listed by getAllNames.
    /// </summary>
    public string[] AllNames;
    public static string temp="" ;

    private string name_;

    public VGObject()
    {
    }

    public virtual string getPath(string key)
    {
        return "";
    }

    public virtual string getPath()
    {
        return id_.ToString();
    }

    public static int getQueryColCount()
    {
        // Ten name columns plus id, local name and resource info make 13, the index at which
        // subclasses start reading.
        return 13; 
    }

    public static string getAllNames()
    {
        // The trailing comma lets getQueryCols append "_id," straight after this list.
        return "_name,_name_de,_name_jp,_name_zh_smpl,_name_id,_name_pt,_name_zh_hant,_name_es,_name_ru,_name_fr,";
    }
    
    public override void processQuery(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, System.Object aParentRef, System.Object aCustomObj)
    {
        // This override only logs; rows are read through populate.
        UnityEngine.Debug.Log("Attention Required ");
    }
    
    /// <summary>
    /// Columns 0 to 9 fill AllNames, then column 10 is the id, 11 the name and 12 the packed
    /// resource info; after the loop i is 10, where the id read starts.
    /// </summary>
    public override void populate(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, System.Object aParentRef, System.Object aCustomObj)
    {
        short i = 0; 
        AllNames= new string[10];
        for (i = 0; i < 10; i++)
        {
            if (!aRowResult.IsDBNull(i))
                AllNames[i] = aRowResult.GetString(i);
            else
                AllNames[i] = "";
        }
        resourceInfo_ = new ELMapI();
        // GetInt32 has no NULL check here, so the id column must be set.
        id_ = aRowResult.GetInt32(i++);

        // A NULL name leaves name_ unchanged, which is null on a new object.
        if (!aRowResult.IsDBNull(i++))
            name_ = aRowResult.GetString(i - 1);
        
        string resource_info_str="";
        
        if (!aRowResult.IsDBNull(i))
            resource_info_str = aRowResult.GetString(i++);
        else
        {
            resource_info_str = "";
            SC.Log("DB NULL VGObject:Populate ");
        }
        
        // Each record builds a VGResourceInfo stored under its own id, which getResourceVersion
        // later looks up.
        if (!resource_info_str.Equals(""))
        {
            string[] lParts = resource_info_str.Split(new char[1] { VGConstants.VG_PARSE_RECORD_SAPERTOR }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string lPart in lParts)
            {
                VGResourceInfo info = new VGResourceInfo(lPart);
                resourceInfo_.setKeyValue(info.getID(), info);
            }
        }
        SC.Log("VGObject:populate");
        
    }

    public static string getQueryCols()
    {
        return getAllNames() + "_id," + VGLoadUtil.getLocalName("_name") + ",_resource_info";
    }
    
    public static VGObject getObjectForKey(string aKey)
    {
        return (VGObject)sVGAccessMap_.getValueForKey(aKey);
    }
    
    public virtual string getName()
    {
        return name_;
    }

    public virtual string getResourceCheckPath(int aResourceId)
    {
        return "";
    }

    /// <summary>
    /// Returns the stored version for the resource id, or -1 when no resource info exists or the id
    /// is absent.
    /// </summary>
    public int getResourceVersion(int aResourceId)
    {
        VGResourceInfo lInfo = null;
        if(resourceInfo_ != null)
            lInfo = (VGResourceInfo)resourceInfo_.getValueForKey(aResourceId);
        if (lInfo != null)
            return lInfo.getVersion();

        return -1;
    }

    /// <summary>
    /// Builds the key "store_category"; for example, store 3 and category 7 look up "3_7".
    /// </summary>
    public static VGCategory getCategory(int aStoreId, int aCatId)
    {
        return (VGCategory)getObjectForKey(aStoreId + "_" + aCatId);
    }

    public virtual int getID()
    {
        return id_;
    }

    public virtual string getKey()
    {
        return id_.ToString();
    }

    /// <summary>
    /// The product key adds the item id, for example "3_7_12"; the cast assumes the entry under
    /// that key is a VGProduct.
    /// </summary>
    public static VGProduct getProduct(int aStoreId, int aCatId, int anItemId)
    {
        return (VGProduct)getObjectForKey(aStoreId + "_" + aCatId + "_" + anItemId);
    }

    /// <summary>
    /// Clears both static lookup maps together.
    /// </summary>
    public static void freeAccessMap()
    {
        sVGAccessMap_.emptyMap();
        sVGStoresMap_.emptyMap();
    }
}

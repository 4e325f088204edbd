/*
 * Defines store catalogue records that are loaded from SQLite rows, plus small value objects
 * parsed from delimited text. Each row-backed class pairs a static getQueryCols and
 * getQueryColCount with a populate override. The column list extends a parent's list, and populate
 * calls the base first, then reads its own columns by position, starting at getQueryColCount()
 * minus the number of columns it adds. Packed text columns are split on the record separator into
 * entries and on the field separator into fields. SCVGOperationsStore.processQuery loads its
 * categories into SCVGOperationsCategory, which picks a product class by category id and queries
 * that category's product table.
 */
using UnityEngine;
using System;
using System.Text;
using System.Data;
using System.Collections.Concurrent;
using System.Globalization;

#region   SCStoreMetaDataPacks

/// <summary>
/// One parsed entry of four separator-delimited fields: store id, category id, item id and
/// quantity. RemoveEmptyEntries drops empty fields, so a blank field shifts the later ones left. A
/// row with fewer than four non-empty fields throws IndexOutOfRangeException in the constructor.
/// </summary>
public class SCVGInputInfo : ELObject
{
    private Int32 storeId_;
    private Int32 catId_;
    private Int32 itemId_;
    private Int32 quantity_;

    public SCVGInputInfo(String aCommaSepRow)
    {
        String[] tokens = aCommaSepRow.Split(new char[] { VGConstants.VG_PARSE_FIELD_SEPERATOR }, StringSplitOptions.RemoveEmptyEntries);

        storeId_ = VGUtil.getIntField(tokens[0]);
        catId_ = VGUtil.getIntField(tokens[1]);
        itemId_ = VGUtil.getIntField(tokens[2]);
        quantity_ = VGUtil.getIntField(tokens[3]);
    }

    /// <summary>
    /// Joins the positive ids with underscores and skips any id that is zero or negative. Store 3,
    /// category 0, item 12 gives "3_12". Store 0 with category 5 gives "_5", with a leading
    /// underscore, because only the store branch starts the key without a separator. All ids zero
    /// gives "".
    /// </summary>
    public String getId()
    {
        String sk = "";

        if (storeId_ > 0)
        {
            sk = storeId_.ToString();
        }
        if (catId_ > 0)
        {
            sk = sk + "_" + catId_;
        }
        if (itemId_ > 0)
        {
            sk = sk + "_" + itemId_;
        }
        return sk;
    }

    public int getQuantity()
    {
        return quantity_;
    }
}

/// <summary>
/// Same four-field layout as SCVGInputInfo (store, category, product, quantity). SCVGMakerProduct
/// builds one of these for each record of its operations column.
/// </summary>
public class SCVGMakerOperations : ELObject
{
    private Int32 store_id_;
    private Int32 category_id_;
    private Int32 product_id_;
    private Int32 quantity_;

    public SCVGMakerOperations(String aCommaSepRow)
    {
        String[] tokens = aCommaSepRow.Split(new char[] { VGConstants.VG_PARSE_FIELD_SEPERATOR }, StringSplitOptions.RemoveEmptyEntries);

        store_id_ = VGUtil.getIntField(tokens[0]);
        category_id_ = VGUtil.getIntField(tokens[1]);
        product_id_ = VGUtil.getIntField(tokens[2]);
        quantity_ = VGUtil.getIntField(tokens[3]);
    }
    /// <summary>
    /// Builds the key the same way as SCVGInputInfo.getId. Store 2, category 7, product 15 gives
    /// "2_7_15". A non-positive id is left out together with its underscore.
    /// </summary>
    public String getId()
    {
        String sk = "";

        if (store_id_ > 0)
        {
            sk = "" + store_id_;
        }
        if (category_id_ > 0)
        {
            sk = sk + "_" + category_id_;
        }
        if (product_id_ > 0)
        {
            sk = sk + "_" + product_id_;
        }

        return sk;
    }
    public Int32 getStoreId()
    {
        return store_id_;
    }

    public Int32 getCatId()
    {
        return category_id_;
    }

    public Int32 getProdId()
    {
        return product_id_;
    }

    public Int32 getQuantity()
    {
        return quantity_;
    }
}

/// <summary>
/// An item row extended by five visitor columns: dialog text, walking speed, idle interval, success
/// rate and coin multiplier.
/// </summary>
public class SCVGNpcVisitor : VGItem
{
    String dialog_text;
    Double walking_Speed;
    Double idle_interval;
    Int32 success_rate;
    Double coin_multiplier;

    public static String getQueryCols()
    {
        // The five names must stay in the same order as the reads in populate, because populate
        // reads by column position, not by name.
        return VGItem.getQueryCols() + ",dialog_text, walking_speed, idle_interval, success_rate, coin_multiplier";
    }

    public static Int32 getQueryColCount()
    {
        return VGObject.getQueryColCount() + 5;
    }

    public override void populate(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
    {
        base.populate(aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj);

        // The start position is VGObject.getQueryColCount(), since the method adds 5 and this line
        // takes 5 away. If that count were 10, the five values would come from columns 10 to 14.
        // The select list must therefore place these columns right after that many base columns.
        Int32 i = getQueryColCount() - 5;

        // Empty text is passed as the default for the dialog. Every numeric field here passes 1 as
        // its default.
        dialog_text = ELSqliteDbObject.getStringVal(aRowResult, i++, "");
        walking_Speed = ELSqliteDbObject.getDoubleVal(aRowResult, i++, 1);
        idle_interval = ELSqliteDbObject.getDoubleVal(aRowResult, i++, 1);
        success_rate = ELSqliteDbObject.getIntVal(aRowResult, i++, 1);
        coin_multiplier = ELSqliteDbObject.getDoubleVal(aRowResult, i++, 1);
    }

    public String getDialogText()
    {
        return dialog_text;
    }

    public Double getWalkingSpeed()
    {
        return walking_Speed;
    }

    public Double getIdleInterval()
    {
        return idle_interval;
    }

    public Int32 getSuccessRate()
    {
        return success_rate;
    }

    /// <summary>
    /// Resource id 2 maps to the fixed path "/2/". Every other id, such as 1 or 3, returns the
    /// resource-1 name joined to the version of resource 1, whatever id was passed.
    /// </summary>
    public override String getResourceCheckPath(Int32 aResourceId)
    {
        if (aResourceId == 2)
        {
            return "/2/";
        }
        return GConstants.G_GRID_PRODUCT_RESOURCE_1_NAME + getResourceVersion(1);
    }

    public Double getCoinMultiplier()
    {
        return coin_multiplier;
    }
}

/// <summary>
/// An item row extended by an XP multiplier and a coin multiplier. Both are read with 1 as the
/// default value.
/// </summary>
public class SCVGOrderClient : VGItem
{
    Double xp_multiplier;
    Double coin_multiplier;
    public static String getQueryCols()
    {
        return VGItem.getQueryCols() + ",xp_multiplier, coin_multiplier";
    }

    public static Int32 getQueryColCount()
    {
        return VGObject.getQueryColCount() + 2;
    }

    public override void populate(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
    {
        base.populate(aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj);

        // As in SCVGNpcVisitor, this works out to VGObject.getQueryColCount(), so the two
        // multipliers are read from the two columns at that position.
        Int32 i = getQueryColCount() - 2;

        xp_multiplier = ELSqliteDbObject.getDoubleVal(aRowResult, i++, 1);
        coin_multiplier = ELSqliteDbObject.getDoubleVal(aRowResult, i++, 1);
    }

    public Double getXpMultiplier()
    {
        return xp_multiplier;
    }

    public Double getCoinMultiplier()
    {
        return coin_multiplier;
    }

    /// <summary>
    /// Returns the same paths as SCVGNpcVisitor: "/2/" for id 2, and the resource-1 name plus its
    /// version for any other id.
    /// </summary>
    public override String getResourceCheckPath(Int32 aResourceId)
    {
        if (aResourceId == 2)
        {
            return "/2/";
        }

        return GConstants.G_GRID_PRODUCT_RESOURCE_1_NAME + getResourceVersion(1);
    }

    /// <summary>
    /// This takes Int16, so it overloads rather than overrides the Int32 form; it hands on to it.
    /// </summary>
    public virtual String getResourceCheckPath(Int16 aResourceId)
    {
        return getResourceCheckPath((Int32)aResourceId);
    }
}

/// <summary>
/// An integer grid point, built either from two values or from an "x&lt;field separator&gt;y"
/// string.
/// </summary>
public class SCVGPathPoints : ELObject
{
    private Int32 x_;
    private Int32 y_;

    public SCVGPathPoints(Int32 x, Int32 y)
    {

        x_ = x;
        y_ = y;
    }

    /// <summary>
    /// The first two non-empty fields become x and y, and any further fields are ignored. A string
    /// with fewer than two fields throws IndexOutOfRangeException.
    /// </summary>
    public SCVGPathPoints(String aCommaSepRow)
    {

        String[] tokens = aCommaSepRow.Split(new char[] { VGConstants.VG_PARSE_FIELD_SEPERATOR }, StringSplitOptions.RemoveEmptyEntries);

        x_ = VGUtil.getIntField(tokens[0]);
        y_ = VGUtil.getIntField(tokens[1]);
    }

    public Int32 getX()
    {
        return x_;
    }

    public Int32 getY()
    {
        return y_;
    }
}

/// <summary>
/// A grid product row for an animal. It carries movement, energy and action settings, a JSON action
/// table, JSON ticket costs, a list of autonomous state names and XP cooldown values.
/// </summary>
public class SCVGPetProduct : SCVGGridProduct
{
    Int32 animalSubType_;
    Int32 animalType_;
    Int32 energyLastDurationTime_;
    Int32 minActionLoop_;
    Int32 maxActionLoop_;
    float walkingSpeed_;
    float runningSpeed_;
    float highEnergyThreshold_;
    float lowEnergyThreshold_;
    Int32 minDistance_;
    ELMap actionTable_;
    ELArray autonomousStates_;
    ELMap costInTickets_;
    Int32 xpCoolingTime_;
    Int32 xpCoolingTimeRewardXps_;

    public static String getQueryCols()
    {
        // This list and the count below build on SCVGProduct's columns, although the class extends
        // SCVGGridProduct. Its fifteen names must stay in the order populate reads them:
        // purchase_ticket_cost feeds costInTickets_, and autonomy_states feeds autonomousStates_.
        return SCVGProduct.getQueryCols() + ",animal_type,animal_sub_type,energy_last_duration,walking_speed,running_speed," +
            "min_action_loop,max_action_loop,high_energy_threshold,low_energy_threshold," +
            "min_distance,action_table,purchase_ticket_cost,autonomy_states,xp_cooling_time,xp_cooling_time_reward_xps";
    }

    public static Int32 getQueryColCount()
    {
        return SCVGProduct.getQueryColCount() + 15;
    }

    public override void populate(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
    {
        base.populate(aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj);

        // This works out to SCVGProduct.getQueryColCount(), so the fifteen values are read from
        // the columns right after SCVGProduct's set.
        Int32 i = getQueryColCount() - 15;
        animalType_ = ELSqliteDbObject.getIntVal(aRowResult, i++, 0);
        animalSubType_ = ELSqliteDbObject.getIntVal(aRowResult, i++, 0);
        energyLastDurationTime_ = ELSqliteDbObject.getIntVal(aRowResult, i++, 0);
        // Speeds and thresholds are read as doubles and narrowed to float, which can lose
        // precision beyond about seven significant digits.
        walkingSpeed_ = (float)ELSqliteDbObject.getDoubleVal(aRowResult, i++, 0);
        runningSpeed_ = (float)ELSqliteDbObject.getDoubleVal(aRowResult, i++, 0);
        minActionLoop_ = ELSqliteDbObject.getIntVal(aRowResult, i++, 0);
        maxActionLoop_ = ELSqliteDbObject.getIntVal(aRowResult, i++, 0);
        highEnergyThreshold_ = (float)ELSqliteDbObject.getDoubleVal(aRowResult, i++, 0);
        lowEnergyThreshold_ = (float)ELSqliteDbObject.getDoubleVal(aRowResult, i++, 0);
        minDistance_ = ELSqliteDbObject.getIntVal(aRowResult, i++, 0);

        // Each JSON column defaults to "{}", has its escape characters stripped by VGUtil, and is
        // then parsed into an ELMap.
        String strActionTable = ELSqliteDbObject.getStringVal(aRowResult, i++, "{}");
        strActionTable = VGUtil.removeEscapeCharactors(strActionTable);
        actionTable_ = ELJsonUtil.createELMapFromString(strActionTable);

        String strCostInTickets = ELSqliteDbObject.getStringVal(aRowResult, i++, "{}");
        strCostInTickets = VGUtil.removeEscapeCharactors(strCostInTickets);
        costInTickets_ = ELJsonUtil.createELMapFromString(strCostInTickets);

        // Check if the buyCost in ticket has negative number.
        if (costInTickets_ != null)
        {
            // Despite its name, costKeys holds the map's values, which are the ticket amounts. A
            // value that is not an integer reads as the default 0 and passes the check.
            ELArray costKeys = costInTickets_.getAllValuesN();
            Int32 costNums = costKeys.count();

            for (Int32 ii = 0; ii < costNums; ii++)
            {
                // Any negative amount, for example -1 in {"a":5,"b":-1}, marks the row as invalid
                // data and stops populate. autonomousStates_ and the two cooldown fields are then
                // never read and keep their default values.
                if (costKeys.getIntValueAtIndex(ii, 0) < 0)
                {
                    pSqliteStatus.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeInvalidData;
                    return;
                }
            }
        }

        // A NULL autonomy column is treated as empty text. i is advanced inside the IsDBNull call,
        // so GetString has to read i - 1.
        String temp2 = "";
        if (!aRowResult.IsDBNull(i++))
        {
            temp2 = aRowResult.GetString(i - 1);
        }
        else
        {
            temp2 = "";
        }
        // Each record-separated entry becomes an ELString. When the column is empty or NULL,
        // autonomousStates_ stays null rather than becoming an empty array, so callers must check
        // for null.
        if (!String.IsNullOrEmpty(temp2))
        {
            autonomousStates_ = new ELArray();
            String[] itemgrpsStr = temp2.Split(new char[] { VGConstants.VG_PARSE_RECORD_SAPERTOR }, StringSplitOptions.RemoveEmptyEntries);
            for (Int32 jj = 0; jj < itemgrpsStr.Length; jj++)
            {
                if (itemgrpsStr[jj] != "")
                {
                    ELString state = new ELString(itemgrpsStr[jj]);
                    autonomousStates_.addValue(state);
                }
            }
        }

        // Reading continues at the column after autonomy_states, which is the last two of the
        // fifteen columns.
        xpCoolingTime_ = ELSqliteDbObject.getIntVal(aRowResult, i++, 0);
        xpCoolingTimeRewardXps_ = ELSqliteDbObject.getIntVal(aRowResult, i++, 0);
    }

    public Int32 getAnimalType()
    {
        return animalType_;
    }

    public Int32 getAnimalSubType()
    {
        return animalSubType_;
    }

    public Int32 getEnergyLastDurationTime()
    {
        return energyLastDurationTime_;
    }

    public Int32 getMinActionLoop()
    {
        return minActionLoop_;
    }

    public Int32 getMaxActionLoop()
    {
        return maxActionLoop_;
    }
    public Int32 getMinDistance()
    {
        return minDistance_;
    }
    public float getWalkingSpeed()
    {
        // Adds a random offset from UnityEngine.Random.Range(0.1f, 0.3f) on every call, so
        // repeated calls differ. A stored speed of 1.5 yields a value between 1.6 and 1.8.
        return walkingSpeed_ + UnityEngine.Random.Range(0.1f, 0.3f);
    }

    public float getRunningSpeed()
    {
        // Gets the same random 0.1 to 0.3 offset as getWalkingSpeed, drawn fresh on each call.
        return runningSpeed_ + UnityEngine.Random.Range(0.1f, 0.3f);
    }

    public float getLowEnergyThreshold()
    {
        return lowEnergyThreshold_;
    }

    public float getHighEnergyThreshold()
    {
        return highEnergyThreshold_;
    }

    public ELMap getActionTable()
    {
        return actionTable_;
    }

    public ELArray getAutonomousStates()
    {
        return autonomousStates_;
    }

    public ELMap getCostInTickets()
    {
        return costInTickets_;
    }

    public Int32 getXpCoolingTime()
    {
        return xpCoolingTime_;
    }

    public Int32 getXpCoolingTimeRewardXps()
    {
        return xpCoolingTimeRewardXps_;
    }

}

/// <summary>
/// A grid product row for an animal enclosure. It holds capacity, animal type, fencing, area sizes,
/// the accepted feed entries and the JSON feeding-bowl settings.
/// </summary>
public class SCVGPetHouseProduct : SCVGGridProduct
{
    Int32 animalCount_;
    Int32 animalType_;
    Boolean isFenced_;
    ELArray feedInfo_;
    ELMap feedingBowlInfo_;
    Int32 playingArea_;
    Int32 restingArea_;

    public static String getQueryCols()
    {
        // The seven names must stay in the order populate reads them. Note that resting_area comes
        // before playing_area.
        return SCVGGridProduct.getQueryCols() + ",animal_count,animal_type,is_fenced,resting_area,playing_area,feed_info,feeding_bowl_info";
    }

    public static Int32 getQueryColCount()
    {
        return SCVGGridProduct.getQueryColCount() + 7;
    }

    public override void populate(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
    {
        base.populate(aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj);

        Int32 i = getQueryColCount() - 7;
        // The animal count defaults to -1, not 0, when the column gives no value. getLimitCount
        // returns this field.
        animalCount_ = ELSqliteDbObject.getIntVal(aRowResult, i++, -1);
        animalType_ = ELSqliteDbObject.getIntVal(aRowResult, i++, 0);
        // Any non-zero value means fenced, so both 1 and 2 read as true.
        isFenced_ = ELSqliteDbObject.getIntVal(aRowResult, i++, 0) == 0 ? false : true;
        restingArea_ = ELSqliteDbObject.getIntVal(aRowResult, i++, 0);
        playingArea_ = ELSqliteDbObject.getIntVal(aRowResult, i++, 0);

        String feedInfos;
        // Each record of the feed column becomes an SCVGFeedInfo. When the column is NULL or
        // empty, feedInfo_ stays null.
        if (!aRowResult.IsDBNull(i++))
        {
            feedInfos = aRowResult.GetString(i - 1);
        }
        else
        {
            feedInfos = "";
        }
        if (!String.IsNullOrEmpty(feedInfos))
        {
            feedInfo_ = new ELArray();
            String[] itemgrpsStr = feedInfos.Split(new char[] { VGConstants.VG_PARSE_RECORD_SAPERTOR }, StringSplitOptions.RemoveEmptyEntries);
            for (Int32 jj = 0; jj < itemgrpsStr.Length; jj++)
            {
                SCVGFeedInfo feedingInfo = new SCVGFeedInfo(itemgrpsStr[jj]);
                feedInfo_.addValue(feedingInfo);
            }
        }
        // The feeding-bowl column is the seventh and last column. It defaults to "{}" and is
        // parsed into an ELMap in the same way as the pet product's JSON columns.
        String strFeedingBowlInfo = ELSqliteDbObject.getStringVal(aRowResult, i++, "{}");
        strFeedingBowlInfo = VGUtil.removeEscapeCharactors(strFeedingBowlInfo);
        feedingBowlInfo_ = ELJsonUtil.createELMapFromString(strFeedingBowlInfo);
    }

    public Int32 getLimitCount()
    {
        return animalCount_;
    }

    public Int32 getAnimalType()
    {
        return animalType_;
    }

    public Boolean getIsFenced()
    {
        return isFenced_;
    }

    public ELArray getFeedInfo()
    {
        return feedInfo_;
    }

    public ELMap getFeedingBowlInfo()
    {
        return feedingBowlInfo_;
    }

    public Int32 getPlayingArea()
    {
        return playingArea_;
    }

    public Int32 getRestingArea()
    {
        return restingArea_;
    }
}

/// <summary>
/// A grid product row for a production building. It holds slot counts, the operations it can run,
/// construction time and speed-up cost, per-slot purchase info, a maximum count, boost settings and
/// an output location.
/// </summary>
public class SCVGMakerProduct : SCVGGridProduct
{
    Int32 total_slots_;
    Int32 available_slots_;
    Int32 construction_time_;
    Int32 boostUpDuration_;
    Int32 boostUpPrice_;
    Int32 boostUpFactor_;
    Int32 makers_type_;
    ELArray slots_info_;
    ELArray operations_;
    Int32 max_count_;

    kGPremiumItemType construction_speedup_cost_type_;
    Int32 construction_speedup_cost_;
	Vector2 output_location_;

    public static String getQueryCols()
    {
        // Twelve names are listed here, while the count below adds nine. populate starts at
        // SCVGGridProduct.getQueryColCount() and reads all twelve in this order, so the reads must
        // keep pace with this list.
        return SCVGGridProduct.getQueryCols() + ",total_slots,available_slots,operations,construction_time,construction_speedup_cost,makers_type,slots_info,max_count,_boostUpDuration,_boostUpPrice,_boostUpFactor,output_location";
    }

    public static Int32 getQueryColCount()
    {
        return SCVGGridProduct.getQueryColCount() + 9;
    }

    public override void populate(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
    {
        base.populate(aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj);
        Int32 i = getQueryColCount() - 9;
        total_slots_ = ELSqliteDbObject.getIntVal(aRowResult, i++, 0);
        available_slots_ = ELSqliteDbObject.getIntVal(aRowResult, i++, 0);

        // Each record of the operations column becomes an SCVGMakerOperations of four fields. When
        // the column is NULL or empty, operations_ stays null.
        String aStrOp;
        if (!aRowResult.IsDBNull(i++))
        {
            aStrOp = aRowResult.GetString(i - 1);
        }
        else
        {
            aStrOp = "";
        }

        if (!String.IsNullOrEmpty(aStrOp))
        {
            operations_ = new ELArray();
            String[] itemgrpsStr = aStrOp.Split(new char[] { VGConstants.VG_PARSE_RECORD_SAPERTOR }, StringSplitOptions.RemoveEmptyEntries);
            for (Int32 jj = 0; jj < itemgrpsStr.Length; jj++)
            {
                SCVGMakerOperations operation = new SCVGMakerOperations(itemgrpsStr[jj]);
                operations_.addValue(operation);
            }
        }
        construction_time_ = ELSqliteDbObject.getIntVal(aRowResult, i++, 0);


        String strConstructionCost;
        if (!aRowResult.IsDBNull(i++))
        {
            strConstructionCost = aRowResult.GetString(i - 1);
        }
        else
        {
            strConstructionCost = "";
        }

        // Only the first record of the cost column is used, read as "type<field separator>amount".
        // A row of type 1 and amount 50 gives premium type 1 with a cost of 50.
        if (!String.IsNullOrEmpty(strConstructionCost))
        {
            String[] itemgrp = strConstructionCost.Split(new char[] { VGConstants.VG_PARSE_RECORD_SAPERTOR }, StringSplitOptions.RemoveEmptyEntries)[0].Split(new char[] { VGConstants.VG_PARSE_FIELD_SEPERATOR }, StringSplitOptions.RemoveEmptyEntries);
            construction_speedup_cost_type_ = (kGPremiumItemType)VGUtil.getIntField(itemgrp[0]);
            construction_speedup_cost_ = VGUtil.getIntField(itemgrp[1]);
            // A negative speed-up cost marks the row invalid and stops populate. The makers type,
            // slots, max count, boost values and output location are then left unread.
            if (construction_speedup_cost_ < 0)
            {
                pSqliteStatus.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeInvalidData;
                return;
            }
        }

        makers_type_ = ELSqliteDbObject.getIntVal(aRowResult, i++, 0);

        String aStrSlotsInfo;
        if (!aRowResult.IsDBNull(i++))
        {
            aStrSlotsInfo = aRowResult.GetString(i - 1);
        }
        else
        {
            aStrSlotsInfo = "";
        }

        // Each slot record becomes an SCVGSlotsInfo. The first slot with a negative price marks
        // the row invalid and returns; slots added before it remain in slots_info_.
        if (!String.IsNullOrEmpty(aStrSlotsInfo))
        {
            slots_info_ = new ELArray();
            String[] itemgrpsStr = aStrSlotsInfo.Split(new char[] { VGConstants.VG_PARSE_RECORD_SAPERTOR }, StringSplitOptions.RemoveEmptyEntries);
            for (Int32 jj = 0; jj < itemgrpsStr.Length; jj++)
            {
                SCVGSlotsInfo slotInfo = new SCVGSlotsInfo(itemgrpsStr[jj]);
                if (slotInfo.getPrice() < 0)
                {
                    pSqliteStatus.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeInvalidData;
                    return;
                }
                slots_info_.addValue(slotInfo);
            }
        }

        max_count_ = ELSqliteDbObject.getIntVal(aRowResult, i++, 0);
        // The boost duration is read as a double and truncated toward zero, so 2.9 becomes 2.
        boostUpDuration_ = (int)ELSqliteDbObject.getDoubleVal(aRowResult, i++, 0);
        boostUpPrice_ = ELSqliteDbObject.getIntVal(aRowResult, i++, 0);
        boostUpFactor_ = ELSqliteDbObject.getIntVal(aRowResult, i++, 0);


        String aStrOutputLoc;
        if (!aRowResult.IsDBNull(i++))
        {
            aStrOutputLoc = aRowResult.GetString(i - 1);
        }
        else
        {
            aStrOutputLoc = "";
        }

        // The output location is "x<field separator>y"; float.Parse uses the invariant culture, and
        // with no value the location stays at (0, 0).
        if (!String.IsNullOrEmpty(aStrOutputLoc))
        {
            String[] itemgrpsStr = aStrOutputLoc.Split(new char[] { VGConstants.VG_PARSE_FIELD_SEPERATOR }, StringSplitOptions.RemoveEmptyEntries);
            output_location_ = new Vector2(float.Parse(itemgrpsStr[0], CultureInfo.InvariantCulture), float.Parse(itemgrpsStr[1], CultureInfo.InvariantCulture));
        }

    }

	public Vector2 getOutputLocation()
	{
		return output_location_;
	}

    public Int32 getTotalSlots()
    {
        return total_slots_;
    }
    public Int32 getAvailableSlots()
    {
        return available_slots_;
    }
    public Int32 getConstructionTime()
    {
        return construction_time_;
    }
    public Int32 getBoostUpDuration()
    {
        return boostUpDuration_;
    }
    public Int32 getBoostUpPrice()
    {
        return boostUpPrice_;
    }
    public Int32 getBoostUpFactor()
    {
        return boostUpFactor_;
    }
    public Int32 getMakersType()
    {
        return makers_type_;
    }
    public ELArray getOperations()
    {
        return operations_;
    }
    public ELArray getSlotsInfo()
    {
        return slots_info_;
    }

    public Int32 getMaxCount()
    {
        return max_count_;
    }

    public Int32 getConstructionSpeedupCost()
    {
        return construction_speedup_cost_;
    }

    public kGPremiumItemType getConstructionSpeedupCostType()
    {
        return construction_speedup_cost_type_;
    }
}

/// <summary>
/// An operation product that adds one integer type column to the storage-operation columns.
/// </summary>
public class SCVGObstacleProduct : SCVGOperationProduct
{
    Int32 type_;

    public static String getQueryCols()
    {
        // The columns and the count come from SCVGStorageOperationProduct, so the type value is
        // read from the column just after that set.
        return SCVGStorageOperationProduct.getQueryCols() + ",type";
    }

    public static Int32 getQueryColCount()
    {
        return SCVGStorageOperationProduct.getQueryColCount() + 1;
    }

    public override void populate(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
    {
        base.populate(aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj);

        Int32 i = getQueryColCount() - 1;
        type_ = ELSqliteDbObject.getIntVal(aRowResult, i++, 0);
    }
}

/// <summary>
/// A storage-operation product row extended by processing time, order rewards and train-order
/// settings.
/// </summary>
public class SCVGOutputProducts : SCVGStorageOperationProduct
{
    Int32 processing_time_;
    Int32 orderRewardCoins_;
    Int32 orderRewardXps_;
    Int32 trainOrderCarType_;
    String trainOrderGroup_;

    public static String getQueryCols()
    {
        // Xp is listed before coins, and populate reads them in that order. Swapping either place
        // alone would swap the two rewards.
        return SCVGStorageOperationProduct.getQueryCols() +
            ",processing_time,order_reward_xp_,order_reward_coins_,train_order_car_type_,train_order_group_";
    }

    public static Int32 getQueryColCount()
    {
        return SCVGStorageOperationProduct.getQueryColCount() + 5;
    }

    public override void populate(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
    {
        base.populate(aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj);

        // This starts at SCVGStorageOperationProduct.getQueryColCount(), then reads the five
        // columns in list order. The train order group defaults to an empty string.
        Int32 i = getQueryColCount() - 5;

        processing_time_ = ELSqliteDbObject.getIntVal(aRowResult, i++, 0);
        orderRewardXps_ = ELSqliteDbObject.getIntVal(aRowResult, i++, 0);
        orderRewardCoins_ = ELSqliteDbObject.getIntVal(aRowResult, i++, 0);
        trainOrderCarType_ = ELSqliteDbObject.getIntVal(aRowResult, i++, 0);
        trainOrderGroup_ = ELSqliteDbObject.getStringVal(aRowResult, i++, "");
    }

    public override Int32 getOrderRewardXps()
    {
        return orderRewardXps_;
    }

    public override Int32 getOrderRewardCoins()
    {
        return orderRewardCoins_;
    }

    public override String getTrainOrderGroup()
    {
        return trainOrderGroup_;
    }
}

/// <summary>
/// One output entry with the same four-field layout and key rules as SCVGMakerOperations.
/// </summary>
public class SCVGOutputInfo : ELObject
{
    private Int32 store_id_;
    private Int32 category_id_;
    private Int32 product_id_;
    private Int32 quantity_;

    public SCVGOutputInfo(String aCommaSepRow)
    {
        String[] tokens = aCommaSepRow.Split(new char[] { VGConstants.VG_PARSE_FIELD_SEPERATOR }, StringSplitOptions.RemoveEmptyEntries);

        store_id_ = VGUtil.getIntField(tokens[0]);
        category_id_ = VGUtil.getIntField(tokens[1]);
        product_id_ = VGUtil.getIntField(tokens[2]);
        quantity_ = VGUtil.getIntField(tokens[3]);
    }

    public Int32 getStoreId()
    {
        return store_id_;
    }

    public Int32 getCatId()
    {
        return category_id_;
    }

    public Int32 getProdId()
    {
        return product_id_;
    }

    public Int32 getQuantity()
    {
        return quantity_;
    }

    /// <summary>
    /// Positive ids are joined with underscores, so store 1, category 0, product 9 gives "1_9".
    /// </summary>
    public String getId()
    {
        String sk = "";

        if (store_id_ > 0)
        {
            sk = "" + store_id_;
        }
        if (category_id_ > 0)
        {
            sk = sk + "_" + category_id_;
        }
        if (product_id_ > 0)
        {
            sk = sk + "_" + product_id_;
        }

        return sk;
    }
}

/// <summary>
/// An item row with no extra columns. It only overrides the resource path so that id 2 maps to
/// "/2/" and every other id maps to the resource-1 path.
/// </summary>
public class SCVGMetaJson : VGItem
{
    public static String getQueryCols()
    {
        return VGItem.getQueryCols();
    }

    public static Int32 getQueryColCount()
    {
        return VGObject.getQueryColCount();
    }

    public override void populate(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
    {
        base.populate(aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj);
    }

    public override String getResourceCheckPath(Int32 aResourceId)
    {
        if (aResourceId == 2)
        {
            return "/2/";
        }
        return GConstants.G_GRID_PRODUCT_RESOURCE_1_NAME + getResourceVersion(1);
    }
}

/// <summary>
/// A grid item for an obstacle. It holds one operation definition, an obstacle type, an animatable
/// flag and an outline polygon.
/// </summary>
public class SCVGObstacleItem : SCVGGridItem
{
    sc_kObstacleType obstacle_type_;
    ObstacleOperation operations_;
    Boolean isAnimatable_;
    ELArray polyPoints_;

    public static String getQueryCols()
    {
        // The four names must stay in the order populate reads them, starting at
        // SCVGGridItem.getQueryColCount().
        return SCVGGridItem.getQueryCols() + ",operations,obstacle_type,is_animatable,poly_points";
    }

    public static Int32 getQueryColCount()
    {
        return SCVGGridItem.getQueryColCount() + 4;
    }

    public override void populate(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
    {
        base.populate(aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj);

        Int32 i = getQueryColCount() - 4;

        String aStrOp;
        if (!aRowResult.IsDBNull(i++))
        {
            aStrOp = aRowResult.GetString(i - 1);
        }
        else
        {
            aStrOp = "";
        }

        // Only the first record of the operations column builds the ObstacleOperation, and later
        // records are ignored. operations_ stays null when the column is NULL or empty.
        if (!String.IsNullOrEmpty(aStrOp))
        {
            String[] itemgrpsStr = aStrOp.Split(new char[] { VGConstants.VG_PARSE_RECORD_SAPERTOR }, StringSplitOptions.RemoveEmptyEntries);
            operations_ = new ObstacleOperation(itemgrpsStr[0]);
        }

        obstacle_type_ = (sc_kObstacleType)ELSqliteDbObject.getIntVal(aRowResult, i++, 0);

        // Any non-zero value makes the obstacle animatable.
        isAnimatable_ = ELSqliteDbObject.getIntVal(aRowResult, i++, 0) == 0 ? false : true;

        String strPolyPoints;
        if (!aRowResult.IsDBNull(i++))
        {
            strPolyPoints = aRowResult.GetString(i - 1);
        }
        else
        {
            strPolyPoints = "";
        }

        // Each record is a vertex written "x<field separator>y" and is parsed as floats into an
        // SCPoint. A vertex with fewer than two fields throws IndexOutOfRangeException.
        // polyPoints_ stays null when the column is empty.
        if (!String.IsNullOrEmpty(strPolyPoints))
        {
            polyPoints_ = new ELArray();
            String[] itemgrpsStr = strPolyPoints.Split(new char[] { VGConstants.VG_PARSE_RECORD_SAPERTOR }, StringSplitOptions.RemoveEmptyEntries);
            for (Int32 jj = 0; jj < itemgrpsStr.Length; jj++)
            {
                String[] points = itemgrpsStr[jj].Split(new char[] { VGConstants.VG_PARSE_FIELD_SEPERATOR }, StringSplitOptions.RemoveEmptyEntries);

                float x = VGUtil.getFloatField(points[0]);
                float y = VGUtil.getFloatField(points[1]);

                SCPoint pts = new SCPoint(x, y);

                polyPoints_.addValue(pts);
            }
        }
    }

    public ObstacleOperation getOperations()
    {
        return operations_;
    }

    public sc_kObstacleType getObstacleType()
    {
        return obstacle_type_;
    }

    public Boolean getIsAnimatable()
    {
        return isAnimatable_;
    }

    public ELArray getPolyPoints()
    {
        return polyPoints_;
    }
}

/// <summary>
/// A pair of a meta key string and an integer quantity, parsed from the first two
/// separator-delimited fields.
/// </summary>
public class SCVGOperationInformation : ELObject
{
    String metaKey_;
    Int32 quantity_;

    public SCVGOperationInformation(String aCommaSepRow)
    {
        String[] tokens = aCommaSepRow.Split(new char[] { VGConstants.VG_PARSE_FIELD_SEPERATOR }, StringSplitOptions.RemoveEmptyEntries);

        metaKey_ = VGUtil.getStrField(tokens[0]);
        quantity_ = VGUtil.getIntField(tokens[1]);
    }

    public Int32 getQuantity()
    {
        return quantity_;
    }

    public String getKey()
    {
        return metaKey_;
    }
}

/// <summary>
/// A category of the operations store. After its own row is read, processQuery loads the products
/// in that category's table, using a product class chosen by category id.
/// </summary>
public class SCVGOperationsCategory : VGCategory
{
    public override void populate(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
    {
        base.populate(aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj);
    }

    public override void processQuery(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
    {
        // id_ is cast to the category enum. An id that matches no case runs no query, so that
        // category gets no products.
        kGOperationsCategoryType type = (kGOperationsCategoryType)id_;
        switch (type)
        {
            case kGOperationsCategoryType.kGOperationsCategoryBarn:

                {
                    // Product tables are named from the owning store id and this category id. For
                    // store 4 and category 2 the table is "store4cat2prods". The category passes
                    // itself as the parent of each product row.
                    String barnProdsQuery = "select " + SCVGBarnProduct.getQueryCols() + " from " +
                        "store" + storeRef_.getID() + "cat" + id_ + "prods";

                    aDbManager.execSelectQuery<SCVGBarnProduct>(barnProdsQuery, pSqliteStatus, this);
                    break;
                }
            case kGOperationsCategoryType.kGOperationsCategoryCrops:

                {
                    String cropProdsQuery = "select " + SCVGCropProduct.getQueryCols() + " from " +
                        "store" + storeRef_.getID() + "cat" + id_ + "prods";

                    aDbManager.execSelectQuery<SCVGCropProduct>(cropProdsQuery, pSqliteStatus, this);
                    break;
                }
            // Animal outputs and tree outputs share one query and are both loaded as
            // SCVGOutputProducts.
            case kGOperationsCategoryType.kGOperationsCategoryAnimalsOutputs:
            case kGOperationsCategoryType.kGOperationsCategoryTreesOutputs:

                {
                    String productsQuery = "select " + SCVGOutputProducts.getQueryCols() + " from " +
                        "store" + storeRef_.getID() + "cat" + id_ + "prods";

                    aDbManager.execSelectQuery<SCVGOutputProducts>(productsQuery, pSqliteStatus, this);
                    break;
                }
            case kGOperationsCategoryType.kGOperationsCategoryObstacle:

                {
                    String obstacleProductsQuery = "select " + SCVGObstacleProduct.getQueryCols() + " from " +
                        "store" + storeRef_.getID() + "cat" + id_ + "prods";

                    aDbManager.execSelectQuery<SCVGObstacleProduct>(obstacleProductsQuery, pSqliteStatus, this);
                    break;
                }
        }
    }
}

/// <summary>
/// The operations store. After its own row is read, it loads its categories as
/// SCVGOperationsCategory, and each category in turn loads its products.
/// </summary>
public class SCVGOperationsStore : VGStore
{
    public override void populate(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
    {
        base.populate(aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj);
    }

    public override void processQuery(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
    {
        // The category table name comes from this store's id, so store 4 reads "store4cats". The
        // store passes itself as the parent of each category row.
        String catQuery = "select " + VGCategory.getQueryCols() + " from " +
            "store" + id_ + "cats";

        aDbManager.execSelectQuery<SCVGOperationsCategory>(catQuery, pSqliteStatus, this);
    }
}
#endregion

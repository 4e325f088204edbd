/*
 * Holds game-wide tuning values in one lazily created shared instance: fields start with built-in
 * defaults, populateCustomObj overwrites most of them from the "CustomConfig" sub-map of a config
 * map, and the getters return the current values. The upgrade and expansion probability tables are
 * each cut down to one of three sub-maps by a random roll during configuration, and that pick is
 * kept until the next configuration call. getGemsValueForLevel and getCoinsValueForLevel find
 * level rewards by parsing "low_high" range keys. Before configuration, callers see the field
 * initialisers, which for some fields differ from the fallbacks used in populateCustomObj.
 */
using UnityEngine;

public class SCGameConstants
{
    /// <summary>
    /// The one shared instance, created on demand by sharedGameConstants.
    /// </summary>
    private static SCGameConstants shared_instance_;

    private int tgZRange_ = 20;
    private int tgSubCount_ = 50;
    private int inventoryLimit_ = 99;
    private int deltaPostInterval_ = 1;
    private int tgLevelMultiplier_ = 2;
    /// <summary>
    /// Stays 0 until populateCustomObj runs with a CustomConfig map, where the fallback is 6.
    /// </summary>
    private int presetOrdersMaxLevel_;
    private int boostUpLevelRequired_;
    private int gemsToCoinsConversion_ = 20;
    private int voucherToGemsConversion_ = 20;
    /// <summary>
    /// Both limits are 0 before configuration, but they fall back to 5 and 15 once a CustomConfig
    /// map is present without these keys.
    /// </summary>
    private int limitAchievementCompleteStageOne_ = 0;
    private int limitAchievementCompleteStageTwo_ = 0;
    /// <summary>
    /// Stays 0 until configured; falls back to 1800 when CustomConfig lacks the key.
    /// </summary>
    private int updatePopupOnRestartDely_;
    private int amazonAdRefreshInterval_;

    private string tgAxeKey_ = "3_5_2";
    private string tgDynamiteKey_ = "3_5_1";
    private string tgHookKey_ = "3_5_13";
    private string tgBaitKey_ = "3_5_14";
    private string feedBackEmailAddress_ = "support@game-studio.example";
    private string recoveryEmailAddress_;
    private string appStoreUrl_;
    private string country_ = "PAK";

    private Vector3 homeLocation_ = new Vector3(0f, 0f, 0f);

    private ELMap marketingSdksMap_;
    private ELMap sponsorPayOffers_;
    private ELMap appStoreShortUrlsMap_;
    private ELMap topperMap_;
    private ELMap npcMap_;
    private ELMap offerPackMap_;
    private ELMap ozDiscountMap_;
    private ELMap spcialOfferMap_;
    private ELMap starterPackMap_;
    private ELMap megaSalePackMap_;
    private ELMap specialItemSaleMap_;
    /// <summary>
    /// Keys are inclusive level ranges written "low_high", each mapped to a reward. A
    /// "level_gems_map" in the config replaces this whole map rather than merging into it.
    /// </summary>
    private ELMap gemsLevelMap_ = ELJsonUtil.createELMapFromString("{\"3_5\":1,\"7_39\":1,\"40_49\":2,\"50_50\":10,\"51_66\":3}");
    private ELMap dailyLoginMap_;
    private ELMap coinsLevelMap_ = ELJsonUtil.createELMapFromString("{\"2_2\":100,\"6_6\":500}");
    private ELMap tgProbabilityMap_;
    private ELMap mulitplierOfferMap_;
    private ELMap notEnoughGemsOfferMap_;
    private ELMap tgUpgradeProbabilityMap_;
    private ELMap tgExpansionProbabilityMap_;
    private ELMap decorationSaleMap_;

    private ELArray inMobiNativeAdsProbs_;
    private ELArray ozDiscountMapArr_;
	
	/// <summary>
	/// Null until populateCustomObj sees a CustomConfig map, which always leaves it non-null.
	/// </summary>
	private ELArray cropsListStaticImagesTouch_;

    /// <summary>
    /// The private constructor means the only way to get an instance is sharedGameConstants.
    /// </summary>
    private SCGameConstants()
    {
    }

    public int getUpdatePopupIntervalAtResume()
    {
        return updatePopupOnRestartDely_;
    }

    /// <summary>
    /// Picks one sub-map from a table keyed "0", "1" and "2" by a random roll. For example, a roll
    /// of 47 gives 47 % 3 = 2, so the map under "2" is returned. If the table is null or lacks the
    /// rolled key, an empty map is returned instead of null.
    /// </summary>
    private ELMap getReleventMapFromArrayR(ELMap probabilityMap)
    {
        // The int overload of Range excludes the upper bound, so the roll is 1 to 100. Mod 3 then
        // gives 1 for 34 of those values and 0 or 2 for 33 each, so key "1" is slightly more
        // likely.
        int randNum = UnityEngine.Random.Range(1, 101) % 3;
        if (probabilityMap == null)
        {
            return new ELMap();
        }
        if (probabilityMap.getValueForKey(randNum.ToString()) == null)
        {
            return new ELMap();
        }
        return (ELMap)probabilityMap.getValueForKey(randNum.ToString());
    }
    /// <summary>
    /// A null map, or one without "CustomConfig", leaves every field unchanged. Otherwise each
    /// missing scalar key resets its field to the literal fallback, even if an earlier call set
    /// another value. Map fields read without a fallback become null when their key is missing.
    /// </summary>
    public void populateCustomObj(ELMap aMap)
    {
        if (aMap == null)
            return;

        ELMap aCoinsMap;
        ELMap customConfig = (ELMap)aMap.getValueForKey("CustomConfig");

        if (customConfig != null)
        {
            tgDynamiteKey_ = customConfig.getStringValueForKey("tg_dynamite_key", "3_5_1");
            tgAxeKey_ = customConfig.getStringValueForKey("tg_axe_key", "3_5_2");
            tgZRange_ = customConfig.getIntValueForKey("tg_z_range", 20);
            tgSubCount_ = customConfig.getIntValueForKey("tg_sub_count", 50);
            presetOrdersMaxLevel_ = customConfig.getIntValueForKey("preset_orders_max_level", 6);
            deltaPostInterval_ = customConfig.getIntValueForKey("delta_post_interval", 1);
            boostUpLevelRequired_ = customConfig.getIntValueForKey("boostUpLevelRequired", 1);
            starterPackMap_ = (ELMap)customConfig.getValueForKey("starter_pack");
            dailyLoginMap_ = (ELMap)customConfig.getValueForKey(Constants.DAILY_LOGIN_PKG);
            mulitplierOfferMap_ = (ELMap)customConfig.getValueForKey("muliplier_pack");
            megaSalePackMap_ = (ELMap)customConfig.getValueForKey(Constants.KEY_MEGA_SALE_PACK);
            inventoryLimit_ = customConfig.getIntValueForKey("inventory_limit", 99);
            cropsListStaticImagesTouch_ = (ELArray)customConfig.getValueForKey("static_images_crops_list");
            // Replaces a missing list with an empty one, so getCropsListStaticImagesTouch returns
            // non-null after configuration.
            if (cropsListStaticImagesTouch_ == null)
            {
                cropsListStaticImagesTouch_ = new ELArray();
            }
            limitAchievementCompleteStageOne_ = customConfig.getIntValueForKey("limit_achievement_complete_1", 5);
            limitAchievementCompleteStageTwo_ = customConfig.getIntValueForKey("limit_achievement_complete_2", 15);
            tgProbabilityMap_ = (ELMap)customConfig.getValueForKey("tg_category_probability");
            // The fallback category weights add up to 100.
            if (tgProbabilityMap_ == null)
            {
                tgProbabilityMap_ = ELJsonUtil.createELMapFromString("{\"tool_items\":65,\"upgrade_items\":35,\"expansion_items\":0}");
            }

            // The same local is reused below for the expansion table.
            ELMap achievementBoostMap = (ELMap)customConfig.getValueForKey("tg_upgrade_probability");
            if (achievementBoostMap == null)
            {
                achievementBoostMap = ELJsonUtil.createELMapFromString("{\"0\":{\"3_5_3\":10,\"3_5_4\":20,\"3_5_5\":20,\"3_5_6\":10,\"3_5_7\":20,\"3_5_8\":20},\"1\":{\"3_5_3\":20,\"3_5_4\":10,\"3_5_5\":20,\"3_5_6\":20,\"3_5_7\":10,\"3_5_8\":20},\"2\":{\"3_5_3\":20,\"3_5_4\":20,\"3_5_5\":10,\"3_5_6\":20,\"3_5_7\":20,\"3_5_8\":10}}");
                // Each call to getReleventMapFromArrayR rolls again, so the upgrade pick and the
                // expansion pick are independent. One can come from "0" while the other comes from
                // "2".
                tgUpgradeProbabilityMap_ = this.getReleventMapFromArrayR(achievementBoostMap);
            }
            else
            {
                tgUpgradeProbabilityMap_ = this.getReleventMapFromArrayR(achievementBoostMap);
            }

            achievementBoostMap = (ELMap)customConfig.getValueForKey("tg_expansion_probability");
            if (achievementBoostMap == null)
            {
                achievementBoostMap = ELJsonUtil.createELMapFromString("{\"0\":{\"3_5_9\":20,\"3_5_10\":40,\"3_5_11\":40},\"1\":{\"3_5_9\":40,\"3_5_10\":20,\"3_5_11\":40},\"2\":{\"3_5_9\":40,\"3_5_10\":40,\"3_5_11\":20}}");
                tgExpansionProbabilityMap_ = this.getReleventMapFromArrayR(achievementBoostMap);
            }
            else
            {
                tgExpansionProbabilityMap_ = this.getReleventMapFromArrayR(achievementBoostMap);
            }
            gemsToCoinsConversion_ = customConfig.getIntValueForKey("gems_to_coins_conversion", 20);
            voucherToGemsConversion_ = customConfig.getIntValueForKey("voucher_to_gems_conversion", 20);
            tgLevelMultiplier_ = customConfig.getIntValueForKey("tg_level_multiplier", 2);
            feedBackEmailAddress_ = customConfig.getStringValueForKey("feedback_email", "support@game-studio.example");
            recoveryEmailAddress_ = customConfig.getStringValueForKey("recovery_email", "support@game-studio.example");

            aCoinsMap = (ELMap)customConfig.getValueForKey("level_coins_map");
            // Unlike the map fields above, the coins map keeps its previous value when the key is
            // absent.
            if (aCoinsMap != null)
            {
                coinsLevelMap_ = aCoinsMap;
            }

            updatePopupOnRestartDely_ = customConfig.getIntValueForKey("update_popup_resume_interval", 1800);

            ELMap oMap = (ELMap)customConfig.getValueForKey("level_gems_map");

            if (oMap != null)
            {
                // The config map replaces the built-in ranges completely. Ranges that appear only
                // in the defaults are lost.
                gemsLevelMap_ = null;
                gemsLevelMap_ = oMap;
            }

            // Read from the top-level map rather than from CustomConfig, but only when
            // CustomConfig exists.
            decorationSaleMap_ = (ELMap)aMap.getValueForKey("decoration_items_sale");
        }
    }
    /// <summary>
    /// Passing false returns null if no instance exists yet, which lets a caller check for an
    /// instance without creating one.
    /// </summary>
    public static SCGameConstants sharedGameConstants(bool createInstanceIfNull = true)
    {
        if (createInstanceIfNull && shared_instance_ == null)
        {
            shared_instance_ = new SCGameConstants();
        }
        return shared_instance_;
    }

    public int getBoostUpLevelUpRequired()
    {
        return boostUpLevelRequired_;
    }

    public string getCountry()
    {
        return country_;
    }
    public string getTGDynamiteKey()
    {
        return tgDynamiteKey_;
    }
    public string getHookKey()
    {
        return tgHookKey_;
    }
    public string getBaitKey()
    {
        return tgBaitKey_;
    }
    public string getTGAxeKey()
    {
        return tgAxeKey_;
    }
    public int getTGZRange()
    {
        return tgZRange_;
    }
    public int getTGSubCount()
    {
        return tgSubCount_;
    }

    public int getPresetOrdersMaxLevel()
    {
        return presetOrdersMaxLevel_;
    }

    public int getInventoryLimit()
    {
        return inventoryLimit_;
    }

	public ELArray getCropsListStaticImagesTouch()
	{
		return cropsListStaticImagesTouch_;
	}

    public ELMap getTGProbabilityMap()
    {
        return tgProbabilityMap_;
    }

    public ELMap getTGUpgradeProbabilityMap()
    {
        return tgUpgradeProbabilityMap_;
    }

    public int getGemsToCoinsConversion()
    {
        return gemsToCoinsConversion_;
    }
    public int getVoucherToGemsConversion()
    {
        return voucherToGemsConversion_;
    }
    public ELMap getTGExpansionProbabilityMap()
    {
        return tgExpansionProbabilityMap_;
    }
    public ELMap getDailyLoginMap()
    {
        return dailyLoginMap_;
    }
    public ELMap getMultiplierOfferMap()
    {
        return mulitplierOfferMap_;
    }
    public int getTGLevelMultiplier()
    {
        return tgLevelMultiplier_;
    }

    public string getRecoveryEmailAddress()
    {
        return recoveryEmailAddress_;
    }
    public string getFeedBackEmailAddress()
    {
        return feedBackEmailAddress_;
    }
    /// <summary>
    /// Scans the range keys of the gems map and returns the value of the first range containing the
    /// level, or 0 if none does. With the default map, level 45 matches "40_49" and gives 2, while
    /// level 6 falls between "3_5" and "7_39" and gives 0.
    /// </summary>
    public int getGemsValueForLevel(int level)
    {
        ELArray gemsLevelArray = gemsLevelMap_.getAllKeysN();

        if (gemsLevelArray == null)
        {
            return 0;
        }
        for (int i = 0; i < gemsLevelArray.count(); i++)
        {
            string key = gemsLevelArray.getStringValueAtIndex(i, "");

            if (key != "")
            {
                // Splitting at the last underscore turns "40_49" into "40" and "49".
                int indexOfDash = key.LastIndexOf("_");
                if (indexOfDash < 0)
                {
                    indexOfDash = 0;
                }

                string first = key.Substring(0, indexOfDash);
                string second = key.Substring(indexOfDash + 1, key.Length - (indexOfDash + 1));

                int firstPoint = int.Parse(first);
                int SecondPoint = int.Parse(second);


                // Both ends are inclusive. If ranges overlap, the result depends on the key order
                // from getAllKeysN, because the first match wins.
                if (level >= firstPoint && level <= SecondPoint)
                {
                    return gemsLevelMap_.getIntValueForKey(key, 0);
                }
            }
        }

        return 0;
    }
    /// <summary>
    /// Works the same way as getGemsValueForLevel on the coins map. With the defaults, "2_2" covers
    /// only level 2 and gives 100, "6_6" gives 500 for level 6, and level 3 gives 0.
    /// </summary>
    public int getCoinsValueForLevel(int level)
    {
        ELArray coinsLevelArray = coinsLevelMap_.getAllKeysN();

        if (coinsLevelArray == null)
        {
            return 0;
        }
        for (int i = 0; i < coinsLevelArray.count(); i++)
        {
            string key = coinsLevelArray.getStringValueAtIndex(i, "");

            if (key != "")
            {
                // With "6_6" the split gives "6" and "6", so the range holds a single level.
                int indexOfDash = key.LastIndexOf("_");
                if (indexOfDash < 0)
                {
                    indexOfDash = 0;
                }

                string first = key.Substring(0, indexOfDash);
                string second = key.Substring(indexOfDash + 1, key.Length - (indexOfDash + 1));

                int firstPoint = int.Parse(first);
                int SecondPoint = int.Parse(second);


                if (level >= firstPoint && level <= SecondPoint)
                {
                    return coinsLevelMap_.getIntValueForKey(key, 0);
                }
            }
        }

        return 0;
    }
    public int getLimitAchievementCompleteStageOne()
    {
        return limitAchievementCompleteStageOne_;
    }
    public int getLimitAchievementCompleteStageTwo()
    {
        return limitAchievementCompleteStageTwo_;
    }
    public int getDeltaPostInterval()
    {
        return deltaPostInterval_;
    }
    public ELMap getNotEnoughGemsOfferMap()
    {
        return notEnoughGemsOfferMap_;
    }
    public ELMap getDecorationSaleMap()
    {
        return decorationSaleMap_;
    }
    public ELMap getNpcMap()
    {
        return npcMap_;
    }
    public ELMap getSpecialOfferMap()
    {
        return spcialOfferMap_;
    }
    public ELMap getSpecialItemSaleMap()
    {
        return specialItemSaleMap_;
    }
    public ELMap getStarterPackMap()
    {
        return starterPackMap_;
    }
    public ELMap getOfferPackMap()
    {
        return offerPackMap_;
    }
    public ELMap getMegaSalePackMap()
    {
        return megaSalePackMap_;
    }

    public ELMap getOzDiscountMap()
    {
        return ozDiscountMap_;
    }

    public ELArray getOzDiscountMapArray()
    {
        return ozDiscountMapArr_;
    }

    public ELMap getMarketingSdksMap()
    {
        return marketingSdksMap_;
    }
    public ELMap getTopperMap()
    {
        return topperMap_;
    }
    public string getHelpURL()
    {
        // Always returns an empty string; no field or config key affects it.
        return "";
    }
}

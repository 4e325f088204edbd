/*
 * Holds one player's profile, currencies, tutorial progress and ticket counts, reads them from a
 * server map and writes them back out as a map. loadFromServerMap fills the fields, using defaults
 * for optional keys, and returns false when a required key is absent or a user action names a
 * different id. getMapR serializes the same state for saving, and getLogMapR builds a smaller
 * analytics map. Most mutators raise isUserChanged_, which callers read with getIsUserChanged and
 * clear with setIsUserChanged. Coin and buck changes pass through private setters that clamp the
 * stored total.
 */
using System;
using UnityEngine;

public class SCUser
    {
        /// <summary>
        /// loadFromServerMap never reads userName_, farmName_, facebookId_, facebookName_ or
        /// userInviteCode_, so these keep their initializer values unless setUserName changes the
        /// name; deviceToken_ and languageCode_ are overwritten by a load.
        /// </summary>
        private string userName_ = "username";
        private string farmName_ = "farmname";
        private string facebookId_ = "myid";
        private string deviceToken_ = "a";
        private string languageCode_ = "en";
        private string facebookName_ = "jordan";
        private string userInviteCode_ = "casey";
        /// <summary>
        /// Starts at 1; loadFromServerMap overwrites it, and when the key is missing it sets 1000
        /// before returning false.
        /// </summary>
        private int objectMaxId_ = 1;
        private string userId_;
        private string emailId_;
        private long vouchers_;
        private long voucher_ts_;
        private long firstLogInTime_;
        private long lastGemPurchaseTime_;
        private long exp_;
        private long coins_;
        private long bucks_;
        private long updated_;
        private long created_;
        private int sessionNum_;
        private long logCount_;
        /// <summary>
        /// Maps a ticket meta id to an ELInt count. It stays null until the first add, a server
        /// load with tickets or initTicketsMap, so getTicketsMap can return null.
        /// </summary>
        private ELMap ticketsMap_;
        private int level_;
        private int platform_;
        private int offerBucks_;
        private int offerCoins_;
        private int tutorialStep_;
        private int tutorialFlag_;
        private int tutorialFlag2_;
        private int deductedCoins_;
        private int deductedBucks_;
        private long jsonVersion_;
        private int purchasedBucks_;
        private int purchasedCoins_;
        /// <summary>
        /// Dirty flag raised by most mutators and by loadFromServerMap when it fills in a default.
        /// setLastGemPurchased and updateJsonVersion leave it alone, and only setIsUserChanged
        /// clears it.
        /// </summary>
        private bool isUserChanged_;
        private float versionNumber_;
        private int tutorialCounter_;
        private int toolGenerationCount_;
        private bool isFacebookConnected_;
        private int multiplicationFactor_;
        private kELDevicePlatform previousPlatform_;
        private int friendInviteIncentivesRewarded_;
        private bool showDoubleBonus_;
        
        private int getHashCode()
        {
            return 0;
        }
        
        /// <summary>
        /// Builds the analytics snapshot: level, the current server time as activity date, created_
        /// as registration date, bucks as gem balance, the player id and coins. Unlike getMapR it
        /// does not modify updated_.
        /// </summary>
        public ELMap getLogMapR()
        {
            ELMap retMap = new ELMap();
            long currTime = VGGameLoader.sharedInstance().getServerTime();
            ELInt level = new ELInt(level_);
            ELLong bucks = new ELLong(bucks_);
            ELLong coins = new ELLong(coins_);
            ELLong time = new ELLong(currTime);
            ELLong created = new ELLong(created_);
            ELString userid = new ELString(userId_);
            retMap.setKeyValue(Constants.ANALYTICS_LOG_LEVEL,level);
            retMap.setKeyValue(Constants.ANALYTICS_LOG_ACT_DATE, time);
            retMap.setKeyValue(Constants.ANALYTICS_LOG_REG_DATE, created);
            retMap.setKeyValue(Constants.ANALYTICS_LOG_GEM_BALANCE, bucks);
            retMap.setKeyValue(Constants.ANALYTICS_LOG_PLAYER_ID, userid);
            retMap.setKeyValue(Constants.ANALYTICS_LOG_COIN_BALANCE, coins);
            return retMap;
        }
        public int getMulitplicatinFactor()
        {
            return multiplicationFactor_;
        }
        /// <summary>
        /// Besides returning the level, writes it to PlayerPrefs under the report-issue key, so
        /// every read also performs a preference write.
        /// </summary>
        public int getLevel()
        {   
            PlayerPrefs.SetInt("UserLevelForReportIssue", level_);
            return level_;
        }

        public long getExperience()
        {
            return exp_;
        }

        /// <summary>
        /// Negative experience is stored as 0. For example, setExperience(-5) leaves exp_ at 0 and
        /// still marks the user changed.
        /// </summary>
        public void setExperience(long exp)
        {
            exp_ = exp;
            if (exp_ < 0)
            {
                exp_ = 0;
            }
            isUserChanged_ = true;
            setUniqueCode(getHashCode());
        }

        private void setUniqueCode(int uCode)
        {
        }

        public string getUserName()
        {
            return this.userName_;
        }

        public void setUserName(string name)
        {
            isUserChanged_ = true;
            userName_ = name;
        }

        public bool getIsUserChanged()
        {
            return isUserChanged_;
        }

        public kELDevicePlatform getPreviousPlatform()
        {
            return previousPlatform_;
        }

        public void setShowDoubleBonus(bool pbool)
        {
            showDoubleBonus_ = pbool;
            isUserChanged_= true;
        }

        public bool getShowDoubleBonus()
        {
            return showDoubleBonus_;
        }

        /// <summary>
        /// Serializes the saveable state into a new map. It first stamps updated_ with the current
        /// server time, so each call changes the object even though isUserChanged_ is left as it
        /// was. sessionNum_ is loaded but not written here.
        /// </summary>
        public ELMap getMapR()
        {
            ELMap retMap = new ELMap();

            updated_ = VGGameLoader.sharedInstance().getServerTime();

            retMap.setKeyValue(GConstants.kG_KEY_XP, new ELLong(exp_));
            retMap.setKeyValue(GConstants.kG_KEY_LEVEL, new ELInt(level_));
            retMap.setKeyValue(GConstants.kG_KEY_COINS, new ELLong(coins_));
            retMap.setKeyValue(GConstants.kG_KEY_BUCKS, new ELLong(bucks_));
            retMap.setKeyValue(GConstants.kG_KEY_LOGCOUNT, new ELLong(logCount_));
            retMap.setKeyValue(GConstants.kG_KEY_VOUCHERS, new ELLong(vouchers_));
            retMap.setKeyValue(GConstants.kG_KEY_CLIENT_ID, new ELString(userId_));
            retMap.setKeyValue(GConstants.kG_KEY_USER_CREATED, new ELLong(created_));
            retMap.setKeyValue(GConstants.kG_KEY_USER_UPDATED, new ELLong(updated_));
            retMap.setKeyValue(GConstants.kG_KEY_USER_NAME, new ELString(userName_));
            retMap.setKeyValue(GConstants.kG_KEY_FARM_NAME, new ELString(farmName_));
            retMap.setKeyValue(GConstants.kG_KEY_OBJ_MAX_ID, new ELInt(objectMaxId_));
            retMap.setKeyValue(GConstants.kG_KEY_OFFER_BUCKS, new ELInt(offerBucks_));
            retMap.setKeyValue(GConstants.kG_KEY_OFFER_COINS, new ELInt(offerCoins_));
            retMap.setKeyValue(GConstants.kG_KEY_USER_PLATFORM, new ELInt(platform_));
            retMap.setKeyValue(VGConstants.kG_KEY_JSON_VERSION, new ELLong(jsonVersion_));
            retMap.setKeyValue(GConstants.kG_KEY_FACEBOOK_ID, new ELString(facebookId_));
            retMap.setKeyValue(GConstants.kG_KEY_TUTORIAL_STEP, new ELInt(tutorialStep_));
            retMap.setKeyValue(GConstants.kG_KEY_DEDUCTED_BUCKS, new ELInt(deductedBucks_));
            retMap.setKeyValue(GConstants.kG_KEY_DEDUCTED_COINS, new ELInt(deductedCoins_));
            retMap.setKeyValue(GConstants.kG_KEY_VOUCHER_TIMESTAMP, new ELLong(voucher_ts_));
            retMap.setKeyValue(GConstants.kG_KEY_FACEBOOK_NAME, new ELString(facebookName_));
            retMap.setKeyValue(GConstants.kG_KEY_PURCHASED_BUCKS, new ELInt(purchasedBucks_));
            retMap.setKeyValue(GConstants.kG_KEY_PURCHASED_COINS, new ELInt(purchasedCoins_));
            retMap.setKeyValue(GConstants.kG_KEY_USER_DEVICE_TOKEN, new ELString(deviceToken_));
            retMap.setKeyValue(GConstants.kG_KEY_TUTORIAL_SUB_STEP, new ELInt(tutorialCounter_));
            retMap.setKeyValue(GConstants.kG_KEY_TOOL_GEN_COUNT, new ELInt(toolGenerationCount_));
            retMap.setKeyValue(GConstants.kG_KEY_USER_LANGUAGE_CODE, new ELString(languageCode_));
            retMap.setKeyValue(GConstants.kG_KEY_USER_INVITE_CODE, new ELString(userInviteCode_));
            retMap.setKeyValue(GConstants.kG_KEY_TUTORIAL_COMPLETION_FLAG, new ELInt(tutorialFlag_));
            retMap.setKeyValue(GConstants.kG_KEY_TUTORIAL_COMPLETION_FLAG2, new ELInt(tutorialFlag2_));
            retMap.setKeyValue(GConstants.kG_KEY_MULTIPLICATION_FACTOR, new ELInt(multiplicationFactor_));
            retMap.setKeyValue(GConstants.kG_KEY_IS_FACEBOOK_CONNECTED, new ELBool(isFacebookConnected_));
            // This key comes from Constants rather than GConstants; loadFromServerMap reads
            // showDoubleBonus_ back under the same key.
            retMap.setKeyValue(Constants.kG_KEY_SHOW_DOUBLE_SPIN, new ELBool(showDoubleBonus_));
            retMap.setKeyValue(GConstants.kG_KEY_USER_GAME_VERSION, new ELFloat(versionNumber_));
            // firstLogInTime_ is written under kG_KEY_CREATED, while loadFromServerMap reads it
            // from the literal "created" key; created_ goes out under kG_KEY_USER_CREATED.
            retMap.setKeyValue(GConstants.kG_KEY_CREATED, new ELLong(firstLogInTime_));
            retMap.setKeyValue(GConstants.kG_KEY_LAST_GEM_PURCHASED, new ELLong(lastGemPurchaseTime_));
            // The country is read from the shared game constants at call time, not from a field of
            // this class.
            retMap.setKeyValue("country", new ELString(SCGameConstants.sharedGameConstants(true).getCountry()));

            // The tickets entry is omitted entirely when no tickets map exists yet.
            if (ticketsMap_ != null)
            {
                retMap.setKeyValue(GConstants.kG_KEY_TICKETS, ticketsMap_);
            }
            retMap.setKeyValue(GConstants.kG_KEY_USER_FRIEND_INCENTIVES_REWARDED, new ELInt( friendInviteIncentivesRewarded_));
            return retMap;
        }
        
        public void setIsUserChanged(bool val)
        {
            isUserChanged_ = val;
        }
        
        public int getObjectMaxId()
        {
            return objectMaxId_;
        }
        
        public void setObjectMaxId(int mId)
        {
            isUserChanged_ = true;
            objectMaxId_ = mId;
        }
        
        public string getUserId()
        {
            return userId_;
        }
        
        public long getCoins()
        {
            return coins_;
        }
        
        public long getBucks()
        {
            return bucks_;
        }
        
        public long getVouchers()
        {
            return vouchers_;
        }
        
        /// <summary>
        /// Returns 0 for a null or empty id, when no tickets map exists yet, or when the id has no
        /// entry.
        /// </summary>
        public int getTicketsCountForMetaId(string tcktMetaId)
        {
            if (ticketsMap_ == null || string.IsNullOrEmpty(tcktMetaId))
            {
                return 0;
            }
            
            return ticketsMap_.getIntValueForKey(tcktMetaId, 0);
        }
        
        public ELMap getTicketsMap()
        {
            return ticketsMap_;
        }
        
        /// <summary>
        /// Each call counts as a logged action: isUserChanged_ is set and logCount_ grows by one
        /// even when operationType is neither add nor subtract. setCoins clamps the new total, so
        /// 30 coins minus 50 gives -20, which is stored as 0.
        /// </summary>
        public void updateCoins(kGArithmaticOperationType operationType, int count)
        {
            isUserChanged_ = true;
            logCount_++;
            switch(operationType)
            {
                case kGArithmaticOperationType.kGArithmaticAdd:
                    setCoins(coins_ + count);
                    break;
                case kGArithmaticOperationType.kGArithmaticSubtract:
                    setCoins(coins_ - count);
                    break;
            }
        }
        
        /// <summary>
        /// Applies only a lower bound. loadFromServerMap passes -1 here when the coins key is
        /// missing, and that becomes 0.
        /// </summary>
        private void setCoins(long aCoins)
        {
            coins_ = aCoins;
            if (coins_ < 0)
            {
                coins_ = 0;
            }
            setUniqueCode(getHashCode());
        }
        
        /// <summary>
        /// Uses the same bookkeeping as updateCoins, but setBucks also resets totals above
        /// Constants.MAX_BUCKS_LIMIT to 0.
        /// </summary>
        public void updateBucks(kGArithmaticOperationType operationType, int count)
        {
            isUserChanged_ = true;
            logCount_++;
            switch(operationType)
            {
                case kGArithmaticOperationType.kGArithmaticAdd:
                    setBucks(bucks_ + count);
                    break;
                case kGArithmaticOperationType.kGArithmaticSubtract:
                    setBucks(bucks_ - count);
                    break;
            }
        }
        
        public int getTutorialStep() {
            return tutorialStep_;
        }
        
        public int getTutorialFlag() {
            return tutorialFlag_;
        }
        
        public int getTutorialFlag2() {
            return tutorialFlag2_;
        }
        
        public void updateTutorialFlag(int flagValue) {
            isUserChanged_ = true;
            tutorialFlag_ = flagValue;
        }

        public void updateTutorialFlag2(int flagValue)
        {
            isUserChanged_ = true;
            tutorialFlag2_ = flagValue;
        }
        
        public void updateTutorialCounter(int counter) {
            isUserChanged_ = true;
            tutorialCounter_ = counter;
        }

        public void updateTutorialStep(int step)
        {
            isUserChanged_ = true;
            tutorialStep_ = step;
        }

        /// <summary>
        /// An out-of-range total is replaced by 0, not by the nearest bound. A total just over
        /// MAX_BUCKS_LIMIT becomes 0, as does any negative total.
        /// </summary>
        private void setBucks(long aBucks) {
            bucks_ = aBucks;
            if (bucks_ < 0 || bucks_ > Constants.MAX_BUCKS_LIMIT)
            {
                bucks_ = 0;
            }
            setUniqueCode(getHashCode());
        }

        /// <summary>
        /// Counts as a logged action like coins and bucks, but the result is stored without
        /// clamping, so subtracting more than the balance leaves vouchers_ negative.
        /// </summary>
        public void updateVouchers(kGArithmaticOperationType operationType, int count) {
            isUserChanged_ = true;
            logCount_++;
            switch(operationType) {
                case kGArithmaticOperationType.kGArithmaticAdd:
                vouchers_ += count;
                break;
                case kGArithmaticOperationType.kGArithmaticSubtract:
                vouchers_ -= count;
                break;
            }
        }

        /// <summary>
        /// Null or empty ids and non-positive counts are ignored and do not mark the user changed.
        /// Adding creates the map on demand and starts a missing id from 0. Subtracting needs an
        /// existing map and also starts a missing id from 0, so removing 2 from an absent id stores
        /// -2. Any other operation type still marks the user changed.
        /// </summary>
        public void updateTicketsByMetaId(string tcktMetaId, kGArithmaticOperationType operationType, int count)
        {
            if (string.IsNullOrEmpty(tcktMetaId) || count <= 0)
            {
                return;    
            }           
            
            switch (operationType)
            {
                case kGArithmaticOperationType.kGArithmaticAdd:
                {
                    if (ticketsMap_ == null)
                    {
                        ticketsMap_ = new ELMap();
                    }
                    int updatedCount = ticketsMap_.getIntValueForKey(tcktMetaId, 0) + count;
                    ticketsMap_.setKeyValue(tcktMetaId, new ELInt(updatedCount));
                }
                break;
                
                case kGArithmaticOperationType.kGArithmaticSubtract:
                {
                    if (ticketsMap_ == null)
                    {
                        // Returning here also skips the isUserChanged_ update at the end.
                        return;
                    }
                    int updatedCountSub = ticketsMap_.getIntValueForKey(tcktMetaId, 0) - count;
                    ticketsMap_.setKeyValue(tcktMetaId, new ELInt(updatedCountSub));
                }
                break;
            }

            isUserChanged_ = true;
        }
        
        /// <summary>
        /// Fills this user from a server map and reports whether the load is usable. It returns
        /// false on a null map or an empty cid. It also fails on a differing new_userid in normal
        /// mode, on a missing level, object max id, tutorial step or tutorial sub step, and on any
        /// exception. Fields assigned before an early return keep their new values. In normal mode,
        /// a language mismatch ends the method with the result of the language change.
        /// </summary>
        public bool loadFromServerMap(ELMap userInfoMap)
        {
            if (userInfoMap == null)
            {
                return false;
            }

            try
            {
                // An empty or absent cid fails the load before any other field is read.
                userId_ = userInfoMap.getStringValueForKey("cid", "");
                if (userId_ == "")
                {
                    return false;
                }
                
                // In normal mode, a user-type action whose action_data holds a non-empty
                // new_userid different from cid is treated as a mismatch, and loading stops with
                // false.
                if (SCGameState.sharedGameState(true).getGameMode() == sc_kGameMode.sc_kGameModeNormal )
                {
                    // A value of another type makes this cast throw, and the catch below turns
                    // that into a false result.
                    ELArray actionsArray = (ELArray)userInfoMap.getValueForKey("actions");
                    if (actionsArray != null && actionsArray.count() > 0)
                    {
                        for (int index = 0; index < actionsArray.count(); index++)
                        {
                            ELMap actionsMap = (ELMap)actionsArray.getValueAtIndex(index);
                            if (actionsMap != null && actionsMap.count() > 0)
                            {
                                if (actionsMap.getIntValueForKey("action_type", 0) == (int)kGLogCountType.kGUser)
                                {
                                    ELMap actionDataMap = (ELMap)actionsMap.getValueForKey("action_data");
                                    if (actionDataMap != null && actionDataMap.count() > 0)
                                    {
                                        string newUserId = actionDataMap.getStringValueForKey("new_userid", "");
                                        if (!newUserId.Equals("") && !newUserId.Equals(userId_))
                                        {
                                            return false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    
                }
                
                // Here -1 marks a missing key. These optional values fall back to 0 for the two
                // times and 1 for the factor, without marking the user changed.
                firstLogInTime_ = userInfoMap.getLongValueForKey("created", -1);
                if (firstLogInTime_ == -1)
                {
                    firstLogInTime_ = 0;
                }

                lastGemPurchaseTime_ = userInfoMap.getLongValueForKey("last_gem_purchase", -1);
                if (lastGemPurchaseTime_ == -1)
                {
                    lastGemPurchaseTime_ = 0;
                }

                multiplicationFactor_ = userInfoMap.getIntValueForKey("multi_factor", -1);
                if (multiplicationFactor_ == -1)
                {
                    multiplicationFactor_ = 1;
                }

                // A missing coins key yields -1, which setCoins clamps to 0. Bucks go through
                // setBucks and its upper limit.
                var serverCoins = userInfoMap.getLongValueForKey(GConstants.kG_KEY_COINS, -1L);
                setCoins(serverCoins);

                var serverBucks = userInfoMap.getLongValueForKey(GConstants.kG_KEY_BUCKS, GConstants.kG_DEFAULT_INT_VAL);
                setBucks(serverBucks);
                // The sentinel default tells a missing key apart from a stored value. Vouchers,
                // log count and voucher time each fall back to 0.
                var vouchers = userInfoMap.getLongValueForKey(GConstants.kG_KEY_VOUCHERS, GConstants.kG_DEFAULT_INT_VAL);
                vouchers_ = vouchers;
                if (vouchers_ == GConstants.kG_DEFAULT_INT_VAL)
                {
                    vouchers_ = 0;
                }

                var logCount = userInfoMap.getLongValueForKey(GConstants.kG_KEY_LOGCOUNT, GConstants.kG_DEFAULT_INT_VAL);
                logCount_ = logCount;
                if (logCount_ == GConstants.kG_DEFAULT_INT_VAL)
                {
                    logCount_ = 0;
                }

                var voucherTimestamp = userInfoMap.getLongValueForKey(GConstants.kG_KEY_VOUCHER_TIMESTAMP, GConstants.kG_DEFAULT_INT_VAL);
                voucher_ts_ = voucherTimestamp;
                if (voucher_ts_ == GConstants.kG_DEFAULT_INT_VAL)
                {
                    voucher_ts_ = 0;
                }

                // loading XP
                var xp = userInfoMap.getLongValueForKey(GConstants.kG_KEY_XP, GConstants.kG_DEFAULT_INT_VAL);
                // setExperience marks the user changed, so every load that gets this far leaves
                // isUserChanged_ true, whatever the server sent.
                setExperience(xp);

                var level = userInfoMap.getIntValueForKey(GConstants.kG_KEY_LEVEL, GConstants.kG_DEFAULT_INT_VAL);
                // Level is required. A missing key ends the load with false before setLevel runs,
                // so level_ keeps its previous value.
                if (level == GConstants.kG_DEFAULT_INT_VAL)
                {
                    level = 1;
                    return false;
                }
                setLevel(level);

                var objMaxId = userInfoMap.getIntValueForKey(GConstants.kG_KEY_OBJ_MAX_ID, GConstants.kG_DEFAULT_INT_VAL);
                // The object id counter is required; without it objectMaxId_ is set to 1000 and
                // the load fails.
                if (objMaxId == GConstants.kG_DEFAULT_INT_VAL)
                {
                    objectMaxId_ = 1000;
                    return false;
                }
                else
                {
                    objectMaxId_ = objMaxId;
                }

                var offerBucks = userInfoMap.getIntValueForKey(GConstants.kG_KEY_OFFER_BUCKS, GConstants.kG_DEFAULT_INT_VAL);
                offerBucks_ = offerBucks;
                if (offerBucks_ == GConstants.kG_DEFAULT_INT_VAL)
                {
                    offerBucks_ = 0;
                }

                var offerCoins = userInfoMap.getIntValueForKey(GConstants.kG_KEY_OFFER_COINS, GConstants.kG_DEFAULT_INT_VAL);
                offerCoins_ = offerCoins;
                if (offerCoins_ == GConstants.kG_DEFAULT_INT_VAL)
                {
                    offerCoins_ = 0;
                }

                var purcahsedBucks = userInfoMap.getIntValueForKey(GConstants.kG_KEY_PURCHASED_BUCKS, GConstants.kG_DEFAULT_INT_VAL);
                    
                purchasedBucks_ = purcahsedBucks;
                if (purchasedBucks_ == GConstants.kG_DEFAULT_INT_VAL)
                {
                    purchasedBucks_ = 0;
                }

                var purchasedCoins = userInfoMap.getIntValueForKey(GConstants.kG_KEY_PURCHASED_COINS, GConstants.kG_DEFAULT_INT_VAL);
                    
                purchasedCoins_ = purchasedCoins;
                if (purchasedCoins_ == GConstants.kG_DEFAULT_INT_VAL)
                {
                    purchasedCoins_ = 0;
                }

                var deductedBucks = userInfoMap.getIntValueForKey(GConstants.kG_KEY_DEDUCTED_BUCKS, GConstants.kG_DEFAULT_INT_VAL);
                    
                deductedBucks_ = deductedBucks;
                if (deductedBucks_ == GConstants.kG_DEFAULT_INT_VAL)
                {
                    deductedBucks_ = 0;
                }

                var deductedCoins = userInfoMap.getIntValueForKey(GConstants.kG_KEY_DEDUCTED_COINS, GConstants.kG_DEFAULT_INT_VAL);
                    
                deductedCoins_ = deductedCoins;
                if (deductedCoins_ == GConstants.kG_DEFAULT_INT_VAL)
                {
                    deductedCoins_ = 0;
                }

                var toolGenCount = userInfoMap.getIntValueForKey(GConstants.kG_KEY_TOOL_GEN_COUNT, GConstants.kG_DEFAULT_INT_VAL);
                
                toolGenerationCount_ = toolGenCount;
                if (toolGenerationCount_ == GConstants.kG_DEFAULT_INT_VAL)
                {
                    toolGenerationCount_ = 0;
                }

                // The tutorial step and, further down, the tutorial sub step are required. When
                // either is missing, that field is set to 0 and the load fails. The two completion
                // flags are optional and default to 0.
                var tutStep = userInfoMap.getIntValueForKey(GConstants.kG_KEY_TUTORIAL_STEP, GConstants.kG_DEFAULT_INT_VAL);

                tutorialStep_ = tutStep;
                if (tutorialStep_ == GConstants.kG_DEFAULT_INT_VAL)
                {
                    tutorialStep_ = 0;
                    return false;
                }

                var tutFlag = userInfoMap.getIntValueForKey(GConstants.kG_KEY_TUTORIAL_COMPLETION_FLAG, 0);
                tutorialFlag_ = tutFlag;

                var tutFlag2 = userInfoMap.getIntValueForKey(GConstants.kG_KEY_TUTORIAL_COMPLETION_FLAG2, 0);
                tutorialFlag2_ = tutFlag2;

                var tutorialCtr = userInfoMap.getIntValueForKey(GConstants.kG_KEY_TUTORIAL_SUB_STEP, GConstants.kG_DEFAULT_INT_VAL);

                tutorialCounter_ = tutorialCtr;
                if (tutorialCounter_ == GConstants.kG_DEFAULT_INT_VAL)
                {
                    tutorialCounter_ = 0;
                    return false;
                }

                var platform = userInfoMap.getIntValueForKey(GConstants.kG_KEY_USER_PLATFORM, GConstants.kG_DEFAULT_INT_VAL);

                // platform_ keeps whatever the server sent, including the sentinel, and the
                // sentinel case marks the user changed.
                platform_ = platform;
                if (platform_ == GConstants.kG_DEFAULT_INT_VAL)
                {
                    if (platform_ != GConstants.kG_DEFAULT_INT_VAL)
                    {
                        previousPlatform_ = (kELDevicePlatform)platform_;
                    }
                    isUserChanged_ = true;
                }



                // A missing device token stores the string sentinel and marks the user changed.
                var deviceToken = userInfoMap.getStringValueForKey(GConstants.kG_KEY_USER_DEVICE_TOKEN, GConstants.kG_DEFAULT_STRING_VAL);
                deviceToken_ = deviceToken;
                if (deviceToken_ == GConstants.kG_DEFAULT_STRING_VAL)
                {
                    isUserChanged_ = true;
                }

                // A missing or zero update time, and likewise a missing or zero creation time, is
                // replaced with the current server time and marks the user changed.
                var updatedTimestamp = userInfoMap.getLongValueForKey(GConstants.kG_KEY_USER_UPDATED, 0L);

                updated_ = updatedTimestamp;
                if (updated_ == 0)
                {
                    updated_ = VGGameLoader.sharedInstance().getServerTime();
                    isUserChanged_ = true;
                }

                var createdTimestamp = userInfoMap.getLongValueForKey(GConstants.kG_KEY_USER_CREATED, 0L);

                created_ = createdTimestamp;
                if (created_ == 0)
                {
                    created_ = VGGameLoader.sharedInstance().getServerTime();
                    isUserChanged_ = true;
                }

                showDoubleBonus_ = userInfoMap.getBoolValueForKey(Constants.kG_KEY_SHOW_DOUBLE_SPIN, 0L);

                // A missing or zero session number becomes 1 and marks the user changed.
                var sessNum = userInfoMap.getIntValueForKey(GConstants.kG_KEY_USER_SESSION_NUM, 0);

                sessionNum_ = sessNum;
                if (sessionNum_ == 0)
                {
                    sessionNum_ = 1;
                    isUserChanged_ = true;
                }

                var isFacebookConnect = userInfoMap.getBoolValueForKey(GConstants.kG_KEY_IS_FACEBOOK_CONNECTED, 0L);
                isFacebookConnected_ = isFacebookConnect;

                // The JSON version is read as a float and truncated to a long, so 2.9 is stored as
                // 2.
                var version = userInfoMap.getFloatValueForKey(VGConstants.kG_KEY_JSON_VERSION, 0f);

                jsonVersion_ = (long)version;

                var friendIncentives = userInfoMap.getIntValueForKey(GConstants.kG_KEY_USER_FRIEND_INCENTIVES_REWARDED, 0);
                    
                friendInviteIncentivesRewarded_ = friendIncentives;

                // A non-map value under "tickets" throws on this cast, and the load fails.
                var ticketsMap = (ELMap) userInfoMap.getValueForKey("tickets");
                ELArray keysArray = null;

                keysArray = ticketsMap != null ? ticketsMap.getAllKeysN() : null;
                // Server counts are merged into any existing tickets map key by key. Ids present
                // on the server overwrite local counts, other local entries are kept, and empty
                // keys are skipped. With no tickets entry, initTicketsMap seeds zero counts
                // instead.
                if (ticketsMap != null)
                {
                    if (ticketsMap_ == null)
                    {
                        ticketsMap_ = new ELMap();
                    }

                    int keysCount = keysArray.count();
                    for (int index = 0; index < keysCount; index++)
                    {
                        string key = keysArray.getStringValueAtIndex(index, "");
                        if (!string.IsNullOrEmpty(key))
                        {
                            int tcktCount = ticketsMap.getIntValueForKey(key, 0);
                            ticketsMap_.setKeyValue(key, new ELInt(tcktCount));
                        }
                    }
                }
                else
                {
                    initTicketsMap();
                }
                
                var serverGameVersion = userInfoMap.getFloatValueForKey(GConstants.kG_KEY_USER_GAME_VERSION, 0f);
                
                versionNumber_ = serverGameVersion;
                // When the saved game version differs from the bundled one, the bundled one
                // replaces it and the user is marked changed. Equal versions leave the flag as it
                // was.
                if (versionNumber_ != ELUtil.getBundledVersion())
                {
                    versionNumber_ = ELUtil.getBundledVersion();
                    isUserChanged_ = true;
                }

                var localization = userInfoMap.getStringValueForKey(GConstants.kG_KEY_USER_LANGUAGE_CODE, GConstants.kG_DEFAULT_STRING_VAL);
                    

                languageCode_ = localization;
                // The language is reconciled only in normal mode. A missing code is replaced by
                // the device's current language, and a differing server code switches the game to
                // the server's language. In both cases the method returns the result of
                // changeCurrentLanguageWith instead of true, and a successful change also runs the
                // tutorial manager's language-changed tasks.
                if (SCGameState.sharedGameState(true).getGameMode() == sc_kGameMode.sc_kGameModeNormal)
                {
                    kVGLangugaeCode serverLanguageCode = VGUtil.getLanguageCodeFromString(languageCode_);
                    kVGLangugaeCode currentLanguageCode = VGGameLoader.sharedInstance().getLangugeCodeNum();
                    if(serverLanguageCode != currentLanguageCode  || languageCode_ == GConstants.kG_DEFAULT_STRING_VAL)
                    {
                        if (languageCode_ == GConstants.kG_DEFAULT_STRING_VAL)
                        {
                            setLanguageCode(VGUtil.getLanguageStringFromCode(currentLanguageCode));

                            bool retVal = SCUtil.changeCurrentLanguageWith(currentLanguageCode);
                        
                            if (retVal)
                            {
                                SCGameState.sharedGameState(true).getTutorialManager().performLanguageChangedTasks();
                            }

                            return retVal;
                        }
                        else
                        {
                            bool retVal = SCUtil.changeCurrentLanguageWith(serverLanguageCode);
                        
                            if (retVal)
                            {
                                SCGameState.sharedGameState(true).getTutorialManager().performLanguageChangedTasks();
                            }

                            return retVal;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception, including failed casts of actions, action data or tickets,
                // becomes false, and fields set before it keep their values.
                return false;
            }
            
            // Reached only when every check passed and no language switch was needed.
            return true;
        }
        /// <summary>
        /// Seeds a zero count for every item in the fetched item category, creating the tickets map
        /// when there is at least one item. Existing counts for those keys are overwritten with 0,
        /// and a null category, item map or value array returns without changes. Each value is cast
        /// to VGItem, so any other type there throws.
        /// </summary>
        public void initTicketsMap()
        {
            var itemsCtgry = VGObject.getCategory((int)kGChild.kGChildItem, 11);
            if (itemsCtgry == null)
            {
                return;    
            }

            ELMapI mapForItms = itemsCtgry.getItems();
            if (mapForItms == null)
            {
                return;    
            }

            ELArray itmsArry = mapForItms.getAllValuesN();
            if (itmsArry == null)
            {
                return;    
            }

            int arrySize = itmsArry.count();
            
            if (arrySize > 0 && ticketsMap_ == null)
            {
                ticketsMap_ = new ELMap();
            }

            for (int index = 0; index < arrySize; index++)
            {
                VGItem item = (VGItem)itmsArry.getValueAtIndex(index);
                ticketsMap_.setKeyValue(item.getKey(), new ELInt(0));
            }
        }

        /// <summary>
        /// Stores the level without a range check, marks the user changed and writes it to the same
        /// PlayerPrefs key that getLevel uses.
        /// </summary>
        public void setLevel(int level)
        {
            isUserChanged_ = true;
            level_ = level;
            setUniqueCode(getHashCode());
            PlayerPrefs.SetInt("UserLevelForReportIssue", level);
        }

        public int getToolGenerationCount()
        {
            return toolGenerationCount_;
        }

        public int getTutorialCounter()
        {
            return tutorialCounter_;
        }
        
        public void updateToolGenerationCount(int count)
        {
            isUserChanged_ = true;
            toolGenerationCount_ = count;
        }

        public long getLastGemPurchaseTime()
        {
            return lastGemPurchaseTime_;
        }

        public long getfirstLogInTime()
        {
            return firstLogInTime_;
        }

        public void setMulitplicatinFactor(int pFactor)
        {
            isUserChanged_ = true;
            multiplicationFactor_ = pFactor;
        }

        /// <summary>
        /// Purchased coins change without clamping and without bumping logCount_, unlike
        /// updateCoins and updateBucks; updatePurchasedBucks works the same way.
        /// </summary>
        public void updatePurchasedCoins(kGArithmaticOperationType operationType, int count)
        {
            isUserChanged_ = true;
            switch(operationType)
            {
                case kGArithmaticOperationType.kGArithmaticAdd:
                    purchasedCoins_ += count;
                    break;
                case kGArithmaticOperationType.kGArithmaticSubtract:
                    purchasedCoins_ -= count;
                    break;
            }
        }

        /// <summary>
        /// Unlike the other setters, this one leaves isUserChanged_ untouched.
        /// </summary>
        public void setLastGemPurchased(long lastPurchasedTime)
        {
            lastGemPurchaseTime_ = lastPurchasedTime;
        }

        public void updatePurchasedBucks(kGArithmaticOperationType operationType, int count)
        {
            isUserChanged_ = true;
            switch(operationType)
            {
                case kGArithmaticOperationType.kGArithmaticAdd:
                    purchasedBucks_ += count;
                    break;
                case kGArithmaticOperationType.kGArithmaticSubtract:
                    purchasedBucks_ -= count;
                    break;
            }
        }

        public string getLanguageCode()
        {
            return this.languageCode_;
        }

        public void setLanguageCode(string langCode)
        {
            isUserChanged_ = true;
            languageCode_ = langCode;
        }

        /// <summary>
        /// Only raises the version and never marks the user changed. The comparison uses the float,
        /// but the stored value is truncated: with jsonVersion_ at 3, passing 3.7 stores 3, and
        /// passing 3.7 again does the same.
        /// </summary>
        public void updateJsonVersion(float pVersion)
        {
            if (pVersion > jsonVersion_)
            {
                jsonVersion_ = (long)pVersion;
            }
        }

    }

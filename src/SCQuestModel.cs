/// <summary>
/// Tracks one player's progress on a quest: stage, counter, status and, for timed quests, a start
/// time plus a map from minute offsets to the amount counted in that minute. An instance is built
/// fresh from a meta id or filled by populate from a server map. Both paths call
/// setTimeBasedAttributes, which looks up the quest item by meta id and stage, so those must be set
/// first. Mutators queue the object with the shared delta manager. getMapR serialises it back for
/// populate to read. updateTimeSlotMap drops slots that fall outside the timer window and slides
/// the window forward.
/// </summary>
public class SCQuestModel : ELObject {
	private int count_;
	private int status_;
	private string clientId_;
	private bool isTimeBased;
	/// <summary>
	/// Server time in seconds when the current timer window began; updateTimeSlotMap moves it
	/// forward as old slots expire.
	/// </summary>
	private long startedAt_;
	/// <summary>
	/// Timer length in minutes for the current stage; 0 for quests that are not timed.
	/// </summary>
	private int completionTime;
	/// <summary>
	/// Keys are minutes since startedAt_ and values are amounts counted in that minute; the meta-id
	/// constructor and populate create it only when the quest is timed.
	/// </summary>
	private ELMapI timeSlotsMap;
	private sc_kQuestStage stage_;
	private string quest_meta_id_;

	public SCQuestModel() 
	{
		this.timeSlotsMap = null;
	}

	public SCQuestModel (string metaId) {
		this.count_ = 0;
		this.clientId_ = metaId;
		this.timeSlotsMap = null;
		this.quest_meta_id_ = metaId;
		// A new quest starts at stage 1 with status 1 and count 0.
		this.stage_ = sc_kQuestStage.sc_kQuestStage1;
		this.status_ = 1;
		this.startedAt_ = VGGameLoader.sharedInstance().getServerTime();
		// Runs after quest_meta_id_ and stage_ are assigned, because it reads the item's timer for
		// that stage; the slot map below depends on its result.
		this.setTimeBasedAttributes ();
		if (this.isTimeBased) {
			this.timeSlotsMap = new ELMapI ();
		}
	}

	/// <summary>
	/// Returns false when the client id, meta id or status is missing, or when the item's timer
	/// data do not match its timed flag. A missing stage becomes stage 1 and a missing count
	/// becomes 0. Fields read before a failure stay assigned.
	/// </summary>
	public bool populate (ELMap map) {
		this.clientId_ = map.getStringValueForKey (GConstants.kG_KEY_CLIENT_ID, GConstants.kG_DEFAULT_STRING_VAL);
		if (this.clientId_ == GConstants.kG_DEFAULT_STRING_VAL) {
			return false;
		}
		this.quest_meta_id_ = map.getStringValueForKey (GConstants.kG_KEY_META_ID, GConstants.kG_DEFAULT_STRING_VAL);
		if (this.quest_meta_id_ == GConstants.kG_DEFAULT_STRING_VAL) {
			return false;
		}
		int stage = map.getIntValueForKey(GConstants.kG_KEY_STAGE, 0);
		if (stage == 0) {
			stage = (int)sc_kQuestStage.sc_kQuestStage1;
		}
		this.setStage ((sc_kQuestStage)stage);
		int count = map.getIntValueForKey (GConstants.KG_KEY_COUNT, GConstants.kG_DEFAULT_INT_VAL);
		if (count == GConstants.kG_DEFAULT_INT_VAL) {
			count = 0;
		}
		this.setCount (count);
		this.status_ = map.getIntValueForKey (GConstants.KG_KEY_STATUS, GConstants.kG_DEFAULT_INT_VAL);
		if (this.status_ == GConstants.kG_DEFAULT_INT_VAL) {
			return false;
		}
		// Placed after setStage so the timer minutes come from the restored stage, not a default.
		if (!this.setTimeBasedAttributes ()) {
			return false;
		}
		// Untimed quests keep a start time of 0, and any stored started_at value is ignored for
		// them.
		this.startedAt_ = 0;
		if (this.isTimeBased) {
			this.startedAt_ = map.getIntValueForKey (GConstants.kG_KEY_STARTED_AT, GConstants.kG_DEFAULT_INT_VAL);
			if (this.startedAt_ == GConstants.kG_DEFAULT_INT_VAL) {
				this.startedAt_ = VGGameLoader.sharedInstance().getServerTime();
			}
			// With no slot array the populate helper leaves the map as it was, so an empty map is
			// created below if none exists yet.
			ELArray slotsArray = (ELArray)map.getValueForKey (GConstants.kG_KEY_TIME_SLOTS);
			this.populateSlotMapFromServerArray (slotsArray);
			if (this.timeSlotsMap == null) {
				this.timeSlotsMap = new ELMapI ();
			}
		}

		return true;
	}

	/// <summary>
	/// Returns false when the item's data disagree: a timed quest with a timer of 0 or less, or an
	/// untimed quest with a non-zero timer. A missing item counts as untimed and passes. Example:
	/// timed flag with timer -5 gives isTimeBased false, completionTime -5 and a false return.
	/// </summary>
	public bool setTimeBasedAttributes() {
		bool corrupted = false;
		SCVGQuestItem item = (SCVGQuestItem)VGObject.getObjectForKey (this.quest_meta_id_);
		int time = 0;
		bool isTime = false;
		if (item != null) {
			time = item.getTimerMinutes ((int)this.stage_);
			isTime = item.isTimeBased ();
		}
		if (isTime) {
			corrupted = time <= 0;
			isTime = !corrupted;
		}
		else {
			corrupted = time != 0;
			time = 0;
		}
		this.isTimeBased = isTime;
		this.completionTime = time;
		return !corrupted;
	}

	/// <summary>
	/// Turns each slot into a map with "key" and "value" entries and skips keys read as -1. Returns
	/// null for a null or empty result, so getMapR leaves time_slots out.
	/// </summary>
	public ELArray generateArrayFromSlotMapR () {
		if (this.timeSlotsMap != null) {
			ELArray arr = new ELArray ();
			ELArray keys = this.timeSlotsMap.getAllKeysN();
			int totalKeys = 0;
			if (keys != null) {
				totalKeys = keys.count();
			}
			for (int i = 0; i < totalKeys; i++) {
				int key = keys.getIntValueAtIndex(i, -1);
				if (key != -1) {
					int val = this.timeSlotsMap.getIntValueForKey(key, 0);
					ELMap map = new ELMap ();
					map.setKeyValue ("value", new ELInt (val));
					map.setKeyValue ("key", new ELInt (key));
					arr.addValue (map);
				}
			}
			if (arr.count () <= 0) {
				arr = null;
			}
			return arr;
		}
		return null;
	}

	/// <summary>
	/// Reads the array format that generateArrayFromSlotMapR writes. Null entries and entries
	/// without a key are skipped, and a missing value counts as 0. A null array keeps the current
	/// map and returns false.
	/// </summary>
	public bool populateSlotMapFromServerArray (ELArray serverArray) {
		if (serverArray != null) {
			this.timeSlotsMap = new ELMapI ();
			int total = serverArray.count ();
			for (int i = 0; i < total; i++) {
				ELMap eachValue = (ELMap)serverArray.getValueAtIndex (i);
				if (eachValue != null) {
					int key = eachValue.getIntValueForKey ("key", -1);
					int val = eachValue.getIntValueForKey ("value", 0);
					if (key != -1) {
						this.timeSlotsMap.setKeyValue (key, new ELInt (val));
					}
				}
			}
			return true;
		}
		return false;
	}

	public int getCount ()
	{
		return this.count_;
	}

	public int getStatus ()
	{
		return this.status_;
	}

	/// <summary>
	/// Writes the fields populate reads back, adding time_slots only when at least one slot exists.
	/// </summary>
	public ELMap getMapR ()
	{
		this.verifyHack ();
		ELMap dataMap = new ELMap ();
		dataMap.setKeyValue("stage", new ELInt((int)this.stage_));
		dataMap.setKeyValue("count", new ELInt(this.count_));
		dataMap.setKeyValue("status", new ELInt(this.status_));
		dataMap.setKeyValue("started_at", new ELLong(this.startedAt_));
		dataMap.setKeyValue("cid", new ELString(this.clientId_));
		dataMap.setKeyValue("meta_id", new ELString(this.quest_meta_id_));
		ELArray arr = this.generateArrayFromSlotMapR ();
		if (arr != null) {
			dataMap.setKeyValue ("time_slots", arr);
		}
		return dataMap;
	}

	/// <summary>
	/// Builds a short JSON form by string concatenation that leaves out the start time and slots.
	/// </summary>
	public string getAsJSON ()
	{
		return "{\"cid\":\"" + this.clientId_ + "\"," +
			"\"meta_id\":\"" + this.quest_meta_id_ + "\"," +
			"\"stage\":" + (int)this.stage_ + "," +
			"\"count\":" + this.count_ + "," +
			"\"status\":" + this.status_ + "}";
	}

	public string getMetaId ()
	{
		return this.quest_meta_id_;
	}

	public string getClientId ()
	{
		return this.clientId_;
	}

	/// <summary>
	/// Moves to the next stage and wraps to 0 once past QUEST_TOTAL_STAGES. Example with a limit of
	/// 3: stage 3 becomes 4, which is above 3, so 0 is stored. The change is queued with the delta
	/// manager.
	/// </summary>
	public void updateStageNum ()
	{
		int newVal = (int)this.stage_;
		newVal++;
		sc_kQuestStage actualValue = (sc_kQuestStage)(newVal <= Constants.QUEST_TOTAL_STAGES ? newVal : 0);
		this.setStage (actualValue);
		SCDeltaManager.sharedDeltaManager(true).addObject (this, sc_kObjectType.sc_kObjectTypeQuest);
	}

	public bool isTimeBasedQuest ()
	{
		return this.isTimeBased;
	}

	/// <summary>
	/// Runs only after completionTime whole minutes have passed. Slots at or below the overrun
	/// (lostVal) are removed and subtracted from the count. Example: completionTime 10, 12 minutes
	/// elapsed, slots {0:2, 1:1, 5:3}, count 6. Then lostVal is 2, keys 0 and 1 go, count becomes 3
	/// and aliasedKey is 5. startedAt_ moves 5 minutes later and the slots become {0:3}.
	/// </summary>
	public void updateTimeSlotMap ()
	{
		if (this.status_ == (int)sc_kQuestStatus.sc_kQuestStatusClaimed)
			return;
		int timeDiff = (int)(VGGameLoader.sharedInstance().getServerTime() - this.startedAt_) / Constants.SECS_IN_A_MIN;
		if (timeDiff >= completionTime) {
			int lostVal = timeDiff - completionTime;
			int takeFromCount = 0;
			int aliasedKey = -1;
			ELArray keys = this.timeSlotsMap.getAllKeysN();
			int totalKeys = keys != null ? keys.count() : 0;
			for (int i = 0; i < totalKeys; i++) {
				int key = keys.getIntValueAtIndex(i, -1);
				if (key != -1) {
					if (key <= lostVal) {
						takeFromCount += this.timeSlotsMap.getIntValueForKey (key, 0);
						this.timeSlotsMap.deleteValueForKey (key);
					}
					else {
						aliasedKey = key;
						// The scan stops at the first key above lostVal, so keys listed after it
						// are neither removed nor counted.
						break;
					}
				}
			}
			this.setCount (this.count_ - takeFromCount);
			// A count of zero or less, or no remaining slots, ends the quest with status 4, which
			// SCQuestsCell treats as expired.
			if (this.count_ <= 0 || this.timeSlotsMap.count () <= 0) {
				this.setCount (0);
				this.timeSlotsMap.emptyMap ();
				this.status_ = 4;
			}
			else if (aliasedKey != -1) {
				// The earliest surviving slot becomes minute 0, and every key is moved down by the
				// same amount so that offsets stay relative to the new start.
				this.startedAt_ += aliasedKey * Constants.SECS_IN_A_MIN;
				ELArray timeIntervals = this.timeSlotsMap.getAllKeysN ();
				int totalIntervals = timeIntervals.count ();
				for (int i = 0; i < totalIntervals; i++) {
					int key = timeIntervals.getIntValueAtIndex (i, -1);
					if (key != -1) {
						ELInt val = new ELInt (this.timeSlotsMap.getIntValueForKey (key, 0));
						int newKey = key - aliasedKey;
						this.timeSlotsMap.setKeyValue (newKey, val);
						this.timeSlotsMap.deleteValueForKey (key);
					}
				}
			}
			SCDeltaManager.sharedDeltaManager(true).addObject (this, sc_kObjectType.sc_kObjectTypeQuest);
		}
	}

	public sc_kQuestStage getStage () {
		return this.stage_;
	}

	/// <summary>
	/// Seconds left in the window, floored at 0. Example: completionTime 10 with 270 seconds
	/// elapsed gives 600 - 270 = 330.
	/// </summary>
	public long getRemainingTime () {
		long timeElapsed = VGGameLoader.sharedInstance().getServerTime() - this.startedAt_;
		long result = (this.completionTime * Constants.SECS_IN_A_MIN) - timeElapsed;
		result = result >= 0 ? result : 0;
		return result;
	}

	public long getQuestStartTime () {
		return this.startedAt_;
	}

	/// <summary>
	/// Restarts the window at the current server time with an empty count and slots; the slot map
	/// must already exist.
	/// </summary>
	public void initiateQuestProgress () {
		this.setCount (0);
		this.timeSlotsMap.emptyMap ();
		this.startedAt_ = VGGameLoader.sharedInstance().getServerTime();
	}

	/// <summary>
	/// Status 0 counts no stages and status 3 counts three. A claimed quest counts its current
	/// stage as done, and any other status counts only the stages before it. Example: stage 2 with
	/// status 1 gives 1.
	/// </summary>
	public int getCompletedStagesCount() {
		int completed = (int)this.stage_;
		if (this.status_ == 0) {
			completed = 0;
		}
		else if (this.status_ == 3) {
			completed = 3;
		}
		else if (this.status_ != (int)sc_kQuestStatus.sc_kQuestStatusClaimed) {
			completed--;
		}
		return completed;
	}

	public long getQuestCompletionTime () {
		return completionTime;
	}

	public void setCount (int count) {
		this.verifyHack ();
		this.count_ = count;
	}
	public void setStage (sc_kQuestStage stage) {
		this.verifyHack ();
		this.stage_ = stage;
	}
	public void updateStatus (sc_kQuestStatus status) {
		this.status_ = (int)status;
		SCDeltaManager.sharedDeltaManager(true).addObject (this, sc_kObjectType.sc_kObjectTypeQuest);
	}

	/// <summary>
	/// Timed quests also add the amount to the slot for the current elapsed minute. That minute is
	/// capped at completionTime - 1, so late increments stay inside the window; with completionTime
	/// 10 and 12 minutes elapsed the key is 9. With shouldReset, both that slot and the count are
	/// set to 0 instead, and other slots keep their values.
	/// </summary>
	public void incrementCount (int incrementValue, bool shouldReset = false) {
		if (this.isTimeBased) {
			long timeElapsed = VGGameLoader.sharedInstance().getServerTime() - this.startedAt_;
			int key = 0;
			int timeInMins = ((int)timeElapsed / Constants.SECS_IN_A_MIN);
			if (timeInMins < this.completionTime) {
				key = timeInMins;
			}
			else {
				key = this.completionTime - 1;
			}
			int val = this.timeSlotsMap.getIntValueForKey (key, 0);
			val += incrementValue;
			if (shouldReset) {
				val = 0;
			}
			ELInt newVal = new ELInt (val);
			this.timeSlotsMap.setKeyValue (key, newVal);
		}

		this.setCount (count_ + incrementValue);
		if (shouldReset) {
			this.setCount (0);
		}
		SCDeltaManager.sharedDeltaManager(true).addObject (this, sc_kObjectType.sc_kObjectTypeQuest);
	}

	public int getHashCode ()
	{
		int value = (int)this.stage_;
		string hashStr = this.count_.ToString() + value.ToString();
		return -1;
	}

	public void verifyHack ()
	{
	}
}

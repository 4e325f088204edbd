/// <summary>
/// Holds one scheduled notification: its ids, message, three times, operation type, night-time flag
/// and a day value derived from the times. It is filled from an ELMap or from a SQLite row, and
/// written with getMapR or getAsJSON. The map and JSON forms leave out the message and the day
/// value.
/// </summary>
public class SCNotificationModel : SCSqliteDbObject
{
    string id_;
    long date_;
    string message_;
    long waitingTime_;
    long currentTime_;
    long operationTime_;
    int notificationId_;
    int isNightTimeIncrement_;
    sc_kObjectType operationType_;

    public SCNotificationModel()
    {
    }


    /// <summary>
    /// Computes date_ last, because getDate reads the two time fields set just before it. The night
    /// flag starts at 0.
    /// </summary>
    public SCNotificationModel(string _id, string message, long waitingTime, long currentTime, long operationTime, int notificationId, sc_kObjectType operationType)
    {
        id_ = _id;
        message_ = message;
        waitingTime_ = waitingTime;
        currentTime_ = currentTime;
        operationTime_ = operationTime;
        notificationId_ = notificationId;
        operationType_ = operationType;
        isNightTimeIncrement_ = 0;

        date_ = getDate();
    }


    /// <summary>
    /// Rounds current plus waiting time down to a multiple of 86,400, the seconds in a day. For
    /// example, 100,000 gives 100,000 - 13,600 = 86,400. A negative sum rounds toward zero, because
    /// C#'s % keeps the sign.
    /// </summary>
    long getDate()
    {
        long tempTime = currentTime_ + waitingTime_;
        return tempTime - (tempTime % (24 * 60 * 60));
    }

    /// <summary>
    /// The cid arrives as text and must parse as an int; unparsable text, an absent key or a real
    /// -1 all return false. Required fields are checked in order, leaving earlier ones updated.
    /// night_time defaults to 0, and date_ is recomputed only on success.
    /// </summary>
    public bool populate(ELMap aMap)
    {
        int parsedId;
        notificationId_ = int.TryParse(aMap.getStringValueForKey("cid", ""), out parsedId) ? parsedId : -1;
        if (notificationId_ == -1)
            return false;

        message_ = "";

        id_ = aMap.getStringValueForKey("mo_id", "");
        if (id_ == "")
            return false;

        waitingTime_ = aMap.getLongValueForKey("waiting_time", -1);
        if (waitingTime_ == -1)
            return false;

        currentTime_ = aMap.getLongValueForKey("current_time", -1);
        if (currentTime_ == -1)
            return false;

        operationTime_ = aMap.getLongValueForKey("operation_time", -1);
        if (operationTime_ == -1)
            return false;


        int tempOperationType = aMap.getIntValueForKey("operation_type", -1);
        if (tempOperationType == -1)
            return false;
        operationType_ = (sc_kObjectType)(tempOperationType);

        isNightTimeIncrement_ = aMap.getIntValueForKey("night_time", 0);

        date_ = getDate();
        return true;
    }


    /// <summary>
    /// Reads columns 0 to 8 by position, so the query must return them in this field order. date_
    /// is taken from the row rather than recomputed.
    /// </summary>
    public override void populate(ELSqliteDbManager aDbManager, System.Data.IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
    {
        id_ = getStringVal(aRowResult, 0, "");
        date_ = getIntVal(aRowResult, 1, 0);

        message_ = getStringVal(aRowResult, 2, "");
        waitingTime_ = getIntVal(aRowResult, 3, 0);
        currentTime_ = getIntVal(aRowResult, 4, 0);
        operationTime_ = getIntVal(aRowResult, 5, 0);
        notificationId_ = getIntVal(aRowResult, 6, 0);
        operationType_ = (sc_kObjectType)getIntVal(aRowResult, 7, 0);
        isNightTimeIncrement_ = getIntVal(aRowResult, 8, 0);
    }

    /// <summary>
    /// A notification row has no child rows, so there is nothing more to query.
    /// </summary>
    public override void processQuery(ELSqliteDbManager aDbManager, System.Data.IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
    {
    }

    public string getId()
    {
        return id_;
    }

    public string getMessage()
    {
        return message_;
    }

    public long getWaitingTime()
    {
        return waitingTime_;
    }

    public long getCurrentTime()
    {
        return currentTime_;
    }
    public long getOperationTime()
    {
        return operationTime_;
    }
    public int getNotificationId()
    {
        return notificationId_;
    }

    /// <summary>
    /// The notification id as decimal text, the same text that getMapR stores under cid.
    /// </summary>
    public string getUniqueKey()
    {
        return notificationId_.ToString();
    }

    public sc_kObjectType getOperationType()
    {
        return operationType_;
    }

    public int getIsNightTimeIncrement()
    {
        return isNightTimeIncrement_;
    }

    public void setIsNightTimeIncrement(int isNightTime)
    {
        isNightTimeIncrement_ = isNightTime;
    }

    public void setWaitingTime(long waitingTime)
    {
        waitingTime_ = waitingTime;
    }

    public ELMap getMapR()
    {
        ELMap retDict = new ELMap();
        retDict.setKeyValue("mo_id", new ELString(id_));
        retDict.setKeyValue("waiting_time", new ELLong(waitingTime_));
        retDict.setKeyValue("current_time", new ELLong(currentTime_));
        retDict.setKeyValue("operation_time", new ELLong(operationTime_));
        retDict.setKeyValue("cid", new ELString(notificationId_.ToString()));
        retDict.setKeyValue("operation_type", new ELInt((int)operationType_));
        retDict.setKeyValue("night_time", new ELInt(isNightTimeIncrement_));

        return retDict;
    }

    public string getAsJSON()
    {
        return "{\"" + "mo_id" + "\":\"" + id_ + "\",\"" +
            "waiting_time" + "\":" + waitingTime_ + ",\"" +
            "current_time" + "\":" + currentTime_ + ",\"" +
            "operation_time" + "\":" + operationTime_ + ",\"" +
            "cid" + "\":" + notificationId_ + ",\"" +
            "operation_type" + "\":" + (int)operationType_ + ",\"" +
            "night_time" + "\":" + isNightTimeIncrement_ + "}";

    }
}

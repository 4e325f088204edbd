/// <summary>
/// Carries one help record between a client and a helper: the client id, the helper's id, name and
/// Facebook id, the help status and a session number. populate fills it from an ELMap, and getMapR
/// writes the same six keys back, so a populated model round-trips through a map. The four
/// request-data getters all return getMapR's map unchanged, so every request kind sends the same
/// payload unless a subclass overrides it.
/// </summary>
public class SCHelpModel : ELObject
{
    /// <summary>
    /// Each instance holds its own record. Populating or setting an instance changes only
    /// what that instance returns.
    /// </summary>
    protected int sessionNum_ = 0;
    protected string clientID_ = "";
    protected string helperID_ = "";
    protected string helperFbId_ = "";
    protected string helperName_ = "";
    protected sc_kHelpType helpStatus_ = sc_kHelpType.sc_kHelpTypeNone;

    /// <summary>
    /// Builds a new map on every call, so changing the result does not touch the model.
    /// </summary>
    public virtual ELMap getMapR()
    {
        ELMap aMap = new ELMap();
        aMap.setKeyValue("session_num", new ELInt(sessionNum_));
        aMap.setKeyValue("cid", new ELString(clientID_));
        aMap.setKeyValue("helper_id", new ELString(helperID_));
        aMap.setKeyValue("help_status", new ELInt((int)helpStatus_));
        aMap.setKeyValue("helper_facebook_id", new ELString(helperFbId_));
        aMap.setKeyValue("helper_name", new ELString(helperName_));
        return aMap;
    }

    public virtual ELMap getSendGiftDataR()
    {
        return getMapR();
    }

    public virtual ELMap getHelpRequestDataR()
    {
        return getMapR();
    }

    public virtual ELMap getCancelRequestDataR()
    {
        return getMapR();
    }

    public virtual ELMap getHelpNeighbourDataR()
    {
        return getMapR();
    }

    /// <summary>
    /// Stops at the first missing required field: an empty "cid" or an absent "help_status" (read
    /// as -1) returns false, and fields read before that check keep their new values. An absent
    /// session_num becomes 0, and absent helper fields become empty strings.
    /// </summary>
    public virtual bool populate(ELMap aMap)
    {
        clientID_ = aMap.getStringValueForKey("cid", "");
        if (clientID_ == "")
            return false;

        helperName_ = aMap.getStringValueForKey("helper_name", "");
        helperID_ = aMap.getStringValueForKey("helper_id", "");
        helperFbId_ = aMap.getStringValueForKey("helper_facebook_id", "");

        int helpstatus = aMap.getIntValueForKey("help_status", -1);

        if (helpstatus == -1)
            return false;
        helpStatus_ = (sc_kHelpType)(helpstatus);

        sessionNum_ = aMap.getIntValueForKey("session_num", 0);
        return true;
    }

    public string getClientID()
    {
        return clientID_;
    }

    public string getHelperID()
    {
        return helperID_;
    }

    public string getHelperName()
    {
        return helperName_;
    }

    public sc_kHelpType getHelpStatus()
    {
        return helpStatus_;
    }

    public void setClientID(string cid)
    {
        clientID_ = cid;
    }

    public void setHelperID(string helperId)
    {
        helperID_ = helperId;
    }

    public void setHelperName(string helperName)
    {
        helperName_ = helperName;
    }

    public void setHelpStatus(sc_kHelpType status)
    {
        helpStatus_ = status;
    }

    public string getHelperFbId()
    {
        return helperFbId_;
    }

    public void setHelperFbId(string fbId)
    {
        helperFbId_ = fbId;
    }

    public int getSessionNum()
    {
        return sessionNum_;
    }

    public void setSessionNum(int session)
    {
        sessionNum_ = session;
    }

}

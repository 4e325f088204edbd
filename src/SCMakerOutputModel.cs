/// <summary>
/// Records a maker's output: the client id, the maker id, the meta id of what was made and how many
/// were made. populate requires all four keys, and getMapR writes them back under the same
/// GConstants keys. getAsJSON instead uses the literal names "cid", "meta_id", "maker_id" and
/// "count".
/// </summary>
public class SCMakerOutputModel : ELObject
{
    string clientId_;
    string metaId_;
    string makerId_;
    int count_;

    public SCMakerOutputModel()
    {
        clientId_ = "";
        count_ = 0;
        makerId_ = "";
        metaId_ = "";
    }


    /// <summary>
    /// Checks each key in turn and returns false at the first value still equal to its GConstants
    /// default, leaving earlier fields set. A real value that equals the default is rejected the
    /// same way.
    /// </summary>
    public bool populate(ELMap aMap)
    {
        clientId_ = aMap.getStringValueForKey(GConstants.kG_KEY_CLIENT_ID, GConstants.kG_DEFAULT_STRING_VAL);
        if (clientId_ == GConstants.kG_DEFAULT_STRING_VAL)
            return false;

        count_ = aMap.getIntValueForKey(GConstants.kG_KEY_COUNT, GConstants.kG_DEFAULT_INT_VAL);
        if (count_ == GConstants.kG_DEFAULT_INT_VAL)
            return false;

        makerId_ = aMap.getStringValueForKey(GConstants.kG_KEY_MAKER_ID, GConstants.kG_DEFAULT_STRING_VAL);
        if (makerId_ == GConstants.kG_DEFAULT_STRING_VAL)
            return false;

        metaId_ = aMap.getStringValueForKey(GConstants.kG_KEY_META_ID, GConstants.kG_DEFAULT_STRING_VAL);
        if (metaId_ == GConstants.kG_DEFAULT_STRING_VAL)
            return false;
        return true;
    }

    public string getClientId()
    {
        return clientId_;
    }

    public string getMakerId()
    {
        return makerId_;
    }

    public string getMetaId()
    {
        return metaId_;
    }

    public int getCount()
    {
        return count_;
    }

    /// <summary>
    /// Takes a short, so values set here lie in -32768..32767 even though count_ is an int.
    /// </summary>
    public void setCount(short count)
    {
        count_ = (int)count;
    }

    public ELMap getMapR()
    {
        ELMap retDict = new ELMap();

        retDict.setKeyValue(GConstants.kG_KEY_CLIENT_ID, new ELString(clientId_));
        retDict.setKeyValue(GConstants.kG_KEY_META_ID, new ELString(metaId_));
        retDict.setKeyValue(GConstants.kG_KEY_MAKER_ID, new ELString(makerId_));
        retDict.setKeyValue(GConstants.kG_KEY_COUNT, new ELInt(count_));
        return retDict;
    }

    public string getAsJSON()
    {
        return "{\"" + "cid" + "\":\"" + clientId_ +
            "\",\"" + "meta_id" + "\":\"" + metaId_ +
            "\",\"" + "maker_id" + "\":\"" + makerId_ +
            "\",\"" + "count" + "\":" + count_ + "}";
    }
}

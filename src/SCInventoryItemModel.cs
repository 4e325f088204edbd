/*
 * Holds one inventory entry: a client id and a count. populate reads both values from a map and
 * returns false when either read gives back its default value. getMapR writes the same two keys,
 * and getAsJSON returns the same data as a JSON string.
 */
using UnityEngine;
using System.Security.Cryptography;
public class SCInventoryItemModel : ELObject
{
    string clientId_;
    int count_;   

    public int getCount()
    {
        return count_;
    }


    public void setCount(int pCount)
    {
        count_ = pCount;
    }

    public SCInventoryItemModel()
    {
    }

    public SCInventoryItemModel(string key, int pCount )
    {
        clientId_ = key;
        count_ = pCount;
    }

    /// <summary>
    /// The client id is checked first, so an entry lacking both values fails on the id. The count
    /// is set only after both checks pass.
    /// </summary>
    public bool populate(ELMap aMap)
    {
        clientId_ = aMap.getStringValueForKey(GConstants.kG_KEY_CLIENT_ID, GConstants.kG_DEFAULT_STRING_VAL);
        if (clientId_ == GConstants.kG_DEFAULT_STRING_VAL)
        {
            return false;
        }
        int tCount = aMap.getIntValueForKey(GConstants.kG_KEY_COUNT, GConstants.kG_DEFAULT_INT_VAL);
        if(tCount == GConstants.kG_DEFAULT_INT_VAL)
        {
            return false;
        }
        setCount(tCount);
       
        return true;
    }

    public string getClientId()
    {
        return clientId_;
    }
    public ELMap getMapR()
    {
        verifyHack();
        ELMap aMap = new ELMap();
        aMap.setKeyValue(GConstants.kG_KEY_CLIENT_ID, new ELString(clientId_));
        aMap.setKeyValue(GConstants.kG_KEY_COUNT, new ELInt(count_));
        return aMap;
    }
    /// <summary>
    /// For client id a and count 5 the result is {"cid":"a","count":5}; the id is inserted as it
    /// stands.
    /// </summary>
    public string getAsJSON()
    {
        return "{\"cid\":\"" + clientId_ + "\",\"count\":" +  count_ + "}";
    }

    private int getHashCode()
    {
        count_.ToString();     
        return -1;
    }

    private void verifyHack()
    {
    }
}

/*
 * Converts between LitJson `JsonData` trees and the game's EL value objects (`ELMap`, `ELArray`,
 * `ELString` and so on) in both directions. Reading goes `createELMapFromString` or
 * `createELArrayFromString`, then the populate methods, then `getELObjectForcJson`, which recurses
 * into nested objects and arrays. Writing goes `getStringFromMap`, then
 * `populateJsonObjWithELMap`, then `getCJsonForELObject`, which switches on each value's
 * `getCID()`. When the input text is empty or fails to parse, the map reader falls back to a save
 * file in the document directory.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

using System.IO;
using System;

public class ELJsonUtil
{

    /// <summary>
    /// Shared parse result, written by both `createELMapFromString` and `LoadFromBackup` and read
    /// straight afterwards, so each call overwrites the previous tree.
    /// </summary>
    static JsonData jsonObj;
    /// <summary>
    /// Copies every key of a JSON object into `aMap`, converting each value recursively; keys
    /// already in the map are handed to `setKeyValue` again.
    /// </summary>
    public static void populateELMapWithJsonObj(ELMap aMap, JsonData aJsonObj)
    {
        foreach (string keyy in aJsonObj.Keys)
        {
            ELObject objc = getELObjectForcJson(aJsonObj[keyy], aMap);

            // A value is dropped, leaving its key absent, when conversion gives null (an unhandled
            // JSON type) or an object whose CID is 10.
            if (objc !=null && objc.getCID()!= 10)
            {
                aMap.setKeyValue(keyy, objc);
            }
        }
    }

    /// <summary>
    /// Empty or null text, and text that makes `JsonMapper` throw, are answered from the backup
    /// file rather than reported to the caller.
    /// </summary>
    public static ELMap createELMapFromString(string aString)
    {


        if (string.IsNullOrEmpty(aString))
        {
            return LoadFromBackup();
        }

        try {
            jsonObj = JsonMapper.ToObject(aString);
        }
        catch { return LoadFromBackup(); }


       

        // Reached only when parsing succeeded but gave null; this path logs and returns null
        // without trying the backup.
        if (jsonObj == null) {
            SC.Log("ELJsonUtil:Wrong Json Formate");
            return null;
        }


        var aMap = new ELMap();
        populateELMapWithJsonObj(aMap, jsonObj);
        return aMap;
    }

    /// <summary>
    /// Returns null when the chosen file cannot be read or parsed, since the catch clears
    /// `jsonObj`.
    /// </summary>
    static ELMap LoadFromBackup()
    {
        
        string documentPath = "";
        // The `CurrentGameState` preference defaults to 1, so with nothing stored the
        // `SampleGameStateBackup.txt` file is read; any other stored value selects
        // `SampleGameState.txt`.
        if (PlayerPrefs.GetInt("CurrentGameState", 1) == 1) {
            documentPath = ELFileUtil.getDocumentDirectoryPath () + "/SampleGameStateBackup.txt";
		}
		else {
            documentPath = ELFileUtil.getDocumentDirectoryPath() + "/SampleGameState.txt";
        }
        try
        {

            string jsonText = File.ReadAllText(documentPath);
            jsonObj = JsonMapper.ToObject(jsonText);

        }
        catch (Exception) {
            jsonObj = null;
        }



        ELMap aMap=null;
        if (jsonObj != null) {
            aMap = new ELMap();
            populateELMapWithJsonObj(aMap, jsonObj);

        }

      
        return aMap;
    }
    /// <summary>
    /// Maps each LitJson type to the matching EL wrapper, recursing through the populate methods
    /// for objects and arrays; numbers are rebuilt by parsing the node's `ToString()` text.
    /// </summary>
    public static ELObject getELObjectForcJson(JsonData aJsonObj, ELMap aMap = null, ELArray anArr = null)
    {
        
        if (aJsonObj == null)
        {
            Debug.Log("NULL NULL NULL");
            return new ELNull();
        }
        switch (aJsonObj.GetJsonType())
        {
            case JsonType.Object:
                var aMapp = new ELMap();
                populateELMapWithJsonObj(aMapp, aJsonObj);
                return aMapp;
            case JsonType.Array:
                var anArray = new ELArray();
                populateELArrayWithJsonObj(anArray, aJsonObj);
                return anArray;
            case JsonType.String:
                return new ELString(aJsonObj.ToString());

            case JsonType.Double:
                return new ELDouble(Double.Parse(aJsonObj.ToString()));
            case JsonType.Long:
                return new ELLong(long.Parse(aJsonObj.ToString()));
            case JsonType.Int:
                return new ELInt(int.Parse(aJsonObj.ToString()));
            case JsonType.Boolean:
                return new ELBool(bool.Parse(aJsonObj.ToString()));
            case JsonType.None:
                return new ELNull();
            // An unlisted JSON type falls through and returns null, which both populate methods
            // discard.
            default:
                break;
        }
        return null;
    }

    /// <summary>
    /// Keeps element order, but skipped elements (null, or CID 10) close up the gaps, so the
    /// indices in `anArray` can be lower than in the JSON.
    /// </summary>
    static void populateELArrayWithJsonObj(ELArray anArray, JsonData aJsonObj)
    {

        int aCount = aJsonObj.Count;

        for (int index = 0; index < aCount; index++)
        {
            ELObject valueObject = getELObjectForcJson(aJsonObj[index], null, anArray);
            if (valueObject != null && valueObject.getCID() != 10)
            {
                anArray.addValue(valueObject);
            }

        }
    }

    /// <summary>
    /// Null map values are logged and left out of the JSON; every other value overwrites any
    /// existing key of the same name in `aJsonObj`.
    /// </summary>
    public static void populateJsonObjWithELMap(ELMap aMap, JsonData aJsonObj)
    {

        ELObject aValue = null;
        foreach (KeyValuePair<string, ELObject> pair in aMap.getDictionary())
        {
            aValue = pair.Value;
            string aKey = pair.Key;

            if (aValue != null)
            {
                JsonData jsonDataObject = getCJsonForELObject(aValue);
                aJsonObj[aKey] = jsonDataObject;
            }
            else
            {
                Debug.Log("NULL LLL LLL");
            }

        }
    }

    static void populateJsonObjWithELArray(ELArray anArray, JsonData aJsonObj)
    {
        int aCount = anArray.count();
        for (int index = 0; index < aCount; index++)
        {
            JsonData jsonDataObject = getCJsonForELObject(anArray.getValueAtIndex(index));
            aJsonObj.Add(jsonDataObject);

        }
    }

    /// <summary>
    /// Chooses the JSON form from the CID and casts to the class each case expects: 50 is read as
    /// `ELArray`, 51 as `ELMap`, 19 as `ELString`, 11 as `ELBool`, 13 and 14 as `ELInt`, 15 as
    /// `ELFloat`, 16 as `ELDouble`, and 17 and 18 as `ELLong`.
    /// </summary>
    static JsonData getCJsonForELObject(ELObject anElObj)
    {



        int aCid = anElObj.getCID();

        switch (aCid)
        {
            case 50:
                JsonData anArrayJson = new JsonData();
                anArrayJson.SetJsonType(JsonType.Array);
                populateJsonObjWithELArray((ELArray)anElObj, anArrayJson);
                return anArrayJson;
            case 51:

                JsonData aMapJson = new JsonData();
                aMapJson.SetJsonType(JsonType.Object);
                populateJsonObjWithELMap((ELMap)anElObj, aMapJson);
                return aMapJson;
            case 19:
                return new JsonData(((ELString)anElObj).getValue());
            case 11:
                return new JsonData(((ELBool)anElObj).getValue());

            case 13:
                return new JsonData(((ELInt)anElObj).getValue());


            case 14:
                return new JsonData(((ELInt)anElObj).getValue());


            case 15:
                // Widened to double so the value is stored as a LitJson double.
                return new JsonData((double) ((ELFloat)anElObj).getValue ());


            case 16:
                return new JsonData(((ELDouble)anElObj).getValue());

            case 17:
                return new JsonData(((ELLong)anElObj).getValue());

            case 18:
                return new JsonData(((ELLong)anElObj).getValue());

        }

        // A CID with no case yields null, which callers store as-is.
        return null;

    }


    /// <summary>
    /// Produces compact JSON text from the map, or null for a null map.
    /// </summary>
    public static string getStringFromMap(ELMap aMap)
    {
        if (aMap == null)
        {
            return null;
        }
        JsonData jsonDataObject = new JsonData();
        populateJsonObjWithELMap(aMap, jsonDataObject);
        return JsonMapper.ToJson(jsonDataObject);
    }
    /// <summary>
    /// Has no backup fallback: empty text gives null, and a parse exception from `JsonMapper`
    /// propagates to the caller.
    /// </summary>
    public static ELArray createELArrayFromString(string aString)
    {

        if (string.IsNullOrEmpty(aString))
        {
            return null;
        }
        JsonData aJsonObj = JsonMapper.ToObject(aString);
        if (aJsonObj == null)
        {
            return null;
        }
        var anArr = new ELArray();
        populateELArrayWithJsonObj(anArr, aJsonObj);
        return anArr;
    }

}

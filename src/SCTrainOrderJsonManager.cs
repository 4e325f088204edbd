/// <summary>
/// Loads per-level coin settings for train orders from a JSON file in a resource folder and keeps
/// them as one ELMap keyed by the level number written as text. Construction calls Init, which
/// clears the map and reloads it at once. If the file read gives back an empty string, a built-in
/// JSON is parsed instead, with levels 1 through 76 each set to base 10, min 7 and max 12. Level
/// lookups reload once when the map is null. Callers can also replace the whole map through
/// populateCoinsInfoMap or setCoinsInfoMap. getExcludedItemsForLevel reads an "excluded_items"
/// array from a level's entry, which no entry of the built-in fallback contains.
/// </summary>
public class SCTrainOrderJsonManager
{
	/// <summary>
	/// Parsed coin table, keyed by level strings such as "1". A null value here makes the next
	/// level lookup attempt one reload from the file.
	/// </summary>
	private ELMap coinsInfoMap_;

	public SCTrainOrderJsonManager()
	{
		Init();
	}

	public void Init()
	{
		// Clearing the map before reloading means that, if the reload leaves it unset, later
		// lookups still see null and retry.
		coinsInfoMap_ = null;
		updateCoinsInfoData();
	}

	public void populateCoinsInfoMap(string json)
	{
		// Replaces the whole table with the parsed result; entries from an earlier load are not
		// merged in.
		coinsInfoMap_ = ELJsonUtil.createELMapFromString(json);
	}

	public ELMap getCoinsInfoMap()
	{
		return coinsInfoMap_;
	}

	public void setCoinsInfoMap(ELMap map)
	{
		// Injects a table directly, bypassing the file. Passing null makes the next
		// getCoinsInfoForLevel reload from disk.
		coinsInfoMap_ = map;
	}

	public void updateCoinsInfoData()
	{
		// The resource folder comes from the meta object registered under this key, resolved for
		// the zip resource type.
		SCVGMetaJson vgo = (SCVGMetaJson)VGObject.getObjectForKey("2_4_7");
		string resourceFolderPath = SCUtil.getResourceFolderPath((VGObject)vgo, kGResourceType.kGResourceTypeZip);
		string stringFromFile = ELFileUtil.getStringFromFile(resourceFolderPath + Constants.STRING_LEVEL_TRAIN_ORDERS_COINS_JSON);

		// An empty read is treated as a missing file, so the fallback table below is used and
		// lookups still have data for levels 1 to 76.
		if (stringFromFile == "")
		{
			//JSON to store orders coins information 
			//This JSON structure is expected 

			// {"1":    
			// {  
			// "base_coins" : 10, 
			// "min_coins" : 0,
			// "max_coins" : 1,
			// }, ....., for "n" no. of levels   
			// }

			stringFromFile = "{\"1\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"2\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"3\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"4\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"5\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"6\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"7\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"8\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"9\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"10\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"11\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"12\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"13\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"14\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"15\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"16\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"17\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"18\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"19\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"20\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"21\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"22\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"23\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"24\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"25\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"26\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"27\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"28\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"29\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"30\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"31\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"32\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"33\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"34\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"35\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"36\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"37\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"38\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"39\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"40\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"41\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"42\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"43\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"44\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"45\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"46\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"47\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"48\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"49\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"50\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"51\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"52\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"53\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"54\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"55\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"56\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"57\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"58\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"59\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"60\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"61\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"62\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"63\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"64\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"65\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"66\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"67\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"68\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"69\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"70\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"71\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"72\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"73\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"74\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"75\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12},\"76\":{\"base_coins\":10,\"min_coins\":7,\"max_coins\":12}}";
		}
		// Both the file path and the fallback end here, so the map is always rebuilt from a single
		// string.
		populateCoinsInfoMap(stringFromFile);
	}

	public ELMap getCoinsInfoForLevel(int level)
	{
		// Keys are decimal strings, so level 12 looks up "12"; with the fallback table, level 0 or
		// 77 has no entry.
		string key = $"{level}";
		if (coinsInfoMap_ == null)
		{
			// Lazy reload for a map that was cleared or set to null.
			updateCoinsInfoData();
		}
		// Still null after the reload, so callers must handle a null result.
		if (coinsInfoMap_ == null)
		{
			return null;
		}
		// The entry is cast to ELMap, so each level value is expected to be a JSON object.
		return (ELMap)coinsInfoMap_.getValueForKey(key);
	}

	public ELArray getExcludedItemsForLevel(int level)
	{
		// Goes through the level lookup, so it gets the same lazy reload and the same null result
		// for a missing table.
		ELMap coinsInfoForLevel = getCoinsInfoForLevel(level);
		if (coinsInfoForLevel == null)
		{
			return null;
		}
		// Reads an optional per-level array; the fallback table has no such key.
		return (ELArray)coinsInfoForLevel.getValueForKey("excluded_items");
	}
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Static helpers of the farm game: loading bundled resources, store item paths, the game clock's
/// remaining times and their labels, weighted random picks, array helpers, prices and the
/// language switch. Times are seconds on the game's clock (VGGameLoader.getServerTime).
/// </summary>
public class SCUtil
{
	#region Resources

	public static TextAsset LoadTextAsset(string path)
	{
		return Resources.Load<TextAsset>(path);
	}

	public static Sprite LoadSprite(string path)
	{
		return Resources.Load<Sprite>(path);
	}

	public static GameObject LoadGameObject(string path)
	{
		return Resources.Load<GameObject>(path);
	}

	public static AudioClip LoadAudioClip(string path)
	{
		return Resources.Load<AudioClip>(path);
	}

	public static RuntimeAnimatorController LoadRuntimeAnimatorController(string path)
	{
		return Resources.Load<RuntimeAnimatorController>(path);
	}

	/// <summary>
	/// Folder of a store item's resources under its path "store/category/item": the zip resource
	/// (resource 2) is the folder "2" in it, for example "2/4/1/2/" for item 2_4_1, and the
	/// thumbnail (resource 1) lies in the item's folder itself.
	/// </summary>
	public static string getResourceFolderPath(VGObject obj, kGResourceType resourceType)
	{
		if (obj == null)
		{
			return "";
		}
		if (resourceType == kGResourceType.kGResourceTypeZip)
		{
			return obj.getPath() + "/2/";
		}
		return obj.getPath() + "/";
	}

	/// <summary>
	/// A file below a store item's folder, for example "2/Collect" of item 3_1_5 is
	/// "3/1/5/2/Collect".
	/// </summary>
	public static string getResource(VGObject obj, string subPath)
	{
		return VGLoadUtil.getResourcePath(obj, subPath);
	}

	/// <summary>
	/// The thumbnail (resource 1) of the store item with that key, for example "3/2/1/1_2" for
	/// item 3_2_1 at resource version 2. An unknown key gives the empty image name.
	/// </summary>
	public static string getThumnailImagePath(string metaKey)
	{
		VGObject obj = VGObject.getObjectForKey(metaKey);
		string resourceName = (obj != null) ? obj.getResourceCheckPath(1) : "";
		return VGLoadUtil.getResourcePath(obj, resourceName);
	}

	/// <summary>
	/// A resource that is also bundled: with fromResourceFolder it is the file in the store item's
	/// resource folder (resourceFolder + fileName, for example "2/4/9/2/el_local_en"), otherwise
	/// the bundled path, which lies in bundledFolder.
	/// </summary>
	public static string getResourcePath(string resourceFolder, string fileName, string bundledPath, bool fromResourceFolder, string bundledFolder)
	{
		if (fromResourceFolder)
		{
			return resourceFolder + fileName;
		}
		return bundledPath;
	}

	/// <summary>
	/// The suffix of the level tables' file names: levels come in groups of 50, so level 7 reads
	/// "productProb_1_50" and level 51 "productProb_51_100".
	/// </summary>
	public static string getJsonSuffixByLevel(int level)
	{
		int firstLevel = ((Math.Max(level, 1) - 1) / 50) * 50 + 1;
		return "_" + firstLevel + "_" + (firstLevel + 49);
	}

	/// <summary>
	/// The NPC tables are grouped by level the same way, for example "NPC_1_50".
	/// </summary>
	public static string getNPCJsonSuffixByLevel(int level)
	{
		return getJsonSuffixByLevel(level);
	}

	#endregion

	#region Store data

	/// <summary>
	/// The game constants item of the configuration store.
	/// </summary>
	public static SCVGGameConstants getGameConstants()
	{
		VGCategory category = VGObject.getCategory((int)kGStoreId.kGStoreIdConfigs, (int)kSCVGConfigurationType.kSCVGConfigurationTypeGameConstants);
		return (SCVGGameConstants)category.getItems().getAllValuesN().getValueAtIndex(0);
	}

	/// <summary>
	/// Products unlocked at the level in the categories the filter lists, given as a JSON array
	/// such as [{"store_key":3,"category_key":1}], in the filter's order. A listed category the
	/// stores do not have adds nothing.
	/// </summary>
	public static ELArray getUnlockedProductsTillLevelR(int level, string filter)
	{
		ELArray products = new ELArray();
		ELArray categories = ELJsonUtil.createELArrayFromString(filter);
		int categoryCount = (categories != null) ? categories.count() : 0;
		for (int i = 0; i < categoryCount; i++)
		{
			ELMap row = (ELMap)categories.getValueAtIndex(i);
			int storeKey = row.getIntValueForKey("store_key", 0);
			int categoryKey = row.getIntValueForKey("category_key", 0);
			VGCategory category = VGObject.getCategory(storeKey, categoryKey);
			if (category == null)
			{
				continue;
			}
			ELArray unlocked = category.getProductsTillLevelN(level).getAllValuesN();
			mergeELArrays(products, unlocked);
		}
		return products;
	}

	/// <summary>
	/// The key of the first animal or pet product with that animal type, or "" when there is none.
	/// </summary>
	public static string getAnimalKeyForAnimalType(int animalType)
	{
		foreach (KeyValuePair<string, ELObject> entry in VGObject.sVGAccessMap_.getDictionary())
		{
			if (entry.Value is SCVGAnimalProduct && ((SCVGAnimalProduct)entry.Value).getAnimalType() == animalType)
			{
				return entry.Key;
			}
			if (entry.Value is SCVGPetProduct && ((SCVGPetProduct)entry.Value).getAnimalType() == animalType)
			{
				return entry.Key;
			}
		}
		return "";
	}

	/// <summary>
	/// Name of an object type for logs, for example "DECORATION" or "PETHOUSE".
	/// </summary>
	public static string getSCUIObjectType(sc_kObjectType type)
	{
		return type.ToString().Replace("sc_kObjectType", "").ToUpperInvariant();
	}

	/// <summary>
	/// True when the version lies in min..max; a max below 0 (-1) means no upper limit.
	/// </summary>
	public static bool doVersionExistsBetween(float currentVersion, float minVersion, float maxVersion)
	{
		if (currentVersion < minVersion)
		{
			return false;
		}
		return (maxVersion < 0 || currentVersion <= maxVersion);
	}

	/// <summary>
	/// Time strings of the store data, such as "2019-05-01 10:00:00". An empty or unreadable one
	/// gives DateTime.MinValue.
	/// </summary>
	public static DateTime getTimestampFromTimeString(string timeString)
	{
		DateTime timestamp;
		if (DateTime.TryParse(timeString, CultureInfo.InvariantCulture, DateTimeStyles.None, out timestamp))
		{
			return timestamp;
		}
		return DateTime.MinValue;
	}

	#endregion

	#region Prices

	/// <summary>
	/// The currency a product is bought with: coins when it has a coin price, otherwise the
	/// currency of its first price (buy buckets are keyed by currency).
	/// </summary>
	public static kGPremiumItemType getBuyCurrencyType(VGProduct product)
	{
		ELMapI buyBuckets = product.getBuyBuckets();
		if (buyBuckets == null || buyBuckets.count() == 0)
		{
			return kGPremiumItemType.kItemNone;
		}
		if (buyBuckets.getValueForKey((int)kGPremiumItemType.kItemCoin) != null)
		{
			return kGPremiumItemType.kItemCoin;
		}
		VGBuyBucket firstBucket = (VGBuyBucket)buyBuckets.getAllValuesN().getValueAtIndex(0);
		return (kGPremiumItemType)firstBucket.getID();
	}

	/// <summary>
	/// Price of the count-th copy of a product: each copy after the first adds the product's price
	/// rate times its base price. For example base 100 and rate 0.5 give 100, 150, 200 for the
	/// first three copies. 0 when the product has no price in that currency.
	/// </summary>
	public static int getIncrementalCostForItem(string key, int count, kGPremiumItemType currencyType)
	{
		SCVGProduct product = (SCVGProduct)VGObject.getObjectForKey(key);
		VGBuyBucket bucket = product.getBuyBucketForCurrency((int)currencyType);
		if (bucket == null)
		{
			return 0;
		}
		int baseCost = bucket.getValue();
		if (count <= 1)
		{
			return baseCost;
		}
		return baseCost + (int)(baseCost * product.getPriceRate() * (count - 1));
	}

	/// <summary>
	/// An amount raised by a bonus percentage: 100 with a rate of 20 gives 120.
	/// </summary>
	public static float getInAppBonusAmount(int amount, int offerRate)
	{
		return amount + (amount * offerRate) / 100f;
	}

	#endregion

	#region Time

	/// <summary>
	/// Seconds left of a span that began at startTime; negative once it is over.
	/// </summary>
	public static int getRemainingTime(long startTime, int totalTime)
	{
		return (int)(startTime + totalTime - VGGameLoader.sharedInstance().getServerTime());
	}

	/// <summary>
	/// How much of the span has passed, 0 to 100.
	/// </summary>
	public static float getPercentComplete(long startTime, int totalTime)
	{
		long elapsedTime = VGGameLoader.sharedInstance().getServerTime() - startTime;
		float percent = 100f * elapsedTime / totalTime;
		return Mathf.Min(Mathf.Max(percent, 0f), 100f);
	}

	/// <summary>
	/// The two largest units of a duration, for example "1 Day 2 Hr", "2 Hr 5 Min" or "45 Sec".
	/// Zero or less gives "".
	/// </summary>
	public static string getFormattedTime(int seconds)
	{
		if (seconds <= 0)
		{
			return "";
		}
		int days = seconds / 86400;
		int hours = (seconds % 86400) / 3600;
		int minutes = (seconds % 3600) / 60;
		int secs = seconds % 60;
		if (days > 0)
		{
			return (hours > 0) ? (days + " Day " + hours + " Hr") : (days + " Day");
		}
		if (hours > 0)
		{
			return (minutes > 0) ? (hours + " Hr " + minutes + " Min") : (hours + " Hr");
		}
		if (minutes > 0)
		{
			return (secs > 0) ? (minutes + " Min " + secs + " Sec") : (minutes + " Min");
		}
		return secs + " Sec";
	}

	/// <summary>
	/// A clock-like label, hours not wrapped at a day: 3725 gives "01:02:05". Zero or less gives "".
	/// </summary>
	public static string getDigitalFormattedTime(long seconds)
	{
		if (seconds <= 0)
		{
			return "";
		}
		long hours = seconds / 3600;
		long minutes = (seconds % 3600) / 60;
		long secs = seconds % 60;
		return hours.ToString("00") + ":" + minutes.ToString("00") + ":" + secs.ToString("00");
	}

	/// <summary>
	/// The countdown of an event or offer: days first when there are any, as in "2d 03:04:05".
	/// Zero or less gives "".
	/// </summary>
	public static string getFormattedEventTime(int seconds)
	{
		if (seconds <= 0)
		{
			return "";
		}
		int days = seconds / 86400;
		string clock = getDigitalFormattedTime(seconds % 86400);
		if (clock == "")
		{
			clock = "00:00:00";
		}
		return (days > 0) ? (days + "d " + clock) : clock;
	}

	/// <summary>
	/// Units as single letters between colons: "1h:02m:05s", "02m:05s" or "5s"; zero or less
	/// gives "0s".
	/// </summary>
	public static string getSingleLetterColonFormattedTime(int seconds)
	{
		if (seconds <= 0)
		{
			return "0s";
		}
		int hours = seconds / 3600;
		int minutes = (seconds % 3600) / 60;
		int secs = seconds % 60;
		if (hours > 0)
		{
			return hours + "h:" + minutes.ToString("00") + "m:" + secs.ToString("00") + "s";
		}
		if (minutes > 0)
		{
			return minutes.ToString("00") + "m:" + secs.ToString("00") + "s";
		}
		return secs + "s";
	}

	#endregion

	#region Random

	/// <summary>
	/// A whole number from min to max, both included.
	/// </summary>
	public static int getRandomNumberInRange(int min, int max)
	{
		return UnityEngine.Random.Range(min, max + 1);
	}

	public static float getRandomNumberInRange(float min, float max)
	{
		return UnityEngine.Random.Range(min, max);
	}

	/// <summary>
	/// As the two-value form; the third value (callers pass 123) does not change the draw.
	/// </summary>
	public static int getRandomNumberInRange(int min, int max, int seedTag)
	{
		return getRandomNumberInRange(min, max);
	}

	/// <summary>
	/// A key picked by the weights the map holds, out of their sum: weights 1 and 3 give the second
	/// key three times in four.
	/// </summary>
	public static string getByProbability(ELMap probMap)
	{
		ELArray keys = probMap.getAllKeysN();
		int keyCount = (keys != null) ? keys.count() : 0;
		double totalProbability = 0;
		for (int i = 0; i < keyCount; i++)
		{
			string key = keys.getStringValueAtIndex(i, "");
			if (key != "")
			{
				totalProbability += probMap.getDoubleValueForKey(key, 0);
			}
		}
		return getByProbability(probMap, totalProbability, false);
	}

	/// <summary>
	/// A key picked by weight out of totalProbability: a draw below the first weight picks the
	/// first key, and so on in key order. Where the weights add up to less than the total the rest
	/// picks nothing and "" comes back, as it does for an empty map. With wholeNumberDraw the draw
	/// is a whole number.
	/// </summary>
	public static string getByProbability(ELMap probMap, double totalProbability, bool wholeNumberDraw = false)
	{
		ELArray keys = probMap.getAllKeysN();
		if (keys == null || totalProbability <= 0)
		{
			return "";
		}
		double draw = wholeNumberDraw ? UnityEngine.Random.Range(0, (int)totalProbability) : UnityEngine.Random.value * totalProbability;
		double reached = 0;
		string lastKey = "";
		int keyCount = keys.count();
		for (int i = 0; i < keyCount; i++)
		{
			string key = keys.getStringValueAtIndex(i, "");
			double weight = (key != "") ? probMap.getDoubleValueForKey(key, 0) : 0;
			if (weight <= 0)
			{
				continue;
			}
			reached += weight;
			lastKey = key;
			if (draw < reached)
			{
				return key;
			}
		}
		// A draw of exactly the total belongs to the last key when the weights fill the total.
		if (draw >= totalProbability && reached >= totalProbability)
		{
			return lastKey;
		}
		return "";
	}

	/// <summary>
	/// Puts the array's values in a random order, in place.
	/// </summary>
	public static void shuffleArray(ELArray array)
	{
		for (int i = array.count() - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			ELObject value = array.getValueAtIndex(i);
			array.replaceValueAtIndex(i, array.getValueAtIndex(j));
			array.replaceValueAtIndex(j, value);
		}
	}

	#endregion

	#region Arrays and maps

	/// <summary>
	/// Adds the values of source to the end of target; a null source adds nothing.
	/// </summary>
	public static void mergeELArrays(ELArray target, ELArray source)
	{
		int count = (source != null) ? source.count() : 0;
		for (int i = 0; i < count; i++)
		{
			target.addValue(source.getValueAtIndex(i));
		}
	}

	/// <summary>
	/// A new map holding the same values under the same keys.
	/// </summary>
	public static ELMap cloneMap(ELMap map)
	{
		ELMap copy = new ELMap();
		foreach (KeyValuePair<string, ELObject> entry in map.getDictionary())
		{
			copy.setKeyValue(entry.Key, entry.Value);
		}
		return copy;
	}

	/// <summary>
	/// Sorts string values in place, ascending. Numbers compare as numbers, so "30" comes before
	/// "100".
	/// </summary>
	public static void sortArrayOfStringValues(ELArray array)
	{
		List<string> values = new List<string>();
		int count = array.count();
		for (int i = 0; i < count; i++)
		{
			values.Add(array.getStringValueAtIndex(i, ""));
		}
		values.Sort(compareStringValues);
		for (int i = 0; i < count; i++)
		{
			array.replaceValueAtIndex(i, new ELString(values[i]));
		}
	}

	private static int compareStringValues(string first, string second)
	{
		double firstNumber;
		double secondNumber;
		if (double.TryParse(first, NumberStyles.Float, CultureInfo.InvariantCulture, out firstNumber) &&
			double.TryParse(second, NumberStyles.Float, CultureInfo.InvariantCulture, out secondNumber))
		{
			return firstNumber.CompareTo(secondNumber);
		}
		return string.CompareOrdinal(first, second);
	}

	/// <summary>
	/// A new array of the products in the order of their display order; equal orders keep their
	/// places.
	/// </summary>
	public static ELArray reorderArrayAccordingToDisplayOrderR(ELArray products)
	{
		List<SCVGProduct> items = new List<SCVGProduct>();
		int count = (products != null) ? products.count() : 0;
		for (int i = 0; i < count; i++)
		{
			items.Add((SCVGProduct)products.getValueAtIndex(i));
		}
		ELArray ordered = new ELArray();
		foreach (SCVGProduct product in items.OrderBy(item => item.getDisplayOrder()))
		{
			ordered.addValue(product);
		}
		return ordered;
	}

	/// <summary>
	/// The string without its last "_" part: "3_1_5" gives "3_1" and "CROPS_2" gives "CROPS". A
	/// string without the separator comes back as it is.
	/// </summary>
	public static string getChoppedStringByString(string value, string separator)
	{
		int index = value.LastIndexOf(separator, StringComparison.Ordinal);
		if (index < 0)
		{
			return value;
		}
		return value.Substring(0, index);
	}

	/// <summary>
	/// The grid point of a world position on the farm layer.
	/// </summary>
	public static GridPoint convertLayerPointToGridPoint(Vector2 layerPoint)
	{
		return SCSettings.getPointAt(layerPoint);
	}

	#endregion

	#region Language

	/// <summary>
	/// The game language for a device language; languages the game has no texts for give English.
	/// </summary>
	public static kVGLangugaeCode getLanguageCode(SystemLanguage language)
	{
		switch (language)
		{
		case SystemLanguage.French:
			return kVGLangugaeCode.kVGLangugaeCode_fr;
		case SystemLanguage.Italian:
			return kVGLangugaeCode.kVGLangugaeCode_it;
		case SystemLanguage.German:
			return kVGLangugaeCode.kVGLangugaeCode_de;
		case SystemLanguage.Spanish:
			return kVGLangugaeCode.kVGLangugaeCode_es;
		case SystemLanguage.Russian:
			return kVGLangugaeCode.kVGLangugaeCode_ru;
		case SystemLanguage.Korean:
			return kVGLangugaeCode.kVGLangugaeCode_ko;
		case SystemLanguage.Hungarian:
			return kVGLangugaeCode.kVGLangugaeCode_hu;
		case SystemLanguage.Portuguese:
			return kVGLangugaeCode.kVGLangugaeCode_pt;
		case SystemLanguage.Arabic:
			return kVGLangugaeCode.kVGLangugaeCode_ar;
		case SystemLanguage.Thai:
			return kVGLangugaeCode.kVGLangugaeCode_th;
		case SystemLanguage.Japanese:
			return kVGLangugaeCode.kVGLangugaeCode_jp;
		case SystemLanguage.Indonesian:
			return kVGLangugaeCode.kVGLangugaeCode_id;
		case SystemLanguage.Turkish:
			return kVGLangugaeCode.kVGLangugaeCode_tr;
		case SystemLanguage.ChineseSimplified:
			return kVGLangugaeCode.kVGLangugaeCode_zh_simplified;
		case SystemLanguage.ChineseTraditional:
			return kVGLangugaeCode.kVGLangugaeCode_zh_hant;
		case SystemLanguage.Chinese:
			return kVGLangugaeCode.kVGLangugaeCode_zh_traditional;
		default:
			return kVGLangugaeCode.kVGLangugaeCode_en;
		}
	}

	/// <summary>
	/// Switches the game to a language: its texts are loaded and the stores are read again for
	/// their names in it. A code that names no language (-1 when none was stored) means English.
	/// The choice is not saved here. Returns false when the stores could not be read.
	/// </summary>
	public static bool changeCurrentLanguageWith(kVGLangugaeCode languageCode)
	{
		string languageString = VGUtil.getLanguageStringFromCode(languageCode);
		kVGLangugaeCode language = VGUtil.getLanguageCodeFromString(languageString);

		string resourceName = "el_local_" + languageString;
		string path = getResourcePath("2/4/9/2", "/" + resourceName, "Localizable/" + resourceName, false, "Localizable");
		ELLocaleManager.sharedInstance().configure(path);

		VGGameLoader.sharedInstance().changeLanguage(language);
		return VGGameLoader.sharedInstance().startStoresParsingForLanguage();
	}

	/// <summary>
	/// The flag image of the current language from the configuration's supported languages, or ""
	/// when it is not listed.
	/// </summary>
	public static string getLanguageFlagPath()
	{
		ELMap supportedLanguages = VGGameConfig.sharedInstance().getSupportedLanguages();
		if (supportedLanguages == null)
		{
			return "";
		}
		string key = ((int)VGGameLoader.sharedInstance().getLangugeCodeNum()).ToString();
		ELMap language = (ELMap)supportedLanguages.getValueForKey(key);
		if (language == null)
		{
			return "";
		}
		return language.getStringValueForKey("flagImage", "");
	}

	/// <summary>
	/// The text of a key as the game's reskin words it: the key with "_" and the reskin code
	/// appended when the texts have it, otherwise the key's own text.
	/// </summary>
	public static string getLocalizedStringForReskin(string key)
	{
		string reskinCode = VGGameConfig.sharedInstance().getGameReskinCode();
		if (!string.IsNullOrEmpty(reskinCode))
		{
			string reskinKey = key + "_" + reskinCode;
			string reskinText = ELLocaleManager.EL_LOCAL_VALUE(reskinKey);
			if (reskinText != reskinKey)
			{
				return reskinText;
			}
		}
		return ELLocaleManager.EL_LOCAL_VALUE(key);
	}

	#endregion

	public static bool GetIsInternetConnected()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}

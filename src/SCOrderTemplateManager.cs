/*
 * Chooses random order contents from three probability tables loaded from bundled JSON:
 * per-product probabilities, per-item-type probabilities and item-count probabilities. Each table
 * is keyed at the top level by the player level as a string. The constructor loads all three for
 * the current user level, and the per-level getters reload a table only when its field is still
 * null. Callers build a weight map with one of the ConstructedProbMap methods, then draw from it
 * with getRandomKeyFromMap or getRandomProdForLevelAndTypeR, which pass the weights and their
 * total to SCUtil.getByProbability. Maker entries can be narrowed to the makers the current farm
 * has in store through filterUnavailableObjectsR.
 */
using System;

public class SCOrderTemplateManager : ELObject
{
    /// <summary>
    /// Product probability table. Its top-level keys are level strings; under a level, each item
    /// type maps product keys to maps holding prob and count_range entries.
    /// </summary>
    ELMap productProbMap_;
	/// <summary>
	/// Item type probability table, read by getProdTypeConstructedProbMapForLevelR.
	/// </summary>
	ELMap prodTypeProbMap_;
	/// <summary>
	/// Item count table whose per-level keys are counts written as numbers, read by
	/// getRandomProdTypeCountForLevel.
	/// </summary>
	ELMap prodTypeCountMap_;

	/// <summary>
	/// The file name takes a level-dependent suffix from SCUtil.getJsonSuffixByLevel, and the
	/// parsed map replaces productProbMap_ whole; the two methods below do the same for the other
	/// tables.
	/// </summary>
	void updateProductProbData(int level) {
		String suffix = SCUtil.getJsonSuffixByLevel(level);
		VGObject obj = VGObject.getObjectForKey("2_4_4");
		String path = SCUtil.getResourceFolderPath(obj, kGResourceType.kGResourceTypeZip) + "productProb" + suffix;
		String content = SCUtil.LoadTextAsset(ELFileUtil.getBundledPathWithFile(path)).text;
		populateProdProbInfo (content);
	}

	void updateProductTypeProbData(int level) {
		String suffix = SCUtil.getJsonSuffixByLevel(level);
		VGObject obj = VGObject.getObjectForKey("2_4_3");
		String path = SCUtil.getResourceFolderPath(obj, kGResourceType.kGResourceTypeZip) + "itemTypeProb" + suffix;
		String content = SCUtil.LoadTextAsset(ELFileUtil.getBundledPathWithFile(path)).text;
		populateProdTypeProbInfo (content);
	}

	void updateProductTypeCountData(int level) {
		String suffix = SCUtil.getJsonSuffixByLevel(level);
		VGObject obj = VGObject.getObjectForKey("2_4_2");
		String path = SCUtil.getResourceFolderPath(obj, kGResourceType.kGResourceTypeZip) + "itemCountProb" + suffix;
		String content = SCUtil.LoadTextAsset(ELFileUtil.getBundledPathWithFile(path)).text;
		populateProdTypeCountInfo (content);
	}

	void updatePresetOrdersData(int level) {
		// SCPresetTruckOrdersManager takes care of this now
	}

	void populateProdProbInfo(String json) {
		productProbMap_ = ELJsonUtil.createELMapFromString (json);
	}

	void populateProdTypeProbInfo(String json) {
        prodTypeProbMap_ = ELJsonUtil.createELMapFromString (json);
	}

	void populateProdTypeCountInfo(String json) {
        prodTypeCountMap_ = ELJsonUtil.createELMapFromString (json);
	}

	/// <summary>
	/// Loads the table on first use; if the table is still null after loading, the method returns
	/// null instead of dereferencing it.
	/// </summary>
	ELMap getProdProbInfoForLevel(int level) {
		String levelStr = level.ToString ();
		if (productProbMap_ == null) {
			updateProductProbData (level);
		}
		if (productProbMap_ == null) {
			return null;
		}
		return (ELMap)productProbMap_.getValueForKey (levelStr);
	}

	ELMap getProdTypeProbInfoForLevel(int level) {
		String levelStr = level.ToString ();
		if (prodTypeProbMap_ == null) {
			updateProductTypeProbData (level);
		}
		if (prodTypeProbMap_ == null) {
			return null;
		}

		return (ELMap)prodTypeProbMap_.getValueForKey (levelStr);
	}

	ELMap getProdTypeCountInfoForLevel(int level) {
		String levelStr = level.ToString ();
		if (prodTypeCountMap_ == null) {
			updateProductTypeCountData (level);
		}
		if (prodTypeCountMap_ == null) {
			return null;
		}
        
        return (ELMap)prodTypeCountMap_.getValueForKey (levelStr);
	}

	public SCOrderTemplateManager()
	{
		productProbMap_ = null;
		prodTypeProbMap_ = null;
		prodTypeCountMap_ = null;
        // All three tables are loaded for the user's level at construction, so the getters reload
        // only when parsing left a field null.
        int level = SCGameState.sharedGameState (true).getUser().getLevel ();
        updateProductProbData (level);
		updateProductTypeProbData (level);
		updateProductTypeCountData (level);
	}

	/// <summary>
	/// Draws a weighted key from the level's count table and parses it. For example, a table
	/// {"2":1,"3":3} yields 2 or 3. A missing table or no usable key gives 0, and a key that is not
	/// an integer makes int.Parse throw.
	/// </summary>
	public int getRandomProdTypeCountForLevel(int level) {
		ELMap map = getProdTypeCountInfoForLevel (level);
		String key = getRandomKeyFromMap (map, false);
		if (key.CompareTo ("") != 0) {
			return int.Parse (key);
		}
        return 0;
	}

	/// <summary>
	/// Builds a map from product key to prob for one item type, keeping only products whose min and
	/// max version window includes the bundled version. Every key must name a VGProduct, since the
	/// lookup result is cast. For example, {"P1":{"prob":0.3}} becomes {"P1":0.3} when P1 is
	/// available in this version.
	/// </summary>
	public ELMap getProdConstructedProbMapForLevelR(int level, String type) {
		ELMap probInfo = getProdProbInfoForLevel (level);
		if (probInfo == null) {
			return null;
		}
		ELMap incrProbMap = (ELMap)probInfo.getValueForKey (type);
		if (incrProbMap == null) {
			return null;
		}
		ELArray unfilteredkeyArr = incrProbMap.getAllKeysN ();
		if (unfilteredkeyArr == null) {
			return null;
		}
		float curVersion = ELUtil.getBundledVersion ();
		int count = unfilteredkeyArr.count ();
        ELMap result = new ELMap ();
		for (int i = 0; i < count; i++) {
			String key = unfilteredkeyArr.getStringValueAtIndex (i);
			if (key.CompareTo("") != 0) {
				VGProduct product = (VGProduct)VGObject.getObjectForKey (key);
				if(SCUtil.doVersionExistsBetween(curVersion, product.getMinVersion(), product.getMaxVersion()))
				{
					// A product entry without prob contributes weight 0.
					double prob = ((ELMap)incrProbMap.getValueForKey(key)).getDoubleValueForKey ("prob", 0);
					result.setKeyValue (key, new ELDouble (prob));
				}
			}
        }
		unfilteredkeyArr = null;
		return result;
	}

    /// <summary>
    /// Flattens the level's item type table into one map from key to weight. Mine keys are tested
    /// first because isMakerKey also answers true for them, and their nested product weights are
    /// copied unfiltered. Other maker keys copy their nested weights, narrowed by
    /// filterUnavailableObjectsR when filterRequired is true. The remaining keys carry a plain
    /// weight that is copied as is.
    /// </summary>
    public ELMap getProdTypeConstructedProbMapForLevelR(int level, bool filterRequired) {
		ELMap probInfo = getProdTypeProbInfoForLevel (level);
		if (probInfo == null) {
			return null;
		}
		ELArray incrKeyArr = probInfo.getAllKeysN ();
		if (incrKeyArr == null) {
			return null;
		}
		ELMap result = new ELMap ();
		int count = incrKeyArr.count ();
		for (int i = 0; i < count; i++) {
			String key = incrKeyArr.getStringValueAtIndex(i);
			if (key.CompareTo ("") != 0) {
                if (isMineKey (key))
                {
                    ELMap typeProbMap = (ELMap)probInfo.getValueForKey(key);
                    ELArray typeKeyArr = typeProbMap.getAllKeysN();
                    if (typeKeyArr != null)
                    {
                        int typeTotalCount = typeKeyArr.count();
                        for (int j = 0; j < typeTotalCount; j++)
                        {
                            String productKey = typeKeyArr.getStringValueAtIndex(j);
                            if (productKey.CompareTo("") != 0) {
                                double prob = typeProbMap.getDoubleValueForKey(productKey, 0);
                                result.setKeyValue(productKey, new ELDouble(prob));
                            }
                        }
                    }
                }
                else if (isMakerKey(key)) {
                    ELMap typeProbMap = (ELMap)probInfo.getValueForKey(key);
                    ELArray typeKeyArr = typeProbMap.getAllKeysN();
                    if (typeKeyArr != null)
                    {
                        ELArray filteredArr = null;
                        if(filterRequired) {
                             filteredArr = filterUnavailableObjectsR(typeKeyArr);
                        }
                        else {
                             filteredArr = typeKeyArr;
                        }
                        if (filteredArr != null)
                        {
							
                            for (int j = 0; j < filteredArr.count(); j++)
                            {
                                String productKey = filteredArr.getStringValueAtIndex(j);
                                if (productKey.CompareTo("") != 0) {
                                    double prob = typeProbMap.getDoubleValueForKey(productKey, 0);
                                    result.setKeyValue(productKey, new ELDouble(prob));
                                }
                            }
                        }

                    }
                }
                else{
                    double prob = probInfo.getDoubleValueForKey(key, 0);
                    result.setKeyValue(key, new ELDouble(prob));
                }

            }
        }
        return result;
	}

	/// <summary>
	/// Draws a product key from probabilityMap, looks up count_range under that product for the
	/// given count, and picks a number between its min and max. For example, count 2 with
	/// count_range {"2":{"min":1,"max":3}} returns {key: n}, with n from getRandomNumberInRange(1,
	/// 3, 123). A missing level, type, product, count_range or count entry gives null.
	/// </summary>
	public ELMap getRandomProdForLevelAndTypeR(int level, String type, int count, ELMap probabilityMap) {
		ELMap probInfo = getProdProbInfoForLevel (level);
		if (probInfo == null) {
			return null;
		}
		ELMap incrProbMap = (ELMap)probInfo.getValueForKey (type);
		if (incrProbMap == null) {
			return null;
		}
		String key = getRandomKeyFromMap (probabilityMap, false);
		if (key.Equals ("")) {
			return null;
		}
		String incrStr = count.ToString ();
		ELMap keyProbInfo = (ELMap)incrProbMap.getValueForKey (key);
		if (keyProbInfo == null) {
			return null;
		}

        ELMap countRangeInfo = (ELMap)keyProbInfo.getValueForKey("count_range");
        if (countRangeInfo == null) {
            return null;
        }

        ELMap rangeMap = (ELMap) countRangeInfo.getValueForKey(incrStr);

		if (rangeMap == null) {
			return null;
		}
		int min = rangeMap.getIntValueForKey ("min",0);
		int max = rangeMap.getIntValueForKey ("max",0);

		int val = SCUtil.getRandomNumberInRange (min, max, 123);
		ELMap resultMap = new ELMap ();
		resultMap.setKeyValue (key, new ELInt (val));
		return resultMap;
	}

	/// <summary>
	/// False only for keys whose getChoppedStringByString result with "_" is ANIMALS, CROPS or
	/// TREES; every other key, MINE included, counts as a maker.
	/// </summary>
	public bool isMakerKey(String key) {
		String newKey = SCUtil.getChoppedStringByString (key, "_");
		if (newKey.Equals ("ANIMALS") || newKey.Equals ("CROPS") || newKey.Equals ("TREES")) {
			return false;
		}
		return true;
	}

    public bool isMineKey(String key)
    {
        String newKey = SCUtil.getChoppedStringByString(key, "_");
        return newKey.Equals("MINE");
    }

	// This method adds equal probability to all the keys upto limit (count)
	// and gets a random key
	public int getRandomKeyForArrayCount(int count) {
		ELMap probMap = new ELMap ();
		int j = 0;
		int totalCount = 0;
		for (int i = 0; i < count; i++) {
			ELInt eProb = new ELInt(1);
            totalCount += eProb.getValue();
			probMap.setKeyValue (j.ToString (), eProb);
			j++;
		}
        // Every key has weight 1, so count 3 gives the map {"0":1,"1":1,"2":1} with total 3, and
        // the parsed key is 0, 1 or 2.
        String strKey = SCUtil.getByProbability (probMap, totalCount, false);
		probMap = null;
		return int.Parse (strKey);
	}

	/// <summary>
	/// Returns "" for a null or empty map, or when no keys come back. Otherwise it optionally
	/// filters the keys, shuffles them, and rebuilds a weight map from the non-empty keys while
	/// summing their weights. SCUtil.getByProbability then picks from that map. For example,
	/// {"A":0.2,"B":0.8} is passed on with total 1.0.
	/// </summary>
	public String getRandomKeyFromMap (ELMap probMap, bool filterRequired) {
		if (probMap == null || probMap.count () <= 0) {
			return "";
		}

		ELArray keys = probMap.getAllKeysN ();
		if (keys == null) {
			return "";
		}

		ELArray filteredKeys = null;
		if (filterRequired) {
			filteredKeys = filterUnavailableObjectsR (keys);
			keys = null;
		} else {
			filteredKeys = keys;
		}
		if (filteredKeys == null) {
			return "";
		}

		SCUtil.shuffleArray (filteredKeys);
		ELMap resultMap = new ELMap ();
        double totalProb = 0;
        String probInfo = "";
        String resultK = "";
		for (int i = 0; i < filteredKeys.count(); i++) {
            String key = filteredKeys.getStringValueAtIndex (i);
			if (key.CompareTo ("") != 0) {
                double prob = probMap.getDoubleValueForKey(key, 0);
                // The concatenated key and weight pairs are used only for the log line below.
                probInfo =probInfo + key + prob.ToString();

                ELDouble eProb = new ELDouble(prob);
                totalProb += eProb.getValue();
				resultMap.setKeyValue (key, eProb);
			}
		}

        SC.Log("Q-A Log --- Input Map : " + probInfo);

        resultK = SCUtil.getByProbability(resultMap, totalProb, false);

        SC.Log("Q-A Log --- Result Key : " + resultK);

		filteredKeys = null;
		resultMap = null;
        return resultK;
	}

	/// <summary>
	/// Keeps every non-maker key. A maker key is kept only when the current farm's store count for
	/// its chopped type, as sc_kObjectTypeMaker, is above zero. An empty key is kept because it
	/// fails the first test.
	/// </summary>
	public ELArray filterUnavailableObjectsR(ELArray keys)
	{
		SCFarm farm = SCGameState.sharedGameState (true).getFarmManager ().getCurrentFarm ();
		ELArray filteredKeys = new ELArray ();
		for (int i = 0; i < keys.count (); i++) {
			String key = keys.getStringValueAtIndex (i);
            if (key != "" && isMakerKey(key))
            {
				String type = SCUtil.getChoppedStringByString (key, "_");
				if (farm.getStoreItemCount (type,sc_kObjectType.sc_kObjectTypeMaker) > 0) {
					filteredKeys.addValue (new ELString (key));
				}
            }
            else
            {
                filteredKeys.addValue(new ELString (key));
            }
		}

        return filteredKeys;
	}
}

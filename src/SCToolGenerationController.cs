/*
 * Counts down a per-user tool generation counter and, when it runs out, picks a tool by weight. It
 * first picks a category from the tool generation probability map, then a key within that
 * category. Obstacle weights are computed from the current farm; expansion and upgrade weights
 * come straight from game constants. A counter of 1 or less is always reset from the level, a base
 * count and a random range.
 */
using System;
using UnityEngine;

public class SCToolGenerationController : ELObject
{
	public SCToolGenerationController()
	{
	}

	/// <summary>
	/// Can return a non-empty key only on the call that takes the counter from 1 to 0; a counter
	/// already at 0 or below is just reset. A category matching none of the three keys leaves
	/// toolKey "" but still resets the counter.
	/// </summary>
	public string checkAndGenerateTool()
	{
		SCUser user = SCGameState.sharedGameState(true).getUser();
		int toolGenerationCount = user.getToolGenerationCount();
		if (toolGenerationCount <= 0)
		{
			setNewToolGenerationCount();
			return "";
		}
		int remaining = toolGenerationCount - 1;
		if (remaining > 0)
		{
			user.updateToolGenerationCount(remaining);
			return "";
		}

		string toolKey = "";
		ELMap probabilityMap = SCGameConstants.sharedGameConstants(true).getTGProbabilityMap();
		string toolTypeKey = getRandomKeyFromProbablityMap(probabilityMap);
		if (toolTypeKey != "")
		{
			if (isObstacleToolKey(toolTypeKey))
			{
				toolKey = generateObstacleTool();
			}
			else
			{
				ELMap generationInfo = null;
				if (isExpansionToolKey(toolTypeKey))
				{
					generationInfo = SCGameConstants.sharedGameConstants(true).getTGExpansionProbabilityMap();
				}
				else if (isUpgradeStorageToolKey(toolTypeKey))
				{
					generationInfo = SCGameConstants.sharedGameConstants(true).getTGUpgradeProbabilityMap();
				}
				if (generationInfo == null)
				{
					setNewToolGenerationCount();
					return "";
				}
				toolKey = generateUpgradeOrExpansionTool(generationInfo);
			}
		}
		setNewToolGenerationCount();
		return toolKey;
	}

	/// <summary>
	/// Weights each obstacle key by the obstacles left beyond the matching tools held, with a floor
	/// of 1. With 10 rocks and 4 rock tools, rockWeight is 6. With 3 cacti, 5 cactus tools and 1
	/// dead tree, cactusWeight is clamped to 1, so the shares are about 85.7 and 14.3.
	/// </summary>
	private string generateObstacleTool()
	{
		SCFarm currentFarm = SCGameState.sharedGameState(true).getFarmManager().getCurrentFarm();
		int cactiCount = currentFarm.getCactiCount();
		int rocksCount = currentFarm.getRocksCount();
		int rockToolCount = SCCentralStorageWrapper.sharedStorageWrapper(true).getCountForKey("3_5_1");
		int cactusToolCount = SCCentralStorageWrapper.sharedStorageWrapper(true).getCountForKey("3_5_2");
		int deadTreesCount = currentFarm.getDeadTreesCount();
		int rockWeight = rocksCount - rockToolCount;
		if (rockWeight < 1)
		{
			rockWeight = 1;
		}
		int cactusWeight = cactiCount - cactusToolCount + deadTreesCount;
		if (cactusWeight < 1)
		{
			cactusWeight = 1;
		}
		float totalWeight = (float)rockWeight + (float)cactusWeight;
		float rockShare = (float)rockWeight / totalWeight;
		float cactusShare = (float)cactusWeight / totalWeight;
		ELMap probabilityMap = new ELMap();
		probabilityMap.setKeyValue("3_5_2", new ELDouble( (cactusShare * 100f)));
		probabilityMap.setKeyValue("3_5_1", new ELDouble(( rockShare * 100f)));
		// From level 55, two more keys weigh 100 each, so the two share-based keys total about 100
		// out of a weight of about 300.
		if (SCGameState.sharedGameState(true).getUser().getLevel() >= 55)
		{
			probabilityMap.setKeyValue("3_5_13", new ELDouble(100));
			probabilityMap.setKeyValue("3_5_14", new ELDouble(100));
		}
		return getRandomKeyFromProbablityMap(probabilityMap);
	}

	private string generateUpgradeOrExpansionTool(ELMap tableMap)
	{
		return getRandomKeyFromProbablityMap(tableMap);
	}

	/// <summary>
	/// Sums the weights of every non-empty key, reading missing values as 0, and passes the map and
	/// that total to SCUtil.getByProbability. A null map or key list gives "".
	/// </summary>
	private string getRandomKeyFromProbablityMap(ELMap map)
	{
		if (map == null)
		{
			return "";
		}
		double totalWeight = 0;
		ELArray keys = map.getAllKeysN();
		if (keys == null)
		{
			return "";
		}
		int count = keys.count();
		for (int i = 0; i < count; i++)
		{
			string objectKey = keys.getStringValueAtIndex(i, "");
			if (objectKey != "")
			{
				totalWeight = totalWeight + map.getDoubleValueForKey(objectKey, 0);
			}
		}
		return SCUtil.getByProbability(map, totalWeight, false);
	}

	private bool isObstacleToolKey(string key)
	{
		if (!(key == "tool_items"))
		{
			return false;
		}
		return true;
	}

	private bool isExpansionToolKey(string key)
	{
		if (!(key == "expansion_items"))
		{
			return false;
		}
		return true;
	}

	private bool isUpgradeStorageToolKey(string key)
	{
		if (!(key == "upgrade_items"))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Random.Range with int bounds excludes the upper bound. With a sub count of 10, a range of 5,
	/// level 20 and a multiplier of 2, the new counter is 50 to 54.
	/// </summary>
	private void setNewToolGenerationCount()
	{
		SCUser user = SCGameState.sharedGameState(true).getUser();
		SCGameConstants gameConstants = SCGameConstants.sharedGameConstants(true);
		int levelBonus = user.getLevel() * gameConstants.getTGLevelMultiplier();
		int randomBonus = UnityEngine.Random.Range(0, gameConstants.getTGZRange());
		int toolGenerationCount = gameConstants.getTGSubCount() + randomBonus + levelBonus;
		user.updateToolGenerationCount(toolGenerationCount);
	}
}

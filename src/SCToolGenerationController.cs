using System;
using UnityEngine;

public class SCToolGenerationController : ELObject
{
	public SCToolGenerationController()
	{
	}

	/// <summary>
	/// getToolGenerationCount is a countdown: each call decrements it, and a tool is rolled only
	/// when it hits 0. The countdown is then reset. Returns "" when nothing is awarded.
	/// </summary>
	public string checkAndGenerateTool()
	{
		SCUser sCUser = SCGameState.sharedGameState(true).getUser();
		int toolGenerationCount = sCUser.getToolGenerationCount();
		if (toolGenerationCount <= 0)
		{
			setNewToolGenerationCount();
			return "";
		}
		// Example: a stored 3 becomes 2 and is saved; only a stored 1 leads to a roll.
		int num = toolGenerationCount - 1;
		if (num > 0)
		{
			sCUser.updateToolGenerationCount(num);
			return "";
		}

		string empty = "";
		ELMap tGProbabilityMap = SCGameConstants.sharedGameConstants(true).getTGProbabilityMap();
		string randomKeyFromProbablityMap = getRandomKeyFromProbablityMap(tGProbabilityMap);
		if (randomKeyFromProbablityMap != "")
		{
			if (isObstacleToolKey(randomKeyFromProbablityMap))
			{
				empty = generateObstacleTool();
			}
			else
			{
				ELMap generationInfo = null;
				if (isExpansionToolKey(randomKeyFromProbablityMap))
				{
					generationInfo = SCGameConstants.sharedGameConstants(true).getTGExpansionProbabilityMap();
				}
				else if (isUpgradeStorageToolKey(randomKeyFromProbablityMap))
				{
					generationInfo = SCGameConstants.sharedGameConstants(true).getTGUpgradeProbabilityMap();
				}
				if (generationInfo == null)
				{
					setNewToolGenerationCount();
					return "";
				}
				empty = generateUpgradeOrExpansionTool(generationInfo);
			}
		}
		setNewToolGenerationCount();
		return empty;
	}

	/// <summary>
	/// Weights rocks against cacti plus dead trees on the farm, minus the matching tools in stock.
	/// Each side is floored at 1 so neither drops to zero. Example: 4 rocks and 1 in stock versus 2
	/// cacti gives 3:2, so 60% and 40%.
	/// </summary>
	private string generateObstacleTool()
	{
		SCFarm currentFarm = SCGameState.sharedGameState(true).getFarmManager().getCurrentFarm();
		int cactiCount = currentFarm.getCactiCount();
		int rocksCount = currentFarm.getRocksCount();
		int badCount = SCCentralStorageWrapper.sharedStorageWrapper(true).getCountForKey("3_5_1");
		int badCount1 = SCCentralStorageWrapper.sharedStorageWrapper(true).getCountForKey("3_5_2");
		int deadTreesCount = currentFarm.getDeadTreesCount();
		int num = rocksCount - badCount;
		if (num < 1)
		{
			num = 1;
		}
		int num1 = cactiCount - badCount1 + deadTreesCount;
		if (num1 < 1)
		{
			num1 = 1;
		}
		float single = (float)num + (float)num1;
		float single1 = (float)num / single;
		float single2 = (float)num1 / single;
		ELMap eLMap = new ELMap();
		eLMap.setKeyValue("3_5_2", new ELDouble( (single2 * 100f)));
		eLMap.setKeyValue("3_5_1", new ELDouble(( single1 * 100f)));
		// At level 55 and above two more keys are added with weight 100 each, which shrinks the
		// share of the two rock and cactus keys.
		if (SCGameState.sharedGameState(true).getUser().getLevel() >= 55)
		{
			eLMap.setKeyValue("3_5_13", new ELDouble(100));
			eLMap.setKeyValue("3_5_14", new ELDouble(100));
		}
		return getRandomKeyFromProbablityMap(eLMap);
	}

	private string generateUpgradeOrExpansionTool(ELMap tableMap)
	{
		return getRandomKeyFromProbablityMap(tableMap);
	}

	/// <summary>
	/// Sums weights over non-empty keys; weights need not add up to 100.
	/// </summary>
	private string getRandomKeyFromProbablityMap(ELMap map)
	{
		if (map == null)
		{
			return "";
		}
		double num = 0;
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
				num = num + map.getDoubleValueForKey(objectKey, 0);
			}
		}
		return SCUtil.getByProbability(map, num, false);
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
	/// New countdown = sub count + level × multiplier + a random value in [0, Z range), since the
	/// int Random.Range excludes its upper bound.
	/// </summary>
	private void setNewToolGenerationCount()
	{
		SCUser sCUser = SCGameState.sharedGameState(true).getUser();
		SCGameConstants sCGameConstant = SCGameConstants.sharedGameConstants(true);
		int level = sCUser.getLevel() * sCGameConstant.getTGLevelMultiplier();
		int single = UnityEngine.Random.Range(0, sCGameConstant.getTGZRange());
		int toolGenerationCount = sCGameConstant.getTGSubCount() + single + level;
		sCUser.updateToolGenerationCount(toolGenerationCount);
	}
}

/// <summary>
/// Evens out random rewards over time. For each feature (mole mine, dock, train tickets) it counts
/// how often each reward was given, and it shapes the next draw so that the counts follow the
/// configured weights: a reward given more often than its share is left out until the others have
/// caught up. The counts are kept in the user defaults, so they last across sessions and across the
/// instances that the callers create for each draw.
/// </summary>
public class SCCustomProbabilyManager
{
    private const string KEY_USED_COUNT_PREFIX = "custom_prob_used_";

    public SCCustomProbabilyManager()
    {
    }

    /// <summary>
    /// Returns a new map holding, for each reward still below its share, the weight it has left;
    /// the weights add up to the same total as the configured ones. For example, weights a:75 and
    /// b:25 after three draws of a and none of b: a's share of four draws is 3, b's is 1, so only
    /// b is left (b:100). The total is the denominator when isDenominatorGiven is true, otherwise it
    /// is summed from the map. Returns null for a null or empty map, or when no weight is left.
    /// </summary>
    public ELMap getUpdatedProbMapAccordingToUsedCountR(ELMap probMap, kProbablityFeature feature, double denominator, bool isDenominatorGiven = true)
    {
        if (probMap == null)
        {
            return null;
        }

        ELArray keys = probMap.getAllKeysN();
        if (keys == null || keys.count() <= 0)
        {
            return null;
        }

        int keyCount = keys.count();
        double totalWeight = 0;
        int totalUsed = 0;
        for (int i = 0; i < keyCount; i++)
        {
            string key = keys.getStringValueAtIndex(i, "");
            if (key != "")
            {
                totalWeight += probMap.getDoubleValueForKey(key, 0.0);
                totalUsed += getUsedCount(feature, key);
            }
        }

        if (isDenominatorGiven && denominator > 0)
        {
            totalWeight = denominator;
        }

        if (totalWeight <= 0)
        {
            return null;
        }

        // Each reward's share of the draws so far plus this one, less what it already got.
        ELMap remainingMap = new ELMap();
        double totalRemaining = 0;
        for (int i = 0; i < keyCount; i++)
        {
            string key = keys.getStringValueAtIndex(i, "");
            if (key == "")
            {
                continue;
            }

            double share = probMap.getDoubleValueForKey(key, 0.0) / totalWeight * (totalUsed + 1);
            double remaining = share - getUsedCount(feature, key);
            if (remaining > 0)
            {
                remainingMap.setKeyValue(key, new ELDouble(remaining));
                totalRemaining += remaining;
            }
        }

        if (totalRemaining <= 0)
        {
            return null;
        }

        // Scaled back to the configured total, so a draw over that total still covers the map.
        ELMap updatedMap = new ELMap();
        ELArray remainingKeys = remainingMap.getAllKeysN();
        for (int i = 0; i < remainingKeys.count(); i++)
        {
            string key = remainingKeys.getStringValueAtIndex(i, "");
            double weight = remainingMap.getDoubleValueForKey(key, 0.0) / totalRemaining * totalWeight;
            updatedMap.setKeyValue(key, new ELDouble(weight));
        }

        return updatedMap;
    }

    /// <summary>
    /// Records that itemKey was given count more times for the feature.
    /// </summary>
    public void updateItemsProbablityUsedCount(kProbablityFeature feature, string itemKey, int count = 1)
    {
        if (itemKey == null || itemKey == "")
        {
            return;
        }

        int usedCount = getUsedCount(feature, itemKey);
        ELUserDefaults.sharedInstance().setIntValue(getUsedCountKey(feature, itemKey), usedCount + count);
    }

    private int getUsedCount(kProbablityFeature feature, string itemKey)
    {
        return ELUserDefaults.sharedInstance().getIntValue(getUsedCountKey(feature, itemKey), 0);
    }

    private string getUsedCountKey(kProbablityFeature feature, string itemKey)
    {
        return KEY_USED_COUNT_PREFIX + (int)feature + "_" + itemKey;
    }
}

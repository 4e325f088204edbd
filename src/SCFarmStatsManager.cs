/// <summary>
/// Reports the farm stats kept on the server (see SCFarmStatsModel). A delivered truck order adds
/// one to the "most_truck_deliveries" count.
/// </summary>
public class SCFarmStatsManager
{
    private const string FARM_STATS_METHOD = "farm_stats";

    public SCFarmStatsManager()
    {
    }

    /// <summary>
    /// Sends {"farm_stats":{"most_truck_deliveries":1}}, the one delivery just made.
    /// </summary>
    public void postTruckDeliveryToServer()
    {
        ELMap statsMap = new ELMap();
        statsMap.setKeyValue("most_truck_deliveries", new ELInt(1));

        ELMap requestParams = new ELMap();
        requestParams.setKeyValue(FARM_STATS_METHOD, statsMap);

        VGRequestHandler requestHandler = new VGRequestHandler(null, FARM_STATS_METHOD, 0);
        requestHandler.start(requestParams);
    }
}

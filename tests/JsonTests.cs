/*
 * Parses a nested save text into ELMap and ELArray containers, checks typed reads, then serializes
 * the map and parses it again to confirm that values and the array length survive the round trip.
 * The assembly attribute makes every test class run one at a time.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JsonTests
{
    [Fact]
    public void SaveJsonRoundTripsThroughTheGameContainers()
    {
        ELMap map = ELJsonUtil.createELMapFromString("{\"data\":{\"user\":{\"coins\":120,\"name\":\"farm\"},\"patches\":[1,2,3]}}");
        // Each getValueForKey result is cast to ELMap or ELArray before the next lookup.
        ELMap user = (ELMap)((ELMap)map.getValueForKey("data")).getValueForKey("user");
        Assert.Equal(120, user.getIntValueForKey("coins"));
        Assert.Equal("farm", user.getStringValueForKey("name"));
        ELArray patches = (ELArray)((ELMap)map.getValueForKey("data")).getValueForKey("patches");
        Assert.Equal(3, patches.count());

        ELMap again = ELJsonUtil.createELMapFromString(ELJsonUtil.getStringFromMap(map));
        ELMap user2 = (ELMap)((ELMap)again.getValueForKey("data")).getValueForKey("user");
        Assert.Equal(120, user2.getIntValueForKey("coins"));
        Assert.Equal(3, ((ELArray)((ELMap)again.getValueForKey("data")).getValueForKey("patches")).count());
    }
}

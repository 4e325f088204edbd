// Stand-in for the GameOfWhales analytics SDK (global namespace): it reports resource
// conversions to a server; here nothing leaves the machine.
using System.Collections.Generic;

public static class GameOfWhales
{
    public static void Converting(IDictionary<string, long> resources, string place)
    {
    }
}

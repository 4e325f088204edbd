using System;

// The start: plays the engine's part for the game. `dotnet run --project host -- [--save DIR]
// [--online]` starts the title scene, on a device with a connection when --online is given, and
// reads one command a line from standard input (see GameHost).
public static class Program
{
    public static int Main(string[] args)
    {
        string saveDir = "save";
        bool online = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--save" && i + 1 < args.Length)
            {
                saveDir = args[++i];
            }
            else if (args[i] == "--online")
            {
                online = true;
            }
            else
            {
                Console.Error.WriteLine("usage: Host [--save DIR] [--online]");
                return 2;
            }
        }

        GameHost.Start(saveDir, online);
        string line;
        while (!GameHost.HasQuit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            string output = GameHost.Command(line);
            if (output.Length > 0)
            {
                Console.Write(output);
            }
        }
        // The end of the input closes the game as the player would.
        if (!GameHost.HasQuit)
        {
            GameHost.Command("quit");
        }
        return 0;
    }
}

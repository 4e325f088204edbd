using System;

// The start: plays the engine's part for the game. `dotnet run --project host -- [--save DIR]`
// starts the title scene and reads one command a line from standard input (see GameHost).
public static class Program
{
    public static int Main(string[] args)
    {
        string saveDir = "save";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--save" && i + 1 < args.Length)
            {
                saveDir = args[++i];
            }
            else
            {
                Console.Error.WriteLine("usage: Host [--save DIR]");
                return 2;
            }
        }

        GameHost.Start(saveDir);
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

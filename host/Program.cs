using System;

// The start: plays the engine's part for the game (see README).
public static class Program
{
    public static int Main(string[] args)
    {
        Console.WriteLine("Host: the game is not in the build yet.");
        return 0;
    }
}

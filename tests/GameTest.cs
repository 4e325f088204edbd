using System;
using System.IO;
using LitJson;

// Starts the game in process the way the host does, in a save folder of its own.
public abstract class GameTest : IDisposable
{
    protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "farm-test-" + Guid.NewGuid().ToString("N"));

    // The shipped new player's save, or with readySave the level-4 farm past the tutorial that
    // the shipped recovery data holds; then Play loads the farm.
    protected void StartFarm(bool readySave = true)
    {
        Directory.CreateDirectory(SaveDir);
        if (readySave)
        {
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Resources/Server/recovery/FARM2024.txt"), Path.Combine(SaveDir, "SampleGameState.txt"));
        }
        GameHost.Start(SaveDir);
        Do("click LoadingHandler.PlayGameButtonAction", "wait 1.5");
    }

    protected string Do(params string[] commands)
    {
        string output = "";
        foreach (string command in commands)
        {
            output += GameHost.Command(command);
        }
        return output;
    }

    protected JsonData Save()
    {
        return JsonMapper.ToObject(File.ReadAllText(Path.Combine(SaveDir, "SampleGameState.txt")))["data"];
    }

    public void Dispose()
    {
        try { Directory.Delete(SaveDir, true); } catch (IOException) { }
    }
}

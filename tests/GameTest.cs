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

    // The ready farm, its save changed first by edit, started as the player starts it, with the
    // notes it shows at the start answered.
    protected void Play(Action<JsonData> edit = null)
    {
        JsonData save = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/Server/recovery/FARM2024.txt")));
        edit?.Invoke(save["data"]);
        Directory.CreateDirectory(SaveDir);
        File.WriteAllText(Path.Combine(SaveDir, "SampleGameState.txt"), save.ToJson());
        GameHost.Start(SaveDir);
        Do("click LoadingHandler.PlayGameButtonAction", "wait 0.5");
        AnswerStartNotes();
    }

    // The count of a stored item in the save's barn or silo list.
    protected static void SetStored(JsonData data, string list, string key, int count)
    {
        foreach (JsonData item in data[list])
        {
            if ((string)item["meta_id"] == key)
            {
                item["count"] = count;
            }
        }
    }

    protected static int Stored(string key)
    {
        return SCCentralStorageWrapper.sharedStorageWrapper().getCountForKey(key);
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

    // The game's own clock, in whole seconds, as VGGameLoader.getServerTime reckons it.
    protected static long ServerTime => DateTime.Now.Ticks / 10000000;

    // Frames of a tenth of a second until done holds, for at most the given seconds: the test
    // waits for what it waits for, which a slow machine may bring sooner than a fixed wait.
    protected void WaitFor(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 10 && !done(); i++)
        {
            Do("wait 0.1");
        }
    }

    // A tap on a field, a maker, a habitat or an obstacle glides the camera to it; the finger
    // touches the farm again once the camera stands still, or it lands beside what it aims at.
    protected void WaitForCamera()
    {
        UnityEngine.Transform camera = BitBenderGames.MobileTouchCamera.Instance.transform;
        UnityEngine.Vector3 at = camera.position + UnityEngine.Vector3.one;
        for (int i = 0; i < 10 && camera.position != at; i++)
        {
            at = camera.position;
            Do("wait 0.1");
        }
    }

    protected JsonData Save()
    {
        return JsonMapper.ToObject(File.ReadAllText(Path.Combine(SaveDir, "SampleGameState.txt")))["data"];
    }

    // The save written last: the game writes the file and its backup in turn and loads the one
    // that the preference CurrentGameState names (2: the backup).
    protected JsonData LastSave()
    {
        string file = UnityEngine.PlayerPrefs.GetInt("CurrentGameState", 1) == 2 ? "SampleGameStateBackup.txt" : "SampleGameState.txt";
        return JsonMapper.ToObject(File.ReadAllText(Path.Combine(SaveDir, file)))["data"];
    }

    // As the player does at the start of a ready farm: closes the first-time language choice and
    // taps through the notes that the tutorial shows, so that the HUD takes taps again.
    protected void AnswerStartNotes()
    {
        Do("wait 1", "click SCSelectLanguagePopUp.closeButtonPressed", "wait 0.5");
        for (int i = 0; i < 5 && Do("screen").Contains("SCTutorialMessageLayer/popUp/"); i++)
        {
            Do("click SCTutorialMessageLayer.confirmButtonPressed", "wait 0.6");
        }
    }

    // The player types into the input field that the open popup shows (the host's
    // `click InputField.set_text <text>`).
    protected void TypeInto(string text)
    {
        UnityEngine.Object.FindObjectOfType<UnityEngine.UI.InputField>().text = text;
    }

    public void Dispose()
    {
        try { Directory.Delete(SaveDir, true); } catch (IOException) { }
    }
}

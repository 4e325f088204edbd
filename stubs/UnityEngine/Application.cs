// Stand-in for the Unity engine's UnityEngine.Application, Screen, SystemInfo and Input (core
// module). The platform is a Linux player, not Android; paths are set by the host.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6,
        Czech = 7, Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13,
        French = 14, German = 15, Greek = 16, Hebrew = 17, Icelandic = 19, Indonesian = 20, Italian = 21,
        Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27,
        Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33,
        Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39,
        ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42, Hungarian = 18
    }

    public class Application
    {
        static string s_PersistentDataPath;
        static string s_DataPath;
        static string s_StreamingAssetsPath;

        internal static string DefaultBaseDirectory
        {
            get { return Path.GetDirectoryName(typeof(Application).Assembly.Location); }
        }

        public static string persistentDataPath
        {
            get
            {
                // Unity's path is read-only; here a null value falls back to a save folder beside
                // this assembly, and every read creates that directory.
                string p = s_PersistentDataPath ?? Path.Combine(DefaultBaseDirectory, "save");
                Directory.CreateDirectory(p);
                return p;
            }
            set { s_PersistentDataPath = value; }
        }

        public static string dataPath
        {
            get { return s_DataPath ?? DefaultBaseDirectory; }
            set { s_DataPath = value; }
        }

        public static string streamingAssetsPath
        {
            get { return s_StreamingAssetsPath ?? dataPath; }
            set { s_StreamingAssetsPath = value; }
        }

        public static string temporaryCachePath { get { return Path.GetTempPath(); } }

        /// <summary>
        /// Always LinuxPlayer, never the editor and never mobile, whatever machine hosts it, unlike
        /// Unity, which reports the real platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isFocused { get; internal set; } = true;

        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "com.farm.game";
        public static string productName { get; set; } = "Farm";
        public static string companyName { get; set; } = "Farm";
        public static string unityVersion { get { return "2019.4"; } }

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;

        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static void OpenURL(string url)
        {
            // Nothing is opened, unlike Unity: the URL is only logged and recorded in
            // EngineHost.OpenedUrls.
            Debug.Log("Application.OpenURL: " + url);
            EngineHost.OpenedUrls.Add(url);
        }

        /// <summary>
        /// The process keeps running, unlike Unity: only EngineHost.QuitRequested is set, and the
        /// overload below ignores its exit code.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EngineHost.QuitRequested = true;
        }

        public static void Quit(int exitCode) { Quit(); }
    }

    public sealed class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 160f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static bool fullScreen { get; set; } = true;
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public sealed class SystemInfo
    {
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        /// <summary>
        /// A fixed string, unlike Unity's identifier, which differs from device to device.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return "standin-device-0001"; } }
        public static string deviceModel { get { return "Stand-in PC"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static int graphicsMemorySize { get { return 1024; } }
    }

    // Mouse state as the host sets it for one frame (nothing is pressed unless the host says so).
    public sealed class Input
    {
        internal static readonly bool[] s_ButtonDown = new bool[3];
        internal static readonly bool[] s_ButtonUp = new bool[3];

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && s_ButtonDown[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && s_ButtonUp[button]; }

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) { s_ButtonDown[i] = false; s_ButtonUp[i] = false; }
        }
    }
}

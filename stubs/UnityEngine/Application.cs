// Stand-in for UnityEngine.Application, Screen, SystemInfo, Handheld and their enums. This is an Android device,
// not the editor. OpenURL and Vibrate print a line and do nothing else; Quit asks the
// host to stop (Engine.QuitRequested); LoadLevelAdditiveAsync asks the host's scene loader.
using System;
using UnityEngine.Headless;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        OSXWebPlayer = 3,
        WindowsWebPlayer = 5,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        internal static string levelName = string.Empty;

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string loadedLevelName { get { return levelName; } }
        // The package name comes from the player settings, which are not part of the project: a placeholder.
        public static string bundleIdentifier { get { return "com.example.rummy"; } }

        // The device is on its local network: the game server is reached on this machine.
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.RequestSceneLoad(name); }

        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("[OpenURL] " + url);
            Console.Out.Flush();
        }

        public static void Quit() { Engine.Quit(); }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Console.Out.WriteLine("[Vibrate]");
            Console.Out.Flush();
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Headless Android device"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string deviceUniqueIdentifier { get { return Engine.DeviceId; } }
    }
}

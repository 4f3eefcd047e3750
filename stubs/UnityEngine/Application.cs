// A stand-in for the Unity engine, written for running this project's scripts off Unity: Application, a Linux desktop player.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceivedThreaded;

        static string sPersistentDataPath;
        // A folder for the client's files: set by the host, else $UNITY_PERSISTENT_DATA, else ~/.config/unity3d/werewolf.
        public static string persistentDataPath
        {
            get
            {
                if (sPersistentDataPath == null)
                    sPersistentDataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA")
                        ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config/unity3d/werewolf");
                Directory.CreateDirectory(sPersistentDataPath);
                return sPersistentDataPath;
            }
            set { sPersistentDataPath = value; }
        }
        /// <summary>
        /// Settable and fixed at "1.0.0" by default, unlike Unity, where version is read-only and
        /// comes from the player settings.
        /// </summary>
        public static string version { get; set; } = "1.0.0";
        // The platform the player reports: set by the host (a Linux desktop player unless it runs as the Android build).
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Always reports a local network connection, unlike Unity, which reports the device's
        /// current reachability.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        /// <summary>
        /// Only sets EngineHost.quitRequested for the host to act on, unlike Unity, which shuts the
        /// player down.
        /// </summary>
        public static void Quit() { EngineHost.quitRequested = true; }
        /// <summary>
        /// Only logs the address, unlike Unity, which hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceivedThreaded;
            if (handler != null) handler(condition, stackTrace, type);
        }
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class SystemInfo
    {
        static string sId;
        // Stable per machine: a hash of /etc/machine-id (or of the host name).
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (sId == null)
                {
                    string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                    using (var sha = System.Security.Cryptography.SHA1.Create())
                        sId = BitConverter.ToString(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(seed))).Replace("-", "").ToLowerInvariant();
                }
                return sId;
            }
        }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string deviceModel { get { return "PC"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static string processorType { get { return "x86_64"; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        /// <summary>
        /// The frequency, memory and graphics figures from here on are fixed zeros, "none" or
        /// false, unlike Unity, which reports the machine's real hardware.
        /// </summary>
        public static int processorFrequency { get { return 0; } }
        public static int systemMemorySize { get { return 0; } }
        public static int graphicsMemorySize { get { return 0; } }
        public static int graphicsDeviceID { get { return 0; } }
        public static string graphicsDeviceName { get { return "none"; } }
        public static string graphicsDeviceVendor { get { return "none"; } }
        public static int graphicsDeviceVendorID { get { return 0; } }
        public static string graphicsDeviceVersion { get { return "none"; } }
        public static bool graphicsMultiThreaded { get { return false; } }
        public static int graphicsShaderLevel { get { return 0; } }
        public static int maxTextureSize { get { return 4096; } }
        public static string npotSupport { get { return "Full"; } }
        public static int supportedRenderTargetCount { get { return 1; } }
        public static bool supports3DTextures { get { return false; } }
        public static bool supportsAccelerometer { get { return false; } }
        public static bool supportsComputeShaders { get { return false; } }
        public static bool supportsGyroscope { get { return false; } }
        public static bool supportsImageEffects { get { return false; } }
        public static bool supportsInstancing { get { return false; } }
        public static bool supportsLocationService { get { return false; } }
        public static bool supportsRenderTextures { get { return false; } }
        public static bool supportsRenderToCubemap { get { return false; } }
        public static bool supportsShadows { get { return false; } }
        public static bool supportsSparseTextures { get { return false; } }
        public static bool supportsStencil { get { return false; } }
        public static bool supportsVibration { get { return false; } }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public static class Handheld
    {
        /// <summary>
        /// Only logs the path and returns true, unlike Unity, which plays the movie on handheld
        /// devices.
        /// </summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Debug.Log("PlayFullScreenMovie " + path);
            return true;
        }
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

    public static class Input
    {
        static readonly System.Collections.Generic.HashSet<KeyCode> sDown = new System.Collections.Generic.HashSet<KeyCode>();
        // The host presses a key for the next frame.
        public static void PressKey(KeyCode key) { sDown.Add(key); }
        public static bool GetKeyDown(KeyCode key) { return sDown.Contains(key); }
        internal static void EndFrame() { sDown.Clear(); }
    }
}

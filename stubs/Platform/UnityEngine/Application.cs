// Stand-in for Unity's Application: the platform and the save folder come from settings.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static RuntimePlatform platform
        {
            get { return Enum.Parse<RuntimePlatform>(Environment.GetEnvironmentVariable("UNITY_PLATFORM") ?? "Android"); }
        }

        public static string persistentDataPath
        {
            get { return Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "persistent-data"); }
        }
    }

    public enum RuntimePlatform
    {
        Android,
        IPhonePlayer
    }
}

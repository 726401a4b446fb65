using System.IO;
using Newtonsoft.Json;

namespace DBStat
{
    /// <summary>
    /// The plug-in's own flags, kept as JSON beside itemdrop.db. Every flag is false while the file
    /// is absent.
    /// </summary>
    public class LocalSettings
    {
        public static string FilePath = System.Windows.Forms.Application.StartupPath + "\\Plugins\\DBStat\\LocalSettings.json";

        public LocalConfig Config = new LocalConfig();

        public class LocalConfig
        {
            public bool isSceneTimedOut;
            public bool isLowGoldNotify;
        }

        public LocalSettings()
        {
            if (File.Exists(FilePath))
            {
                Config = JsonConvert.DeserializeObject<LocalConfig>(File.ReadAllText(FilePath));
            }
        }

        public void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Config, Formatting.Indented));
        }
    }
}

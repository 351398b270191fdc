using System.Collections.Generic;

namespace SaveGame
{
    /// <summary>
    /// Singleton that saves and loads every registered ISaveable through two saves: the local one,
    /// which stays on this device, and the server one.
    /// </summary>
    public class SaveManager
    {
        private static SaveManager instance = new SaveManager();
        private readonly List<ISaveable> saveables = new List<ISaveable>();
        private readonly JsonSaveFile local = new JsonSaveFile("local.json");
        private readonly JsonSaveFile server = new JsonSaveFile("server.json");

        public static SaveManager Instance
        {
            get
            {
                return instance;
            }
        }

        public void Register(ISaveable saveable)
        {
            saveables.Add(saveable);
        }

        public void Load()
        {
            local.Read();
            server.Read();
            foreach (ISaveable saveable in saveables)
            {
                saveable.CleanupBeforeOnLoad();
                saveable.OnLoad(local, server);
            }
        }

        public void Save()
        {
            foreach (ISaveable saveable in saveables)
            {
                saveable.OnSave(local, server);
            }
            local.Write();
            server.Write();
        }
    }
}

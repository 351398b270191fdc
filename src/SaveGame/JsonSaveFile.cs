/*
 * Keeps a save in memory as a JSON object: SaveItem and LoadItem work only on that object, Read
 * replaces it with the file's contents and Write puts it back to disk, so items saved before Read
 * are lost and none reach the file until Write.
 */
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace SaveGame
{
    /// <summary>
    /// One save: a JSON object of keyed items, kept in a file under Application.persistentDataPath.
    /// </summary>
    public class JsonSaveFile : ISaver, ILoader
    {
        private readonly string fileName;
        private JObject items;

        public JsonSaveFile(string fileName)
        {
            this.fileName = fileName;
            items = new JObject();
        }

        private string FilePath
        {
            get
            {
                return Path.Combine(Application.persistentDataPath, fileName);
            }
        }

        public void SaveItem<T>(string key, T value)
        {
            // A key saved twice keeps only the last value; null is stored as an explicit JSON
            // null, so the key then counts as present.
            items[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
        }

        public T LoadItem<T>(string key, T defaultValue)
        {
            JToken token = null;
            return items.TryGetValue(key, out token) ? token.ToObject<T>() : defaultValue;
        }

        /// <summary>
        /// A missing file reads as an empty save.
        /// </summary>
        public void Read()
        {
            items = File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();
        }

        public void Write()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, items.ToString());
        }
    }
}

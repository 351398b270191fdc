namespace SaveGame
{
    public interface ILoader
    {
        /// <summary>
        /// The saved item, or defaultValue when the save has none under that key.
        /// </summary>
        T LoadItem<T>(string key, T defaultValue);
    }
}

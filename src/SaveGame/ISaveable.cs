namespace SaveGame
{
    /// <summary>
    /// A part of the game that SaveManager saves and loads, to the local save, the server save or
    /// both.
    /// </summary>
    public interface ISaveable
    {
        void OnSave(ISaver saverLocal, ISaver saverServer);

        /// <summary>
        /// Resets to the state before any load, so a missing item leaves no stale value behind.
        /// </summary>
        void CleanupBeforeOnLoad();

        void OnLoad(ILoader loaderLocal, ILoader loaderServer);
    }
}

namespace GALMEZA.Game.SaveLoadModule
{
    /// <summary>
    /// An object that writes its state on SaveController.OnSave and reads it on OnLoad.
    /// </summary>
    public interface ISaveObject
    {
        void OnSaveHandler(int id);

        void OnLoadHandler(int id);
    }
}

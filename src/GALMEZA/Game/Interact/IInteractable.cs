namespace GALMEZA.Game.Interact
{
    /// <summary>
    /// Something the player can use by tapping it.
    /// </summary>
    public interface IInteractable
    {
        bool IsActive { get; }
    }
}

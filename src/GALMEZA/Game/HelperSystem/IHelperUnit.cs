using GALMEZA.Game.HelperSystem.Utils;

namespace GALMEZA.Game.HelperSystem
{
    /// <summary>
    /// A part of the helper that belongs to one message.
    /// </summary>
    public interface IHelperUnit
    {
        HelperMessageType GetHelperMessageID();
    }
}

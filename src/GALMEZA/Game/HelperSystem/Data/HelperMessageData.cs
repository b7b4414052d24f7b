using System;
using GALMEZA.Game.HelperSystem.Utils;

namespace GALMEZA.Game.HelperSystem.Data
{
    /// <summary>
    /// The configuration of a helper message: its type and its text.
    /// </summary>
    [Serializable]
    public class HelperMessageData
    {
        public HelperMessageType Type;
        public string Message;
    }
}

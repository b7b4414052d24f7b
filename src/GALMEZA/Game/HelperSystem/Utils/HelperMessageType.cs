namespace GALMEZA.Game.HelperSystem.Utils
{
    /// <summary>
    /// The helper's messages, one per tutorial step.
    /// </summary>
    public enum HelperMessageType
    {
        TutorialPhase1,
        TutorialPhase2,
        PlayerHasItemToEquip,
        OpenGameMenu
    }
}

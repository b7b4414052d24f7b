/*
 * Server picker. The chosen server id is remembered in PlayerPrefs, replayed on enable by clicking
 * the matching button, and applied to ServerManager when Connect is pressed.
 */
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using UnityEngine;

public class ServerChooseUIController : UIController
{
    public GameObject panel;

    public GameButton[] GameButtons;

    public const string DEFAULT_SERVER_KEY = "DEFAULT_SERVER";
    public void OnEnable()
    {
        if (!PlayerPrefs.HasKey(DEFAULT_SERVER_KEY))
        {
            // With no stored choice, save slot 1 is used and no button is clicked.
            GALMEZA.Game.SaveLoadModule.SaveController.GlobalSaveId = 1;
            return;
        }
        int v = PlayerPrefs.GetInt(DEFAULT_SERVER_KEY, 1);
        // Ids start at 1, so a stored id of 2 clicks GameButtons[1].
        GameButtons[v-1].OnClick();
    }
    public void SelectServer(int id)
    {
        // Only stores the choice; nothing is applied until Connect.
        PlayerPrefs.SetInt(DEFAULT_SERVER_KEY, id);
    }
    public void SetServer(int id)
    {
        SingletonMonoBehaviour<ServerManager>.Instance.Initialize(id);
    }
    public void Connect()
    {
        SetActive(false);
        SetServer(PlayerPrefs.GetInt(DEFAULT_SERVER_KEY, 1));
    }
}

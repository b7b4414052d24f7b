/*
 * Loads the player's name from cloud save into an input field on start. A new name is saved only
 * if it has at most 12 characters, all letters or digits. Names are stored as bytes in the
 * platform's default encoding under PLAYER_NAME.
 */
using UnityEngine.UI;
using UnityEngine;
using System;
using GALMEZA.Portable.Singletons;
using System.Text;
using GALMEZA.Game.DataBase;

public class PlayerNameManager : MonoBehaviour {
    public const string NAME_KEY = "PLAYER_NAME";

    public InputField InputField;

    void Start() {
        AutoSingletonMonoBehaviour<CloudServicesManager>.Instance.LoadData(NAME_KEY, LoadResult);
    }

    /// <summary>
    /// Shows the name stored in the cloud snapshot, or a connection message when loading fails.
    /// </summary>
    void LoadResult(GP_SpanshotLoadResult result) {
        // Detaches this handler from the saved-games result event before handling the result.
        GooglePlaySavedGamesManager.ActionGameSaveResult -= LoadResult;
       
        Debug.Log("ActionGameSaveResult: " + ((GooglePlayResult)result).Message);
        if (((GooglePlayResult)result).isSuccess) {
            InputField.text = Encoding.Default.GetString(result.Snapshot.bytes);
        } else {
           InputField.text = "BAD CONNECTION";

        }
    }


    public void Check(InputField inputField) {
        var text = inputField.text;
        for (int i = 0; i < inputField.text.Length; i++) {
            if (!Char.IsLetterOrDigit(inputField.text, i) || text.Length > 12) {
                InputField.text = "WRONG INPUT";
                Debug.Log("Wrong Name");
                // Reloads the stored name after showing the error.
                Start();
                return;
            }
        }
        AutoSingletonMonoBehaviour<CloudServicesManager>.Instance.SaveData(NAME_KEY, Encoding.Default.GetBytes(text));
    }
}

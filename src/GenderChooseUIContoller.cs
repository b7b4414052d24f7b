/*
 * Shows a gender-choice panel until a choice is stored in PlayerPrefs. Choosing hides the panel,
 * stores the value under GENDER_KEY and raises OnSetGender. CurrentGender reads 0 when nothing is
 * stored.
 */
using System;
using GALMEZA.Portable.UI;
using UnityEngine;

public class GenderChooseUIContoller : UIController {

    public const string GENDER_KEY = "GENDER_KEY";

    public static int CurrentGender {
        set {
            // The event fires before the value is saved, so a handler that reads CurrentGender
            // still gets the previous value.
            OnSetGender?.Invoke((Gender) value);
            PlayerPrefs.SetInt(GENDER_KEY, value);
        }
        get {
            return PlayerPrefs.HasKey(GENDER_KEY) ? PlayerPrefs.GetInt(GENDER_KEY, 0) : 0;
        }
    }

    public static event Action<Gender> OnSetGender;

    public GameObject Panel;

    public void Start() {
        // The panel is shown only when no gender has been saved.
        SetActive(!PlayerPrefs.HasKey(GENDER_KEY));
    }

    public void SetGender(Gender gender) {
        Disable();
        CurrentGender = (int)gender;
    }

    public void SetGender(int gender) {
        Disable();
        CurrentGender = gender;
    }

    public override void SetActive(bool state) {
        Panel.SetActive(state);
    }

    [ContextMenu("UIController_Disable")]
    public void Disable() {
        SetActive(false);
    }
}

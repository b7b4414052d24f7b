/*
 * Debug admin panel that lists every UIController as a pooled button slot and offers button
 * handlers for time of day, shader LOD, resolution, saving, and Google Play and cloud services.
 * Initialize builds the slot list, and each slot's callback hands its controller back to
 * SetActiveController. The other public methods are thin forwards to singleton managers.
 */
using GALMEZA.Game.Person;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.Shop;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using SA.Android.App;
using SA.Android.App.View;
using SA.Android.Graphics;
using SA.Android.Utilities;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AdminPanelUIContoller : UIControllerParent
{
    [SerializeField]
    public SimpleUISlot _slotPrefab;
    [SerializeField]
    public Transform _root;

    public const string SAVE_KEY = "TEST_DATA";

    /// <summary>
    /// Hides the panel on Awake, so it starts closed.
    /// </summary>
    private void Awake()
    {
        SetActive(false);
    }
    public override void Initialize()
    {
        foreach (var controller in UIControllers)
        {
            // Slots come from the shared SmartPool, and one slot is spawned for each entry in
            // UIControllers every time Initialize runs.
            var slot = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(_slotPrefab);
            slot.transform.SetParent(_root);
            // Local scale is reset after reparenting because SetParent keeps world scale by
            // default, which would leave the slot at an altered size under _root.
            slot.transform.localScale = Vector3.one;

            slot.SetText(controller.GetType().ToString());
            // The controller is passed as the callback's object argument and cast back with as,
            // which yields null for any other type.
            slot.SetCallback((object o) => { SetActiveController(o as UIController); }, controller);

        }
    }

    /// <summary>
    /// Forces the slider into a 0..1 range before reading it, so its value maps directly onto the
    /// day-cycle fraction, e.g. 0.5 for halfway.
    /// </summary>
    public void SetTime(UnityEngine.UI.Slider slider)
    {
        slider.minValue = 0;
        slider.maxValue = 1;
        SingletonMonoBehaviour<DayCycleManager>.Instance.DayCycle.Percents = slider.value;
    }

    public void SetShaderLod(UnityEngine.UI.Slider slider)
    {
        AutoSingletonMonoBehaviour<SettingsController>.Instance.SetShaderLOD((int)slider.value);
    }

    public void SetResolution(UnityEngine.UI.Slider slider)
    {
        SingletonMonoBehaviour<ResolutionManager>.Instance.UpdateResolution(slider);
    }


    public void Connect()
    {
        SA.Common.Pattern.Singleton<GooglePlayConnection>.Instance.Connect();
    }

    public void SaveControllerSave()
    {
        if (SingletonMonoBehaviour<SaveController>.Instance)
        {
            SingletonMonoBehaviour<SaveController>.Instance.SaveAll(SaveController.GlobalSaveId);
        }
    }

    public void LoadAvalible()
    {
        SingletonMonoBehaviour<GoogleServicesManager>.Instance.LoadAvalibleAccs();
    }

    /// <summary>
    /// Loads the scene additively, so the current scene stays loaded underneath.
    /// </summary>
    public void OpenGoogleSocial()
    {
        SceneManager.LoadSceneAsync("GoogleFriends", LoadSceneMode.Additive);
    }

    public void CloudSaveData()
    {
        // Writes a fixed test payload, encoded with the platform default encoding, to the cloud
        // slot named by SAVE_KEY. CloudLoadData reads the same key with no callback.
        AutoSingletonMonoBehaviour<CloudServicesManager>.Instance.SaveData(SAVE_KEY, Encoding.Default.GetBytes("CHLEN"));
    }

    public void CloudLoadData()
    {
        AutoSingletonMonoBehaviour<CloudServicesManager>.Instance.LoadData(SAVE_KEY, null);
    }

    public void ShowAvalible()
    {
        AutoSingletonMonoBehaviour<CloudServicesManager>.Instance.ShowSavedGamesUI();
    }

    public void ConnectShop()
    {
        AutoSingletonMonoBehaviour<ShopManager>.Instance.CallConnect(null);
    }

    public override ControllerNames Name => default(ControllerNames);

    public void ClearSaves()
    {
    }
}

using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Portable.Singletons;
using GALMEZA.Services.Analytics;
using UnityEngine;

/// <summary>
/// Этот Скрипт запускается в Самом Начале игры
/// Бывает инициализация глобальных переменных
/// </summary>

public class GlobalGameManager : SingletonMonoBehaviour<GlobalGameManager>
{

    // флаг выполнения внутреннего тестирования; выключать при релизе
    public const bool INTERNAL_TEST = false;

    // флаг бета-тестирования; выключать при релизе
    public const bool BETA_TEST = false;

    // Is Exist Save Files 
    [SerializeField]
    public static bool IsNewGame;

    void OnEnable()
    {
        SaveController.OnSaveIdChange += UpdateSaveId;
    }

    void OnDisable()
    {
        SaveController.OnSaveIdChange -= UpdateSaveId;
    }

    /// <summary>
    /// The id argument is ignored; the flag is set by whether a save exists for the global save id.
    /// </summary>
    void UpdateSaveId(int id)
    {
        // SettingsController.Start reads this flag, so it has to be set before that Start runs in
        // order to take effect.
        IsNewGame = !SaveController.IsSaveExist(SaveController.GlobalSaveId);
        Debug.Log($"[GlobalGameManager] -> IsNewGame {IsNewGame}");
    }

    // Флаг показывает что человек сейчас в творческом режиме
    public static bool IsCreative = false;

}

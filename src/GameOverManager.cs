/*
 * Runs player death and respawn. When OnPlayerStart fires, it hooks Health.OnBecomeMin to
 * GameOver. GameOver shows the game-over screen, stores a respawn time 180 s ahead in the global
 * save, and pauses the player's stats and IK. Respawn, called by the game-over UI when the timer
 * ends or is paid off, moves the player to the spawn point, lifts low stats to 25% and deletes the
 * stored time.
 */
using System;
using GALMEZA.Game.Person;
using GALMEZA.Game.Quests;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.UI;
using GALMEZA.PatternSnippets.Attributes;
using GALMEZA.Patterns;
using GALMEZA.Portable.Singletons;
using GALMEZA.Services.Analytics;
using UnityEngine;
using UnityEngine.UI;

public class GameOverManager : SingletonMonoBehaviour<GameOverManager>
{
    public GameOverUIConroller GameOverUIConroller;

    public static bool DisableGameOver = false;
    void OnEnable()
    {
        PlayerStats.OnPlayerStart += PlayerStart;
    }

    /// <summary>
    /// Subscribes only once PlayerStats raises OnPlayerStart, when Instance exists; a death time
    /// in the save (a restart during the countdown) shows the game-over screen again.
    /// </summary>
    void PlayerStart()
    {
        PlayerStats.Instance.Health.OnBecomeMin += GameOver;
        // Invoked with zero delay rather than called directly, so GameOver is scheduled by Unity
        // after PlayerStart returns.
        if (Load()) Invoke(nameof(GameOver), 0);
    }

    void OnDisable()
    {
        PlayerStats.OnPlayerStart -= PlayerStart;
        if (PlayerStats.Instance)
        {
            PlayerStats.Instance.Health.OnBecomeMin -= GameOver;
        }
    }

    public const string GAME_OVER_KEY = "GameOver";
    private DateTime dieTime;

    [ContextMenu("GameOver")]
    public void GameOver()
    {
        if (DisableGameOver) return;
        GameUIManager.Instance.SetActiveController(GameOverUIConroller);
        // Load also fills dieTime from the save, so a death already in progress keeps its original
        // respawn time. Only a new death sets now plus 180 s and sends analytics.
        if (!Load())
        {
            dieTime = TimeManager.CurrentDateTime.AddSeconds(30 * 6);
            AnalyticsService.SendEvent("Game", GAME_OVER_KEY, "true");
        }
        SetDead(true);
        Save();
        SaveController.Instance.SaveAll(SaveController.GlobalSaveId);
    }

    private void Save()
    {
        SaveController.WriteKey(GAME_OVER_KEY, dieTime.ToString(), SaveController.GlobalSaveId);
    }

    private bool Load()
    {
        string lastResult = SaveController.GetKey<string>(GAME_OVER_KEY, SaveController.GlobalSaveId);
        // A missing or unparsable value returns false and leaves dieTime at default.
        return DateTime.TryParse(lastResult, out dieTime);
    }

    private void Clear()
    {
        SaveController.DeleteKey(GAME_OVER_KEY, SaveController.GlobalSaveId);
    }

    public DateTime DieTime
    {
        get
        {
            // With no death time set, the countdown reads as zero.
            if (dieTime == default(DateTime))
            {
                return TimeManager.CurrentDateTime;
            }
            return dieTime;
        }
    }

    [SerializeField]
    private Vector3 _spawnLocation;

    private string SpawLocationKey = "SPAWN_KEY";
    private Vector3 savedSpawnLocation
    {
        get { return SaveController.GetKey<string>(SpawLocationKey, SaveController.GlobalSaveId).ToVector(); }
        set
        {
            SaveController.WriteKey(SpawLocationKey, SpawnLocation.ToString("F3"), SaveController.GlobalSaveId);
        }
    }

    private Vector3 SpawnLocation
    {
        get
        {
            // Vector3.zero means unset here. The field is tried first, then the saved value, then
            // PlayerSpawn, so a spawn exactly at the origin falls through.
            if (_spawnLocation == Vector3.zero)
            {
                _spawnLocation = savedSpawnLocation;
            }
            
            if (_spawnLocation == Vector3.zero)
            {
                _spawnLocation = PlayerSpawn.Instance.transform.position;
            }

            return _spawnLocation;
        }

    }

    [ContextMenu("Respawn")]
    public void Respawn()
    {
        GameUIManager.Instance.SetActiveController(GameUIManager.Instance.GetControllerRecursive<GameCanvasUIController>());

        // dieTime is reset to now, and the key is deleted last, so the next GameOver starts a
        // fresh 180 s countdown.
        dieTime = TimeManager.CurrentDateTime;
        PersonInput.Instance.transform.position = SpawnLocation;
        GameUIManager.Instance.SetActiveController<GameCanvasUIController>(true);
        PlayerStats.Instance.SetStats(.25f);
        AnalyticsService.SendEvent("Game", GAME_OVER_KEY, "false");
        SetDead(false);
        Clear();
    }

    public void SetRaspawnPosition(Vector3 position)
    {
        // The field is set first because the saved-location setter writes SpawnLocation, which
        // reads this field.
        _spawnLocation = position;
        savedSpawnLocation = position;
    }

    public void SetDead(bool state)
    {
        PersonInput.Instance._controller.DoHandsIk = !state;
        PersonInput.Instance._controller.DoLookIk = !state;
        PersonInput.Instance._controller._animator.SetBool("IsDead", state);
        // Pauses or resumes the PlayerStats tick together with the dead animation and the hand and
        // look IK.
        PlayerStats.Instance.IsStatsTick = !state;
    }
}

/*
 * Drives two sound state machines, ambient and additive, from the player's position. On each
 * player update the additive machine may replay its current sound. The smallest sound zone around
 * the player's target root then selects the state for both machines. The machines are initialized
 * in Start, and OnValidate pushes the inspector's _nextState while editing.
 */
using GALMEZA.Portable.Singletons;
using System;
using UnityEngine;


public class GameSoundManager : MonoBehaviour
{
    [Header("Ambient")]
    public SoundStateMachine AmbientStateMachine;

    [Header("Additive")]
    public SoundStateMachine AdditiveStateMachine;

    [SerializeField]
    private AmbientSoundState _nextState;

    public void OnEnable()
    {
        GALMEZA.Game.Person.PlayerStats.OnPlayerUpdate += PlayerUpdate;
    }

    public void OnDisable()
    {
        GALMEZA.Game.Person.PlayerStats.OnPlayerUpdate -= PlayerUpdate;
    }
    public void Start()
    {
        Initialize();
    }
    /// <summary>
    /// SetState on a machine that is not yet initialized only initializes it, so the first
    /// validation applies no state.
    /// </summary>
    private void OnValidate()
    {
        SetState(_nextState);
    }
    public void Initialize()
    {
        AmbientStateMachine.InitializeStateMachine();
        AdditiveStateMachine.InitializeStateMachine();
    }

    public void SetState(AmbientSoundState nextState)
    {
        if (AmbientStateMachine != null) AmbientStateMachine.SetState(nextState);
        if (AdditiveStateMachine != null) AdditiveStateMachine.SetState(nextState);
    }

    public void PlayerUpdate()
    {
        AdditiveStateMachine.CheckState();

        var zone = SingletonMonoBehaviour<SoundZoneManager>.Instance.GetZone(SingletonMonoBehaviour<GALMEZA.Game.Person.PersonInput>.Instance._controller._targetManager._targetRoot.position);
        // Outside every zone, the current state is kept.
        if (zone == null) return;
        SetState(zone.state);
    }
}

/// <summary>
/// Inspector pairing of an ambient state with the fading audio event played for it.
/// SoundStateMachine builds one GameSoundState per pair.
/// </summary>
[Serializable]
public class PairStateSound
{
    public AmbientSoundState state;
    public GALMEZA.Reusable.Scriptable.FadingAudioEvent AudioEvent;
}
/// <summary>
/// Pairs a continuous audio event with the ambient states listed for it.
/// </summary>
[Serializable]
public class PairAwalibleStateSound
{
    public GALMEZA.Reusable.Scriptable.SimpleAudioEvent ContiniousAudio;
    public AmbientSoundState[] AwalibleStates;
}

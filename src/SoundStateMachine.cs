/*
 * Hosts the sound state machine: builds one GameSoundState per inspector pair, switches states
 * with SetState, and keeps two audio sources that alternate between the outgoing and incoming
 * state. CheckState replays the current state's sound once it has stopped and a random delay has
 * passed.
 */
using GALMEZA.Game.Person;
using GALMEZA.Reusable;
using UnityEngine;

public class SoundStateMachine : MonoBehaviour
{
    public AudioSource ActiveAudioSource;
    public AudioSource LastAudioSource;
    [SerializeField]
    private PairStateSound[] possibleStates;
    private FiniteStateMachine<SoundStateMachine, AmbientSoundState> finiteStateMachine;
    /// <summary>
    /// Time.time of the last replay started by CheckState.
    /// </summary>
    public float setTime;

    public RangedFloatValue delay = new RangedFloatValue(2, 5, 2);
    public void InitializeStateMachine()
    {
        finiteStateMachine = new FiniteStateMachine<SoundStateMachine, AmbientSoundState>(this);
        foreach (var stat in possibleStates)
        {
            finiteStateMachine.RegisterState(new GameSoundState(stat));
        }
    }

    /// <summary>
    /// Example: the sound stops, setTime is 4 and delay is 3. At 10 s the gap of 6 exceeds 3, so
    /// the sound replays, setTime becomes 10 and a new random delay is drawn.
    /// </summary>
    public void CheckState()
    {
        if (finiteStateMachine != null && finiteStateMachine.CurrentState != null)
        {
            if (!finiteStateMachine.CurrentState.IsActive() && Time.time - setTime > delay.CurrentValue)
            {
                setTime = Time.time;
                delay.CurrentValue = delay.RandomValue;
                finiteStateMachine.CurrentState.Enter();
            }
        }
    }

    public void SetState(AmbientSoundState state)
    {
        // When called before initialization, the machine is built and the requested state is not
        // applied on this call.
        if (finiteStateMachine == null)
        {
            Debug.LogWarning("finiteStateMachine == null.");
            InitializeStateMachine();
            return;
        }
        // Requesting the current state again leaves the playing sound untouched.
        if (finiteStateMachine.CurrentState != null && state == finiteStateMachine.GetCurrentState()) return;

        if (finiteStateMachine.CurrentState is GameSoundState state1 && state1.AudioSource)
        {
            ActiveAudioSource = LastAudioSource;
            LastAudioSource = state1.AudioSource;
        }

        // The looked-up state is cast to GameSoundState and receives whichever source is now
        // active.
        var t = finiteStateMachine[state] as GameSoundState;
        t.AudioSource = ActiveAudioSource;
        finiteStateMachine.ChangeState(state);
    }
}

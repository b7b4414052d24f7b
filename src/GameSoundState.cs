/*
 * One ambient sound state. Entering plays its fading audio event on the AudioSource assigned by
 * SoundStateMachine and fades it in from silence. Exiting fades it to zero and rotates the
 * machine's two audio sources.
 */
using GALMEZA.Reusable.Scriptable;
using UnityEngine;

public class GameSoundState : FSMState<SoundStateMachine, AmbientSoundState>
{
    public FadingAudioEvent AudioEvent;
    public AmbientSoundState _state;
    public AudioSource AudioSource;

    public GameSoundState(PairStateSound pair)
    {
        this._state = pair.state;
        AudioEvent = pair.AudioEvent;
    }

    public override AmbientSoundState StateID => _state;

    public override bool IsActive()
    {
        // A state with no assigned source counts as inactive.
        if (AudioSource != null) return AudioSource.isPlaying;
        return false;
    }

    public override void Enter()
    {
        if (!AudioEvent) return;
        AudioEvent.Play(AudioSource);
        // Volume is zeroed after Play, so the fade rises from silence to a random volume from the
        // event's range.
        AudioSource.volume = 0;
        AudioEvent.Fade(AudioEvent.Volume.RandomValue, AudioSource, this.Entity);
    }

    public override void Exit()
    {
        if (AudioSource)
        {
            // With source A active and B last, exiting a state that plays on A leaves B active and
            // A last, so the next state plays on the other source while this one fades out.
            Entity.ActiveAudioSource = Entity.LastAudioSource;
            Entity.LastAudioSource = AudioSource;
        }
        if (AudioEvent)
        {
            AudioEvent.Fade(0, AudioSource, this.Entity);
        }
    }
}

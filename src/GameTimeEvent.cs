/*
 * Base component tying a TimeEvent to a wreck key; subclasses must override EVENT_KEY, whose base
 * getter throws, and Initialize. CheckIsActive initializes on demand and registers a random
 * generator with the manager while the event is active. Once the event has ended, it initializes
 * it again and removes it; both checks run in the same call. Disabling the component disposes the
 * TimeEvent.
 */
using GALMEZA.Game.ShipWreck;
using System;
using UnityEngine;

public class GameTimeEvent : MonoBehaviour
{
    public virtual string EVENT_KEY => throw new Exception("EVENT_KEY NOT INITED");

    public TimeEvent TimeEvent;
    public void CheckIsActive(WreckManager manager)
    {
        if (TimeEvent == null || !TimeEvent.IsInited)
        {
            Initialize();
        }
        if (TimeEvent.IsActive())
        {
            manager.AddEvent(EVENT_KEY, manager.Awalible.PeekRandom<ShipWreckGenerator>());
        }
        if (TimeEvent.IsEnded())
        {
            Initialize();
            manager.RemoveEvent(EVENT_KEY);
        }

    }
    public virtual void Initialize()
    {
        Debug.LogError("Not Implemented.");
    }

    private void OnDisable()
    {
        Dispose();
    }

    protected virtual void Dispose()
    {
        if (TimeEvent != null)
        {
            TimeEvent.Dispose();
        }
    }
}

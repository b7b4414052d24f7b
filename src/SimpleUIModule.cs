/*
 * Base class for the optional parts of a slot. Each override of Clear calls base.Clear before
 * resetting its own state.
 */
using UnityEngine;

public abstract class SimpleUIModule : MonoBehaviour
{
    public virtual void Initialize()
    {
    }

    public virtual void Clear()
    {

    }
}

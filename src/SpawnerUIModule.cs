/*
 * Fills a slot with child slots taken from SmartPool, and returns them all to the pool on Clear.
 * The _spawned list tracks every instance handed out since the last Clear.
 */
using UnityEngine;
using System.Collections.Generic;
using GALMEZA.Portable.Pool;

public class SpawnerUIModule : SimpleUIModule
{
    public Transform _root;
    public SimpleUISlot _prefab;
    public List<GameObject> _spawned = new List<GameObject>();


    public SimpleUISlot Spawn()
    {
        var go = SmartPool.Instance.Spawn(_prefab) as SimpleUISlot;
        // SetParent keeps the world transform by default, so the local scale is reset to one to
        // undo any scaling from the new parent.
        go.transform.SetParent(_root);
        go.transform.localScale = Vector3.one;

        _spawned.Add(go.gameObject);

        return go;
    }

    public override void Clear()
    {
        base.Clear();

        for (int i = 0; i < _spawned.Count; i++)
        {
            SmartPool.Instance.Despawn(_spawned[i]);
            // Each entry is nulled after despawn, so the RemoveAll that follows leaves the list
            // empty.
            _spawned[i] = null;
        }

        _spawned.RemoveAll(x => x == null);
    }
}

/*
 * Serializable generic key/value pair, so inspector fields can hold simple mappings.
 */
using System;

[Serializable]
public class Pair<K, V>
{
    public K key;
    public V value;
}

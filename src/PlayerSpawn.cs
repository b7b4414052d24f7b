using UnityEngine;

/// <summary>
/// Marks the player's default spawn point, where a respawn without a bed puts the player.
/// </summary>
public class PlayerSpawn : MonoBehaviour
{
    public static PlayerSpawn Instance;

    private void Awake()
    {
        Instance = this;
    }
}

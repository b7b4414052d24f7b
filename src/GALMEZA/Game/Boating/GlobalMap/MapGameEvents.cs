/*
 * Empty singleton component for the global map, with no members of its own.
 */
using PG.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Game.Boating.GlobalMap
{
    public class MapGameEvents : SingletonMonoBehaviour<MapGameEvents>
    {
    }
}

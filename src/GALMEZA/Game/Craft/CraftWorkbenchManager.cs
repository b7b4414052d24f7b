/*
 * An empty MonoBehaviour; attaching it adds no fields or behavior.
 */
using UnityEngine;


namespace GALMEZA.Game.Craft
{
    public class CraftWorkbenchManager : MonoBehaviour
    {


    }
}

/*
 * Keeps a serialized reference to a UI controller. Start has an empty body, so the component does
 * no work at runtime.
 */
using UnityEngine;
using GALMEZA.Portable.UI;
using GALMEZA.Portable;
using GALMEZA.Game;
using GALMEZA.Game.UI.Windows.ListWindow;
using GALMEZA.Game.Person;
using GALMEZA.Game.Encounter.WindowAnimal;
using GALMEZA.Game.UI;
using GALMEZA.Game.Fishing;
using GALMEZA.Game.Encounter.CaughtFish;
using GALMEZA.Game.Encounter.Plant;
using GALMEZA.Game.Encounter.CaughtPlant;
public class GameAdminManager : MonoBehaviour
{
    [SerializeField] private UIController _uiController;
    void Start()
    {

    }
}

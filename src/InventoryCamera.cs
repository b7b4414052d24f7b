/*
 * Singleton that switches its camera on and off in step with the equip system's visibility event.
 * The camera starts disabled each time the component is enabled.
 */
using GALMEZA.Game.Person.Equip.UI;
using GALMEZA.Patterns;
using UnityEngine;
public class InventoryCamera : Singleton<InventoryCamera>
{
    public Camera _camera;
    private void OnEnable()
    {
        ListenSetActive(false);
        EquipSystemUIController.OnSupermanSetActive += ListenSetActive;
    }
    private void OnDisable()
    {
        EquipSystemUIController.OnSupermanSetActive -= ListenSetActive;
    }
    public void ListenSetActive(bool state)
    {
        // When no camera is assigned, the call does nothing.
        if (_camera)
        {
            _camera.enabled = state;
        }
    }
}

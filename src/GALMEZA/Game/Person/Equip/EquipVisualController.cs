using GALMEZA.Game.DataBase;
using UnityEngine;

namespace GALMEZA.Game.Person.Equip
{
    /// <summary>
    /// Shows the model of the equipped weapon: the weapon models sit in the hand, named as the
    /// items, and only the equipped one is active.
    /// </summary>
    public class EquipVisualController : MonoBehaviour
    {
        [SerializeField] private Transform _hand;

        /// <summary>
        /// The model of the equipped weapon, or null.
        /// </summary>
        public GameObject _weaponEquiped;

        public void EquipWeapon(Weapon weapon)
        {
            if (_weaponEquiped)
            {
                _weaponEquiped.SetActive(false);
                _weaponEquiped = null;
            }
            if (weapon == null || !_hand)
            {
                return;
            }
            var model = _hand.Find(weapon.Name);
            if (!model)
            {
                Debug.LogWarning("[EquipVisualController] -> No model for " + weapon.Name);
                return;
            }
            _weaponEquiped = model.gameObject;
            _weaponEquiped.SetActive(true);
        }
    }
}

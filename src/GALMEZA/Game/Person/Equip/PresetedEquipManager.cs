/*
 * Arms a non-player character with a random damaging weapon at Start. It loads every weapon-type
 * entry from the balance database, shows the chosen weapon through the visual controller and
 * copies its combat values into the AI's data.
 */
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.AI;
using GALMEZA.Game.DataBase;
using UnityEngine;

namespace GALMEZA.Game.Person.Equip
{
    public class PresetedEquipManager : MonoBehaviour
    {
        public EquipVisualController _VisualController;
        public SmartAI _aiToSetup;
        
        public List<Weapon> allWeapons;
        
        /// <summary>
        /// Editor wiring; it also fills allWeapons so the list shows in the inspector.
        /// </summary>
        [ContextMenu("Init")]
        public void Reset()
        {
            _VisualController = GetComponent<EquipVisualController>();
            _aiToSetup = GetComponent<SmartAI>();
            Initialize();
        }

        private void Start()
        {
            Initialize();
            Equip();
        }   

        public void Initialize()
        {
            var weapons = DataBaseManager.BalanceDataBase.GetTable<Weapon, UltimateData>().Where(x => DataBaseManager.IdToType(x.Id) == ItemTypes.Weapon).ToList();
            allWeapons = weapons;
        }

        [ContextMenu("Equip Random")]
        public void Equip()
        {
            // Weapons with zero damage are never picked.
            if (!allWeapons.Any(x => x.Damage != 0))
            {
                Debug.LogError("Initialize Weapons First");
                return;
            }
            var weapon = allWeapons.Where(x => x.Damage != 0).PeekRandom();

            _VisualController.EquipWeapon(weapon);
            // Damage and penetration are truncated to int, so 12.7 becomes 12.
            _aiToSetup.Data.AttackDistance = weapon.AttackRange;
            _aiToSetup.Data.DamageScores = (int) weapon.Damage;
            _aiToSetup.Data.DefensePenetration = (int) weapon.DefensePenetration;
        }
    }
}

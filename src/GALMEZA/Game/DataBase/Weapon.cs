/*
 * Weapon item data: BaseItem plus equip slot, durability, stamina factor, damage, penetration,
 * attack type, aim radius, range, attack rate and TargetLock. Unity serializes only the backing
 * fields for penetration, damage, attack type and rate; the rest are plain auto-properties.
 */
using UnityEngine;

namespace GALMEZA.Game.DataBase
{
	[System.Serializable] public class Weapon : BaseItem, IEquipable
	{
		#region [Serialize Fields]
		[SerializeField] private float _defensePenetration;
		public float _damage;
		[SerializeField] private Enums.AttackType _attackType;
		[SerializeField] private float _attackRate;
		#endregion
		#region [Properties]

		public Enums.EquipReference EquipReference { get; set; }
		public int Durability { get; set; }
		public float StaminaFactor { get; set; }

		public float DefensePenetration
		{
			get { return _defensePenetration; }
			set { _defensePenetration = value; }
		}

		public float Damage
		{
			get { return _damage; }
			set { _damage = value; }
		}

		public Enums.AttackType AttackType
		{
			get { return _attackType; }
			set { _attackType = value; }
		}

		public float AimRadius { get; set; }
		public float AttackRange { get; set; }

		public float AttackRate
		{
			get { return _attackRate; }
			set { _attackRate = value; }
		}

		public int TargetLock { get; set; }
		#endregion

		public override string ToString()
		{
			// Adds equip reference, damage and attack type to the BaseItem fields; the printed
			// label still reads BaseItem.
			return string.Format("[BaseItem: Id={0}, Name={1},  GetExp={2}, StackCount={3}, EquipReference = {4}, Damage = {5},AttackType = {6} ]",
				Id,
				Name,
				GetExp,
				StackCount,
				EquipReference, Damage, AttackType
			);
		}
	}
}

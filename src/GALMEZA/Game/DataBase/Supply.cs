/*
 * Equippable item data: BaseItem plus damage, defence penetration, attack type, equip slot
 * reference, durability, stamina factor and InteractDiscrease. Unity serializes only
 * _defensePenetration and the public _damage field.
 */
namespace GALMEZA.Game.DataBase
{
	public class Supply : BaseItem, IEquipable
	{
		#region [Serialize Fields]
		[UnityEngine.SerializeField] private float _defensePenetration;
		public float _damage;
		#endregion
		#region [Properties]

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

		public Enums.AttackType AttackType { get; set; }
		public Enums.EquipReference EquipReference { get; set; }
		public int Durability { get; set; }
		public float StaminaFactor { get; set; }
		public float InteractDiscrease { get; set; }
		#endregion

	}
}

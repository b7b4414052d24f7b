/*
 * Balance stats for a world resource source: health, defence, damage absorption, drop period,
 * respawn and interaction times, and food chain value. Unity serializes only the SerializeField
 * fields, so the auto-properties and _displayName don't appear or persist in the inspector.
 */
using System;
using UnityEngine;

namespace GALMEZA.Game.DataBase
{
	[Serializable] public class SourceBalance 
	{
		#region [Properties]
		public string SourceName { get; set; }
		public int    Id { get; set; }
		[SerializeField] private float  _defence;
		[SerializeField] private float  _damageAbsorption;
		private string _displayName;

		public int MaxHealth { get; set; }

		public float Defence
		{
			get { return _defence; }
			set { _defence = value; }
		}

		public float DamageAbsorption
		{
			get { return _damageAbsorption; }
			set { _damageAbsorption = value; }
		}

		public string DisplayName
		{
			get { return _displayName; }
			set { _displayName = value; }
		}

		public float DropPeriod { get; set; }
		public float RespawnTime { get; set; }

		public float InteractTime { get; set; }

		[SerializeField] private float _foodChain;

		public float FoodChain
		{
			get { return _foodChain; }
			set { _foodChain = value; }
		}

		#endregion

		#region [Methods]
		public override string ToString()
		{
			// Prints only health, defence, absorption and food chain.
			return string.Format("HP: {0}, Defence: {1}, DamageAbsorption: {2} ", MaxHealth, Defence, DamageAbsorption) +
				   string.Format("FoodChain : {0} ", FoodChain);
		}

		#endregion

		public SourceBalance()
		{
		}
	}
}

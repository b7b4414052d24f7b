/*
 * Consumable item: BaseItem plus how much food, health, water and energy it restores.
 */
using System;
namespace GALMEZA.Game.DataBase
{
	[Serializable]
	public class Food : BaseItem
	{
		public int FoodRegen { get; set; }
		public int HealthRegen { get; set; }
		public int WaterRegen { get; set; }
		public float EnergyRegen { get; set; }
	}
}

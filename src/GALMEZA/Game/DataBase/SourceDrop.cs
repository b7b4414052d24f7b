/*
 * Row of the SourceDrop table: one item a source can yield, its count and a drop chance stored as
 * text. The drops are turned into inventory records paired with their rates.
 */
using GALMEZA.Game.Interact;
using SQLite4Unity3d;
using System;
using System.Globalization;

namespace GALMEZA.Game.DataBase
{
	[Serializable][Table("SourceDrop")] public struct SourceDrop 
	{
		#region IDataElementUltimate
		public string SourceName { get; set; }
		public string DropName { get; set; }
		public int Count { get; set; }

		public string DropChance { get; set; }

		public float DropChanceFloat
		{
			get
			{
				// Commas are turned into dots before an invariant-culture parse, so "0,25" and
				// "0.25" both give 0.25. Null or non-numeric text throws.
				return float.Parse(DropChance.Replace(',', '.'), CultureInfo.InvariantCulture);
			}
		}
		#endregion

		public static implicit operator InventoryRecord (SourceDrop drops)
		{
			// The Id is looked up by name, so an unknown DropName gives -1.
			return new InventoryRecord()
			{
				Name = drops.DropName,
				Count = drops.Count,
				Id = DataBaseManager.NameToId(drops.DropName),
				Durability = 100,
				Pickuped = true				
			};
		}

		public static PairInvenyoryRecordRate[] ToInventoryRecord(SourceDrop[] drops)
		{
			PairInvenyoryRecordRate[] cache = new PairInvenyoryRecordRate[drops.Length];
			for (int i = 0; i < cache.Length; i++)
			{
				cache[i] = new PairInvenyoryRecordRate();
				cache[i].record = drops[i];
				cache[i].rate = drops[i].DropChanceFloat;
			}
			return cache;
		}
	}
}

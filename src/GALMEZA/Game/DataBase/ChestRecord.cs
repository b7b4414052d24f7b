/*
 * Inventory row for chest contents that adds the HandlerId of the chest holding it. It is built
 * from an InventoryRecord, and its + operator sums the counts of records that share an Id.
 */
using System;
using SQLite4Unity3d;
using UnityEngine;
namespace GALMEZA.Game.DataBase
{
	public class ChestRecord : InventoryRecord
	{

		public ChestRecord() : base() { }
		public int HandlerId { get; set; }
		/// <summary>
		/// Copies name, count, id and durability, marks the record as picked up and tags it with
		/// the chest's handler. A null input returns null.
		/// </summary>
		public static ChestRecord FromInventoryRecord(InventoryRecord record, int handlerId)
		{
			if (record == null) return null;
			return new ChestRecord()
			{
				Name = record.Name,
				Count = record.Count,
				Id = record.Id,
				Durability = record.Durability,
				Pickuped = true,
				HandlerId = handlerId
			};
		}

		// =============== operators ===========
		public static ChestRecord operator +(ChestRecord rec1, ChestRecord rec2)
		{
			if (rec1.Id != rec2.Id) throw new Exception("Cant add Records with defferent id");
			rec1.Count += rec2.Count;
			return rec1;
		}

		public override string ToString()
		{
			return string.Format("[InventoryDB_Record: ItemID={0}, name={1},  count={2}, durability={3}, handlerId = {4}",
				Id,
				Name,
				Count,
				Durability, HandlerId);
		}
	}
}

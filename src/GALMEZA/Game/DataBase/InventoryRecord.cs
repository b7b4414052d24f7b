/*
 * Row of the InventoryRecord table for one held item type, with Id as the primary key, Count as
 * the units held and EquipedCount as the units worn. DataBaseManager copies records before storing
 * them. Rows with the same Id are merged through the + operator, which increases the left record's
 * Count.
 */
using System;
using UnityEngine;
using SQLite4Unity3d;

namespace GALMEZA.Game.DataBase
{
	[Serializable][Table("InventoryRecord")]
	public class InventoryRecord
	{
		#region [Serialize Fields]

		[SerializeField] private string _name;
		[SerializeField] private int _id;
		/// <summary>
		/// These fields are public, and DataBaseManager's TotalInventorySlots reads _count and
		/// _equipedCount directly.
		/// </summary>
		[SerializeField] public int _count;
		[SerializeField] public int _equipedCount;
		[SerializeField] public int _durability;
		[SerializeField] public bool _pickuped;
		[SerializeField] public DateTime _recoveryTime;
		#endregion
	

		#region [Public Properties]

		public InventoryRecord() : base() { }

		public string Name { get { return _name; } set { _name = value; } }
		[AutoIncrement][PrimaryKey]
		public int Id { get { return _id; } set { _id = value; } }

		public int Count { get { return _count; } set { _count = value; } }
		public int EquipedCount { get { return _equipedCount; } set { _equipedCount = value; } }
		public int Durability
		{
			get { return _durability; }
			set { _durability = value; }
		}
		public bool Pickuped
		{
			get { return _pickuped; }
			set { _pickuped = value; }
		}
		public DateTime RecoveryTime
		{
			get { return _recoveryTime; }
			set { _recoveryTime = value; }
		}
		#endregion

		/// <summary>
		/// Copies every field, including EquipedCount; a null argument throws.
		/// </summary>
		public static InventoryRecord Copy(InventoryRecord copy)
		{
			return new InventoryRecord()
			{
				Id = copy.Id,
				Count = copy.Count,
				Durability = copy.Durability,
				Name = copy.Name,
				RecoveryTime = copy.RecoveryTime,
				Pickuped = copy.Pickuped,
				EquipedCount = copy.EquipedCount
			};
		}

		/// <summary>
		/// Returns a separate object, so changing the copy's Count doesn't change the stored row.
		/// </summary>
		public InventoryRecord Copy()
		{
			return new InventoryRecord()
			{
				Id = Id,
				Count = Count,
				Durability = Durability,
				Name = Name,
				RecoveryTime = RecoveryTime,
				Pickuped = Pickuped
			};
		}

		// =============== operators ===========
		public static InventoryRecord operator +(InventoryRecord rec1, InventoryRecord rec2)
		{
			// Changes and returns rec1: an existing 5 plus an incoming 3 leaves rec1 at 8 and rec2
			// unchanged. Records with different ids throw.
			if (rec1.Id != rec2.Id) throw new Exception("Cant add Records with defferent id");
			rec1.Count += rec2.Count;
			return rec1;
		}

		public override string ToString()
		{
			return string.Format("Id = {0}, Count = {1}, Durability = {2}, Name = {3}, RecoveryTime = {4}, Pickuped = {5} ",
				Id,  Count,  Durability,  Name, RecoveryTime, Pickuped
			);
		}


		public void OnValidate()
		{
			Id = _id;
		}

	}
}

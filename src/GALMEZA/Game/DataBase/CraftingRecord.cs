/*
 * Row shapes for two SQLite tables. CraftPivot holds one recipe's result with its level, workbench
 * and time requirements, and CraftRecord lists each ingredient and its amount under a RecepieId.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SQLite4Unity3d;

namespace GALMEZA.Game.DataBase
{
	[Serializable][Table("CraftPivot")] public struct CraftPivot : IEqualityComparer<CraftPivot> 
	{
		public int RecepieId { get; set; }

		public int PlayerLevel { get; set; }
		public byte WorkbenchType { get; set; }
		public byte WorkbenchLevel { get; set; }
		public float Time { get; set; }
		public int ResultId { get; set; }
		public int ResultCount { get; set; }
		public float ResultChance { get; set; }

		public override string ToString()
		{
			return string.Format("[ RecepieId : {0}, ResultId {1}]", RecepieId, ResultId);
		}

		/// <summary>
		/// Equality and hash use RecepieId alone, so recipes that share an id collapse into one in
		/// sets keyed by this comparer. The comparer instance's own fields are not used.
		/// </summary>
		public bool Equals(CraftPivot x, CraftPivot y)
		{
			return x.RecepieId == y.RecepieId;
		}

		public int GetHashCode(CraftPivot obj)
		{
			return obj.RecepieId;
		}
	}

	[Serializable][Table("CraftTable")] public struct CraftRecord
	{
		public int RecepieId { get; set; }
		public int ResourceId { get; set; }
		public int ResourceCount { get; set; }
	}
}

/*
 * Common item data: id and name held in Unity-serialized fields, plus GetExp and StackCount
 * properties, with a ToString that prints all four.
 */
using System;
using UnityEngine;

namespace GALMEZA.Game.DataBase
{
	[Serializable] public class BaseItem
	{
		[SerializeField] private int _id;
		[SerializeField] private string _name;

		public int Id { get { return _id; } set { _id = value; } }
		public string Name { get { return _name; } set { _name = value; } }
		public int GetExp { get; set; }
		public int StackCount { get; set; }

		public override string ToString()
		{
			return string.Format("[BaseItem: Id={0}, Name={1},  GetExp={2}, StackCount={3} ]",
				Id,
				Name,
				GetExp,
				StackCount
			);
		}
	}
}

/*
 * BaseItem with one added integer, Capasity.
 */
namespace GALMEZA.Game.DataBase
{
	public class Chest : BaseItem
	{
		public Chest() : base() { }
		public int Capasity { get; set; }
	}
}

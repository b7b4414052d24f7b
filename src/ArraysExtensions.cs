using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Arrays Extensions.
/// </summary>
public static class ArraysExtensions
{
	/// <summary>
	/// Peeks the random.
	/// </summary>
	/// <returns>The random.</returns>
	/// <param name="list">List.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T PeekRandom<T>(this List<T> list)
	{
		if (list.IsNullOrEmpty())
			return default(T);

		// Range with int bounds excludes the maximum, so the index stays within 0..Count-1.
		return list[UnityEngine.Random.Range (0, list.Count)];
	}

	/// <summary>
	/// Peeks the random.
	/// </summary>
	/// <returns>The random.</returns>
	/// <param name="list">List.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T PeekRandom<T>(this T[] list)
	{
		if (list == null || list.Length == 0)
			return default(T);
		
		return list [Random.Range (0, list.Length)];
	}

	/// <summary>
	/// Pops the random item.
	/// </summary>
	/// <returns>The random item.</returns>
	/// <param name="list">List.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T PopRandomItem<T>(this List<T> list)
	{
		// On an empty list this removes default(T) if present and returns it.
		var item = list.PeekRandom ();
		// Remove drops the first equal element, which may not be the one picked when duplicates
		// exist.
		list.Remove (item);

		return item;
	}

	/// <summary>
	/// Ises the null or empty.
	/// </summary>
	/// <returns><c>true</c>, if null or empty was ised, <c>false</c> otherwise.</returns>
	/// <param name="list">List.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static bool IsNullOrEmpty<T>(this List<T> list)
	{
		if (list == null || list.Count == 0)
			return true;
		else
			return false;
	}

	/// <summary>
	/// Peeks the random.
	/// </summary>
	/// <returns>The random.</returns>
	/// <param name="collection">Collection.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T PeekRandom<T>(this IEnumerable<T> collection)
	{
		// Count enumerates the whole sequence once, then ElementAtOrDefault walks it again; an
		// empty sequence yields default(T).
		return collection.ElementAtOrDefault(Random.Range(0, collection.Count()));
	}
}

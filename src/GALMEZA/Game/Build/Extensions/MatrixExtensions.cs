using System.Collections.Generic;
using UnityEngine;

namespace GALMEZA.Game.Build.Extensions
{
    /// <summary>
    /// Cells of a grid kept as [z][y][x], addressed by an index (x, y, z).
    /// </summary>
    public static class MatrixExtensions
    {
        /// <summary>
        /// The indexes of every cell that holds the item.
        /// </summary>
        public static IEnumerable<Vector3> FindIndexes<T>(this T[][][] matrix, T item) where T : class
        {
            for (int z = 0; z < matrix.Length; z++)
                for (int y = 0; y < matrix[z].Length; y++)
                    for (int x = 0; x < matrix[z][y].Length; x++)
                        if (matrix[z][y][x] != null && ReferenceEquals(matrix[z][y][x], item))
                            yield return new Vector3(x, y, z);
        }

        /// <summary>
        /// The item in the cell, or null outside the grid.
        /// </summary>
        public static T GetElement<T>(this T[][][] matrix, Vector3 index) where T : class
        {
            return IsInside(matrix, index, out int x, out int y, out int z) ? matrix[z][y][x] : null;
        }

        /// <summary>
        /// Puts the item in the cell; a cell outside the grid is left alone.
        /// </summary>
        public static void SetElement<T>(this T[][][] matrix, T item, Vector3 index) where T : class
        {
            if (IsInside(matrix, index, out int x, out int y, out int z))
                matrix[z][y][x] = item;
        }

        /// <summary>
        /// The cell of the index, rounded to whole cells, and whether it lies within the grid.
        /// </summary>
        private static bool IsInside<T>(T[][][] matrix, Vector3 index, out int x, out int y, out int z)
        {
            x = Mathf.RoundToInt(index.x);
            y = Mathf.RoundToInt(index.y);
            z = Mathf.RoundToInt(index.z);
            return z >= 0 && z < matrix.Length && y >= 0 && y < matrix[z].Length && x >= 0 && x < matrix[z][y].Length;
        }
    }
}

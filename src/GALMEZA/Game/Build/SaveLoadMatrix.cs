using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.DataBase;
using UnityEngine;

namespace GALMEZA.Game.Build
{
    /// <summary>
    /// The saved form of the building grids: one row per placed part and one per grid, kept in the
    /// game database.
    /// </summary>
    public static class SaveLoadMatrix
    {
        /// <summary>
        /// A placed part: its grid, its prefab name, where it stands, and its cell as "(z,x,y)".
        /// </summary>
        public class MatrixData
        {
            public int MatrixId { get; set; }
            public string Name { get; set; }
            public string Position { get; set; }
            public string Euler { get; set; }
            public string Index { get; set; }
            public int InstanceId { get; set; }

            public MatrixData()
            {
            }

            public MatrixData(int matrixId, string name, Vector3 position, Vector3 euler, string index, int instanceId)
            {
                MatrixId = matrixId;
                Name = name;
                Position = position.ToString("R");
                Euler = euler.ToString("R");
                Index = index;
                InstanceId = instanceId;
            }
        }

        /// <summary>
        /// A grid: its id, its rotation and its size in cells.
        /// </summary>
        public class MatrixPivot
        {
            public int MatrixId { get; set; }
            public string Euler { get; set; }
            public string Size { get; set; }

            public MatrixPivot()
            {
            }

            public MatrixPivot(int matrixId, Vector3 euler, string size)
            {
                MatrixId = matrixId;
                Euler = euler.ToString("R");
                Size = size;
            }
        }

        /// <summary>
        /// Replaces the saved parts and grids with these.
        /// </summary>
        public static void Save(List<MatrixData> data, MatrixPivot[] pivots)
        {
            DataBaseManager.GameDataBase.Write(data);
            DataBaseManager.GameDataBase.Write(pivots.ToList());
        }
    }
}

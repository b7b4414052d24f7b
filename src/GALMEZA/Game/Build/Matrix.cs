using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.Build.Extensions;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Patterns;
using UnityEngine;

namespace GALMEZA.Game.Build
{
    /// <summary>
    /// The grid of one building: cells kept as Elements[z][y][x], each holding the part that covers
    /// it. A part covers Size.y cells upward from its own cell. The grid grows to take in new parts,
    /// on the negative side too, which moves every cell by the same amount.
    /// </summary>
    public class Matrix<T> where T : MonoBehaviour
    {
        public int Id { get; private set; }
        public Quaternion MatrixRotation { get; private set; }
        public T[][][] Elements { get; private set; }

        /// <summary>
        /// The grid's size in cells (x, y, z).
        /// </summary>
        public Vector3 Size
        {
            get { return new Vector3(Elements[0][0].Length, Elements[0].Length, Elements.Length); }
        }

        /// <summary>
        /// A new grid that holds only its root.
        /// </summary>
        public Matrix(int id, BuildData root, Quaternion rotation)
        {
            Id = id;
            MatrixRotation = rotation;
            Elements = Create(Vector3.one);
            Place(root as T, Vector3.zero);
        }

        /// <summary>
        /// A saved grid: its parts are made again from their prefabs where they stood.
        /// </summary>
        public Matrix(SaveLoadMatrix.MatrixPivot pivot, SaveLoadMatrix.MatrixData[] rows, int matrixId)
        {
            Id = matrixId;
            MatrixRotation = Quaternion.Euler(pivot.Euler.ToVector());
            Elements = Create(pivot.Size.ToVector());
            var parts = new List<BuildObject>();
            foreach (var row in rows)
            {
                var prefab = Resources.Load<GameObject>(BuildController.PREFABS_FOLDER + row.Name);
                if (prefab == null)
                {
                    Debug.LogError("[Matrix] -> No prefab " + row.Name);
                    continue;
                }
                var go = Object.Instantiate(prefab, row.Position.ToVector(), Quaternion.Euler(row.Euler.ToVector()));
                var save = go.GetComponent<InstanceSave>();
                if (save)
                {
                    save.HandlerId = row.InstanceId;
                }
                // The index is written as (z, x, y).
                var index = row.Index.ToVector();
                Place(go.GetComponent<T>(), new Vector3(index.y, index.z, index.x));
                parts.Add(go.GetComponent<BuildObject>());
            }
            var root = parts.OfType<BuildData>().FirstOrDefault();
            foreach (var part in parts)
            {
                part.MatrixId = matrixId;
                part.Parent = root;
            }
        }

        /// <summary>
        /// Puts the element at the root's cell moved by (x, y, z), growing the grid as needed.
        /// </summary>
        public void ExpandMatrixWithElement(int x, int y, int z, T element, BuildData root)
        {
            Place(element, Elements.FindIndexes(root as T).FirstOrDefault() + new Vector3(x, y, z));
        }

        public void RemoveElement(T element)
        {
            ReplaceElement(element, null);
        }

        public void ReplaceElement(T element, T replacement)
        {
            foreach (var index in Elements.FindIndexes(element).ToList())
            {
                Elements.SetElement(replacement, index);
            }
        }

        /// <summary>
        /// The parts in the box of cells from 'from' to 'from + size', both ends included.
        /// </summary>
        public List<T> NotNullElements(Vector3 from, Vector3 size)
        {
            return NotNullElementsPositions(from, size).Select(x => x.key).Distinct().ToList();
        }

        /// <summary>
        /// The number of taken cells in the box from 'from' to 'from + size'.
        /// </summary>
        public int NotNullCount(Vector3 from, Vector3 size)
        {
            return NotNullElementsPositions(from, size).Count();
        }

        /// <summary>
        /// Each taken cell in the box from 'from' to 'from + size', with its part.
        /// </summary>
        public IEnumerable<Pair<T, Vector3>> NotNullElementsPositions(Vector3 from, Vector3 size)
        {
            for (int z = 0; z <= Mathf.RoundToInt(size.z); z++)
                for (int y = 0; y <= Mathf.RoundToInt(size.y); y++)
                    for (int x = 0; x <= Mathf.RoundToInt(size.x); x++)
                    {
                        var index = from + new Vector3(x, y, z);
                        var element = Elements.GetElement(index);
                        if (element != null)
                            yield return new Pair<T, Vector3> { key = element, value = index };
                    }
        }

        /// <summary>
        /// Puts the element in its cell and the cells above it that it covers.
        /// </summary>
        private void Place(T element, Vector3 index)
        {
            int height = Mathf.Max(1, Mathf.RoundToInt((element as BuildObject).Size.y));
            index += Include(index, index + Vector3.up * (height - 1));
            for (int i = 0; i < height; i++)
            {
                Elements.SetElement(element, index + Vector3.up * i);
            }
        }

        /// <summary>
        /// Grows the grid to take in the cells from 'min' to 'max'; gives how far the cells moved.
        /// </summary>
        private Vector3 Include(Vector3 min, Vector3 max)
        {
            var shift = Vector3.Max(-min, Vector3.zero);
            var size = Vector3.Max(Size, max + Vector3.one) + shift;
            if (shift == Vector3.zero && size == Size)
                return shift;
            var grown = Create(size);
            foreach (var cell in NotNullElementsPositions(Vector3.zero, Size - Vector3.one))
            {
                grown.SetElement(cell.key, cell.value + shift);
            }
            Elements = grown;
            return shift;
        }

        private static T[][][] Create(Vector3 size)
        {
            var elements = new T[Mathf.RoundToInt(size.z)][][];
            for (int z = 0; z < elements.Length; z++)
            {
                elements[z] = new T[Mathf.RoundToInt(size.y)][];
                for (int y = 0; y < elements[z].Length; y++)
                    elements[z][y] = new T[Mathf.RoundToInt(size.x)];
            }
            return elements;
        }
    }
}

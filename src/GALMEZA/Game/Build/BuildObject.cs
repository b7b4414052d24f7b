using GALMEZA.Game.SaveLoadModule;
using UnityEngine;

namespace GALMEZA.Game.Build
{
    /// <summary>
    /// A placed construction part: its kind, the grid cells it covers upward (Size.y), the grid and
    /// root it belongs to, and the seams it hides where a neighbour joins it.
    /// </summary>
    public class BuildObject : MonoBehaviour
    {
        [SerializeField] private BuildType _buildType;
        [SerializeField] private Vector3 _size = Vector3.up;
        [SerializeField] private Pair<Vector3, GameObject>[] _combines = new Pair<Vector3, GameObject>[0];

        public BuildType BuildType { get { return _buildType; } }
        public Vector3 Size { get { return _size; } }
        public int MatrixId { get; set; }
        public BuildData Parent { get; set; }
        public InstanceSave InstanceSave { get { return GetComponent<InstanceSave>(); } }

        /// <summary>
        /// Shows or hides the seams that face the given direction in the world.
        /// </summary>
        public void SetActiveCombines(Vector3 direction, bool active)
        {
            foreach (var combine in _combines)
            {
                if (Vector3.Angle(transform.rotation * combine.key, direction) < 1f)
                {
                    combine.value.SetActive(active);
                }
            }
        }
    }
}

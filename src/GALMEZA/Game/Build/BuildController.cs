using System.Linq;
using GALMEZA.Game.Build.Extensions;
using GALMEZA.Game.Build.TestUI;
using GALMEZA.Game.Craft;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Tips;
using GALMEZA.Game.UI;
using GALMEZA.Patterns;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Game.Build
{
    /// <summary>
    /// Places constructions: the build menu hands it the recipe that the player has chosen, the
    /// inventory's "Build" a construction item. The part is shown at the aim point, or at the nearest
    /// free joining point of a root part that takes its kind; accept takes the recipe's resources (or
    /// the item) and puts it in the grid, cancel drops it.
    /// </summary>
    public class BuildController : Singleton<BuildController>
    {
        /// <summary>
        /// The Resources folder of the parts' prefabs, each named as its construction item.
        /// </summary>
        public const string PREFABS_FOLDER = "Build/";

        [SerializeField] private Transform _aim;
        [SerializeField] private float _snapDistance = 1.5f;

        private CraftPivot _pivot;
        private BuildObject _placeItem;
        private BuildData _root;
        private CarcassDot _dot;

        /// <summary>
        /// The name of the construction being placed, or empty when none is.
        /// </summary>
        public string CurrentConstructionName { get; private set; } = string.Empty;

        private void OnEnable()
        {
            ContextMenuUIController.OnBuild += BuildItem;
        }

        private void OnDisable()
        {
            ContextMenuUIController.OnBuild -= BuildItem;
        }

        /// <summary>
        /// Starts placing the construction item of the inventory; a pivot of no recipe (RecepieId 0)
        /// makes accept take the item itself.
        /// </summary>
        private void BuildItem(InventoryRecord record)
        {
            BuildResources(new CraftPivot { ResultId = record.Id });
        }

        /// <summary>
        /// Starts placing the result of the recipe; the caller has checked the resources.
        /// </summary>
        public void BuildResources(CraftPivot pivot)
        {
            if (_placeItem)
            {
                Cancel();
            }
            CurrentConstructionName = DataBaseManager.IdToName(pivot.ResultId);
            Debug.Log($"[BuildController] -> BuildResources {CurrentConstructionName}");
            var prefab = Resources.Load<GameObject>(PREFABS_FOLDER + CurrentConstructionName);
            if (prefab == null)
            {
                Debug.LogError("[BuildController] -> No prefab " + CurrentConstructionName);
                return;
            }
            _pivot = pivot;
            _placeItem = Instantiate(prefab).GetComponent<BuildObject>();
            MovePreview();
            ShowBuildingUI(true);
        }

        /// <summary>
        /// Places the part where it is shown if something holds it there and the resources are
        /// there, and takes them.
        /// </summary>
        public void AcceptPlaceItem()
        {
            if (!_placeItem)
            {
                Debug.LogWarning("[BuildController] -> Nothing to place");
                return;
            }
            MovePreview();
            var records = _pivot.RecepieId == 0
                ? new[] { new CraftRecord { ResourceId = _pivot.ResultId, ResourceCount = 1 } }
                : DataBaseManager.BalanceDataBase.GetRecords<CraftRecord, CraftRecord>(rec => rec.RecepieId == _pivot.RecepieId);
            if (!CraftManager.HasEnoughResources(records))
            {
                AutoSingletonMonoBehaviour<TipsManager>.Instance.AddTip("Not enought resources!");
                return;
            }
            if (_dot == null ? !(_placeItem is BuildData) : !MatrixManager.Instance.IsStable(RootMatrix(_root), _placeItem.BuildType, Cell(_root, _dot)))
            {
                Debug.Log($"[BuildController] -> Nothing holds {CurrentConstructionName} here");
                AutoSingletonMonoBehaviour<TipsManager>.Instance.AddTip("Nothing holds it here!");
                return;
            }
            CraftManager.DiscardResources(records, 1);
            MatrixManager.Instance.NewElement(_root, _placeItem, _dot);
            Debug.Log($"[BuildController] -> Placed {CurrentConstructionName} at {_placeItem.transform.position}");
            _placeItem = null;
            Clear();
        }

        /// <summary>
        /// Drops the part being placed; nothing is taken.
        /// </summary>
        public void Cancel()
        {
            Debug.Log($"[BuildController] -> Cancel {CurrentConstructionName}");
            if (_placeItem)
            {
                Destroy(_placeItem.gameObject);
            }
            _placeItem = null;
            Clear();
        }

        /// <summary>
        /// Takes a placed part down, with what only it held up.
        /// </summary>
        public void DeleteItem(BuildObject item)
        {
            MatrixManager.Instance.DeleteElementWithDependencies(item);
            Destroy(item.gameObject);
            Debug.Log("[BuildController] -> Deleted " + item.name);
        }

        private void Update()
        {
            if (_placeItem)
            {
                MovePreview();
            }
        }

        /// <summary>
        /// Shows the part at the nearest free joining point for its kind within reach of the aim,
        /// else at the aim.
        /// </summary>
        private void MovePreview()
        {
            BuildData root = null;
            CarcassDot dot = null;
            Vector3 position = _aim.position;
            Quaternion rotation = _aim.rotation;
            float best = _snapDistance;
            foreach (var data in FindObjectsOfType<BuildData>())
            {
                var matrix = RootMatrix(data);
                if (data == _placeItem || matrix == null || data.CarcassAsset == null)
                    continue;
                foreach (var candidate in data.CarcassAsset.Dots)
                {
                    var world = data.transform.position + data.transform.rotation * candidate.WorldLocalDelta;
                    float distance = Vector3.Distance(world, _aim.position);
                    if (candidate.BuildType != _placeItem.BuildType || distance > best || matrix.Elements.GetElement(Cell(data, candidate)) != null)
                        continue;
                    best = distance;
                    root = data;
                    dot = candidate;
                    position = world;
                    rotation = data.transform.rotation;
                }
            }
            _placeItem.transform.position = position;
            _placeItem.transform.rotation = rotation;
            if (dot != _dot && dot != null)
            {
                Debug.Log($"[BuildController] -> {CurrentConstructionName} joins {root.name} at {position}, cell {dot.MatrixLocalDelta} from it");
            }
            _root = root;
            _dot = dot;
        }

        private static Matrix<BuildObject> RootMatrix(BuildData root)
        {
            return MatrixManager.Instance.FindMatrixById(root.MatrixId);
        }

        private static Vector3 Cell(BuildData root, CarcassDot dot)
        {
            return RootMatrix(root).Elements.FindIndexes<BuildObject>(root).FirstOrDefault() + dot.MatrixLocalDelta;
        }

        private void Clear()
        {
            _root = null;
            _dot = null;
            CurrentConstructionName = string.Empty;
            ShowBuildingUI(false);
        }

        private void ShowBuildingUI(bool state)
        {
            var ui = GameUIManager.Instance.GetControllerRecursive<BuildingUIController>();
            ui.SetActive(state);
            ui.CurrentConstructionName = CurrentConstructionName;
        }
    }
}

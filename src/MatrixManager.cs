/*
 * Keeps the scene's building grids, each keyed by the instance id of the BuildData that started
 * it, and places, replaces and removes building parts in them. A part placed without a root or a
 * CarcassDot starts a new grid if it is a BuildData; otherwise the root's grid is expanded at the
 * dot's local delta and the part is linked to grid and root. Removing a part starts a stability
 * pass: FindDependencies collects what rests on it, IsStable checks per-type support counts, and
 * unsupported parts drop one level or are destroyed, recursively. Save flattens every grid into
 * pivot and element records for SaveLoadMatrix, and Loading rebuilds grids from those tables; both
 * are hooked to SaveController events while the component is enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.Build;
using GALMEZA.Game.Build.Extensions;
using GALMEZA.Portable;
using UnityEngine;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.SaveLoadModule;

/// <summary>
/// Destroy, OnEnable and OnDisable are Unity component members, so this manager runs as a
/// component; all grids live in MatrixList.
/// </summary>
public class MatrixManager : GALMEZA.Patterns.Singleton<MatrixManager>
{
    /// <summary>
    /// Primitives spawned by Build; static, so every Build call clears those of the previous call,
    /// whichever instance made them.
    /// </summary>
    private static List<GameObject> debugPrimitives = new List<GameObject>(10);

    /// <summary>
    /// Grid cells per building level: DropDownElement moves a part 3 cells down in the grid while
    /// moving it WORLD_SIZE_Y (4) world units down along its own up axis.
    /// </summary>
    public const int MATRIX_SIZE_Y = 3;
    public const int WORLD_SIZE_Y = 4;

    /// <summary>
    /// Searched linearly by Id; nothing stops two grids sharing an id, in which case FindMatrixById
    /// returns the earlier one.
    /// </summary>
    public List<Matrix<BuildObject>> MatrixList = new List<Matrix<BuildObject>>();

    #region Creating build

    /// <summary>
    /// The grid id is the instance id of the placed BuildData, and it is written back to MatrixId
    /// so later FindMatrixById calls for this root and its parts reach the grid.
    /// </summary>
    public void NewMatrix(BuildData placeItem)
    {
        var data = new Matrix<BuildObject>(
            placeItem.GetInstanceID(),
            placeItem,
            placeItem.transform.rotation);

        Debug.LogWarning("[MatrixManager] Creating New Matrix: " +
            placeItem.GetInstanceID());

        placeItem.MatrixId = placeItem.GetInstanceID();
        MatrixList.Add(data);
    }
    /// <summary>
    /// Returns the first grid with the id, or null when none matches; DeleteElement and
    /// DeleteElementWithDependencies use the result without a null check.
    /// </summary>
    public Matrix<BuildObject> FindMatrixById(int id)
    {
        for (int m = 0; m < MatrixList.Count; m++)
        {
            if (MatrixList[m].Id == id)
                return MatrixList[m];
        }
        return null;
    }
    /// <summary>
    /// Debug view of a jagged grid: old primitives are destroyed, then one primitive is spawned per
    /// non-null, non-Null cell. Walls show as spheres, stairs as quads, poles as cylinders,
    /// everything else as cubes. Index i becomes world z, j world x and k world y, so cell
    /// [2][0][1] is drawn at (0,1,2).
    /// </summary>
    public static void Build<T>(T[][][] matrix)
        where T : BuildObject
    {
        //debug 

        foreach (var item in debugPrimitives)
            Destroy(item);
        debugPrimitives.Clear();

        for (int i = 0; i < matrix.Length; i++)
        {
            for (int j = 0; j < matrix[i].Length; j++)
            {
                for (int k = 0; k < matrix[i][j].Length; k++)
                {
                    GameObject temp = null;

                    if (matrix[i][j][k] == null)
                        continue;

                    switch (matrix[i][j][k].BuildType)
                    {
                        case BuildType.Null:
                        // Inside a switch, continue applies to the enclosing k loop, so no
                        // primitive is made for this cell.
                        continue;
                        case BuildType.Foundation:
                        temp = GameObject.CreatePrimitive(PrimitiveType.Cube);
                        break;
                        case BuildType.Floor:
                        temp = GameObject.CreatePrimitive(PrimitiveType.Cube);
                        break;
                        case BuildType.Wall:
                        temp = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                        break;
                        case BuildType.Stairs:
                        temp = GameObject.CreatePrimitive(PrimitiveType.Quad);
                        break;
                        case BuildType.Pole:
                        temp = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
                        break;
                        case BuildType.Roof:
                        temp = GameObject.CreatePrimitive(PrimitiveType.Cube);
                        break;
                        default:
                        temp = GameObject.CreatePrimitive(PrimitiveType.Cube);
                        break;
                    }
                    // A Null cell is skipped above, so temp is set here.
                    debugPrimitives.Add(temp);

                    temp.transform.position = new Vector3(j, k, i);
                }
            }
        }

    }
    public void PrintMatrix<T>(Matrix<T> matrix)
    where T : MonoBehaviour
    {
    }

    /// <summary>
    /// Without a dot or a root the part can only start its own grid, and only a BuildData can be a
    /// grid root; a plain BuildObject is then just logged and stays outside every grid.
    /// </summary>
    public void NewElement(BuildData rootItem, BuildObject placeItem, CarcassDot dot)
    {
        // Logged even when a new grid is created below.
        if (dot == null)
            Debug.LogError("[MatrixManager] CREATE NEW MATRIX! NO CarcassDot");

        if (dot == null || rootItem == null)
        {
            // The as-cast goes through UnityEngine.Object's bool conversion, so this is false both
            // for non-BuildData parts and for destroyed objects.
            if (placeItem as BuildData)
            {
                Debug.LogError("[MatrixManager] CREATE NEW MATRIX! NO ROOT" + placeItem.gameObject.name);
                NewMatrix((BuildData)placeItem);
            }
            else
            {
                Debug.LogError("[MatrixManager] CANT CREATE NEW MATRIX! NO DATA");
            }
        }
        else
        {
            // The grid is not null-checked here; a root whose MatrixId matches no grid fails at
            // ExpandMatrixWithElement.
            var matrix = FindMatrixById(rootItem.MatrixId);

            //---------------------------------
            matrix.ExpandMatrixWithElement(
                (int)dot.MatrixLocalDelta.x,
                (int)dot.MatrixLocalDelta.y,
                (int)dot.MatrixLocalDelta.z,
                placeItem, rootItem
            );
            // Runs after ExpandMatrixWithElement because InitialzeElement looks up the part's cell
            // in the grid; the (int) casts truncate the delta toward zero, so 1.9 becomes 1.
            InitialzeElement(matrix, placeItem, rootItem);
        }
    }
    /// <summary>
    /// Needs the element already in the grid: its first index drives DeactivateCombines, and if
    /// FindIndexes finds nothing, FirstOrDefault yields Vector3.zero and the neighbours of cell
    /// (0,0,0) are used instead.
    /// </summary>
    public void InitialzeElement(Matrix<BuildObject> matrix, BuildObject element, BuildData root)
    {
        DeactivateCombines(matrix, element, matrix.Elements.FindIndexes(element).FirstOrDefault());

        element.Parent = root;
        element.MatrixId = matrix.Id;
    }
    #endregion

    #region Deleting build

    /// <summary>
    /// Only takes the part out of its grid: no dependency pass and no Destroy.
    /// </summary>
    public void DeleteElement(BuildObject placeItem)
    {
        var matrix = FindMatrixById(placeItem.MatrixId);
        matrix.RemoveElement(placeItem);
    }
    public void ReplaceElementWith(BuildObject placedObject, BuildObject replaceWith)
    {
        var matrix = FindMatrixById(placedObject.MatrixId);

        if (matrix == null)
        {
            Debug.LogError("NO MATRIX WTF " + placedObject.MatrixId + placedObject.gameObject.name);
            return;
        }
        matrix.ReplaceElement(placedObject, replaceWith);
        // The new part takes the old part's Parent, so a replacement keeps the same root.
        InitialzeElement(matrix, replaceWith, placedObject.Parent);

        PrintMatrix(matrix);
    }
    /// <summary>
    /// When no grid is passed, it is found from the part's MatrixId; the part's GameObject is not
    /// destroyed here.
    /// </summary>
    public void DeleteElementWithDependencies(BuildObject buildObject, Matrix<BuildObject> matrix = null)
    {
        if (matrix == null)
        {
            matrix = FindMatrixById(buildObject.MatrixId);
        }
        // Read before RemoveElement, since after removal the part's cell could no longer be found;
        // MoveDependencies then checks what rested on that cell.
        var buildObjectMatrixPosition = matrix.Elements.FindIndexes(buildObject).FirstOrDefault();
        matrix.RemoveElement(buildObject);

        MoveDependencies(buildObject, buildObjectMatrixPosition, matrix);
        PrintMatrix(matrix);
    }
    /// <summary>
    /// Two passes over the root's carcass dots, each at root position plus the dot delta, e.g.
    /// (2,3,1) + (1,0,0) = (3,3,1). The first pass removes and destroys unstable non-BuildData
    /// parts; the second runs MoveDependencies only for unstable BuildData. Because light parts go
    /// first, the BuildData stability counts already exclude them.
    /// </summary>
    public void DeleteDependencies(
        BuildData buildData,
        Vector3 buildDataMatrixPosition,
        Matrix<BuildObject> matrix = null)
    {
        if (buildData == null)
        {
            Debug.LogError("[MatrixManager] Build Data Not Found");
            return;
        }

        if (matrix == null)
        {
            matrix = FindMatrixById(buildData.MatrixId);
        }

        foreach (var dot in buildData.CarcassAsset.Dots)
        {
            var position = buildDataMatrixPosition + dot.MatrixLocalDelta;

            var element = matrix.Elements.GetElement(position);
            if (element == null)
                continue;

            if (element as BuildData)
                continue;

            // Goes through the obsolete overload, which gives the same result as the BuildType
            // overload.
            if (IsStable(matrix, element, buildDataMatrixPosition + dot.MatrixLocalDelta))
                continue;

            matrix.RemoveElement(element);
            Destroy(element.gameObject);
        }

        foreach (var dot in buildData.CarcassAsset.Dots)
        {
            var position = buildDataMatrixPosition + dot.MatrixLocalDelta;

            var element = matrix.Elements.GetElement(position);
            if (element == null)
                continue;

            var temp = element as BuildData;
            if (temp == null)
                continue;

            if (IsStable(matrix, temp, position))
                continue;
            MoveDependencies(temp, position, matrix);
        }
    }
    /// <summary>
    /// Only the single cell 3 levels down is checked. If it is empty, the part is removed from all
    /// its cells and re-set from positionDown upward for Size.y cells; a part at (1,3,2) with
    /// Size.y 3 ends in (1,0,2), (1,1,2) and (1,2,2). If the cell is occupied, the part is removed
    /// and destroyed instead.
    /// </summary>
    public void DropDownElement(
    Matrix<BuildObject> matrix,
    BuildObject buildData,
    Vector3 buildDataMatrixPosition
    )
    {
        var positionDown = buildDataMatrixPosition - Vector3.up * MATRIX_SIZE_Y;

        var target = matrix.Elements.GetElement(positionDown);
        if (target == null)
        {
            Debug.LogWarning("[MatrixManager] Move " + buildData.BuildType +
                " To Free Position " + positionDown);

            buildData.transform.position -= buildData.transform.up * WORLD_SIZE_Y;
            matrix.RemoveElement(buildData);
            matrix.Elements.SetElement(buildData, positionDown);

            for (int i = 0; i < buildData.Size.y; i++)
            {
                matrix.Elements.SetElement(
                    buildData,
                    positionDown + (Vector3.up * i));
            }
        }
        else
        {
            Debug.LogError("[MatrixManager] Position Isnt Free " + positionDown);
            matrix.RemoveElement(buildData);
            Destroy(buildData.gameObject);
        }
    }
    /// <summary>
    /// Each dependent is located by its first index; an unstable one is dropped, and the recursion
    /// then checks what rested on it, starting from its position before the drop. FindDependencies
    /// returning null ends that branch.
    /// </summary>
    public void MoveDependencies(BuildObject buildData, Vector3 buildDataMatrixPosition, Matrix<BuildObject> matrix)
    {
        var dependencies = FindDependencies(matrix, buildData, buildDataMatrixPosition);
        if (dependencies != null)
        {
            Debug.LogWarning("[MatrixManager] Build Object Dependencies " + dependencies.Count);

            foreach (var dependencie in dependencies)
            {
                var depPosition = matrix.Elements.FindIndexes(dependencie).FirstOrDefault();

                if (!IsStable(matrix, dependencie.BuildType, depPosition))
                {
                    DropDownElement(matrix, dependencie, depPosition);
                    MoveDependencies(dependencie, depPosition, matrix);
                }
            }
        }
    }
    /// <summary>
    /// Returns the parts that may lose support when this one goes; null means nothing depends on
    /// it. With position (2,0,2) and Size (2,3,2), the search starts at (3,3,3). Foundation and
    /// Floor search with extent Vector3.one, Wall and Pole with (1,0,1), while Stairs, Roof, Null
    /// and unknown types return null.
    /// </summary>
    public List<BuildObject> FindDependencies(
    Matrix<BuildObject> matrix,
    BuildObject buildObject,
    Vector3 matrixPosition
    )
    {
        // The search boxes start where IsStable looks for the support of what stands on the part.
        Vector3 from = matrixPosition + buildObject.Size - (Vector3.right + Vector3.forward);
        switch (buildObject.BuildType)
        {
            case BuildType.Null:
            break;

            case BuildType.Foundation:

            List<BuildObject> temp = matrix.NotNullElements(from, Vector3.one);
            Debug.Log(buildObject.BuildType + " " + temp);
            return temp;

            case BuildType.Floor:

            var result = matrix.NotNullElements(from, Vector3.one);
            Debug.Log(buildObject.BuildType + " " + result);
            return result;

            case BuildType.Wall:

            var walls = matrix.NotNullElements(from, Vector3.one - Vector3.up);
            Debug.Log(buildObject.BuildType + " " + walls);
            return walls;

            case BuildType.Stairs:

            return null;

            case BuildType.Pole:
            var result4 = matrix.NotNullElements(from, Vector3.one - Vector3.up);
            // Pole is the only case that logs the count and the cell above the part's top corner.
            Debug.Log(buildObject.BuildType + " "
             + result4.Count + " "
              + (matrixPosition + buildObject.Size + Vector3.up));
            return result4;

            case BuildType.Roof:
            return null;

            default:
            Debug.LogError("[MatrixManager] Type Not Found");
            break;
        }

        Debug.Log("Object Stable " + buildObject.BuildType);
        return null; //null = stable
    }
    /// <summary>
    /// Forwards to the BuildType overload using the part's own type.
    /// </summary>
    [Obsolete]
    public bool IsStable(
    Matrix<BuildObject> matrix,
    BuildObject buildObject,
    Vector3 matrixPosition
    )
    {
        return IsStable(matrix, buildObject.BuildType, matrixPosition);
    }
    /// <summary>
    /// Supports are counted with NotNullCount. A Foundation needs one part in the query from its
    /// own cell with (2,0,2); Floor and Roof need at least 3 in the layer below with (1,0,1); Wall
    /// and Pole need at least one below with (1,0,1). Null, Stairs, FarmFence and other types
    /// always count as stable.
    /// </summary>
    public bool IsStable(
    Matrix<BuildObject> matrix,
    BuildType BuildType,
    Vector3 matrixPosition
    )
    {
        switch (BuildType)
        {
            case BuildType.Null:
            break;

            case BuildType.Foundation:

            var result = matrix.NotNullCount(matrixPosition, (Vector3.one - Vector3.up) * 2);
            if (result == 0)
                return false;

            break;

            case BuildType.Floor:

            var result2 = matrix.NotNullCount(matrixPosition - Vector3.up, Vector3.right + Vector3.forward);
            if (result2 < 3)
                return false;

            break;

            case BuildType.Wall:

            var result3 = matrix.NotNullCount(matrixPosition - Vector3.up, Vector3.one - Vector3.up);
            if (result3 == 0)
                return false;

            break;

            case BuildType.Stairs:

            break;

            case BuildType.Pole:

            var result4 = matrix.NotNullCount(matrixPosition - Vector3.up, Vector3.one - Vector3.up);
            if (result4 == 0)
                return false;

            break;

            case BuildType.Roof:

            var result5 = matrix.NotNullCount(matrixPosition - Vector3.up, Vector3.right + Vector3.forward);
            if (result5 < 3)
                return false;

            break;
            case BuildType.FarmFence:
            break;
            default:
            break;
        }
        return true;
    }

    #endregion

    #region Null dependecies 

    /// <summary>
    /// Neighbours come from a (2,0,2) query from the part's cell, and those with equal x and z
    /// offsets are dropped, which removes the part's own cell (0,0) and offsets like (1,1). For a
    /// neighbour at offset (1,0,0), the part switches off its combine toward rotation*(-1,0,0) and
    /// the neighbour its combine toward rotation*(1,0,0), with both directions turned by the grid's
    /// MatrixRotation.
    /// </summary>
    public static Vector3[] DeactivateCombines(Matrix<BuildObject> matrix,
        BuildObject buildObject, Vector3 matrixPosition)
    {
        var temp = matrix.NotNullElementsPositions(matrixPosition,
            (Vector3.right + Vector3.forward) * 2)
            .Where(x => (x.value - matrixPosition).x != (x.value - matrixPosition).z)
            .ToList();

        Vector3[] result = new Vector3[temp.Count];

        for (int k = 0; k < temp.Count; k++)
        {
            buildObject.SetActiveCombines(
            matrix.MatrixRotation * (matrixPosition - temp[k].value), false);
        }
        for (int k = 0; k < temp.Count; k++)
        {
            temp[k].key.SetActiveCombines(
             matrix.MatrixRotation * (temp[k].value - matrixPosition), false);
        }

        return result;
    }
    /// <summary>
    /// Uses the same neighbour filter as DeactivateCombines but only switches off the part's own
    /// combines, leaving the neighbours unchanged.
    /// </summary>
    public static void DeactivateCombinesNearby(Matrix<BuildObject> matrix,
    BuildObject buildObject, Vector3 matrixPosition)
    {
        var temp = matrix.NotNullElementsPositions(matrixPosition,
            (Vector3.right + Vector3.forward) * 2)
            .Where(x => (x.value - matrixPosition).x != (x.value - matrixPosition).z)
            .ToList();

        for (int k = 0; k < temp.Count; k++)
        {
            buildObject.SetActiveCombines(
            matrix.MatrixRotation * (matrixPosition - temp[k].value), false);
        }
    }

    #endregion

    #region Loading / saving
    /// <summary>
    /// Touching both tables creates or caches them before any load; the subscriptions pair with
    /// OnDisable so re-enabling does not add a second handler.
    /// </summary>
    void OnEnable()
    {
        SaveController.OnSave += Save;
        SaveController.OnLoad += Loading;

        //Initialized Db
        DataBaseManager.GameDataBase.GetCachedTableOrCreate<SaveLoadMatrix.MatrixData>();
        DataBaseManager.GameDataBase.GetCachedTableOrCreate<SaveLoadMatrix.MatrixPivot>();
    }
    void OnDisable()
    {
        SaveController.OnSave -= Save;
        SaveController.OnLoad -= Loading;
    }

    /// <summary>
    /// Each pivot record becomes one grid fed with the element records sharing its MatrixId; pivots
    /// 10 and 20 give two grids, and element records whose MatrixId matches no pivot are not used.
    /// </summary>
    public void Loading(int id)
    {
        var matrixes = DataBaseManager.GameDataBase.GetCachedTableOrCreate<SaveLoadMatrix.MatrixData>();
        var matrixPivots = DataBaseManager.GameDataBase.GetCachedTableOrCreate<SaveLoadMatrix.MatrixPivot>();

        if (matrixes == null || matrixes.Count == 0)
        {
            Debug.LogError("[MatrixManager] -> SAVED DATA NOT FOUND");
            return;
        }
        if (matrixPivots == null || matrixPivots.Count == 0)
        {
            Debug.LogError("[MatrixManager] -> SAVED Pivot NOT FOUND 2");
            return;
        }
        Debug.Log("[MatrixManager] -> LOADING PIVOT: " + matrixPivots.Count);
        Debug.Log("[MatrixManager] -> LOADING DATA: " + matrixes.Count);

        // Existing grids and their standing parts are thrown away before the load; if either table
        // is empty the method returns earlier and the current grids are kept.
        foreach (var part in MatrixList.SelectMany(x => x.NotNullElements(Vector3.zero, x.Size - Vector3.one)))
            Destroy(part.gameObject);
        MatrixList.Clear();
        foreach (var matrix in matrixPivots)
        {
            var temp = new Matrix<BuildObject>(matrix,
                matrixes.Where(x => x.MatrixId == matrix.MatrixId).ToArray(),
                matrix.MatrixId);
            MatrixList.Add(temp);
        }
    }
    /// <summary>
    /// Adds a Load entry to the component's Inspector context menu, using the global save id.
    /// </summary>
    [ContextMenu("Load")]
    public void Load()
    {
        Loading(SaveController.GlobalSaveId);
    }

    /// <summary>
    /// Writes one pivot per grid (id, rotation in Euler angles, size as text) and one element
    /// record per distinct part. With no grids it returns before anything is written.
    /// </summary>
    public void Save(int id)
    {
        if (MatrixList.Count == 0)
        {
            return;
        }

        PrintMatrix(MatrixList.FirstOrDefault());

        Debug.Log("[MatrixManager] -> Save.");
        Debug.Log("[MatrixManager] -> Matrix Count: " + MatrixList.Count);

        var fullMatrix = new List<SaveLoadMatrix.MatrixData>();
        var pivotMatrix = new SaveLoadMatrix.MatrixPivot[MatrixList.Count];
        int counterAll = 0;

        for (int w = 0; w < MatrixList.Count; w++)
        {
            var matrix = MatrixList[w];
            pivotMatrix[w] = new SaveLoadMatrix.MatrixPivot(matrix.Id, matrix.MatrixRotation.eulerAngles, matrix.Size.ToString());

            for (int z = 0; z < matrix.Elements.Length; z++)
            {
                for (int y = 0; y < matrix.Elements[z].Length; y++)
                {
                    for (int x = 0; x < matrix.Elements[z][y].Length; x++)
                    {
                        // Loops run over [z][y][x] but the index text is written as z, x, y, so
                        // Elements[1][2][0] is stored as "(1,0,2)".
                        var element = matrix.Elements[z][y][x];
                        if (element == null)
                            continue;

                        // InstanceSave is tested through Unity's bool conversion, so a missing or
                        // destroyed component falls back to the GameObject's instance id.
                        var instId = element.InstanceSave ? element.InstanceSave.HandlerId : element.GetInstanceID();

                        // Duplicate check is by saved handler id (or instance id without an
                        // InstanceSave), so an element covering several cells is written once.
                        if (fullMatrix.Any(data => data.InstanceId == instId))
                        {
                            Debug.LogError("[MatrixManager] The same Instance ID" + element.gameObject.name);
                            continue;
                        }

                        // The name is cut at the first '(', so "Wall(Clone)" is stored as "Wall"
                        // and "Wall (Clone)" keeps its trailing space.
                        fullMatrix.Add(new SaveLoadMatrix.MatrixData(matrix.Id,
                            element.gameObject.name.Split('(')[0],
                            element.transform.position,
                            element.transform.rotation.eulerAngles,
                            String.Format("({0},{1},{2})", z, x, y),
                            instId));
                        counterAll++;
                    }
                }
            }
        }

        Debug.Log("[MatrixManager] -> Elements Count: " + fullMatrix.Count);

        SaveLoadMatrix.Save(fullMatrix, pivotMatrix);
        Debug.Log("[MatrixManager] -> SAVED");
    }
    #endregion
}

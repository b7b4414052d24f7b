// Stand-in for the Time of Day sky (TOD_Sky): it keeps the quality that the game sets and draws
// nothing.
using System.Linq;
using UnityEngine;

public enum TOD_CloudQualityType { Fastest, Density, Bumped }
public enum TOD_MeshQualityType { Low, Medium, High }

public class TOD_Sky : MonoBehaviour
{
    public TOD_CloudQualityType CloudQuality = TOD_CloudQualityType.Bumped;
    public TOD_MeshQualityType MeshQuality = TOD_MeshQualityType.High;

    /// <summary>The sky in the scene, or null.</summary>
    public static TOD_Sky Instance => FindObjectsOfType<TOD_Sky>().FirstOrDefault();
}

using GALMEZA.Game.DataBase;
using GALMEZA.Patterns;
using UnityEngine;

namespace GALMEZA.Game.Build
{
    /// <summary>
    /// Places constructions: the build menu hands it the recipe that the player has chosen.
    /// </summary>
    public class BuildController : Singleton<BuildController>
    {
        /// <summary>
        /// The name of the construction being placed, or empty when none is.
        /// </summary>
        public string CurrentConstructionName { get; private set; } = string.Empty;

        /// <summary>
        /// Starts placing the result of the recipe; the caller has checked the resources.
        /// </summary>
        public void BuildResources(CraftPivot pivot)
        {
            CurrentConstructionName = DataBaseManager.IdToName(pivot.ResultId);
            Debug.Log($"[BuildController] -> BuildResources {CurrentConstructionName}");
        }
    }
}

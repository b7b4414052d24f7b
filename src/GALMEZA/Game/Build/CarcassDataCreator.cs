/*
 * Editor tool run from the context menu. It rewrites dataToFill.Dots with one entry per dot
 * transform, holding the dot's position local to this object and a matrix offset of right times
 * its 1-based index, so three dots give x values of 1, 2 and 3.
 */
using System.Linq;
using UnityEngine;

namespace GALMEZA.Game.Build
{
    public class CarcassDataCreator : MonoBehaviour
    {
        [SerializeField]
        Transform[] dots;
        public BuildType BuildType;
        public CarcassData dataToFill;
        public int delta;

        [ContextMenu("Rewrite Carcass data")]
        public void Set()
        {
            delta = 0;
            CarcassDot[] bunch = dots.Select(x => { delta++; return new CarcassDot { BuildType = this.BuildType, WorldLocalDelta = transform.InverseTransformPoint(x.transform.position), MatrixLocalDelta = Vector3.right * delta }; }).ToArray();
            dataToFill.Dots = bunch;
        }
    }
}

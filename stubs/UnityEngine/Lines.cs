// Stand-in for the Unity engine (UnityEngine): the line and trail renderers keep the points they
// are given and draw nothing.
namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        Vector3[] _positions = new Vector3[0];

        public int positionCount
        {
            get => _positions.Length;
            set => System.Array.Resize(ref _positions, value);
        }

        public void SetPositions(Vector3[] positions) => System.Array.Copy(positions, _positions, System.Math.Min(positions.Length, _positions.Length));
    }

    public class TrailRenderer : Renderer
    {
    }
}

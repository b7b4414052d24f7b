/*
 * Tints the vertices of a UI graphic with a vertical gradient: ModifyMesh pulls the vertex stream,
 * ModifyVertices scales each vertex color by a blend from bottomColor to topColor, and the stream
 * is rebuilt as triangles.
 */
using System.Collections.Generic;

namespace UnityEngine.UI
{
	[AddComponentMenu("UI/Effects/Gradient")]
	public class Gradient : BaseMeshEffect
	{
		[SerializeField] private Color topColor = Color.white;
		[SerializeField] private Color bottomColor = Color.black;
		[SerializeField] private float Center = 1f;

		public override void ModifyMesh(VertexHelper vertexHelper)
		{
			if (!IsActive())
				return;

			var list = new List<UIVertex>();
			vertexHelper.GetUIVertexStream(list);

			ModifyVertices(list);

			vertexHelper.Clear();
			vertexHelper.AddUIVertexTriangleStream(list);
		}

		public void ModifyVertices(List<UIVertex> vertexList)
		{
			if (!IsActive() || vertexList.Count == 0)
				return;

			int count = vertexList.Count;
			float min = vertexList [0].position.y;
			float max = vertexList [0].position.y;
			for (int i = 1; i < count; i++) {
				float y = vertexList [i].position.y;
				if (y > max) {
					max = y;
				} else if (y < min) {
					min = y;
				}
			}
			float h = max - min;
			for (int i = 0; i < count; i++) {
				UIVertex uIVertex2 = vertexList [i];
				// The blend factor is (y - min * Center) / h; with Center 1 the lowest vertex gets
				// bottomColor and the highest gets topColor, each multiplied with the vertex's own
				// color.
				uIVertex2.color = (Color32)((Color)uIVertex2.color * Color.Lerp (bottomColor, topColor, (uIVertex2.position.y - min * Center) / h));
				vertexList [i] = uIVertex2;
			}
		}
	}
}

// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.UIVertex): graphics hold what the code sets, a vertex
// helper holds a triangle stream, and Shadow adds shifted copies of vertices. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color color;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        UnityAction dirtyVertices;

        public Material material { get; set; }

        public void RegisterDirtyVerticesCallback(UnityAction action)
        {
            dirtyVertices += action;
        }

        public void SetVerticesDirty()
        {
            dirtyVertices?.Invoke();
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    /// <summary> A mesh as one triangle stream: three vertices a triangle. </summary>
    public class VertexHelper
    {
        readonly List<UIVertex> stream = new List<UIVertex>();

        public void GetUIVertexStream(List<UIVertex> verts)
        {
            verts.Clear();
            verts.AddRange(stream);
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            stream.AddRange(verts);
        }

        public void Clear()
        {
            stream.Clear();
        }
    }

    public class Shadow : MonoBehaviour
    {
        public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5f);
        public Vector2 effectDistance { get; set; } = new Vector2(1, -1);
        public Graphic graphic => GetComponent<Graphic>();

        public bool IsActive()
        {
            return isActiveAndEnabled;
        }

        public virtual void ModifyMesh(VertexHelper vh)
        {
        }

        /// <summary>
        /// For vertices start..end, appends each one and puts in its place a copy moved by (x, y) in the shadow
        /// colour, so the originals move up and the next slice starts where this one ended.
        /// </summary>
        protected void ApplyShadow(List<UIVertex> verts, Color color, int start, int end, float x, float y)
        {
            for (int i = start; i < end; i++)
            {
                var vertex = verts[i];
                verts.Add(vertex);
                vertex.position = vertex.position + new Vector3(x, y, 0);
                vertex.color = color;
                verts[i] = vertex;
            }
        }
    }
}

/*
 * Lets shadow subclasses change the UI mesh before batching.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 修改自shadow组件，以修改生成的mesh数据，该类派生类可以重载
/// 注意！ModifyMesh是在合批前执行修改，与Outline和Shadow不同（这两个是在batch之后执行，因此要指定顶点索引）
/// </summary>
public class ModifiedShadow : Shadow
{
    /// <summary>
    /// 重载ModifyMesh，这里是合批前的数据，非常重要！
    /// </summary>
    /// <param name="vh"></param>
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
            return;

        // GetUIVertexStream gives a flat triangle list, three vertices per triangle, which
        // ModifyVertices may extend; the mesh is then rebuilt from it and the pooled list
        // returned.
        var verts = ListPool<UIVertex>.Get();
        vh.GetUIVertexStream(verts);
        ModifyVertices(verts);
        vh.Clear();
        vh.AddUIVertexTriangleStream(verts);
        ListPool<UIVertex>.Release(verts);
    }

    /// <summary>
    /// 修改顶点数据
    /// </summary>
    public virtual void ModifyVertices( List<UIVertex> verts )
    {
    }
}

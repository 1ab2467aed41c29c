/*
 * Draws a UI outline as rings of offset shadow copies of the graphic's mesh. The count of rings,
 * the samples on the first ring and the added samples per ring are clamped by their setters, and
 * each setter marks the vertices dirty so the mesh is rebuilt.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 圆形描边
/// </summary>
public class CircleOutline : ModifiedShadow
{
    // 圈数
    [SerializeField] int m_circleCount = 2;
    // 第一个圈的点数
    [SerializeField] int m_firstSample = 4;
    // 点数增量
    [SerializeField] int m_sampleIncrement = 2;

    /// <summary>
    /// 圈数
    /// </summary>
    public int circleCount
    {
        set
        { 
            m_circleCount = Mathf.Max( value, 1 );

            if ( graphic != null )
            {
                graphic.SetVerticesDirty();
            }
        }
        get
        {
            return m_circleCount;
        }
    }

    /// <summary>
    /// 第一个圈的采样点数
    /// </summary>
    public int firstSample
    {
        set
        { 
            m_firstSample = Mathf.Max( value, 2 );

            if ( graphic != null )
            {
                graphic.SetVerticesDirty();
            }
        }
        get
        {
			return m_firstSample;
        }
    }

    /// <summary>
    /// 圈采样点数增量
    /// </summary>
    public int sampleIncrement
    {
        set
        { 
            m_sampleIncrement = Mathf.Max( value, 1 );

            if ( graphic != null )
            {
                graphic.SetVerticesDirty();
            }
        }
        get
        {
			return m_sampleIncrement;
        }
    }

    /// <summary>
    /// 覆盖以修改vertex数据
    /// </summary>
    /// <param name="verts"></param>
    public override void ModifyVertices( List<UIVertex> verts )
    {
        if ( !IsActive() )
            return;

        // Counts the copies as an arithmetic series over the rings: with the defaults 2, 4 and 2,
        // (4*2 + 2*1) * 2 / 2 = 10, which is 4 plus 6.
        int sampleCount = ( m_firstSample * 2 + m_sampleIncrement * ( m_circleCount - 1 ) ) * m_circleCount / 2;
        // Reserves room for every copy plus the original mesh, so with 10 copies the list holds 11
        // blocks.
        int capacity = verts.Count * (sampleCount + 1);

        if ( verts.Capacity < capacity )
        {
            verts.Capacity = capacity;
        }

        int oriCount = verts.Count;
        int start = 0;
        int sample = m_firstSample;

        // Ring i sits at i/circleCount of effectDistance, so the outermost ring reaches the full
        // distance, on an ellipse when x and y differ.
        float eDisX = effectDistance.x / circleCount;
        float eDisY = effectDistance.y / circleCount;

        for (int i = 1; i <= m_circleCount; i++)
        {
            float x = eDisX * i;
            float y = eDisY * i;
            float step = 2 * Mathf.PI / sample;
            // Odd rings start half a step round, so their samples fall between those of the
            // neighbouring rings.
            float radian = (i % 2) * step * 0.5f;

            for (int j = 0; j < sample; j++)
            {
                int end = start + oriCount;
                // Each call offsets and tints one block of oriCount vertices and adds another
                // block to the list, so start moves on by oriCount each time.
                ApplyShadow(verts, effectColor, start, end, x * Mathf.Cos(radian), y * Mathf.Sin(radian));
                start = end;
                radian += step;
            }

            sample += m_sampleIncrement;
        }
    }
}

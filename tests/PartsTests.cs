/*
 * Checks single parts built without a scene: the shadow copies CircleOutline lays under a mesh and
 * how its setters clamp, how Choice answers change the common attributes, and how Charactor shows
 * and hides its dead icon.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests : GameTest
{
    [Fact]
    public void CircleOutlinePutsTenRingSampledShadowCopiesUnderTheMesh()
    {
        var go = new GameObject("Outlined");
        go.AddComponent<Image>();
        var outline = go.AddComponent<CircleOutline>();
        // Six white vertices at (i, 2i) make two triangles. ModifyMesh must put ten shadow copies,
        // 60 vertices, ahead of the unchanged six, 66 in all, every copy in the effect colour.
        var mesh = Enumerable.Range(0, 6).Select(i => new UIVertex { position = new Vector3(i, 2 * i, 0), color = Color.white }).ToList();
        var vh = new VertexHelper();
        vh.AddUIVertexTriangleStream(mesh);

        outline.ModifyMesh(vh);
        var verts = new List<UIVertex>();
        vh.GetUIVertexStream(verts);
        Assert.Equal(66, verts.Count);
        Assert.Equal(mesh, verts.Skip(60));
        Assert.All(verts.Take(60), v => Assert.Equal(outline.effectColor, v.color));
        // Indexes follow Shadow.ApplyShadow's slicing, so copy k of vertex j sits at 6k + j. Copy
        // 0 is shifted by (0.354, -0.354), which is 0.5 · cos 45°, and copy 1 by (-0.354, -0.354).
        // Index 24 is copy 4, shifted by (1, 0).
        var ring1 = 0.5f * Mathf.Cos(Mathf.PI / 4);
        AssertShift(mesh[0], verts[0], ring1, -ring1);
        AssertShift(mesh[5], verts[5], ring1, -ring1);
        AssertShift(mesh[0], verts[6], -ring1, -ring1);
        AssertShift(mesh[0], verts[24], 1, 0);
    }

    static void AssertShift(UIVertex original, UIVertex copy, float x, float y)
    {
        Assert.Equal(original.position.x + x, copy.position.x, 4);
        Assert.Equal(original.position.y + y, copy.position.y, 4);
    }

    [Fact]
    public void CircleOutlineSettersClampAndMarkTheGraphicDirty()
    {
        var go = new GameObject("Outlined");
        var dirty = 0;
        go.AddComponent<Image>().RegisterDirtyVerticesCallback(() => dirty++);
        var outline = go.AddComponent<CircleOutline>();
        // Each value below its floor is raised: circleCount 0 becomes 1, firstSample 1 becomes 2,
        // and sampleIncrement -3 becomes 1. Each set marks the Image dirty once, three calls in
        // all.
        outline.circleCount = 0;
        outline.firstSample = 1;
        outline.sampleIncrement = -3;
        Assert.Equal(new[] { 1, 2, 1 }, new[] { outline.circleCount, outline.firstSample, outline.sampleIncrement });
        Assert.Equal(3, dirty);
    }

    [Fact]
    public void ChoiceEffectsChangeTheAttributesAndUnknownKeysOnlyLog()
    {
        var attributes = Host.LoadAsset<CommonAttributesSO>("CommonAttributesSO.json");
        // Before InitDictionary runs, an answer changes nothing and logs its message once.
        new Choice { attributesValue = "操作_1" }.Anwser(attributes);
        Assert.Equal(1, Logged("忘了初始化字典啦"));

        // An effect is key_amount pairs joined by "-". 操作 goes from 12 to 14 and 体能 from 18 to 19
        // in the dictionary, while attributeData[0] stays 12 until ChangeStruct copies the
        // dictionary back. The unknown key 魅力 only logs.
        attributes.InitDictionary();
        new Choice { attributesValue = "操作_2-体能_1" }.Anwser(attributes);
        new Choice { attributesValue = "魅力_3" }.Anwser(attributes);
        Assert.Equal(1, Logged("通用属性里面没有魅力这个属性哦"));
        Assert.Equal(14, attributes.GetCommonDictionary()["操作"]);
        Assert.Equal(19, attributes.GetCommonDictionary()["体能"]);
        Assert.Equal(12, attributes.attributeData[0].value);

        attributes.ChangeStruct();
        Assert.Equal(new[] { 14, 16, 15, 13, 19 }, attributes.attributeData.Select(a => a.value));
    }

    [Fact]
    public void CharactorDieAndReviveShowAndHideTheDeadIcon()
    {
        // A bare Charactor with a hidden icon is enough: Die shows the icon and Revive hides it.
        var charactor = new GameObject("Hero").AddComponent<Charactor>();
        charactor.deadIcon = new GameObject("DeadIcon");
        charactor.deadIcon.SetActive(false);
        charactor.Die();
        Assert.True(charactor.deadIcon.activeSelf);
        charactor.Revive();
        Assert.False(charactor.deadIcon.activeSelf);
    }
}

/*
 * Timeline clip asset that, when a graph is built, creates an AvatarBehaviour playable from
 * template and fills it with this clip's Inspector data. Settings for the "our" and "their" sides
 * go into the behaviour's lists in Up, Middle, Down order, so index 0, 1 and 2 of each list stand
 * for those three roads. Each Center value goes to its own field instead of a list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

[System.Serializable]
public class AvatarAsset : PlayableAsset
{
    /// <summary>
    /// Handed to the behaviour by reference in CreatePlayable, so the asset and the playable share
    /// one list object.
    /// </summary>
    public List<Vector2> goals;
    /// <summary>
    /// Starting values for the behaviour; passed to ScriptPlayable.Create as its template.
    /// </summary>
    public AvatarBehaviour template = new AvatarBehaviour();

    /// <summary>
    /// Header and Space only group and space these fields in the Inspector; they change no data.
    /// </summary>
    [Header("我方")]
    public Vector2[] ourUpGoals;
    public Vector2[] ourMiddleGoals;
    public Vector2[] ourDownGoals;
    public Vector2 ourCenterGoal;
    [Space(50)]
    public ExposedReference<GameObject> ourTowerMaskUp;
    public Vector2 ourTransUp;
    public ExposedReference<GameObject> ourTowerMaskMiddle;
    public Vector2 ourTransMiddle;
    public ExposedReference<GameObject> ourTowerMaskDown;
    public Vector2 ourTransDown;
    
    public ExposedReference<GameObject> ourTowerMaskCenter;
    public Vector2 ourTransCenter;

    [Header("敌方")]
    public Vector2[] theirUpGoals;
    public Vector2[] theirMiddleGoals;
    public Vector2[] theirDownGoals;
    public Vector2 theirCenterGoal;
    [Space(50)]
    public ExposedReference<GameObject> theirTowerMaskUp;
    public Vector2 theirTransUp;
    public ExposedReference<GameObject> theirTowerMaskMiddle;
    public Vector2 theirTransMiddle;
    public ExposedReference<GameObject> theirTowerMaskDown;
    public Vector2 theirTransDown;

    public ExposedReference<GameObject> theirTowerMaskCenter;
    public Vector2 theirTransCenter;

    public override Playable CreatePlayable(PlayableGraph graph, GameObject go)
    {
        var playable = ScriptPlayable<AvatarBehaviour>.Create(graph, template);
        var behaviour = playable.GetBehaviour();
        behaviour.goals = goals;

        // Clearing first leaves each list with exactly three entries after the Adds below; without
        // it, entries already present would sit in front and shift the Up/Middle/Down indices.
        behaviour.ourMasks.Clear();
        behaviour.theirMasks.Clear();
        behaviour.ourTrans.Clear();
        behaviour.theirTrans.Clear();
        behaviour.ourRoadGoals.Clear();
        behaviour.theirRoadGoals.Clear();

        // Each Resolve looks the id up in the graph's resolver, and the result, null when nothing
        // is bound, is stored as is.
        behaviour.ourMasks.Add(ourTowerMaskUp.Resolve(graph.GetResolver()));
        behaviour.ourMasks.Add(ourTowerMaskMiddle.Resolve(graph.GetResolver()));
        behaviour.ourMasks.Add(ourTowerMaskDown.Resolve(graph.GetResolver()));
        behaviour.ourTowerMaskCenter = ourTowerMaskCenter.Resolve(graph.GetResolver());
        behaviour.theirMasks.Add(theirTowerMaskUp.Resolve(graph.GetResolver()));
        behaviour.theirMasks.Add(theirTowerMaskMiddle.Resolve(graph.GetResolver()));
        behaviour.theirMasks.Add(theirTowerMaskDown.Resolve(graph.GetResolver()));
        behaviour.theirTowerMaskCenter = theirTowerMaskCenter.Resolve(graph.GetResolver());

        behaviour.ourTrans.Add(ourTransUp);
        behaviour.ourTrans.Add(ourTransMiddle);
        behaviour.ourTrans.Add(ourTransDown);
        behaviour.ourTransCenter = ourTransCenter;
        behaviour.theirTrans.Add(theirTransUp);
        behaviour.theirTrans.Add(theirTransMiddle);
        behaviour.theirTrans.Add(theirTransDown);
        behaviour.theirTransCenter = theirTransCenter;

        // Arrays are added as references, so each road's goals are the asset's own arrays.
        behaviour.ourRoadGoals.Add(ourUpGoals);
        behaviour.ourRoadGoals.Add(ourMiddleGoals);
        behaviour.ourRoadGoals.Add(ourDownGoals);
        behaviour.ourCenterGoal = ourCenterGoal;
        behaviour.theirRoadGoals.Add(theirUpGoals);
        behaviour.theirRoadGoals.Add(theirMiddleGoals);
        behaviour.theirRoadGoals.Add(theirDownGoals);
        behaviour.theirCenterGoal = theirCenterGoal;
        return playable;
    }
}

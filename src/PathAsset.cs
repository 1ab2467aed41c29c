/*
 * Timeline clip that creates a PathBehaviour from the template, then sets the first target and the
 * parent object on the created copy, resolving the parent through the graph's exposed-reference
 * resolver.
 */
using UnityEngine;
using UnityEngine.Playables;

[System.Serializable]
public class PathAsset : PlayableAsset
{
    public ExposedReference<GameObject> parent;

    public PathBehaviour template = new PathBehaviour();
    public Vector2 firstTarget;

    public override Playable CreatePlayable(PlayableGraph graph, GameObject go)
    {
        var playable = ScriptPlayable<PathBehaviour>.Create(graph, template);
        var clone = playable.GetBehaviour();
        clone.firstTarget = firstTarget;

        clone.parent = parent.Resolve(graph.GetResolver());

        return playable;
    }
}

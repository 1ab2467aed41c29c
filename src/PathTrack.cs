using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

//路径动画轨道容器
[TrackColor(0.78431374f, 0.78431374f, 1f)]
[TrackClipType(typeof(PathAsset))]
[TrackBindingType(typeof(GameObject))]
public class PathTrack : TrackAsset
{

}

/*
 * Timeline track that holds AvatarAsset clips and binds each one to a GameObject.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[TrackColor(1f, 0.78431374f, 1f)]
[TrackClipType(typeof(AvatarAsset))]
[TrackBindingType(typeof(GameObject))]
public class AvatarTrack : TrackAsset
{
    
}

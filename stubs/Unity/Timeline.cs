// Stand-in for Unity's Playables and Timeline (UnityEngine.Playables, UnityEngine.Timeline): a director plays a
// timeline of tracks and clips, giving each clip's behaviour OnGraphStart, OnBehaviourPlay, ProcessFrame each
// frame with the track's bound object, and OnBehaviourPause; Pause stops time, Resume goes on.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Timeline;

namespace UnityEngine.Playables
{
    public struct FrameData
    {
        public float deltaTime { get; internal set; }
    }

    public struct PlayableGraph
    {
        internal PlayableDirector director;

        public IExposedPropertyTable GetResolver()
        {
            return director;
        }
    }

    public class PlayableBehaviour
    {
        public virtual void OnGraphStart(Playable playable)
        {
        }

        public virtual void OnBehaviourPlay(Playable playable, FrameData info)
        {
        }

        public virtual void OnBehaviourPause(Playable playable, FrameData info)
        {
        }

        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
        }

        internal PlayableBehaviour Copy()
        {
            return (PlayableBehaviour)MemberwiseClone();
        }
    }

    public class Playable
    {
        internal PlayableBehaviour behaviour;
        internal double time;
        internal double duration;
        internal bool playing;

        /// <summary> The clip's local time. </summary>
        public double GetTime()
        {
            return time;
        }

        public double GetDuration()
        {
            return duration;
        }
    }

    public class ScriptPlayable<T> : Playable where T : PlayableBehaviour, new()
    {
        /// <summary> Each playable gets its own copy of the template. </summary>
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template)
        {
            return new ScriptPlayable<T> { behaviour = template == null ? new T() : template.Copy() };
        }

        public T GetBehaviour()
        {
            return (T)behaviour;
        }
    }

    public class PlayableAsset : ScriptableObject
    {
        public virtual Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            // Unity declares this method abstract. In this stub, an asset that does not override
            // it gives a playable with no behaviour.
            return new Playable();
        }
    }

    public enum PlayState
    {
        Paused,
        Playing,
    }

    public class PlayableDirector : Behaviour, IExposedPropertyTable
    {
        readonly Dictionary<Object, Object> bindings = new Dictionary<Object, Object>();
        readonly List<(TimelineClip clip, Playable playable, Object binding)> graph = new List<(TimelineClip, Playable, Object)>();

        public PlayableAsset playableAsset { get; set; }
        public bool playOnAwake { get; set; } = true;
        public double time { get; private set; }
        public PlayState state { get; private set; }
        public double duration => ((TimelineAsset)playableAsset).duration;

        public void SetGenericBinding(Object key, Object value)
        {
            bindings[key] = value;
        }

        public void Play()
        {
            graph.Clear();
            time = 0;
            foreach (var track in ((TimelineAsset)playableAsset).GetOutputTracks())
            {
                bindings.TryGetValue(track, out var binding);
                foreach (var clip in track.GetClips())
                {
                    var playable = ((PlayableAsset)clip.asset).CreatePlayable(new PlayableGraph { director = this }, gameObject);
                    playable.duration = clip.duration;
                    graph.Add((clip, playable, binding));
                }
            }
            foreach (var entry in graph)
            {
                entry.playable.behaviour.OnGraphStart(entry.playable);
            }
            state = PlayState.Playing;
        }

        public void Pause()
        {
            state = PlayState.Paused;
            foreach (var entry in graph.Where(e => e.playable.playing))
            {
                entry.playable.playing = false;
                entry.playable.behaviour.OnBehaviourPause(entry.playable, new FrameData());
            }
        }

        /// <summary> Plays a paused timeline on from where it stood. </summary>
        public void Resume()
        {
            if (graph.Count > 0 && time < duration)
            {
                state = PlayState.Playing;
            }
        }

        /// <summary>
        /// This stub starts Play On Awake playback in Start. Unity starts it when the director
        /// awakes.
        /// </summary>
        void Start()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        void Update()
        {
            if (state != PlayState.Playing)
            {
                return;
            }
            time = Math.Min(time + Time.deltaTime, duration);
            var info = new FrameData { deltaTime = Time.deltaTime };
            foreach (var (clip, playable, binding) in graph)
            {
                var local = time - clip.start;
                var active = local >= 0 && local < clip.duration;
                playable.time = Math.Clamp(local, 0, clip.duration);
                if (active && !playable.playing)
                {
                    playable.playing = true;
                    playable.behaviour.OnBehaviourPlay(playable, info);
                }
                if (active)
                {
                    playable.behaviour.ProcessFrame(playable, info, binding);
                }
                else if (playable.playing)
                {
                    playable.playing = false;
                    playable.behaviour.OnBehaviourPause(playable, info);
                }
            }
            if (time >= duration)
            {
                state = PlayState.Paused;
            }
        }
    }
}

namespace UnityEngine.Timeline
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TrackColorAttribute : Attribute
    {
        public TrackColorAttribute(float r, float g, float b)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TrackClipTypeAttribute : Attribute
    {
        public TrackClipTypeAttribute(Type clipClass)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TrackBindingTypeAttribute : Attribute
    {
        public TrackBindingTypeAttribute(Type type)
        {
        }
    }

    public class TimelineClip
    {
        public Object asset { get; internal set; }
        public double start { get; set; }
        public double duration { get; set; }
    }

    public class TrackAsset : Playables.PlayableAsset
    {
        readonly List<TimelineClip> clips = new List<TimelineClip>();

        public TimelineClip CreateClip<T>() where T : Playables.PlayableAsset
        {
            var clip = new TimelineClip { asset = CreateInstance<T>(), duration = 5 };
            clips.Add(clip);
            return clip;
        }

        public IEnumerable<TimelineClip> GetClips()
        {
            return clips;
        }
    }

    public class TimelineAsset : Playables.PlayableAsset
    {
        readonly List<TrackAsset> tracks = new List<TrackAsset>();

        public double duration => tracks.SelectMany(t => t.GetClips()).Select(c => c.start + c.duration).DefaultIfEmpty(0).Max();

        /// <summary>
        /// The parent argument is ignored, so every track sits at the top level. Unity places a
        /// track that is given a parent inside that group.
        /// </summary>
        public T CreateTrack<T>(TrackAsset parent, string name) where T : TrackAsset, new()
        {
            var track = CreateInstance<T>();
            track.name = name;
            tracks.Add(track);
            return track;
        }

        public IEnumerable<TrackAsset> GetOutputTracks()
        {
            return tracks;
        }
    }
}


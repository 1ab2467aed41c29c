// The host: does Unity's part for the game's scripts on the engine stand-in. It makes the persistent SDK object,
// builds each scene's objects with the fields their scripts use when the scene loads, loads the assets from
// their JSON, fires the battle timeline's signals, runs frames and takes clicks by the button's method name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Pathfinding;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// The step for every frame: three run after Start, each click runs two, and "wait" runs in
    /// steps of this size.
    /// </summary>
    public const float Frame = 1f / 30f;
    /// <summary>
    /// Every path and avatar clip lasts this long, and the last signal (ShowOutcome) fires at this
    /// time.
    /// </summary>
    public const float MatchLength = 60f;

    /// <summary>
    /// Cached assets, filled on first read by the properties below.
    /// </summary>
    static EventsSO events;
    static CommonAttributesSO attributes;

    /// <summary>
    /// Loaded once and then shared; Start clears only the attributes cache, so events stay the same
    /// instance across Starts.
    /// </summary>
    public static EventsSO Events => events ?? (events = LoadAsset<EventsSO>("EventsSO.json"));
    public static CommonAttributesSO Attributes => attributes ?? (attributes = LoadAsset<CommonAttributesSO>("CommonAttributesSO.json"));

    /// <summary> Loads an asset as Unity does: a new instance overwritten from its data. </summary>
    public static T LoadAsset<T>(string file) where T : ScriptableObject
    {
        // A ScriptableObject is made by CreateInstance and then filled with FromJsonOverwrite,
        // since JsonUtility.FromJson cannot create one; e.g. "EventsSO.json" is read from
        // BaseDirectory/Assets and the asset is named "EventsSO".
        var asset = ScriptableObject.CreateInstance<T>();
        asset.name = System.IO.Path.GetFileNameWithoutExtension(file);
        JsonUtility.FromJsonOverwrite(File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "Assets", file)), asset);
        return asset;
    }

    /// <summary> Makes the persistent SDK object, then loads scene 0. </summary>
    public static void Start()
    {
        // The next read of Attributes loads them again from their JSON.
        attributes = null;
        // Must be set before LoadScene below, since each scene load builds its objects through
        // BuildScene.
        Engine.SceneBuilder = BuildScene;
        Engine.Build(() =>
        {
            var go = new GameObject("MelravanSdk");
            var sdk = go.AddComponent<MelravanSdkUtils>();
            // Only the Android ids are set; LGBaseAd.Load fails any load whose Android id is
            // empty, so these let the ads load.
            sdk.RewardGroupId_Android = "reward-unit-001";
            sdk.FullScreenGroupId_Android = "fullscreen-unit-001";
            go.AddComponent<MelravanSdkUtilsReporterCommon>().AudioControler = go.AddComponent<AudioSource>();
            go.AddComponent<GameControl>();
        });
        // Three frames let scene 0's objects start and run their first updates before the first
        // screen is printed.
        SceneManager.LoadScene(0);
        Engine.Run(Frame * 3);
    }

    /// <summary> A button's method with its argument, as the button calls it, or "wait SECONDS". </summary>
    public static void Command(string line)
    {
        // At most two parts: "ChangeAttribute KEY" gives the method and "KEY", and the argument
        // keeps any spaces after the first.
        var parts = line.Trim().Split(' ', 2);
        if (parts[0] == "wait")
        {
            // Invariant culture, so "wait 2.5" runs 2.5 seconds in 1/30-second steps whatever the
            // machine's locale.
            Engine.Run(float.Parse(parts[1], CultureInfo.InvariantCulture), Frame);
            return;
        }
        // The first behaviour whose own type declares a public instance method with that name
        // wins; methods inherited from a base class are not matched.
        foreach (var behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            var method = behaviour.GetType().GetMethod(parts[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (method == null)
            {
                continue;
            }
            // Only the first parameter's type is used; a method with no parameters gets null.
            var type = method.GetParameters().Select(p => p.ParameterType).FirstOrDefault();
            // A GameObject parameter is found by the object's name; any other type is converted
            // from the text, e.g. "Choice 1" gives 1 for an int parameter.
            object arg = type == null ? null
                : type == typeof(GameObject) ? GameObject.Find(parts[1])
                : Convert.ChangeType(parts[1], type, CultureInfo.InvariantCulture);
            // SendMessage calls the method on every component of that GameObject that has it, not
            // only on the behaviour found.
            behaviour.gameObject.SendMessage(parts[0], arg);
            // The click's frame, then the next one, where a newly loaded scene starts.
            Engine.Step(Frame);
            Engine.Step(Frame);
            return;
        }
        // When no behaviour matches, no frame runs.
        Console.WriteLine("no button calls " + parts[0]);
    }

    /// <summary> Prints each active object that shows something: its text, sprite, material, alpha and position. </summary>
    public static void PrintScreen()
    {
        // E.g. "-- scene 2, time 15.0".
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "-- scene {0}, time {1:F1}", Engine.ActiveScene, Time.time));
        // Text and Image are Graphics, so a plain container such as a window or the Canvas is
        // skipped and only objects that draw something are printed.
        foreach (var transform in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            var text = transform.GetComponent<Text>();
            var graphic = transform.GetComponent<Graphic>();
            var image = transform.GetComponent<Image>();
            var renderer = transform.GetComponent<SpriteRenderer>();
            if (graphic == null && renderer == null)
            {
                continue;
            }
            var shown = "  " + transform.gameObject.name;
            shown += text != null ? " \"" + text.text + "\"" : "";
            shown += image != null && image.sprite != null ? " [" + image.sprite.name + "]" : "";
            shown += renderer != null && renderer.sprite != null ? " [" + renderer.sprite.name + "]" : "";
            shown += graphic != null && graphic.material != null ? " <" + graphic.material.name + ">" : "";
            // Alpha is printed only below 1, so a fading sprite shows its value and an opaque one
            // prints nothing.
            shown += renderer != null && renderer.color.a < 1 ? string.Format(CultureInfo.InvariantCulture, " alpha {0:F2}", renderer.color.a) : "";
            // The local position with z dropped, so it is relative to the parent.
            Console.WriteLine(shown + " " + (Vector2)transform.localPosition);
        }
    }

    /// <summary>
    /// The engine calls this on each scene load; any number other than 0, 1 or 2 builds nothing but
    /// still prints the header.
    /// </summary>
    static void BuildScene(int scene)
    {
        Console.WriteLine("== scene " + scene);
        switch (scene)
        {
            case 0:
                BuildMain();
                break;
            case 1:
                BuildSettlement();
                break;
            case 2:
                BuildBattle();
                break;
        }
    }

    /// <summary>
    /// A null parent makes a root object; the position is set after parenting, so x and y are
    /// relative to the parent.
    /// </summary>
    static GameObject Make(string name, GameObject parent, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        go.transform.parent = parent == null ? null : parent.transform;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static T Make<T>(string name, GameObject parent, float x = 0, float y = 0) where T : Component
    {
        return Make(name, parent, x, y).AddComponent<T>();
    }

    /// <summary>
    /// A sprite with only a name, which PrintScreen shows in brackets to tell which sprite a script
    /// set.
    /// </summary>
    static Sprite Blank(string name)
    {
        return new Sprite { name = name };
    }

    static Image Picture(string name, GameObject parent, string sprite, float x = 0, float y = 0)
    {
        var image = Make<Image>(name, parent, x, y);
        image.sprite = Blank(sprite);
        return image;
    }

    /// <summary> Choice buttons, each with its text under it. </summary>
    static List<Text> Choices(GameObject window)
    {
        // Button i sits 100 units lower each time (Choice0 at y 0, Choice2 at y -200) and its Text
        // is a child at its origin; list index i is the text of button "Choice" + i.
        return Enumerable.Range(0, 3).Select(i => Make<Text>("ChoiceText", Picture("Choice" + i, window, "button", 0, -100 * i).gameObject)).ToList();
    }

    public static MainGameControl BuildMain()
    {
        var canvas = Make("Canvas", null);
        var control = Make<MainGameControl>("MainGameControl", null);
        Picture("StartButton", canvas, "start", 0, -600);
        control.outcomeWindow = Make("OutcomeWindow", canvas);
        control.outcomeWrap = Make<Image>("Outcome", control.outcomeWindow);
        control.winIcon = Blank("win");
        control.failIcon = Blank("fail");
        control.eventsSO = Events;
        // The event and tip windows are children of the mask, so the mask's active state holds for
        // both.
        control.maskUI = Picture("Mask", canvas, "mask").gameObject;
        control.eventWindow = Make("EventWindow", control.maskUI);
        control.eventDescription = Make<Text>("Description", control.eventWindow, 0, 200);
        control.choicesText = Choices(control.eventWindow);
        control.tipWindow = Make("TipWindow", control.maskUI);
        control.tipText = Make<Text>("Tip", control.tipWindow);
        control.arrow = Make<Image>("Arrow", control.tipWindow, 100).gameObject;
        control.upArrow = Blank("up arrow");
        control.downArrow = Blank("down arrow");
        return control;
    }

    public static SettlementGameControl BuildSettlement()
    {
        var canvas = Make("Canvas", null);
        var control = Make<SettlementGameControl>("SettlementGameControl", null);
        control.attributeWindow = Make("AttributeWindow", canvas);
        // Four points in a row at x 0, 100, 200 and 300, all at y 400.
        control.points = Enumerable.Range(0, 4).Select(i => Picture("Point" + i, control.attributeWindow, "point", 100 * i, 400).gameObject).ToList();
        // After Start cleared the cache, this read loads the attributes from JSON; the lines below
        // read the same instance.
        control.commonAttributes = Attributes;
        control.redLine = Blank("red line");
        control.blueLine = Blank("blue line");
        // One line per attribute entry, named by its key and starting blue; entry i is placed at y
        // 200 - 100 * i on a RectTransform added afterwards, e.g. the third entry gets y 0.
        control.lines = Attributes.attributeData.Select((a, i) =>
        {
            var line = Picture(a.key, control.attributeWindow, "blue line").gameObject;
            line.AddComponent<RectTransform>().localPosition = new Vector3(0, 200 - 100 * i, 0);
            return line;
        }).ToList();
        control.outcome = Make<Image>("Outcome", canvas, 0, 600).gameObject;
        control.winIcon = Blank("win");
        control.failIcon = Blank("fail");
        return control;
    }

    /// <summary>
    /// Each hero's first target is lanes[i % 3]: hero 0 gets (-3.5, 3.5), hero 4 (0, 0) and hero 5
    /// (3.5, -3.5), so both sides spread over all three lanes.
    /// </summary>
    static readonly Vector2[] lanes = { new Vector2(-3.5f, 3.5f), new Vector2(0, 0), new Vector2(3.5f, -3.5f) };

    /// <summary> Scene 2: the map, ten heroes, the towers, the map and event controls, and the timeline that plays the match. </summary>
    public static EventsControl BuildBattle()
    {
        var canvas = Make("Canvas", null);
        var map = Make("Map", null);
        // The timeline is built here in code and played by the director; every track below is
        // bound to an object through it.
        var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
        var director = Make<PlayableDirector>("Director", null);
        director.playableAsset = timeline;

        var mapControl = Make<MapGameControl>("MapGameControl", null);
        mapControl.ourScoreT = Make<Text>("OurScore", canvas, -300, 900);
        mapControl.theirScoreT = Make<Text>("TheirScore", canvas, 300, 900);
        mapControl.broadCast = Make("BroadCast", map, 0, 2);
        mapControl.broadCast.AddComponent<SpriteRenderer>();
        // In the order double, triple, quadra, penta.
        mapControl.bcSprites = new[] { "double kill", "triple kill", "quadra kill", "penta kill" }.Select(Blank).ToList();

        // This local hides the static events field within this method; the Events property below
        // still reads the static cache.
        var events = Make<EventsControl>("EventsControl", null);
        events.maskUI = Picture("Mask", canvas, "mask").gameObject;
        events.eventWindow = Make("EventWindow", events.maskUI);
        events.eventsSO = Events;
        events.eventDescription = Make<Text>("Description", events.eventWindow, 0, 200);
        events.choicesText = Choices(events.eventWindow);
        events.tipWindow = Make("TipWindow", events.maskUI);
        // Unlike scene 0, the tip window starts hidden here.
        events.tipWindow.SetActive(false);
        events.tipText = Make<Text>("Tip", events.tipWindow);
        events.arrow = Make<Image>("Arrow", events.tipWindow, 100).gameObject;
        events.upArrow = Blank("up arrow");
        events.downArrow = Blank("down arrow");
        events.outCome = Make<Image>("Outcome", events.maskUI, 0, 300).gameObject;
        events.winIcon = Blank("win");
        events.failIcon = Blank("fail");
        events.director = director;

        var scale = Make<MapScale>("MapScale", null);
        scale.camera = Make<Camera>("Main Camera", null);
        scale.mapCamera = Make("MapCamera", null);
        scale.mapCamera.transform.localPosition = new Vector3(0, 0, -10);
        scale.Uis = new List<GameObject> { Make<RectTransform>("TopPanel", canvas).gameObject, Make<RectTransform>("BottomPanel", canvas).gameObject };

        // One avatar track for the whole map, bound to the map object, with a clip that spans the
        // match.
        var avatarTrack = timeline.CreateTrack<AvatarTrack>(null, "Avatar");
        var avatarClip = avatarTrack.CreateClip<AvatarAsset>();
        avatarClip.duration = MatchLength;
        director.SetGenericBinding(avatarTrack, map);
        var avatar = (AvatarAsset)avatarClip.asset;
        avatar.goals = new List<Vector2> { new Vector2(-3.2f, -3.2f), new Vector2(3.2f, 3.2f) };
        // Sign -1 fills the "our" tower fields and +1 the "their" ones.
        Towers(map, "Our", -1, avatar);
        Towers(map, "Their", 1, avatar);

        // Heroes 0-4 are teammates and 5-9 enemies, mirrored through the origin; e.g. i = 2 gives
        // Teammate2 at (-3.0, -3.3) and i = 7 gives Enemy2 at (3.0, 3.3).
        for (int i = 0; i < 10; i++)
        {
            var side = i < 5 ? "Teammate" : "Enemy";
            var sign = i < 5 ? -1 : 1;
            var hero = Make(side + i % 5, map, sign * (3.6f - 0.3f * (i % 5)), sign * (3.0f + 0.15f * (i % 5)));
            // The tag is the side's name, Teammate or Enemy.
            hero.tag = side;
            hero.AddComponent<SpriteRenderer>().sprite = Blank(side.ToLowerInvariant());
            hero.AddComponent<Rigidbody2D>();
            hero.AddComponent<CircleCollider2D>().radius = 0.25f;
            hero.AddComponent<Seeker>();
            var status = hero.AddComponent<AvatarStatus>();
            // Teammate frames go at x -400 and enemy frames at x 400, each side's five stacked 80
            // units apart from y 700.
            var frame = Picture(side + "Frame" + i % 5, canvas, "frame", sign * 400, 700 - 80 * (i % 5));
            status.frame = frame.gameObject;
            status.LineUI = Picture("HpBar", frame.gameObject, "hp bar", 0, -30).gameObject;
            status.deadIcon = Picture("DeadIcon", frame.gameObject, "dead").gameObject;
            status.deadIcon.SetActive(false);
            status.grey = new Material { name = "grey" };
            status.mapGameControl = mapControl;

            // Each hero gets its own path track, named after the hero and bound to it, with a clip
            // over the whole match and the map as its parent.
            var pathTrack = timeline.CreateTrack<PathTrack>(null, hero.name);
            var pathClip = pathTrack.CreateClip<PathAsset>();
            pathClip.duration = MatchLength;
            director.SetGenericBinding(pathTrack, hero);
            var path = (PathAsset)pathClip.asset;
            path.parent.defaultValue = map;
            path.firstTarget = lanes[i % 3];
        }

        // Events come at 15 and 30 seconds, the last event at 45 and the outcome at 60, by the
        // director's time.
        var signals = Make<TimelineSignals>("Signals", null);
        signals.director = director;
        signals.Add(15, () => events.CommonEvent(0.6f));
        signals.Add(30, () => events.CommonEvent(0.6f));
        signals.Add(45, () => events.LastEvent(0.6f));
        signals.Add(MatchLength, events.ShowOutcome);
        return events;
    }

    /// <summary> One side's tower masks (up, middle, down, centre), their slide offsets and the lane waypoints they free. </summary>
    static void Towers(GameObject map, string side, int sign, AvatarAsset avatar)
    {
        GameObject Mask(string lane, Vector2 at)
        {
            return Picture(side + "TowerMask" + lane, map, "tower mask", at.x, at.y).gameObject;
        }
        // Mirrors a point by the side's sign: V(1.5, 1.5) is (-1.5, -1.5) for our side and (1.5,
        // 1.5) for theirs.
        Vector2 V(float x, float y)
        {
            return new Vector2(sign * x, sign * y);
        }
        // The up and down masks are not mirrored by V; each side gives its own point, e.g. our up
        // mask at (-3.5, 0) and theirs at (0, 3.5).
        var up = Mask("Up", sign < 0 ? new Vector2(-3.5f, 0) : new Vector2(0, 3.5f));
        var middle = Mask("Middle", V(1.5f, 1.5f));
        var down = Mask("Down", sign < 0 ? new Vector2(0, -3.5f) : new Vector2(3.5f, 0));
        var center = Mask("Center", V(2.8f, 2.8f));
        // Only a negative sign fills the "our" fields; zero or any positive sign fills the "their"
        // ones.
        if (sign < 0)
        {
            avatar.ourTowerMaskUp.defaultValue = up;
            avatar.ourTowerMaskMiddle.defaultValue = middle;
            avatar.ourTowerMaskDown.defaultValue = down;
            avatar.ourTowerMaskCenter.defaultValue = center;
            avatar.ourTransUp = new Vector2(0, 1.5f);
            avatar.ourTransMiddle = new Vector2(-3, 0);
            avatar.ourTransDown = new Vector2(1.5f, 0);
            // V(4, 4) gives (-4, -4) here; the middle offsets are written out instead, -3 for ours
            // and +3 for theirs.
            avatar.ourTransCenter = V(4, 4);
            avatar.ourUpGoals = new[] { new Vector2(-3.5f, 1), new Vector2(-3.5f, 2) };
            avatar.ourMiddleGoals = new[] { V(1, 1), V(0.5f, 0.5f) };
            avatar.ourDownGoals = new[] { new Vector2(1, -3.5f), new Vector2(2, -3.5f) };
            avatar.ourCenterGoal = V(3, 3);
        }
        else
        {
            avatar.theirTowerMaskUp.defaultValue = up;
            avatar.theirTowerMaskMiddle.defaultValue = middle;
            avatar.theirTowerMaskDown.defaultValue = down;
            avatar.theirTowerMaskCenter.defaultValue = center;
            avatar.theirTransUp = new Vector2(-1.5f, 0);
            avatar.theirTransMiddle = new Vector2(3, 0);
            avatar.theirTransDown = new Vector2(0, -1.5f);
            avatar.theirTransCenter = V(4, 4);
            avatar.theirUpGoals = new[] { new Vector2(-1, 3.5f), new Vector2(-2, 3.5f) };
            avatar.theirMiddleGoals = new[] { V(1, 1), V(0.5f, 0.5f) };
            avatar.theirDownGoals = new[] { new Vector2(3.5f, -1), new Vector2(3.5f, -2) };
            avatar.theirCenterGoal = V(3, 3);
        }
    }
}

/// <summary> The timeline's signal track: fires each signal when the director's time reaches it. </summary>
public class TimelineSignals : MonoBehaviour
{
    public PlayableDirector director;
    /// <summary>
    /// Pending signals in the order they were added; each fires once and is then dropped.
    /// </summary>
    readonly List<(double time, Action signal)> signals = new List<(double, Action)>();

    public void Add(double time, Action signal)
    {
        signals.Add((time, signal));
    }

    void Update()
    {
        // The copy lets the loop remove entries; every signal whose time has been reached fires in
        // the same frame in the order added, e.g. at director time 45.02 the 45-second signal
        // fires and the 60-second one waits.
        foreach (var entry in signals.Where(s => s.time <= director.time).ToList())
        {
            // Removed before it runs, so a signal that throws is not fired again on the next
            // frame.
            signals.Remove(entry);
            entry.signal();
        }
    }
}

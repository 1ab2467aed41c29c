/*
 * Loads the battle scene and checks the match its timeline drives: towers fall one at a time,
 * heroes walk toward targets, heroes of opposite sides that touch die and revive, kill streaks
 * show broadcasts, events pause and resume the director, and a taller screen rescales the map.
 * Each test gets a fresh battle from LoadBattle. Play advances the match frame by frame, answering
 * every event and tip window. Touch stacks two heroes for one frame and then parts them for
 * another, so each call makes one new contact.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;
using Xunit;

public class BattleTests : GameTest
{
    /// <summary>
    /// Scene 2 is the battle. Find fails unless exactly one EventsControl exists, and that one owns
    /// the director and the event, tip and outcome windows the tests read.
    /// </summary>
    static EventsControl LoadBattle()
    {
        Load(2);
        return Find<EventsControl>();
    }

    /// <summary> Runs the match, answering each event with its first choice, until the given time or the outcome (or a stall). </summary>
    static void Play(EventsControl events, float until)
    {
        // The 4000-frame cap ends the loop even if the director stops short of until and no
        // outcome shows, for example while it stays paused. The event window is answered before
        // the tip window is checked, and each pass advances one Host.Frame.
        for (int frames = 0; frames < 4000 && events.director.time < until && !events.outCome.activeSelf; frames++)
        {
            if (events.eventWindow.activeInHierarchy)
            {
                Host.Command("Choice 0");
            }
            else if (events.tipWindow.activeInHierarchy)
            {
                Host.Command("ClickTip");
            }
            Engine.Step(Host.Frame);
        }
    }

    static float Near(Vector2 a, Vector2 b)
    {
        return Vector2.Distance(a, b);
    }

    [Fact]
    public void TheTimelineTakesTowersOneAtATimeAndTheFinalBringsDownTheLosingSide()
    {
        var events = LoadBattle();
        // The first clip of the first output track is the AvatarAsset. Its exposed references
        // resolve to the six tower masks, and each mask is paired with the goal list its fall
        // adds.
        var avatar = (AvatarAsset)((TimelineAsset)events.director.playableAsset).GetOutputTracks().First().GetClips().First().asset;
        var towers = new Dictionary<GameObject, Vector2[]>
        {
            { (GameObject)avatar.ourTowerMaskUp.defaultValue, avatar.ourUpGoals },
            { (GameObject)avatar.ourTowerMaskMiddle.defaultValue, avatar.ourMiddleGoals },
            { (GameObject)avatar.ourTowerMaskDown.defaultValue, avatar.ourDownGoals },
            { (GameObject)avatar.theirTowerMaskUp.defaultValue, avatar.theirUpGoals },
            { (GameObject)avatar.theirTowerMaskMiddle.defaultValue, avatar.theirMiddleGoals },
            { (GameObject)avatar.theirTowerMaskDown.defaultValue, avatar.theirDownGoals },
        };
        // Positions taken before any frame runs let the test find the one tower that has moved
        // after a second. Single fails if none or more than one has moved.
        var starts = towers.Keys.ToDictionary(t => t, t => t.transform.localPosition);
        Engine.Run(1);
        var first = towers.Keys.Single(t => !t.transform.localPosition.Equals(starts[t]));

        // Half a second past towerPhase1, the moving tower must be hidden, and its two goals must
        // be the first two entries of addedGoals, in order.
        Play(events, EventsControl.towerPhase1 + 0.5f);
        Assert.False(first.activeSelf);
        Assert.Equal(towers[first], GameStatus.addedGoals.Take(2));

        // Playing to MatchLength must end with the outcome window shown. By then winPro, which
        // GameTest resets to 0.6, must read 0.75 after this run's events, each answered with
        // choice 0.
        Play(events, Host.MatchLength);
        Assert.True(events.outCome.activeSelf);
        Assert.Equal(0.75f, EventsControl.winPro, 3);
        // Tower names start with Our or Their, so losing names the beaten side. That side's center
        // mask must stand on its center spot, its center goal must be the last goal added, and all
        // its towers must be hidden.
        var losing = GameStatus.isWin ? "Their" : "Our";
        var center = (GameObject)(GameStatus.isWin ? avatar.theirTowerMaskCenter : avatar.ourTowerMaskCenter).defaultValue;
        Assert.True(Near(center.transform.localPosition, GameStatus.isWin ? avatar.theirTransCenter : avatar.ourTransCenter) < 0.01f);
        Assert.Equal(GameStatus.isWin ? avatar.theirCenterGoal : avatar.ourCenterGoal, GameStatus.addedGoals.Last());
        Assert.All(towers.Keys.Where(t => t.name.StartsWith(losing)), t => Assert.False(t.activeSelf));
        // No goal may be added twice. For every fallen tower, its second goal must be present and
        // come after its first.
        Assert.Equal(GameStatus.addedGoals.Count, GameStatus.addedGoals.Distinct().Count());
        foreach (var goals in towers.Where(t => !t.Key.activeSelf).Select(t => t.Value))
        {
            var second = GameStatus.addedGoals.IndexOf(goals[1]);
            Assert.True(second >= 0 && GameStatus.addedGoals.IndexOf(goals[0]) < second);
        }
    }

    [Fact]
    public void HeroesPathToTheirFirstTargetThenOnToAGoal()
    {
        var events = LoadBattle();
        // The expected spot uses the director time that passed as the distance, so the hero must
        // move one unit per second of timeline toward the origin. After 2 s that is 2 units from
        // where it started.
        var hero = GameObject.Find("Teammate1");
        Vector2 start = hero.transform.localPosition;
        var startTime = events.director.time;
        Engine.Run(2);
        var moved = (float)(events.director.time - startTime);
        Assert.True(Near(hero.transform.localPosition, Vector2.MoveTowards(start, new Vector2(0, 0), moved)) < 0.1f);

        // This runs on until the director reads 6.5 s. The hero must then be 1 to 1.6 units from
        // the origin, on the line from the origin toward one of the known or added goals.
        Engine.Run(6.5f - (float)events.director.time);
        Vector2 away = hero.transform.localPosition;
        Assert.InRange(away.magnitude, 1f, 1.6f);
        var goals = GameStatus.goals.Concat(GameStatus.addedGoals);
        Assert.Contains(goals, g => Near(Vector2.MoveTowards(new Vector2(0, 0), g, away.magnitude), away) < 0.1f);
    }

    /// <summary> Puts b on a, then away, on a spot where no other hero stands. </summary>
    static void Touch(GameObject a, GameObject b)
    {
        a.transform.localPosition = new Vector3(1, -2, 0);
        b.transform.localPosition = a.transform.localPosition;
        Engine.Step(Host.Frame);
        b.transform.localPosition = new Vector3(-2, 2, 0);
        Engine.Step(Host.Frame);
    }

    [Fact]
    public void HeroesOfOppositeSidesThatTouchDieAndReviveInTheirCorner()
    {
        var events = LoadBattle();
        // Pausing keeps the director's clips from processing frames while the test places heroes
        // by hand.
        events.director.Pause();
        var mate = GameObject.Find("Teammate0");
        var ally = GameObject.Find("Teammate1");
        var enemy = GameObject.Find("Enemy0").GetComponent<AvatarStatus>();
        // Three touches between teammates must not kill. Teammate1 is then parked at (0, 3), clear
        // of the spot Touch uses.
        Touch(mate, ally.gameObject);
        Touch(mate, ally.gameObject);
        Touch(mate, ally.gameObject);
        Assert.False(mate.GetComponent<AvatarStatus>().deadIcon.activeSelf);
        ally.transform.localPosition = new Vector3(0, 3, 0);

        // An enemy must fall after two or three contacts. Its line and frame then take the grey
        // material and our score reads 1. Touching the dead enemy again must leave the score at 1.
        int contacts = 0;
        while (!enemy.deadIcon.activeSelf)
        {
            Touch(mate, enemy.gameObject);
            contacts++;
        }
        Assert.InRange(contacts, 2, 3);
        Assert.Equal("grey", enemy.LineUI.GetComponent<Image>().material.name);
        Assert.Equal("grey", enemy.frame.GetComponent<Image>().material.name);
        Assert.Equal("1", Find<MapGameControl>().ourScoreT.text);
        Touch(mate, enemy.gameObject);
        Assert.Equal("1", Find<MapGameControl>().ourScoreT.text);

        // After 1.1 s the enemy is back: its icon is hidden, its line material is cleared and it
        // stands at (3.6, 3.6).
        Engine.Run(1.1f);
        Assert.False(enemy.deadIcon.activeSelf);
        Assert.Null(enemy.LineUI.GetComponent<Image>().material);
        Assert.Equal(new Vector3(3.6f, 3.6f, 0), enemy.transform.localPosition);
    }

    [Fact]
    public void EnemyDeathsTwoToFiveWithinFiveSecondsShowBroadcasts()
    {
        var events = LoadBattle();
        events.director.Pause();
        var map = Find<MapGameControl>();
        var broadcast = map.broadCast.GetComponent<SpriteRenderer>();
        var mate = GameObject.Find("Teammate0");
        // With the director paused, enemies 0 to 4 fall one after another within five seconds. The
        // broadcast sprite is recorded after each kill, and the first kill shows none.
        var shown = new List<string>();
        for (int i = 0; i < 5; i++)
        {
            var enemy = GameObject.Find("Enemy" + i).GetComponent<AvatarStatus>();
            while (!enemy.deadIcon.activeSelf)
            {
                Touch(mate, enemy.gameObject);
            }
            shown.Add(broadcast.sprite == null ? null : broadcast.sprite.name);
        }
        Assert.Equal(new[] { null, "double kill", "triple kill", "quadra kill", "penta kill" }, shown);
        Assert.Equal("5", map.ourScoreT.text);
        // Five seconds later, deadCount must be back to 0.
        Engine.Run(5);
        Assert.Equal(0, GameStatus.deadCount);
    }

    [Fact]
    public void MapShowsScoresFadesBroadcastsAndQuickPlaysFiveTimesFaster()
    {
        LoadBattle();
        var map = Find<MapGameControl>();
        var broadcast = map.broadCast.GetComponent<SpriteRenderer>();
        // Scores start at "0", and after 1.1 s the broadcast is fully opaque.
        Assert.Equal("0", map.ourScoreT.text);
        Engine.Run(1.1f);
        Assert.Equal(1, broadcast.color.a);

        map.ChangeScore(2, map.ChangeOurS);
        map.ChangeScore(1, map.ChangeTheirS);
        Assert.Equal("2", map.ourScoreT.text);
        Assert.Equal("1", map.theirScoreT.text);

        // Index 1 shows the triple kill sprite and index 0 the double kill. At normal speed the
        // sprite is partly faded at 2.5 s and clear by 3.1 s.
        map.ChangeBroadCasts(1);
        Assert.Equal("triple kill", broadcast.sprite.name);
        Engine.Run(2.5f);
        Assert.InRange(broadcast.color.a, 0.1f, 0.9f);
        Engine.Run(0.6f);
        Assert.Equal(0, broadcast.color.a);

        // After the Quick command, the same show must be opaque at 0.2 s and clear by 0.7 s. A
        // fifth of the 3.1 s is 0.62 s.
        Host.Command("Quick");
        map.ChangeBroadCasts(0);
        Assert.Equal("double kill", broadcast.sprite.name);
        Engine.Run(0.2f);
        Assert.Equal(1, broadcast.color.a);
        Engine.Run(0.5f);
        Assert.Equal(0, broadcast.color.a);
    }

    [Fact]
    public void AnEventPausesTheMatchItsTipResumesItAndTheOutcomeClickStartsAnother()
    {
        var events = LoadBattle();
        // CommonEvent(1) must raise winPro from 0.6 to 0.65, fill the window from one of the
        // host's in-game events and pause the director.
        events.CommonEvent(1);
        Assert.Equal(0.65f, EventsControl.winPro, 3);
        Assert.True(events.eventWindow.activeInHierarchy);
        Assert.Equal(PlayState.Paused, events.director.state);
        Assert.Contains(Host.Events.inGameEvent, e => e.description == events.eventDescription.text);

        // Choice 0 swaps the event window for the tip. A tip ending in + shows the up arrow, and
        // any other tip the down arrow. ClickTip must hide the mask and set the director playing
        // again, with time moving on.
        Host.Command("Choice 0");
        Assert.True(events.tipWindow.activeInHierarchy);
        var tip = events.tipText.text;
        Assert.Equal(tip.EndsWith("+") ? "up arrow" : "down arrow", events.arrow.GetComponent<Image>().sprite.name);
        var time = events.director.time;
        Host.Command("ClickTip");
        Assert.False(events.maskUI.activeSelf);
        Assert.Equal(PlayState.Playing, events.director.state);
        Assert.True(events.director.time > time);

        // One event has been shown, so LastEvent(0) here opens no window and raises winPro from
        // 0.65 to 0.7.
        events.LastEvent(0);
        Assert.False(events.maskUI.activeSelf);
        Assert.Equal(0.7f, EventsControl.winPro, 3);

        // With isWin forced, the outcome shows the win sprite. ClickTip on it must reload scene 2
        // with a new EventsControl.
        GameStatus.isWin = true;
        events.ShowOutcome();
        Assert.Equal("win", events.outCome.GetComponent<Image>().sprite.name);
        Host.Command("ClickTip");
        Assert.Equal(2, Engine.ActiveScene);
        Assert.NotSame(events, Find<EventsControl>());
    }

    [Fact]
    public void AnEventShowsEachOfItsChoicesAfterOneWithFewer()
    {
        var events = LoadBattle();
        // A freshly loaded list is used so the test can swap inGameEvent. The event with the
        // fewest choices is shown first, then the one with the most. Every choice of the second
        // must be visible, with none left hidden by the first.
        events.eventsSO = Host.LoadAsset<EventsSO>("EventsSO.json");
        var byChoices = events.eventsSO.inGameEvent.OrderBy(e => e.choices.Length).ToList();
        events.eventsSO.inGameEvent = new List<Event> { byChoices.First() };
        events.CommonEvent(1);
        Host.Command("Choice 0");
        Host.Command("ClickTip");
        events.eventsSO.inGameEvent = new List<Event> { byChoices.Last() };
        events.CommonEvent(1);
        Assert.Equal(byChoices.Last().choices.Length, events.choicesText.Count(t => t.gameObject.activeInHierarchy));
    }

    [Fact]
    public void TheLastEventIsForcedWhenTooFewEventsWereShown()
    {
        var events = LoadBattle();
        // With no event shown yet, LastEvent(0) must open the event window and pause the director.
        events.LastEvent(0);
        Assert.True(events.eventWindow.activeInHierarchy);
        Assert.Equal(PlayState.Paused, events.director.state);
    }

    [Fact]
    public void ATallerScreenShrinksTheListedUisAndMovesTheMapCamera()
    {
        // A 1080 by 2340 screen is 2340 / 1920 = 1.21875 times the height of the 1920 GameTest
        // sets. Each listed UI must scale to 1 / 1.21875, and the map camera's z must move from
        // -10 to -12.1875.
        Screen.SetResolution(1080, 2340, true);
        LoadBattle();
        var scale = Find<MapScale>();
        Assert.All(scale.Uis, ui => Assert.Equal(1 / 1.21875f, ui.GetComponent<RectTransform>().localScale.x, 4));
        Assert.Equal(-10 * 1.21875f, scale.mapCamera.transform.position.z, 4);
    }
}

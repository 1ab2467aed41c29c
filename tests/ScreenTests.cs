/*
 * Drives the main screen, its out-of-game event and the settlement scene through host commands.
 * The tests check each round's outcome, which scene each step leaves active, attribute bars placed
 * from the saved file, and the file written back after points are spent.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : GameTest
{
    [Fact]
    public void ThreeRoundsShowTheirOutcomeAndTheFourthLoadsTheSettlement()
    {
        Host.Start();
        var main = Find<MainGameControl>();
        Assert.False(main.outcomeWindow.activeSelf);
        Assert.False(main.maskUI.activeSelf);

        // winPro 1 forces a win and 0 a loss. The first three StartGame calls keep scene 0 active
        // and show an outcome. The fourth must load scene 1, the settlement, with gameLoop back to
        // 0.
        EventsControl.winPro = 1;
        Host.Command("StartGame");
        Assert.True(main.outcomeWindow.activeSelf);
        Assert.Equal("win", main.outcomeWrap.sprite.name);
        Assert.True(GameStatus.isWin);
        EventsControl.winPro = 0;
        Host.Command("StartGame");
        Assert.Equal("fail", main.outcomeWrap.sprite.name);
        Assert.False(GameStatus.isWin);
        Host.Command("StartGame");
        Assert.Equal(0, Engine.ActiveScene);

        Host.Command("StartGame");
        Assert.Equal(1, Engine.ActiveScene);
        Assert.Equal(0, GameStatus.gameLoop);
        Assert.NotNull(Find<SettlementGameControl>());
    }

    [Fact]
    public void OutOfGameEventShowsChoicesAndEachEffectThenTheMaskLoadsTheMatch()
    {
        GameStatus.isOutEvent = true;
        Host.Start();
        var main = Find<MainGameControl>();
        // With isOutEvent set, the main screen opens the 加练 event with two choices, and the third
        // choice's button stays hidden.
        Assert.Equal("加练", main.outEvent.name);
        Assert.Equal("教练安排了额外的训练赛。", main.eventDescription.text);
        Assert.Equal(new[] { "参加", "休息" }, main.choicesText.Take(2).Select(t => t.text));
        Assert.False(main.choicesText[2].transform.parent.gameObject.activeSelf);

        // Choice 0 closes the window and shows its effects one tip at a time: 操作+ with the up
        // arrow, then 体能- with the down arrow while the mask shows. The next ClickTip hides the
        // mask, and ClickMask loads scene 2.
        Host.Command("Choice 0");
        Assert.False(main.eventWindow.activeSelf);
        Assert.Equal("操作+", main.tipText.text);
        Assert.Equal("up arrow", main.arrow.GetComponent<Image>().sprite.name);
        Host.Command("ClickTip");
        Assert.Equal("体能-", main.tipText.text);
        Assert.Equal("down arrow", main.arrow.GetComponent<Image>().sprite.name);
        Assert.True(main.maskUI.activeSelf);
        Host.Command("ClickTip");
        Assert.False(main.maskUI.activeSelf);

        Host.Command("ClickMask");
        Assert.Equal(2, Engine.ActiveScene);
    }

    static void Save(string json)
    {
        // The save goes to gameSave/attributes.txt under persistentDataPath, which GameTest points
        // at a temp folder emptied before each test.
        Directory.CreateDirectory(Application.persistentDataPath + "/gameSave");
        File.WriteAllText(Application.persistentDataPath + "/gameSave/attributes.txt", json);
    }

    static GameObject Bar(SettlementGameControl control, string key)
    {
        return control.lines.Single(l => l.name == key);
    }

    [Fact]
    public void SettlementPlacesTheSavedBarsSpendsFourPointsAndSavesThem()
    {
        // Bars sit at x = -490 + 7 × value, so 10 gives -420 and 20 gives -350. A value of 10
        // draws red and 20 draws blue.
        Save("{\"attributeData\":[{\"key\":\"操作\",\"value\":10},{\"key\":\"意识\",\"value\":20},{\"key\":\"配合\",\"value\":15},{\"key\":\"心态\",\"value\":13},{\"key\":\"体能\",\"value\":18}]}");
        // isWin gives the win sprite. With OutEventPro at 1, Over must set isOutEvent and return
        // to scene 0 with the main mask shown.
        GameStatus.isWin = true;
        GameStatus.OutEventPro = 1;
        Load(1);
        var control = Find<SettlementGameControl>();
        Assert.Equal(-420, Bar(control, "操作").transform.localPosition.x);
        Assert.Equal("red line", Bar(control, "操作").GetComponent<Image>().sprite.name);
        Assert.Equal(-350, Bar(control, "意识").transform.localPosition.x);
        Assert.Equal("blue line", Bar(control, "意识").GetComponent<Image>().sprite.name);
        Assert.Equal("win", control.outcome.GetComponent<Image>().sprite.name);
        Assert.False(control.attributeWindow.activeSelf);

        Host.Command("StartSettlement");
        Assert.True(control.attributeWindow.activeSelf);
        // Five tries spend only the four points, so 操作 goes from 10 to 14 and is saved as 14. Its
        // bar moves to -380 and turns blue, and no point marker stays shown.
        for (int i = 0; i < 5; i++)
        {
            Host.Command("ChangeProcess 操作");
            Host.Command("ChangeAttribute 操作");
        }
        Assert.All(control.points, p => Assert.False(p.activeSelf));
        Assert.Equal(-380, Bar(control, "操作").transform.localPosition.x);
        Assert.Equal("blue line", Bar(control, "操作").GetComponent<Image>().sprite.name);

        Host.Command("Over");
        var saved = File.ReadAllText(Application.persistentDataPath + "/gameSave/attributes.txt");
        Assert.Contains("{\"key\":\"操作\",\"value\":14}", saved);
        Assert.True(GameStatus.isOutEvent);
        Assert.Equal(0, Engine.ActiveScene);
        Assert.True(Find<MainGameControl>().maskUI.activeSelf);
    }

    [Fact]
    public void MalformedSaveIsIgnored()
    {
        // A cut-off save is not used. The bars take the defaults, 12 for 操作 and 18 for 体能, placed
        // by the same -490 + 7 × value rule.
        Save("{\"attributeData\":[{\"key\"");
        Load(1);
        var control = Find<SettlementGameControl>();
        Assert.Equal(-490 + 7 * 12, Bar(control, "操作").transform.localPosition.x);
        Assert.Equal(-490 + 7 * 18, Bar(control, "体能").transform.localPosition.x);
    }
}

/*
 * Plays through in-match behaviour with xUnit: the newbie guide and joystick, the team wait
 * running out, launching, splitting and merging, eating, props, the pitfall, and death with
 * resurrection. Each test boots against the shared local server and enters a scene through the
 * Game helpers. It then feeds input through Host.Send and the onClick handlers of buttons, and
 * places other players with Scenes.Remote. Fixed spans of game time pass through Game.Fast, while
 * Game.Run waits in real time for conditions that may take longer.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

public class GameTests
{
    [Fact]
    public void AGameStartsThroughTheGuideAndTheJoystickMovesTheBall()
    {
        Game.Boot();
        Game.Start();
        Assert.True(Game.Run(10, () => Application.loadedLevelName == "LogoAnim"));
        Application.LoadLevel("MainInterface");
        Game.Run(0.2f);
        GameObject.Find("ClientManage").GetComponent<ClientManage>().SelectRoom();
        Assert.Equal("NewbieGuide", Application.loadedLevelName);
        var guide = GameObject.Find("NewbieGuide").GetComponent<NewbieGuide>();
        // A (1, 0) drag held for one game second must leave the guide's Player at x 2 to one
        // decimal place, so roughly between 1.95 and 2.05.
        Host.Send(GameObject.Find("Joystick").GetComponent<JoystickManager>(), "OnDrag", new Vector2(1, 0));
        Game.Fast(1);
        Assert.Equal(2, GameObject.Find("Player").transform.position.x, 1);
        // Two NextStep calls show guide step 2 and hide step 0; the third ends the guide, after
        // which our first ball must appear under PlayerParent.
        guide.NextStep();
        guide.NextStep();
        Assert.True(guide.guide[2].activeSelf && !guide.guide[0].activeSelf);
        guide.NextStep();
        Assert.True(Game.Run(10, () => GameObject.Find("PlayerParent").transform.childCount == 1));

        Transform ball = GameObject.Find("PlayerParent").transform.GetChild(0);
        // A (0, 5) drag for one game second must lift the ball more than 3 units above where it
        // was.
        Host.Send(GameObject.Find("Joystick").GetComponent<JoystickManager>(), "OnDrag", new Vector2(0, 5));
        float y = ball.position.y;
        Game.Fast(1);
        Assert.True(ball.position.y > y + 3);
        Assert.StartsWith("体重:", GameObject.Find("MainGameUI/SizeLable").GetComponent<UILabel>().text);
    }

    [Fact]
    public void FiftySecondsWithoutARoomStopsTheWaitAndGoesBack()
    {
        Game.Logging(() =>
        {
            Game.Boot();
            Game.Main().PlayTeamGame();
            Assert.Equal("MainGame2D", Application.loadedLevelName);
            // 51 game seconds runs just past the fifty-second wait, which must log request 5106
            // and return to MainInterface.
            Game.Fast(51);
            Assert.True(Game.Logged(l => l == "sendMessage:5106"));
            Assert.Equal("MainInterface", Application.loadedLevelName);
        });
    }

    /// <summary>
    /// Runs the onClick delegate that the UI registered on the named object, as a click would.
    /// </summary>
    static void Click(string name) { var go = GameObject.Find(name); UIEventListener.Get(go).onClick(go); }

    [Fact]
    public void LaunchSplitAndTheSplitBallsMergeAgain()
    {
        Game.Boot();
        var ball = Game.Play();
        // From size 200 a launch leaves 195, so each launch costs 5 and spawns an object named
        // Launch.
        ball.CmdSetSize(200);
        Host.Send(GameObject.Find("Joystick").GetComponent<JoystickManager>(), "OnDrag", new Vector2(1, 0));
        Click("Button-Launch");
        Assert.Equal(195, ball.size);
        Assert.NotNull(GameObject.Find("Launch"));
        Click("Button-Split");
        Game.Fast(0.5f);
        Assert.Equal(2, Game.Balls().Length);
        // After the split each of the two balls holds about half of 195 (97.5), allowed 97 to 107.
        Assert.All(Game.Balls(), b => Assert.InRange(b.size, 97, 107));
        Game.Fast(0.5f);
        Click("Button-Launch");
        // Releasing the joystick after a second launch, the two balls must merge into one within
        // 20 real seconds, ending between 184 and 195: never above the 195 before the split, with
        // room below for the second launch's cost.
        Host.Send(GameObject.Find("Joystick").GetComponent<JoystickManager>(), "OnPress", false);
        Assert.True(Game.Run(20, () => Game.Balls().Length == 1));
        Assert.InRange(Game.Balls()[0].size, 184, 195);
    }

    [Fact]
    public void OurBallEatsFoodAndASmallerPlayerButNotAProtectedOne()
    {
        Game.Boot();
        // Prop 4000 with a count of three is set before Play, so the match starts with it.
        UserProfile.Instance().UseProps = 4000;
        UserProfile.Instance().PropCount = 3;
        var ball = Game.Play();
        ball.CmdSetSize(100);
        Game.Fast(0.2f);
        var food = GameObject.Find("AddSpawn").transform.GetChild(0);
        // Food moved onto the ball must be eaten within 0.1 game seconds: the ball grows and the
        // food no longer sits at the ball's position.
        food.position = ball.transform.position;
        int size = ball.size;
        Game.Fast(0.1f);
        Assert.True(ball.size > size);
        Assert.NotEqual(ball.transform.position, food.position);

        // 体重第一的玩家上榜广播（x 100 以左，不吃也不被吃）
        var radio = GameObject.Find("DevourRadioSnyc").GetComponent<DevourRadioSnyc>();
        Scenes.Remote(20003, "大丁", 500, new Vector3(50, 50, 0));
        Game.Fast(1.1f);
        Assert.Contains("大丁", radio.radioMessage);

        size = ball.size;
        // A size-20 player placed on our ball must be eaten whole: our size rises by 20 to 25, its
        // size drops to 0, the radio names it, our devour count is 1 and its record names our
        // nickname as the eater.
        var other = Scenes.Remote(20001, "小乙", 20, ball.transform.position).GetComponent<PlayerChildSnyc>();
        Game.Fast(0.2f);
        Assert.InRange(ball.size, size + 20, size + 25);
        Assert.Equal(0, other.size);
        Assert.Contains("小乙", radio.radioMessage);
        Assert.Equal(1, GameObject.Find("PlayerParent").GetComponent<PlayerParentManager>().devourNumber);
        Assert.Equal(UserProfile.Instance().Nickname, GameObject.Find("20001").GetComponent<PlayerSnycData>().eatName);

        int props = UserProfile.Instance().PropCount;
        // Using a prop must take one from PropCount within five real seconds.
        GameObject.Find("MainGameUI").GetComponent<MainGameUI>().UseProp();
        Assert.True(Game.Run(5, () => UserProfile.Instance().PropCount == props - 1));

        // While its prop is on, the size-20 player 0.1 to the right keeps its size; once the prop
        // ends it is eaten within half a game second.
        var shielded = Scenes.Remote(20002, "小丙", 20, ball.transform.position + new Vector3(0.1f, 0, 0)).GetComponent<PlayerChildSnyc>();
        shielded.CmdStartUseProp();
        Game.Fast(0.5f);
        Assert.Equal(20, shielded.size);
        shielded.CmdEndUseProp();
        Game.Fast(0.5f);
        Assert.Equal(0, shielded.size);
    }

    [Fact]
    public void TeammatesLastBallIsSafeAndProp4001GathersARemotePlayersBalls()
    {
        Game.Boot();
        var main = Game.Main();
        var captain = Peer.Guest("队长");
        // The captain makes a team with 5111 and invites our user id with 5112; our profile's
        // TeamId must change to that team before we answer the invite.
        var team = (Guid)captain.Send(5111, new { }, 5111)["team"];
        captain.Send(5112, new { user = new[] { long.Parse(UserProfile.Instance().UserID) } });
        Assert.True(Game.Run(5, () => UserProfile.Instance().TeamId == team));
        main.AnswerTeamInvite();
        Game.Run(1);
        // After the captain's 5121 the test waits for our first ball in the match.
        captain.Send(5121, new { });
        Assert.True(Game.Run(10, () => GameObject.Find("PlayerParent") != null && GameObject.Find("PlayerParent").transform.childCount == 1));
        var ball = Game.Balls()[0];
        ball.CmdSetSize(100);
        Game.Fast(0.2f);
        // A teammate's size-20 ball on our size-100 ball must keep its size, since a teammate's
        // last ball is not eaten.
        var mate = Scenes.Remote(20001, "队友", 20, ball.transform.position, 4000, team).GetComponent<PlayerChildSnyc>();
        Game.Fast(0.5f);
        Assert.Equal(20, mate.size);

        // left of x 100, where the room lets nothing eat, so the sizes stay as sent
        var far = new Vector3(50, 50, 0);
        // Both remote balls share id 20002 with prop 4001, so they are two balls of one player.
        var first = Scenes.Remote(20002, "丙", 30, far, 4001).GetComponent<PlayerChildSnyc>();
        Game.Fast(0.1f);
        var second = Scenes.Remote(20002, "丙", 10, far + new Vector3(5, 0, 0), 4001).GetComponent<PlayerChildSnyc>();
        Game.Fast(0.1f);
        first.CmdStartUseProp();
        Game.Fast(0.1f);
        // Using prop 4001 on the size-30 ball pulls in the size-10 ball 5 units away: 30 + 10 =
        // 40, and the other drops to 0.
        Assert.Equal(new[] { 40, 0 }, new[] { first.size, second.size });
        captain.Dispose();
    }

    [Fact]
    public void ThePitfallGrowsVanishesUnderABiggerBallAndComesBack()
    {
        Game.Boot();
        Game.Play();
        var pitfall = GameObject.Find("Pitfall").GetComponent<PitfallManager>();
        // A Launch object placed on the pitfall and aimed at it is fed to it, taking the pitfall
        // to size 69.
        var launch = (GameObject)UnityEngine.Object.Instantiate(NetworkManager.singleton.spawnPrefabs[0], pitfall.transform.position, Quaternion.identity);
        launch.name = "Launch";
        launch.GetComponent<PlayerLaunchSync>().targetPoint = launch.GetComponent<PlayerLaunchSync>().VectorToInt(pitfall.transform.position);
        NetworkServer.Spawn(launch);
        Game.Fast(0.1f);
        Assert.Equal(69, pitfall.size);
        // Thirty more game seconds grow it from 69 to 79.
        Game.Fast(30);
        Assert.Equal(79, pitfall.size);

        // A size-200 ball on the pitfall makes it vanish to x -10000; 5.1 game seconds later it
        // returns somewhere between x 255 and 455 at size 64.
        Scenes.Remote(20001, "大乙", 200, pitfall.transform.position);
        Game.Fast(0.1f);
        Assert.Equal(-10000, pitfall.transform.position.x);
        Game.Fast(5.1f);
        Assert.InRange(pitfall.transform.position.x, 255, 455);
        Assert.Equal(64, pitfall.size);

        // Forcing size 1000, one game second later the size must be at least 900 and below 1000.
        pitfall.Networksize = 1000;
        Game.Fast(1);
        Assert.InRange(pitfall.size, 900, 999);
    }

    [Fact]
    public void DeathOpensResurrectionAndPerfectResurrectionCostsDiamonds()
    {
        Game.Boot();
        var ball = Game.Play();
        ball.CmdSetSize(50);
        Game.Fast(0.2f);
        // A size-500 player on our size-50 ball eats it and opens the resurrection window; plain
        // resurrection returns one ball of size 5 to 10.
        Scenes.Remote(20001, "大乙", 500, ball.transform.position);
        Assert.True(Game.Run(5, () => Scenes.Find("MainGameUI/resurrectionWindow").activeSelf));
        var ui = GameObject.Find("MainGameUI").GetComponent<MainGameUI>();
        ui.Resurrection();
        Game.Fast(0.2f);
        Assert.InRange(Game.Balls().Single().size, 5, 10);

        // Each round a new big player with its own id eats our ball; a perfect resurrection brings
        // it back in rounds 0 to 2, and in round 3 it fails with the insufficient-diamond message
        // and no ball.
        for (int i = 0; i < 4; i++)
        {
            Scenes.Remote(20002 + i, "大丙", 500, Game.Balls().Single().transform.position);
            Assert.True(Game.Run(5, () => Game.Balls().Length == 0));
            ui.SendPerfectResurrection();
            if (i < 3) Assert.True(Game.Run(5, () => Game.Balls().Length == 1), "resurrection " + i);
        }
        Assert.True(Game.Run(5, () => Game.Label("MainGameUI/interfaceMessage/messageLable").text == "星钻不足"));
        Assert.Empty(Game.Balls());
    }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using RoomLibrary.WebReference;
using UnityEngine;
using Xunit;

public class GameEndTests
{
    [Fact]
    public void LeavingEarlySends5118AndTheEndOfTimeBalancesAndPushes5109()
    {
        Game.Logging(() =>
        {
            Game.Boot();
            Game.Play();
            // Leaving mid-match must log the 5118 request and bring the player back to
            // MainInterface within five real seconds.
            GameObject.Find("MainGameUI").GetComponent<MainGameUI>().LeaveGame();
            Assert.True(Game.Run(5, () => Application.loadedLevelName == "MainInterface"));
            Assert.True(Game.Logged(l => l == "sendMessage:5118"));

            // A second Play from the main interface starts a fresh match on the same booted
            // server.
            Game.Play();
            var clientManage = GameObject.Find("ClientManage").GetComponent<ClientManage>();
            // One real second of frames lets the new match settle before ServerEvent's private
            // time field is forced to 0.5.
            Game.Run(1);
            Scenes.Set(GameObject.Find("ServerEvent").GetComponent<ServerEvent>(), "time", 0.5f);
            // canGetGrand turning true is the sign that the end-of-time settlement ran; the log
            // must also hold a line that starts with the settlement prefix and ends in True.
            Assert.True(Game.Run(5, () => clientManage.canGetGrand));
            Assert.True(Game.Logged(l => l.StartsWith("结算:") && l.EndsWith("True")));
            // Fast(5) steps 5 / Time.deltaTime frames, so the quit request must come within five
            // seconds of game time after settlement.
            Game.Fast(5);
            Assert.True(Host.QuitRequested);
        });
    }

    [Fact]
    public void TheRoomServerStartsFromItsCommandLineWithTheRoomsConfigAndFood()
    {
        Game.Boot();
        // The child runs under mono with its own temporary prefs file, so it never shares the
        // PlayerPrefs file that Boot gave this process, while its config is the same settings file
        // that points at the booted server.
        var start = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Example.exe") +
            " --platform WindowsPlayer --prefs " + Path.GetTempFileName() + " --config " + ConfigurationFile.filePath + " Server")
        { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
        using (var room = Process.Start(start))
        {
            room.StandardInput.WriteLine("wait 0.1\nshow AddSpawn/Spawn399\nquit");
            // Closing stdin lets the child reach the end of its command input after quit.
            room.StandardInput.Close();
            // Reading all output before WaitForExit keeps the child from blocking on a full output
            // pipe.
            string lines = room.StandardOutput.ReadToEnd();
            room.WaitForExit();
            Assert.Contains("NetworkManager.StartServer", lines);
            Assert.Contains("房间配置:单人房间", lines);
            Assert.Contains("Spawn399 pos=", lines);
        }
    }

    [Fact]
    public void SettlementListsTheRoomOpensAPlayerPraisesFollowsAndGoesBack()
    {
        Game.Boot();
        using (var other = Peer.Guest("乙"))
        {
            Game.Main();
            var profile = UserProfile.Instance();
            // A fresh room id keeps these two balance records apart from any earlier room on the
            // shared server.
            profile.RID = Guid.NewGuid().ToString();
            bool result, specified;
            // The other player is balanced first and we second, so the grid must show two rows and
            // the instructions label must start with the other's nickname in NGUI red markup.
            new RoomService().balance(profile.RID, other.id, 1, 80, 3, 100, out result, out specified);
            new RoomService().balance(profile.RID, long.Parse(profile.UserID), 2, 40, 1, 90, out result, out specified);
            Application.LoadLevel("Settlement");
            var grid = Scenes.Find("Settlement/ScrollView-Result/Grid").transform;
            Assert.True(Game.Run(5, () => grid.childCount == 2));
            Assert.StartsWith("[ff0000]乙[-]", Game.Label("Settlement/Label-Instructions").text);
            // Firing the end of a drag asks for more rows; with only two recorded, the test
            // expects the no-more-data message.
            Scenes.Find("Settlement/ScrollView-Result").GetComponent<UIScrollView>().onDragFinished();
            Assert.True(Game.Run(5, () => Game.Label("Settlement/interfaceMessage/messageLable").text == "没有可以加载的数据！"));

            // Row 0 is taken to be the other player, since the account shown in the opened profile
            // must equal other.account.
            var item = grid.GetChild(0).gameObject;
            UIEventListener.Get(item).onClick(item);
            Assert.True(Game.Run(5, () => Game.Label("Settlement/Panel-OtherInfo/PersonalData/Label-Account").text == other.account));
            var settlement = Scenes.Find("Settlement").GetComponent<SettlementUI>();
            settlement.OpenUserMathch(Scenes.Find("Settlement/Panel-OtherInfo/Button-GameRecord/Sprite").GetComponent<UISprite>());
            Assert.True(Game.Run(5, () => Scenes.Find("Settlement/Panel-OtherInfo/GameRecord/ScrollView/Grid").transform.childCount == 1));

            // Praise and follow are both clicked on that row; the follow reply sets the message
            // label, and the praise is checked from the other side with request 1202, whose reply
            // must carry praise 1.
            foreach (var button in new[] { "Button-Praise", "Button-AddBuddy" })
            {
                var go = item.transform.Find(button).gameObject;
                UIEventListener.Get(go).onClick(go);
            }
            Assert.True(Game.Run(5, () => Game.Label("Settlement/interfaceMessage/messageLable").text == "添加关注成功"));
            Assert.Equal(1, (int)other.Send(1202, new { user = other.id }, 1202)["praise"]);

            settlement.Again();
            // Again goes to the guide or straight into a match, depending on whether the guide is
            // still pending, so either scene name passes.
            Assert.Contains(Application.loadedLevelName, new[] { "NewbieGuide", "MainGame2D" });
            Application.LoadLevel("Settlement");
            Game.Run(0.2f);
            Scenes.Find("Settlement").GetComponent<SettlementUI>().GotoBack();
            Assert.True(Game.Run(5, () => Application.loadedLevelName == "MainInterface"));
        }
    }
}

/*
 * Covers start-up: guest registration and login on a first start, login again with the saved
 * account, loading of the base data into BasicProfile, and the connection's heartbeat, maintenance
 * quit and reconnect behaviour. Game.Start(offline: true) runs the same start without a reachable
 * server.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartRegistersAGuestAndLogsIn()
    {
        Game.Boot();
        Game.Start();
        Assert.True(Game.Run(10, Game.LoggedIn));
        var profile = UserProfile.Instance();
        Assert.True(profile.AlreadyRegistered);
        Assert.StartsWith("guest", profile.Account);
        // The saved profile is written to the file at PlayerPrefs.path.
        Assert.Contains("UserProfile", System.IO.File.ReadAllText(PlayerPrefs.path));
    }

    [Fact]
    public void SecondStartLogsInWithTheSavedAccount()
    {
        Game.Boot();
        Game.Start();
        Assert.True(Game.Run(10, Game.LoggedIn));
        string id = UserProfile.Instance().UserID, session = UserProfile.Instance().Session;
        // The added skin is saved by SaveAllData, so it must come back after the restart.
        UserProfile.Instance().HaveSkin.Add(5001);
        UserProfile.Instance().SaveAllData();

        // Boot is called again, so the path is captured first and put back so that the second
        // start reads the file the first start saved.
        string prefs = PlayerPrefs.path;
        Game.Boot();
        PlayerPrefs.path = prefs;
        Game.Start();
        Assert.True(Game.Run(10, Game.LoggedIn));
        Assert.Equal(id, UserProfile.Instance().UserID);
        // The same UserID with a new Session shows that a second login happened rather than a
        // reuse of the old one.
        Assert.NotEqual(session, UserProfile.Instance().Session);
        Assert.Equal(new[] { 5001 }, UserProfile.Instance().HaveSkin);
    }
}

public class BaseDataTests
{
    [Fact]
    public void TheFourListsFillBasicProfileAndTheLogoLoads()
    {
        Game.Boot();
        Game.Start();
        Assert.True(Game.Run(10, () => Application.loadedLevelName == "LogoAnim"));
        var basic = BasicProfile.Instance();
        // Prop 4004 must appear as a type 5 shop entry, have a count of 3 and point to a skill
        // that has buff rates, which ties the lists together.
        Assert.Contains(basic.shopData.Values, s => s.item == 4004 && s.type == 5);
        Assert.True(basic.skinData.ContainsKey(5000));
        Assert.Equal(3, basic.propsData[4004].count);
        Assert.NotEmpty(basic.skillsData[basic.propsData[4004].skillID].buffRate);
        Assert.Equal(10, basic.dimondData.Count);
    }

    [Fact]
    public void WithoutTheServerTheLabelSaysTheDataFailed()
    {
        Game.Boot();
        Game.Start(offline: true);
        // 21 fast-forwarded seconds without a server must leave the logo level unloaded and show
        // the failure text.
        Game.Fast(21);
        Assert.NotEqual("LogoAnim", Application.loadedLevelName);
        Assert.Equal("基础数据初始化失败，请重新打开游戏", Scenes.Find("UpdateVersion/lable").GetComponent<UILabel>().text);
    }
}

public class ConnectionTests
{
    [Fact]
    public void HeartbeatEveryTenSecondsAndMaintenanceQuits()
    {
        Game.Logging(() =>
        {
            Game.Boot();
            Game.Start();
            Assert.True(Game.Run(10, Game.LoggedIn));
            Game.Fast(10);
            // The heartbeat shows up as the send of message 1000 after ten seconds.
            Assert.True(Game.Logged(l => l == "sendMessage:1000"));
            Game.server.Maintenance();
            Assert.True(Game.Run(5, () => Host.QuitRequested));
        });
    }

    [Fact]
    public void ARequestWhileDisconnectedReconnectsAndSaysSo()
    {
        Game.Logging(() =>
        {
            Game.Boot();
            Game.Start(offline: true);
            // 8.9 s plus 1.5 s spans the ten-second heartbeat mark.
            Game.Fast(8.9f);
            Game.Run(1.5f);
            // 启动时连一次，心跳的那一秒只重连一次
            Assert.Equal(2, Game.Count(l => l == "服务器连接失败"));

            Application.LoadLevel("MainInterface");
            Game.Run(1);
            // A request made while disconnected must show the network message on the main
            // interface.
            GameObject.Find("MainInterface").GetComponent<MainInterface>().GetTopList();
            Assert.Equal("网络在开小差，请检测您的网络", Scenes.Find("MainInterface/iterfaceMesssage/messageLable").GetComponent<UILabel>().text);
        });
    }
}

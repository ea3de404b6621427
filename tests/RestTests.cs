/*
 * Checks platform SDK flows and several scene scripts by driving them through Game and Host and
 * reading the captured log. Logged reports whether any captured line contains a given fragment.
 * The Android test goes through init, a login callback, payment, sharing and exit; the iOS test
 * covers the update check, both through the update URL and through a local version file. The
 * remaining tests cover the globule field, the message and inquiry windows, and the legacy RPC and
 * UDP scripts run against a local DotServer.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RestTests
{
    static bool Logged(string part) { return Game.Logged(l => l.Contains(part)); }

    [Fact]
    public void AndroidSdkLogsInThroughItsCallbacksAndPaysSharesAndExits()
    {
        // Code inside Game.Logging has its log lines captured, so Logged can see them.
        Game.Logging(() =>
        {
            Game.Boot();
            // The platform is set before Game.Start, which then takes the Android SDK path.
            Application.platform = RuntimePlatform.Android;
            var clientManage = Game.Start();
            Assert.True(Game.Run(5, () => Logged("currentActivity.init(AndroidSdk, InitSDK)")));
            // Host.Send delivers the SDK's InitSDK callback with "1", and only after that is the
            // login requested.
            Host.Send(GameObject.Find("AndroidSdk").GetComponent<Sdk>(), "InitSDK", "1");
            Assert.True(Game.Run(5, () => Logged("ucSdkLogin(ClientManage, SdkQuickRegister)")));
            // Clock ticks make the account name new on every run.
            string name = "uc" + DateTime.Now.Ticks;
            Host.Send(clientManage, "SdkQuickRegister", name);
            Assert.True(Game.Run(10, () => Application.loadedLevelName == "LogoAnim"));
            Assert.Equal(name, UserProfile.Instance().Account);
            Assert.True(Logged("submitdates(" + name));

            Application.LoadLevel("MainInterface");
            Game.Fast(1);
            Scenes.Find("MainInterface/Panel-Shop").GetComponent<ShopManager>().OpenBuyDimond("0");
            // The pay call is logged with the user id and names Panel-Shop and RunTimeScriptMethod
            // as its callback target.
            Assert.True(Logged("UcPay(6, " + UserProfile.Instance().UserID + ", 1, Panel-Shop, RunTimeScriptMethod)"));
            Sdk.ShareText();
            // The share only shows in the log once more than one second has passed.
            Game.Fast(1.1f);
            Assert.True(Logged("shareText("));
            Application.Quit();
            Assert.True(Logged("ucSdkExit"));
        });
    }

    [Fact]
    public void OnIosTheUnreachableUpdateHostCountsAsChecked()
    {
        Game.Logging(() =>
        {
            Game.Boot();
            Application.platform = RuntimePlatform.IPhonePlayer;
            Game.Start();
            var update = GameObject.Find("UpdateVersion").GetComponent<UpdateVersion>();
            Game.Run(0.1f);
            // UpdateApk opens a URL, and startup still goes on to LogoAnim.
            update.UpdateApk();
            Assert.True(Logged("OpenURL"));
            Assert.True(Game.Run(10, () => Application.loadedLevelName == "LogoAnim"));
        });

        // 版本号不同而Apk相同：也算检查完毕（更新服务器不可达，版本文件在本地）
        Game.Boot();
        Game.Start(offline: true);
        var version = GameObject.Find("UpdateVersion").GetComponent<UpdateVersion>();
        Game.Run(0.1f);
        // A temporary file holds version data whose Version and Apk values differ, and is read
        // through its file URI.
        string file = System.IO.Path.GetTempFileName();
        System.IO.File.WriteAllText(file, "{\"Version\":\"20151010\",\"Apk\":\"20151009\"}");
        // The coroutine is private, so reflection is used to start it with the file URI in place
        // of a server address.
        version.StartCoroutine((System.Collections.IEnumerator)typeof(UpdateVersion).GetMethod("GetNewVersionDataIEnumerator",
            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(version, new object[] { new Uri(file).AbsoluteUri }));
        // UpdateTheBasicData is called three times before the check for LogoAnim.
        for (int i = 0; i < 3; i++) version.UpdateTheBasicData();
        Assert.True(Game.Run(5, () => Application.loadedLevelName == "LogoAnim"));
    }

    [Fact]
    public void GlobulesFillTheFieldTheBallFollowsPlayer0AndTheLabelWaits()
    {
        Game.Boot();
        Scenes.Register();
        Application.LoadLevel("Scripts");
        var label = Scenes.Find("WaitingAimn/Label").GetComponent<UILabel>();
        // After 1.1 the waiting label shows a single dot.
        Game.Fast(1.1f);
        Assert.Equal("请稍等.", label.text);
        Game.Fast(1);
        // The field holds 80 globules, each with x between -609 and 609.
        Assert.Equal(80, GameObject.Find("GlobuleManger").transform.childCount);
        Assert.All(GameObject.Find("GlobuleManger").transform.Cast<Transform>(), g => Assert.InRange(g.position.x, -609, 609));
        // The camera keeps MobileControl's x and y and sits at z -10, so it follows the player.
        Assert.Equal(new Vector3(3, 4, 0), GameObject.Find("MobileControl").transform.position);
        Assert.Equal(new Vector3(3, 4, -10), GameObject.Find("Main Camera").transform.position);
    }

    [Fact]
    public void MessageAndInquiryWindowsAndTheTeamWaitingLabel()
    {
        Game.Boot();
        var main = Game.Main();
        var message = Scenes.Find("MainInterface/iterfaceMesssage").GetComponent<InterfaceMessage>();
        // The message window is open after one unit and closed after three in total.
        message.OpenMessageWindow("你好");
        Game.Fast(1);
        Assert.True(Scenes.Find("MainInterface/iterfaceMesssage/messageObject").activeSelf);
        Game.Fast(2);
        Assert.False(Scenes.Find("MainInterface/iterfaceMesssage/messageObject").activeSelf);

        var ok = new GameObject("ok");
        var no = new GameObject("no");
        ok.SetActive(false);
        no.SetActive(false);
        // CloseInquiry switches on only the no object; OpenInquiry switches on the ok object and
        // hides the inquiry window.
        message.OpenInquiryWindow("买吗？", ok, no);
        message.CloseInquiry();
        Assert.True(no.activeSelf && !ok.activeSelf);
        message.OpenInquiryWindow("买吗？", ok, no);
        message.OpenInquiry();
        Assert.True(ok.activeSelf);
        Assert.False(Scenes.Find("MainInterface/iterfaceMesssage/inquiryObject").activeSelf);

        Scenes.Find("MainInterface/WaitingPlayTeam").GetComponent<WaitingPlayTeam>().WaitingPlay();
        Game.Fast(2.5f);
        Assert.Equal("游戏匹配中。。", Game.Label("MainInterface/WaitingPlayTeam/Label").text);
        // The last argument is a precision of one decimal place, so alpha only has to round to
        // 1.0.
        Assert.Equal(1f, Scenes.Find("MainInterface/WaitingPlayTeam").GetComponent<UIPanel>().alpha, 1);
    }

    [Fact]
    public void LegacyRpcPlacesPlayersUdpEchoesAndTestmonyTellsInside()
    {
        var server = new DotServer.Server();
        // The first and third ports are free ones so parallel servers do not clash; 8002 is passed
        // as given.
        server.Start(Game.FreePort(), 8002, Game.FreePort());
        // The finally block stops the server even when an assertion fails.
        try
        {
            Game.Logging(() =>
            {
                Game.Boot();
                Scenes.Register();
                Application.LoadLevel("Scripts");
                Game.Fast(0.1f);
                // GetVector with a p1 of x 1.5 and y 2 must place Other(Clone) at (1.5, 2, 0).
                Host.Send(GameObject.Find("RPCClient").GetComponent<RPCClient>(), "GetVector", "{\"p1\":{\"x\":1.5,\"y\":2}}");
                Game.Fast(0.1f);
                Assert.Equal(new Vector3(1.5f, 2, 0), GameObject.Find("Other(Clone)").transform.position);
                Assert.True(Game.Run(5, () => Logged("Server: Console.ReadLine")));
                Game.Fast(1);
                // Apart from Console.ReadLine, no server line may be logged.
                Assert.False(Game.Logged(l => l.StartsWith("Server: ") && l != "Server: Console.ReadLine"));
                // "True" is logged at first, and "False" once Point moves to (2, 0, 0).
                Assert.True(Game.Logged(l => l == "True"));
                GameObject.Find("Point").transform.position = new Vector3(2, 0, 0);
                Game.Fast(0.1f);
                Assert.True(Game.Logged(l => l == "False"));
            });
        }
        finally { server.Stop(); }
    }
}

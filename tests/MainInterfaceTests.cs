/*
 * Drives the main-interface screen through its handler methods, using the room web service and
 * extra guest peers to set up server state first. Each test boots the game, gets the main
 * interface, calls one handler with the scene object that handler takes, then asserts on Game.Run
 * with a condition until the expected label text, grid child count or message appears. Played
 * records match results so that profile counts and history pages have known sizes. Guest registers
 * a separate account, disposes its peer and keeps only the account name, which later tests type
 * into the follow box. Every scene path starts at the MainInterface root.
 */
using System;
using System.Linq;
using RoomLibrary.WebReference;
using UnityEngine;
using Xunit;

public class MainInterfaceTests
{
    /// <summary>
    /// Opens a guest peer with an empty argument only to obtain a new account name; the peer is
    /// disposed before returning, and the tests go on to use the account by name alone.
    /// </summary>
    static string Guest() { using (var peer = Peer.Guest("")) return peer.account; }

    /// <summary>
    /// Prefixes the MainInterface root so callers pass shorter paths, and returns the transform
    /// because the tests count and index its children.
    /// </summary>
    static Transform Grid(string path) { return Scenes.Find("MainInterface/" + path).transform; }

    /// <summary>
    /// Records `games` results for one player id through repeated balance calls, all sharing one
    /// room id; the remaining balance arguments are fixed and both out flags are ignored. Example:
    /// Played(id, 11) makes eleven calls, which the first test reads back as a play count of 11 and
    /// a history of ten rows plus one more on the next page.
    /// </summary>
    static void Played(long id, int games)
    {
        var room = new RoomService();
        bool result, specified;
        // A new room id is made for each Played call and shared by all of that call's games.
        string rid = Guid.NewGuid().ToString();
        for (int i = 0; i < games; i++) room.balance(rid, id, 1, 50, 2, 60, out result, out specified);
    }

    /// <summary>
    /// Eleven seeded games must show as 11 plays and 11 championships, and the history grid must
    /// fill ten rows first and the eleventh only after a drag ends.
    /// </summary>
    [Fact]
    public void OwnProfileAndMatchHistoryWithItsNextPage()
    {
        Game.Boot();
        var main = Game.Main();
        // Seeding happens before the panel opens so that GerUserInfo already reads all eleven
        // games.
        Played(long.Parse(UserProfile.Instance().UserID), 11);
        main.OpenPlane(Scenes.Find("MainInterface/Panel-Interface").GetComponent<UIPanel>());
        Game.Fast(1);
        main.GerUserInfo();
        Assert.True(Game.Run(5, () => Game.Label("MainInterface/Panel-Interface/UserInfo/Label-GamePlayNumber").text == "游戏次数：11"));
        Assert.Equal("总冠军数：11", Game.Label("MainInterface/Panel-Interface/UserInfo/Label-GrandChampion").text);

        main.OpenUsergGameRecord(Scenes.Find("MainInterface/Panel-Interface/Button-GameRecord/Sprite").GetComponent<UISprite>());
        var grid = Grid("Panel-Interface/ScrollView/Grid");
        // Ten rows after the first load, with "1" in the first row's ranking label.
        Assert.True(Game.Run(5, () => grid.childCount == 10));
        Assert.Equal("1", grid.GetChild(0).Find("Label-Ranking").GetComponent<UILabel>().text);
        // Calling onDragFinished directly is how the test asks for the next history page; with
        // eleven games that page adds exactly one row.
        Scenes.Find("MainInterface/Panel-Interface/ScrollView").GetComponent<UIScrollView>().onDragFinished();
        Assert.True(Game.Run(5, () => grid.childCount == 11));
    }

    /// <summary>
    /// Follows another guest by account, seeds one game for that guest's id, opens its info from
    /// the relation list, then switches that panel to its match record.
    /// </summary>
    [Fact]
    public void AnotherPlayersInfoAndMatchesFromTheRelations()
    {
        Game.Boot();
        string other = Guest();
        var main = Game.Main();
        Scenes.Find("MainInterface/Panel-Relation/AddFriend/Input-Account").GetComponent<UIInput>().value = other;
        main.AddAttentionForAccount(Game.Label("MainInterface/Panel-Relation/AddFriend/Input-Account/Label"));
        Assert.True(Game.Run(5, () => Game.Label("MainInterface/Panel-Relation/FriendContent/Item0/Label-Account").text == other));
        // The id comes from the relation row's label, so the game is recorded under the id the
        // server assigned to the followed guest.
        Played(long.Parse(Game.Label("MainInterface/Panel-Relation/FriendContent/Item0/Label-Id").text), 1);

        main.OpenSocialList(Scenes.Find("MainInterface/Panel-Relation").GetComponent<UIPanel>());
        Game.Fast(1);
        main.OpenOtherPlayeInfo(Game.Label("MainInterface/Panel-Relation/FriendContent/Item0/Label-Id"));
        Assert.True(Game.Run(5, () => Scenes.Find("MainInterface/Panel-OtherInfo").activeSelf));
        Assert.Equal(other, Game.Label("MainInterface/Panel-OtherInfo/PersonalData/Label-Account").text);
        Assert.Equal("游戏次数：1", Game.Label("MainInterface/Panel-OtherInfo/PersonalData/Label-PlayNum").text);
        // The follow button's sprite is off here because this guest was followed a few steps
        // earlier.
        Assert.False(Scenes.Find("MainInterface/Panel-OtherInfo/PersonalData/Button-Attention").GetComponent<UISprite>().enabled);

        // OpenUserMathch takes the id label and both tab sprites; after it, the record grid holds
        // the single seeded game and the personal data block is hidden.
        main.OpenUserMathch(Game.Label("MainInterface/Panel-OtherInfo/PersonalData/Label-Id"), Scenes.Find("MainInterface/Panel-OtherInfo/Button-GameRecord/Sprite").GetComponent<UISprite>(),
            Scenes.Find("MainInterface/Panel-OtherInfo/Button-PersonalInfo/Sprite").GetComponent<UISprite>());
        Assert.True(Game.Run(5, () => Grid("Panel-OtherInfo/GameRecord/ScrollView/Grid").childCount == 1));
        Assert.False(Scenes.Find("MainInterface/Panel-OtherInfo/PersonalData").activeSelf);
    }

    /// <summary>
    /// Follows seven guests, then checks the page label, turning down and up, and that the up
    /// button does nothing on the first page.
    /// </summary>
    [Fact]
    public void RelationsPageByFiveAndSwitchTypes()
    {
        Game.Boot();
        string[] others = Enumerable.Range(0, 7).Select(i => Guest()).ToArray();
        var main = Game.Main();
        foreach (string other in others)
        {
            Scenes.Find("MainInterface/Panel-Relation/AddFriend/Input-Account").GetComponent<UIInput>().value = other;
            main.AddAttentionForAccount(Game.Label("MainInterface/Panel-Relation/AddFriend/Input-Account/Label"));
            // Each follow gets a short run before the next one starts; the page-two check expects
            // others[6], the last account followed.
            Game.Run(0.3f);
        }
        Func<string> page = () => Game.Label("MainInterface/Panel-Relation/Label-Page").text;
        main.SelectRelation(Scenes.Find("MainInterface/Panel-Relation/Button-Friend").transform);
        Assert.True(Game.Run(5, () => page() == "1/2"));
        main.PageTurning(Scenes.Find("MainInterface/Panel-Relation/Button-Down").transform);
        Assert.True(Game.Run(5, () => page() == "2/2"));
        Assert.Equal(others[6], Game.Label("MainInterface/Panel-Relation/FriendContent/Item0/Label-Account").text);
        // Slots past the last entry on a page are cleared to empty text.
        Assert.Equal("", Game.Label("MainInterface/Panel-Relation/FriendContent/Item1/Label-Account").text);
        main.PageTurning(Scenes.Find("MainInterface/Panel-Relation/Button-UP").transform);
        Assert.True(Game.Run(5, () => page() == "1/2"));
        // A second up press on page one must leave the label at "1/2"; a fixed wait is used
        // because there is no change to wait for.
        main.PageTurning(Scenes.Find("MainInterface/Panel-Relation/Button-UP").transform);
        Game.Run(0.5f);
        Assert.Equal("1/2", page());

        // A fresh account has no fans, so the handler shows the empty-list message and clears the
        // first row.
        main.SelectRelation(Scenes.Find("MainInterface/Panel-Relation/Button-Fans").transform);
        Assert.True(Game.Run(5, () => Game.Message() == "没有关系列表"));
        Assert.Equal("", Game.Label("MainInterface/Panel-Relation/FriendContent/Item0/Label-Account").text);
    }

    /// <summary>
    /// Checks the follow messages for an unknown account, for one's own account, for a first follow
    /// and for a repeated follow of the same guest.
    /// </summary>
    [Fact]
    public void FollowByAccountAndByIdSaySuccessOrWhy()
    {
        Game.Boot();
        var main = Game.Main();
        var input = Scenes.Find("MainInterface/Panel-Relation/AddFriend/Input-Account").GetComponent<UIInput>();
        input.value = "nobody";
        main.AddAttentionForAccount(input.label);
        Assert.True(Game.Run(5, () => Game.Message() == "用户不存在"));
        input.value = UserProfile.Instance().Account;
        main.AddAttentionForAccount(input.label);
        Assert.True(Game.Run(5, () => Game.Message() == "不能关注自己"));

        // A second guest sends request 2105 carrying this player's id; afterwards that guest
        // appears first in the Button-Praise relation list.
        var fan = Peer.Guest("");
        fan.Send(2105, new { user = long.Parse(UserProfile.Instance().UserID) });
        Game.Run(0.5f);
        main.SelectRelation(Scenes.Find("MainInterface/Panel-Relation/Button-Praise").transform);
        Assert.True(Game.Run(5, () => Game.Label("MainInterface/Panel-Relation/FriendContent/Item0/Label-Account").text == fan.account));
        main.OpenOtherPlayeInfo(Game.Label("MainInterface/Panel-Relation/FriendContent/Item0/Label-Id"));
        var attention = Scenes.Find("MainInterface/Panel-OtherInfo/PersonalData/Button-Attention");
        Assert.True(Game.Run(5, () => Game.Label("MainInterface/Panel-OtherInfo/PersonalData/Label-Account").text == fan.account));
        // The follow button is enabled because this player has not yet followed the guest.
        Assert.True(attention.GetComponent<UISprite>().enabled);
        main.AddAttention(attention.GetComponent<UIButton>(), attention.GetComponent<UISprite>());
        Assert.True(Game.Run(5, () => Game.Message() == "添加关注成功"));
        // Repeating the same follow must give the already-followed message rather than a second
        // success.
        main.AddAttention(attention.GetComponent<UIButton>(), attention.GetComponent<UISprite>());
        Assert.True(Game.Run(5, () => Game.Message() == "已经关注过了"));
    }

    /// <summary>
    /// Checks that the ranking pages past ten rows, and that switching to the praise type reloads
    /// ten rows and sets the praise title.
    /// </summary>
    [Fact]
    public void RankingByTypeAndItsNextPage()
    {
        Game.Boot();
        // Eleven extra guests give the ranking more than ten players, so a second page exists.
        for (int i = 0; i < 11; i++) Guest();
        var main = Game.Main();
        main.OpenPlane(Scenes.Find("MainInterface/Panel-Ranking").GetComponent<UIPanel>());
        Game.Fast(1);
        main.GetTopList();
        var grid = Grid("Panel-Ranking/ScrollView/Grid");
        Assert.True(Game.Run(5, () => grid.childCount == 10));
        Scenes.Find("MainInterface/Panel-Ranking/ScrollView").GetComponent<UIScrollView>().onDragFinished();
        Assert.True(Game.Run(5, () => grid.childCount > 10));
        // The eleventh row reads rank "11", so numbering continues across pages instead of
        // restarting.
        Assert.Equal("11", grid.GetChild(10).Find("Label-Rank").GetComponent<UILabel>().text);

        // Request 2105 from another guest gives this player a praise count, so the first praise
        // row cannot show "0".
        using (var other = Peer.Guest("")) other.Send(2105, new { user = long.Parse(UserProfile.Instance().UserID) });
        Game.Run(0.5f);
        // The type switch and the title setter are separate calls; both are needed before the grid
        // and the title change.
        main.TopListTypeButton("Button-Praise", Scenes.Find("MainInterface/Panel-Ranking/Button-Praise/Sprite").GetComponent<UISprite>());
        main.SetRaningTitle(Scenes.Find("MainInterface/Panel-Ranking/Button-Praise").transform, Game.Label("MainInterface/Panel-Ranking/Label-Title"));
        Assert.True(Game.Run(5, () => grid.childCount == 10 && grid.GetChild(0).Find("Label-TotalAdd").GetComponent<UILabel>().text != "0"));
        Assert.Equal("总赞数", Game.Label("MainInterface/Panel-Ranking/Label-Title").text);
    }

    /// <summary>
    /// Tries one invalid binding at a time and expects each one's message, then checks that the
    /// account stayed unbound.
    /// </summary>
    [Fact]
    public void AccountBindChecksEachInput()
    {
        Game.Boot();
        string taken = Guest();
        var main = Game.Main();
        main.SetAccountInfo();
        // Fills the three inputs, sends, and waits for the expected message, passing that message
        // as the assertion text so a failure names its case.
        Action<string, string, string, string> bind = (password, name, mail, message) =>
        {
            Scenes.Find("MainInterface/Panel-Interface/Account/Input-Password").GetComponent<UIInput>().value = password;
            Scenes.Find("MainInterface/Panel-Interface/Account/Input-UserName").GetComponent<UIInput>().value = name;
            Scenes.Find("MainInterface/Panel-Interface/Account/Input-Mailbox").GetComponent<UIInput>().value = mail;
            main.SendAccountInfo();
            Assert.True(Game.Run(5, () => Game.Message() == message), message);
        };
        // Each case breaks only one field: empty password, five characters, empty name, a
        // non-alphanumeric name, empty mail, this player's own account, then another guest's
        // account.
        bind("", "player", "a@b.cn", "用户密码不能为空");
        bind("12345", "player", "a@b.cn", "用户密码不能小于6位");
        bind("123456", "", "a@b.cn", "用户名称不能为空");
        bind("123456", "玩家", "a@b.cn", "用户名称只能数字和字母");
        bind("123456", "player", "", "用户邮箱不能为空");
        bind("123456", UserProfile.Instance().Account, "a@b.cn", "用户名已经注册");
        bind("123456", taken, "a@b.cn", "用户名已经存在");
        Assert.False(UserProfile.Instance().IsBind);
    }

    /// <summary>
    /// Binds the account, edits age and gender, then picks a head portrait and shows the area flag,
    /// checking both the profile and the server copy.
    /// </summary>
    [Fact]
    public void AccountBindThenEditHeadPortraitAndShowArea()
    {
        Game.Boot();
        var main = Game.Main();
        main.SetAccountInfo();
        // Prefixing the user id gives a name that is alphanumeric and not already used by another
        // account.
        string name = "p" + UserProfile.Instance().UserID;
        Scenes.Find("MainInterface/Panel-Interface/Account/Input-Password").GetComponent<UIInput>().value = "123456";
        Scenes.Find("MainInterface/Panel-Interface/Account/Input-UserName").GetComponent<UIInput>().value = name;
        Scenes.Find("MainInterface/Panel-Interface/Account/Input-Mailbox").GetComponent<UIInput>().value = "a@b.cn";
        main.SendAccountInfo();
        Assert.True(Game.Run(5, () => UserProfile.Instance().IsBind));
        Assert.Equal(name, UserProfile.Instance().Account);

        Scenes.Find("MainInterface/Panel-Interface/Account/Input-Age").GetComponent<UIInput>().value = "20";
        Scenes.Find("MainInterface/Panel-Interface/Account/Gender/Toggle-man").GetComponent<UIToggle>().value = false;
        // A second send after binding saves age and gender only; the bound name input then has its
        // collider disabled and the account popup shows the new name.
        main.SendAccountInfo();
        Assert.True(Game.Run(5, () => UserProfile.Instance().Age == 20));
        Assert.False(UserProfile.Instance().Gender);
        Assert.True(Scenes.Find("MainInterface/Panel-Interface/Account/Gender/Toggle-woman").GetComponent<UIToggle>().value);
        Assert.False(Scenes.Find("MainInterface/Panel-Interface/Account/Input-UserName").GetComponent<BoxCollider>().enabled);
        Assert.Equal(name, Scenes.Find("MainInterface/Panel-Interface/Account/CurrentCccount/Popup List").GetComponent<UIPopupList>().value);

        // Choosing Button-2 sets the profile portrait to 2 and the account sprite name to "2".
        main.SelectHeadPortrait(Scenes.Find("MainInterface/Panel-Interface/SelectHead/Button-2/Sprite").GetComponent<UISprite>());
        Assert.Equal(2, UserProfile.Instance().HeadPortrait);
        Assert.Equal("2", Scenes.Find("MainInterface/Panel-Interface/Account/HeadPortrait/Sprite").GetComponent<UISprite>().spriteName);
        var showArea = Scenes.Find("MainInterface/Panel-Interface/Account/HeadPortrait/Toggle").GetComponent<UIToggle>();
        showArea.value = true;
        main.SetShowArea(showArea);
        Assert.Equal("深圳", Game.Label("MainInterface/Panel-Interface/Account/HeadPortrait/Flag/Label").text);
        // GerUserInfo runs first; then the raw request 1202 for this user must return face "2", so
        // the portrait was stored on the server.
        main.GerUserInfo();
        Game.Run(1);
        Assert.Equal("2", (string)Game.Raw(1202, new { id = long.Parse(UserProfile.Instance().UserID), session = new Guid(UserProfile.Instance().Session), user = long.Parse(UserProfile.Instance().UserID) })["face"]);
    }

    [Fact]
    public void SettingsAreReadAndSavedAndTheMusicFollows()
    {
        Game.Boot();
        var main = Game.Main();
        // SetPanel is switched on before GetSetInfo fills its toggles; SetSetInfo switches it off
        // again.
        Scenes.Find("MainInterface/Panel-Main/SetPanel").SetActive(true);
        main.GetSetInfo();
        Assert.True(Scenes.Find("MainInterface/Panel-Main/SetPanel/Music/Toggle2").GetComponent<UIToggle>().value);
        Assert.True(GameObject.Find("BgMusic") != null);
        // Music off, move toggle 1 off and network toggle 2 on in place of toggle 3 must save 2 as
        // both the move type and the network type, and stop the background music.
        Scenes.Find("MainInterface/Panel-Main/SetPanel/Music/Toggle2").GetComponent<UIToggle>().value = false;
        Scenes.Find("MainInterface/Panel-Main/SetPanel/MoveType/Toggle1").GetComponent<UIToggle>().value = false;
        Scenes.Find("MainInterface/Panel-Main/SetPanel/NetworkType/Toggle3").GetComponent<UIToggle>().value = false;
        Scenes.Find("MainInterface/Panel-Main/SetPanel/NetworkType/Toggle2").GetComponent<UIToggle>().value = true;
        main.SetSetInfo();
        Game.Run(0.1f);
        Assert.False(Scenes.Find("SoundManager/BgMusic").activeSelf);
        Assert.Equal(2, UserProfile.Instance().MoveType);
        Assert.Equal(2, UserProfile.Instance().NetworkType);
        Assert.False(Scenes.Find("MainInterface/Panel-Main/SetPanel").activeSelf);
    }

    /// <summary>
    /// Checks that the nickname is saved, and that a failed room join ends back on MainInterface
    /// with the error panel, which can be closed.
    /// </summary>
    [Fact]
    public void NicknameIsSavedAndAFailedJoinShowsTheErrorPanel()
    {
        Game.Boot();
        var main = Game.Main();
        main.nickName.value = "星星";
        main.SetNickName();
        // A second UserProfile that loads from storage shows that the nickname was saved, not only
        // set in memory.
        var saved = new GameObject("Saved").AddComponent<UserProfile>();
        saved.LoadAllData();
        Assert.Equal("星星", saved.Nickname);

        // Game.Raw sends request 1103 with this player's name and password just before SelectRoom;
        // the join then fails with the error panel open.
        Game.Raw(1103, new { name = UserProfile.Instance().Account, pass = UserProfile.Instance().Password });
        main.SelectRoom();
        Assert.True(Game.Run(5, () => Application.loadedLevelName == "MainInterface" && Scenes.Find("MainInterface/Panel-Error").activeSelf));
        Assert.Equal("服务器正在神游中，无法连接", Game.Label("MainInterface/Panel-Error/Label-Message").text);
        // main is looked up again by object name before closing the error panel, which must clear
        // the profile's error flag.
        main = GameObject.Find("MainInterface").GetComponent<MainInterface>();
        main.CloseErrorPlane(Scenes.Find("MainInterface/Panel-Error"));
        Assert.False(UserProfile.Instance().IsError);
    }
}

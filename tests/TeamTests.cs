/*
 * Tests team play between this client and guest peers. A Peer sends numbered messages and reads
 * the ones addressed to it, so each test plays one side through MainInterface calls and the other
 * through Peer.Send and Peer.Read. Team UI results are checked in the TeamWindow grid, where child
 * 0 is this client's row and child 1 is the other member. Captain builds the common start: follow
 * the peer, create a team and invite the peer, after which the peer's Read(5211) returns the
 * invitation.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class TeamTests
{
    /// <summary>
    /// Path prefix of the team window, joined to child names in the lookups below.
    /// </summary>
    const string Team = "MainInterface/Panel-Team/TeamWindow/";

    static Transform Grid() { return Scenes.Find(Team + "ScrollView/Grid").transform; }

    static GameObject At(string path) { return Scenes.Find(path); }

    /// <summary>The client creates a team and invites the peer (whom it follows) from the invitation list.</summary>
    static MainInterface Captain(Peer peer)
    {
        var main = Game.Main();
        main.GerUserInfo();
        // The account is typed into the input, and AddAttentionForAccount then reads it from the
        // input's label; the half second lets the follow be processed before the team is created.
        At("MainInterface/Panel-Relation/AddFriend/Input-Account").GetComponent<UIInput>().value = peer.account;
        main.AddAttentionForAccount(Game.Label("MainInterface/Panel-Relation/AddFriend/Input-Account/Label"));
        Game.Run(0.5f);
        main.CreateTeam(At(Team + "Button-PlayGame"), At(Team + "Button-Invitation"));
        // A non-empty TeamId is the sign that the team now exists.
        Assert.True(Game.Run(5, () => UserProfile.Instance().TeamId != Guid.Empty));
        main.OpenInvitationWindow(At("MainInterface/Panel-Team/TeamWindow"), At("MainInterface/Panel-Team/InvitationWindow"));
        var list = At("MainInterface/Panel-Team/InvitationWindow/ScrollView/Grid").transform;
        // The invitation list must hold exactly one entry, the followed peer, which the click
        // below selects before SendTeamInvite.
        Assert.True(Game.Run(5, () => list.childCount == 1));
        Assert.Equal(peer.account, list.GetChild(0).Find("Label-Account").GetComponent<UILabel>().text);
        UIEventListener.Get(list.GetChild(0).gameObject).onClick(list.GetChild(0).gameObject);
        main.SendTeamInvite(At("MainInterface/Panel-Team/TeamWindow"), At("MainInterface/Panel-Team/InvitationWindow"));
        return main;
    }

    [Fact]
    public void CaptainInvitesASelectedFriendAndSeesHimJoin()
    {
        Game.Boot();
        using (var peer = Peer.Guest("小B"))
        {
            var main = Captain(peer);
            // The captain's account followed by the title suffix.
            Assert.Equal(UserProfile.Instance().Account + "的队伍", Game.Label(Team + "Label-Title").text);
            var invite = peer.Read(5211);
            Assert.Equal(UserProfile.Instance().Nickname, (string)invite["nick"]);
            Assert.True(At(Team + "Button-PlayGame").activeSelf);

            // The peer accepts with the team id taken from the invitation it read.
            peer.Send(5113, new { team = (Guid)invite["team"], request = true }, 5113);
            // The count label shows members against a maximum of five.
            Assert.True(Game.Run(5, () => Game.Label(Team + "Label-Number").text == "(2/5)"));
            Assert.Equal("小B", Grid().GetChild(1).Find("Label-NickName").GetComponent<UILabel>().text);
        }
    }

    [Fact]
    public void InvitesQueueTheRefusedOneGivesWayToTheNextAndAcceptingShowsTheTeam()
    {
        Game.Boot();
        var main = Game.Main();
        using (var first = Peer.Guest("甲"))
        using (var second = Peer.Guest("乙"))
        {
            // The UserID string is parsed because the peers name invitees by numeric id.
            long me = long.Parse(UserProfile.Instance().UserID);
            // Each peer sends 5111 before 5112; the 5112 sent by a peer, naming this client's id,
            // brings up an invitation.
            first.Send(5111, new { }, 5111);
            second.Send(5111, new { }, 5111);
            var message = Game.Label("MainInterface/InviteMessage/Label-Message");
            var invite = At("MainInterface/InviteMessage").GetComponent<InviteMessage>();
            first.Send(5112, new { user = new[] { me } });
            Assert.True(Game.Run(5, () => message.text.StartsWith("甲")));
            Game.Run(0.2f);
            second.Send(5112, new { user = new[] { me } });
            // The second invitation arrives while the first is still shown, so it waits in
            // inviteQueue.
            Assert.True(Game.Run(5, () => invite.inviteQueue.Count == 1));
            Game.Run(0.2f);
            Assert.StartsWith("甲", message.text);
            // Refusing the shown invitation brings up the queued one.
            invite.NoButton();
            Assert.StartsWith("乙", message.text);

            // 队列空时拒绝：收回，再来的邀请再拒绝也收回
            for (int i = 0; i < 2; i++)
            {
                invite.NoButton();
                // 2.1 fast-forwarded seconds give the panel time to return to startPos.
                Game.Fast(2.1f);
                Assert.Equal(invite.startPos, invite.transform.localPosition);
                second.Send(5112, new { user = new[] { me } });
                Assert.True(Game.Run(5, () => invite.transform.localPosition != invite.startPos));
            }

            invite.OkButton();
            // Accepting joins the second peer's team as a member, and that peer then reads 5212
            // carrying this client's id.
            main.AnswerTeamInvite();
            // Here the title uses the captain peer's nickname.
            Assert.True(Game.Run(5, () => Game.Label(Team + "Label-Title").text == second.nick + "的队伍"));
            Assert.Equal(second.account, Grid().GetChild(1).Find("Label-Account").GetComponent<UILabel>().text);
            Assert.False(UserProfile.Instance().IsCaptain);
            Assert.Equal(me, (long)second.Read(5212)["id"]);
        }
    }

    [Fact]
    public void NicknamesInTheTeamReachTheOther()
    {
        Game.Boot();
        using (var peer = Peer.Guest("小B"))
        {
            var main = Captain(peer);
            peer.Send(5113, new { team = (Guid)peer.Read(5211)["team"], request = true }, 5113);
            // Two grid rows mean the peer has joined.
            Assert.True(Game.Run(5, () => Grid().childCount == 2));

            // A nickname the peer sends must replace its row label.
            peer.Send(5114, new { nick = "大B" });
            Assert.True(Game.Run(5, () => Grid().GetChild(1).Find("Label-NickName").GetComponent<UILabel>().text == "大B"));

            var own = Grid().GetChild(0).Find("NickName");
            own.Find("Input-NickName").GetComponent<UIInput>().value = "队长";
            // Confirming this client's own nickname must send it to the peer as message 5213.
            UIEventListener.Get(own.Find("Button-OK").gameObject).onClick(own.Find("Button-OK").gameObject);
            Assert.Equal("队长", (string)peer.Read(5213)["nick"]);

            // The random nickname must change the profile's Nickname and fill the input with it.
            UIEventListener.Get(own.Find("Button-RandomNick").gameObject).onClick(own.Find("Button-RandomNick").gameObject);
            Assert.NotEqual("队长", UserProfile.Instance().Nickname);
            Assert.Equal(UserProfile.Instance().Nickname, own.Find("Input-NickName").GetComponent<UIInput>().value);
        }
    }

    [Fact]
    public void QuittingAsMemberOrCaptainAndTeamPlay()
    {
        Game.Boot();
        using (var peer = Peer.Guest("小B"))
        {
            var main = Captain(peer);
            peer.Send(5113, new { team = (Guid)peer.Read(5211)["team"], request = true }, 5113);
            Assert.True(Game.Run(5, () => Grid().childCount == 2));
            // The member quits with 5115, leaving only this client's row.
            peer.Send(5115, new { }, 5115);
            Assert.True(Game.Run(5, () => Grid().childCount == 1));

            main.OpenInvitationWindow(At("MainInterface/Panel-Team/TeamWindow"), At("MainInterface/Panel-Team/InvitationWindow"));
            Game.Run(1);
            var list = At("MainInterface/Panel-Team/InvitationWindow/ScrollView/Grid").transform;
            // After the quit the peer is again the first entry in the invitation list, so it can
            // be invited a second time.
            UIEventListener.Get(list.GetChild(0).gameObject).onClick(list.GetChild(0).gameObject);
            main.SendTeamInvite(At("MainInterface/Panel-Team/TeamWindow"), At("MainInterface/Panel-Team/InvitationWindow"));
            peer.Send(5113, new { team = (Guid)peer.Read(5211)["team"], request = true }, 5113);
            Assert.True(Game.Run(5, () => Grid().childCount == 2));
            // Starting team play must send the peer 5121 with result "0" and 5101 marked as a team
            // game, then load MainGame2D with IsTeam set.
            main.PlayTeamGame();
            Assert.Equal("0", (string)peer.Read(5121)["result"]);
            Assert.True((bool)peer.Read(5101)["isTeam"]);
            Assert.True(Game.Run(5, () => Application.loadedLevelName == "MainGame2D" && UserProfile.Instance().IsTeam));
        }
    }

    [Fact]
    public void TheCaptainQuittingClosesTheMembersTeam()
    {
        Game.Boot();
        var main = Game.Main();
        using (var captain = Peer.Guest("甲"))
        {
            captain.Send(5111, new { }, 5111);
            captain.Send(5112, new { user = new[] { long.Parse(UserProfile.Instance().UserID) } });
            Assert.True(Game.Run(5, () => Game.Label("MainInterface/InviteMessage/Label-Message").text.StartsWith("甲")));
            main.AnswerTeamInvite();
            // Accepting the invitation switches the interface state to Team.
            Assert.True(Game.Run(5, () => MainInterfaceState.interfaceState == MainInterfaceState.InterfaceState.Team));
            Game.Fast(1);
            // The captain peer's 5116 must end the team and return the interface to the Main
            // state.
            captain.Send(5116, new { }, 5116);
            Assert.True(Game.Run(5, () => MainInterfaceState.interfaceState == MainInterfaceState.InterfaceState.Main));
        }
    }
}

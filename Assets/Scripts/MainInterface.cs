/*
 * Runs the main menu scene. It fades stacked panels in and out, and it fills the profile, relation
 * list, ranking, match history, team, invitation and account views from server replies. Start
 * subscribes one handler to each ClientManage event, and OnDestroy removes the same set, so every
 * reply reaches the UI through one of these callbacks. Button handlers send requests through
 * clientManage and read or save the UserProfile singleton. The matching callback later builds rows
 * from Resources prefabs into NGUI grids. Paged lists keep skip and row counters in fields, and
 * OpenPlane and ClosePlane keep interfacePlane and MainInterfaceState.interfaceState in step for
 * the other handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using DotServer.Model;

/// <summary>
/// Needs a scene object named ClientManage that carries a ClientManage component, because Start
/// looks it up by name and every handler here depends on it. Inspector fields must point at the
/// named child hierarchy, since most methods find labels and sprites by fixed child names.
/// </summary>
public class MainInterface : MonoBehaviour
{
    public enum InterfaceAnimation
    {
        FadeInFadeOut

    }

    /// <summary>
    /// The bottom entry of interfacePlane, pushed in Start. Every fade pairs the top panel with the
    /// one beneath it, so this panel is what the first opened panel fades over.
    /// </summary>
    public UIPanel mainPanel;
    /// <summary>
    /// 本地数据处理
    /// </summary>
    UserProfile userProfile;
    BasicProfile basicProfile;

    public UIInput nickName;

    public bool isSelectRoom;

    ClientManage clientManage;

    bool startInitLock;

    int otherInfoLock;

    /// <summary>
    /// Stack of open panels, where the last entry is the visible one. InterfaceAnim fades the last
    /// two entries and removes the last one only after a closing fade has finished.
    /// </summary>
    List<UIPanel> interfacePlane = new List<UIPanel>();

    /// <summary>
    /// Number of match rows already loaded into whichever match grid is active. It is passed as the
    /// second argument of SendUserMathch when the next page is requested, and it is reset to 0
    /// whenever a match grid is cleared.
    /// </summary>
    int userMatchItem;

    /// <summary>
    /// True when otherID has moved to a player whose match history is not loaded yet.
    /// OpenUserMathch reloads the other-player grid only while this is set, then clears it, so
    /// switching tabs for the same player does not send a new request.
    /// </summary>
    bool updateOtherID = true;

    [SerializeField]
    InterfaceMessage iterfaceMesssage;

    bool userMatchToEnd;

    /// <summary>
    /// Id of the player shown in the other-player panel, and also the player whose match history
    /// the scroll handler pages through. OpenUsergGameRecord sets it to the user's own id. It
    /// starts at 0, so the first id opened always counts as new.
    /// </summary>
    long otherID;

    [SerializeField]
    UIGrid userMatchNguiGrid;

    [SerializeField]
    UIGrid otherUserMatchGrid;

    [SerializeField]
    UIScrollView userMatchUIScrollView;

    [SerializeField]
    UIScrollView otherUserMatchUIScrollView;

    [SerializeField]
    GameObject userMatchPrefab;

    /// <summary>
    /// Index 0 is the period, set by the Day, Week and Totle buttons to 1 to 3. Index 1 is the
    /// category, set by the Evildoer, Fans, Praise and Top buttons to 1 to 4. GetTopList packs them
    /// as tens and units of one byte.
    /// </summary>
    int[] topListType = { 1, 1 };

    /// <summary>
    /// Rows shown so far across all loaded ranking pages. It numbers the rank label and is reset
    /// only when the ranking type changes.
    /// </summary>
    int topListItem;
    /// <summary>
    /// Offset for the next ranking request, copied from each non-empty reply.
    /// </summary>
    int topListSkip;

    long topeListOtherID;

    [SerializeField]
    UIGrid topListGrid;

    [SerializeField]
    UIScrollView topListScrollView;

    [SerializeField]
    UIPanel errorPanel;

    [SerializeField]
    Transform userInterfaceTransform;

    [SerializeField]
    Transform accountTransform;

    [SerializeField]
    Transform setPanelTransform;

    [SerializeField]
    Transform friendContent;
    [SerializeField]
    UILabel pageLabel;
    /// <summary>
    /// Entries 0 to 3 are the relation tab highlights, chosen by selectSocialType. Entries 4 and 5
    /// are switched as a pair whenever the other-player panel opens on its personal-data view.
    /// </summary>
    [SerializeField]
    UISprite[] relationSelectButton;

    [SerializeField]
    Transform personalDataTransform;

    [SerializeField]
    Transform gameRecordTransform;

    [SerializeField]
    UIPanel otherInfoPanel;

    [SerializeField]
    UIPanel teamPanel;

    [SerializeField]
    Transform teamFatherTransform;

    /// <summary>
    /// Offset for the next invitable-player page, copied from each non-empty reply.
    /// </summary>
    int invitationSkip;
    /// <summary>
    /// Running count used only to name invitation rows. OpenInvitationWindow does not reset it.
    /// </summary>
    int invitationListItem;

    [SerializeField]
    UIGrid invitationGrid;

    [SerializeField]
    UIScrollView invitationScrollView;

    [SerializeField]
    UIGrid teamGrid;

    [SerializeField]
    UIScrollView teamScrollView;

    int teamCount;

    [SerializeField]
    InviteMessage inviteMessage;

    [SerializeField]
    WaitingPlayTeam waitingPlayTeam;

    float lltime;
    bool llLock;

    /// <summary>
    /// Caches both profile singletons and registers the event handlers before anything else reads
    /// clientManage. The relation slots are blanked and disabled before any list arrives.
    /// </summary>
    void Start()
    {
        userProfile = UserProfile.Instance();
        basicProfile = BasicProfile.Instance();

        clientManage = GameObject.Find("ClientManage").GetComponent<ClientManage>();

        clientManage.EventSetUserInfo += SetUserInfo;
        clientManage.EventSetSocialListInfo += SetSocialListInfo;
        clientManage.EventSetOtherUserInfo += SetOtherUserInfo;
        clientManage.EventSetUserMatchInfo += SetUserMatchInfo;
        clientManage.EventOpenMessage += OpenMessage;
        clientManage.EventSetTopList += SetTopList;
        clientManage.EventOpenCreateTeamWindow += OpenCreateTeamWindow;
        clientManage.EventUpdateGroupList += UpdateGroupList;
        clientManage.EventOpenTeamRequest += OpenTeamRequest;
        clientManage.EventSetTeamBcinvitet += SetTeamBcinvitet;
        clientManage.EventSetWaitingPlayGame += SetWaitingPlayGame;
        clientManage.EventSetTeamBcrequest += SetTeamBcrequest;
        clientManage.EventSetTeamBcnick += SetTeamBcnick;
        clientManage.EventQuitTeam += SetQuitTeam;
        clientManage.EventSetAccountInfo += SetAccountInfo;

        SocialListEmpty();

        nickName.label.text = userProfile.Nickname;

        // Pushed first so the panel stack is never empty when the first OpenPlane fades its panel
        // over this one.
        interfacePlane.Add(mainPanel);

        // The error stays flagged in the profile until CloseErrorPlane clears and saves IsError,
        // so it is shown again each time this scene starts.
        if (userProfile.IsError)
        {
            OpenErrorPlane(userProfile.ErrorDate, userProfile.ErrorTitle);
        }

        // Both match scroll views share one handler, which picks the grid to page from the current
        // interfaceState.
        userMatchUIScrollView.onDragFinished += OnUserMatchTurnPage;
        otherUserMatchUIScrollView.onDragFinished += OnUserMatchTurnPage;
        topListScrollView.onDragFinished += OnTopListTurnPage;
        invitationScrollView.onDragFinished += OnInvitationListTurnPage;

        // The main panel fades in from whatever alpha it had when the scene loaded.
        StartCoroutine(StartWindows());
    }

    /// <summary>
    /// Adds each frame's time to the main panel's alpha until the total reaches 1, which gives a
    /// fade of about one second. At 60 frames per second each step adds about 0.017, and the last
    /// step can leave alpha a little above 1.
    /// </summary>
    IEnumerator StartWindows()
    {
        float time = 0;
        while (time < 1)
        {
            time += Time.deltaTime;
            mainPanel.alpha = time;
            yield return 0;
        }
    }

    void Update()
    {
        // clientManage raises this flag and leaves the scene change to this object. The flag is
        // cleared before the load so the change is requested only once.
        if (clientManage.isLoadLevel)
        {
            clientManage.isLoadLevel = false;
            Application.LoadLevel(clientManage.loadLevelName);
        }

        // Escape quits only from the Main state. On any other screen this method ignores the key.
        if (Input.GetKeyDown(KeyCode.Escape) && MainInterfaceState.interfaceState == MainInterfaceState.InterfaceState.Main)
        {
            // On Android, a method on the current Unity activity is called with this object's name
            // and a callback method name before Application.Quit runs.
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                currentActivity.Call("yijie_exit", transform.name, "YiJieExit");
            }

            Application.Quit();
        }
    }

    /// <summary>
    /// Removes every handler that Start added, so events raised after this object is destroyed no
    /// longer reach it or its scroll views.
    /// </summary>
    void OnDestroy()
    {
        clientManage.EventSetUserInfo -= SetUserInfo;
        clientManage.EventSetSocialListInfo -= SetSocialListInfo;
        clientManage.EventSetOtherUserInfo -= SetOtherUserInfo;
        clientManage.EventSetUserMatchInfo -= SetUserMatchInfo;
        clientManage.EventOpenMessage -= OpenMessage;
        clientManage.EventSetTopList -= SetTopList;
        clientManage.EventUpdateGroupList -= UpdateGroupList;
        clientManage.EventOpenCreateTeamWindow -= OpenCreateTeamWindow;
        clientManage.EventSetTeamBcrequest -= SetTeamBcrequest;

        userMatchUIScrollView.onDragFinished -= OnUserMatchTurnPage;
        otherUserMatchUIScrollView.onDragFinished -= OnUserMatchTurnPage;
        topListScrollView.onDragFinished -= OnTopListTurnPage;
        invitationScrollView.onDragFinished -= OnInvitationListTurnPage;

        clientManage.EventOpenTeamRequest -= OpenTeamRequest;
        clientManage.EventSetTeamBcinvitet -= SetTeamBcinvitet;
        clientManage.EventSetWaitingPlayGame -= SetWaitingPlayGame;
        clientManage.EventSetTeamBcnick -= SetTeamBcnick;
        clientManage.EventQuitTeam -= SetQuitTeam;
        clientManage.EventSetAccountInfo -= SetAccountInfo;
    }

    /// <summary>
    /// Tells the server whether the leaving user is the captain. SetQuitTeam handles EventQuitTeam.
    /// </summary>
    public void QuitTeam()
    {
        clientManage.SendQuitTeam(userProfile.IsCaptain);
    }

    /// <summary>
    /// If the departing id is the user's own, the top panel is closed. Otherwise only the first
    /// team row whose Label-Id text equals the id is destroyed, and the member count is refreshed.
    /// For example, id "1002" removes the row showing 1002 and leaves the rest.
    /// </summary>
    public void SetQuitTeam(string id)
    {
        if (id == userProfile.UserID)
        {
            ClosePlane();
        }
        else
        {
            foreach (Transform item in teamFatherTransform)
            {
                UILabel teamId = item.FindChild("Label-Id").GetComponent<UILabel>();
                if (teamId.text == id)
                {
                    NGUITools.Destroy(item.gameObject);
                    break;
                }
            }

            // The grid is re-laid out so the remaining rows close the gap.
            teamGrid.repositionNow = true;

            // Shows the grid's child count over five, for example "(3/5)" with three rows.
            teamTitleNumber.text = "(" + teamGrid.transform.childCount + "/5)";
        }
    }

    /// <summary>
    /// Sends the start request and stores the loading text and target scene name in PlayerPrefs
    /// under loadLableText and loadedLevelName. Then it loads MainGame2D.
    /// </summary>
    public void PlayTeamGame()
    {
        clientManage.PlayTeamGame();

        PlayerPrefs.SetString("loadLableText", "正在匹配游戏");
        PlayerPrefs.SetString("loadedLevelName", "MainGame2D");

        Application.LoadLevel("MainGame2D");

        // Application.LoadLevel does not end this method, so the flag is still set on clientManage
        // after the load is requested.
        clientManage.waitGamePlay = true;
    }

    /// <summary>
    /// Handler for EventSetWaitingPlayGame, which only forwards to waitingPlayTeam.
    /// </summary>
    private void SetWaitingPlayGame() //deng dai
    {
        waitingPlayTeam.WaitingPlay();
    }

    /// <summary>
    /// Compares each team row's Label-Id text with the id turned into a string. There is no break,
    /// so every matching row gets the new nickname, and each comparison is logged.
    /// </summary>
    public void SetTeamBcnick(TeamBcnick teamBcnick)
    {
        foreach (Transform item in teamFatherTransform)
        {
            Debug.Log(item.FindChild("Label-Id").GetComponent<UILabel>().text + "  " + teamBcnick.id);
            if (item.FindChild("Label-Id").GetComponent<UILabel>().text == teamBcnick.id.ToString())
            {
                UILabel teamNick = item.FindChild("Label-NickName").GetComponent<UILabel>();
                teamNick.text = teamBcnick.nick;
            }
        }
    }

    /// <summary>
    /// obj is the button that was clicked. The first UIInput under its parent receives a random
    /// nickname from the ConfigurationFile object, found by name, and that input's value is then
    /// saved as the user's nickname.
    /// </summary>
    public void GetTeamBcnick(GameObject obj)
    {
        UIInput teamInput = obj.transform.parent.GetComponentInChildren<UIInput>();
        GameObject.Find("ConfigurationFile").GetComponent<ConfigurationFile>().GetRandomNickname(teamInput);
        userProfile.Nickname = teamInput.value;
        userProfile.SaveAllData();
    }

    /// <summary>
    /// The inviter's nickname and the user's current TeamId are queued on
    /// inviteMessage.inviteQueue, so several invitations that arrive together wait in order instead
    /// of replacing each other.
    /// </summary>
    private void SetTeamBcinvitet(string nick)
    {
        inviteMessage.inviteQueue.Enqueue(new InviteMessage.InviteData()
        {
            nickName = nick,
            teamID = userProfile.TeamId
        });
    }

    /// <summary>
    /// Requests the next page of invitable players from the offset the last reply gave.
    /// </summary>
    private void GetInvitationList()
    {
        clientManage.GetInvitationPlayer(invitationSkip);
    }

    /// <summary>
    /// UpdateScrollbars refreshes the scroll view's bounds first, so the constraint offset is
    /// measured on the current content. A y of zero or less at the lower bound is taken as the
    /// bottom, and each drag that ends there asks for one more page.
    /// </summary>
    void OnInvitationListTurnPage()
    {
        invitationScrollView.UpdateScrollbars(true);
        Vector3 constraint = invitationScrollView.panel.CalculateConstrainOffset(invitationScrollView.bounds.min, invitationScrollView.bounds.min);
        if (constraint.y <= 0)
        {

            GetInvitationList();
        }
    }

    /// <summary>
    /// Toggles the row's Sprite-Ok mark. SendTeamInvite reads that sprite's enabled flag as the
    /// selection, so no other selection state exists.
    /// </summary>
    private void SelectPlayer(GameObject go)
    {
        Transform selectTransform = go.transform.FindChild("Sprite-Ok");

        UISprite selectSprite = selectTransform.GetComponent<UISprite>();

        selectSprite.enabled = !selectSprite.enabled;
    }

    /// <summary>
    /// Has two meanings. In the team window it leaves the team and puts the saved nickname back
    /// into nickInput. In the invitation window it returns to the team window without sending
    /// anything.
    /// </summary>
    public void TeamGoToBack(GameObject teamWindow, GameObject InvitationWindow, UIInput nickInput)
    {
        if (teamWindow.active)
        {
            QuitTeam();

            nickInput.value = userProfile.Nickname;
        }
        else
        {
            teamWindow.SetActive(true);
            InvitationWindow.SetActive(false);
        }
    }

    /// <summary>
    /// UserID must parse as a long and Session as a Guid, or building the request throws before
    /// anything is sent.
    /// </summary>
    public void SendTeamInvite(GameObject teamWin, GameObject invitWin)
    {
        TeamInvite teamInvite = new TeamInvite()
        {
            id = long.Parse(userProfile.UserID),
            session = new Guid(userProfile.Session),
            team = userProfile.TeamId,
            user = new List<long>()
        };

        // Collects the Label-Id of every row whose check mark is shown. For example, three rows
        // with two checked send two ids.
        foreach (UnityEngine.Transform item in invitationGrid.transform)
        {
            UISprite invitationSelect = item.FindChild("Sprite-Ok").GetComponent<UISprite>();
            if (invitationSelect.enabled)
            {
                UILabel id = item.FindChild("Label-Id").GetComponent<UILabel>();
                teamInvite.user.Add(long.Parse(id.text));
            }
        }

        // With nothing checked no request is sent, but the view still returns to the team window.
        if (teamInvite.user.Count > 0)
        {
            clientManage.SendTeamInvite(teamInvite);
        }

        teamWin.SetActive(true);
        invitWin.SetActive(false);
    }

    public void AnswerTeamInvite()
    {
        clientManage.AnswerTeamInvite();
    }

    /// <summary>
    /// obj is the OK button. The text of its sibling Input-NickName label is sent with the user's
    /// id, session and team id.
    /// </summary>
    public void TeamModifyNick(GameObject obj)
    {
        UILabel nickLable = obj.transform.parent.FindChild("Input-NickName").GetComponent<UIInput>().label;

        UserNickInTeam teamModifyNick = new UserNickInTeam()
        {
            id = long.Parse(userProfile.UserID),
            nick = nickLable.text,
            session = new Guid(userProfile.Session),
            team = userProfile.TeamId
        };

        clientManage.SendTeamModifyNick(teamModifyNick);
    }

    /// <summary>
    /// Shows the team owner's account followed by a fixed suffix. teamTitleNumber shows the member
    /// count out of five.
    /// </summary>
    [SerializeField]
    UILabel teamTitle;
    [SerializeField]
    UILabel teamTitleNumber;

    /// <summary>
    /// Handler for EventSetTeamBcrequest. It appends one other-member row built from the "Item
    /// Team(2)" prefab and fills its account, face, gender, nickname and id. Then it re-lays out
    /// the grid and refreshes the count.
    /// </summary>
    private void SetTeamBcrequest(TeamBcrequest teamBcrequest)
    {
        GameObject teamOtherPrefabs = (GameObject)Resources.Load("Scroll View Item/Item  Team(2)");

        GameObject teamOtherItems = NGUITools.AddChild(teamGrid.gameObject, teamOtherPrefabs);

        teamOtherItems.name = teamOtherItems.transform.childCount.ToString();

        UILabel teamOtherAcc = teamOtherItems.transform.FindChild("Label-Account").GetComponent<UILabel>();
        teamOtherAcc.text = teamBcrequest.account;
        UISprite[] teamOtherSprites = teamOtherItems.transform.GetComponentsInChildren<UISprite>();
        // Face and sex values are used directly as sprite names, so face 3 shows the sprite named
        // "3".
        foreach (UISprite item in teamOtherSprites)
        {
            switch (item.transform.name)
            {
                case "Sprite-HeadFace":
                    item.spriteName = teamBcrequest.face.ToString();
                    break;
                case "Sprite-Gender":
                    item.spriteName = teamBcrequest.sex.ToString();
                    break;
            }
        }
        UILabel teamNick = teamOtherItems.transform.FindChild("Label-NickName").GetComponent<UILabel>();
        teamNick.text = teamBcrequest.nick;

        teamOtherItems.transform.FindChild("Label-Id").GetComponent<UILabel>().text = teamBcrequest.id.ToString();

        teamGrid.repositionNow = true;

        teamTitleNumber.text = "(" + teamGrid.transform.childCount + "/5)";

        // The prefab loaded from Resources is no longer needed once it has been instantiated, so
        // unused assets are released.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Switches from the team window to the invitation window, clears the rows it showed before and
    /// requests the first page. UpdateGroupList then sets invitationSkip from the reply.
    /// </summary>
    public void OpenInvitationWindow(GameObject teamWin, GameObject invitWin)
    {

        teamWin.SetActive(false);
        invitWin.SetActive(true);
        invitationGrid.transform.DestroyChildren();

        clientManage.GetInvitationPlayer(0);


    }

    /// <summary>
    /// Handler for EventOpenTeamRequest, run when the user joins another player's team. It hides
    /// the captain-only buttons, opens the team panel, builds the user's own editable row, and then
    /// adds one row for each member in the reply.
    /// </summary>
    public void OpenTeamRequest(TeamRequestCallBack teamRequestCallBack)
    {
        // Find returns null for a missing child, and reading gameObject from it throws. The catch
        // lets the panel build anyway, though a missing play button leaves the invitation button
        // visible.
        try
        {
            teamFatherTransform.Find("Button-PlayGame").gameObject.SetActive(false);
            teamFatherTransform.Find("Button-Invitation").gameObject.SetActive(false);
        }
        catch (Exception) { }
        // OpenPlane does nothing while a fade runs, but the rows below are still rebuilt.
        OpenPlane(teamPanel);

        teamTitle.text = teamRequestCallBack.master + "的队伍";
        teamGrid.transform.DestroyChildren();
        GameObject teamSelf = (GameObject)Resources.Load("Scroll View Item/Item  Team(1)");
        GameObject teamItem = NGUITools.AddChild(teamGrid.gameObject, teamSelf);
        teamItem.name = "Item(0)";
        // Reset to the single own row. Nothing in this class reads teamCount.
        teamCount = 1;

        // The nickname OK and random buttons inside the user's own row are wired each time the row
        // is created. Each row is a new instance, so handlers do not pile up.
        UIEventListener.Get(teamItem.transform.FindChild("NickName").FindChild("Button-OK").gameObject).onClick +=
            (gameObject) => TeamModifyNick(gameObject);
        UIEventListener.Get(teamItem.transform.FindChild("NickName").FindChild("Button-RandomNick").gameObject).onClick +=
    (gameObject) => GetTeamBcnick(gameObject);

        UILabel teamAccount = teamItem.transform.FindChild("Label-Account").GetComponent<UILabel>();
        teamAccount.text = userProfile.Account;
        UISprite[] infoSprites = teamItem.transform.GetComponentsInChildren<UISprite>();
        foreach (UISprite item in infoSprites)
        {
            switch (item.transform.name)
            {
                case "Sprite-HeadFace":
                    item.spriteName = userProfile.HeadPortrait.ToString();
                    break;
                case "Sprite-Gender":
                    item.spriteName = userProfile.Gender.ToString();
                    break;
            }
        }


        UIInput teamNick = teamItem.transform.FindChild("NickName").FindChild("Input-NickName").GetComponent<UIInput>();
        teamNick.value = userProfile.Nickname;
        teamItem.transform.FindChild("Label-Id").GetComponent<UILabel>().text = userProfile.UserID;

        teamGrid.repositionNow = true;

        // The variable is reused to hold the member prefab, not a row.
        teamItem = (GameObject)Resources.Load("Scroll View Item/Item  Team(2)");
        for (int i = 0; i < teamRequestCallBack.users.Count; i++)
        {
            GameObject obj = NGUITools.AddChild(teamGrid.gameObject, teamItem);
            // Named from the grid's child count after the row is added. With the user's own row
            // already there, the first member becomes Item2 and the second Item3.
            obj.name = "Item" + teamGrid.transform.childCount;
            UILabel otherAccount = obj.transform.FindChild("Label-Account").GetComponent<UILabel>();
            otherAccount.text = teamRequestCallBack.users[i].account;

            UISprite[] sprites = obj.transform.GetComponentsInChildren<UISprite>();

            foreach (UISprite item in sprites)
            {
                switch (item.transform.name)
                {
                    case "Sprite-HeadFace":
                        item.enabled = true;
                        item.spriteName = teamRequestCallBack.users[i].face.ToString();
                        break;
                    case "Sprite-Gender":
                        item.enabled = true;
                        item.spriteName = teamRequestCallBack.users[i].sex.ToString();
                        break;
                }
            }
            UILabel otherNickName = obj.transform.FindChild("Label-NickName").GetComponent<UILabel>();
            otherNickName.text = teamRequestCallBack.users[i].nick;


            obj.transform.FindChild("Label-Id").GetComponent<UILabel>().text = teamRequestCallBack.users[i].id.ToString();


        }

        teamGrid.repositionNow = true;

        teamTitleNumber.text = "(" + teamGrid.transform.childCount + "/5)";

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Handler for EventUpdateGroupList. It appends one page of invitable players to the invitation
    /// grid. An empty page shows a message and leaves invitationSkip unchanged, so the next bottom
    /// drag asks for the same offset again.
    /// </summary>
    private void UpdateGroupList(UserSocialListCallBack socialList)
    {
        if (socialList.list.Count == 0)
        {
            iterfaceMesssage.OpenMessageWindow("没有可以加载的数据！");

            return;
        }

        GameObject scrollItem = (GameObject)Resources.Load("Scroll View Item/Item Select Friend");

        invitationSkip = socialList.skip;

        for (int i = 0; i < socialList.list.Count; i++)
        {
            GameObject item = NGUITools.AddChild(invitationGrid.gameObject, scrollItem);

            // Clicking a row toggles its check mark through SelectPlayer.
            UIEventListener.Get(item).onClick += (gameObject) =>
           {
               SelectPlayer(gameObject);
           };

            item.name = "Item" + invitationListItem;


            UILabel itemLable = item.transform.FindChild("Label-Account").GetComponent<UILabel>();
            itemLable.text = socialList.list[i].account;

            itemLable = item.transform.FindChild("Label-Id").GetComponent<UILabel>();
            itemLable.text = socialList.list[i].id.ToString();

            itemLable = item.transform.FindChild("Label-NickName").GetComponent<UILabel>();
            itemLable.text = socialList.list[i].nick;

            UISprite[] itemSprites = item.transform.GetComponentsInChildren<UISprite>();

            foreach (UISprite sprite in itemSprites)
            {
                switch (sprite.transform.name)
                {
                    case "Sprite-HeadFace":
                        sprite.spriteName = socialList.list[i].face.ToString();
                        break;
                    case "Sprite-Gender":
                        sprite.spriteName = socialList.list[i].sex.ToString();
                        break;
                }

            }

            invitationListItem++;
        }

        invitationGrid.repositionNow = true;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Marks the user as captain and saves that before the create request, so a later QuitTeam
    /// sends the captain flag. Then it rebuilds the team grid with only the user's own row.
    /// </summary>
    public void CreateTeam(GameObject playObject, GameObject inviteButton)
    {
        userProfile.IsCaptain = true;
        userProfile.SaveAllData();
        // The play and invitation buttons are shown for a captain. OpenTeamRequest hides them for
        // members.
        playObject.SetActive(true);
        inviteButton.SetActive(true);
        clientManage.CreateTeam();

        teamGrid.transform.DestroyChildren();

        GameObject teamSelf = (GameObject)Resources.Load("Scroll View Item/Item  Team(1)");
        GameObject teamItem = NGUITools.AddChild(teamGrid.gameObject, teamSelf);
        teamTitle.text = userProfile.Account + "的队伍";
        teamItem.name = "Item" + 0;
        teamCount = 1;

        UIEventListener.Get(teamItem.transform.FindChild("NickName").FindChild("Button-OK").gameObject).onClick +=
            (gameObject) => TeamModifyNick(gameObject);
        UIEventListener.Get(teamItem.transform.FindChild("NickName").FindChild("Button-RandomNick").gameObject).onClick +=
    (gameObject) => GetTeamBcnick(gameObject);

        UILabel teamAccount = teamItem.transform.FindChild("Label-Account").GetComponent<UILabel>();
        teamAccount.text = userProfile.Account;
        UISprite[] infoSprites = teamItem.transform.GetComponentsInChildren<UISprite>();
        foreach (UISprite item in infoSprites)
        {
            switch (item.transform.name)
            {
                case "Sprite-HeadFace":
                    item.spriteName = userProfile.HeadPortrait.ToString();
                    break;
                case "Sprite-Gender":
                    item.spriteName = userProfile.Gender.ToString();
                    break;
            }
        }

        UIInput teamNick = teamItem.transform.FindChild("NickName").FindChild("Input-NickName").GetComponent<UIInput>();
        // An empty nickname is replaced with a random one and pushed through
        // clientManage.UpdateNiceName before saving, so the own row never shows a blank nickname.
        if (userProfile.Nickname == string.Empty)
        {
            userProfile.Nickname = ConfigurationFile.GetRandomNickname();
            clientManage.UpdateNiceName();

            userProfile.SaveAllData();

        }

        teamNick.value = userProfile.Nickname;

        teamGrid.repositionNow = true;

        teamTitleNumber.text = "(" + teamGrid.transform.childCount + "/5)";

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Handler for EventOpenCreateTeamWindow. It goes through OpenPlane, so it is ignored while
    /// another panel fade runs.
    /// </summary>
    public void OpenCreateTeamWindow()
    {
        OpenPlane(teamPanel);
    }

    /// <summary>
    /// Same bottom check as the invitation list. Each drag that ends at the bottom requests the
    /// next ranking page with the stored topListSkip.
    /// </summary>
    void OnTopListTurnPage()
    {
        topListScrollView.UpdateScrollbars(true);
        Vector3 constraint = topListScrollView.panel.CalculateConstrainOffset(topListScrollView.bounds.min, topListScrollView.bounds.min);
        if (constraint.y <= 0)
        {
            GetTopList();
        }
    }


    /// <summary>
    /// Packs the period and category into one byte. The default {1, 1} sends 11, Week with Praise
    /// sends 23, and Totle with Top sends 34.
    /// </summary>
    public void GetTopList()
    {
        TopList topList = new TopList()
        {
            skip = topListSkip,
            type = (byte)(topListType[0] * 10 + topListType[1])
        };

        clientManage.SendTopList(topList);
    }

    /// <summary>
    /// sprite is the tab's highlight, so clicking the tab that is already selected does not reload.
    /// Otherwise one half of topListType is set from the button name, the counters and grid are
    /// reset, and the first page is requested. An unlisted name still reloads with the current
    /// type.
    /// </summary>
    public void TopListTypeButton(string name, UISprite sprite)
    {
        if (sprite.enabled)
        {
            return;
        }

        switch (name)
        {
            case "Button-Top":
                {
                    topListType[1] = 4;
                }
                break;
            case "Button-Evildoer":
                {
                    topListType[1] = 1;
                }
                break;
            case "Button-Fans":
                {
                    topListType[1] = 2;
                }
                break;
            case "Button-Praise":
                {
                    topListType[1] = 3;
                }
                break;
            case "Button-Day":
                {
                    topListType[0] = 1;
                }
                break;
            case "Button-Week":
                {
                    topListType[0] = 2;
                }
                break;
            case "Button-Totle":
                {
                    topListType[0] = 3;
                }
                break;
        }

        topListSkip = 0;
        topListItem = 0;

        topListGrid.transform.DestroyChildren();

        GetTopList();

    }

    /// <summary>
    /// Handler for clicks on ranking rows. An empty id is ignored. A new id is stored, marks match
    /// history for reload and requests the player's info, which SetOtherUserInfo shows. The same id
    /// reopens the panel already filled, on its personal-data tab.
    /// </summary>
    public void TopListOpenOtherInfo(GameObject obj)
    {
        UILabel otherId = obj.transform.FindChild("Label-Id").GetComponent<UILabel>();

        if (otherId.text == string.Empty)
        {
            return;
        }

        if (otherId.text != otherID.ToString())
        {
            otherID = long.Parse(otherId.text);
            updateOtherID = true;
            clientManage.GetUserInfo(long.Parse(otherId.text));
        }
        else
        {
            otherInfoPanel.gameObject.SetActive(true);
            personalDataTransform.gameObject.SetActive(true);
            gameRecordTransform.gameObject.SetActive(false);

            relationSelectButton[4].enabled = true;
            relationSelectButton[5].enabled = false;
        }
    }

    /// <summary>
    /// Handler for EventSetTopList. It appends one page of ranking rows. An empty page shows a
    /// message and keeps the counters, so the ranks of rows already shown stay valid.
    /// </summary>
    private void SetTopList(TopListCallBack topList)
    {
        if (topList.list.Count == 0)
        {
            iterfaceMesssage.OpenMessageWindow("没有可以加载的数据！");

            return;
        }

        GameObject scrollItem = (GameObject)Resources.Load("Scroll View Item/Item Top");

        topListSkip = topList.skip;

        for (int i = 0; i < topList.list.Count; i++)
        {
            GameObject item = NGUITools.AddChild(topListGrid.gameObject, scrollItem);

            UIEventListener.Get(item).onClick += (gameObject) =>
            {
                TopListOpenOtherInfo(gameObject);
            };

            // Row names continue from the running count, so they stay unique across pages.
            item.name = "Item" + topListItem;


            UILabel[] itemLable = item.transform.GetComponentsInChildren<UILabel>();
            foreach (UILabel lable in itemLable)
            {
                switch (lable.transform.name)
                {
                    case "Label-Rank":
                        {
                            // The rank comes from the running count, so after ten rows are loaded
                            // the first row of the next page shows 11.
                            lable.text = (topListItem + 1).ToString();
                        }
                        break;
                    case "Label-NickName":
                        {
                            lable.text = topList.list[i].nick.ToString();
                        }
                        break;
                    case "Label-LatelyAdd":
                        {
                            lable.text = topList.list[i].change.ToString();
                        }
                        break;
                    case "Label-Id":
                        {
                            lable.text = topList.list[i].id.ToString();
                        }
                        break;
                    case "Label-TotalAdd":
                        {
                            lable.text = topList.list[i].value.ToString();
                        }
                        break;
                }
            }

            UISprite[] itemSprites = item.transform.GetComponentsInChildren<UISprite>();
            foreach (UISprite sprite in itemSprites)
            {
                switch (sprite.transform.name)
                {
                    case "Sprite-HeadPortrait":
                        {
                            sprite.spriteName = topList.list[i].face.ToString();
                        }
                        break;
                    case "Sprite-Gender":
                        {
                            sprite.spriteName = topList.list[i].sex.ToString();
                        }
                        break;
                }
            }

            topListItem++;
        }

        // The grid is re-laid out once, after the whole page has been added.
        topListGrid.repositionNow = true;

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Checks that the saved SkinId is a key of basicProfile.skinData. If it is not, SkinId is
    /// replaced with the key at an index from GlobalData.GetRandomInt(Count - 1), and the profile
    /// is saved. ToArray, from System.Linq, turns the entries into an array so they can be indexed.
    /// </summary>
    public void UpdateNiceName()
    {
        if (!basicProfile.skinData.ContainsKey(userProfile.SkinId))
        {
            userProfile.SkinId = (int)basicProfile.skinData.ToArray()[GlobalData.GetRandomInt(basicProfile.skinData.Count - 1)].Key;

            userProfile.SaveAllData();
        }
    }

    public void SelectRoom()
    {
        clientManage.SelectRoom();
    }

    /// <summary>
    /// Requests the user's own info by the saved UserID, which must parse as a long.
    /// </summary>
    public void GerUserInfo()
    {
        clientManage.GetUserInfo(long.Parse(userProfile.UserID));
    }

    /// <summary>
    /// Handler for EventOpenMessage, which shows server text in the shared message window.
    /// </summary>
    private void OpenMessage(string mess)
    {
        iterfaceMesssage.OpenMessageWindow(mess);
    }

    /// <summary>
    /// Switches the other-player panel back to personal data. gameRecord and perInfo are the two
    /// tab highlights, and an already active tab does nothing.
    /// </summary>
    public void OpenOtherPersonalInfo(UISprite gameRecord, UISprite perInfo)
    {
        if (perInfo.enabled)
        {
            return;
        }
        personalDataTransform.gameObject.SetActive(true);
        gameRecordTransform.gameObject.SetActive(false);

        gameRecord.enabled = false;
        perInfo.enabled = true;
    }

    /// <summary>
    /// Same logic as TopListOpenOtherInfo, but the id comes from a label. A label matching otherID
    /// reopens the panel already filled instead of sending a request.
    /// </summary>
    public void OpenOtherPlayeInfo(UILabel idLable)
    {
        if (idLable.text == string.Empty)
        {
            return;
        }

        if (idLable.text != otherID.ToString())
        {
            updateOtherID = true;
            otherID = long.Parse(idLable.text);
            clientManage.GetUserInfo(long.Parse(idLable.text));
        }
        else
        {
            otherInfoPanel.gameObject.SetActive(true);
            personalDataTransform.gameObject.SetActive(true);
            gameRecordTransform.gameObject.SetActive(false);

            relationSelectButton[4].enabled = true;
            relationSelectButton[5].enabled = false;
        }
    }

    /// <summary>
    /// In the Interface state the user's own match list is paged. Otherwise the other player's list
    /// is paged. Both request the next page for otherID from userMatchItem, so these two fields
    /// must describe the grid that is shown.
    /// </summary>
    void OnUserMatchTurnPage()
    {
        if (MainInterfaceState.interfaceState == MainInterfaceState.InterfaceState.Interface)
        {
            userMatchUIScrollView.UpdateScrollbars(true);
            Vector3 constraint = userMatchUIScrollView.panel.CalculateConstrainOffset(userMatchUIScrollView.bounds.min, userMatchUIScrollView.bounds.min);
            if (constraint.y <= 0)
            {
                clientManage.SendUserMathch(otherID, userMatchItem);
            }
        }
        else
        {
            otherUserMatchUIScrollView.UpdateScrollbars(true);
            Vector3 constraint = otherUserMatchUIScrollView.panel.CalculateConstrainOffset(otherUserMatchUIScrollView.bounds.min, otherUserMatchUIScrollView.bounds.min);
            if (constraint.y <= 0)
            {
                clientManage.SendUserMathch(otherID, userMatchItem);
            }
        }
    }

    /// <summary>
    /// Handler for EventSetUserMatchInfo. It appends one page of match rows to the grid chosen by
    /// interfaceState. An empty page shows a message and adds nothing.
    /// </summary>
    private void SetUserMatchInfo(UserMatchCallBack userMatch)
    {
        userMatchToEnd = userMatch.list.Count < 5 ? true : false;

        if (userMatch.list.Count == 0)
        {
            iterfaceMesssage.OpenMessageWindow("没有可以加载的数据！");
            return;
        }

        GameObject matchItem = (GameObject)Resources.Load("Scroll View Item/Item User Match");

        UIGrid userGrid;

        // This choice must agree with OnUserMatchTurnPage, so rows land in the grid whose count
        // was sent as the offset.
        if (MainInterfaceState.interfaceState == MainInterfaceState.InterfaceState.Interface)
        {
            userGrid = userMatchNguiGrid;
        }
        else
        {
            userGrid = otherUserMatchGrid;
        }

        for (int i = 0; i < userMatch.list.Count; i++)
        {
            GameObject gameObj = NGUITools.AddChild(userGrid.gameObject, matchItem);

            gameObj.name = "Item" + userMatchItem;

            UILabel[] matchItemLabels = gameObj.transform.GetComponentsInChildren<UILabel>();

            foreach (UILabel lable in matchItemLabels)
            {
                switch (lable.transform.name)
                {
                    case "Label-SurvivalTime":
                        {
                            // life is in seconds. For example, 125 becomes 2 minutes and 5 seconds
                            // through /60 and %60.
                            lable.text = userMatch.list[i].life / 60 + "分" + userMatch.list[i].life % 60 + "秒";
                        }
                        break;
                    case "Label-DevourNumber":
                        {
                            lable.text = userMatch.list[i].eat.ToString();
                        }
                        break;
                    case "Label-Weight":
                        {
                            // maxSize goes through GlobalData.GetWeight, the same formatting the
                            // profile views use.
                            float weight = userMatch.list[i].maxSize;

                            lable.text = GlobalData.GetWeight(weight);
                        }
                        break;
                    case "Label-Ranking":
                        {
                            lable.text = userMatch.list[i].top.ToString();
                        }
                        break;
                    case "Lable-Hoovies":
                        {
                            lable.text = userMatch.list[i].diamond.ToString();
                        }
                        break;
                    case "Label-Integral":
                        {
                            lable.text = userMatch.list[i].exp.ToString();
                        }
                        break;
                    case "Label-Nickname":
                        {
                            lable.text = userMatch.list[i].nice;
                        }
                        break;
                }
            }

            UISprite matchItemSprite = gameObj.transform.FindChild("Sprite-HeadPortrait").GetComponent<UISprite>();

            matchItemSprite.spriteName = userMatch.list[i].face.ToString();


            // Counted per row, so the next request's offset equals the rows already shown in this
            // grid.
            userMatchItem++;

            userGrid.repositionNow = true;
        }
        Resources.UnloadUnusedAssets();
    }


    /// <summary>
    /// Handler for EventSetOtherUserInfo. It fills the personal-data view from the reply. Outside
    /// the Interface state it also opens the other-player panel on that view, while in the
    /// Interface state it only fills the labels.
    /// </summary>
    private void SetOtherUserInfo(UserInfoCallBack userInfo)
    {

        if (MainInterfaceState.interfaceState != MainInterfaceState.InterfaceState.Interface)
        {

            otherInfoPanel.gameObject.SetActive(true);
            personalDataTransform.gameObject.SetActive(true);
            gameRecordTransform.gameObject.SetActive(false);

            relationSelectButton[4].enabled = true;
            relationSelectButton[5].enabled = false;
        }

        // Counted on every reply. Nothing in this class reads the value.
        otherInfoLock++;

        UILabel[] userInfoLabels = personalDataTransform.GetComponentsInChildren<UILabel>();

        foreach (UILabel lable in userInfoLabels)
        {
            switch (lable.transform.name)
            {
                case "Label-Account":
                    lable.text = userInfo.account;
                    break;
                case "Label-Concern":
                    lable.text = "关注" + Environment.NewLine + userInfo.care.ToString();
                    break;

                case "Label-Fans":
                    lable.text = "粉丝" + Environment.NewLine + userInfo.fans.ToString();
                    break;
                case "Label-Praise":
                    lable.text = "赞" + Environment.NewLine + userInfo.praise.ToString();
                    break;
                case "Label-Hoovies":
                    lable.text = "星钻数：" + userInfo.diamond.ToString();
                    break;
                case "Label-PlayNum":
                    lable.text = "游戏次数：" + userInfo.gameTimes.ToString();
                    break;
                case "Label-Champion":
                    lable.text = "总冠军数：" + userInfo.firstTimes.ToString();
                    break;
                case "Label-Devour":
                    lable.text = "总吞噬数：" + userInfo.eatTimes.ToString();
                    break;
                case "Label-MaxSize":
                    lable.text = "最大体重：" + GlobalData.GetWeight(userInfo.maxSize);
                    break;
                case "Label-MaxDevour":
                    lable.text = "最大吞噬数：" + userInfo.maxEat.ToString();
                    break;
                case "Label-Id":
                    Debug.Log(userInfo.id);
                    lable.text = userInfo.id.ToString();
                    break;
            }
        }

        UISprite[] userInfoSprite = personalDataTransform.GetComponentsInChildren<UISprite>();

        foreach (UISprite sprite in userInfoSprite)
        {
            switch (sprite.transform.name)
            {
                case "Sprite-HeadPortrait":
                    sprite.spriteName = userInfo.face.ToString();
                    break;
                case "Sprite-DanGrading":
                    // The level sprite is "level_" plus lv, so lv 4 shows "level_4". Gender
                    // sprites are "Gender" plus sex, and Flag uses the location text as the sprite
                    // name.
                    sprite.spriteName = "level_" + userInfo.lv.ToString();
                    break;
                case "Sprite-Flag":
                    sprite.spriteName = userInfo.location;
                    break;
                case "Sprite-Gender":
                    sprite.spriteName = "Gender" + userInfo.sex;
                    break;
                // The follow button is hidden and disabled when the user already follows this
                // player, and shown and enabled otherwise.
                case "Button-Attention":
                    Debug.Log(userInfo.isCare);
                    sprite.enabled = !userInfo.isCare;
                    sprite.transform.GetComponent<UIButton>().enabled = !userInfo.isCare;
                    break;
            }
        }
    }

    /// <summary>
    /// Switches the other-player panel to match history. gameRecord being enabled means that tab is
    /// already shown, so nothing happens. History is reloaded from offset 0 only when updateOtherID
    /// says the player changed.
    /// </summary>
    public void OpenUserMathch(UILabel otherId, UISprite gameRecord, UISprite perInfo)
    {
        Debug.Log(otherId.text);
        if (gameRecord.enabled)
        {
            return;
        }

        if (updateOtherID)
        {
            updateOtherID = false;
            clientManage.SendUserMathch(long.Parse(otherId.text), 0);
            userMatchItem = 0;
            otherUserMatchGrid.transform.DestroyChildren();
        }

        // Set on every call, so later bottom drags page this player's history even when no reload
        // was needed.
        otherID = long.Parse(otherId.text);

        gameRecord.enabled = true;
        perInfo.enabled = false;
        personalDataTransform.gameObject.SetActive(false);
        gameRecordTransform.gameObject.SetActive(true);
    }

    /// <summary>
    /// Loads the user's own match history from offset 0 into the user's grid. otherID becomes the
    /// user's own id, so paging continues for that id, and a later OpenOtherPlayeInfo for any other
    /// player sees a new id and refetches.
    /// </summary>
    public void OpenUsergGameRecord(UISprite sprite)
    {
        if (sprite.enabled)
        {
            return;
        }

        clientManage.SendUserMathch(long.Parse(userProfile.UserID), 0);
        userMatchItem = 0;
        userMatchNguiGrid.transform.DestroyChildren();

        otherID = long.Parse(userProfile.UserID);
    }

    /// <summary>
    /// Relation type 1 to 4, set by SelectRelation as friends, fans, evildoers and praise. It is
    /// also sent as the request type byte.
    /// </summary>
    int selectSocialType = 1;
    /// <summary>
    /// Page number currently shown. It is 0 until the first reply of a type and is changed only by
    /// SetSocialListInfo.
    /// </summary>
    int page = 0;
    /// <summary>
    /// Direction of the last page turn. It decides whether the next reply raises or lowers page.
    /// </summary>
    bool isDown = true;

    /// <summary>
    /// Handler for EventSetSocialListInfo. It writes one page into the fixed slots under
    /// friendContent. The slots are cleared first, so an empty reply leaves them blank, shows a
    /// message and keeps page unchanged.
    /// </summary>
    private void SetSocialListInfo(UserSocialListCallBack socialList)
    {
        int index = 0;

        SocialListEmpty();

        if (socialList.list.Count == 0)
        {
            iterfaceMesssage.OpenMessageWindow("没有关系列表");
            return;
        }

        // Fills slots in child order and stops when the list runs out. Entries beyond the number
        // of slots are not shown, and unused slots stay disabled from SocialListEmpty.
        foreach (Transform tran in friendContent)
        {
            tran.GetComponent<UIButton>().enabled = true;


            foreach (Transform child in tran)
            {
                switch (child.name)
                {
                    case "Label-Account":
                        child.GetComponent<UILabel>().text = socialList.list[index].account;
                        break;
                    case "Sprite-HeadPortrait":
                        UISprite portraitSprite = child.GetComponent<UISprite>();
                        portraitSprite.spriteName = socialList.list[index].face.ToString();
                        break;
                    case "Sprite-Gender":
                        child.GetComponent<UISprite>().spriteName = "Gender" + socialList.list[index].sex;
                        break;
                    // The eaten-count text is filled only for type 3 and cleared for the other
                    // types.
                    case "Label-Eat":
                        if (selectSocialType != 3)
                        {
                            child.GetComponent<UILabel>().text = string.Empty;
                        }
                        else
                        {
                            child.GetComponent<UILabel>().text = "吃了我" + socialList.list[index].num + "次";
                        }
                        break;
                    case "Label-State":
                        child.GetComponent<UILabel>().text = socialList.list[index].status;
                        break;
                    case "Label-Id":
                        Debug.Log(socialList.list[index].id);
                        child.GetComponent<UILabel>().text = socialList.list[index].id.ToString();
                        break;
                    default:
                        break;
                }
            }

            index++;

            if (index == socialList.list.Count)
            {
                break;
            }
        }

        // The tab highlight is refreshed only on the first reply after a type change, when page is
        // still 0.
        if (page == 0)
        {
            for (int i = 0; i < 4; i++)
            {
                if (i != selectSocialType - 1)
                {
                    relationSelectButton[i].enabled = false;
                }
                else
                {
                    relationSelectButton[i].enabled = true;
                }
            }
        }


        // page tracks the reply, not the request. Down from page 1 lands on 2, and Up from 3 lands
        // on 2.
        if (isDown)
        {
            page++;
        }
        else
        {
            page--;
        }

        // Rounds count up to pages of six, with at least one. A count of 13 gives 3 pages, and a
        // count of 0 gives 1.
        int pageMax = (socialList.count + 5) / 6 == 0 ? 1 : (socialList.count + 5) / 6;

        pageLabel.text = page + "/" + pageMax;
    }

    /// <summary>
    /// Blanks every slot and disables its button so empty slots cannot be clicked. Label-Id has no
    /// case here, so it keeps its last text.
    /// </summary>
    private void SocialListEmpty()
    {
        foreach (Transform tran in friendContent)
        {

            tran.GetComponent<UIButton>().enabled = false;

            foreach (Transform child in tran)
            {
                switch (child.name)
                {
                    case "Label-Account":
                        child.GetComponent<UILabel>().text = string.Empty;
                        break;
                    case "Sprite-HeadPortrait":
                        child.GetComponent<UISprite>().spriteName = string.Empty;
                        break;
                    case "Sprite-Gender":
                        child.GetComponent<UISprite>().spriteName = string.Empty;
                        break;
                    case "Label-Eat":
                        child.GetComponent<UILabel>().text = string.Empty;
                        break;
                    case "Label-State":
                        child.GetComponent<UILabel>().text = string.Empty;
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Works only while logged in. It resets to friends at page 0, requests the first page, then
    /// pushes and fades in the panel directly. It does not pass through OpenPlane, so it leaves
    /// interfaceState as it is and does not check openPanel.
    /// </summary>
    public void OpenSocialList(UIPanel panel)
    {
        if (MainInterfaceState.connectionState == MainInterfaceState.ConnectionState.Login)
        {
            selectSocialType = 1;
            page = 0;
            clientManage.GetUserSocialList((byte)selectSocialType, 0);
            interfacePlane.Add(panel);
            StartCoroutine(InterfaceAnim(true));


            for (int i = 0; i < 4; i++)
            {
                if (i != selectSocialType - 1)
                {
                    relationSelectButton[i].enabled = false;
                }
                else
                {
                    relationSelectButton[i].enabled = true;
                }
            }
        }
        else
        {
            // Without a login the error panel is shown and the stack is not changed.
            OpenErrorPlane("您的网络在开小差，好友界面无法加载", "打开好友界面出错");
        }
    }

    /// <summary>
    /// The button name sets the direction. Any other name keeps the previous direction and still
    /// sends a request.
    /// </summary>
    public void PageTurning(Transform transName)
    {
        switch (transName.name)
        {
            case "Button-UP":
                isDown = false;
                break;
            case "Button-Down":
                isDown = true;
                break;
            default:
                break;
        }

        // Going up from page 1 is ignored, since it would ask for offset -6.
        if (!isDown && page == 1)
        {
            return;
        }

        // Down from page 2 asks for offset 12, the third page. Up from page 3 asks for (3 - 2) * 6
        // = 6, the second page. SetSocialListInfo then moves page to match.
        clientManage.GetUserSocialList((byte)selectSocialType, isDown ? page * 6 : (page - 2) * 6);
    }

    /// <summary>
    /// Resets paging so the reply counts as the first page. That lands page on 1 and refreshes the
    /// tab highlight. An unlisted name reloads the current type.
    /// </summary>
    public void SelectRelation(Transform trans)
    {
        page = 0;
        isDown = true;
        switch (trans.name)
        {
            case "Button-Friend":
                selectSocialType = 1;
                break;
            case "Button-Fans":
                selectSocialType = 2;
                break;
            case "Button-Evildoer":
                selectSocialType = 3;
                break;
            case "Button-Praise":
                selectSocialType = 4;
                break;
            default:
                break;
        }

        clientManage.GetUserSocialList((byte)selectSocialType, 0);
    }

    /// <summary>
    /// Handler for EventSetUserInfo. It takes no arguments and writes the user's own totals from
    /// userProfile, so the profile must already be updated when the event fires.
    /// </summary>
    private void SetUserInfo()
    {
        UILabel[] userInformationLables = userInterfaceTransform.GetComponentsInChildren<UILabel>();

        foreach (UILabel lable in userInformationLables)
        {
            switch (lable.transform.name)
            {
                case "Label-Diamond":
                    lable.text = "星钻数量：" + userProfile.Diamond;
                    break;
                case "Label-GrandChampion":
                    lable.text = "总冠军数：" + userProfile.GrandChampion;
                    break;
                case "Label-GamePlayNumber":
                    lable.text = "游戏次数：" + userProfile.GamePlayTotal;
                    break;
                case "Label-Phagocytosis":
                    lable.text = "总吞噬数：" + userProfile.TotalDevour;
                    break;
                case "Label-Weight":
                    lable.text = "最大体重：" + GlobalData.GetWeight(userProfile.MaxSize);
                    break;
                case "Label-MaxPhagocytosis":
                    lable.text = "最大吞噬数：" + userProfile.MaxDevour;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Copies saved settings onto the settings toggles. MoveType 2 turns on Toggle2 and turns off
    /// Toggle1, and a value outside the listed cases turns off every toggle in that group.
    /// </summary>
    public void GetSetInfo()
    {
        Transform moveTransform = setPanelTransform.FindChild("MoveType");
        Transform musicTransform = setPanelTransform.FindChild("Music");
        Transform qualityTransform = setPanelTransform.FindChild("Quality");
        Transform networkTransform = setPanelTransform.FindChild("NetworkType");

        UIToggle[] toggles = moveTransform.GetComponentsInChildren<UIToggle>();

        foreach (UIToggle toggle in toggles)
        {
            switch (toggle.transform.name)
            {
                case "Toggle1":
                    toggle.value = userProfile.MoveType == 1 ? true : false;
                    break;
                case "Toggle2":
                    toggle.value = userProfile.MoveType == 2 ? true : false;
                    break;
                default:
                    break;
            }
        }

        toggles = musicTransform.GetComponentsInChildren<UIToggle>();

        foreach (UIToggle toggle in toggles)
        {
            switch (toggle.transform.name)
            {
                case "Toggle1":
                    toggle.value = userProfile.MusicSet;
                    break;
                case "Toggle2":
                    toggle.value = userProfile.BgMusicSet;
                    break;
                default:
                    break;
            }
        }

        toggles = qualityTransform.GetComponentsInChildren<UIToggle>();

        foreach (UIToggle toggle in toggles)
        {
            switch (toggle.transform.name)
            {
                case "Toggle1":
                    toggle.value = userProfile.SpheresSizeType == 1 ? true : false;
                    break;
                case "Toggle2":
                    toggle.value = userProfile.SpheresSizeType == 2 ? true : false;
                    break;
                case "Toggle3":
                    toggle.value = userProfile.SpheresSizeType == 3 ? true : false;
                    break;
                default:
                    break;
            }
        }

        toggles = networkTransform.GetComponentsInChildren<UIToggle>();

        foreach (UIToggle toggle in toggles)
        {
            switch (toggle.transform.name)
            {
                case "Toggle1":
                    toggle.value = userProfile.NetworkType == 1 ? true : false;
                    break;
                case "Toggle2":
                    toggle.value = userProfile.NetworkType == 2 ? true : false;
                    break;
                case "Toggle3":
                    toggle.value = userProfile.NetworkType == 3 ? true : false;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Reads the settings toggles back into the profile, saves it and hides the settings panel. For
    /// the quality and network groups, the last toggle that is on, in child order, wins. With none
    /// on, the old value stays.
    /// </summary>
    public void SetSetInfo()
    {
        Transform moveTransform = setPanelTransform.FindChild("MoveType");
        Transform musicTransform = setPanelTransform.FindChild("Music");
        Transform qualityTransform = setPanelTransform.FindChild("Quality");
        Transform networkTransform = setPanelTransform.FindChild("NetworkType");

        // Any state other than Toggle1 being on saves 2.
        userProfile.MoveType = moveTransform.FindChild("Toggle1").GetComponent<UIToggle>().value ? 1 : 2;

        userProfile.MusicSet = musicTransform.FindChild("Toggle1").GetComponent<UIToggle>().value;
        userProfile.BgMusicSet = musicTransform.FindChild("Toggle2").GetComponent<UIToggle>().value;

        UIToggle[] toggles = qualityTransform.GetComponentsInChildren<UIToggle>();

        foreach (UIToggle toggle in toggles)
        {
            switch (toggle.transform.name)
            {
                case "Toggle1":
                    if (toggle.value)
                    {
                        userProfile.SpheresSizeType = 1;
                    }
                    break;
                case "Toggle2":
                    if (toggle.value)
                    {
                        userProfile.SpheresSizeType = 2;
                    }
                    break;
                case "Toggle3":
                    if (toggle.value)
                    {
                        userProfile.SpheresSizeType = 3;
                    }
                    break;
                default:
                    break;
            }
        }

        toggles = networkTransform.GetComponentsInChildren<UIToggle>();

        foreach (UIToggle toggle in toggles)
        {
            switch (toggle.transform.name)
            {
                case "Toggle1":
                    if (toggle.value)
                    {
                        userProfile.NetworkType = 1;
                    }
                    break;
                case "Toggle2":
                    if (toggle.value)
                    {
                        userProfile.NetworkType = 2;
                    }
                    break;
                case "Toggle3":
                    if (toggle.value)
                    {
                        userProfile.NetworkType = 3;
                    }
                    break;
            }
        }

        userProfile.SaveAllData();

        setPanelTransform.gameObject.SetActive(false);
    }

    #region
    /// <summary>
    /// For an account not yet bound, this validates the bind fields and sends a bind request when
    /// the name differs from the current account. It then always sends an edit of password, age,
    /// gender and signature, unless a validation step returned first.
    /// </summary>
    public void SendAccountInfo()
    {
        if (!userProfile.IsBind)
        {
            //user bind
            UserBind bind = new UserBind()
            {
                id = long.Parse(userProfile.UserID),
                session = new Guid(userProfile.Session),
            };

            // Fields are checked in child order, and the first field that fails shows its message
            // and ends the whole method, so no edit is sent either.
            UIInput[] input = accountTransform.GetComponentsInChildren<UIInput>();

            foreach (UIInput inputLabel in input)
            {
                switch (inputLabel.transform.name)
                {
                    case "Input-Password":
                        {
                            if (inputLabel.value == string.Empty)
                            {
                                iterfaceMesssage.OpenMessageWindow("用户密码不能为空");
                                return;
                            }

                            // Runs after the empty check, so an empty password shows only the
                            // empty message. Five characters fail here, and six pass.
                            if (inputLabel.value.Length < 6)
                            {
                                iterfaceMesssage.OpenMessageWindow("用户密码不能小于6位");
                                return;
                            }

                            bind.pass = inputLabel.value;
                        }
                        break;
                    case "Input-Age":
                        {
                            byte age;
                            // byte.TryParse accepts only whole numbers from 0 to 255. "20" passes,
                            // while "256", "-1" and "" fail.
                            if (!byte.TryParse(inputLabel.value, out age))
                            {
                                iterfaceMesssage.OpenMessageWindow("用户年龄只能是0到255的数字");
                                return;
                            }
                            bind.age = age;
                        }
                        break;
                    case "Input-UserName":
                        {
                            if (inputLabel.value == string.Empty)
                            {
                                iterfaceMesssage.OpenMessageWindow("用户名称不能为空");
                                return;
                            }

                            for (int i = 0; i < inputLabel.value.Length; i++)
                            {
                                // char.IsLetterOrDigit also accepts non-ASCII letters, so the >
                                // 127 test limits names to ASCII letters and digits. "player7"
                                // passes, and "play er" fails on the space.
                                if (inputLabel.value[i] > 127 || !char.IsLetterOrDigit(inputLabel.value[i]))
                                {
                                    iterfaceMesssage.OpenMessageWindow("用户名称只能数字和字母");
                                    return;
                                }
                            }

                            bind.name = inputLabel.value;
                        }
                        break;
                    case "Input-Mailbox":
                        {
                            if (inputLabel.value == string.Empty)
                            {
                                iterfaceMesssage.OpenMessageWindow("用户邮箱不能为空");
                                return;
                            }

                            bind.mail = inputLabel.value;
                        }
                        break;
                }
            }


            // The sex is 1 when Toggle-man is on and 0 otherwise. Without a Gender child it keeps
            // its default value.
            Transform bindGenderTransform = accountTransform.FindChild("Gender");

            if (bindGenderTransform != null)
            {
                UIToggle gender = bindGenderTransform.FindChild("Toggle-man").GetComponent<UIToggle>();
                bind.sex = gender.value ? (byte)1 : (byte)0;
            }

            //发送绑定信息
            if (bind.name != userProfile.Account)
            {
                // The bind is sent only when the chosen name differs from the current account.
                // Otherwise a message is shown, and the edit below is still sent.
                clientManage.SendAccountBind(bind);
            }
            else
            {
                iterfaceMesssage.OpenMessageWindow("用户名已经注册");
            }
        }


        // Built and sent for bound and unbound accounts alike, after any bind request.
        UserEdit userEdit = new UserEdit()
        {
            id = long.Parse(userProfile.UserID),
            session = new Guid(userProfile.Session),
        };

        // Only the password and age inputs feed the edit. Age is checked again here, and a bad age
        // stops the edit.
        UIInput[] inputs = accountTransform.GetComponentsInChildren<UIInput>();

        foreach (UIInput inputLabel in inputs)
        {
            switch (inputLabel.transform.name)
            {
                case "Input-Password":
                    {
                        userEdit.pass = inputLabel.value;
                    }
                    break;
                case "Input-Age":
                    {
                        byte age;
                        if (!byte.TryParse(inputLabel.value, out age))
                        {
                            iterfaceMesssage.OpenMessageWindow("用户年龄只能是0到255的数字");
                            return;
                        }
                        userEdit.age = age;
                    }
                    break;
            }
        }

        Transform genderTransform = accountTransform.FindChild("Gender");

        if (genderTransform != null)
        {
            UIToggle gender = genderTransform.FindChild("Toggle-man").GetComponent<UIToggle>();
            userEdit.sex = gender.value ? (byte)1 : (byte)0;
        }

        Transform signTransform = accountTransform.FindChild("Signature");

        if (signTransform != null)
        {
            UIInput signInput = signTransform.GetComponentInChildren<UIInput>();
            userEdit.sign = signInput.value;
        }

        clientManage.SendUserEdit(userEdit);
    }

    /// <summary>
    /// Handler for EventSetAccountInfo. It copies the profile into the account panel's inputs,
    /// gender toggles, signature, portrait, area flag and account list.
    /// </summary>
    public void SetAccountInfo()
    {
        UIInput[] inputs = accountTransform.GetComponentsInChildren<UIInput>();

        foreach (UIInput input in inputs)
        {
            switch (input.transform.name)
            {
                case "Input-Password":
                    {
                        input.value = userProfile.Password;
                    }
                    break;
                case "Input-Age":
                    {
                        input.value = userProfile.Age.ToString();
                    }
                    break;
                case "Input-UserName":
                    {
                        // For a saved account, the user-name and mailbox inputs are locked by
                        // turning off their collider, and their backgrounds are made fully
                        // transparent.
                        if (userProfile.IsSave)
                        {
                            input.GetComponent<BoxCollider>().enabled = false;
                            input.transform.FindChild("Background").GetComponent<UISprite>().color = new Color(0, 0, 0, 0);
                        }
                        input.value = userProfile.Account;
                    }
                    break;
                case "Input-Mailbox":
                    {
                        if (userProfile.IsSave)
                        {
                            input.GetComponent<BoxCollider>().enabled = false;
                            input.transform.FindChild("Background").GetComponent<UISprite>().color = new Color(0, 0, 0, 0);
                        }
                        input.value = userProfile.Mailbox;
                    }
                    break;
            }
        }

        Transform genderTransform = accountTransform.FindChild("Gender");

        if (genderTransform != null)
        {
            UIToggle[] toggles = genderTransform.GetComponentsInChildren<UIToggle>();

            foreach (UIToggle toggle in toggles)
            {
                switch (toggle.transform.name)
                {
                    case "Toggle-man":
                        {
                            // Gender is a bool here, and the woman toggle always shows its
                            // inverse.
                            toggle.value = userProfile.Gender;
                        }
                        break;
                    case "Toggle-woman":
                        {
                            toggle.value = !userProfile.Gender;
                        }
                        break;
                }
            }
        }

        Transform signTransform = accountTransform.FindChild("Signature");

        if (signTransform != null)
        {
            UIInput signInput = signTransform.GetComponentInChildren<UIInput>();
            signInput.value = userProfile.Sign;
        }

        Transform headPGTransform = accountTransform.FindChild("HeadPortrait");

        UISprite headPortrait = headPGTransform.FindChild("Sprite").GetComponent<UISprite>();
        headPortrait.spriteName = userProfile.HeadPortrait.ToString();

        UIToggle toggleShowArea = headPGTransform.FindChild("Toggle").GetComponent<UIToggle>();
        toggleShowArea.value = userProfile.ShowArea;

        // The area toggle switches between a fixed location text with the flag sprite shown and an
        // unknown text with the flag hidden. SetShowArea repeats the same switch.
        if (toggleShowArea.value)
        {
            headPGTransform.FindChild("Flag").FindChild("Label").GetComponent<UILabel>().text = "深圳";
            headPGTransform.FindChild("Flag").FindChild("Sprite").GetComponent<UISprite>().enabled = true;
        }
        else
        {
            headPGTransform.FindChild("Flag").FindChild("Label").GetComponent<UILabel>().text = "未知";
            headPGTransform.FindChild("Flag").FindChild("Sprite").GetComponent<UISprite>().enabled = false;
        }

        Transform currentAccountTransform = accountTransform.FindChild("CurrentCccount");

        if (currentAccountTransform != null)
        {
            UIPopupList currentAccount = currentAccountTransform.FindChild("Popup List").GetComponent<UIPopupList>();

            currentAccount.Clear();
            // Accounts are stored as one '|' joined string, so "a|b" fills two entries. An empty
            // string gives one empty entry.
            string[] accountList = userProfile.AccountList.Split('|');
            foreach (var item in accountList)
            {
                currentAccount.AddItem(item);
            }

            currentAccount.value = userProfile.Account;
        }
    }
    #endregion

    /// <summary>
    /// Saves the text shown in the nickName input's label as the user's nickname.
    /// </summary>
    public void SetNickName()
    {
        userProfile.Nickname = nickName.label.text;
        userProfile.SaveAllData();
    }

    /// <summary>
    /// Saves a team nickname input's value as the user's nickname.
    /// </summary>
    public void TeamSetNickNam(UIInput input)
    {
        userProfile.Nickname = input.value;

        userProfile.SaveAllData();
    }

    public void PlayGame()
    {

    }

    bool openPanel;

    /// <summary>
    /// Ignored while a fade runs. The panel name picks the interfaceState, and an unlisted name
    /// keeps the current state but still pushes and fades the panel.
    /// </summary>
    public void OpenPlane(UIPanel panel)
    {
        if (!openPanel)
        {
            switch (panel.name)
            {
                case "Panel-Interface":
                    {
                        MainInterfaceState.interfaceState = MainInterfaceState.InterfaceState.Interface;
                    }
                    break;
                case "Panel-Relation":
                    {
                        MainInterfaceState.interfaceState = MainInterfaceState.InterfaceState.Relation;
                    }
                    break;
                case "Panel-Ranking":
                    {
                        MainInterfaceState.interfaceState = MainInterfaceState.InterfaceState.Ranking;
                    }
                    break;
                case "Panel-Team":
                    {
                        MainInterfaceState.interfaceState = MainInterfaceState.InterfaceState.Team;
                    }
                    break;
                case "Panel-Shop":
                    {
                        MainInterfaceState.interfaceState = MainInterfaceState.InterfaceState.Shop;
                    }
                    break;
            }
            interfacePlane.Add(panel);
            StartCoroutine(InterfaceAnim(true));
        }
    }

    /// <summary>
    /// Ignored while a fade runs. Every listed panel name returns the state to Main. The panel is
    /// popped only when the closing fade ends, so the stack needs a panel beneath the top one.
    /// </summary>
    public void ClosePlane()
    {
        if (!openPanel)
        {
            switch (interfacePlane[interfacePlane.Count - 1].name)
            {
                case "Panel-Interface":
                    {
                        MainInterfaceState.interfaceState = MainInterfaceState.InterfaceState.Main;
                    }
                    break;
                case "Panel-Relation":
                    {
                        MainInterfaceState.interfaceState = MainInterfaceState.InterfaceState.Main;

                    }
                    break;
                case "Panel-Ranking":
                    {
                        MainInterfaceState.interfaceState = MainInterfaceState.InterfaceState.Main;
                    }
                    break;
                case "Panel-Team":
                    {
                        MainInterfaceState.interfaceState = MainInterfaceState.InterfaceState.Main;

                    }
                    break;
                case "Panel-Shop":
                    {
                        MainInterfaceState.interfaceState = MainInterfaceState.InterfaceState.Main;
                    }
                    break;
            }

            StartCoroutine(InterfaceAnim(false));
        }
    }

    /// <summary>
    /// Hides and disables the follow button at once, then requests a follow of otherID with type 1.
    /// </summary>
    public void AddAttention(UIButton attButton, UISprite attSprite)
    {
        attSprite.enabled = false;
        attButton.enabled = false;

        clientManage.SendAddAttention(1, otherID.ToString());
    }

    /// <summary>
    /// Requests a follow by account name with type 2, then hides the label's grandparent object.
    /// </summary>
    public void AddAttentionForAccount(UILabel account)
    {
        clientManage.SendAddAttention(2, account.text);
        account.transform.parent.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears and saves the error flag, so the error is not shown at the next Start.
    /// </summary>
    public void CloseErrorPlane(GameObject obj)
    {
        userProfile.IsError = false;
        userProfile.SaveAllData();
        obj.SetActive(false);
    }

    /// <summary>
    /// errorDate is the message body and errorTitle the heading. Both are written before the panel
    /// is shown.
    /// </summary>
    public void OpenErrorPlane(string errorDate, string errorTitle)
    {
        UILabel errorMessLabel = errorPanel.transform.FindChild("Label-Message").GetComponent<UILabel>();
        errorMessLabel.text = errorDate;

        UILabel errorTitleLabel = errorPanel.transform.FindChild("Label-Title").GetComponent<UILabel>();
        errorTitleLabel.text = errorTitle;

        errorPanel.gameObject.SetActive(true);
    }

    public void OpenObject(GameObject obj)
    {
        obj.SetActive(true);
    }

    public void ColseObject(GameObject obj)
    {
        obj.SetActive(false);
    }

    /// <summary>
    /// Replaces the last character of the normal sprite name with "2", so "music1" becomes
    /// "music2". SetCloseSprcte does the reverse. An empty sprite name makes Substring throw.
    /// </summary>
    public void SetOpenSprcte(UIButton button)
    {
        button.normalSprite = button.normalSprite.Substring(0, button.normalSprite.Length - 1) + "2";
    }

    public void SetCloseSprcte(UIButton button)
    {
        button.normalSprite = button.normalSprite.Substring(0, button.normalSprite.Length - 1) + "1";
    }

    /// <summary>
    /// Captures the stack length once, then adds twice each frame's time, which gives a fade of
    /// about half a second. Opening raises the top panel and lowers the one beneath it, and closing
    /// does the reverse. openPanel blocks stack changes until the loop ends.
    /// </summary>
    IEnumerator InterfaceAnim(bool isOpen)
    {
        openPanel = true;

        float time = 0;
        int len = interfacePlane.Count;
        while (time <= 1)
        {
            time += Time.deltaTime * 2;
            if (isOpen)
            {
                interfacePlane[len - 1].alpha = time;
                interfacePlane[len - 2].alpha = 1 - time;
            }
            else
            {
                interfacePlane[len - 1].alpha = 1f - time;
                interfacePlane[len - 2].alpha = time;
            }
            yield return 0;
        }

        // Only a closing fade pops its panel, and only after the alpha loop has finished.
        if (!isOpen)
        {
            interfacePlane.RemoveAt(len - 1);
        }

        openPanel = false;
    }

    /// <summary>
    /// Marks the button named "Button-" plus the current portrait number, so portrait 5 highlights
    /// Button-5. If there is no such button, nothing happens.
    /// </summary>
    public void OpenSelectHeadPortrait(Transform tran)
    {
        Transform findTransform = tran.FindChild("Button-" + userProfile.HeadPortrait);

        if (findTransform != null)
        {
            findTransform.FindChild("Background-Ent").GetComponent<UISprite>().enabled = true;
        }
    }

    /// <summary>
    /// Portrait sprites are named by number, so "12" is parsed and saved as portrait 12. The
    /// account panel is refreshed, the picker hidden, and the choice sent as a short.
    /// </summary>
    public void SelectHeadPortrait(UISprite sprite)
    {
        userProfile.HeadPortrait = int.Parse(sprite.spriteName);
        userProfile.SaveAllData();
        SetAccountInfo();
        sprite.transform.parent.parent.gameObject.SetActive(false);

        clientManage.SelectHeadPortrait(new UserFace()
        {
            face = (short)userProfile.HeadPortrait,
            id = long.Parse(userProfile.UserID),
            session = new Guid(userProfile.Session)
        });
    }

    /// <summary>
    /// Saves the area choice and updates the flag label and sprite the same way SetAccountInfo
    /// does.
    /// </summary>
    public void SetShowArea(UIToggle toggle)
    {
        userProfile.ShowArea = toggle.value;
        userProfile.SaveAllData();

        Transform headPGTransform = accountTransform.FindChild("HeadPortrait");

        if (toggle.value)
        {
            headPGTransform.FindChild("Flag").FindChild("Label").GetComponent<UILabel>().text = "深圳";
            headPGTransform.FindChild("Flag").FindChild("Sprite").GetComponent<UISprite>().enabled = true;
        }
        else
        {
            headPGTransform.FindChild("Flag").FindChild("Label").GetComponent<UILabel>().text = "未知";
            headPGTransform.FindChild("Flag").FindChild("Sprite").GetComponent<UISprite>().enabled = false;
        }
    }

    /// <summary>
    /// Sets the ranking column header for a category button. Period buttons and unlisted names
    /// leave the header as it is.
    /// </summary>
    public void SetRaningTitle(Transform tran, UILabel label)
    {
        switch (tran.name)
        {
            case "Button-Evildoer":
                {
                    label.text = "总吞噬数";
                }
                break;
            case "Button-Fans":
                {
                    label.text = "总粉丝数";
                }
                break;
            case "Button-Praise":
                {
                    label.text = "总赞数";
                }
                break;

            case "Button-Top":
                {
                    label.text = "总积分数";
                }
                break;
        }
    }

    /// <summary>
    /// Sets the shop title for a tab button. GoBack restores the general shop title, and unlisted
    /// names leave it unchanged.
    /// </summary>
    public void SetShopTitle(Transform tran, UILabel label)
    {
        switch (tran.name)
        {
            case "Button-Skin":
                {
                    label.text = "皮肤";
                }
                break;
            case "Button-Prop":
                {
                    label.text = "道具";
                }
                break;
            case "Button-Dimon":
                {
                    label.text = "星钻";
                }
                break;
            case "Button-GoBack":
                {
                    label.text = "商店";
                }
                break;
        }
    }
}

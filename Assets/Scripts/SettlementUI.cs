/*
 * Runs the post-match settlement screen. Start waits in a coroutine until ClientManage sets
 * canGetGrand, or until 10 seconds pass, then requests the first page of room results and fades
 * out the message panel. Replies arrive through ClientManage events and are turned into NGUI grid
 * rows. Dragging either scroll view to its end asks for the next page, using the number of rows
 * already present as the offset. Clicking a row or an id label loads another player's profile
 * through GetUserInfo, and OpenUserMathch switches to that player's match list. The subscriptions
 * made in Start are undone in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Net.Sockets;
using ProtoBuf;


public class SettlementUI : MonoBehaviour
{
    [SerializeField]
    private UIScrollView otherPlayerRecordScrollView;
    [SerializeField]
    private UIGrid otherPlayerRecordGrid;
    private ClientManage clientManage;
    /// <summary>
    /// Id of the player whose profile was last requested; it starts at 0 and is compared as text
    /// with clicked id labels.
    /// </summary>
    private long otherID;
    /// <summary>
    /// Number of match rows in the other player's list; used as the next page offset and as an item
    /// name suffix, and reset when the list is rebuilt.
    /// </summary>
    private int otherRecordItem;
    [SerializeField]
    private Transform personalDataTransform;
    [SerializeField]
    private Transform gameRecordTransform;
    /// <summary>
    /// Counts profile replies; OpenOtherPlayeInfo resets it when the selected player changes.
    /// </summary>
    private int otherInfoLock;
    [SerializeField]
    private InterfaceMessage interfaceMessage;
    /// <summary>
    /// Set when a different player is selected, so OpenUserMathch knows to clear and reload the
    /// match list.
    /// </summary>
    private bool updateOtherID;
    [SerializeField]
    private UIPanel otherInfoPanel;
    [SerializeField]
    private UIScrollView roomResultScrollView;
    [SerializeField]
    private UIGrid roomResultGrid;
    /// <summary>
    /// Running count of room result rows, used only for naming them.
    /// </summary>
    private int roomResultItem;
    [SerializeField]
    private UILabel labelInstructions;


    /// <summary>
    /// Start - MonoBehaviour Core function
    /// 
    /// Initialize
    /// </summary>
    void Start()
    {
        // Needs a scene object named ClientManage that carries a ClientManage component; otherwise
        // this throws.
        clientManage = GameObject.Find("ClientManage").GetComponent<ClientManage>();

        // The handlers are subscribed before the coroutine starts, so the reply to
        // SendRoomResult(0) has a listener.
        clientManage.EventSetRoomResult += new ClientManage.SetRoomResult(SetRoomResult);

        clientManage.EventOpenMessage += new ClientManage.OpenMessage(OpenMessage);

        clientManage.EventSetUserMatchInfo += new ClientManage.SetUserMatchInfo(SetUserMatchInfo);
        roomResultScrollView.onDragFinished += OnRoomResultPage;

        otherPlayerRecordScrollView.onDragFinished += OnUserMatchTurnPage;

        clientManage.EventSetOtherUserInfo += new ClientManage.SetOtherUserInfo(SetOtherUserInfo);

        StartCoroutine(ReadRoomResultData());
    }

    /// <summary>
    /// Polls once per frame. If canGetGrand is still false after more than 10 seconds of
    /// accumulated frame time, the coroutine forces it true, so the first request goes out after
    /// about 10 seconds at the latest.
    /// </summary>
    IEnumerator ReadRoomResultData()
    {
        float time = 0;

        while (!clientManage.canGetGrand)
        {
            time += Time.deltaTime;

            if (time > 10)
            {
                clientManage.canGetGrand = true;
            }

            yield return 0;
        }

        time = 0;

        // Consumes the flag, so anything else waiting on it has to wait for it to be set again.
        clientManage.canGetGrand = false;

        clientManage.SendRoomResult(0);

        UIPanel panel = interfaceMessage.transform.GetComponent<UIPanel>();

        // Fades the panel over about one second, e.g. alpha is 0.75 at 0.25 s; the last frame can
        // leave it slightly below 0.
        while (time < 1)
        {
            time += Time.deltaTime;

            panel.alpha = 1 - time;

            yield return 0;
        }
    }

    /// <summary>
    /// Locate the current list of division by grid
    /// </summary>
    private void OnRoomResultPage()
    {
        // Refreshes the scroll view's bounds before the offset is measured.
        roomResultScrollView.UpdateScrollbars(true);

        Vector3 constraint = roomResultScrollView.panel.CalculateConstrainOffset(roomResultScrollView.bounds.min, roomResultScrollView.bounds.min);

        // A y offset of zero or less is taken to mean the list has been dragged to its end.
        if (constraint.y <= 0)
        {
            // Rows already present serve as the offset, e.g. 20 rows request results from index 20
            // on.
            clientManage.SendRoomResult(roomResultGrid.transform.childCount);
        }
    }


    /// <summary>
    /// OnDestroy - MonoBehaviour Core function
    /// </summary>
    void OnDestroy()
    {
        // Each new delegate equals the one added in Start because it has the same target and
        // method, so these removals take effect.
        clientManage.EventSetRoomResult -= new ClientManage.SetRoomResult(SetRoomResult);

        clientManage.EventOpenMessage -= new ClientManage.OpenMessage(OpenMessage);

        clientManage.EventSetUserMatchInfo -= new ClientManage.SetUserMatchInfo(SetUserMatchInfo);

        roomResultScrollView.onDragFinished -= OnRoomResultPage;

        otherPlayerRecordScrollView.onDragFinished -= OnUserMatchTurnPage;

        clientManage.EventSetOtherUserInfo -= new ClientManage.SetOtherUserInfo(SetOtherUserInfo);
    }

    public void CloseObject(GameObject go)
    {
        go.SetActive(false);
    }

    private void OpenMessage(string mess)
    {
        interfaceMessage.OpenMessageWindow(mess);
    }

    /// <summary>
    /// Open the Other Player Info Panel
    /// </summary>
    public void TopListOpenOtherInfo(GameObject obj)
    {
        // The clicked row must have a child named Label-Id.
        UILabel idLable = obj.transform.FindChild("Label-Id").GetComponent<UILabel>();

        // Rows with an empty id label ignore the click.
        if (idLable.text == string.Empty) { return; }

        // A profile is requested only when the id differs from the current one. Because otherID
        // starts at 0, a first click on id 0 does not request anything.
        if (idLable.text != otherID.ToString())
        {
            updateOtherID = true;

            clientManage.GetUserInfo(long.Parse(idLable.text));

            otherID = long.Parse(idLable.text);
        }

        // The panel opens at once and shows the previous data until SetOtherUserInfo runs.
        otherInfoPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// display records
    /// </summary>
    private void SetRoomResult(DotServer.Model.RoomResultCallBack roomResult)
    {
        // An empty page, including a request made past the last page, only shows the "no data to
        // load" message.
        if (roomResult.list.Count == 0)
        {
            interfaceMessage.OpenMessageWindow("没有可以加载的数据！");

            return;
        }

        GameObject prefab = (GameObject)Resources.Load("Scroll View Item/Item  Game Result");

        for (int i = 0; i < roomResult.list.Count; i++)
        {
            // Only the first entry of the first page sets the headline, with the nickname coloured
            // red by NGUI's [ff0000]…[-] markup.
            if (i == 0 && roomResultGrid.transform.childCount == 0)
            {
                labelInstructions.text = "[ff0000]" + roomResult.list[i].nick + "[-]十分凶残呐！整个宇宙都被他吃掉了呢！";
            }

            GameObject itemGO = NGUITools.AddChild(roomResultGrid.gameObject, prefab);

            itemGO.name = "Item" + roomResultItem;

            // The handler receives the row object itself, which TopListOpenOtherInfo searches for
            // its Label-Id child.
            UIEventListener.Get(itemGO).onClick += (go) =>
            {
                TopListOpenOtherInfo(go);
            };


            UILabel[] labels = itemGO.transform.GetComponentsInChildren<UILabel>();

            // Labels are matched by object name; any label whose name is not listed keeps its
            // prefab text.
            foreach (UILabel label in labels)
            {
                switch (label.transform.name)
                {
                    case "Label-KidneyBeans":
                        label.text = roomResult.list[i].diamond.ToString();
                        break;
                    case "Label-Region":
                        label.text = roomResult.list[i].location.ToString();
                        break;
                    case "Label-Weight":
                        // Weight is formatted by GlobalData.GetWeight here, while the match list
                        // shows the raw maxSize.
                        label.text = GlobalData.GetWeight(roomResult.list[i].maxSize);
                        break;
                    case "Label-PeopleNumber":
                        label.text = roomResult.list[i].eat.ToString();
                        break;
                    case "Label-ranking":
                        label.text = roomResult.list[i].top.ToString();
                        break;
                    case "Label-NickName":
                        label.text = roomResult.list[i].nick;
                        break;
                    case "Label-Id":
                        label.text = roomResult.list[i].id.ToString();
                        break;
                    default:
                        break;
                }
            }

            var buttons = itemGO.transform.GetComponentsInChildren<UIButton>();

            foreach (var button in buttons)
            {
                switch (button.transform.name)
                {
                    case "Button-Praise":
                        // The button is hidden when this entry is already praised; clicking it
                        // hides it as well.
                        button.gameObject.SetActive(!roomResult.list[i].isPraise);
                        // The row is new, so each handler is attached only once.
                        UIEventListener.Get(button.gameObject).onClick += (go) =>
                        {
                            AddPraise(go);
                        };
                        break;
                    case "Button-AddBuddy":
                        button.gameObject.SetActive(!roomResult.list[i].isPraise);
                        UIEventListener.Get(button.gameObject).onClick += (go) =>
                        {
                            AddBuddy(go);
                        };
                        break;
                    default:
                        break;
                }
            }

            //Set Sex Sprite
            itemGO.transform.FindChild("Sprite-Sex").GetComponent<UISprite>().spriteName = roomResult.list[i].sex.ToString();

            roomResultItem++;

            // Asks the grid to lay out its children again so the new row is positioned.
            roomResultGrid.repositionNow = true;
        }

        Resources.UnloadUnusedAssets();
    }

    public void GotoBack()
    {
        // The target scene name goes through PlayerPrefs, so it is still there after the scene
        // change.
        PlayerPrefs.SetString("loadedLevelName", "MainInterface");
        Application.LoadLevel("LoadLevel");
    }

    public void SetGameWasList()
    {
    }

    private void OnUserMatchTurnPage()
    {
        otherPlayerRecordScrollView.UpdateScrollbars(true);

        Vector3 constraint = otherPlayerRecordScrollView.panel.CalculateConstrainOffset(otherPlayerRecordScrollView.bounds.min, otherPlayerRecordScrollView.bounds.min);

        if (constraint.y <= 0)
        {
            // Requests the next page of matches for the player currently in otherID.
            clientManage.SendUserMathch(otherID, otherRecordItem);
        }
    }

    /// <summary>
    /// Fills the other player's match list page by page; rows are appended after any rows already
    /// in the grid.
    /// </summary>
    private void SetUserMatchInfo(DotServer.Model.UserMatchCallBack userMatch)
    {
        if (userMatch.list.Count == 0)
        {
            interfaceMessage.OpenMessageWindow("没有可以加载的数据！");

            return;
        }

        GameObject prefab = (GameObject)Resources.Load("Scroll View Item/Item User Match");

        for (int i = 0; i < userMatch.list.Count; i++)
        {
            GameObject userMatchGO = NGUITools.AddChild(otherPlayerRecordGrid.gameObject, prefab);

            userMatchGO.name = "Item" + otherRecordItem;

            UILabel[] labels = userMatchGO.transform.GetComponentsInChildren<UILabel>();

            foreach (UILabel label in labels)
            {
                switch (label.transform.name)
                {
                    case "Label-SurvivalTime":
                        // Splits the survival seconds into minutes and seconds; an integral 125
                        // gives 2分5秒.
                        label.text = userMatch.list[i].life / 60 + "分" + userMatch.list[i].life % 60 + "秒";
                        break;
                    case "Label-DevourNumber":
                        label.text = userMatch.list[i].eat.ToString();
                        break;
                    case "Label-Weight":
                        label.text = userMatch.list[i].maxSize.ToString();
                        break;
                    case "Label-Ranking":
                        label.text = userMatch.list[i].top.ToString();
                        break;
                    case "Label-Hoovies":
                        label.text = userMatch.list[i].diamond.ToString();
                        break;
                    case "Label-Integral":
                        label.text = userMatch.list[i].exp.ToString();
                        break;
                    case "Label-Nickname":
                        label.text = userMatch.list[i].nice;
                        break;
                    default:
                        break;
                }
            }

            UISprite headPortrait = userMatchGO.transform.FindChild("Sprite-HeadPortrait").GetComponent<UISprite>();
            headPortrait.spriteName = userMatch.list[i].face.ToString();

            otherRecordItem++;

            otherPlayerRecordGrid.repositionNow = true;
        }

        Resources.UnloadUnusedAssets();
    }

    private void SetOtherUserInfo(DotServer.Model.UserInfoCallBack userInfo)
    {
        // Counts each profile reply for the current selection.
        otherInfoLock++;

        // Every label under the personal data panel is matched by name; unknown names are left
        // unchanged.
        UILabel[] labels = personalDataTransform.GetComponentsInChildren<UILabel>();

        foreach (UILabel label in labels)
        {
            switch (label.transform.name)
            {
                case "Label-Account":
                    label.text = userInfo.account;
                    break;
                case "Label-Concern":
                    // Each stat count is shown under its caption (follows, fans, praise), with a
                    // line break between them.
                    label.text = "关注" + System.Environment.NewLine + userInfo.care.ToString();
                    break;
                case "Label-Fans":
                    label.text = "粉丝" + System.Environment.NewLine + userInfo.fans.ToString();
                    break;
                case "Label-Praise":
                    label.text = "赞" + System.Environment.NewLine + userInfo.praise.ToString();
                    break;
                case "Label-Hoovies":
                    label.text = "彩豆数：" + userInfo.diamond.ToString();
                    break;
                case "Label-PlayNum":
                    label.text = "游戏次数：" + userInfo.gameTimes.ToString();
                    break;
                case "Label-Champion":
                    label.text = "总冠军数：" + userInfo.firstTimes.ToString();
                    break;
                case "Label-Devour":
                    label.text = "总吞噬数：" + userInfo.eatTimes.ToString();
                    break;
                case "Label-MaxSize":
                    label.text = "最大体重：" + userInfo.maxSize.ToString() + "吨";
                    break;
                case "Label-MaxDevour":
                    label.text = "最大吞噬数：" + userInfo.maxEat.ToString();
                    break;
                case "Label-Id":
                    label.text = userInfo.id.ToString();
                    break;
                default:
                    break;
            }
        }

        UISprite[] sprites = personalDataTransform.GetComponentsInChildren<UISprite>();

        foreach (UISprite sprite in sprites)
        {
            switch (sprite.transform.name)
            {
                case "Sprite-HeadPortrait":
                    sprite.spriteName = userInfo.face.ToString();
                    break;
                case "Sprite-DanGrading":
                    // Sprite names are built from the values, e.g. lv 3 becomes "level_3" and sex
                    // 1 becomes "Gender1".
                    sprite.spriteName = "level_" + userInfo.lv.ToString();
                    break;
                case "Sprite-Flag":
                    sprite.spriteName = userInfo.location;
                    break;
                case "Sprite-Gender":
                    sprite.spriteName = "Gender" + userInfo.sex;
                    break;
                case "Button-Attention":
                    // When the player is already followed, the follow button's sprite is hidden
                    // and its UIButton is disabled.
                    sprite.enabled = !userInfo.isCare;
                    sprite.transform.GetComponent<UIButton>().enabled = !userInfo.isCare;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Jump to the other player to view his game fight records
    /// </summary>
    public void OpenUserMathch(UISprite gameRecord)
    {
        // The sprite's enabled state gates the switch; while it is enabled the view stays where it
        // is.
        if (gameRecord.enabled) { return; }

        // Only after a change of player is the old list destroyed, the offset reset to 0 and the
        // first page requested; otherwise the existing rows are shown again.
        if (updateOtherID)
        {
            updateOtherID = false;

            clientManage.SendUserMathch(otherID, 0);

            otherRecordItem = 0;

            NGUITools.DestroyChildren(otherPlayerRecordGrid.transform);
        }
        personalDataTransform.gameObject.SetActive(false);
        gameRecordTransform.gameObject.SetActive(true);
    }

    /// <summary>
    /// Jump to the other players personal data
    /// </summary>
    public void SkipOtherPlayeInfo()
    {
        gameRecordTransform.gameObject.SetActive(false);
        personalDataTransform.gameObject.SetActive(true);
    }

    /// <summary>
    /// Concern for the other player
    /// </summary>
    public void AddAttention(UIButton attButton, UISprite attSprite)
    {
        // Hidden and disabled at once, without waiting for the server's answer.
        attSprite.enabled = false;
        attButton.enabled = false;
        clientManage.SendAddAttention(1, otherID.ToString());
    }

    public void AddBuddy(GameObject go)
    {
        // The button must be a direct child of a row that has a Label-Id child.
        UILabel idLable = go.transform.parent.FindChild("Label-Id").GetComponent<UILabel>();
        go.SetActive(false);
        clientManage.SendAddAttention(1, idLable.text);
    }

    public void AddPraise(GameObject go)
    {
        UILabel idLable = go.transform.parent.FindChild("Label-Id").GetComponent<UILabel>();
        go.SetActive(false);
        // long.Parse throws if the label does not hold a number.
        clientManage.SendAddPraise(long.Parse(idLable.text));
    }

    /// <summary>
    /// Open the Other Player Info Panel
    /// </summary>
    public void OpenOtherPlayeInfo(UILabel idLable)
    {
        // Same flow as TopListOpenOtherInfo, but it takes the label directly and also resets
        // otherInfoLock.
        if (idLable.text == string.Empty) { return; }

        if (idLable.text != otherID.ToString())
        {
            updateOtherID = true;

            otherInfoLock = 0;

            clientManage.GetUserInfo(long.Parse(idLable.text));

            otherID = long.Parse(idLable.text);
        }
        otherInfoPanel.gameObject.SetActive(true);
    }

    public void Share()
    {
        // Sharing runs only on Android; on other platforms the call does nothing.
        if (Application.platform == RuntimePlatform.Android)
        {
            Sdk.ShareText();
        }
    }

    public void Again()
    {
        clientManage.SelectRoom();
    }
}

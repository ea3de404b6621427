using System.Collections;
using UnityEngine;

/// <summary>
/// 游戏界面
/// </summary>
public class MainGameUI : MonoBehaviour
{
    /// <summary>
    /// 复活窗口
    /// </summary>
    [SerializeField]
    private GameObject resurrectionWindow;
    [SerializeField]
    private ResurrectionManager resurrectionManager;
    [SerializeField]
    private PlayerParentManager playerParentManager;
    [SerializeField]
    private ServerEvent serverEvent;
    [SerializeField]
    private InterfaceMessage interfaceMessage;
    /// <summary>
    /// 游戏时间
    /// </summary>
    [SerializeField]
    private UILabel timeLable;
    /// <summary>
    /// 道具数量
    /// </summary>
    [SerializeField]
    private UILabel propLable;

    private ClientManage clientManage;
    private UserProfile userProfile;
    private BasicProfile basicProfile;
    /// <summary>
    /// 道具使用中
    /// </summary>
    private bool propLock;

    void Start()
    {
        userProfile = UserProfile.Instance();
        basicProfile = BasicProfile.Instance();
        GameObject manage = GameObject.Find("ClientManage");
        // When this returns, clientManage stays null, and OnDestroy checks for that before
        // unsubscribing.
        if (manage == null)
        {
            //房间服务器没有客户端
            return;
        }
        clientManage = manage.GetComponent<ClientManage>();
        clientManage.EventPerfectResurrection += PerfectResurrection;
        clientManage.EventOpenMessage += interfaceMessage.OpenMessageWindow;
    }

    void OnDestroy()
    {
        if (clientManage != null)
        {
            clientManage.EventPerfectResurrection -= PerfectResurrection;
            clientManage.EventOpenMessage -= interfaceMessage.OpenMessageWindow;
        }
    }

    void Update()
    {
        // Negative server time shows as 00:00; 125 seconds shows as 02:05.
        int time = serverEvent.gameTime > 0 ? (int)serverEvent.gameTime : 0;
        timeLable.text = (time / 60).ToString("00") + ":" + (time % 60).ToString("00");
        propLable.text = userProfile.PropCount.ToString();
    }

    /// <summary>
    /// 打开复活窗口
    /// </summary>
    public void OpenResurrection()
    {
        resurrectionWindow.SetActive(true);
    }

    /// <summary>
    /// 普通复活
    /// </summary>
    public void Resurrection()
    {
        resurrectionWindow.SetActive(false);
        resurrectionManager.Resurrection();
    }

    /// <summary>
    /// 完美复活（消耗星钻）
    /// </summary>
    public void SendPerfectResurrection()
    {
        clientManage.SendRoomRisen(playerParentManager.finalSize);
    }

    /// <summary>
    /// Raised by ClientManage when the server answers the perfect-resurrection request; result is
    /// not read.
    /// </summary>
    private void PerfectResurrection(string result)
    {
        resurrectionWindow.SetActive(false);
        resurrectionManager.PerfectResurrection();
    }

    /// <summary>
    /// 使用道具
    /// </summary>
    public void UseProp()
    {
        PlayerChildSnyc playerChildSnyc = playerParentManager.GetComponentInChildren<PlayerChildSnyc>();
        // propLock blocks another use until EndUseProp has waited out the skill cooldown.
        if (propLock || userProfile.PropCount < 1 || playerChildSnyc == null)
        {
            return;
        }
        clientManage.SendUseProps();
        playerChildSnyc.CmdStartUseProp();
        StartCoroutine(EndUseProp(playerChildSnyc));
    }

    IEnumerator EndUseProp(PlayerChildSnyc playerChildSnyc)
    {
        propLock = true;
        float time = 0;
        // The wait is the cd of the skill linked to the prop currently selected in the profile.
        float skillTime = basicProfile.skillsData[basicProfile.propsData[userProfile.UseProps].skillID].cd;
        while (time < skillTime)
        {
            time += Time.deltaTime;
            yield return 0;
        }
        // The player object can be destroyed during the wait, so the end command is sent only if
        // it still exists.
        if (playerChildSnyc != null)
        {
            playerChildSnyc.CmdEndUseProp();
        }
        propLock = false;
    }

    /// <summary>
    /// 离开游戏
    /// </summary>
    public void LeaveGame()
    {
        clientManage.RoomLeave();
        NetworkManagerCustom.singleton.StopClient();
        // The loading scene reads this key to decide which scene to load next.
        PlayerPrefs.SetString("loadedLevelName", "MainInterface");
        Application.LoadLevel("LoadLevel");
    }
}

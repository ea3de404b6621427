/*
 * Acts as the parent of one player's bodies and derives group-wide values from them each frame. It
 * averages the children's positions into a center point that PlayerMove steers toward, and fits
 * the orthographic camera to their spread. It also drives merging: collision frames reported by
 * children add time until a coroutine shrinks and regrows the shared radius that each local body
 * copies into its collider. Each frame it ranks every PlayerSnycData under otherTransform by size,
 * tracks max and final size, opens the resurrection UI when the last body is gone, and widens the
 * camera while prop 4002 is in use.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.Networking;
using System.Collections;

/// <summary>
/// 玩家父物体
/// </summary>
public class PlayerParentManager : NetworkBehaviour
{
    /// <summary>
    /// 声明玩家初始化数据结构
    /// </summary>
    public struct PlayerInitData
    {
        /// <summary>
        /// 是否分离
        /// </summary>
        public bool isSplit;
        /// <summary>
        /// 分离方向
        /// </summary>
        public Vector3 splitDirection;
        /// <summary>
        /// 分离速度
        /// </summary>
        public float splitSpeed;
        /// <summary>
        /// 初始位置
        /// </summary>
        public Vector3 startPos;
        /// <summary>
        /// 初始体重
        /// </summary>
        public int size;
    }

    /// <summary>
    /// 玩家ID
    /// </summary>
    public string parentName;
    /// <summary>
    /// 摄像机
    /// </summary>
    [SerializeField]
    private new Camera camera;
    /// <summary>
    /// 玩家中心点
    /// </summary>
    public Vector3 centerPoint;
    /// <summary>
    /// 玩家原先中心点
    /// </summary>
    public Vector3 orCenterPoint;
    /// <summary>
    /// 保存玩家的列表
    /// </summary>
    private List<PlayerSnycData> playerSnycDataList = new List<PlayerSnycData>();
    /// <summary>
    /// 每个玩家的初始化信息
    /// </summary>
    public Dictionary<short, PlayerInitData> playerInitData = new Dictionary<short, PlayerInitData>();
    /// <summary>
    /// 存放玩家ID
    /// </summary>
    public List<short> playerControllerId = new List<short>();
    /// <summary>
    /// 体重Lab
    /// </summary>
    [SerializeField]
    private UILabel sizeLable;
    /// <summary>
    /// 所有玩家信息的父物体
    /// </summary>
    [SerializeField]
    private Transform otherTransform;
    /// <summary>
    /// 体重
    /// </summary>
    private int size;
    /// <summary>
    /// 本玩家同步信息
    /// </summary>
    public PlayerSnycData playerSnycData;
    /// <summary>
    /// 排行榜
    /// </summary>
    [SerializeField]
    private Transform rankingList;
    /// <summary>
    /// 游戏开始
    /// </summary>
    private bool gameStart;
    /// <summary>
    /// MainGameUI脚本
    /// </summary>
    [SerializeField]
    private MainGameUI mainUi;
    /// <summary>
    /// 一局游戏中的最大体重
    /// </summary>
    public int maxSize;
    /// <summary>
    /// 吞噬个数
    /// </summary>
    public int devourNumber;
    /// <summary>
    /// 最终体重
    /// </summary>
    public int finalSize;
    /// <summary>
    /// 用户信息模型
    /// </summary>
    private UserProfile userProfile;
    /// <summary>
    /// 是否向服务器发送信息
    /// </summary>
    public bool isSendServer;
    /// <summary>
    /// 锁定玩家与玩家碰撞
    /// </summary>
    public bool lockCollision;
    /// <summary>
    /// 合体锁
    /// </summary>
    public bool lockMerge;
    /// <summary>
    /// 合体计时
    /// </summary>
    private float mergeTime;
    /// <summary>
    /// 体重对应的半径
    /// </summary>
    public float radius;
    /// <summary>
    /// 基础数据
    /// </summary>
    private BasicProfile basicProfile;
    /// <summary>
    /// 体重最高玩家名
    /// </summary>
    private string topName;
    /// <summary>
    /// 吞噬信息同步脚本
    /// </summary>
    private DevourRadioSnyc devourRadioSnyc;
    /// <summary>
    /// 镜头偏移值
    /// </summary>
    private float addOrthographicSize;
    /// <summary>
    /// 道具对象
    /// </summary>
    [SerializeField]
    private GameObject longRangeObjcet;
    /// <summary>
    /// 中心点对象
    /// </summary>
    [SerializeField]
    private Transform centerObjct;
    /// <summary>
    /// 锁定摄像机偏移量
    /// </summary>
    private bool longRangeLock;

    /// <summary>
    /// 初始化
    /// </summary>
    void Awake()
    {
        // -1 is SleepTimeout.NeverSleep, which keeps the screen on during play.
        Screen.sleepTimeout = -1;
        if (camera == null)
        {
            camera = Camera.main;
        }
        // Fills in the ids 1 through 16.
        for (short i = 1; i < 17; i++)
        {
            playerControllerId.Add(i);
        }
        userProfile = UserProfile.Instance();
        basicProfile = BasicProfile.Instance();
        parentName = userProfile.UserID;
        // devourRadioSnyc stays null on clients, and a null value turns off the leader broadcast
        // in Update.
        if (isServer)
        {
            devourRadioSnyc = GameObject.Find("DevourRadioSnyc").GetComponent<DevourRadioSnyc>();
        }
    }

    /// <summary>
    /// 服务器启动后（Awake时还不是服务器）
    /// </summary>
    public override void OnStartServer()
    {
        devourRadioSnyc = GameObject.Find("DevourRadioSnyc").GetComponent<DevourRadioSnyc>();
    }

    public void StopMerge()
    {
        // Stopping by name works only on a coroutine started with the same string, which is how
        // Update starts it. This resets the radius to full, clears the merge lock and sets
        // lockCollision, so the timer resumes on the next frame.
        StopCoroutine("MergeIenumerator");
        radius = 5.12f;
        lockMerge = false;
        lockCollision = true;
    }
    /// <summary>
    /// 功能
    /// </summary>
    void Update()
    {
        if (playerSnycData!=null)
        {
            devourNumber = playerSnycData.devourNumber;
        }
        // lockCollision is a one-frame flag that children set and this code clears. Each frame
        // with contact adds deltaTime, and mergeTime is not reset when contact stops, so 5 seconds
        // of contact in total start a merge.
        if (lockCollision)
        {
            if (!lockMerge)
            {
                mergeTime += Time.deltaTime;
            }
            if (mergeTime > 5)
            {
                lockMerge = true;
                StartCoroutine("MergeIenumerator");
                mergeTime = 0;
            }
            lockCollision = false;
        }

        // Any child means play has started; the center is the plain average of the children's
        // positions.
        if (transform.childCount!=0)
        {
            gameStart = true;
            centerPoint = Vector3.zero;
            foreach (Transform child in transform)
            {
                centerPoint += child.position;                
            }
            centerPoint = centerPoint / transform.childCount;
            // orCenterPoint moves only on changes larger than 0.01 units, so the center marker
            // does not jitter.
            if (Vector3.Distance(orCenterPoint,centerPoint)>0.01f)
            {
                orCenterPoint = centerPoint;
            }
            centerObjct.position = orCenterPoint;
            if (transform.childCount > 1)
            {
                // cameraX and cameraY end as the largest distance of any child from the center on
                // each axis.
                float cameraX = 0, cameraY = 0;
                foreach (Transform child in transform)
                {
                    float valueX = Mathf.Abs(centerPoint.x - child.position.x);
                    cameraX = cameraX > valueX ? cameraX : valueX;
                    float valueY = Mathf.Abs(centerPoint.y - child.position.y);
                    cameraY = cameraY > valueY ? cameraY : valueY;
                }
                // The horizontal spread is scaled by 9/16 to compare with the vertical one, and
                // the larger value plus a margin of 10 and the prop offset sets the size. For
                // example, cameraX 32 and cameraY 10 give 18 > 10, so the size is 28 plus the
                // offset.
                camera.orthographicSize = cameraX * 9.0f / 16.0f > cameraY ? cameraX * 9.0f / 16.0f + 10 + addOrthographicSize : cameraY + 10 + addOrthographicSize;
            }
            else
            {
                // With one body, the size eases toward its distance to the "LaunchPoint" child
                // plus 7 and the offset, at rate 3 per second.
                Transform ball = transform.GetChild(0);
                Transform launchPoint = ball.FindChild("LaunchPoint");
                float distance = Vector3.Distance(ball.position, launchPoint.position);
                camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, distance + 7+ addOrthographicSize, Time.deltaTime * 3);
            }
            sizeLable.text = "体重:[ffff00]" + GlobalData.GetWeight(playerSnycData.size);
        }
        else if (gameStart)
        {
            gameStart = false;
            mainUi.OpenResurrection();
        }

        // Builds the nicknames of the 10 heaviest players, largest first.
        PlayerSnycData[] playerSnycDatas = otherTransform.GetComponentsInChildren<PlayerSnycData>();
        List<string> sizeName = playerSnycDatas.OrderByDescending(o => o.size).Select(o=>o.nickName ).Take(10).ToList();

        // A leader broadcast is sent only with at least two ranked players and a radio object, and
        // only when the top name differs from the last one sent.
        if (sizeName.Count>1 && devourRadioSnyc!=null && topName!=sizeName[0])
        {
            topName = sizeName[0];
            devourRadioSnyc.NetworkradioMessage = GlobalData.GetDevourRadio(topName, string.Empty, 3);
        }

        // Each ranking row other than the background and "Watching" children takes the next
        // nickname, and rows beyond the list are hidden.
        int rank = 0;
        foreach (Transform rankItem in rankingList)
        {
            if (rankItem.name == "Sprite-BG") continue;
            if (rankItem.name == "Watching") continue;
            UILabel nickname = rankItem.FindChild("Nickname").GetComponent<UILabel>();
            if (rank < sizeName.Count)
            {
                nickname.enabled = true;
                nickname.text = sizeName[rank];
            }
            else
            {
                nickname.enabled = false;
            }
            ++rank;
        }
        // finalSize keeps the last non-zero size, so a size of 0 does not overwrite it.
        maxSize = maxSize > playerSnycData.size ? maxSize : playerSnycData.size;
        finalSize = playerSnycData.size == 0 ? finalSize : playerSnycData.size;

        // longRangeLock makes each start or stop of prop 4002's effect launch only one coroutine.
        if (playerSnycData.propID ==4002)
        {
            if (playerSnycData.usePropInfo)
            {
                if (!longRangeLock)
                {
                    StartCoroutine(LongRange(true));
                }
            }
            else
            {
                if (longRangeLock)
                {
                    StartCoroutine(LongRange(false));
                }
            }

        }
    }
    /// <summary>
    /// 镜头改变
    /// </summary>
    /// <param name="info">是否开启道具效果</param>
    IEnumerator LongRange(bool info)
    {
        // The lock is set at once so Update does not start another coroutine on the next frame.
        // time × 5 maps the 0.2 second ramp onto 0 to 1, and Lerp clamps it, so the last step
        // lands on the full buffRate or on 0.
        longRangeLock = info;
        longRangeObjcet.SetActive(info);
        float time = 0;
        while (time <= 0.2f)
        {
            time += Time.deltaTime;
            if (info)
            {
                addOrthographicSize = Mathf.Lerp(0, float.Parse(basicProfile.skillsData[basicProfile.propsData[4002].skillID].buffRate), time * 5);
            }
            else
            {
                addOrthographicSize = Mathf.Lerp(float.Parse(basicProfile.skillsData[basicProfile.propsData[4002].skillID].buffRate), 0, time * 5);
            }
            yield return 0;
        }
    }
    /// <summary>
    /// 合体协同
    /// </summary>
    IEnumerator MergeIenumerator()
    {
        // The radius shrinks from 5.12 to 0.1 over one second, holds for one second and regrows
        // over a third. Then lockMerge clears so the merge timer can run again.
        float time = 0;
        while (time < 1)
        {
            time += Time.deltaTime;
            radius = Mathf.Lerp(5.12f, 0.1f, time);
            yield return 0;
        }
        while (time < 2 && time >= 1)
        {
            time += Time.deltaTime;
            yield return 0;
        }
        while (time < 3 && time >= 2)
        {
            time += Time.deltaTime;
            radius = Mathf.Lerp(0.1f, 5.12f, time - 2);
            yield return 0;
        }
        lockMerge = false;
    }

    private void UNetVersion()
    {
    }

    /// <summary>
    /// This component has no synced state, so nothing is written or read.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        return false;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
    }
}

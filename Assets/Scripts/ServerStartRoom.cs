using System.Linq;
using RoomLibrary.WebReference;
using UnityEngine;

/// <summary>
/// 房间服务器与房间库（RoomLibrary）的通讯
/// </summary>
public class ServerStartRoom : MonoBehaviour
{
    private RoomService roomService;
    private UserProfile userProfile;
    /// <summary>
    /// 房间配置
    /// </summary>
    public sys_room roomConfig;

    /// <summary>
    /// 开启房间，获取房间配置
    /// </summary>
    public void StartRoom()
    {
        userProfile = UserProfile.Instance();
        roomService = new RoomService();
        // roomService is created here, so StartRoom must run before SendRoomLibBalance.
        roomConfig = roomService.getConfig(userProfile.RID);
        Debug.Log("房间配置:" + roomConfig.f_name);
    }

    /// <summary>
    /// 发送每个玩家的结算
    /// </summary>
    public void SendRoomLibBalance(PlayerSnycData[] players)
    {
        // Rank is the 1-based position in descending lastSize order. OrderByDescending is stable,
        // so equal sizes keep their input order and still get distinct ranks.
        PlayerSnycData[] ranking = players.OrderByDescending(o => o.lastSize).ToArray();
        for (int i = 0; i < ranking.Length; i++)
        {
            bool balanceResult, balanceResultSpecified;
            // objcetName must parse as a long. If it does not, long.Parse throws and the remaining
            // players are not settled.
            roomService.balance(userProfile.RID, long.Parse(ranking[i].objcetName), i + 1, ranking[i].lastSize, ranking[i].devourNumber, (int)ranking[i].maxSurviveTime, out balanceResult, out balanceResultSpecified);
            Debug.Log("结算:" + ranking[i].nickName + " " + balanceResult);
        }
    }
}

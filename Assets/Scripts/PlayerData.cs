/*
 * Holds the local player's volume, speed, nickname and position, plus two lists with other
 * players' nickname, volume and position.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerData : MonoBehaviour
{

    public float energy;        //当前体积

    public float speed;         //移动速度

    public string nickName;     //昵称

    public Vector3 location;    //所在位置

    public List<OtherPlayers> otherPlayers = new List<OtherPlayers>();

    public List<OtherPlayers> collisionPlayers = new List<OtherPlayers>();

    /// <summary>
    /// This is a struct, so an element read from a list is a copy. Changing it does not affect the
    /// list unless the copy is written back.
    /// </summary>
    public struct OtherPlayers
    {
        public string nickName;
        public float energy;
        public Vector3 location;
    }

    public void GetServerData()
    {

    }

    public void SetServerData()
    {

    }

    public void CollisionProcess()
    {
        for (int i = 0; i < otherPlayers.Count; i++)
        {
            
        }
    }
}

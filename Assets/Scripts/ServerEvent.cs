/*
 * Runs the 600-second match clock. The server counts down, sends the room results once the clock
 * goes below zero and quits below -4. Clients stop and load Settlement once the synced gameTime is
 * 0.9 or less.
 */
using UnityEngine;
using UnityEngine.Networking;

public class ServerEvent : NetworkBehaviour
{
    [SyncVar]
    public float gameTime = 600;    //游戏时间（主要是给UI用）
    private float time;
    [SerializeField]
    private Transform otherPlayerParent;
    UserProfile userProfile;
    bool isGameEnd;
    ServerStartRoom startRoom;
    void Start()
    {
        userProfile = UserProfile.Instance();
        time = gameTime;
        if (isServer)
        {
            startRoom = GameObject.Find("ServerStartRoom").GetComponent<ServerStartRoom>();
            startRoom.StartRoom();
        }
    }

    void Update()
    {
        if (isServer)
        {
            time -= Time.deltaTime;
            // The SyncVar is only updated when it lags time by more than one second, so it changes
            // about once a second instead of every frame.
            if (gameTime - time > 1)
            {
                gameTime = time;
            }
            // isGameEnd makes SendRoomLibBalance run only once, with the players found under
            // otherPlayerParent.
            if (!isGameEnd && gameTime < 0)
            {
                isGameEnd = true;
                PlayerSnycData[] players = otherPlayerParent.GetComponentsInChildren<PlayerSnycData>();
                startRoom.SendRoomLibBalance(players);

            }
            if (gameTime < -4)
            {
                Application.Quit();
            }
        }
        else if(gameTime <= 0.9f){
            NetworkManager.singleton.StopClient();
            Application.LoadLevel("Settlement");
        }
    }
}

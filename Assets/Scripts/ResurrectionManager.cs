/*
 * Respawns the player by storing init data under a free controller id and calling
 * ClientScene.AddPlayer with it. Both methods place the player unsplit at a random position.
 * PerfectResurrection keeps playerParentManager.finalSize, and Resurrection restarts at size 5.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

public class ResurrectionManager : NetworkBehaviour {
    [SerializeField]
    private PlayerParentManager playerParentManager;
    public void PerfectResurrection()
    {
        PlayerParentManager.PlayerInitData playerInitData = new PlayerParentManager.PlayerInitData();
        playerInitData.isSplit = false;
        playerInitData.size = playerParentManager.finalSize;
        playerInitData.startPos = GlobalData.GetRandomPos();

        // If no controller id is free, nothing is spawned.
        if (playerParentManager.playerControllerId.Count > 0)
        {
            // Takes the lowest free id, so {2,0,1} gives 0. It removes that id so it is not handed
            // out again, then stores the init data under it before calling AddPlayer.
            short controllerId = playerParentManager.playerControllerId.Min();
            playerParentManager.playerControllerId.Remove(controllerId);
            playerParentManager.playerInitData.Add(controllerId, playerInitData);
            ClientScene.AddPlayer(controllerId);
        }
    }

    public void Resurrection()
    {
        PlayerParentManager.PlayerInitData playerInitData = new PlayerParentManager.PlayerInitData();
        playerInitData.isSplit = false;
        playerInitData.size = 5;
        playerInitData.startPos = GlobalData.GetRandomPos();

        if (playerParentManager.playerControllerId.Count > 0)
        {
            short controllerId = playerParentManager.playerControllerId.Min();
            playerParentManager.playerControllerId.Remove(controllerId);
            playerParentManager.playerInitData.Add(controllerId, playerInitData);
            ClientScene.AddPlayer(controllerId);
        }
    }
}

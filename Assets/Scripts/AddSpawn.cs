/*
 * On server start, spawns maxCount copies of the second registered spawn prefab at random
 * positions, names them Spawn0, Spawn1 and so on, and parents them under this object.
 */
using UnityEngine;
using UnityEngine.Networking;

public class AddSpawn : NetworkBehaviour {
    public int maxCount = 4000;

    public override void OnStartServer()
    {

        for (var i = 0; i < maxCount; i++)
        {
            Vector3 point = GlobalData.GetRandomPos();
            var obj = Instantiate(NetworkManager.singleton.spawnPrefabs[1], point, Quaternion.identity) as GameObject;
            obj.name = "Spawn" + i;
            obj.transform.parent = transform;
            NetworkServer.Spawn(obj);
        }

    }

	// Update is called once per frame
	void Update () {
	    
	}
}

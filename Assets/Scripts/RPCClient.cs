/*
 * Mirrors other players' positions with Unity's legacy networking. Start connects to a configured
 * address on port 8080. After the connection succeeds, FixedUpdate sends the local player's
 * position to the server on every physics step. The server calls GetVector with a JSON map from id
 * to coordinates, and Update spawns one clone of the other prefab per new id and moves the
 * existing clones.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.Collections.Generic;

/// <summary>
/// A 2D coordinate read from JSON; Update always places it at z = 0.
/// </summary>
public class Ver
{
    public float x;
    public float y;

    public Ver()
    {
        this.x = 0;
        this.y = 0;
    }
}

public class RPCClient : MonoBehaviour
{

    /// <summary>
    /// GetVector replaces this map as a whole.
    /// </summary>
    Dictionary<string, Ver> dictionary = new Dictionary<string, Ver>();
    bool isGetClient = false;
    public Transform pl;
    public GameObject other;

    /// <summary>
    /// Entries are added but never removed, so a clone whose id drops out of the map stays where it
    /// was last placed.
    /// </summary>
    Dictionary<string, Transform> player = new Dictionary<string, Transform>();

    // Use this for initialization
    void Start()
    {
        Application.runInBackground = true;
        Network.Connect(ConfigurationFile.GetConfig("RPCAddress"), 8080);
    }



    // Update is called once per frame
    void Update()
    {
        foreach (string s in this.dictionary.Keys)
        {
            // Known ids jump straight to the target; a new clone moves only one Lerp step from its
            // spawn point, e.g. at 60 fps the factor is about 4/60 ≈ 0.067.
            if (this.player.ContainsKey(s))
            {
                Vector3 vec = new Vector3(dictionary[s].x, dictionary[s].y, 0);
                player[s].position = vec;
            }
            else
            {
                GameObject go = Instantiate(other) as GameObject;
                Debug.Log(go.transform);
                player.Add(s, go.transform);
                Vector3 vec = new Vector3(dictionary[s].x, dictionary[s].y, 0);
                player[s].position = Vector3.Lerp(player[s].position, vec, Time.deltaTime * 4);
            }
        }
    }


    [RPC]
    void GetVector(string sendMessage)
    {
        this.dictionary = JsonConvert.DeserializeObject<Dictionary<string, Ver>>(sendMessage);
    }

    void OnConnectedToServer()
    {
        isGetClient = true;
    }


    /// <summary>
    /// The body is empty on the client; FixedUpdate invokes it by name on the server.
    /// </summary>
    [RPC]
    private void SetVector(NetworkViewID viewID, Vector3 location) { }

    void FixedUpdate()
    {
        // Set only by OnConnectedToServer, so no RPC is sent before the connection is up.
        if (isGetClient)
        {
            GetComponent<NetworkView>().RPC("SetVector", RPCMode.Server, new object[] { GetComponent<NetworkView>().viewID, pl.transform.position });
        }
    }

}

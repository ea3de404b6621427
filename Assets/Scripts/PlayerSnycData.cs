/*
 * Networked per-player state. SyncVars carry the color, nickname, team, skin, prop and eat data.
 * Update accumulates play and survival time and sums the size of the PlayerChildSnyc children. The
 * local PlayerParent object copies nickname, prop and eat fields from the object named after the
 * user ID and writes its own size back there. While the prop flag is set with prop id 4001, the
 * server merges all child size into one child.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

public class PlayerSnycData : NetworkBehaviour
{
    [SyncVar]
    public Color color;

    [SyncVar]
    public string nickName;
    [SyncVar]
    public string teamIdGuid;
    [SyncVar]
    public int skinSunc=-1;
    [SyncVar]
    public int propID;
    [SyncVar]
    public bool usePropInfo;
    [SyncVar]
    public bool isTeam;
    [SyncVar]
    public int devourNumber;
    [SyncVar]
    public string objcetName;
    [SyncVar]
    public string eatName;

    public bool sendInfoLock;
    public int headPortrait;
    public float playTime;
    public float surviveTime;
    public float maxSurviveTime;
    public int lastSize;
    public int size;
    public bool isSurviveEnd;
    UserProfile userProfile;
    bool polymerization;    
    /// <summary>
    /// Objects other than PlayerParent are moved under OtherPlayerParent and renamed to objcetName.
    /// Only PlayerParent fetches the UserProfile, and Update reads it only on that branch.
    /// </summary>
    void Start()
    {
        if (transform.name != "PlayerParent")
        {
            transform.parent = GameObject.Find("OtherPlayerParent").transform;
            transform.name = objcetName;
        }
        else
        {
            userProfile = UserProfile.Instance();
        }
    }
    void Update()
    {
        PlayerChildSnyc[] playerChildSnycs = gameObject.GetComponentsInChildren<PlayerChildSnyc>();
        if (playerChildSnycs.Length != 0)
        {
            playTime += Time.deltaTime;
            surviveTime += Time.deltaTime;
        }
        else {
            surviveTime = 0;
        }
        // Keeps the longest survival streak. surviveTime drops to 0 on any frame with no children.
        maxSurviveTime = maxSurviveTime > surviveTime ? maxSurviveTime : surviveTime;
        size = playerChildSnycs.Select(c => c.size).Sum();
        // Keeps the last nonzero total, so after all children are gone lastSize still reads, for
        // example, 120.
        lastSize = size== 0 ? lastSize : size;

        if (transform.name == "PlayerParent")
        {
            GameObject member = GameObject.Find(userProfile.UserID);
            if (member == null)
            {
                return;
            }
            PlayerSnycData data = member.GetComponent<PlayerSnycData>();
            nickName = data.nickName;
            usePropInfo = data.usePropInfo;
            devourNumber = data.devourNumber;
            eatName = data.eatName;
            data.size = size;
        }
        if (isServer)
        {
            if (transform.childCount == 0) {
                usePropInfo = false;
            }
            if (usePropInfo)
            {
                // The polymerization flag makes the merge run once per activation and clears when
                // usePropInfo turns false. For example, children 40, 30 and 30 become 100, 0 and
                // 0.
                if (propID == 4001 && polymerization==false) {
                    polymerization = true;
                    PlayerChildSnyc[] children = transform.GetComponentsInChildren<PlayerChildSnyc>();
                    if (children.Length > 1)
                    {
                        children[0].size = size;
                        for (int i = 1; i < children.Length; i++)
                        {
                            children[i].size = 0;
                        }
                    }
                }
                
            }
            else {
                polymerization = false;
            }
        }


    }

    /// <summary>
    /// The setter marks the field dirty with bit 128 through SetSyncVar. NetworkeatName below does
    /// the same with bit 512.
    /// </summary>
    public int NetworkdevourNumber
    {
        get
        {
            return devourNumber;
        }
        set
        {
            base.SetSyncVar<int>(value, ref devourNumber, 128u);
        }
    }

    public string NetworkeatName
    {
        get
        {
            return eatName;
        }
        set
        {
            base.SetSyncVar<string>(value, ref eatName, 512u);
        }
    }
}

/*
 * Runs on the server and changes a player blob's synced size when its trigger meets other objects.
 * It absorbs launched pellets, absorbs objects named Spawn… and respawns them elsewhere, fires
 * pitfalls, and devours smaller blobs. Each trigger handler does nothing while this collider is at
 * x below 100, when playerChildSnyc is missing, or when that child is not on the server. Devouring
 * a blob that belongs to another parent moves its whole size to this blob and can publish a devour
 * radio message. A blob that shares this parent merges only when it is not split.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Linq;

public class PlayerColliderManager : NetworkBehaviour {
    [SerializeField]
    public PlayerChildSnyc playerChildSnyc;
    [SerializeField]
    public SphereCollider sphereCollider;

    /// <summary>
    /// Looked up from the parent chain the first time a blob of another parent is devoured, then
    /// kept for later devours.
    /// </summary>
    public PlayerSnycData playerSnycData;

    /// <summary>
    /// Found by scene object name in Start on the server, and looked up again in OnTriggerStay
    /// while still null.
    /// </summary>
    private DevourRadioSnyc devourRadioSnyc;

    public bool isInvincible = false;

    void Start() {
        // References are filled in only on the server; client instances keep whatever the
        // inspector assigned.
        if (isServer) {
            if (playerChildSnyc == null)
                playerChildSnyc = transform.GetComponentInParent<PlayerChildSnyc>();

            if (sphereCollider == null)
                sphereCollider = transform.GetComponent<SphereCollider>();

            devourRadioSnyc = GameObject.Find("DevourRadioSnyc").GetComponent<DevourRadioSnyc>();

        }
    }


    void OnTriggerEnter(Collider other) {
        // Nothing is handled while this collider sits at x below 100, so blobs in that region
        // never change size here.
        if (transform.position.x < 100) {
            return;
        }

        if (playerChildSnyc == null) {
            return;
        }

        // Only the server's copy writes Networksize, so each size change is made once and then
        // synced to clients.
        if (!playerChildSnyc.isServer) {
            return;
        }

        // Each absorbed pellet adds 5 to the size. A pellet whose parentName matches this child's
        // transform name was fired by it, and it is taken back only once isStop is set, 0.5 s into
        // its flight. Any other pellet is absorbed at once.
        if (other.name == "Launch") {
            PlayerLaunchSync launch = other.transform.GetComponent<PlayerLaunchSync>();
            string parentName = launch.parentName;
            if (parentName == playerChildSnyc.transform.name) {
                if (launch.isStop) {
                    // Destroy takes effect only at the end of the frame, so the collider is
                    // disabled first to keep further trigger calls from absorbing the same pellet
                    // again.
                    other.enabled = false;
                    Destroy(other.gameObject);

                    playerChildSnyc.Networksize = playerChildSnyc.size + 5;
                }
            }
            else {
                other.enabled = false;
                Destroy(other.gameObject);

                playerChildSnyc.Networksize = playerChildSnyc.size + 5;
            }
        }

        // Only a strictly larger blob fires the pitfall: size 30 against a pitfall of size 20
        // triggers it, while equal sizes do not.
        if (other.name == "PitfallCenter") {
            PitfallManager pitfall = other.GetComponentInParent<PitfallManager>();
            if (pitfall.size < playerChildSnyc.size) {
                pitfall.OnServerEventPitfall(transform.parent.name);
            }
        }
    }

    /// <summary>
    /// Runs on every physics step while the two overlap, so the containment test below is tried
    /// again until the other blob's centre moves inside.
    /// </summary>
    void OnTriggerStay(Collider other) {
        if (transform.position.x < 100) {
            return;
        }

        if (playerChildSnyc == null) {
            Debug.Log("playerChildSnyc == null");
            return;
        }

        if (!playerChildSnyc.isServer) {
            return;
        }
        if (other.name == "PlayerCollider") {
            PlayerChildSnyc otherPlayerChildSnyc = other.transform.parent.GetComponent<PlayerChildSnyc>();
            if (otherPlayerChildSnyc == null) {
                Debug.Log("otherPlayerChildSnyc == null");
                return;
            }
            // The other blob needs a size of at least 5 and must be strictly smaller. At size 40
            // this blob can eat one of size 20, but never one of size 4 or of size 40.
            if (otherPlayerChildSnyc.size >= 5) {
                if (otherPlayerChildSnyc.size < playerChildSnyc.size) {
                    // Tests the other blob's centre point against the axis-aligned box around this
                    // sphere, not against the sphere itself.
                    if (sphereCollider.bounds.Contains(other.transform.position)) {
                        // A devour is abandoned if either blob has an empty parentName.
                        if (otherPlayerChildSnyc.parentName == string.Empty || playerChildSnyc.parentName == string.Empty) {
                            return;
                        }

                        if (otherPlayerChildSnyc.parentName != playerChildSnyc.parentName) {
                            // 第一次吞噬，去获取玩家数据
                            if (playerSnycData == null) {
                                if (transform.parent == null) {
                                    return;
                                }
                                playerSnycData = transform.parent.GetComponentInParent<PlayerSnycData>();
                            }
                            if (playerSnycData == null) {
                                return;
                            }

                            // In team mode a teammate's blob is eaten only when it is not that
                            // teammate's last live blob. Children sized 0, 0 and 30 count as one
                            // live blob, so the check returns.
                            if (playerSnycData.isTeam) {
                                PlayerSnycData otherPlayerSnycData = other.GetComponentInParent<PlayerSnycData>();
                                if (otherPlayerSnycData == null){
                                    Debug.Log("otherPlayerSnycData == null");
                                    return;
                                }
                                if (playerSnycData.teamIdGuid == otherPlayerSnycData.teamIdGuid) {
                                    // 如果是队友，而且队友没有子集。返回
                                    if (otherPlayerSnycData.gameObject.transform.childCount == 1) {
                                        return;
                                    }
                                    PlayerChildSnyc[] childChildSnycs = otherPlayerSnycData.gameObject.GetComponentsInChildren<PlayerChildSnyc>();
                                    if (childChildSnycs.Length == 1) {
                                        return;
                                    }
                                    if (childChildSnycs.Count(o => o.size != 0) == 1) {
                                        return;
                                    }
                                    if (other.transform.parent.parent == null) {
                                        return;
                                    }
                                }
                                else{
                                    // An opponent whose data has usePropInfo set with propID 4000
                                    // cannot be devoured.
                                    if (otherPlayerChildSnyc.playerSnycData.usePropInfo && otherPlayerChildSnyc.playerSnycData.propID == 4000)
                                    {
                                        return;
                                    }
                                    if (devourRadioSnyc == null)
                                    {
                                        devourRadioSnyc = GameObject.Find("DevourRadioSnyc").GetComponent<DevourRadioSnyc>();
                                    }
                                    if (devourRadioSnyc != null)
                                    {
                                        // radioType is 2 when the victim's parent still holds
                                        // other children, so only a piece was eaten, and 1 when
                                        // the victim is that parent's only child. Only type 1
                                        // records the eater's nickname in the victim's
                                        // NetworkeatName.
                                        int radioType = otherPlayerChildSnyc.transform.parent.childCount > 1 ? 2 : 1;
                                        devourRadioSnyc.NetworkradioMessage = GlobalData.GetDevourRadio(playerChildSnyc.playerSnycData.nickName, otherPlayerChildSnyc.playerSnycData.nickName, radioType);
                                        if (radioType == 1)
                                        {
                                            otherPlayerChildSnyc.playerSnycData.NetworkeatName = playerChildSnyc.playerSnycData.nickName;
                                        }
                                    }
                                    
                                }
                            }
                            else
                            {
                                //不是组队模式，也存在吃掉队友的数据。
                                if (otherPlayerChildSnyc.playerSnycData.usePropInfo && otherPlayerChildSnyc.playerSnycData.propID == 4000)
                                {
                                    return;
                                }

                                // Any exception from the radio lookup or message is swallowed, so
                                // the size transfer below still runs.
                                try
                                {
                                    if (devourRadioSnyc == null)
                                    {
                                        devourRadioSnyc = GameObject.Find("DevourRadioSnyc").GetComponent<DevourRadioSnyc>();
                                    }
                                    if (devourRadioSnyc != null)
                                    {
                                        int radioType = otherPlayerChildSnyc.transform.parent.childCount > 1 ? 2 : 1;
                                        devourRadioSnyc.NetworkradioMessage = GlobalData.GetDevourRadio(playerChildSnyc.playerSnycData.nickName, otherPlayerChildSnyc.playerSnycData.nickName, radioType);
                                        if (radioType == 1)
                                        {
                                            otherPlayerChildSnyc.playerSnycData.NetworkeatName = playerChildSnyc.playerSnycData.nickName;
                                        }
                                    }
                                }
                                catch (System.Exception) { 
                                }
                            }
                            // The eater takes the victim's whole size and the victim drops to 0.
                            // With sizes 40 and 20, the result is 60 and 0.
                            playerChildSnyc.Networksize = playerChildSnyc.size + otherPlayerChildSnyc.size;
                            otherPlayerChildSnyc.Networksize = 0;

                            // devourNumber counts only victims whose top-level object holds
                            // exactly one child.
                            if (other.transform.parent.parent.childCount == 1) {
                                if (playerSnycData == null) {
                                    if (transform.parent == null) {
                                        return;
                                    }
                                    playerSnycData = transform.parent.GetComponentInParent<PlayerSnycData>();
                                }
                                if (playerSnycData == null) {
                                    return;
                                }
                                playerSnycData.NetworkdevourNumber += 1;
                            }
                        }
                        else {
                            // Pieces under the same parent merge only when the other piece's
                            // PlayerMove is not split.
                            if (!other.transform.parent.GetComponent<PlayerMove>().isSplit) {
                                playerChildSnyc.Networksize = playerChildSnyc.size + otherPlayerChildSnyc.size;
                                otherPlayerChildSnyc.Networksize = 0;
                            }
                        }
                    }
                }
            }
        }
        else if (other.name.Length > 5 && other.name.Substring(0, 5) == "Spawn") {
            SpawnManager spawnManager = other.gameObject.GetComponent<SpawnManager>();
            spawnManager.SetPositionEv(new Vector3(UnityEngine.Random.value * 200 + 255, UnityEngine.Random.value * 200, 0.2f));
            playerChildSnyc.Networksize = playerChildSnyc.size + 1;
        }
    }
}

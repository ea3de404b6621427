/*
 * Sets up a player body's physics for the role of the current instance and then removes itself:
 * the server copy gets a trigger collider, a local player on a pure client keeps a solid collider,
 * and remote copies on a client lose both collider and rigidbody.
 */
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 对象差异初始化
/// </summary>
public class PlayerScriptsInit : NetworkBehaviour
{
    /// <summary>
    /// 刚体
    /// </summary>
    [SerializeField]
    private Rigidbody2D rigidbody;
    /// <summary>
    /// 碰撞体
    /// </summary>
    [SerializeField]
    private CircleCollider2D collider;
    /// <summary>
    /// 启动差异化
    /// </summary>
    void Start()
    {
        // isServer is tested first, so on a host its own local player also becomes a trigger.
        if (isServer)
        {
            collider.isTrigger = true;
            Destroy(this);
            return;
        }
        if (isLocalPlayer)
        {
            collider.isTrigger = false;
            Destroy(this);
            return;
        }
        // Remote copies on a client get no physics, so their movement comes only from the synced
        // position in PlayerMove.
        if (isClient && !isLocalPlayer)
        {
            Destroy(collider);
            Destroy(rigidbody);
            Destroy(this);
            return;
        }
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

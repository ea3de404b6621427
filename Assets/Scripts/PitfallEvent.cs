/*
 * Network behaviour with no synchronized state: serialization writes nothing and reports no
 * change.
 */
using UnityEngine;
using UnityEngine.Networking;

public class PitfallEvent : NetworkBehaviour
{
    void UNetVersion()
    {
        
    }
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        return false;
    }
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        
    }
}

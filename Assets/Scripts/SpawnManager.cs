/*
 * Position travels as one int: x tenths times 10000 plus y tenths. For example, (12.3, 4.5)
 * becomes 1230045, and clients decode it whenever it changes.
 */
using UnityEngine;
using UnityEngine.Networking;

public class SpawnManager : NetworkBehaviour
{
    [SyncVar]
    public int posSync;
    int orPos;
    void Update()
    {
        if (!isServer && orPos != posSync)
        {
            // Decoding uses integer division and then divides by 10, so y must stay below 1000
            // units or it spills into x.
            transform.position = new Vector2(posSync / 10000 / 10.0f, (posSync - posSync / 10000 * 10000) / 10.0f);
            orPos = posSync;
        }

    }

    public void SetPositionEv(Vector3 pos)
    {
        int x = (int)(pos.x * 10);
        int y = (int)(pos.y * 10);
        posSync = x * 10000 + y;
        transform.position = new Vector2(posSync / 10000 / 10.0f, (posSync - posSync / 10000 * 10000) / 10.0f);
    }

    public Vector2 IntToVector(int a)
    {
        return new Vector2(a / 10000 / 10.0f, (a - a / 10000 * 10000) / 10.0f);
    }
    public int VectorToInt(Vector2 pos)
    {
        int x = (int)(pos.x * 10);
        // Negative y is clamped to 0 here, but not in SetPositionEv.
        int y = (int)((pos.y<0?0:pos.y) * 10);
        return x * 10000 + y;
    }
}

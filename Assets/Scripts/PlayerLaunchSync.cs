/*
 * Moves a launched pellet toward its synced, int-encoded target, reaching it at three seconds, and
 * sets isStop at half a second so the blob that fired it can reabsorb it.
 */
using UnityEngine;
using UnityEngine.Networking;

public class PlayerLaunchSync : NetworkBehaviour {
    [SyncVar]
    public int targetPoint;

    public string parentName;

    public bool isStop = false;

    private float time;


    void Update() {
        time += Time.deltaTime;
        transform.position = Vector3.Lerp(transform.position, IntToVector(targetPoint), time / 3f);

        if (time >= 0.5f) {
            isStop = true;
        }
    }

    /// <summary>
    /// 将整数转换为坐标
    /// </summary>
    public Vector2 IntToVector(int a) {
        // Reverses VectorToInt: 1250045 gives (12.5, 4.5).
        return new Vector2(a / 10000 / 10f, (a - a / 10000 * 10000) / 10f);
    }

    /// <summary>
    /// 将坐标转换为整数
    /// </summary>
    public int VectorToInt(Vector2 pos) {
        int x = (int)(pos.x * 10);
        int y = (int)((pos.y < 0) ? 0 : pos.y * 10);
        return x * 10000 + y;
    }
}

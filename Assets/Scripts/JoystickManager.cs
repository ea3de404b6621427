using UnityEngine;

/// <summary>
/// 虚拟摇杆
/// </summary>
public class JoystickManager : MonoBehaviour
{
    /// <summary>
    /// 摇杆方向（拖动方向，已归一化）
    /// </summary>
    public static Vector3 direction;

    /// <summary>
    /// 拖动的偏移量
    /// </summary>
    private Vector3 dragOffset;

    void OnPress(bool isPressed)
    {
        if (!isPressed)
        {
            dragOffset = Vector3.zero;
            direction = Vector3.zero;
        }
    }

    void OnDrag(Vector2 delta)
    {
        // The offset sums the whole drag, so direction points away from the press point rather
        // than along the last frame's motion.
        dragOffset += (Vector3)delta;
        direction = dragOffset.normalized;
    }
}

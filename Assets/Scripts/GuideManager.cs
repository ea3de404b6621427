/*
 * Each frame the guide moves along the joystick direction at two units per second and the pointTo
 * arrow turns to face it. With zero input the guide stays still and the arrow keeps its last
 * angle.
 */
using UnityEngine;

public class GuideManager : MonoBehaviour {
    public int size;
    Vector3 JoystickDirection;
    [SerializeField]
    private Transform pointTo;

    void Update()
    {
        JoystickDirection = JoystickManager.direction;
        transform.Translate(JoystickDirection * Time.deltaTime * 2);
        if (JoystickDirection == Vector3.zero)
        {
            return;
        }

        Quaternion rotation = new Quaternion();
        // Acos against +X only gives 0–180°, so the sign of y picks the side: (0,-1) gives 90,
        // which becomes -90° about Z.
        float angle = Mathf.Acos(Vector3.Dot(JoystickDirection.normalized, new Vector3(1, 0, 0))) * Mathf.Rad2Deg;
        if (JoystickDirection.normalized.y > 0)
        {
            rotation.eulerAngles = new Vector3(0, 0, angle);
        }
        else
        {
            rotation.eulerAngles = new Vector3(0, 0, -angle);
        }
        pointTo.rotation = rotation;
    }
}

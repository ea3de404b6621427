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

        Quaternion qu1 = new Quaternion();
        float angle = Mathf.Acos(Vector3.Dot(JoystickDirection.normalized, new Vector3(1, 0, 0))) * 57.29578f;
        if (JoystickDirection.normalized.y > 0)
        {
            qu1.eulerAngles = new Vector3(0, 0, angle);
        }
        else
        {
            qu1.eulerAngles = new Vector3(0, 0, -angle);
        }
        pointTo.rotation = qu1;
    }
}

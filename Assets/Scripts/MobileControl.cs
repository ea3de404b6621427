/*
 * Each frame, turns this object from its position toward the pointer (first touch on Android/iOS,
 * mouse elsewhere) projected to z = 0, then moves and scales it to match the player and centres
 * the camera on the player at z = -10.
 */
using UnityEngine;

public class MobileControl : MonoBehaviour
{

    public Transform player;// 控制玩家
    public Camera cam;//定位摄像机

    // Update is called once per frame
    void Update()
    {
        if (player == null)
        {
            // Looks the player up by the name Player0 on every frame until it is found.
            player = GameObject.Find("Player0").transform;
        }
        Vector3 look = Vector3.zero;


        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Input.touchCount > 0)
            {
                look = cam.ScreenToWorldPoint(Input.touches[0].position);
            }
        }
        else
        {
            look = cam.ScreenToWorldPoint(Input.mousePosition);
        }

        look.z = 0;
        //根据鼠标的点击位置frmTransform 计算 toTransform 的转换欧拉角
        Vector3 direction = look - transform.position;


        Quaternion hRotation = Quaternion.LookRotation(direction.normalized);
        transform.rotation = hRotation;

        transform.position = player.transform.position;

        transform.localScale = player.transform.localScale;

        //相机的位置
        var camPosition = player.transform.position;
        camPosition.z = -10;

        cam.transform.position = camPosition;

    }
}

/*
 * Animates a waiting label by showing zero to four trailing dots, one more each second, and
 * repeating every five seconds of accumulated frame time.
 */
using UnityEngine;

public class WaitingAimn : MonoBehaviour {
    public UILabel lable;
    private float time;

	// Update is called once per frame
	void Update () {
        time += Time.deltaTime;
        // The time is truncated before the modulo, so at 7.3 s the case is 7 % 5 = 2, giving two
        // dots.
        switch ((int)time % 5)
        {
            case 0:
                lable.text = "请稍等";
                break;
            case 1:
                lable.text = "请稍等.";
                break;
            case 2:
                lable.text = "请稍等..";
                break;
            case 3:
                lable.text = "请稍等...";
                break;
            case 4:
                lable.text = "请稍等....";
                break;
            default:
                break;
        }
        
	}
}

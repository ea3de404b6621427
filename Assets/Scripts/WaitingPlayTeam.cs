/*
 * When WaitingPlay is called, fades the panel in over one second, cycles the matchmaking label
 * until 20 s, then fades the panel out over the last second.
 */
using UnityEngine;
using System.Collections;

public class WaitingPlayTeam : MonoBehaviour {
    [SerializeField]
    private UILabel lable;
    [SerializeField]
    private UIPanel panel;


    public void WaitingPlay()
    {
        StartCoroutine(WaitingPlayIE());
    }

    private IEnumerator WaitingPlayIE()
    {
        float time=0f;

        while (time<1)
        {
            time += Time.deltaTime;
            panel.alpha = time;
            yield return 0;
        }

        while (time < 20)
        {
            time += Time.deltaTime;
            // The mark count follows whole seconds modulo 4; e.g. at 6.5 s the case is 2, and case
            // 0 shows four marks.
            switch ((int)(time%4))
            {
                case 1:
                    lable.text = "游戏匹配中。";
                    break;
                case 2:
                    lable.text = "游戏匹配中。。";
                    break;
                case 3:
                    lable.text = "游戏匹配中。。。";
                    break;
                case 0:
                    lable.text = "游戏匹配中。。。。";
                    break;
                default:
                    break;
            }
            yield return 0;
        }

        while (time < 21f)
        {
            time += Time.deltaTime;
            // Alpha falls from about 1 at 20 s to 0 at 21 s; another WaitingPlay call starts a
            // second coroutine that runs alongside this one.
            panel.alpha = 21f - time;
            yield return 0;
        }

    }
}

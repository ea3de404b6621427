/*
 * Hides the current guide panel and shows the next one. Stepping past the last panel loads the
 * MainGame2D scene instead.
 */
using UnityEngine;

public class NewbieGuide : MonoBehaviour 
{
    public GameObject[] guide;

    int item = 0;//表示新手指引的步骤

    public void NextStep()
    {
        // With 3 panels and item 2, item+1 is 3, so the guide ends instead of indexing past the
        // array.
        if (item + 1 >= guide.Length)
        {
            EndNewbieGuide();
        }
        else
        {
            guide[item].SetActive(false);
            item += 1;
            guide[item].SetActive(true);
        }
    }

    public void EndNewbieGuide()
    {
        Application.LoadLevel("MainGame2D");
    }
}

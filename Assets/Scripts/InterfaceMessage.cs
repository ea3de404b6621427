/*
 * Shows two popups: a short message that fades in, stays, fades out and then hides itself, and a
 * yes/no inquiry dialog. OpenInquiryWindow stores the objects to activate for each answer, so it
 * must run before OpenInquiry or CloseInquiry, which activate the stored object if it is set and
 * then hide the dialog.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 弹窗信息提示
/// </summary>
public class InterfaceMessage : MonoBehaviour {

    [SerializeField]
    private UIPanel messagePlanel;

    [SerializeField]
    private UILabel messageLable;

    [SerializeField]
    private GameObject messageObject;


    [SerializeField]
    private GameObject inquiryObject;
    [SerializeField]
    private UILabel inquiryUILable;

    private GameObject inquiryOkOpenObject;
    private GameObject inquiryNoOpenObject;

    /// <summary>
    /// 开启Inquiry界面
    /// </summary>
    public void OpenInquiryWindow(string message, GameObject okOpenObject, GameObject noOpenObject = null)
    {
        inquiryUILable.text = message;
        inquiryOkOpenObject = okOpenObject;
        inquiryNoOpenObject = noOpenObject;
        inquiryObject.SetActive(true);
    }
    public void CloseInquiry()
    {
        if (inquiryNoOpenObject != null)
        {
            inquiryNoOpenObject.SetActive(true);
        }
        inquiryObject.SetActive(false);

    }
    public void OpenInquiry()
    {
        if (inquiryOkOpenObject != null)
        {
            inquiryOkOpenObject.SetActive(true);
        }
        inquiryObject.SetActive(false);

    }


    public void OpenMessageWindow(string message)
    {
        messageLable.text = message;
        messageObject.SetActive(true);
        // Stopping by name restarts the fade when a new message arrives mid-display; the coroutine
        // is started by string so this string-based stop can find it.
        StopCoroutine("OpenMessageIe");
        StartCoroutine("OpenMessageIe");

    }

    IEnumerator OpenMessageIe()
    {
        float time = 0;
        while(time < 0.5f)
        {
            time += Time.deltaTime;
            // Alpha rises from 0 to 1 over the first 0.5 seconds, for example 0.25 s gives 0.5.
            messagePlanel.alpha = time * 2;
            yield return 0;
        }
        while (time < 2f)
        {
            time += Time.deltaTime;
            yield return 0;
        }
        while (time < 2.5f)
        {
            time += Time.deltaTime;
            // At 2 s the alpha is still 1, and it falls to 0 at 2.5 s, for example 2.25 s gives
            // 0.5.
            messagePlanel.alpha = 2f*(2.5f - time);
            yield return 0;
        }
        messageObject.SetActive(false);


    }
}

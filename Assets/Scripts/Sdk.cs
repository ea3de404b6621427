/*
 * Bridges the game to an Android-side SDK through Unity's Java interop. On Android, Awake stores
 * the current activity in the static jo and keeps this object across scene loads; on other
 * platforms it removes only this component, leaving jo null, so the static calls would throw. Each
 * static call dispatches on sdkType to a Java method by name, often passing a callback method name
 * such as InitSDK, which this component defines. ShareText and Update cooperate: one captures a
 * screenshot and arms a timer, the other sends the image path to Java once the timer passes.
 */
using UnityEngine;

public class Sdk : MonoBehaviour {

    /// <summary>
    /// Selects which set of Java method names the static calls use; only the values 0 and 1 have
    /// branches.
    /// </summary>
    static int sdkType = 0;
    void Awake()
    {
        if (Application.platform == RuntimePlatform.Android)
        {

            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(this);
        }
    }

    /// <summary>
    /// 初始化sdk
    /// </summary>
    public static void Init(string name)
    {
        switch (sdkType)
        {
            case 0:
                {
                    jo.Call("init", transformName, "InitSDK");
                    break;
                }
            case 1:
                {
                    jo.Call("initBDGameSDK", transformName, "InitSDK");
                    break;
                }
        }
    }


    public static bool initInfo = false;
    /// <summary>
    /// 回调，判断初始化是否成功
    /// </summary>
    /// <param name="str">"1" 成功  其他 失败</param>
    public void InitSDK(string str)
    {
        // Only the exact string "1" counts as success; any other value leaves initInfo as it was
        // rather than resetting it.
        if (str == "1")
        {
            
            initInfo = true;
            switch (sdkType)
            {
                case 1:
                    {
                        jo.Call("gonggao", transformName, "InitSDK");
                        break;
                    }
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 快速登录
    /// </summary>
    public static void QuickRegister(string name)
    {
        switch (sdkType)
        {
            case 0:
                {
                    jo.Call("ucSdkLogin", name, "SdkQuickRegister");
                    break;
                }
            case 1:
                {
                    jo.Call("login_baidu", name, "SdkQuickRegister");
                    break;
                }
        }
    }


    /// <summary>
    /// 上传数据
    /// </summary>
    public static void Submitdate(string str)
    {
        switch (sdkType)
        {
            case 0:
                // Only sdkType 0 submits data; any other value makes this call do nothing.
                jo.Call("submitdates", str, "1", 1, "1", "1");
                break;
        }
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public static void Exit()
    {
        switch (sdkType)
        {
            case 0:
                {
                    // Exit builds its own local class and activity handles instead of reading the
                    // static jc and jo that Awake set.
                    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                    jo.Call("ucSdkExit", transformName, string.Empty);
                    break;
                }
                
        }
    }

    /// <summary>
    /// ProductName is sent only on the sdkType 1 path; the 0 path sends UID and a fixed "1"
    /// instead.
    /// </summary>
    public static void Pay(float amount, string UID, string objectName, string funName, string ProductName = "")
    {
        switch (sdkType)
        {
            case 0:
                jo.Call("UcPay", amount, UID, "1", objectName, funName);
                break;
            case 1:
                jo.Call("baidu_pay", amount, ProductName, objectName, funName);
                break;
        }
    }


    /// <summary>
    /// 点击分享按钮后执行分享
    /// </summary>
    static public void ShareText()
    {
        // shareLock makes repeated presses during the wait do nothing until Update has sent the
        // share.
        if (!shareLock)
        {
            shareLock = true;
            // On mobile, Unity places a relative screenshot name under persistentDataPath and
            // completes the capture later in the frame, which is why Update waits and then reads
            // from that path.
            Application.CaptureScreenshot("Share.png");
            shareTime = 0;
        }
    }

    static bool shareLock = false;

    static float shareTime = 0;
    void Update()
    {
        if(shareLock)
        {
            shareTime += Time.deltaTime;
            // After more than one second the lock clears, so shareText is called once for each
            // capture.
            if(shareTime > 1.0f)
            {
                shareLock = false;
                jo.Call("shareText", "好游戏，要分享！快来玩星空吞噬，点燃探索的热情，享受呆萌的乐趣！ 下载地址：http://download.example/asset/StarsPhagocytosis.apk ，我在游戏里等着你哟~", Application.persistentDataPath + "/Share.png");
            }
        }
    }

    static AndroidJavaClass jc;
    static AndroidJavaObject jo;

    static string transformName = "AndroidSdk";
}

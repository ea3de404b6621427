using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Gates the move to the LogoAnim scene on a counter that must reach 5. Each UpdateTheBasicData
/// event adds one, and the version check adds one when it finishes. On the first Update, the
/// version map built into the app is compared with the one stored in PlayerPrefs, and then a
/// platform-specific version file is downloaded. If the remote Apk value differs and a Url is
/// given, an inquiry dialog opens instead of the counter advancing, and the user goes on through
/// UpdateApk or Quit. After 20 seconds a failure message replaces the status text.
/// </summary>
public class UpdateVersion : MonoBehaviour {

    [SerializeField]
    private GameObject inquiryObject;

    string versionDate;

    Dictionary<string, string> currentVersionDate = new Dictionary<string, string>();
    Dictionary<string, string> apkVersionDate = new Dictionary<string, string>();

    [SerializeField]
    private ClientManage clientManage;

    private string url = string.Empty;

    /// <summary>
    /// Number of startup steps finished. Every increment is followed by a check for exactly 5, so
    /// LogoAnim loads only once.
    /// </summary>
    int item;
    [SerializeField]
    private UILabel lable;

    private float time;
    /// <summary>
    /// Makes the check run once, on the first Update, which comes after Start has subscribed to the
    /// event.
    /// </summary>
    private bool lockStart;

	void Start () {
        if (Application.platform == RuntimePlatform.Android)
        {
            Sdk.Init(this.transform.name);
        }

        clientManage.EventUpdateTheBasicData += new ClientManage.UpdateTheBasicData(UpdateTheBasicData);
	}

    void Update()
    {
        // Never reset, so after 20 seconds the failure text is written again on every frame and
        // hides any later status text.
        time += Time.deltaTime;


        if (time > 20)
        {
            lable.text = "基础数据初始化失败，请重新打开游戏";
        }

        if (!lockStart)
        {
            lockStart = true;

            InitApkVer();

            versionDate = PlayerPrefs.GetString("VersionDate");

            // The stored map is kept only if it has an Apk entry equal to the built-in one. A
            // missing map, a missing key or a different Apk value makes the built-in map be stored
            // and used, so a changed package discards the stored version data.
            if (versionDate != string.Empty)
            {
                currentVersionDate = JsonConvert.DeserializeObject<Dictionary<string, string>>(versionDate);

                if (currentVersionDate.ContainsKey("Apk"))
                {
                    if (currentVersionDate["Apk"] != apkVersionDate["Apk"])
                    {
                        PlayerPrefs.SetString("VersionDate", JsonConvert.SerializeObject(apkVersionDate));

                        currentVersionDate = apkVersionDate;
                    }
                }
                else
                {
                    PlayerPrefs.SetString("VersionDate", JsonConvert.SerializeObject(apkVersionDate));

                    currentVersionDate = apkVersionDate;
                }
            }
            else
            {
                PlayerPrefs.SetString("VersionDate", JsonConvert.SerializeObject(apkVersionDate));

                currentVersionDate = apkVersionDate;
            }

            GetNewVersionData();
        }
    }

    public void OnDestroy()
    {
        clientManage.EventUpdateTheBasicData -= new ClientManage.UpdateTheBasicData(UpdateTheBasicData);
    }

    public void UpdateTheBasicData()
    {
        item++;

        if (item == 5)
        {
            Application.LoadLevel("LogoAnim");
        }
    }

    /// <summary>
    /// Get the new version data
    /// </summary>
    public void GetNewVersionData()
    {
        // With no network, the check counts as finished without downloading anything.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            item++;

            if (item == 5)
            {
                Application.LoadLevel("LogoAnim");
            }
            else
            {
                lable.text = "正在初始化基础数据";
            }
            return;
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            StartCoroutine(GetNewVersionDataIEnumerator("https://updates.example/asset/gx/AndroidVersion.txt"));
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            StartCoroutine(GetNewVersionDataIEnumerator("https://updates.example/asset/gx/IOSVersion.txt"));
        }
        else
        {
            // Platforms other than Android and iOS skip the check and count it as finished.
            item++;

            if (item == 5)
            {
                Application.LoadLevel("LogoAnim");
            }
            else
            {
                lable.text = "正在初始化基础数据";
            }
        }
    }

    IEnumerator GetNewVersionDataIEnumerator(string url)
    {
        WWW www = new WWW(url);

        while (!www.isDone)
        {
            yield return 0;
        }

        // A download error skips this block and falls through to the final increment.
        if (www.error == null)
        {
            string data = www.text;

            Dictionary<string, string> newVersionDate = JsonConvert.DeserializeObject<Dictionary<string, string>>(data);

            if (newVersionDate.ContainsKey("Url"))
            {
                // Kept for UpdateApk; it stays empty if the file has no Url entry.
                this.url = newVersionDate["Url"];
            }

            if (newVersionDate.ContainsKey("Version"))
            {
                // A matching Version ends the check as finished.
                if (newVersionDate["Version"] == currentVersionDate["Version"])
                {
                    item += 1;

                    if (item == 5)
                    {
                        Application.LoadLevel("LogoAnim");
                    }
                    else
                    {
                        lable.text = "正在初始化基础数据";
                    }
                    yield break;
                }
            }
            else
            {
                item += 1;

                if (item == 5)
                {
                    Application.LoadLevel("LogoAnim");
                }
                else
                {
                    lable.text = "正在初始化基础数据";
                }
                yield break;
            }

            // Reached only when Version differs. A different Apk with a known Url opens the dialog
            // without advancing the counter; with no Url the check just counts as finished.
            if (newVersionDate.ContainsKey("Apk"))
            {
                if (newVersionDate["Apk"] != currentVersionDate["Apk"])
                {
                    if (this.url != string.Empty)
                    {
                        inquiryObject.SetActive(true);
                    }
                    else
                    {
                        item += 1;

                        if (item == 5)
                        {
                            Application.LoadLevel("LogoAnim");
                        }
                        else
                        {
                            lable.text = "正在初始化基础数据";
                        }
                    }
                    yield break;
                }
            }
            else
            {
                item += 1;

                if (item == 5)
                {
                    Application.LoadLevel("LogoAnim");
                }
                else
                {
                    lable.text = "正在初始化基础数据";
                }
                yield break;
            }
        }
        //出错，或版本不同而Apk相同，都算检查完毕
        {
            item += 1;

            if (item == 5)
            {
                Application.LoadLevel("LogoAnim");
            }
            else
            {
                lable.text = "正在初始化基础数据";
            }
        }
    }

    /// <summary>
    /// Initialized the current version
    /// </summary>
    void InitApkVer()
    {
        // Clearing first keeps the Adds from throwing on duplicate keys if this runs again.
        apkVersionDate.Clear();

        // These built-in values are what the stored and downloaded maps are compared against.
        apkVersionDate.Add("Version", "20151009");
        apkVersionDate.Add("Apk", "20151009");
    }

    /// <summary>
    /// Open the official website update
    /// </summary>
    public void UpdateApk()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Opens the Url read from the version file; the dialog that leads here only appears
            // when that Url is not empty.
            Application.OpenURL(url);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL(url);
        }
    }

    /// <summary>
    /// Quit the game
    /// </summary>
    public void Quit()
    {
        // Has no effect in the Unity editor.
        Application.Quit();
    }
}

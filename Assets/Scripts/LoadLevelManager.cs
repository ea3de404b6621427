using UnityEngine;

/// <summary>
/// 加载界面：显示加载文字，加载 loadedLevelName 场景
/// </summary>
public class LoadLevelManager : MonoBehaviour
{
    [SerializeField]
    private UILabel lable;
    /// <summary>
    /// 是否加载场景（LoadLevelRoot 只显示文字）
    /// </summary>
    [SerializeField]
    private bool isLoadLevel = true;

    void Start()
    {
        lable.text = PlayerPrefs.GetString("loadLableText");
        if (isLoadLevel)
        {
            // Callers store the target scene under loadedLevelName before they load this scene.
            Application.LoadLevel(PlayerPrefs.GetString("loadedLevelName"));
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 配置文件（Configuration.txt，每行 键=值）
/// </summary>
public class ConfigurationFile : MonoBehaviour
{
    /// <summary>
    /// 配置文件路径
    /// </summary>
    public static string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configuration.txt");

    private static Dictionary<string, string> config;
    private static string loadedPath;

    static string[] firstName = { "快乐的", "勇敢的", "安静的", "闪亮的", "贪吃的", "孤独的", "飞翔的", "呆萌的" };
    static string[] lastName = { "星球", "彗星", "流星", "卫星", "黑洞", "星云", "银河", "月亮" };

    public static string GetConfig(string key)
    {
        // The file is re-read whenever filePath has been reassigned since the last load. Otherwise
        // the cached dictionary is reused.
        if (config == null || loadedPath != filePath)
        {
            config = new Dictionary<string, string>();
            loadedPath = filePath;
            foreach (string line in File.ReadAllLines(filePath))
            {
                int index = line.IndexOf('=');
                // index > 0 skips lines with no '=' or an empty key, and lines starting with '#'
                // are comments. A repeated key keeps its last value.
                if (index > 0 && !line.StartsWith("#"))
                {
                    config[line.Substring(0, index).Trim()] = line.Substring(index + 1).Trim();
                }
            }
        }
        // A key missing from the file throws KeyNotFoundException.
        return config[key];
    }

    /// <summary>
    /// 随机昵称
    /// </summary>
    public static string GetRandomNickname()
    {
        return firstName[GlobalData.GetRandomInt(firstName.Length)] + lastName[GlobalData.GetRandomInt(lastName.Length)];
    }

    public void GetRandomNickname(UIInput input)
    {
        input.value = GetRandomNickname();
    }
}

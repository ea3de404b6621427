using System.Collections.Generic;
using DotServer.Model.Receive;
using UnityEngine;

/// <summary>
/// 基础数据（商店、技能、星钻、背包）
/// </summary>
public class BasicProfile
{
    /// <summary>
    /// 商品数据
    /// </summary>
    public struct ShopData
    {
        public long item;
        public string name;
        public byte type;
        public int howMuch;
        public Color color;
    }

    /// <summary>
    /// 技能数据
    /// </summary>
    public struct SkillData
    {
        public int cd;
        public string buffRate;
    }

    /// <summary>
    /// 星钻数据
    /// </summary>
    public struct DimondData
    {
        public string price;
    }

    /// <summary>
    /// 道具数据
    /// </summary>
    public struct PropsData
    {
        public int count;
        public long skillID;
    }

    private static BasicProfile _instance;

    /// <summary> 商店 (商品ID) /// </summary>
    public Dictionary<long, ShopData> shopData = new Dictionary<long, ShopData>();
    /// <summary> 技能 (技能ID) /// </summary>
    public Dictionary<long, SkillData> skillsData = new Dictionary<long, SkillData>();
    /// <summary> 星钻 (ID) /// </summary>
    public Dictionary<int, DimondData> dimondData = new Dictionary<int, DimondData>();
    /// <summary> 道具 (道具ID) /// </summary>
    public Dictionary<long, PropsData> propsData = new Dictionary<long, PropsData>();
    /// <summary> 皮肤 (皮肤ID) /// </summary>
    public Dictionary<long, long> skinData = new Dictionary<long, long>();

    /// <summary>
    /// Created on first call; every caller shares the one instance.
    /// </summary>
    public static BasicProfile Instance()
    {
        if (_instance == null)
        {
            _instance = new BasicProfile();
        }
        return _instance;
    }

    public void SetShopData(List<ShopListData> list)
    {
        // Each Set method clears its table first, so a reply replaces the whole table; a repeated
        // id keeps the last entry.
        shopData.Clear();
        foreach (var item in list)
        {
            Color color;
            // int.Parse throws on a non-numeric price, leaving the table with only the entries
            // read before it; a color that does not parse falls back to white.
            shopData[item.id] = new ShopData
            {
                item = item.item,
                name = item.name,
                type = item.type,
                howMuch = int.Parse(item.value),
                color = TryParseColor(item.color, out color) ? color : Color.white
            };
        }
    }

    public void SetSkillData(List<SkillListData> list)
    {
        skillsData.Clear();
        foreach (var item in list)
        {
            skillsData[item.id] = new SkillData { cd = item.cd, buffRate = item.buffRate };
        }
    }

    public void SetDimondData(List<DimondListData> list)
    {
        dimondData.Clear();
        foreach (var item in list)
        {
            dimondData[item.id] = new DimondData { price = item.money };
        }
    }

    public void SetBagData(List<BagListDate> list)
    {
        propsData.Clear();
        skinData.Clear();
        foreach (var item in list)
        {
            // Type 5 entries go to propsData keyed by item, type 6 to skinData mapping item to its
            // bag id; other types are dropped.
            if (item.type == 5)
            {
                propsData[item.item] = new PropsData { count = item.count, skillID = item.skill };
            }
            else if (item.type == 6)
            {
                skinData[item.item] = item.id;
            }
        }
    }

    /// <summary>
    /// 品级颜色，格式 RRGGBB
    /// </summary>
    private static bool TryParseColor(string hex, out Color color)
    {
        int rgb;
        color = Color.white;
        // Needs exactly six hex digits with no '#' or "0x" prefix, since HexNumber allows neither.
        if (hex == null || hex.Length != 6 || !int.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out rgb))
        {
            return false;
        }
        // Example: "FF8000" gives (1, 0.502, 0); alpha is always 1.
        color = new Color(((rgb >> 16) & 255) / 255f, ((rgb >> 8) & 255) / 255f, (rgb & 255) / 255f, 1f);
        return true;
    }
}

/*
 * Static helpers shared across the game: speed and weight derived from a sphere's size, random
 * prop IDs, positions and colours, prop description text, team display names, devour broadcast
 * messages and two diamond price tables. Every member is static, so nothing depends on this
 * component being in a scene. The only shared state is the team-name counter and cache, which
 * GetTeamName reads and grows for the life of the process. GetRandomProp yields IDs that
 * GetShowMessage accepts once they are converted to strings.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class GlobalData : MonoBehaviour
{
    /// <summary>
    /// 队伍名字索引
    /// </summary>
    static int teamItem = -1;
    /// <summary> 队伍字典 /// </summary>
    static Dictionary<Guid, string> teamNameDictionary = new Dictionary<Guid, string>();

    /// <summary>
    /// 根据星球体积计算速度
    /// </summary>
    /// <param name="size">星球体积</param>
    public static float GetSpeed(float size)
    {
        // Small spheres get a flat speed; at size 5 the formula below also gives 1 + 5 = 6, so
        // speed is continuous at the threshold.
        if (size < 5.0f)
        {
            return 6f;
        }
        // Speed decays from 6 toward 1 as size grows: size 236 gives 0.997^231 ≈ 0.5, so the speed
        // is about 1 + 2.5 = 3.5.
        return 1.0f + 5 * Mathf.Pow(0.997f, size - 5.0f);
    }

    /// <summary>
    /// 随机获取道具
    /// </summary>
    public static int GetRandomProp()
    {
        int[] prop = {4000,4001,4004};
        // Random.Range with int arguments excludes the upper bound, so each of the three IDs is
        // picked with equal chance.
        return prop[UnityEngine.Random.Range(0, prop.Length)];
    }

    /// <summary>
    /// 根据道具ID获取展示信息
    /// </summary>
    public static string GetShowMessage(string str)
    {
        // Takes the prop ID as a string, so an int from GetRandomProp must be converted first; an
        // unknown ID returns an empty string.
        switch (str)
        {
            case "4000":
                return "获得神圣庇护，持续12秒，持续时间内无法被其他星球吞噬，但可吞噬弱小星球，冷却时间30秒。";
            case "4002":
                return "快速聚集分身，聚集过程中无法被吞噬，直到聚合结束，冷却时间30秒。";
            case "4001":
                return  "快速聚集分身，聚集过程中无法被吞噬，直到聚合结束，冷却时间30秒。";
            case "4004":
                return  "激发吞噬本能，最多提高66%的移动速度，重量越大效果越明显，持续10秒，冷却时间20秒。";
            default:
                return string.Empty;
        }
        
    }
    /// <summary> 根据队伍ID获取队伍名字 /// </summary>
    public static string GetTeamName(Guid teamId)
    {
        string[] namestr = { "和平鸽", "太阳系", "宇宙号", "苹果星", "吐鲁番", "猫扑棒", "小飞侠", "大明星", "神仙", "唐朝","大秦" };
        string infoStr = string.Empty;

        // A new team takes the next name in the list, and names wrap with the modulo: the twelfth
        // distinct team (teamItem 11) gets the first name again, so two teams can share a name.
        if(!teamNameDictionary.ContainsKey(teamId))
        {
            teamItem += 1;
            infoStr = namestr[teamItem % namestr.Length];
            teamNameDictionary.Add(teamId, infoStr);
        }
        else
        {
            infoStr = teamNameDictionary[teamId];
        }

        // The cached name is stored bare and wrapped in parentheses only when it is returned.
        return "(" + infoStr + ")";
    }

    /// <summary>
    /// 获取随机位置
    /// </summary>
    public static Vector3 GetRandomPos()
    {
        // Random.value lies in [0, 1], so x falls in [255, 455], y in [0, 200], and z is always 0.
        return new Vector3(UnityEngine.Random.value * 200.0f + 255.0f, UnityEngine.Random.value * 200.0f, 0.0f);
    }

    public static Color GetRandomColor()
    {
        // Alpha is fixed at 1, so the colour is always opaque.
        return new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value,1.0f);
    }

    /// <summary>
    /// 根据体积计算重量
    /// </summary>
    public static string GetWeight(float size)
    {
        // Sizes below 5 report zero weight without computing the cube.
        if(size < 5.0f)
        {
            return "0微克";
        }
       
        // The raw amount is the cube of (size - 4), truncated to a whole number; size 14 gives
        // 10^3 = 1000.
        ulong quantum = (ulong)Mathf.Pow(size - 4.0f,3);
        //单位换算
        ulong ton = (ulong)(quantum / Mathf.Pow(10, 9));
        // The amount is split into thousand-sized groups: 1,234,567 gives 0 for the top group, 1
        // here, 234 for the next group and 567 for the last.
        ulong kilogram = (ulong)(quantum / Mathf.Pow(10, 6)) % 1000;
        ulong g = (ulong)(quantum / Mathf.Pow(10, 3)) % 1000;
        ulong ug = quantum % 1000;

        // Only the largest non-zero group is shown and smaller groups are dropped: 1000 prints as
        // 1 with the gram unit, and 1,234,567 prints as 1 with the kilogram unit.
        string quantumStr = ton == 0 ? string.Empty : ton.ToString() + "吨";
        if (quantumStr == string.Empty)
        {
            quantumStr += kilogram == 0 ? string.Empty : kilogram + "千克";
        }
        if (quantumStr == string.Empty)
        {
            quantumStr += g == 0 ? string.Empty : g + "克";
        }
        // Size is at least 5 here, so the amount is at least 1; when every larger group is zero
        // the amount is below 1000, so this last group is never zero.
        if (quantumStr == string.Empty)
        {
            quantumStr += ug + "微克";
        }
        return quantumStr;
    }


    /// <summary>
    /// 根据不同的吞噬类型,返回不同的吞噬信息
    /// </summary>
    /// <param name="type">吞噬类型   1 表示吞噬球体      2表示吞噬分身      3表示游戏结束</param>
    public static string GetDevourRadio(string name,string otherName,int type)
    {
        // The upper bound 5 is exclusive, so one of the five variants (0 to 4) is chosen with
        // equal chance within each type.
        int radioType = UnityEngine.Random.Range(0, 5);

        string radioStr = string.Empty;

        // Each name is wrapped in a bracketed colour tag closed by [-]. Type 3 uses only name, and
        // any type other than 1, 2 or 3 returns an empty string.
        switch (type)
        {
            case 1:
                #region 吞噬类型为吞噬球体
                switch (radioType)
                {
                    case 0:
                        radioStr = "[00FF00]" + name + "[-]一口就吞掉了[00FF00]" + otherName + "[-]，还不够塞牙缝的。";
                        break;
                    case 1:
                        radioStr = "[00FF00]" + name + "[-]一口就吞掉了[00FF00]" + otherName + "[-]，吓呆了周围的小伙伴！";
                        break;
                    case 2:
                        radioStr = "[00FF00]" + name + "[-]看着[00FF00]" + otherName + "[-]流出了口水，好恶心！";
                        break;
                    case 3:
                        radioStr = "[00FF00]" + name + "[-]吞掉了[00FF00]" + otherName + "[-]，质量又提升了。";
                        break;
                    case 4:
                        radioStr = "[00FF00]" + name + "[-]吞掉了[00FF00]" + otherName + "[-]，擦着口水看了周围人一眼，好可怕！";
                        break;
                }
                break;
                #endregion
            case 2:
                #region 吞噬类型为吞噬分身
                switch (radioType)
                {
                    case 0:
                        radioStr = "[00FF00]" + name + "[-]一口吞下了[00FF00]" + otherName + "[-]的分身，味道嘎嘣脆……";
                        break;
                    case 1:
                        radioStr = "[00FF00]" + name + "[-]吞掉了[00FF00]" + otherName + "[-]的分身，嗯，意犹未尽……";
                        break;
                    case 2:
                        radioStr = "[00FF00]" + name + "[-]咬住了[00FF00]" + otherName + "[-]的小分身，还舔了舔，好邪恶！";
                        break;
                    case 3:
                        radioStr = "[00FF00]" + name + "[-]悄悄地吞掉了[00FF00]" + otherName + "[-]的分身，然后悄悄地走了！";
                        break;
                    case 4:
                        radioStr = "[00FF00]" + name + "[-]趁着[00FF00]" + otherName + "[-]不注意，暴起吞掉了他了分身！";
                        break;
                    
                }
                break;
                #endregion
            case 3:
                #region 吞噬类型为游戏结束
                switch (radioType)
                {
                    case 0:
                        radioStr = "[00FF00]" + name + "[-]一路吞噬，未逢敌手，现在以王者之姿排名第一啦！";
                        break;
                    case 1:
                        radioStr = "[00FF00]" + name + "[-]随随便便吞噬，轻轻松松就拿了第一！";
                        break;
                    case 2:
                        radioStr = "[00FF00]" + name + "[-]勇猛无双，一路过关斩将，终于成为了星空最强者！";
                        break;
                    case 3:
                        radioStr = "[00FF00]" + name + "[-]胡吃海喝，一不小心就等上了冠军宝座！";
                        break;
                    case 4:
                        radioStr = "[00FF00]" + name + "[-]卧薪尝胆，偷偷发展，终于夺得了第一名的宝座！";
                        break;

                }
                break;
                #endregion
        }
        return radioStr;
    }

    /// <summary>
    /// 需要花费的钻石数量
    /// </summary>
    public static int GetDimondHowMuch(int item)
    {
        // The table has 10 entries, so item must be 0 to 9 or the indexing throws
        // IndexOutOfRangeException; the array is rebuilt on every call.
        int[] dimondHowmuch = { 600, 1000, 3000, 5000, 
                                10000, 30000, 50000, 
                                100000, 200,400 };
        return dimondHowmuch[item];
    }
    /// <summary>
    /// 返回皮肤对应的钻石数量
    /// </summary>
    public static int GetDimond(int item)
    {
        // Follows the same 10-entry indexing rule as GetDimondHowMuch but holds its own values.
        int[] dimondHowmuch = { 60, 110, 350, 600, 
                                1300, 4000, 7000, 
                                15000, 20, 40 };
        return dimondHowmuch[item];
    }
    /// <summary>
    /// 返回随机数
    /// </summary>
    public static int GetRandomInt(int item)
    {
       // The upper bound is exclusive, so the result lies between 0 and item - 1.
       return UnityEngine.Random.Range(0, item);
    }

    /// <summary>
    /// 皮肤结构体
    /// </summary>
    public struct SkinStruct
    {
        /// <summary>
        /// 商品的ID
        /// </summary>
        public int shopID;
        /// <summary>
        /// 商品的序号
        /// </summary>
        public int item;
        /// <summary>
        /// 商品的名称
        /// </summary>
        public string name;
        /// <summary>
        /// 需要花多少钻石购买
        /// </summary>
        public int howMuch;

        public Color color;
    }
}

/*
 * Checks self-contained rules: saving and loading UserProfile through PlayerPrefs, filling
 * BasicProfile from its four lists, the speed and weight formulas, team names, devour radio text
 * and the packing of positions into integers. The constructor resets Host and points PlayerPrefs
 * at a new temporary file, and xUnit runs it before every test. The assembly attribute turns off
 * parallel runs, so tests that use shared singletons such as UserProfile.Instance and
 * BasicProfile.Instance never overlap.
 */
using System.Collections.Generic;
using System.IO;
using DotServer.Model.Receive;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RulesTests
{
    public RulesTests()
    {
        Host.Reset();
        PlayerPrefs.path = Path.GetTempFileName();
    }

    [Fact]
    public void UserProfileSavedIsLoadedBack()
    {
        var saved = new GameObject("A").AddComponent<UserProfile>();
        saved.Init();
        saved.UserID = "42";
        saved.Diamond = 120;
        // Exp is set above the int range so the save must keep the full long value.
        saved.Exp = 3000000000L;
        saved.SkinId = 5003;
        saved.UseProps = 4004;
        saved.SaveAllData();
        // 5003 must not appear as plain text in the saved string, yet loading must still return
        // it.
        Assert.DoesNotContain("5003", PlayerPrefs.GetString("UserProfile"));

        var loaded = new GameObject("B").AddComponent<UserProfile>();
        loaded.LoadAllData();
        Assert.Equal("42", loaded.UserID);
        Assert.Equal(120, loaded.Diamond);
        Assert.Equal(3000000000L, loaded.Exp);
        Assert.Equal(5003, loaded.SkinId);
        Assert.Equal(4004, loaded.UseProps);
    }

    [Fact]
    public void BasicProfileIsFilledFromTheFourLists()
    {
        var basic = BasicProfile.Instance();
        // value "60" becomes a price of 60; color "FF0000" becomes red, and "grade", which is not
        // a hex color, becomes white.
        basic.SetShopData(new List<ShopListData> {
            new ShopListData { id = 7, item = 5001, name = "红", type = 6, value = "60", color = "FF0000" },
            new ShopListData { id = 8, item = 4004, name = "加速", type = 5, value = "5", color = "grade" } });
        basic.SetSkillData(new List<SkillListData> { new SkillListData { id = 3, cd = 10, buffRate = "2.5" } });
        basic.SetDimondData(new List<DimondListData> { new DimondListData { id = 0, money = "6" } });
        // The type 5 entry goes to propsData with skill 3 linking to skillsData; the type 6 entry
        // goes only to skinData.
        basic.SetBagData(new List<BagListDate> {
            new BagListDate { type = 5, id = 1, item = 4004, count = 3, skill = 3 },
            new BagListDate { type = 6, id = 2, item = 5001, count = 1 } });

        Assert.Equal(60, basic.shopData[7].howMuch);
        Assert.Equal(new Color(1, 0, 0, 1), basic.shopData[7].color);
        Assert.Equal(Color.white, basic.shopData[8].color);
        Assert.Equal("2.5", basic.skillsData[basic.propsData[4004].skillID].buffRate);
        Assert.Equal(3, basic.propsData[4004].count);
        Assert.Equal("6", basic.dimondData[0].price);
        Assert.True(basic.skinData.ContainsKey(5001));
        Assert.False(basic.propsData.ContainsKey(5001));
    }

    [Fact]
    public void SpeedSlowsAsTheBallGrows()
    {
        // Speed is 6 at sizes 4 and 5, falls as size grows, and stays at 1 or more even at 100000.
        Assert.Equal(6f, GlobalData.GetSpeed(4));
        Assert.Equal(6f, GlobalData.GetSpeed(5));
        Assert.True(GlobalData.GetSpeed(500) < GlobalData.GetSpeed(50));
        Assert.True(GlobalData.GetSpeed(100000) >= 1f);
    }

    [Fact]
    public void WeightTextPicksTheLargestUnit()
    {
        // Each example switches unit: 4 gives 0 µg, 5 gives 1 µg, 14 gives 1 g, 104 gives 1 kg and
        // 1004 gives 1 t.
        Assert.Equal("0微克", GlobalData.GetWeight(4));
        Assert.Equal("1微克", GlobalData.GetWeight(5));
        Assert.Equal("1克", GlobalData.GetWeight(14));
        Assert.Equal("1千克", GlobalData.GetWeight(104));
        Assert.Equal("1吨", GlobalData.GetWeight(1004));
    }

    [Fact]
    public void TeamNamesStayWithTheirTeam()
    {
        var a = System.Guid.NewGuid();
        var b = System.Guid.NewGuid();
        // The same Guid always gets the same name, starting with "(", and a different Guid gets a
        // different name.
        string first = GlobalData.GetTeamName(a);
        Assert.StartsWith("(", first);
        Assert.Equal(first, GlobalData.GetTeamName(a));
        Assert.NotEqual(first, GlobalData.GetTeamName(b));
    }

    [Fact]
    public void DevourRadioNamesBothPlayers()
    {
        // Twenty rounds; with an empty second name and mode 3, only the first name must appear.
        for (int i = 0; i < 20; i++)
        {
            string ball = GlobalData.GetDevourRadio("甲", "乙", 1);
            Assert.Contains("甲", ball);
            Assert.Contains("乙", ball);
            Assert.Contains("甲", GlobalData.GetDevourRadio("甲", "", 3));
        }
    }

    [Fact]
    public void PositionsArePackedToATenthAndBack()
    {
        var move = new GameObject("P").AddComponent<PlayerMove>();
        // Each axis is cut to tenths and stored as a whole number: 123.45 becomes 1234 and 67.89
        // becomes 678, packed as 1234 * 10000 + 678 = 12340678, which unpacks to (123.4, 67.8). A
        // negative y of -5 packs as 0.
        int packed = move.VectorToInt(new Vector2(123.45f, 67.89f));
        Assert.Equal(1234 * 10000 + 678, packed);
        Assert.Equal(new Vector2(123.4f, 67.8f), move.IntToVector(packed));
        Assert.Equal(1234 * 10000, move.VectorToInt(new Vector2(123.4f, -5f)));

        var spawn = new GameObject("S").AddComponent<SpawnManager>();
        // SetPositionEv cuts 300.25 down to 300.2 and stores the packed form in posSync.
        spawn.SetPositionEv(new Vector3(300.25f, 20.5f, 0));
        Assert.Equal(new Vector3(300.2f, 20.5f, 0), spawn.transform.position);
        Assert.Equal(spawn.posSync, spawn.VectorToInt(spawn.transform.position));

        var launch = new GameObject("L").AddComponent<PlayerLaunchSync>();
        Assert.Equal(new Vector2(12.3f, 4.5f), launch.IntToVector(launch.VectorToInt(new Vector2(12.3f, 4.5f))));
    }
}

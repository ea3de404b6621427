/*
 * Tests the shop panel of the main interface. Each test boots the game, opens one shop sub-window
 * through the Shop helper, acts through ShopManager calls or simulated clicks, and checks sprite
 * names, labels and UserProfile. On Sprite-State, Shop-3 marks the item in use, Shop-2 an owned
 * item and Shop-1 a buyable one. The diamond checks assume a starting balance of 30, which the
 * refused receipt in the last test leaves unchanged.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Opens the shop panel, lets one simulated second pass, then opens the named sub-window (Skin,
    /// Prop or Dimond) and returns the ShopManager on the panel.
    /// </summary>
    static ShopManager Shop(string window)
    {
        var main = Game.Main();
        main.OpenPlane(Scenes.Find("MainInterface/Panel-Shop").GetComponent<UIPanel>());
        Game.Fast(1);
        main.OpenObject(Scenes.Find("MainInterface/Panel-Shop/" + window));
        return Scenes.Find("MainInterface/Panel-Shop").GetComponent<ShopManager>();
    }

    /// <summary>
    /// Calls the NGUI listener's onClick delegate directly, as a tap would; if the object has no
    /// click handler the null delegate throws.
    /// </summary>
    static void Click(string path) { var go = Scenes.Find(path); UIEventListener.Get(go).onClick(go); }

    static string Sprite(string path) { return Scenes.Find(path).GetComponent<UISprite>().spriteName; }

    [Fact]
    public void SkinsAreBoughtChosenOrAskForDiamonds()
    {
        Game.Boot();
        var shop = Shop("Skin");
        shop.OpenSkinWindow();
        // Grid children are named 10 to 13: the first starts in use and the rest start unowned.
        Assert.Equal(new[] { "Shop-3", "----", "----", "----" }, new[] { 10, 11, 12, 13 }.Select(i => Sprite("MainInterface/Panel-Shop/Skin/Grid/" + i + "/Sprite-State")));
        Click("MainInterface/Panel-Shop/Skin/Grid/11");
        Assert.Equal("购买皮肤需要20星钻是否购买", Game.Label("MainInterface/Panel-Shop/BuySkin/Label-Title").text);
        // With 30 diamonds and a price of 20, the balance becomes 30 − 20 = 10, as the diamond
        // label checks below.
        shop.BuySkin();
        // The purchase completes asynchronously, so the state sprite is polled rather than read at
        // once.
        Assert.True(Game.Run(5, () => Sprite("MainInterface/Panel-Shop/Skin/Grid/11/Sprite-State") == "Shop-2"));
        Assert.Equal("10", Game.Label("MainInterface/Panel-Shop/Label-Dimond").text);

        // Clicking an owned skin selects it: SkinId becomes 5001 and skin 10 drops back to owned.
        Click("MainInterface/Panel-Shop/Skin/Grid/11");
        Assert.Equal(5001, UserProfile.Instance().SkinId);
        Assert.Equal("Shop-2", Sprite("MainInterface/Panel-Shop/Skin/Grid/10/Sprite-State"));

        // Only 10 diamonds are left for a 20-diamond skin, so the buy opens the inquiry message
        // and closes the buy window.
        Click("MainInterface/Panel-Shop/Skin/Grid/12");
        shop.BuySkin();
        Assert.True(Scenes.Find("MainInterface/iterfaceMesssage/inquiryObject").activeSelf);
        Assert.False(Scenes.Find("MainInterface/Panel-Shop/BuySkin").activeSelf);
    }

    [Fact]
    public void PropsAreBoughtByCountSwitchedAndDescribed()
    {
        Game.Boot();
        var shop = Shop("Prop");
        // The chained assignment marks 4002 as the prop in use before the window opens, although
        // it was never bought.
        long before = 4000, prop = 4001, unowned = UserProfile.Instance().UseProps = 4002;
        shop.OpenPropWindow();
        Assert.Equal("Shop-3", Sprite("MainInterface/Panel-Shop/Prop/Grid/" + unowned + "/Sprite-State"));
        Assert.Equal("Shop-1", Sprite("MainInterface/Panel-Shop/Prop/Grid/" + prop + "/Sprite-State"));
        // 从没有过的道具换下来：变回可买
        Click("MainInterface/Panel-Shop/Prop/Grid/" + before + "/Sprite-State");
        Assert.Equal("Shop-1", Sprite("MainInterface/Panel-Shop/Prop/Grid/" + unowned + "/Sprite-State"));
        Assert.Equal("Shop-3", Sprite("MainInterface/Panel-Shop/Prop/Grid/" + before + "/Sprite-State"));
        // The Sprite-Buy click opens the BuyProp window whose number and price labels are read
        // next.
        Click("MainInterface/Panel-Shop/Prop/Grid/" + prop + "/Sprite-Buy");
        var number = Game.Label("MainInterface/Panel-Shop/BuyProp/Input-Number/Label-Number");
        var price = Game.Label("MainInterface/Panel-Shop/BuyProp/Label-Price");
        shop.BuyPropAdd(number);
        Assert.Equal("11", price.text);
        // Subtracting from 1 leaves 1, so the count has a lower bound of 1.
        number.text = "1";
        shop.BuyPropSubtract(number);
        Assert.Equal("1", number.text);
        // The typed value reaches the number label only through BuyPropUpdate; 40 is more than the
        // balance can pay, so the inquiry appears.
        Scenes.Find("MainInterface/Panel-Shop/BuyProp/Input-Number").GetComponent<UIInput>().value = "40";
        shop.BuyPropUpdate(number);
        shop.BuyPropToServer();
        Assert.True(Scenes.Find("MainInterface/iterfaceMesssage/inquiryObject").activeSelf);

        // Five props cost five diamonds here: 30 − 5 = 25.
        Click("MainInterface/Panel-Shop/Prop/Grid/" + prop + "/Sprite-Buy");
        Scenes.Find("MainInterface/Panel-Shop/BuyProp/Input-Number").GetComponent<UIInput>().value = "5";
        shop.BuyPropUpdate(number);
        shop.BuyPropToServer();
        Assert.True(Game.Run(5, () => Game.Label("MainInterface/Panel-Shop/Prop/Grid/" + prop + "/Label-HaveNumber").text == "拥有：5"));
        Assert.Equal(25, UserProfile.Instance().Diamond);

        // Selecting 4001 copies its owned count into PropCount and demotes 4000, which the earlier
        // click had put in use, to owned.
        Click("MainInterface/Panel-Shop/Prop/Grid/" + prop + "/Sprite-State");
        Assert.Equal(prop, UserProfile.Instance().UseProps);
        Assert.Equal(5, UserProfile.Instance().PropCount);
        Assert.Equal("Shop-2", Sprite("MainInterface/Panel-Shop/Prop/Grid/" + before + "/Sprite-State"));
        Click("MainInterface/Panel-Shop/Prop/Grid/4004/Button-Message");
        Assert.StartsWith("激发吞噬本能", Game.Label("MainInterface/Panel-Shop/PropMessage/Label").text);
    }

    [Fact]
    public void TheDesktopDiamondButtonPollsAndAReceiptIsRefused()
    {
        // Game.Logging wraps the test so that Game.Logged can search the log lines it writes.
        Game.Logging(() =>
        {
            Game.Boot();
            var shop = Shop("Dimond");
            shop.OpenBuyDimond("0");
            // Ten and a half fast-forwarded seconds after OpenBuyDimond must produce the send of
            // message 1202.
            Game.Fast(10.5f);
            Assert.True(Game.Logged(l => l == "sendMessage:1202"));

            GameObject.Find("ClientManage").GetComponent<ClientManage>().SendSuccess("receipt");
            Assert.True(Game.Run(5, () => Game.Logged(l => l == "readBuffStr00186203")));
            // An extra 0.2 s lets the server's reply be applied before the balance is checked.
            Game.Run(0.2f);
            Assert.Equal(30, UserProfile.Instance().Diamond);
        });
    }
}

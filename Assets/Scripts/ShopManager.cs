/*
 * Drives the shop UI: builds prop (type 5) and skin (type 6) rows from BasicProfile.shopData,
 * handles quantities, using and buying items, and sends purchase requests through ClientManage.
 * Replies arrive on the EventSetShopBuyCallBack and EventBuySuccess events subscribed in Start and
 * removed in OnDestroy, and update the profile, diamond count and row sprites. Item state is kept
 * in sprite names: Shop-1 for a prop that is not owned or has none left, Shop-2 owned, Shop-3 in
 * use, and ---- for an unbought skin. Diamond purchases go through the payment SDK and then poll
 * user info for ten minutes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ShopManager : MonoBehaviour {
    static Dictionary<string, int> rabbitData;
    static Dictionary<string, int> wormData;
    static Dictionary<string, int> hedgehogData;
    static Dictionary<string, int> dolphinData;
    static Dictionary<string, int> radish;

    private bool buyLock;
    [SerializeField]
    private UIGrid skinGrid;

    private UserProfile userProfile;
    private BasicProfile basicProfile; 
    private UILabel clickLable;
    [SerializeField]
    private GameObject buyGameObject;

    [SerializeField]
    private GameObject skinGameObject;

    /// <summary>
    /// shopData key of the skin chosen in OnClickSkin; BuySkin reads it for the price and the
    /// request.
    /// </summary>
    private int buySkinId;
    [SerializeField]
    private UILabel titleLabel;

    [SerializeField]
    private InterfaceMessage interfaceMessage;
    [SerializeField]
    private UILabel dimondLable;

    [SerializeField]
    private GameObject dimondShop;
    [SerializeField]
    private UILabel yiJieUID;

    private int addDiamond;
    private ClientManage clientManage;

    /// <summary>
    /// Price of the skin being bought, kept so the type 6 reply can deduct it.
    /// </summary>
    private int howMuch;

    [SerializeField]
    private UIPanel shopPanel;

    public UISprite waitingSprite;

    [SerializeField]
    private UIGrid propGrid;

    [SerializeField]
    private GameObject buyPropWindow;
    [SerializeField]
    private GameObject propWindow;
    [SerializeField]
    private GameObject showMessageObjcet;

    [SerializeField]
    private UILabel showMessageLable;
    private float updateDimondTime;

    /// <summary>
    /// Set once the skin or prop list is built, so reopening a window does not add duplicate rows;
    /// neither flag is cleared in this class.
    /// </summary>
    private bool listLock;
    private bool loadPropLock;


    /// <summary>
    /// Shop entry chosen in BuyProp; its Key is the id sent to the server and its howMuch is the
    /// unit price the quantity buttons multiply.
    /// </summary>
    private KeyValuePair<long, BasicProfile.ShopData> shopData;

    private UILabel buyNumber;
    private UILabel buyPrice;
    /// <summary>
    /// Total price of the pending prop order, read from the price label in BuyPropToServer and
    /// deducted when the type 5 reply arrives.
    /// </summary>
    private int propHowMuch;

	// Use this for initialization
    void Start()
    {
        userProfile = UserProfile.Instance();
        basicProfile = BasicProfile.Instance();
        // Requires a scene object named ClientManage carrying that component.
        clientManage = GameObject.Find("ClientManage").GetComponent<ClientManage>();
        // These handlers are removed in OnDestroy, so ClientManage stops calling back into a
        // destroyed shop.
        clientManage.EventSetShopBuyCallBack += SetShopBuyCallBack;
        clientManage.EventBuySuccess += BuySuccess;
        dimondLable.text = userProfile.Diamond.ToString();
    }


	// Update is called once per frame
	void Update () {
        // Refreshes the diamond label only while the shop panel is mostly visible.
        if (shopPanel.alpha > 0.8f)
        {
            updateDimondTime += Time.deltaTime;
            // The float is truncated, so this holds on every frame of the first second of each
            // ten-second window, e.g. from 10.0 to 10.99 s, and in the first second after the
            // panel shows.
            if ((int) updateDimondTime % 10 == 0)
            {
                dimondLable.text = userProfile.Diamond.ToString();
            }
        }
	}

    void OnDestroy()
    {
        clientManage.EventSetShopBuyCallBack -= SetShopBuyCallBack;
        clientManage.EventBuySuccess -= BuySuccess;
    }

    void YiJieExit(string str)
    {

    }

    public void BuyProp(GameObject objet)
    {
        buyPropWindow.SetActive(true);
        var objs = buyPropWindow.GetComponentsInChildren<UILabel>();
        foreach (var obj in objs)
        {
            switch (obj.name)
            {
                case "Label-Number":
                    buyNumber = obj;
                    // An order starts at a quantity of 10, so the price label shows 10 times the
                    // unit price, e.g. a unit price of 3 gives 30.
                    obj.text = "10";
                    break;
                case "Label-Price":
                    buyPrice = obj;
                    // The clicked button's parent row is named with the item id in OpenPropWindow;
                    // Single throws unless exactly one shop entry has that item.
                    shopData = basicProfile.shopData.Single(o => o.Value.item == long.Parse(objet.transform.parent.name));
                    obj.text = (10 * shopData.Value.howMuch).ToString();
                    break; 
            }
        }
    }

    public void BuyPropToServer()
    {
        // The order total comes back from the label text, so that label must hold a plain integer.
        propHowMuch = int.Parse(buyPrice.text);
        if (propHowMuch > userProfile.Diamond)
        {
            buyPropWindow.SetActive(false);
            propWindow.SetActive(false);
            // With too few diamonds, hides both prop windows and opens an inquiry prompt, passing
            // it the diamond shop and the prop window.
            interfaceMessage.OpenInquiryWindow("星钻不足" + System.Environment.NewLine + "您需要购买星钻吗？", dimondShop, propWindow);
        }
        else
        {
            // The key is narrowed to short and the quantity to byte, so byte.Parse throws for
            // quantities above 255.
            clientManage.SendShopBuy((short)shopData.Key, byte.Parse(buyNumber.text));
        }
    }

    public void BuyPropAdd(UILabel lable)
    {
        // The result is written to buyNumber whichever label was passed; no upper bound applies,
        // and the price uses the unit price from the last BuyProp.
        int number = int.Parse(lable.text);
        number++;
        buyNumber.text = number.ToString();
        buyPrice.text = (number * shopData.Value.howMuch).ToString();
    }

    public void ShowMessage(GameObject obj)
    {
        showMessageObjcet.SetActive(true);
        showMessageLable.text = GlobalData.GetShowMessage(obj.transform.parent.name);
    }


    public void BuyPropUpdate(UILabel lable)
    {
        // Recomputes the price after the quantity label is edited; non-numeric text makes
        // int.Parse throw.
        int number = int.Parse(lable.text);
        buyNumber.text = number.ToString();
        buyPrice.text = (number * shopData.Value.howMuch).ToString();
    }

    public void BuyPropSubtract(UILabel lable)
    {
        int number = int.Parse(lable.text);
        // This button cannot take the quantity below 1.
        if (number == 1)
        {
            return;
        }
        number--;
        buyNumber.text = number.ToString();
        buyPrice.text = (number * shopData.Value.howMuch).ToString(); 
    }


    public void UpdatePropState(GameObject objet)
    {
        var sprite = objet.GetComponent<UISprite>();
        if (sprite == null)
        {
            return;
        }
        switch (sprite.spriteName)
        {
            case "Shop-1"://购买
                BuyProp(objet);
                break;
            case "Shop-2"://更换
                sprite.spriteName = "Shop-3";
                // Swapping: finds the previously used prop among the sibling rows by its item-id
                // name and resets its state to Shop-2 if any are left, or Shop-1 otherwise.
                var propsTransform = sprite.transform.parent.parent.FindChild(userProfile.UseProps.ToString());
                if (propsTransform != null)
                {
                    var stateSprite = propsTransform.FindChild("Sprite-State").GetComponent<UISprite>();
                    if (stateSprite != null)
                    {
                        if (basicProfile.propsData.ContainsKey(userProfile.UseProps))
                        {
                            if (basicProfile.propsData[userProfile.UseProps].count < 1)
                            {
                                stateSprite.spriteName = "Shop-1";
                            }
                            else
                            {
                                stateSprite.spriteName = "Shop-2";
                            }
                        }
                        else
                        {
                            stateSprite.spriteName = "Shop-1";
                        }
                    }
                }
                // The row name is the item id; propsData must hold it for the next indexer, and
                // Shop-2 is only ever set in this class for items found in propsData.
                userProfile.UseProps = long.Parse(objet.transform.parent.name);
                userProfile.PropCount = basicProfile.propsData[userProfile.UseProps].count;
                userProfile.SaveAllData();
                break;
            case "Shop-3"://已经使用中
                break;
            default:
                break;
        }
    }

    public void OpenPropWindow()
    {
        if (loadPropLock)
        {
            return;
        }
        loadPropLock = true;

        // Loads the row prefab once, then adds one child to propGrid per type 5 shop entry.
        var proBuyItem = (GameObject)Resources.Load(@"Scroll View Item/Item-Prop");
        foreach (var item in basicProfile.shopData)
        {
            if (item.Value.type != 5)
            {
                continue;
            }
            var obj = NGUITools.AddChild(propGrid.gameObject, proBuyItem);


            // Each handler receives the clicked object, whose parent is the row, so the handlers
            // can read the row name.
            UIEventListener.Get(obj.transform.FindChild("Sprite-Buy").gameObject).onClick
                 += (gameObject) =>
                 {
                     BuyProp(gameObject);
                 };

            GameObject spriteObjet = obj.transform.FindChild("Sprite-State").gameObject;

            UIEventListener.Get(spriteObjet).onClick
                += (gameObject) =>
                {
                    UpdatePropState(gameObject);
                };

            GameObject propsObjet = obj.transform.FindChild("Sprite-Prop").gameObject;

            UIEventListener.Get(obj.transform.FindChild("Button-Message").gameObject).onClick
                 += (gameObject) =>
                 {
                     ShowMessage(gameObject);
                 };
            propsObjet.GetComponent<UISprite>().spriteName = "Prop-" + item.Value.item;

            // Rows are named after the item id; BuyProp, UpdatePropState, ShowMessage and
            // SetShopBuyCallBack locate rows or items by this name.
            obj.name = item.Value.item.ToString();
            UILabel label;

            // The owned count is only written for items already in propsData; other rows keep the
            // prefab's label text.
            if (basicProfile.propsData.ContainsKey(item.Value.item))
            {
                label = obj.transform.FindChild("Label-HaveNumber").GetComponent<UILabel>();
                label.text = "拥有：" + basicProfile.propsData[item.Value.item].count;
            }

            UILabel nameLabel = obj.transform.FindChild("Label-Name").GetComponent<UILabel>();
            nameLabel.text = item.Value.name;
            // Initial state: Shop-3 for the prop in use, else Shop-2 when at least one is owned,
            // else Shop-1.
            if (item.Value.item == userProfile.UseProps)
            {
                spriteObjet.GetComponent<UISprite>().spriteName = "Shop-3";
            }
            else if (basicProfile.propsData.ContainsKey(item.Value.item))
            {
                if (basicProfile.propsData[item.Value.item].count < 1)
                {
                    spriteObjet.GetComponent<UISprite>().spriteName = "Shop-1";
                }
                else
                {

                    spriteObjet.GetComponent<UISprite>().spriteName = "Shop-2";
                }
            }
            else
            {
                spriteObjet.GetComponent<UISprite>().spriteName = "Shop-1";
            }
            propGrid.repositionNow = true;
        }
    }

    public void OpenSkinWindow()
    {
        if (listLock)
        {
            return;
        }
        listLock = true;
        // If the saved skin id is not in skinData, replaces it with the key of a random owned
        // skin, passing Count - 1 to GetRandomInt, and saves.
        if (!basicProfile.skinData.ContainsKey(userProfile.SkinId))
        {
            userProfile.SkinId = (int)basicProfile.skinData.ToArray()[GlobalData.GetRandomInt(basicProfile.skinData.Count - 1)].Key;
            userProfile.SaveAllData();
        }
        var skinObjc = (GameObject)Resources.Load(@"Skin/Button-Skin");

        foreach (var item in basicProfile.shopData)
        {
            if (item.Value.type != 6)
            {
                continue;
            }
            var obj = NGUITools.AddChild(skinGrid.gameObject, skinObjc);
            UIEventListener.Get(obj).onClick
                += (gameObject) =>
                {
                    OnClickSkin(gameObject);
                };

            GameObject dimondObjc = obj.transform.FindChild("Sprite-Dimond").gameObject;
            // Skin rows are named with the shopData key, unlike prop rows, which use the item id;
            // OnClickSkin parses this name back into a key.
            obj.name = item.Key.ToString();
            var lables = obj.transform.GetComponentsInChildren<UILabel>();
            GameObject stateObject = obj.transform.FindChild("Sprite-State").gameObject;
            if (stateObject != null)
            {
                // skinData is keyed by item id, so ownership is checked against the entry's item
                // rather than its shop key.
                if (item.Value.item == userProfile.SkinId)
                {
                    stateObject.GetComponent<UISprite>().spriteName = "Shop-3";
                }
                else if (basicProfile.skinData.ContainsKey(item.Value.item))
                {
                    stateObject.GetComponent<UISprite>().spriteName = "Shop-2";

                }
                else
                {
                    stateObject.GetComponent<UISprite>().spriteName = "----";
                }
            }

            foreach (var lable in lables)
            {
                switch (lable.transform.name)
                {
                    case "Label-Name":
                        lable.text = item.Value.name;
                        break;
                    case "Label-Buy":
                        // The price and diamond icon are only set for skins with a non-zero price.
                        if (item.Value.howMuch != 0)
                        {
                            dimondObjc.SetActive(true);
                            lable.text = item.Value.howMuch.ToString();
                        }
                        break;
                }

            }

            // A preview prefab named after the item id is loaded from Resources/Skin; when none
            // exists, the row gets no preview and this iteration skips the grid reposition.
            var skinItem = (GameObject)Resources.Load(@"Skin/" + item.Value.item);
            if (skinItem == null)
            {
                continue;
            }
            var skinItemObjc = NGUITools.AddChild(obj, skinItem);
            // Places the preview 170 units above the row's origin.
            skinItemObjc.transform.localPosition = new Vector3(0, 170, 0);


            skinGrid.repositionNow = true;
        }
    }

    void GetUID(string YejieUID)
    {
        if (yiJieUID != null)
        {
            yiJieUID.text = "YJ" + YejieUID;
        }
    }


    public void OnClickSkin(GameObject game)
    {
        var sprite = game.transform.FindChild("Sprite-State").GetComponent<UISprite>();
        if (sprite == null)
        {
            return;
        }
        Debug.Log(sprite.spriteName);

        switch (sprite.spriteName)
        {
            // An owned skin was clicked: it becomes current and the row of the previous current
            // skin is demoted.
            case "Shop-2":
                // 上次使用的皮肤
                sprite.spriteName = "Shop-3";
                Debug.Log(userProfile.SkinId);
                if (!basicProfile.skinData.ContainsKey(userProfile.SkinId))
                {
                    Debug.Log(userProfile.SkinId);
                    //没有这个皮肤，则管理员重置
                    userProfile.SkinId = (int)basicProfile.skinData.ToArray()[GlobalData.GetRandomInt(basicProfile.skinData.Count - 1)].Key;
                    userProfile.SaveAllData();
                }
                Debug.Log(userProfile.SkinId);
                // Finds the shop entry of the current skin so its row, named by shop key, can be
                // reset; Single throws unless exactly one entry has that item.
                var outSkin = basicProfile.shopData.Single(o => o.Value.item == userProfile.SkinId);
                var main = sprite.transform.parent.parent.FindChild(outSkin.Key.ToString());
                if (main != null)
                {
                    var state = main.FindChild("Sprite-State").GetComponent<UISprite>();
                    if (state != null)
                    {
                        if (basicProfile.skinData.ContainsKey(userProfile.SkinId))
                        {
                            state.spriteName = "Shop-2";
                        }
                        else
                        {
                            state.spriteName = "----";
                        }
                    }
                
                }
                // The clicked row name is a shopData key, so the saved SkinId becomes that entry's
                // item id, cast to int.
                userProfile.SkinId = (int)basicProfile.shopData[long.Parse(game.name)].item;
                userProfile.SaveAllData();
                break;
            case "----":
                //还没有改皮肤
                var label = game.transform.FindChild("Label-Buy").GetComponent<UILabel>();
                // Remembers the row's price label so SetShopBuyCallBack can update the same row
                // once the server confirms.
                this.clickLable = label;
                buyGameObject.SetActive(true);
                buySkinId = int.Parse(game.name);
                skinGameObject.SetActive(false);
                titleLabel.text = "购买皮肤需要" + basicProfile.shopData[buySkinId].howMuch + "星钻是否购买";
                break;
            default:
                break;
        }
    }

    public void BuySkin()
    {
        Debug.Log(buySkinId);
        // The price is looked up by the key stored in OnClickSkin and kept in howMuch for the
        // deduction after the reply.
        howMuch = basicProfile.shopData[buySkinId].howMuch;
        if (howMuch > userProfile.Diamond)
        {
            buyGameObject.SetActive(false);
            interfaceMessage.OpenInquiryWindow("星钻不足" + System.Environment.NewLine + "您需要购买星钻吗？", dimondShop, skinGameObject);

        }
        else
        {
            // Skins are bought one at a time; the local diamond count stays unchanged until
            // SetShopBuyCallBack runs.
            clientManage.SendShopBuy((short)buySkinId, 1);
        }
    }

    private void  SetShopBuyCallBack(DotServer.Model.ShopBuyCallBack shopBuy)
    {
        // Matches the reply to a shop entry by item id; Single throws unless exactly one entry has
        // it.
        var data = basicProfile.shopData.Single(o => o.Value.item == shopBuy.item);

        switch (data.Value.type)
        {
            case 5:
                // The server's count replaces the stored count rather than adding to it; an
                // existing entry is read, changed and stored back.
                if (basicProfile.propsData.ContainsKey(shopBuy.item))
                {
                    var pro=basicProfile.propsData[shopBuy.item];
                    pro.count=shopBuy.count;
                    basicProfile.propsData[shopBuy.item]= pro; 
                }
                else
                {
                    BasicProfile.PropsData pro = new BasicProfile.PropsData
                    {
                        count = shopBuy.count,
                        skillID = shopBuy.skill
                    };
                    basicProfile.propsData.Add(shopBuy.item, pro);
                }
                // Keeps the cached count of the prop in use equal to the new total.
                if (userProfile.UseProps == shopBuy.item)
                {
                    userProfile.PropCount = basicProfile.propsData[shopBuy.item].count;

                }
                // Deducts the total kept by BuyPropToServer, not an amount taken from the reply.
                userProfile.Diamond -= propHowMuch;
                userProfile.SaveAllData();
                dimondLable.text = userProfile.Diamond.ToString();
                buyPropWindow.SetActive(false);
                var propTransform = propGrid.transform.FindChild(shopBuy.item.ToString());
                if (propTransform != null)
                {
                    var label= propTransform.FindChild("Label-HaveNumber").GetComponent<UILabel>();
                    label.text = "拥有：" + basicProfile.propsData[shopBuy.item].count;
                    var stateSprite = propTransform.FindChild("Sprite-State").GetComponent<UISprite>();
                    // A row at Shop-1 becomes Shop-2 now that the prop is owned; a row at Shop-3
                    // is left as it is.
                    if (stateSprite.spriteName == "Shop-1")
                    {
                        stateSprite.spriteName = "Shop-2";
                    }
                }

                break;
            case 6:
                // Records ownership keyed by item id, with the shop key as the value.
                basicProfile.skinData.Add(shopBuy.item, data.Key);
                userProfile.Diamond -= howMuch;
                userProfile.SaveAllData();
                // clickLable, set in OnClickSkin, locates the bought row, whose state becomes
                // Shop-2 and whose diamond icon is hidden.
                var sprite = clickLable.transform.parent.FindChild("Sprite-State").GetComponent<UISprite>();
                sprite.spriteName = "Shop-2";

                var spriteDimond = clickLable.transform.parent.FindChild("Sprite-Dimond");
                if (spriteDimond != null)
                {
                    spriteDimond.gameObject.SetActive(false);
                }

                buyGameObject.SetActive(false);
                skinGameObject.SetActive(true);
                dimondLable.text = userProfile.Diamond.ToString();
                break;
            default:
                break;
        }
    }


    public void OpenBuyDimond(string name)
    {
        // The name is the diamond pack index, used both for the price in dimondData and for
        // GlobalData.GetDimond.
        var price = float.Parse(basicProfile.dimondData[int.Parse(name)].price);
        addDiamond = GlobalData.GetDimond(int.Parse(name));

        if (Application.platform == RuntimePlatform.Android)
        {
            // The SDK is given this object's name and RunTimeScriptMethod as the result callback;
            // balance polling also starts right away.
            Sdk.Pay(price, userProfile.UserID, gameObject.name,"RunTimeScriptMethod", string.Empty);
            StartCoroutine(UpdateDimond());
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
        else
        {
            // On platforms other than Android and iPhone, calls the result handler directly with
            // code 12, which starts the same polling; on iPhone nothing happens.
            RunTimeScriptMethod("12");
        }
    }

    public void IOSBuyCallBack()
    {
        Debug.Log("IOSBuyCallBack");
    }

    public void RunTimeScriptMethod(string str)
    {
        // Codes 6 and 12 both start balance polling and any other code does not; each call starts
        // a new coroutine, so an Android success adds a second poll alongside the one
        // OpenBuyDimond started.
        switch (str)
        {
            case "6"://购买成功
                StartCoroutine(UpdateDimond());
                break;
            case "12":
                StartCoroutine(UpdateDimond());
                break;
            default:
                break;
        }
        addDiamond = 0;
        
    }

    private IEnumerator UpdateDimond()
    {
        
        float time = 0;
        float nextUpdate = 10f;
        // Every 10 seconds for 600 seconds, 60 requests in all, asks the server for user info; the
        // label is set right after each request from whatever userProfile holds at that moment.
        while (time < 600f)
        {
            time += Time.deltaTime;
            if (time >= nextUpdate)
            {
                nextUpdate += 10f;
                clientManage.GetUserInfo(long.Parse(userProfile.UserID));
                dimondLable.text = userProfile.Diamond.ToString();
            }
            yield return 0;
        }

    }

    void BuySuccess(int dimod)
    {
        // The server-reported balance replaces the local diamond count outright and is saved.
        userProfile.Diamond = dimod;
        userProfile.SaveAllData();
        dimondLable.text = dimod.ToString();
    }


}

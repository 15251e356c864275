/*
 * Runs the VIP gift shop window. Creation registers a handler for message 5665, builds the panel
 * and its gift list, and marks the gift red dot as initialised. If UIShopMain is already open, it
 * also refreshes that window's gift tab. Creation ends by showing a money bar attached to this
 * panel. ShowGiftList rebuilds the whole list from the VipLevel table. A buy click checks the
 * discounted price against the player's diamonds and sends CS_StoreBuyVipEnc. The reply records
 * the level as bought in ShopManager.m_listVipShop and rebuilds the list, which then leaves that
 * level out.
 */
using System;
using System.Collections.Generic;


class UIShopGift : IGameUI<UIShopGift>
{
    protected override void OnCreate()
    {
        // Registered before the panel is built; purchase replies for message 5665 go to
        // GetBuyResultMsg.
        Register(5665, GetBuyResultMsg);

        m_uiPanel = UIManager.CreatePanel("ui/uishop_gift.xml");

        m_uiPanel.m_bEventInRect = false;
        m_uiPanel.SetCallBack("btnclose", OnClickClose);
        m_listGifts = (UIList)m_uiPanel.GetObject("list_gifts", UIObject.UIObjectType.List);

        ShowGiftList();
        ShopManager.m_bInitGiftRed = true;
        // Instance(false) only looks up an existing UIShopMain, so the red-dot refresh happens
        // only when that window is open.
        if (IGameUI<UIShopMain>.Instance(false) != null)
        {
            IGameUI<UIShopMain>.Instance(false).UpdateShopTypeRed(E_SHOP_TYPE.E_GIFT);
        }


        List<UIMoneyInfoList.MoneyType> lisMoneyType = new List<UIMoneyInfoList.MoneyType>();
        lisMoneyType.Add(UIMoneyInfoList.MoneyType.E_PUTONG_ZHAOMU);
        lisMoneyType.Add(UIMoneyInfoList.MoneyType.E_SHENGJI_ZHAOMU);
        lisMoneyType.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        lisMoneyType.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        // Instance(true) creates the money bar if needed; the second call only fetches it to
        // attach it to this panel.
        IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(lisMoneyType, 200, 0,true);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    void OnClickClose()
    {
        IGameUI<UIShopGift>.Close(false);
    }

    /// <summary>
    /// Ignores clicks for levels above the player's VIP level. Affordability uses m_uPriceOff, the
    /// discounted price. Too few diamonds opens the charge box. Otherwise the request is sent and
    /// the clicked button, taken from UIManager.m_pSender, is disabled until the reply rebuilds the
    /// list.
    /// </summary>
    void OnClickBuyGift(uint vip)
    {
        if (RoleInfo.m_uVipLevel < vip)
            return;

        VipLevel.Config vipLevel = VipLevel.GetVipLevel(vip);
        if (vipLevel.m_uPriceOff > RoleInfo.m_uDiamond)
        {
            PayManager.ShowChargeBox();
        }
        else
        {
            Network.Send(new CS_StoreBuyVipEnc() { level = (byte)vip });
            UIButton sender = (UIButton)UIManager.m_pSender;
            if (sender != null)
            {
                sender.SetState(UIButton.ButtonState.Disabled);
            }
        }
    }

    /// <summary>
    /// The level is added only if not yet recorded, so repeated replies leave no duplicates. The
    /// rebuild then drops the level from the list.
    /// </summary>
    void GetBuyResultMsg(GaldevioPacket p)
    {
        SC_StoreBuyVipEncOk msg = new SC_StoreBuyVipEncOk(p);
        if (!ShopManager.GetVipShopState(msg.level))
        {
            ShopManager.m_listVipShop.Add(msg.level);
        }
        TipsManage.ShowTips(StringManager.GetString("SHOP_VIP_BUY_SUCCESED"), 2.0f, false);
        ShowGiftList();

        AudioManager.Play("audio/yinxiao_huodewuping.wav.audio", false);
    }

    void ShowGiftList()
    {
        List<uint> lisVip = new List<uint>();
        for (int i = 0; i < VipLevel.m_VipLevel.Length; i++)
        {
            // Shows levels up to two above the current VIP level that are not yet bought. For
            // example, at VIP 3 levels 0 to 5 qualify; 4 and 5 appear with a disabled buy button.
            if (RoleInfo.m_uVipLevel + 2 >= VipLevel.m_VipLevel[i].m_uLevel && !ShopManager.GetVipShopState(VipLevel.m_VipLevel[i].m_uLevel))
            {
                lisVip.Add(VipLevel.m_VipLevel[i].m_uLevel);
            }
        }

        lisVip.Sort();

        m_listGifts.Clear();
        for (int i = 0; i < lisVip.Count; i++)
        {
            uint vipLevel = lisVip[i];

            UIList.Element ele = m_listGifts.AddLine(0);
            string strVipItem = "";
            VipLevel.Config level = VipLevel.GetVipLevel(vipLevel);
            if (level != null)
            {
                GiftBagInfo info = GiftBagManage.getGiftBagInfoByDefineid(level.m_libao_id);
                if (info != null)
                {
                    // Each row has 8 item slots. An entry has the form type-id-count, and "0", an
                    // empty string or a slot past the end of m_item hides that slot. If the reward
                    // item cannot be resolved, the slot is left as the layout made it.
                    for (int j = 0; j < 8; j++)
                    {
                        UIIcon icon = (UIIcon)ele.m_Collection.GetObject("item" + j, UIObject.UIObjectType.Icon);
                        UIText text = (UIText)ele.m_Collection.GetObject("item_num" + j, UIObject.UIObjectType.Text);
                        UIObject3D object3D = (UIObject3D)ele.m_Collection.GetObject("effect_good" + j, UIObject.UIObjectType.Object3D);
                        if (j < info.m_item.Length && info.m_item[j] != "0" && info.m_item[j] != "")
                        {
                            string[] awards = (info.m_item[j]).Split('-');
                            uint Type = Convert.ToUInt32(awards[0]);
                            uint nFragID = Convert.ToUInt32(awards[1]);
                            uint nCount = Convert.ToUInt32(awards[2]);
                            Item.Config itemInfo = RewardManager.GetRewardItem((RewardManager.ERewardType)Type, nFragID);

                            if (itemInfo != null)
                            {
                                icon.LoadItem(itemInfo, true);
                                icon.m_pCallBack = () => { OnClickItem(itemInfo, nCount); };
                                text.SetText("x" + GameCommon.changeWan(nCount, 100));
                                // The effect is loaded for the first two slots and for partner,
                                // equip and fabao items; in every other filled slot the effect
                                // object is destroyed.
                                if (j < 2 || itemInfo.m_Type == Item.ItemType.Partner || itemInfo.m_Type == Item.ItemType.Equip || itemInfo.m_Type == Item.ItemType.Fabao) object3D.LoadUIEffect(45, 0);
                                else object3D.Destroy();
                                // Builds a comma-separated summary; the trailing comma is trimmed
                                // when the text is set.
                                strVipItem += GameCommon.GetQualityColor(itemInfo.m_strName, itemInfo.m_uQuality) + "x" + GameCommon.changeWan(nCount, 100) + ",";
                            }
                        }
                        else
                        {
                            icon.SetVisible(false);
                            text.SetVisible(false);
                        }
                    }
                }
            }



            // Level 0 keeps the layout's default title images; every other level loads the
            // gift_title1 set.
            if (vipLevel != 0)
            {
                UIImage uiimage0 = (UIImage)ele.m_Collection.GetObject("gift_title0", UIObject.UIObjectType.Image);
                UIImage uiimage1 = (UIImage)ele.m_Collection.GetObject("gift_title1", UIObject.UIObjectType.Image);
                UIImage uiimage2 = (UIImage)ele.m_Collection.GetObject("gift_title2", UIObject.UIObjectType.Image);
                uiimage0.Load("gift_title1_0", false);
                uiimage1.Load("gift_title1_1", false);
                uiimage2.Load("gift_title1_2", false);
            }

            //ImageVipLevel
            UIImage imageVip = (UIImage)ele.m_Collection.GetObject("shop_vip_level", UIObject.UIObjectType.Image);
            UIImage imageVip1 = (UIImage)ele.m_Collection.GetObject("shop_vip_level1", UIObject.UIObjectType.Image);
            // Two-digit levels use both images. For example, 12 loads "shop_vip_level_1" and
            // "shop_vip_level_2" and shows both; 7 loads "shop_vip_level_7" into both but hides
            // the second.
            imageVip.Load(vipLevel > 9 ? "shop_vip_level_" + (vipLevel / 10) : "shop_vip_level_" + vipLevel, false);
            imageVip1.Load("shop_vip_level_" + vipLevel % 10, false);
            imageVip1.SetVisible(vipLevel > 9);

            UIText textVipLevel = (UIText)ele.m_Collection.GetObject("txt_need_vip", UIObject.UIObjectType.Text);
            textVipLevel.SetText(string.Format(StringManager.GetString("SHOP_VIP_BUY"), vipLevel));

            UIText textItems = (UIText)ele.m_Collection.GetObject("txt_gift_items", UIObject.UIObjectType.Text);
            textItems.SetText(StringManager.GetString("SHOP_VIP_GIFT") + ": " + strVipItem.TrimEnd(','));

            UIText textOldPrice = (UIText)ele.m_Collection.GetObject("txt_old_price", UIObject.UIObjectType.Text);
            textOldPrice.SetText("#cff0103" + level.m_uPrice.ToString());
            UIText textOffPrice = (UIText)ele.m_Collection.GetObject("txt_off_price", UIObject.UIObjectType.Text);
            textOffPrice.SetText("#cffd90a" + level.m_uPriceOff.ToString());

            UIButton btnBuy = (UIButton)ele.m_Collection.GetObject("btn_buy", UIObject.UIObjectType.Button);

            // The button gets a callback only when the VIP level is reached and the gift is not
            // bought; otherwise it is disabled. vipLevel is a per-iteration local, so each lambda
            // captures its own level.
            if (RoleInfo.m_uVipLevel >= vipLevel && !ShopManager.GetVipShopState(vipLevel))
                btnBuy.m_pCallBack = () => { OnClickBuyGift(vipLevel); };
            else
                btnBuy.SetState(UIButton.ButtonState.Disabled);

            UIText textBtnBuy = (UIText)ele.m_Collection.GetObject("txt_buy", UIObject.UIObjectType.Text);
            textBtnBuy.SetText(ShopManager.GetVipShopState(vipLevel) ? StringManager.GetString("MISSION_GET3") : StringManager.GetString("LEIJIDENGLU_2"));
        }
        m_listGifts.AdjustSize();

        // When no gift qualifies, the talk bubble and character art are shown in place of the
        // list.
        bool bVisible = m_listGifts.m_ListElement.Count == 0;
        m_uiPanel.SetObjectVisible("image_talk_bg", bVisible);
        m_uiPanel.SetObjectVisible("txt_talk_tips", bVisible);
        m_uiPanel.SetObjectVisible("image_girl", bVisible);
    }

    void OnClickItem(Item.Config itemInfo, uint num)
    {
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(itemInfo, (int)num, 0);
    }

    private UIPanel m_uiPanel = null;
    private UIList m_listGifts = null;
}

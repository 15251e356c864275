/*
 * Lists resource buy-back offers from BackBuyManage.m_buyDataList. Each offer can be bought with
 * diamonds (option 0) or gold (option 1), and one button buys every open offer for their summed
 * diamond cost. showBuyListInfo rebuilds the whole list and recomputes BackBuyManage.m_cast. It
 * runs on creation and on every money-change event, so the cost colours follow the role's
 * balances. In each row, the select buttons write the chosen option into the offer's data and set
 * the select buttons' states. The row's buy button reads select0's state to pick the currency and
 * request type. OnUpdate shows or hides the scroll arrows each frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class UIBackBuy : IGameUI<UIBackBuy>
{

    UIPanel m_uiPanel = null;

    UIButton m_closeUi = null;

    UIList m_listBuy = null;

    UIText m_totalDay = null;
    UIText m_totalBuy = null;
    UIText m_oneKeyBuyNum = null;
    UIText m_txt_zuanshi = null;
    UIText m_txt_jinbi = null;
    UIButton m_oneKeyBuy = null;
    UIObject3D m_up = null;
    UIObject3D m_down = null;
    #region 
    protected override void OnCreate()
    {
        // The money-change handler refreshes both balance texts and rebuilds the list without
        // replaying its animation.
        RegEvent(EventManager.EventType.MoneyChange, OnMoneyChange);

        m_uiPanel = UIManager.CreatePanel("ui/uibackbuy.xml");
        if (null == m_uiPanel)
        {
            Debug.Log("ui/uibackbuy.xml is error");
            return;
        }

        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_listBuy = (UIList)m_uiPanel.GetObject("buyList", UIObject.UIObjectType.List);
        m_totalDay = (UIText)m_uiPanel.GetObject("day", UIObject.UIObjectType.Text);
        m_totalBuy = (UIText)m_uiPanel.GetObject("onekeygettext", UIObject.UIObjectType.Text);
        m_oneKeyBuyNum = (UIText)m_uiPanel.GetObject("onekeytips", UIObject.UIObjectType.Text);
        m_txt_zuanshi = (UIText)m_uiPanel.GetObject("txt_zuanshi", UIObject.UIObjectType.Text);
        m_txt_jinbi = (UIText)m_uiPanel.GetObject("txt_jinbi", UIObject.UIObjectType.Text);
        m_oneKeyBuy = (UIButton)m_uiPanel.GetObject("lingqu", UIObject.UIObjectType.Button);
        m_up = (UIObject3D)m_uiPanel.GetObject("imgjiantoushang1", UIObject.UIObjectType.Object3D);
        m_down = (UIObject3D)m_uiPanel.GetObject("imgjiantouxia1", UIObject.UIObjectType.Object3D);

        m_closeUi.m_pCallBack = OnClickClose;
        m_oneKeyBuy.m_pCallBack = OnOneKeyBuyClick;
        // Builds the list once through OnMoneyChange without animation, then rebuilds it with the
        // reset animation.
        OnMoneyChange();
        showBuyListInfo(true);
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate()
    {
        judgeArrowShow();
    }
    #endregion
    void judgeArrowShow()
    {
        // While the list is scrolling, both arrows are hidden.
        if (m_listBuy.m_Scroll.m_bRolling)
        {
            m_down.SetVisible(false);
            m_up.SetVisible(false);
            return;
        }
        // The up arrow shows only once the slider value reaches 1.0 or more.
        if (m_listBuy.m_Scroll.m_fSlider < 1.0f)
        {
            m_up.SetVisible(false);
        }
        else
        {
            m_up.SetVisible(true);
        }
        // The down arrow shows while m_fListSize + 10 ≤ m_fElementSize − m_fSlider. For example,
        // sizes 400 and 600 with slider 100 give 410 ≤ 500, so it shows; at slider 200, 410 > 400,
        // so it hides.
        if (m_listBuy.m_fListSize + 10 <= m_listBuy.m_fElementSize - m_listBuy.m_Scroll.m_fSlider)
        {
            m_down.SetVisible(true);
        }
        else
        {
            m_down.SetVisible(false);
        }
    }
    void OnClickClose()
    {
        IGameUI<UIBackBuy>.Close(false);
    }
    void OnMoneyChange()
    {
        m_txt_zuanshi.SetText(RoleInfo.m_uDiamond.ToString());
        m_txt_jinbi.SetText(RoleInfo.m_uMoney.ToString());
        showBuyListInfo(false);
    }
    /// <summary>
    /// 显示购买礼包信息，如果参数传入true则刷新列表
    /// </summary>
    internal void showBuyListInfo(bool isActive = true)
    {
        string str = "";
        m_listBuy.Clear();
        // The one-click total is reset and then summed from the diamond costs of open offers
        // (m_getType 0). OnOneKeyBuyClick checks this total.
        BackBuyManage.m_cast = 0;
        List<BackBuyData> OldHaveDataList = new List<BackBuyData>();
        List<BackBuyData> HaveDataList = new List<BackBuyData>();
        for (int i = 0; i < BackBuyManage.m_buyDataList.Count; i++)
        {
            BackBuyData configData = BackBuyManage.m_buyDataList[i];
            if (configData == null)
            {
                continue;
            }
            // Offers with a non-zero m_getType count as already taken. They are kept apart, left
            // out of the total, and listed after the open offers. Each group is sorted with
            // buyDataSortFunction before the two are joined.
            if (configData.m_getType != 0)
            {
                OldHaveDataList.Add(configData);
                continue;
            }
            HaveDataList.Add(configData);
            BackBuyManage.m_cast += configData.m_cast0;
        }
        OldHaveDataList.Sort(BackBuyManage.buyDataSortFunction);
        HaveDataList.Sort(BackBuyManage.buyDataSortFunction);
        HaveDataList.AddRange(OldHaveDataList);
        for (int i = 0; i < HaveDataList.Count; i++)
        {
            BackBuyData configData = HaveDataList[i];
            if (configData == null)
            {
                continue;
            }
            // If a row cannot be added, that offer is skipped.
            UIList.Element element = m_listBuy.AddLine(0, false, true);
            if (null == element)
            {
                continue;
            }

            UIButton ubuy = (UIButton)element.m_Collection.GetObject("nu_lingqu", UIObject.UIObjectType.Button);
            UIText txt_buy = (UIText)element.m_Collection.GetObject("txt_lingqu", UIObject.UIObjectType.Text);
            UIImage uhasbuy = (UIImage)element.m_Collection.GetObject("nu_yilingqu", UIObject.UIObjectType.Image);
            uhasbuy.SetVisible(false);
            UIText utitle = (UIText)element.m_Collection.GetObject("title", UIObject.UIObjectType.Text);
            UIButton uselect0 = (UIButton)element.m_Collection.GetObject("select0", UIObject.UIObjectType.Button);
            UIButton uselect1 = (UIButton)element.m_Collection.GetObject("select1", UIObject.UIObjectType.Button);
            UIText ucast0 = (UIText)element.m_Collection.GetObject("cast0", UIObject.UIObjectType.Text);
            UIText ucast1 = (UIText)element.m_Collection.GetObject("cast1", UIObject.UIObjectType.Text);
            UIImage uimgzs = (UIImage)element.m_Collection.GetObject("nu_zs", UIObject.UIObjectType.Image);
            UIImage uimgjb = (UIImage)element.m_Collection.GetObject("nu_jb", UIObject.UIObjectType.Image);

            utitle.SetText(configData.m_title);
            // An m_buyType below 1 selects the diamond option: select0 gets state 2 and the text
            // shows m_buyNum0. Any other value selects gold and shows m_buyNum1. OnBackBuyClick
            // reads state 2 on select0 back as the choice.
            if (configData.m_buyType < 1)
            {
                uselect0.SetState(2);
                uselect1.SetState(0);
                txt_buy.SetText(string.Format(StringManager.GetString("BUYBACK1"), configData.m_buyNum0));
            }
            else
            {
                uselect0.SetState(0);
                uselect1.SetState(2);
                txt_buy.SetText(string.Format(StringManager.GetString("BUYBACK1"), configData.m_buyNum1));
            }
            string cast0Color = "#cff0000";
            string cast1Color = "#cff0000";
            // Each cost text gets one colour prefix when the matching balance covers the cost and
            // another when it does not: diamonds for m_cast0, gold for m_cast1.
            if (configData.m_cast0 <= RoleInfo.m_uDiamond)
            {
                cast0Color = "#c00ff00";
            }
            if (configData.m_cast1 <= RoleInfo.m_uMoney)
            {
                cast1Color = "#c00ff00";
            }
            ucast0.SetText(cast0Color + "x" + configData.m_cast0);
            ucast1.SetText(cast1Color + "x" + configData.m_cast1);
            // element and configData are declared inside the loop, so each row's callbacks act on
            // that row's own offer.
            uselect0.m_pCallBack = () =>
            {
                OnSelect0Click(element, configData);
            };
            uselect1.m_pCallBack = () =>
            {
                OnSelect1Click(element, configData);
            };
            // Taken offers show only the "bought" image. Open offers show every purchase control
            // and bind the buy button to this offer.
            if (configData.m_getType != 0)
            {
                uhasbuy.SetVisible(true);
                ubuy.SetVisible(false);
                txt_buy.SetVisible(false);
                uimgjb.SetVisible(false);
                uimgzs.SetVisible(false);
                uselect0.SetVisible(false);
                uselect1.SetVisible(false);
                ucast0.SetVisible(false);
                ucast1.SetVisible(false);
            }
            else
            {
                uhasbuy.SetVisible(false);
                ubuy.SetVisible(true);
                txt_buy.SetVisible(true);
                uimgjb.SetVisible(true);
                uimgzs.SetVisible(true);
                uselect0.SetVisible(true);
                uselect1.SetVisible(true);
                ucast0.SetVisible(true);
                ucast1.SetVisible(true);
                ubuy.m_pCallBack = () =>
                {
                    OnBackBuyClick(element, configData);
                };
                ubuy.SetState(0);
                txt_buy.SetDefaultColor(4294898658u);
            }
            // Fills up to four reward slots. Slots past m_award.Count, or whose reward item cannot
            // be found, are hidden. For example, with two awards, slots 0 and 1 are filled and
            // slots 2 and 3 are hidden.
            for (int j = 0; j < 4; j++)
            {
                UIIcon uicon = (UIIcon)element.m_Collection.GetObject("icon" + j, UIObject.UIObjectType.Icon);
                UIText unum = (UIText)element.m_Collection.GetObject("num" + j, UIObject.UIObjectType.Text);
                UIText uname = (UIText)element.m_Collection.GetObject("name" + j, UIObject.UIObjectType.Text);

                if (j + 1 > configData.m_award.Count)
                {
                    uname.SetVisible(false);
                    unum.SetVisible(false);
                    uicon.SetVisible(false);
                }
                else
                {
                    Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)configData.m_award[j].RewardType,
                        configData.m_award[j].defineid);
                    if (rewardItem != null)
                    {
                        // rewardItem is local to this pass of the loop, so clicking an icon opens
                        // the info for that icon's own item.
                        uicon.m_pCallBack = () => { showAwardsIcon(rewardItem); };
                        uicon.LoadItem(rewardItem);
                        uint xs = configData.m_award[j].count;
                        // The count goes through GameCommon.changeWan and gets an "x" prefix.
                        str = "x" + GameCommon.changeWan(xs);
                        unum.SetText(str);
                        uname.SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName);
                    }
                    else
                    {
                        uname.SetVisible(false);
                        unum.SetVisible(false);
                        uicon.SetVisible(false);
                    }
                }
            }
        }
        // The size is adjusted after all rows are added. The reset animation only plays when
        // isActive is true, starting on the next game frame.
        m_listBuy.AdjustSize();
        if (isActive)
        {
            m_listBuy.ResetAnim(5000, GameRoot.m_uGameFrame + 1);
        }
        m_totalDay.SetText(string.Format(StringManager.GetString("BUYBACK0"), BackBuyManage.m_days));
        string totalCastColor = "#cff0000";
        if (BackBuyManage.m_cast <= RoleInfo.m_uDiamond)
        {
            totalCastColor = "#c00ff00";
        }
        m_totalBuy.SetText(totalCastColor + "x" + BackBuyManage.m_cast);
        // The one-click button gets state 2 when the total is below 1, for example when no offers
        // are open, and state 0 otherwise.
        if (BackBuyManage.m_cast < 1)
        {
            m_oneKeyBuy.SetState(2);
        }
        else
        {
            m_oneKeyBuy.SetState(0);
        }
    }
    /// <summary>
    /// 单项购买条目
    /// </summary>
    void OnBackBuyClick(UIList.Element element, BackBuyData configData)
    {
        // select0 in state 2 means diamonds, sent as itype 2; otherwise gold, sent as itype 1. If
        // diamonds are short, the charge box opens. If gold is short, the get-way panel opens for
        // commodity 50001. In both cases nothing is sent. The offer id is cast to a byte for the
        // request.
        UIButton select0 = (UIButton)element.m_Collection.GetObject("select0", UIObject.UIObjectType.Button);
        if (select0.m_nState == 2)
        {
            if (configData.m_cast0 > RoleInfo.m_uDiamond)
            {
                PayManager.ShowChargeBox();
                return;
            }
            CS_GetZiYuanBackGift getRoleMsg = new CS_GetZiYuanBackGift();
            getRoleMsg.index = (byte)configData.m_id;
            getRoleMsg.itype = 2;
            Network.Send(getRoleMsg);
        }
        else
        {
            if (configData.m_cast1 > RoleInfo.m_uMoney)
            {
                Item.Config config = ItemCommodity.GetCommodity(50001);
                if (config != null)
                {
                    IGameUI<ItemGetWay>.Instance(true).ShowGetway(config);
                }
                return;
            }
            CS_GetZiYuanBackGift getRoleMsg = new CS_GetZiYuanBackGift();
            getRoleMsg.index = (byte)configData.m_id;
            getRoleMsg.itype = 1;
            Network.Send(getRoleMsg);
        }
    }
    void showAwardsIcon(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem, 0);
    }
    /// <summary>
    /// 条目中选择钻石购买框
    /// </summary>
    void OnSelect0Click(UIList.Element element, BackBuyData configData)
    {
        // Switches the row to the diamond amount and marks select0 as chosen. It stores m_buyType
        // 0 in the shared offer data so a later rebuild keeps the choice.
        UIButton select0 = (UIButton)element.m_Collection.GetObject("select0", UIObject.UIObjectType.Button);
        UIButton select1 = (UIButton)element.m_Collection.GetObject("select1", UIObject.UIObjectType.Button);
        UIText cast0 = (UIText)element.m_Collection.GetObject("cast0", UIObject.UIObjectType.Text);
        UIText cast1 = (UIText)element.m_Collection.GetObject("cast1", UIObject.UIObjectType.Text);
        UIText txt_buy = (UIText)element.m_Collection.GetObject("txt_lingqu", UIObject.UIObjectType.Text);
        txt_buy.SetText(string.Format(StringManager.GetString("BUYBACK1"), configData.m_buyNum0));
        select0.SetState(2);
        select1.SetState(0);
        configData.m_buyType = 0;
    }
    /// <summary>
    /// 条目中选择金币购买框
    /// </summary>
    void OnSelect1Click(UIList.Element element, BackBuyData configData)
    {
        // Mirror of OnSelect0Click for gold: shows m_buyNum1, marks select1 as chosen and stores
        // m_buyType 1.
        UIButton select0 = (UIButton)element.m_Collection.GetObject("select0", UIObject.UIObjectType.Button);
        UIButton select1 = (UIButton)element.m_Collection.GetObject("select1", UIObject.UIObjectType.Button);
        UIText cast0 = (UIText)element.m_Collection.GetObject("cast0", UIObject.UIObjectType.Text);
        UIText cast1 = (UIText)element.m_Collection.GetObject("cast1", UIObject.UIObjectType.Text);
        UIText txt_buy = (UIText)element.m_Collection.GetObject("txt_lingqu", UIObject.UIObjectType.Text);
        txt_buy.SetText(string.Format(StringManager.GetString("BUYBACK1"), configData.m_buyNum1));
        select1.SetState(2);
        select0.SetState(0);
        configData.m_buyType = 1;
    }
    /// <summary>
    /// 一键购买
    /// </summary>
    void OnOneKeyBuyClick()
    {
        // Compares the summed diamond cost of open offers from the last rebuild with the role's
        // diamonds. If short, the charge box opens; otherwise the request is sent with no local
        // state changed.
        if (BackBuyManage.m_cast > RoleInfo.m_uDiamond)
        {
            PayManager.ShowChargeBox();
            return;
        }
        CS_OneKeyGiveRecourceBackGift oneKeyRecourceBack = new CS_OneKeyGiveRecourceBackGift();
        Network.Send(oneKeyRecourceBack);
    }
}

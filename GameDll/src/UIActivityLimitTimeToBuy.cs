/*
 * Shows a limited-time purchase activity: totals, end time, a curved scrolling list of items, and
 * the price, coupon use, discount and progress of the selected item. All data comes from static
 * fields on ActivityLimitTimeToBuyManage. ShowPanelUi rebuilds the list and picks an item.
 * OnItemClick does the per-item work: it scrolls the list, highlights the entry, computes the
 * coupon use and cost, and stores that cost on the buy button. OnBuyClick reads the cost back
 * through UIManager.m_pSender, so an item must be selected before a purchase can be sent.
 */
using System.Collections.Generic;
using UnityEngine;

internal class UIActivityLimitTimeToBuy : IGameUI<UIActivityLimitTimeToBuy>
{
    internal UIPanel m_uiPanel = null;
    private UIButton m_close = null;
    private UIText m_jiFenText=null;
    private UIText m_quanText = null;
    private UIText m_timeText = null;
    private UIText m_zeKouText = null;
    private UIText m_nextZeKouText = null;
    private UIButton m_help = null;
    private UIButton m_award = null;
    private UIList m_listItem = null;
    /// <summary>
    /// Index into ActivityLimitTimeToBuyManage.m_listBuyData of the selected item; -1 means nothing
    /// is selected yet, and ShowPanelUi then picks the first valid entry.
    /// </summary>
    internal int m_selectIdx = -1;
    private UIImage m_awardRed = null;
    private UIIcon m_itemIcon = null;
    private UIButton m_up = null;
    private UIButton m_down = null;
    private UIText m_leftTimes = null;
    private UIButton m_buy = null;
    private UIText m_useQuan = null;
    private UIText m_oldTips = null;
    private UIText m_newTips = null;
    private UIImage m_xian = null;
    private UIImage m_newCastImage=null;
    private UIImage m_oldCastImage=null;
    private UIText m_newCastText=null;
    private UIText m_oldCastText=null;
    private UIProgress m_progress = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiactivitylimittimetobuy.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uiactivitylimittimetobuy.xml is error");
            return;
        }

        // Each lookup below is cast straight to its widget type, and only m_close is null-checked
        // afterwards, so the other names must exist in the panel XML.
        m_close = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_jiFenText=(UIText)m_uiPanel.GetObject("totaljifennum",UIObject.UIObjectType.Text);
        m_quanText=(UIText)m_uiPanel.GetObject("totaltuangouquannum", UIObject.UIObjectType.Text);
        m_timeText = (UIText)m_uiPanel.GetObject("overtimenum", UIObject.UIObjectType.Text);
        m_help=(UIButton)m_uiPanel.GetObject("help",UIObject.UIObjectType.Button);
        m_award=(UIButton)m_uiPanel.GetObject("awards",UIObject.UIObjectType.Button);
        m_listItem=(UIList)m_uiPanel.GetObject("itemlist", UIObject.UIObjectType.List);
        m_awardRed = (UIImage)m_uiPanel.GetObject("awardsRed", UIObject.UIObjectType.Image);
        m_awardRed.SetVisible(false);
        m_itemIcon=(UIIcon)m_uiPanel.GetObject("itemImage", UIObject.UIObjectType.Icon);
        m_up=(UIButton)m_uiPanel.GetObject("up", UIObject.UIObjectType.Button);
        m_down = (UIButton)m_uiPanel.GetObject("down", UIObject.UIObjectType.Button);
        m_leftTimes=(UIText)m_uiPanel.GetObject("buytimes", UIObject.UIObjectType.Text);
        m_buy = (UIButton)m_uiPanel.GetObject("buy", UIObject.UIObjectType.Button);
        m_useQuan=(UIText)m_uiPanel.GetObject("usequan", UIObject.UIObjectType.Text);
        m_newCastImage=(UIImage)m_uiPanel.GetObject("new_diamond",UIObject.UIObjectType.Image);
        m_oldCastImage = (UIImage)m_uiPanel.GetObject("old_diamond", UIObject.UIObjectType.Image);
        m_newCastText=(UIText)m_uiPanel.GetObject("new_price",UIObject.UIObjectType.Text);
        m_oldCastText = (UIText)m_uiPanel.GetObject("old_price", UIObject.UIObjectType.Text);
        m_oldTips=(UIText)m_uiPanel.GetObject("txt_old_price_title",UIObject.UIObjectType.Text);
        m_newTips = (UIText)m_uiPanel.GetObject("txt_new_price_title", UIObject.UIObjectType.Text);
        m_xian=(UIImage)m_uiPanel.GetObject("xskg_yuanjiaxian",UIObject.UIObjectType.Image);
        m_zeKouText=(UIText)m_uiPanel.GetObject("daze",UIObject.UIObjectType.Text);
        m_nextZeKouText=(UIText)m_uiPanel.GetObject("nextdaze",UIObject.UIObjectType.Text);
        m_progress=(UIProgress)m_uiPanel.GetObject("hpprogress_1",UIObject.UIObjectType.Progress);

        if (m_close == null)
        {
            Debug.Log("ui/uiactivitylimittimetobuy.xml is error");
            return;
        }

        // Lays the list out on an arc (radius 350, 0.4 of a circle) with rolling enabled;
        // SetSelectBag later centres the selected element on this list.
        m_listItem.m_fRadius = 350f;
        m_listItem.m_bCircle = true;
        m_listItem.m_bCircleRightBottom = false;
        m_listItem.m_fCirclePercent = 0.4f;
        m_listItem.m_bClipOut = false;
        m_listItem.m_bRollEnable = true;
        m_close.m_pCallBack = OnClickClose;
        m_help.m_pCallBack = OnHelpClick;
        m_award.m_pCallBack = OnReawardClick;
        m_buy.m_pCallBack = OnBuyClick;
        m_up.m_pCallBack = OnUpClick;
        m_down.m_pCallBack = OnDownClick;

        List<UIMoneyInfoList.MoneyType> printTypeList = new List<UIMoneyInfoList.MoneyType>();
        printTypeList.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        printTypeList.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
        printTypeList.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        printTypeList.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);

        // Instance(true) creates the money bar if needed; the later Instance(false) call reuses
        // that same instance to attach it to this panel.
        IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(printTypeList, 350f, -5f, true);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);

        ShowPanelUi();
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        
    }

    private void OnClickClose()
    {
        IGameUI<UIActivityLimitTimeToBuy>.Close(false);
    }

    /// <summary>
    /// Rebuilds the whole list from m_listBuyData. With refresh true, the selected item is
    /// re-applied even when it is unchanged, and the scroll snaps instead of animating.
    /// </summary>
    internal void ShowPanelUi(bool refresh=false)
    {
        m_listItem.Clear();
        m_jiFenText.SetText(ActivityLimitTimeToBuyManage.m_totalJiFen.ToString());
        m_quanText.SetText(ActivityLimitTimeToBuyManage.m_totalTuanGouQuan.ToString());
        System.DateTime overdatetime=RoleInfo.getServerTimeDateTime(ActivityLimitTimeToBuyManage.m_overTime);
        string overday=GameCommon.ChangeDateTimeToString(overdatetime);
        m_timeText.SetText(overday);
        int selectIDx=0;
        UIIcon icon=null;

        // Entries that are null or have no reward config get no list line. This loop index is
        // still the value stored as the item's index.
        for (int i=0;i<ActivityLimitTimeToBuyManage.m_listBuyData.Count;i++)
        {
            LimitTimeToBuyData data=ActivityLimitTimeToBuyManage.m_listBuyData[i];
            if (data == null)
            {
                continue;
            }

            Item.Config rewardItem=RewardManager.GetRewardItem((RewardManager.ERewardType)(int)data.m_type,data.m_defindeid);
            if (rewardItem == null)
            {
                continue;
            }
            // Copied per iteration so each click closure below keeps its own index instead of the
            // final loop value.
            int idx=i;
            UIList.Element element=m_listItem.AddLine(0, false, true,-1);
            UIIcon item=(UIIcon)element.m_Collection.GetObject("item",UIObject.UIObjectType.Icon);
            UIButton select_item=(UIButton)element.m_Collection.GetObject("select_item",UIObject.UIObjectType.Button);
            UIImage color=(UIImage)element.m_Collection.GetObject("color",UIObject.UIObjectType.Image);
            item.Load(rewardItem.m_strIcon);
            select_item.SetState(0);
            item.m_pCallBack = () => { OnItemClick(idx, item); };
            select_item.m_pCallBack = () => { OnItemClick(idx, item); };
            // The icon keeps its selection button so OnItemClick can set that button's highlight
            // state.
            item.m_UserData = select_item;
            color.Load("zhenrong_headkuang"+rewardItem.m_uQuality);
            // Keeps the previous selection if its entry is still present. Otherwise, when nothing
            // was selected (-1), the first entry that got a line is chosen.
            if (m_selectIdx==idx)
            {
                selectIDx=idx;
                icon=item;
 
            }
            else if (m_selectIdx==-1&&icon==null)
            {
                selectIDx=idx;
                icon=item;
            }
        }
        m_listItem.AdjustSize();
        if (icon != null)
        {
            // refresh is passed on so an unchanged selection still redraws prices and counts after
            // new data arrives.
            OnItemClick(selectIDx, icon,refresh);
        }
        JudgeRewardRed();
    }

    /// <summary>
    /// Scrolls the list so the selected element sits in the middle of the visible slider range. The
    /// selection comes from m_selectIdx.
    /// </summary>
    internal void SetSelectBag(uint id, float time = 0.5f)
    {
        float v = 0f;
        float widthcount = 0f;
        float wholewidthscount = 0f;
        bool bselect = false;
        int i = 0;
        // widthcount sums the scaled sizes of the elements before the selected one, plus half of
        // the selected one's extra size from scaling. For example, with three elements of size 100
        // at scale 1 and index 2 selected, widthcount is 200. With a slider range of 300, v = 200
        // - 150 = 50.
        foreach (UIList.Element obj in m_listItem.m_ListElement)
        {
            wholewidthscount += obj.m_fScale * obj.m_fSize;
            if (!bselect)
            {
                bselect = i == m_selectIdx;
                if (!bselect)
                    widthcount += obj.m_fSize * obj.m_fScale;
                else
                    widthcount += obj.m_fSize * (obj.m_fScale - 1) * 0.5f;
            }
            i++;
        }
        v = widthcount - m_listItem.m_Scroll.m_fSliderRange / 2;
        // The scroll range is recomputed from the current element sizes before the slider is set,
        // so v is clamped against up-to-date bounds.
        m_listItem.m_Scroll.m_fElementRange = wholewidthscount;
        m_listItem.m_Scroll.m_fSliderMax = m_listItem.m_Scroll.m_fElementRange - m_listItem.m_Scroll.m_fSliderRange;
        // A time of 0 sets both the current and destination slider values so the jump happens at
        // once; any other time animates through SetSlider.
        if (time == 0f)
        {
            m_listItem.m_Scroll.m_fSlider = v;
            m_listItem.m_Scroll.m_fDestSlider = v;
        }
        else
        {
            m_listItem.m_Scroll.SetSlider(v, time, true);
        }
    }

    private void OnHelpClick()
    {
        IGameUI<UIHelp>.Instance(true).showType(HELP_TYPE.XIANSHITUANGOU);
    }
    private void OnReawardClick()
    {
        // The same activity-over check guards OnBuyClick: once m_opentype reaches m_openCloseType,
        // only a tip is shown.
        if (ActivityLimitTimeToBuyManage.m_opentype >= ActivityLimitTimeToBuyManage.m_openCloseType)
        {
            TipsManage.ShowTips(StringManager.GetString("#cfef00dACTIVITY_OVER"));
            return;
        }
        ActivityLimitTimeToBuyManage.GetRewardList(1u);
    }

    /// <summary>
    /// Clicking the already-selected item does nothing unless refresh is set.
    /// </summary>
    private void OnItemClick(int idx, UIIcon item,bool refresh=false)
    {
        if (m_selectIdx == idx && !refresh)
        {
            return;
        }
        m_selectIdx = idx;
        SetSelectBag((uint)m_selectIdx, refresh ? 0 : 0.5f);
        JudgeUpOrDown(m_selectIdx);
        // Every entry's button is reset to state 0 first, so only the clicked entry's button ends
        // up in state 2.
        for (int i=0;i<m_listItem.m_ListElement.Count;i++)
        {
            UIButton select_item=(UIButton)m_listItem.m_ListElement[i].m_Collection.GetObject("select_item",UIObject.UIObjectType.Button);
            select_item.SetState(0);
        }
        UIButton button = (UIButton)item.m_UserData;
        if (button != null)
        {
            button.SetState(2);
        }

        LimitTimeToBuyData data=null;
        if (m_selectIdx<ActivityLimitTimeToBuyManage.m_listBuyData.Count)
        {
            data=ActivityLimitTimeToBuyManage.m_listBuyData[m_selectIdx];
            if (data == null)
            {
                return;
            }
        }

        Item.Config rewardItem=RewardManager.GetRewardItem((RewardManager.ERewardType)(int)data.m_type,data.m_defindeid);
        if (rewardItem != null)
        {
            m_itemIcon.Load(rewardItem.m_strIcon);
            m_itemIcon.m_pCallBack = () => { OnIconClick(rewardItem); };
        }
        m_leftTimes.SetText(string.Format(StringManager.GetString("TUANGOU_5"), data.m_leftBuyTimes));
        uint costValue=0;
        uint useTuanGouQuan = 0;
        // The coupons used are capped by the item's coupon limit and by the player's total
        // coupons. When the new price is below the limit, they are capped by the price instead.
        // Example: price 100, limit 30, 50 coupons gives 30 used and a cost of 70. With 20
        // coupons, 20 are used and the cost is 80. Price 20, limit 30, 50 coupons gives 20 used
        // and a cost of 0.
        if (data.m_newPrice >= data.m_tuanGouQuanLimit)
        {
            if (ActivityLimitTimeToBuyManage.m_totalTuanGouQuan >=data.m_tuanGouQuanLimit)
            {
                useTuanGouQuan = data.m_tuanGouQuanLimit;
            }
            else
            {
                useTuanGouQuan = ActivityLimitTimeToBuyManage.m_totalTuanGouQuan;
            }
            costValue = data.m_newPrice - useTuanGouQuan;
        }
        else
        {
            if (ActivityLimitTimeToBuyManage.m_totalTuanGouQuan >= data.m_newPrice)
            {
                useTuanGouQuan = data.m_newPrice;
            }
            else
            {
                useTuanGouQuan = ActivityLimitTimeToBuyManage.m_totalTuanGouQuan;
            }
            costValue = data.m_newPrice - useTuanGouQuan;
        }

        // The buy button carries the computed cost as its user data; OnBuyClick casts it back to
        // uint.
        m_buy.m_UserData=costValue;
        m_useQuan.SetText(string.Format(StringManager.GetString("LIMITBUYITEM1"), useTuanGouQuan));
        if (data.m_castType == RewardManager.ERewardType.unbind)
        {
            m_newCastImage.Load("zuanshi");
            m_oldCastImage.Load("zuanshi");
        }
        else
        {
            m_newCastImage.Load("jinbi");
            m_oldCastImage.Load("jinbi");
        }
        m_newCastText.SetText(data.m_newPrice.ToString());
        m_oldCastText.SetText(data.m_oldPrice.ToString());
        // For the language codes CN and CT, or any code containing CNN, the discount value is
        // shown divided by ten; other languages get the raw value.
        if(RoleInfo.m_language=="CN"||RoleInfo.m_language=="CT"|| RoleInfo.m_language.Contains("CNN"))
        {
            m_zeKouText.SetText(string.Format(StringManager.GetString("LIMITBUYITEM2"), data.m_nowZeKou/10));
        }
        else
        {
            m_zeKouText.SetText(string.Format(StringManager.GetString("LIMITBUYITEM2"), data.m_nowZeKou));
        }
        // When m_nowZeKou divided by ten equals 10 (for example 100), the no-discount string
        // replaces the discount text and the new-price row and line image are hidden.
        if (data.m_nowZeKou/10 == 10)
        {
            m_zeKouText.SetText(StringManager.GetString("XIANSHITUANGOUWUZHEKOU"));
            m_newTips.SetVisible(false);
            m_newCastImage.SetVisible(false);
            m_newCastText.SetVisible(false);
            m_xian.SetVisible(false);
        }
        else
        {
            m_newTips.SetVisible(true);
            m_newCastImage.SetVisible(true);
            m_newCastText.SetVisible(true);
            m_xian.SetVisible(true);
        }
        // A next-discount value of 0 switches to the LIMITBUYITEM4 text, which shows only the
        // bought count.
        if (data.m_NextZeKou != 0)
        {
            if (RoleInfo.m_language == "CN" || RoleInfo.m_language == "CT" || RoleInfo.m_language.Contains("CNN"))
            {
                m_nextZeKouText.SetText(string.Format(StringManager.GetString("LIMITBUYITEM3"), data.m_haveBuyNum, data.m_leftBuyNum, data.m_NextZeKou/10));
            }
            else
            {
                m_nextZeKouText.SetText(string.Format(StringManager.GetString("LIMITBUYITEM3"), data.m_haveBuyNum, data.m_leftBuyNum, data.m_NextZeKou));
            }
        }
        else
        {
            m_nextZeKouText.SetText(string.Format(StringManager.GetString("LIMITBUYITEM4"), data.m_haveBuyNum));
        }


        // Progress is bought / (bought + remaining), for example 3 / (3 + 7) = 0.3, clamped to at
        // most 1.
        float value = data.m_haveBuyNum / ((float)data.m_leftBuyNum + data.m_haveBuyNum);
        if (value > 1)
        {
            value = 1f;
        }
        m_progress.SetValue(value);
    }

    internal void JudgeShowRed(bool show)
    {
        m_awardRed.SetVisible(show);
    }

    internal void OnIconClick(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem,(int)rewardItem.m_uCount);
    }

    /// <summary>
    /// Moves the selection one place up, stopping at 0. OnDownClick below stops at the last index
    /// of m_listBuyData.
    /// </summary>
    internal void OnUpClick()
    {
        int idx= m_selectIdx-1;

        if (idx<0)
        {
            idx=0;
        }
        JudgeUpOrDown(idx);
        SelectLimitItem(idx);
    }
    internal void OnDownClick()
    {
        int idx= m_selectIdx+1;
        if (idx>ActivityLimitTimeToBuyManage.m_listBuyData.Count-1)
        {
            idx=ActivityLimitTimeToBuyManage.m_listBuyData.Count-1;
        }
        JudgeUpOrDown(idx);
        SelectLimitItem(idx);
    }
    internal void OnBuyClick()
    {
        if (ActivityLimitTimeToBuyManage.m_opentype >= ActivityLimitTimeToBuyManage.m_openCloseType)
        {
            TipsManage.ShowTips(StringManager.GetString("#cfef00dACTIVITY_OVER"));
            return;
        }
        // m_pSender is the button that raised the click, here m_buy, so this is the cost stored by
        // OnItemClick.
        uint cost= (uint)UIManager.m_pSender.m_UserData;
        // A cost of zero returns without sending a purchase.
        if (cost == 0)
        {
            return;
        }
        // If the cost is more than the player's diamonds, the charge box opens instead of buying.
        if (cost > RoleInfo.m_uDiamond)
        {
            PayManager.ShowChargeBox();
            return;
        }

        LimitTimeToBuyData data=null;
        if (m_selectIdx < ActivityLimitTimeToBuyManage.m_listBuyData.Count)
        {
            data = ActivityLimitTimeToBuyManage.m_listBuyData[m_selectIdx];
            if (data == null)
            {
                return;
            }
        }
        // No buys left shows a tip; otherwise the purchase request is sent using the item's m_id.
        if (data.m_leftBuyTimes < 1)
        {
            TipsManage.ShowTips(StringManager.GetString("SERVICE_WAR_BUY_TIMES_OVER"));
            return;
        }
        ActivityLimitTimeToBuyManage.BuyLimitItem(data.m_id);
    }

    /// <summary>
    /// Hides the up button at the first index and the down button at the last index; both are shown
    /// in between.
    /// </summary>
    internal void JudgeUpOrDown(int idx)
    {
        if (idx <= 0)
        {
            idx=0;
            m_up.SetVisible(false);
            m_down.SetVisible(true);
        }
        else if(idx>=ActivityLimitTimeToBuyManage.m_listBuyData.Count-1)
        {
            idx = ActivityLimitTimeToBuyManage.m_listBuyData.Count-1;
            m_up.SetVisible(true);
            m_down.SetVisible(false);
        }
        else
        {
            m_up.SetVisible(true);
            m_down.SetVisible(true);
        }
    }

    /// <summary>
    /// Finds the list element at position idx and selects it through OnItemClick. Nothing happens
    /// if idx is past the list.
    /// </summary>
    private void SelectLimitItem(int idx = 0)
    {
        for (int i = 0; i < m_listItem.m_ListElement.Count; i++)
        {
            if (i == idx)
            {
                UIIcon item=(UIIcon)m_listItem.m_ListElement[i].m_Collection.GetObject("item",UIObject.UIObjectType.Icon);
                OnItemClick(idx,item);
                return;
            }
        }
    }

    private void JudgeRewardRed()
    {
        bool show=ActivityLimitTimeToBuyManage.JudgeRed();
        m_awardRed.SetVisible(show);
    }
}

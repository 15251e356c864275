/*
 * Drives a panel that lists every entry of JewelryStoreManage.m_JewelryShiNvData on a circular
 * list. Picking an entry loads its 3D models, its level and exp progress, four attribute totals
 * with next-level deltas, and a list of owned items that can be sent to the server as CS_MaidGift.
 * OnCreate looks up every widget, then calls ShowPanel, which builds the rows before the first
 * entry is selected; SetSelectBag depends on that order because it indexes rows by position.
 * m_showId is the selected entry and is read by almost every method. WaittingRefreshPanel fills
 * m_scaleText and arms m_leftScaleTime, and OnUpdate then runs a short font-scale animation on the
 * changed attribute labels until that list is cleared.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

internal class UIJewelrySongLi : IGameUI<UIJewelrySongLi>
{
    /// <summary>
    /// Forwards to IGameUI&lt;U&gt;.Instance and passes bCreateInstance through unchanged; OnCreate
    /// passes false on its second UIMoneyInfoList call.
    /// </summary>
    static U GetUI<U>(bool bCreateInstance = true) where U : IGameUI<U>, new()
    {
        return IGameUI<U>.Instance(bCreateInstance);
    }

    /// <summary>
    /// One pending animated attribute label: the label itself, the total it showed before (taken
    /// from its m_UserData), the value parsed for the current level, and the next-level total, or 0
    /// when that total equals the current value so no "+delta" suffix is drawn.
    /// </summary>
    private class ScaleText
    {
        internal UIText m_text = null;
        internal uint m_oldCount = 0;
        internal uint m_newCount = 0;
        internal uint m_newNextCount = 0;
    }

    protected override void OnCreate()
    {
        // Every commodity refresh event reruns ShowGift, so the gift rows and their counts follow
        // the player's inventory.
        RegEvent(EventManager.EventType.RefreshCommodity, this.OnRefreshCommodityState);
        // The panel must exist before any GetObject or SetCallBack lookup below, since all of them
        // go through m_uiPanel.
        m_uiPanel = UIManager.CreatePanel("ui/uijewelrysongli.xml");

        m_close = (UIButton)m_uiPanel.SetCallBack("btnclose", OnClickClose, UIObject.UIObjectType.Button);

        m_partner3d = (UIObject3D)m_uiPanel.GetObject("partner3d", UIObject.UIObjectType.Object3D);
        m_pingTai = (UIObject3D)m_uiPanel.GetObject("effect_pingtai", UIObject.UIObjectType.Object3D);
        m_oneKeySongLi = (UIButton)m_uiPanel.SetCallBack("songli", OnSongLiClick, UIObject.UIObjectType.Button);
        m_shiNvName = (UIText)m_uiPanel.GetObject("partnername", UIObject.UIObjectType.Text);
        m_baoJiJiLv = (UIText)m_uiPanel.GetObject("shengjijilv", UIObject.UIObjectType.Text);
        m_oneKeySongLiBtn = (UIText)m_uiPanel.GetObject("txt_songli", UIObject.UIObjectType.Text);
        m_progress = (UIProgress)m_uiPanel.GetObject("progress", UIObject.UIObjectType.Progress);
        m_levelText = (UIText)m_uiPanel.GetObject("level", UIObject.UIObjectType.Text);
        m_progressText = (UIText)m_uiPanel.GetObject("progress_txt", UIObject.UIObjectType.Text);
        m_shiNvTotalLevel = (UIText)m_uiPanel.GetObject("text_totallevel", UIObject.UIObjectType.Text);
        m_textTips0 = (UIText)m_uiPanel.GetObject("text_tips0", UIObject.UIObjectType.Text);
        m_textTips1 = (UIText)m_uiPanel.GetObject("text_tips1", UIObject.UIObjectType.Text);
        m_shiNvShuXingTips = (UIText)m_uiPanel.GetObject("text_shuxing", UIObject.UIObjectType.Text);
        m_partnerBack = (UIImage)m_uiPanel.GetObject("jiuba_guangquan", UIObject.UIObjectType.Image);
        m_partnerBack1 = (UIImage)m_uiPanel.GetObject("jiuba_guangquan1", UIObject.UIObjectType.Image);
        m_partner3d1 = (UIObject3D)m_uiPanel.GetObject("partner3d1", UIObject.UIObjectType.Object3D);
        m_shiNvName1 = (UIText)m_uiPanel.GetObject("partnername1", UIObject.UIObjectType.Text);
        m_xin = (UIImage)m_uiPanel.GetObject("jiuba_xin", UIObject.UIObjectType.Image);
        m_jinDu = (UIImage)m_uiPanel.GetObject("jiuba_jindubg", UIObject.UIObjectType.Image);
        m_bag0 = (UIImage)m_uiPanel.GetObject("jiuba_dikuang", UIObject.UIObjectType.Image);
        // The three m_bag1 slots are filled by explicit index, so the order of these calls does
        // not matter; the array length of 3 is fixed where the field is declared.
        m_bag1[0] = (UIImage)m_uiPanel.GetObject("jiuba_daxinxikuang0", UIObject.UIObjectType.Image);
        m_bag1[2] = (UIImage)m_uiPanel.GetObject("jiuba_daxinxikuang2", UIObject.UIObjectType.Image);
        m_bag1[1] = (UIImage)m_uiPanel.GetObject("jiuba_daxinxikuang1", UIObject.UIObjectType.Image);
        m_bag2 = (UIImage)m_uiPanel.GetObject("jiuba_heidi", UIObject.UIObjectType.Image);
        m_bag3 = (UIImage)m_uiPanel.GetObject("jiuba_guangquan", UIObject.UIObjectType.Image);
        m_nextTipsLevel = (UIText)m_uiPanel.GetObject("text_totallevelnext", UIObject.UIObjectType.Text);
        m_nextTipsImage = (UIImage)m_uiPanel.GetObject("jiantou", UIObject.UIObjectType.Image);
        m_text_jiesuo = (UIText)m_uiPanel.GetObject("text_jiesuo", UIObject.UIObjectType.Text);
        string tempStr = "";

        // Four attribute slots share one index across the three arrays and m_nextTipsObj: 0 is
        // maxhp, 1 def, 2 mdef and 3 atk, as WaittingRefreshPanel and ShowCurrSongLiShuXingInfo
        // assign them.
        for (int i = 0; i < 4; ++i)
        {
            tempStr = "text_shuxing" + i.ToString();
            m_shuXingText[i] = (UIText)m_uiPanel.GetObject(tempStr, UIObject.UIObjectType.Text);
            // Seeds the stored total with 0 until ShowCurrSongLiShuXingInfo writes the real
            // displayed total; WaittingRefreshPanel reads this value as a label's old count.
            m_shuXingText[i].m_UserData = 0;

            tempStr = "text_shuxingname" + i.ToString();
            m_shuXingNameText[i] = (UIText)m_uiPanel.GetObject(tempStr, UIObject.UIObjectType.Text);

            tempStr = "image" + i.ToString();
            m_shuXingImage[i] = (UIImage)m_uiPanel.GetObject(tempStr, UIObject.UIObjectType.Image);

            tempStr = "intensify_shengjijiantou" + i.ToString();
            m_nextTipsObj[i] = (UIObject3D)m_uiPanel.GetObject(tempStr, UIObject.UIObjectType.Object3D);
        }

        m_listShiNv = (UIList)m_uiPanel.GetObject("listshinv", UIObject.UIObjectType.List);
        // Lays the rows out on an arc of radius 380 covering 0.4 of a circle, with rolling enabled
        // and rows not clipped at the list edge.
        m_listShiNv.m_fRadius = 380.0f;
        m_listShiNv.m_bCircle = true;
        m_listShiNv.m_bCircleRightBottom = false;
        m_listShiNv.m_fCirclePercent = 0.4f;
        m_listShiNv.m_bClipOut = false;
        m_listShiNv.m_bRollEnable = true;

        m_itemList = (UIList)m_uiPanel.GetObject("listgift", UIObject.UIObjectType.List);

        // Shows four currency or status entries in the shared money bar at offset 250, -5, then
        // attaches that bar to this panel.
        List<UIMoneyInfoList.MoneyType> moneyInfoList = new List<UIMoneyInfoList.MoneyType>();
        moneyInfoList.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        moneyInfoList.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
        moneyInfoList.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        moneyInfoList.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        GetUI<UIMoneyInfoList>().ShowMoneyInfo(moneyInfoList, 250.0f, -5.0f, true);
        GetUI<UIMoneyInfoList>(false).SetParentPanel(m_uiPanel);
      
        // Must come after every lookup above, because ShowPanel builds the rows and immediately
        // selects the first entry, which touches nearly all of these widgets.
        ShowPanel();

        // The back-to-main button is registered with UIObjectType.TypeMax rather than Button,
        // unlike the other buttons.
        this.m_backMain = (UIButton)this.m_uiPanel.SetCallBack("btn_backmain", OnButtonMain, UIObject.UIObjectType.TypeMax);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// When the skip stack holds entries, the panel returns through it; otherwise it opens
    /// UIJewelryStore. Either way this panel then closes itself.
    /// </summary>
    void OnClickClose()
    {
        if (GameUIManager.m_kipUiData.Count > 0)
        {
            GameUIManager.skipBackExcludeMain();
        }
        else
        {
            GetUI<UIJewelryStore>();
        }
        Close();
    }

    /// <summary>
    /// The animation runs only while labels are pending and time is left. WaittingRefreshPanel arms
    /// both, and ScaleShuXing clears the list once the timer reaches 0.
    /// </summary>
    internal override void OnUpdate()
    {
        if (m_scaleText.Count > 0 && m_leftScaleTime > 0)
        {
            ScaleShuXing();
        }
    }

    /// <summary>
    /// Recomputes the attribute totals for the selected entry. Both callers run it before
    /// ShowCurrSongLiShuXingInfo, which reads the JewelryStoreManage m_songLi* totals.
    /// </summary>
    internal void UpdateData()
    {
        JewelryStoreManage.CalculateSongLiShuXing(m_showId);
    }

    internal void ShowHeadAndModel()
    {
        // bUpate records whether rows already exist. Existing rows are reused in key order and
        // missing ones are appended, and AdjustSize runs only on the first build.
        bool bUpate = false;
        if (m_listShiNv.m_ListElement.Count > 0)
        {
            bUpate = true;
        }

        UIList.Element temp = null;
        UIIcon icon = null;
        UIImage image = null;
        UIImage imageRedDot = null;

        // The enumeration order of the keys decides row order; SetSelectBag walks the same keys
        // again and maps each position to a row.
        ArrayList shiNvIDList = new ArrayList(JewelryStoreManage.m_JewelryShiNvData.Keys);
        if (shiNvIDList.Count <= 0)
        {
            return;
        }

        int iTempI = 0;
        JewelryShiNvConfig jewelryshinv;
        foreach (uint i in shiNvIDList)
        {
            jewelryshinv = (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[i];
            // A null config is skipped without using up a row, so iTempI counts only the entries
            // that have rows.
            if (null != jewelryshinv)
            {
                if (m_listShiNv.m_ListElement.Count > 0 && iTempI < m_listShiNv.m_ListElement.Count)
                {
                    temp = m_listShiNv.m_ListElement[iTempI];
                }
                else
                {
                    temp = m_listShiNv.AddLine(0);
                }
                temp.m_UserData = i;
                imageRedDot = (UIImage)temp.m_Collection.GetObject("image_reddot", UIObject.UIObjectType.Image);
                imageRedDot.SetVisible(false);

                icon = (UIIcon)temp.m_Collection.GetObject("image_head", UIObject.UIObjectType.Icon);
                image = (UIImage)temp.m_Collection.GetObject("image_color", UIObject.UIObjectType.Image);
                // Copies the loop value into a local so that each row's click delegate captures
                // its own id.
                uint id = i;
                image.m_pCallBack = delegate() { OnButtonShiNvClick(id); };
                image.Load("zhenrong_headkuang0");
                // The second Load replaces the frame with the one for the entry's quality, for
                // example "zhenrong_headkuang3" for quality 3.
                image.Load("zhenrong_headkuang" + jewelryshinv.m_Quality);
                icon.Load(jewelryshinv.m_headIcon);

                // The head icon is enabled only when the server has data for this entry; entries
                // without it stay listed but disabled.
                JewelryShiNvAllData shinvAllData = JewelryStoreManage.getJewelryShiNvSeverData(jewelryshinv.m_id);
                if (shinvAllData != null)
                {
                    icon.SetEnable(true);
                }
                else
                {
                    icon.SetEnable(false);
                }
                iTempI++;
            }
        }

        if (!bUpate)
        {
            m_listShiNv.AdjustSize();
        }
    }

    /// <summary>
    /// Ignores ids missing from the config and a click on the entry that is already selected. The
    /// voice plays only for entries that have server data.
    /// </summary>
    internal void OnButtonShiNvClick(uint id)
    {
        JewelryShiNvConfig jewelryshinv = (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[id];
        if (jewelryshinv == null)
        {
            return;
        }
        if (m_showId == id)
        {
            return;
        }

        JewelryShiNvAllData shinvAllData = JewelryStoreManage.getJewelryShiNvSeverData(id);
        if (shinvAllData != null)
        {
            AudioManager.Play(jewelryshinv.m_voice1);
        }

        // m_showId must be set before the calls below, because UpdateData,
        // ShowCurrSongLiShuXingInfo, SetSelectBag and ShowShiNvInfo all read it.
        m_showId = id;

        UpdateData();

        ShowCurrSongLiShuXingInfo();

        SetSelectBag(m_showId);

        m_partner3d.Load(jewelryshinv.m_modelId);
        m_partner3d1.Load(jewelryshinv.m_modelId);
        // The platform effect id is 166 plus the quality, so quality 2 loads effect 168.
        m_pingTai.LoadUIEffect(166u + jewelryshinv.m_Quality);
        JewelryStoreManage.ShowShiNvModelAnimation(m_partner3d, m_showId);
        JewelryStoreManage.ShowShiNvModelAnimation(m_partner3d1, m_showId);
        m_shiNvName.SetText(jewelryshinv.m_name);
        m_shiNvName1.SetText(jewelryshinv.m_name);

        // Runs last so it can switch between the full view and the locked view after the models
        // and names are loaded.
        ShowShiNvInfo();
    }

    private void ShowShiNvInfo()
    {
        // Both tip texts are cleared first, so a locked entry's tips never stay on screen after an
        // unlocked entry is picked.
        m_textTips0.SetText("");
        m_textTips1.SetText("");

        JewelryShiNvAllData shinvAllData = JewelryStoreManage.getJewelryShiNvSeverData(m_showId);
        if (shinvAllData != null)
        {
            SetPanelVisible(true);
            RefreshShiNvData();
            ShowGift();
        }
        else
        {
            // In the locked view the next-level level text, arrow and four arrow effects are
            // hidden as well, since no progress is shown.
            SetPanelVisible(false);
            m_nextTipsLevel.SetVisible(false);
            m_nextTipsImage.SetVisible(false);
            for (int i = 0; i < 4; ++i)
            {
                m_nextTipsObj[i].SetVisible(false);
            }
            m_textTips0.SetText(StringManager.GetString("JEWELRY_XIULIAN8"));
            m_textTips1.SetText(JewelryStoreManage.JudgeOpenTips(m_showId));
        }
    }

    /// <summary>
    /// Marks the selected row with its state image and a 1.1 scale, then recomputes the scroll
    /// range and slides the list. iLineTotal sums the scaled size of every row. iRemainAdd sums the
    /// rows before the selected one, plus half of that row's extra size. Example: rows of size 100
    /// with the third selected gives 200 + 100*0.1*0.5 = 205; with a slider range of 400 the offset
    /// is 205 - 200 = 5, which puts position 205 at the middle of the view.
    /// </summary>
    internal void SetSelectBag(uint id)
    {
        float iScrollToBeginOffset = 0;
        float iRemainAdd = 0;
        float iLineTotal = 0;
        bool bTedada = false;

        ArrayList shiNvIDList = new ArrayList(JewelryStoreManage.m_JewelryShiNvData.Keys);
        if (shiNvIDList.Count <= 0)
        {
            return;
        }
        int iTempI = 0;
        foreach (uint i in shiNvIDList)
        {
            // Indexes rows by position, so ShowHeadAndModel must already have created a row for
            // every key.
            UIList.Element temp = m_listShiNv.m_ListElement[iTempI];
            temp.m_Collection.GetObject("shinvstate", UIObject.UIObjectType.Image).SetVisible(i == id);
            temp.SetScale(i == id ? 1.1f : 1f);
            iLineTotal += temp.m_fScale * temp.m_fSize;
            if (!bTedada)
            {
                bTedada = (i == id);
                if (!bTedada)
                    iRemainAdd += temp.m_fSize * temp.m_fScale;
                else
                    iRemainAdd += temp.m_fSize * (temp.m_fScale - 1.0f) * 0.5f;
            }
            iTempI++;
        }
        iScrollToBeginOffset = iRemainAdd - m_listShiNv.m_Scroll.m_fSliderRange / 2.0f;
        m_listShiNv.m_Scroll.m_fElementRange = iLineTotal;
        // The maximum slider position is the total row length minus the visible range.
        m_listShiNv.m_Scroll.m_fSliderMax = m_listShiNv.m_Scroll.m_fElementRange - m_listShiNv.m_Scroll.m_fSliderRange;
        m_listShiNv.m_Scroll.SetSlider(iScrollToBeginOffset, 0.5f, true);
    }

    /// <summary>
    /// Fills the level, progress bar and rate text for m_showId. An entry without server data gets
    /// zeroed values, and its progress text shows the exp needed for level 1.
    /// </summary>
    private void RefreshShiNvData()
    {
        JewelryShiNvConfig jewelryshinv = (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[m_showId];
        if (jewelryshinv == null)
        {
            return;
        }
        m_shiNvName.SetText(jewelryshinv.m_name);
        m_shiNvName1.SetText(jewelryshinv.m_name);
        JewelryShiNvAllData szshinvdata = JewelryStoreManage.getJewelryShiNvSeverData(m_showId);
        if (szshinvdata != null)
        {
            m_levelText.SetText(szshinvdata.m_gift.level.ToString());
            m_shiNvTotalLevel.SetText(string.Format(StringManager.GetString("JEWELRY_XIULIANCURRTIPS"), szshinvdata.m_gift.level.ToString()));

            bool bMax = JewelryStoreManage.GetShiNvMaxLevelByIDLevel( szshinvdata.m_gift.level);

            // Progress is exp divided by the exp needed at the current level: 30 of 120 gives 0.25
            // and the text "30/120". A full bar or bMax clamps it to 1 and swaps in the
            // SHINVLEVELTIPS text.
            float fPregress = (float)szshinvdata.m_gift.exp / JewelryStoreManage.GetShiNvLevelExpByIDLevel(m_showId, szshinvdata.m_gift.level);
            if(fPregress >= 1.0f || bMax)
            {
                fPregress = 1.0f;
                m_progressText.SetText(StringManager.GetString("SHINVLEVELTIPS"));
            }
            else
            {
                m_progressText.SetText(szshinvdata.m_gift.exp + "/" + JewelryStoreManage.GetShiNvLevelExpByIDLevel(m_showId, szshinvdata.m_gift.level));
            }
            m_progress.SetValue(fPregress);

            string sBlessString = "";
            float fPer = 0.6f / (szshinvdata.m_gift.level * szshinvdata.m_gift.level) * 100.0f;
            if (fPer < 1.0f)
            {
                fPer = 1.0f;
            }
            // Picks the rate wording by level: up to 5 uses XUEMAI_RATE2, 6 to 12 uses
            // XUEMAI_RATE1, and above 12 uses XUEMAI_RATE0.
            if (szshinvdata.m_gift.level <= 5)
            {
                sBlessString = StringManager.GetString("XUEMAI_RATE2");
            }
            else if (szshinvdata.m_gift.level <= 12)
            {
                sBlessString = StringManager.GetString("XUEMAI_RATE1");
            }
            else
            {
                sBlessString = StringManager.GetString("XUEMAI_RATE0");
            }
            uint maxLevel = JewelryStoreManage.GetShiNvLevelTotalLevel(m_showId);
            // The entry counts as maxed when it has reached the total level with a full exp bar,
            // or when bMax is set. ShowGift uses the same test to disable its send buttons.
            if ((szshinvdata.m_gift.level >= maxLevel && szshinvdata.m_gift.exp >= JewelryStoreManage.GetShiNvLevelExpByIDLevel(m_showId, szshinvdata.m_gift.level)) || bMax)
            {
                m_baoJiJiLv.SetText(StringManager.GetString("SONGLIMANJI"));
            }
            else
            {
                m_baoJiJiLv.SetText(string.Format(StringManager.GetString("JEWELRY_XIULIAN20"), sBlessString));
            }
        }
        else
        {
            m_levelText.SetText("0");
            m_shiNvTotalLevel.SetText(string.Format(StringManager.GetString("JEWELRY_XIULIANCURRTIPS"), 0));
            m_progress.SetValue(0f);
            m_progressText.SetText(0 + "/" + JewelryStoreManage.GetShiNvLevelExpByIDLevel(m_showId, 1));
            m_baoJiJiLv.SetText(string.Format(StringManager.GetString("JEWELRY_XIULIAN20"), StringManager.GetString("XUEMAI_RATE0")));
        }
    }

    /// <summary>
    /// Builds or refreshes the rows first, then selects the first key so that a freshly opened
    /// panel shows an entry.
    /// </summary>
    internal void ShowPanel()
    {
        ShowHeadAndModel();
        ArrayList shiNvIDList = new ArrayList(JewelryStoreManage.m_JewelryShiNvData.Keys);
        if (shiNvIDList.Count <= 0)
        {
            return;
        }
        OnButtonShiNvClick((uint)shiNvIDList[0]);
    }

    /// <summary>
    /// Queues the attribute animation and then redraws. It parses the current level's m_attr, which
    /// holds segments such as "mdef+35" separated by '|', and pairs each parsed value with the
    /// next-level total from CalculateSongLiShuXingByLevel at level + 1. It returns without changes
    /// when there is no server data or no level config.
    /// </summary>
    internal void WaittingRefreshPanel()
    {
        JewelryShiNvAllData shinvAllData = JewelryStoreManage.getJewelryShiNvSeverData(m_showId);
        if (shinvAllData == null)
        {
            return;
        }

        JewelryShiNvLevelShuXing levelshuxing = JewelryStoreManage.GetShiNvLevelShuXing(shinvAllData.m_gift.level, shinvAllData.m_id);
        if (levelshuxing == null)
        {
            return;
        }
        uint iCountDef=0, iCountMef=0, iCountMaxHp=0, iCountAtk=0;
        JewelryStoreManage.CalculateSongLiShuXingByLevel(shinvAllData.m_id, shinvAllData.m_gift.level + 1u, out iCountDef, out iCountMef, out iCountMaxHp, out iCountAtk);

        // Drops any animation still pending, so a new call restarts from fresh values instead of
        // stacking entries.
        m_scaleText.Clear();

        string tempShuxingCount = "";
        uint count = 0;
        string[] attr = levelshuxing.m_attr.Split('|');
        if (null != attr && attr.Length > 0)
        {
            for (int i = 0; i < attr.Length; ++i)
            {
                // "mdef" has to be tested before "def", because "mdef" contains "def"; in the
                // other order magic-defence segments would land in the def slot at index 1.
                if (attr[i].Contains("mdef"))
                {
                    tempShuxingCount = attr[i].Replace("mdef+", "");
                    // Convert.ToUInt32 throws a FormatException if the text left after removing
                    // the prefix is not a plain number.
                    count = System.Convert.ToUInt32(tempShuxingCount);
                    ScaleText tempScaleText = new ScaleText();
                    tempScaleText.m_text = m_shuXingText[2];
                    tempScaleText.m_oldCount = (uint)m_shuXingText[2].m_UserData;
                    tempScaleText.m_newCount = count;
                    // When the parsed value already equals the next-level total, m_newNextCount
                    // stays 0, and ScaleShuXing then draws the bare value with no "+delta".
                    if (count != iCountMef)
                    {
                        tempScaleText.m_newNextCount = iCountMef;
                    }
                    else
                    {
                        tempScaleText.m_newNextCount = 0;
                    }
                    
                    m_scaleText.Add(tempScaleText);
                }
                else if (attr[i].Contains("def"))
                {
                    tempShuxingCount = attr[i].Replace("def+", "");
                    count = System.Convert.ToUInt32(tempShuxingCount);
                    ScaleText tempScaleText = new ScaleText();
                    tempScaleText.m_text = m_shuXingText[1];
                    tempScaleText.m_oldCount = (uint)m_shuXingText[1].m_UserData;
                    tempScaleText.m_newCount = count;
                    if (count != iCountDef)
                    {
                        tempScaleText.m_newNextCount = iCountDef;
                    }
                    else
                    {
                        tempScaleText.m_newNextCount = 0;
                    }
                    m_scaleText.Add(tempScaleText);
                }
                else if (attr[i].Contains("maxhp"))
                {
                    tempShuxingCount = attr[i].Replace("maxhp+", "");
                    count = System.Convert.ToUInt32(tempShuxingCount);
                    ScaleText tempScaleText = new ScaleText();
                    tempScaleText.m_text = m_shuXingText[0];
                    tempScaleText.m_oldCount = (uint)m_shuXingText[0].m_UserData;
                    tempScaleText.m_newCount = count;
                    if (count != iCountMaxHp)
                    {
                        tempScaleText.m_newNextCount = iCountMaxHp;
                    }
                    else
                    {
                        tempScaleText.m_newNextCount = 0;
                    }
                    m_scaleText.Add(tempScaleText);
                    
                }
                else if (attr[i].Contains("atk"))
                {
                    tempShuxingCount = attr[i].Replace("atk+", "");
                    count = System.Convert.ToUInt32(tempShuxingCount);
                    ScaleText tempScaleText = new ScaleText();
                    tempScaleText.m_text = m_shuXingText[3];
                    tempScaleText.m_oldCount = (uint)m_shuXingText[3].m_UserData;
                    tempScaleText.m_newCount = count;
                    if (count != iCountAtk)
                    {
                        tempScaleText.m_newNextCount = iCountAtk;
                    }
                    else
                    {
                        tempScaleText.m_newNextCount = 0;
                    }
                    m_scaleText.Add(tempScaleText);
                }
            }
            // The timer is armed only when at least one segment matched, so an m_attr with no
            // known keys starts no animation.
            if (m_scaleText.Count > 0)
            {
                m_leftScaleTime = m_scaleTotalTime;
            }
        }

        // RefreshPanel runs while m_scaleText is still filled, so ShowCurrSongLiShuXingInfo leaves
        // the animated labels' text for ScaleShuXing to write.
        RefreshPanel();
    }

    /// <summary>
    /// UpdateData has to come first so that the totals read later in ShowCurrSongLiShuXingInfo
    /// belong to the current state.
    /// </summary>
    internal void RefreshPanel()
    {
        UpdateData();
        ShowHeadAndModel();
        ShowShiNvInfo();
        ShowCurrSongLiShuXingInfo();
    }

    void ShowCurrSongLiShuXingInfo()
    {
        StringBuilder sBuilder = new StringBuilder();

        JewelryShiNvAllData szshinvdata = JewelryStoreManage.getJewelryShiNvSeverData(m_showId);
        if (szshinvdata == null)
        {
            return;
        }
        uint iCountDef=0, iCountMef = 0, iCountMaxHp = 0, iCountAtk = 0;
        JewelryStoreManage.CalculateSongLiShuXingByLevel(szshinvdata.m_id, szshinvdata.m_gift.level + 1u, out iCountDef, out iCountMef, out iCountMaxHp, out iCountAtk);

        // The next-level indicators are set here only when no animation is pending; during an
        // animation ScaleShuXing sets them in its second half.
        if (m_scaleText.Count < 1)
        {
            // The indicators are hidden as soon as any next-level total is 0 or equals its current
            // total, that is, when any of the four attributes would not change.
            if (iCountDef == 0 || iCountMef == 0 || iCountMaxHp == 0 || iCountAtk == 0 || iCountDef == JewelryStoreManage.m_songLiwuFang || iCountMef == JewelryStoreManage.m_songLifaFang
                || iCountMaxHp == JewelryStoreManage.m_songLishengMing || iCountAtk == JewelryStoreManage.m_songLigongJie)
            {
                m_nextTipsLevel.SetVisible(false);
                m_nextTipsImage.SetVisible(false);
                for (int i = 0; i < 4; ++i)
                {
                    m_nextTipsObj[i].SetVisible(false);
                }
            }
            else
            {
                m_nextTipsLevel.SetVisible(true);
                m_nextTipsImage.SetVisible(true);
                for (int i = 0; i < 4; ++i)
                {
                    m_nextTipsObj[i].SetVisible(true);
                }
                m_nextTipsLevel.SetText((szshinvdata.m_gift.level + 1).ToString());
            }
        }

        // A label owned by a pending ScaleText keeps its text, because ScaleShuXing writes the
        // final value itself.
        bool bSet = false;
        for (int i = 0; i < m_scaleText.Count; ++i)
        {
            if (m_scaleText[i].m_text == m_shuXingText[0])
            {
                bSet = true;
            }
        }
        if (!bSet)
        {
            if (iCountMaxHp != 0 && iCountMaxHp != JewelryStoreManage.m_songLishengMing)
            {
                // Draws the current total, then the high-quality colour code, then the gain: a
                // current value of 100 and a next value of 130 give "100", the colour code and
                // "+30".
                m_shuXingText[0].SetText(JewelryStoreManage.m_songLishengMing + GameCommon.GetQualityColor((uint)ResultQuality.RESULTQUALITY_HIGH) + "+" + (iCountMaxHp - JewelryStoreManage.m_songLishengMing));
            }
            else
            {
                m_shuXingText[0].SetText(JewelryStoreManage.m_songLishengMing.ToString());
            }
        }
        // Stores the current total even when the text was skipped, so the next
        // WaittingRefreshPanel reads it as this label's old count.
        m_shuXingText[0].m_UserData = JewelryStoreManage.m_songLishengMing;

        bSet = false;
        for (int i = 0; i < m_scaleText.Count; ++i)
        {
            if (m_scaleText[i].m_text == m_shuXingText[1])
            {
                bSet = true;
            }
        }
        if (!bSet)
        {
            if (iCountDef != 0 && iCountDef != JewelryStoreManage.m_songLiwuFang)
            {
                m_shuXingText[1].SetText(JewelryStoreManage.m_songLiwuFang + GameCommon.GetQualityColor((uint)ResultQuality.RESULTQUALITY_HIGH) + "+" + (iCountDef - JewelryStoreManage.m_songLiwuFang));
            }
            else
            {
                m_shuXingText[1].SetText(JewelryStoreManage.m_songLiwuFang.ToString());
            }
        }
        m_shuXingText[1].m_UserData = JewelryStoreManage.m_songLiwuFang;

        bSet = false;
        for (int i = 0; i < m_scaleText.Count; ++i)
        {
            if (m_scaleText[i].m_text == m_shuXingText[2])
            {
                bSet = true;
            }
        }
        if (!bSet)
        {
            if (iCountMef != 0 && iCountMef != JewelryStoreManage.m_songLifaFang)
            {
                m_shuXingText[2].SetText(JewelryStoreManage.m_songLifaFang + GameCommon.GetQualityColor((uint)ResultQuality.RESULTQUALITY_HIGH) + "+" + (iCountMef - JewelryStoreManage.m_songLifaFang));
            }
            else
            {
                m_shuXingText[2].SetText(JewelryStoreManage.m_songLifaFang.ToString());
            }
        }
        m_shuXingText[2].m_UserData = JewelryStoreManage.m_songLifaFang;

        bSet = false;
        for (int i = 0; i < m_scaleText.Count; ++i)
        {
            if (m_scaleText[i].m_text == m_shuXingText[3])
            {
                bSet = true;
            }
        }
        if (!bSet)
        {
            if (iCountAtk != 0 && iCountAtk != JewelryStoreManage.m_songLigongJie)
            {
                m_shuXingText[3].SetText(JewelryStoreManage.m_songLigongJie + GameCommon.GetQualityColor((uint)ResultQuality.RESULTQUALITY_HIGH) + "+" + (iCountAtk - JewelryStoreManage.m_songLigongJie));
            }
            else
            {
                m_shuXingText[3].SetText(JewelryStoreManage.m_songLigongJie.ToString());
            }
        }
        m_shuXingText[3].m_UserData = JewelryStoreManage.m_songLigongJie;

        // The name labels are rewritten on every call, in the slot order maxhp, def, mdef, atk.
        m_shuXingNameText[0].SetText(StringManager.GetString("ALL_MAXHP") + ":");
        m_shuXingNameText[1].SetText(StringManager.GetString("ALL_WUFANG") + ":");
        m_shuXingNameText[2].SetText(StringManager.GetString("ALL_MOFANG") + ":");
        m_shuXingNameText[3].SetText(StringManager.GetString("ALL_ATK") + ":");
    }

    /// <summary>
    /// Sends a CS_MaidGift with id 0 from the one-key button, whereas OnCellSongLiClick sends a
    /// specific item id. The level before the request is stored in m_songLiCurrLevel, and the byte
    /// cast keeps only the low 8 bits of m_showId.
    /// </summary>
    internal void OnSongLiClick()
    {
        JewelryShiNvAllData szshinvdata = JewelryStoreManage.getJewelryShiNvSeverData(m_showId);
        if (szshinvdata == null)
        {
            return;
        }
        JewelryStoreManage.m_songLiCurrLevel = szshinvdata.m_gift.level;
        CS_MaidGift mg = new CS_MaidGift();
        mg.index = (byte)m_showId;
        mg.id = 0;
        Network.Send(mg);
    }

    void OnUpdateSongLi(GaldevioPacket p)
    {

    }

    /// <summary>
    /// Counts m_leftScaleTime down by the frame time and clamps it at 0. In the first half the font
    /// grows as 1 + elapsed/total, from 1.0 up to 1.5 with a total of 1. In the second half the
    /// final text is set and the scale falls as 1 + left/total, back to 1.0. Example: 0.8 left
    /// gives 1.2 on the way up, and 0.3 left gives 1.3 on the way down.
    /// </summary>
    void ScaleShuXing()
    {
        m_leftScaleTime -= GameRoot.m_fTimeSinceLastFrame;
        if (m_leftScaleTime <= 0.0f)
        {
            m_leftScaleTime = 0.0f;
        }

        if (m_leftScaleTime > m_scaleTotalTime / 2)
        {
            for (int i = 0; i < m_scaleText.Count; ++i)
            {
                m_scaleText[i].m_text.SetFontScale(1.0f + (m_scaleTotalTime - m_leftScaleTime) / m_scaleTotalTime);
            }
        }
        else
        {
            // Text and indicators are rewritten on every frame of the second half. Each entry
            // overwrites the indicator visibility, so the last entry in the list decides it.
            for (int i = 0; i < m_scaleText.Count; ++i)
            {
                if (m_scaleText[i].m_newNextCount == 0)
                {
                    m_nextTipsLevel.SetVisible(false);
                    m_nextTipsImage.SetVisible(false);
                    for (int p = 0; p < 4; ++p)
                    {
                        m_nextTipsObj[p].SetVisible(false);
                    }
                }
                else
                {
                    m_nextTipsLevel.SetVisible(true);
                    m_nextTipsImage.SetVisible(true);
                    for (int p = 0; p < 4; ++p)
                    {
                        m_nextTipsObj[p].SetVisible(true);
                    }
                    JewelryShiNvAllData szshinvdata = JewelryStoreManage.getJewelryShiNvSeverData(m_showId);
                    if (szshinvdata == null)
                    {
                        return;
                    }
                    m_nextTipsLevel.SetText((szshinvdata.m_gift.level + 1).ToString());
                }

                if (m_scaleText[i].m_newNextCount != 0)
                {
                    // Shows the parsed current value plus the gain to the next level, for example
                    // 35 and 50 giving "35", the colour code and "+15".
                    m_scaleText[i].m_text.SetText(m_scaleText[i].m_newCount + GameCommon.GetQualityColor((uint)ResultQuality.RESULTQUALITY_HIGH) + "+" + (m_scaleText[i].m_newNextCount - m_scaleText[i].m_newCount));
                }
                else
                {
                    m_scaleText[i].m_text.SetText(m_scaleText[i].m_newCount.ToString());
                }
                m_scaleText[i].m_text.SetFontScale(1.0f + (m_leftScaleTime / m_scaleTotalTime));
            }
        }

        // The mesh is rebuilt after the text and scale changes so that they appear on screen.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);

        // The earlier clamp makes an exact 0 reachable. Clearing the list stops the OnUpdate calls
        // and lets ShowCurrSongLiShuXingInfo write these labels again.
        if (m_leftScaleTime == 0)
        {
            m_scaleText.Clear();
        }
    }

    /// <summary>
    /// Rebuilds the gift rows. Each gift key with positive exp that the player owns gets a
    /// template-0 row with its own send button. When no such row exists, a template-1 buy row for
    /// m_buyGift0 and a template-2 "get" row are shown and the one-key button is set to state 2.
    /// The method ends by filling the unlock tip.
    /// </summary>
    void ShowGift()
    {
        m_itemList.Clear();

        JewelryShiNvAllData szshinvdata = JewelryStoreManage.getJewelryShiNvSeverData(m_showId);
        if (szshinvdata == null)
        {
            return;
        }

        ArrayList itemIDList = new ArrayList(JewelryStoreManage.m_shiNvGiftExpData.Keys);
        if (itemIDList.Count <= 0)
        {
            return;
        }

        uint totalLevel = JewelryStoreManage.GetShiNvLevelTotalLevel(m_showId);
        bool bMax = JewelryStoreManage.GetShiNvMaxLevelByIDLevel(szshinvdata.m_gift.level);
        foreach (object i in itemIDList)
        {
            uint itemID = (uint)i;
            int tempAddExp = (int)JewelryStoreManage.m_shiNvGiftExpData[itemID];
            // Key 0 and gifts worth no exp are skipped, and an item the player does not hold adds
            // no row.
            if (tempAddExp > 0 && itemID != 0)
            {
                RoleItem.CommodityItem itemProp = RoleItem.GetPlayerCommodity(itemID);
                if (itemProp != null)
                {
                    UIList.Element temp = m_itemList.AddLine(0);
                    UIIcon icon = (UIIcon)temp.m_Collection.GetObject("item_icon", UIObject.UIObjectType.Icon);
                    UIText text_name = (UIText)temp.m_Collection.GetObject("item_name", UIObject.UIObjectType.Text);
                    UIText text_mihidu = (UIText)temp.m_Collection.GetObject("qingmidu_num", UIObject.UIObjectType.Text);
                    UIButton btn_song = (UIButton)temp.m_Collection.GetObject("zengsong", UIObject.UIObjectType.Button);
                    UIText text_num = (UIText)temp.m_Collection.GetObject("item_num", UIObject.UIObjectType.Text);

                    icon.LoadItem(itemProp.m_Config);
                    text_name.SetText(GameCommon.GetQualityColor(itemProp.m_Config.m_uQuality) + itemProp.m_Config.m_strName);
                    text_mihidu.SetText(tempAddExp.ToString());
                    text_num.SetText("x" + itemProp.m_uCount);
                    uint id = itemID;
                    btn_song.m_UserData = id;
                    btn_song.m_pCallBack = OnCellSongLiClick;
                    icon.m_UserData = itemProp.m_Config;
                    icon.m_pCallBack = OnItemClick;
                    // Send buttons use state 2 once the entry is maxed, by the same test as
                    // RefreshShiNvData, and state 0 otherwise.
                    if ((szshinvdata.m_gift.level >= totalLevel && szshinvdata.m_gift.exp >= JewelryStoreManage.GetShiNvLevelExpByIDLevel(m_showId, szshinvdata.m_gift.level)) || bMax)
                    {
                        btn_song.SetState(2);
                    }
                    else
                    {
                        btn_song.SetState(0);
                    }

                    // While a guide is active, a template-2 "get" row is inserted right after the
                    // first gift row.
                    if (GuideManager.GetGuideListID() != 0)
                    {
                        if (m_itemList.m_ListElement.Count == 1)
                        {
                            UIList.Element temp1 = m_itemList.AddLine(2);
                            UIButton btn_get = (UIButton)temp1.m_Collection.GetObject("get", UIObject.UIObjectType.Button);
                            btn_get.m_pCallBack = OnGetClick;
                        }
                    }
                }
            }
        }

        if (m_itemList.m_ListElement.Count < 1)
        {
            int tempAddExp = (int)JewelryStoreManage.m_shiNvGiftExpData[JewelryStoreManage.m_buyGift0];
            Item.Config itemProp = Item.GetItem(JewelryStoreManage.m_buyGift0);
            if (tempAddExp > 0 && itemProp != null && itemProp != null)
            {
                UIList.Element temp = m_itemList.AddLine(1);
                UIIcon icon = (UIIcon)temp.m_Collection.GetObject("item_icon", UIObject.UIObjectType.Icon);
                UIText text_name = (UIText)temp.m_Collection.GetObject("item_name", UIObject.UIObjectType.Text);
                UIText text_mihidu = (UIText)temp.m_Collection.GetObject("qingmidu_num", UIObject.UIObjectType.Text);
                UIButton btn_song = (UIButton)temp.m_Collection.GetObject("buy", UIObject.UIObjectType.Button);

                icon.LoadItem(itemProp);
                text_name.SetText(GameCommon.GetQualityColor(itemProp.m_uQuality) + itemProp.m_strName);
                text_mihidu.SetText(tempAddExp.ToString());
                btn_song.m_UserData = itemProp;
                btn_song.m_pCallBack = OnCellBuyClick;
                icon.m_UserData = itemProp;
                icon.m_pCallBack =  OnItemClick;
            }

            UIList.Element temp1 = m_itemList.AddLine(2);
            UIButton btn_get = (UIButton)temp1.m_Collection.GetObject("get", UIObject.UIObjectType.Button);
            btn_get.m_pCallBack = OnGetClick;
            m_oneKeySongLi.SetState(2);
        }
        else
        {
            // When gift rows exist, the one-key button follows the same maxed test as the per-row
            // buttons.
            if ((szshinvdata.m_gift.level >= totalLevel && szshinvdata.m_gift.exp >= JewelryStoreManage.GetShiNvLevelExpByIDLevel(m_showId, szshinvdata.m_gift.level)) || bMax)
            {
                m_oneKeySongLi.SetState(2);
            }
            else
            {
                m_oneKeySongLi.SetState(0);
            }
        }

        m_itemList.AdjustSize();

        // The unlock tip scans entries that have no server data and splits each m_openClose into
        // "id-level" pairs separated by ';'. The first pair that names the selected entry with a
        // level above its current one builds the text and stops the scan; for example "3-10" while
        // entry 3 is at level 7 reports a gap of 3.
        m_text_jiesuo.SetText("");
        ArrayList shiNvIDList = new ArrayList(JewelryStoreManage.m_JewelryShiNvData.Keys);
        if (shiNvIDList.Count <= 0)
        {
            return;
        }

        foreach (uint i in shiNvIDList)
        {
            JewelryShiNvConfig jewelryshinv = (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[i];
            if (jewelryshinv != null)
            {
                JewelryShiNvAllData shinvAllData = JewelryStoreManage.getJewelryShiNvSeverData(jewelryshinv.m_id);
                if (shinvAllData != null)
                {
                    continue;
                }
                string[] openClostArr = jewelryshinv.m_openClose.Split(';');
                if (openClostArr.Length > 0)
                {
                    for (int j = 0; j < openClostArr.Length; ++j)
                    {
                        string[] val = openClostArr[j].Split('-');
                        // A segment without a '-' yields a single value and is skipped.
                        if (val.Length > 0 && val.Length >= 2)
                        {
                            uint shinvID = System.Convert.ToUInt32(val[0]);
                            uint shinvlevel = System.Convert.ToUInt32(val[1]);
                            JewelryShiNvAllData shinvAllDataTemp = JewelryStoreManage.getJewelryShiNvSeverData(shinvID);
                            if (shinvAllDataTemp != null)
                            {
                                if ( shinvID == m_showId)
                                {
                                    if (shinvlevel > shinvAllDataTemp.m_gift.level)
                                    {
                                        JewelryShiNvConfig jewelryshinvTemp = (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[m_showId];
                                        if (jewelryshinvTemp == null)
                                        {
                                            return;
                                        }

                                        string sText = string.Format(StringManager.GetString("JIESUOTISHI0"),GameCommon.GetQualityColor(jewelryshinvTemp.m_Quality) + jewelryshinvTemp.m_name, shinvlevel - shinvAllDataTemp.m_gift.level, GameCommon.GetQualityColor(jewelryshinv.m_Quality) + jewelryshinv.m_name);
                                        m_text_jiesuo.SetText(sText);
                                        return;
                                    }                                  
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Toggles two mutually exclusive layouts. true shows the stats, gifts and the main model and
    /// name; false shows the tips and the second model and name used in the locked view.
    /// </summary>
    private void SetPanelVisible(bool open)
    {
        if (open)
        {
            m_textTips0.SetVisible(false);
            m_textTips1.SetVisible(false);
            m_partner3d.SetVisible(true);
            m_shiNvName.SetVisible(true);
            m_baoJiJiLv.SetVisible(true);
            m_progress.SetVisible(true);
            m_levelText.SetVisible(true);
            m_progressText.SetVisible(true);
            m_shiNvTotalLevel.SetVisible(true);
            m_shiNvShuXingTips.SetVisible(true);
            m_itemList.SetVisible(true);
            for (int i = 0; i < 4; ++i)
            {
                m_shuXingText[i].SetVisible(true);
                m_shuXingNameText[i].SetVisible(true);
                m_shuXingImage[i].SetVisible(true);
            }
            m_oneKeySongLi.SetVisible(true);
            m_oneKeySongLiBtn.SetVisible(true);
            m_xin.SetVisible(true);
            m_bag2.SetVisible(true);
            m_bag3.SetVisible(true);
            m_partnerBack1.SetVisible(false);
            m_partner3d1.SetVisible(false);
            m_shiNvName1.SetVisible(false);
            m_jinDu.SetVisible(true);
            m_bag0.SetVisible(true);
            
            m_bag1[0].SetVisible(true);
            m_bag1[1].SetVisible(true);
            m_bag1[2].SetVisible(true);
            m_text_jiesuo.SetVisible(true);
        }
        else
        {
            m_textTips0.SetVisible(true);
            m_textTips1.SetVisible(true);
            m_partner3d.SetVisible(false);
            m_shiNvName.SetVisible(false);
            m_baoJiJiLv.SetVisible(false);
            m_progress.SetVisible(false);
            m_levelText.SetVisible(false);
            m_progressText.SetVisible(false);
            m_shiNvTotalLevel.SetVisible(false);
            m_shiNvShuXingTips.SetVisible(false);
            m_itemList.SetVisible(false);
            for (int i = 0; i < 4; ++i)
            {
                m_shuXingText[i].SetVisible(false);
                m_shuXingNameText[i].SetVisible(false);
                m_shuXingImage[i].SetVisible(false);
            }
            m_oneKeySongLi.SetVisible(false);
            m_oneKeySongLiBtn.SetVisible(false);
            m_xin.SetVisible(false);
            m_bag2.SetVisible(false);
            m_bag3.SetVisible(false);
            m_partnerBack1.SetVisible(true);
            m_partner3d1.SetVisible(true);
            m_shiNvName1.SetVisible(true);
            m_jinDu.SetVisible(false);
            m_bag0.SetVisible(false);
            
            m_bag1[0].SetVisible(false);
            m_bag1[1].SetVisible(false);
            m_bag1[2].SetVisible(false);
            m_text_jiesuo.SetVisible(false);
        }
    }

    void OnCellSongLiClick()
    {
        // The item id comes from the m_UserData that ShowGift stored on the clicked send button.
        uint id = (uint)UIManager.m_pSender.m_UserData;
        JewelryShiNvAllData szshinvdata = JewelryStoreManage.getJewelryShiNvSeverData(m_showId);
        if (szshinvdata == null)
        {
            return;
        }
        JewelryStoreManage.m_songLiCurrLevel = szshinvdata.m_gift.level;
        CS_MaidGift mg = new CS_MaidGift();
        mg.index = (byte)m_showId;
        mg.id = id;
        Network.Send(mg);
    }

    private void OnItemClick()
    {
        // Both icons and buy buttons carry an Item.Config in m_UserData, which is passed to the
        // item info layer.
        Item.Config currItem = (Item.Config)UIManager.m_pSender.m_UserData;
        if (currItem != null)
        {
            GetUI<UIItemInfo>().showItemInfoLayer(currItem, 0, 0);
        }
    }

    void OnCellBuyClick()
    {
        // Looks up the store goods for the item's id and opens the quantity picker, with BuyGoods
        // as the confirm callback; nothing opens when the goods lookup fails.
        Item.Config tempsitem = (Item.Config)UIManager.m_pSender.m_UserData;
        if (tempsitem != null)
        {
            StoreItem tempitem = ShopManager.GetGoodsInfo(tempsitem.m_uID);
            if (tempitem != null)
            {
                GetUI<UIShopSelectNum>().OpenSelectNum(tempitem, ShopManager.m_StorePriceOff, BuyGoods);
            }
        }
    }

    void BuyGoods(uint id, uint selNum)
    {
        // Caps the quantity at 999 before the purchase request is built.
        if (selNum > 999)
            selNum = 999;
        CS_StoreBuyGoods buyGoods = new CS_StoreBuyGoods();
        buyGoods.id = id;
        buyGoods.num = selNum;
        Network.Send(buyGoods);
    }

    void OnGetClick()
    {
        // Jumps to the challenge chapter view and closes this panel.
        GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
        GetUI<FubenMain>().ShowChapter(Duplicate.NodeType.ChapterTiaozhan);
        Close();
    }
    internal void OnRefreshCommodityState()
    {
        ShowGift();
    }
    void OnButtonMain()
    {
        // Skip data is cleared before the UI is torn down, so no stale skip entry survives the
        // return to the main UI.
        GameUIManager.ClearAllSkipData();

        GameUIManager.Clear();
        GameUIManager.ShowMainUI();

    }
    private UIPanel m_uiPanel = null;

    private UIButton m_close = null;

    UIList m_listShiNv = null;
    UIList m_itemList = null;
    UIText m_textTips0 = null;
    UIText m_textTips1 = null;
    UIImage m_partnerBack1 = null;
    UIObject3D m_partner3d1 = null;
    UIText m_shiNvName1 = null;
    UIImage m_xin = null;
    UIImage m_jinDu = null;
    UIImage m_bag0 = null;
    /// <summary>
    /// Three frame images, filled by explicit index in OnCreate.
    /// </summary>
    UIImage[] m_bag1 = new UIImage[3];
    UIImage m_bag2 = null;
    UIImage m_bag3 = null;
    UIImage m_bag4 = null;
    UIImage m_partnerBack = null;
    UIObject3D m_partner3d = null;
    UIObject3D m_pingTai = null;
    UIText m_shiNvName = null;
    UIText m_baoJiJiLv = null;
    UIProgress m_progress = null;
    UIText m_levelText = null;
    UIText m_progressText = null;
    UIText m_shiNvTotalLevel = null;
    UIText m_shiNvShuXingTips = null;
    /// <summary>
    /// Attribute value labels indexed maxhp, def, mdef, atk; each label's m_UserData holds the last
    /// total displayed.
    /// </summary>
    UIText[] m_shuXingText = new UIText[4];
    UIText[] m_shuXingNameText = new UIText[4];
    UIImage[] m_shuXingImage = new UIImage[4];
    /// <summary>
    /// Animation length in the same units as GameRoot.m_fTimeSinceLastFrame; the two halves of
    /// ScaleShuXing split at half of it.
    /// </summary>
    float m_scaleTotalTime = 1.0f;
    /// <summary>
    /// Remaining animation time; 0 means idle, and WaittingRefreshPanel resets it to
    /// m_scaleTotalTime.
    /// </summary>
    float m_leftScaleTime = 0.0f;
    /// <summary>
    /// Labels with a pending animation; while it is non-empty, ShowCurrSongLiShuXingInfo leaves
    /// their text alone.
    /// </summary>
    List<ScaleText> m_scaleText = new List<ScaleText>();
    UIButton m_oneKeySongLi = null;
    UIText m_oneKeySongLiBtn = null;
    /// <summary>
    /// Currently selected entry id, set only by OnButtonShiNvClick and read by the display and send
    /// methods.
    /// </summary>
    internal uint m_showId = 0;
    UIButton m_backMain = null;

    UIText m_nextTipsLevel = null;
    UIImage m_nextTipsImage = null;
    /// <summary>
    /// Next-level arrow effects, one per attribute slot, always shown or hidden together.
    /// </summary>
    UIObject3D[] m_nextTipsObj = new UIObject3D[4];

    UIText m_text_jiesuo = null;
}

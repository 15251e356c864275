/*
 * Drives a screen for ShiNv entries, with a head list, 3D models, ShuangXiu costs and countdowns,
 * and reward slots. OnCreate binds the panel's widgets and then calls ShowPanel, which fills the
 * head list from JewelryStoreManage.m_JewelryShiNvData and selects the first key. A head click
 * stores the id in m_showId, which almost every other method reads back. RefreshShuangXiuState
 * then reads that id's server data and picks one of four layouts: no server data, status below 1,
 * lefttime running, or finished. It fills the layout with level, talent, cost and reward data.
 * Start and claim clicks send CS_MaidTogether and CS_MaidTogetherReward, and m_leftPlayAction,
 * counted down in OnUpdate, limits how often the ShuangXiu animation restarts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class UIJewelryShuangXiu : IGameUI<UIJewelryShuangXiu>
{
    /// <summary>
    /// Every widget lookup must come before ShowPanel at the end, because ShowPanel's selection
    /// path writes to these fields straight away; only btn_backmain is bound after it. A failed
    /// cast or a missing name here leaves a field null, and the refresh methods would then fail
    /// when they use it.
    /// </summary>
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uijewelryshuangxiu.xml");
        // SetCallBack both finds the named object and attaches the click handler, so each button
        // field is ready for clicks as soon as it is assigned.
        m_close = (UIButton)m_uiPanel.SetCallBack("btnclose", OnClickClose, UIObject.UIObjectType.Button);
        m_partner3d = (UIObject3D)m_uiPanel.GetObject("partner3d", UIObject.UIObjectType.Object3D);
        m_pingTai = (UIObject3D)m_uiPanel.GetObject("effect_pingtai", UIObject.UIObjectType.Object3D);

        m_shuangXiu = (UIButton)m_uiPanel.SetCallBack("shuangxiu", OnShuangXiuClick, UIObject.UIObjectType.Button);
        m_shiNvName = (UIText)m_uiPanel.GetObject("partnername",UIObject.UIObjectType.Text);
        m_tianFu = (UIText)m_uiPanel.GetObject("tianfu", UIObject.UIObjectType.Text);
        // The three talent lines are filled in ShowTianFu, where index i shows the i-th ';' entry
        // of the talent config string.
        m_tianFuTips[0] = (UIText)m_uiPanel.GetObject("tianfu_xq0",UIObject.UIObjectType.Text);
        m_tianFuTips[1] = (UIText)m_uiPanel.GetObject("tianfu_xq1", UIObject.UIObjectType.Text);
        m_tianFuTips[2] = (UIText)m_uiPanel.GetObject("tianfu_xq2", UIObject.UIObjectType.Text);
        m_shuangXiuBtn = (UIText)m_uiPanel.GetObject("txt_shuangxiu", UIObject.UIObjectType.Text);
        m_textTips0 = (UIText)m_uiPanel.GetObject("text_tips0",UIObject.UIObjectType.Text);
        m_textTips1 = (UIText)m_uiPanel.GetObject("text_tips1",UIObject.UIObjectType.Text);
        m_levelText = (UIText)m_uiPanel.GetObject("level", UIObject.UIObjectType.Text);
        m_progress = (UIProgress)m_uiPanel.GetObject("progress",UIObject.UIObjectType.Progress);
        m_progressText = (UIText)m_uiPanel.GetObject("progress_txt",UIObject.UIObjectType.Text);
        m_shuangXiuTips = (UIText)m_uiPanel.GetObject("shuangxiutips", UIObject.UIObjectType.Text);
        m_tianFuIcon = (UIImage)m_uiPanel.GetObject("tianfuIcon", UIObject.UIObjectType.Image);
        m_partner3d1 = (UIObject3D)m_uiPanel.GetObject("partner3d1", UIObject.UIObjectType.Object3D);
        m_shiNvName1 = (UIText)m_uiPanel.GetObject("partnername1",UIObject.UIObjectType.Text);

        m_progressBackImage = (UIImage)m_uiPanel.GetObject("jiuba_jindubg", UIObject.UIObjectType.Image);
        m_progressImage = (UIImage)m_uiPanel.GetObject("jiuba_sx", UIObject.UIObjectType.Image);
        m_partnerBack1 = (UIImage)m_uiPanel.GetObject("jiuba_guangquan1", UIObject.UIObjectType.Image);
        m_partnerBack = (UIImage)m_uiPanel.GetObject("jiuba_guangquan", UIObject.UIObjectType.Image);

        // These two title fields get the cost-and-time text that RefreshShiNvData builds for state
        // 2.
        m_xiuLianTitle0 = (UIText)m_uiPanel.GetObject("shuangxiuenergytips0",UIObject.UIObjectType.Text);
        m_xiuLianTitle1 = (UIText)m_uiPanel.GetObject("shuangxiuenergytips1",UIObject.UIObjectType.Text);
        m_shuangXiuZhong = (UIText)m_uiPanel.GetObject("xiuliantimetips",UIObject.UIObjectType.Text);
        m_shuangXiuZhongLingQu = (UIText)m_uiPanel.GetObject("txt_lingqutime",UIObject.UIObjectType.Text);
        // The "lingqutime" button uses the same OnShuangXiuClick handler as the main start button,
        // so its click runs the same cost checks and sends the same start packet.
        m_shuangXiuZhongLingQuBtn = (UIButton)m_uiPanel.SetCallBack("lingqutime", OnShuangXiuClick, UIObject.UIObjectType.Button);
        m_lingQuText = (UIText)m_uiPanel.GetObject("awardsTips",UIObject.UIObjectType.Text);
        m_lingQuTextTips = (UIText)m_uiPanel.GetObject("awardsTipstxt", UIObject.UIObjectType.Text);
        m_jiaHao = (UIImage)m_uiPanel.GetObject("jiuba_jiahao", UIObject.UIObjectType.Image);
        string szName = "";
        // Four reward slots are used: slot 0 always shows a fixed item whose count comes from the
        // award exp string, and slots 1 to 3 show up to three entries of the award string.
        for (int i = 0; i < 4; ++i)
        {
            szName = "item_icon" + i.ToString();
            m_awardIcon[i] = (UIIcon)m_uiPanel.GetObject(szName, UIObject.UIObjectType.Icon);
            szName = "item_num" + i.ToString();
            m_awardNum[i] = (UIText)m_uiPanel.GetObject(szName, UIObject.UIObjectType.Text);
            szName = "item_name" + i.ToString();
            m_awardName[i] = (UIText)m_uiPanel.GetObject(szName, UIObject.UIObjectType.Text);
        }

        m_select0 = (UIButton)m_uiPanel.SetCallBack("shuangxiubtn0", OnSelect0Click, UIObject.UIObjectType.Button);
        // This looks up the same widget name as m_xiuLianTitle0 above; text is set through one
        // field and visibility through this one.
        m_selectTips0 = (UIText)m_uiPanel.GetObject("shuangxiuenergytips0", UIObject.UIObjectType.Text);
        m_castImage0 = (UIImage)m_uiPanel.GetObject("shuangxiuenergy0", UIObject.UIObjectType.Image);
        m_castItemNum0 = (UIText)m_uiPanel.GetObject("shuangxiuenergycast0",UIObject.UIObjectType.Text);

        m_select1 = (UIButton)m_uiPanel.SetCallBack("shuangxiubtn1", OnSelect1Click, UIObject.UIObjectType.Button);
        m_selectTips1 = (UIText)m_uiPanel.GetObject("shuangxiuenergytips1", UIObject.UIObjectType.Text);
        // For the second option, the 10 pair shows the energy cost and the 11 pair shows the
        // diamond cost; OnShuangXiuClick checks both costs for that option.
        m_castImage10 = (UIImage)m_uiPanel.GetObject("shuangxiuenergy1", UIObject.UIObjectType.Image);
        m_castItemNum10 = (UIText)m_uiPanel.GetObject("shuangxiuenergycast1", UIObject.UIObjectType.Text);
        m_castImage11 = (UIImage)m_uiPanel.GetObject("zuanshi", UIObject.UIObjectType.Image);
        m_castItemNum11 = (UIText)m_uiPanel.GetObject("shuangxiuzuanshicast", UIObject.UIObjectType.Text);

        m_awardBtn = (UIButton)m_uiPanel.SetCallBack("awards", OnAwardClick, UIObject.UIObjectType.Button);
        m_shuangXiuTime = (UIText)m_uiPanel.GetObject("xiuliantime",UIObject.UIObjectType.Text);

        m_backImage0 = (UIImage)m_uiPanel.GetObject("jiuba_dikuang", UIObject.UIObjectType.Image);
        m_backImage1[0] = (UIImage)m_uiPanel.GetObject("jiuba_daxinxikuang0", UIObject.UIObjectType.Image);
        m_backImage1[1] = (UIImage)m_uiPanel.GetObject("jiuba_daxinxikuang1", UIObject.UIObjectType.Image);
        m_backImage1[2] = (UIImage)m_uiPanel.GetObject("jiuba_daxinxikuang2", UIObject.UIObjectType.Image);
        m_textLevelTips0 = (UIText)m_uiPanel.GetObject("text_totallevel",UIObject.UIObjectType.Text);
        m_textLevelTips1 = (UIText)m_uiPanel.GetObject("tips",UIObject.UIObjectType.Text);

        m_listShiNv = (UIList)m_uiPanel.GetObject("listshinv", UIObject.UIObjectType.List);
        // The head list is set to the circular, rollable form here, before ShowPanel adds any
        // lines to it.
        m_listShiNv.m_fRadius = 380f;
        m_listShiNv.m_bCircle = true;
        m_listShiNv.m_bCircleRightBottom = false;
        m_listShiNv.m_fCirclePercent = 0.4f;
        m_listShiNv.m_bClipOut = false;
        m_listShiNv.m_bRollEnable = true;

        // The money bar is told which currencies to show, in this order, and is then attached to
        // this panel.
        List<UIMoneyInfoList.MoneyType> list = new List<UIMoneyInfoList.MoneyType>();
        list.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        list.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        list.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        list.Add(UIMoneyInfoList.MoneyType.E_JINGLI);
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(list, 250, -5);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);

        // ShowPanel fills the heads and selects the first one, which calls OnButtonShiNvClick and
        // through it the first full state refresh.
        ShowPanel();
        m_backMain = (UIButton)m_uiPanel.SetCallBack("btn_backmain", OnButtonMain, UIObject.UIObjectType.TypeMax);
    }

    protected override void OnDestroy()
    {
        // Only the panel is destroyed here; the widget fields keep their references but are not
        // used after this point.
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    private void OnClickClose()
    {
        // The screen closes itself first. If skip-back history exists in m_kipUiData, it returns
        // through skipBackExcludeMain; otherwise it opens the jewelry store screen.
        IGameUI<UIJewelryShuangXiu>.Close();

        if (GameUIManager.m_kipUiData.Count > 0)
            GameUIManager.skipBackExcludeMain();
        else
            IGameUI<UIJewelryStore>.Instance();
    }

    internal override void OnUpdate()
    {
        // The animation throttle counts down by frame time and is clamped at zero.
        // PlayShiNvActivity only restarts the animation once it reaches zero, so a value of 7
        // blocks restarts for about seven seconds of frames.
        if (m_leftPlayAction > 0)
        {
            m_leftPlayAction -= GameRoot.m_fTimeSinceLastFrame;
            if (m_leftPlayAction <= 0)
                m_leftPlayAction = 0;
        }
    }

    /// <summary>
    /// 展示侍女头像  和形象
    /// </summary>
    internal void ShowHeadAndModel()
    {
        // Existing list elements are reused by position, and new lines are appended only when the
        // list is shorter than the key collection. bHaveList records whether the list was empty on
        // entry, so AdjustSize runs only on the first fill.
        bool bHaveList = false;
        if (m_listShiNv.m_ListElement.Count > 0)
            bHaveList = true;

        UIList.Element list = null;
        UIIcon icon = null;
        UIImage imageHeadKuang = null;
        UIImage imageRed = null;
        // The key order used here is the same order that SetSelectBag and ShowPanel walk by
        // position, so index i in the list and key i stay paired while the collection is
        // unchanged.
        ArrayList sortList = new ArrayList(JewelryStoreManage.m_JewelryShiNvData.Keys);
        if (sortList.Count <= 0)
            return;

        int iIndex = 0;
        foreach(uint id in sortList)
        {
            JewelryShiNvConfig jewelryshinv = (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[id];
            if (jewelryshinv != null)
            {
                // Element iIndex is reused when it already exists; otherwise a new line is added.
                // iIndex only advances for keys whose config is not null.
                if (m_listShiNv.m_ListElement.Count > 0 && iIndex < m_listShiNv.m_ListElement.Count)
                    list = m_listShiNv.m_ListElement[iIndex];
                else
                    list = m_listShiNv.AddLine(0, false, true, -1);

                // The id stored in m_UserData is read back as uint by ShowRed, so it must stay a
                // uint.
                list.m_UserData = id;
                imageRed = (UIImage)list.m_Collection.GetObject("image_reddot", UIObject.UIObjectType.Image);
                // The red dot is hidden by default; it is shown again below only for entries that
                // have a finished ShuangXiu waiting.
                imageRed.SetVisible(false);
                icon = (UIIcon)list.m_Collection.GetObject("image_head", UIObject.UIObjectType.Icon);
                imageHeadKuang = (UIImage)list.m_Collection.GetObject("image_color", UIObject.UIObjectType.Image);

                // A per-iteration copy of the id is captured, so each head's click delegate
                // selects its own entry.
                uint temID = id;
                imageHeadKuang.m_pCallBack = delegate() { OnButtonShiNvClick(temID); };
                // The base frame is loaded first and then the frame named by quality; for example,
                // quality 3 loads "zhenrong_headkuang3".
                imageHeadKuang.Load("zhenrong_headkuang0",false);
                imageHeadKuang.Load("zhenrong_headkuang" + jewelryshinv.m_Quality,false);
                icon.Load(jewelryshinv.m_headIcon);
                JewelryShiNvAllData tmpdata = JewelryStoreManage.getJewelryShiNvSeverData(jewelryshinv.m_id);
                // The icon is enabled only when server data exists for the entry. The red dot test
                // (status at least 1 and lefttime zero) is the same test used by JudgeRedShiNv.
                if (tmpdata != null)
                {
                    icon.SetEnable(true);
                    if (tmpdata.m_together.status >= 1 && tmpdata.m_together.lefttime == 0)
                    {
                        imageRed.SetVisible(true);
                    }
                }
                else
                {
                    icon.SetEnable(false);
                }
                iIndex++;
            }
        }

        // AdjustSize runs only when this call created the lines, so a refill of existing elements
        // keeps the current layout.
        if (!bHaveList)
            m_listShiNv.AdjustSize();
    }

    internal bool JudgeRedShiNv(uint id)
    {
        // Returns true only when server data exists, status is at least 1 and lefttime is zero.
        // For example, status 1 with lefttime 0 gives true, status 1 with lefttime 120 gives
        // false, and missing data gives false.
        bool bHaveRed = false;
        JewelryShiNvAllData tmpdata = JewelryStoreManage.getJewelryShiNvSeverData(id);
        if (tmpdata != null)
        {
            if (tmpdata.m_together.status < 1)
            {
                return bHaveRed;
            }
            else if (tmpdata.m_together.lefttime != 0)
            {
                return bHaveRed;
            }
            else
            {
                bHaveRed = true;
            }
        }

        return bHaveRed;
    }
    internal void ShowRed()
    {
        // The selected head never shows a red dot; every other head is recomputed through
        // JudgeRedShiNv. The loop casts m_UserData to uint, which relies on ShowHeadAndModel
        // having stored the id there.
        for (int i = 0; i < m_listShiNv.m_ListElement.Count; ++i)
        {
            UIImage imageRed = (UIImage)m_listShiNv.m_ListElement[i].m_Collection.GetObject("image_reddot", UIObject.UIObjectType.Image);
            uint tmpId = (uint)m_listShiNv.m_ListElement[i].m_UserData;
            if (tmpId == m_showId)
            {
                imageRed.SetVisible(false);
            }
            else
            {
                imageRed.SetVisible(JudgeRedShiNv(tmpId));
            }
        }
    }
    /// <summary>
    /// 头像点击
    /// </summary>
    internal void OnButtonShiNvClick(uint id)
    {
        // Unknown ids and clicks on the already selected entry return at once. Because m_showId
        // starts at 0, a key of 0 could never be selected through this method.
        JewelryShiNvConfig jewelryshinv = (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[id];
        if (jewelryshinv == null || m_showId == id)
            return;

        //播放侍女语音
        JewelryShiNvAllData tmpdata = JewelryStoreManage.getJewelryShiNvSeverData(id);
        // The voice plays only for entries that have server data.
        if (tmpdata != null)
        {
            AudioManager.Play(jewelryshinv.m_voice1, true);
        }

        // m_showId must be set before SetSelectBag, ShowRed and ShowShiNvInfo, since all three
        // read it to decide what to show.
        m_showId = id;
        SetSelectBag(m_showId);
        // Both models load the same entry: m_partner3d is shown in states 2 to 4, and m_partner3d1
        // is shown in the state without server data.
        m_partner3d.Load(jewelryshinv.m_modelId);
        m_partner3d1.Load(jewelryshinv.m_modelId);
        // The platform effect id is 166 plus the quality value, so quality 2 loads effect 168.
        m_pingTai.LoadUIEffect(166+jewelryshinv.m_Quality);
        
        // Both models are reset to the standing animation with no blend and m_bChangeAnim off,
        // which clears any ShuangXiu animation set for the previously selected entry.
        m_partner3d.m_strInitAnimName = "jiudian_zhanli";
        m_partner3d.m_strSpecialAnimName = "";
        m_partner3d.m_fBlendTime = 0.0f;
        m_partner3d.m_bChangeAnim = false;
        m_partner3d1.m_strInitAnimName = "jiudian_zhanli";
        m_partner3d1.m_strSpecialAnimName = "";
        m_partner3d1.m_fBlendTime = 0.0f;
        m_partner3d1.m_bChangeAnim = false;
        m_shiNvName.SetText(jewelryshinv.m_name);
        m_shiNvName1.SetText(jewelryshinv.m_name);
        ShowRed();

        ShowShiNvInfo();
    }
    /// <summary>
    /// 展示侍女属性
    /// </summary>
    private void ShowShiNvInfo()
    {
        // Both tip texts are cleared first so that text from an entry without server data does not
        // stay on screen; case 1 of RefreshShuangXiuState writes them again.
        m_textTips0.SetText("");
        m_textTips1.SetText("");

        JewelryShiNvConfig jewelryshinv = (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[m_showId];
        if (jewelryshinv == null)
            return;

        RefreshShuangXiuState();
    }

    internal void SetSelectBag(uint id)
    {
        // Centres the scroll on the selected head. The selected element gets its state image and
        // scale 1.1, and all others get scale 1. offset adds the full scaled size of each element
        // before the selection, plus half of the selected element's extra size.
        float fsize = 0;
        float offset = 0;
        float totalSize = 0;
        bool bflag = false;
        ArrayList sortList = new ArrayList(JewelryStoreManage.m_JewelryShiNvData.Keys);
        if (sortList.Count <= 0)
            return;

        int index = 0;
        foreach (uint tmpid in sortList)
        {
            // Elements are indexed by position in key order, so the list must already hold at
            // least as many elements as there are keys; ShowHeadAndModel builds them.
            UIList.Element ele = m_listShiNv.m_ListElement[index];
            ele.m_Collection.GetObject("shinvstate", UIObject.UIObjectType.Image).SetVisible(tmpid == id);
            ele.SetScale(tmpid == id ? 1.1f : 1);
            totalSize += ele.m_fScale * ele.m_fSize;
            if (!bflag)
            {
                bflag = tmpid == id;
                if (!bflag)
                    offset += ele.m_fSize * ele.m_fScale;
                else
                    offset += ele.m_fSize * (ele.m_fScale - 1.0f) * 0.5f;
            }
            index++;
        }

        // Worked example: with 100-unit elements and the third one selected, offset is 100 + 100 +
        // 100 * 0.1 * 0.5 = 205; with a slider range of 300, the slider goes to 205 - 150 = 55,
        // which puts the selected head in the middle of the view.
        fsize = offset - m_listShiNv.m_Scroll.m_fSliderRange / 2;
        m_listShiNv.m_Scroll.m_fElementRange = totalSize;
        // The slider maximum is the total scaled length of all elements minus the visible range,
        // so with four 100-unit elements (one at 1.1) and range 300, the maximum is 410 - 300 =
        // 110.
        m_listShiNv.m_Scroll.m_fSliderMax = m_listShiNv.m_Scroll.m_fElementRange - m_listShiNv.m_Scroll.m_fSliderRange;
        m_listShiNv.m_Scroll.SetSlider(fsize, 0.5f, true);
    }

    private void ShowTianFu(uint type, out uint nomalLevel, out uint nomalValue, out uint specicalLevel, out uint specicalValue)
    {
        // All four outputs stay zero when config or server data is missing, and RefreshShiNvData
        // then shows the base times with no talent bonus.
        nomalLevel = 0;
        specicalLevel = 0;
        nomalValue = 0;
        specicalValue = 0;
        JewelryShiNvConfig jewelryshinv = (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[m_showId];
        JewelryShiNvAllData tmpdata = JewelryStoreManage.getJewelryShiNvSeverData(m_showId);
        if (jewelryshinv == null || tmpdata == null)
            return;

        // m_tianFu0Scale is a ';' list of "level-normalValue-specialValue" entries, and only the
        // first three are shown. Entries that do not have exactly three parts leave their tip text
        // unchanged, and positions past the list are cleared.
        string[] tianFuNomal = jewelryshinv.m_tianFu0Scale.Split(';');
        for (int i = 0; i < 3; i++)
        {
            if (i < tianFuNomal.Length)
            {
                string[] nomalItem = tianFuNomal[i].Split('-');
                if (nomalItem.Length == 3)
                {
                    // Convert.ToUInt32 throws a FormatException on a non-numeric part, so a
                    // malformed entry stops the refresh at this point.
                    if (Convert.ToUInt32(nomalItem[0]) <= tmpdata.m_together.level)
                    {
                        // Unlocked entries (required level at or below the current ShuangXiu
                        // level) get the "#cfff600" prefix and a white default color; locked ones
                        // keep plain text in grey.
                        m_tianFuTips[i].SetText("#cfff600" + string.Format(StringManager.GetString("SHUANGXIU_TIANFU_TYPE"), nomalItem[0], nomalItem[1]));
                        m_tianFuTips[i].SetDefaultColor(0xffffffff);
                        // The outputs are overwritten for each unlocked entry, so they end up
                        // holding the last unlocked one. For "10-5-10;20-10-20;30-15-30" at level
                        // 22, both levels become 20, normal becomes 10 and special becomes 20.
                        nomalLevel = Convert.ToUInt32(nomalItem[0]);
                        nomalValue = Convert.ToUInt32(nomalItem[1]);
                        specicalLevel = Convert.ToUInt32(nomalItem[0]);
                        specicalValue = Convert.ToUInt32(nomalItem[2]);
                    }
                    else
                    {
                        m_tianFuTips[i].SetText(string.Format(StringManager.GetString("SHUANGXIU_TIANFU_TYPE"), nomalItem[0], nomalItem[1]));
                        m_tianFuTips[i].SetDefaultColor(0xffA7A7A7);
                    }
                }
            }
            else
            {
                m_tianFuTips[i].SetText("");
            }
        }

        m_tianFuIcon.Load(jewelryshinv.m_tianFuIcon,false);
    }

    private void RefreshShiNvData(uint type)
    {
        // Fills the level, experience bar, talents and reward slots for the selected entry. The
        // type (2 idle, 3 running, 4 finished) decides between cost titles, a countdown, or
        // neither. It returns with nothing changed if the config, server data or level row is
        // missing.
        JewelryShiNvConfig jewelryshinv = (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[m_showId];
        JewelryShiNvAllData tmpdata = JewelryStoreManage.getJewelryShiNvSeverData(m_showId);
        if (jewelryshinv == null || tmpdata == null)
            return;

        JewelryShiNvTogetherLevelExp jewelryShiNvTogetherLevelExp = JewelryStoreManage.GetShiNvTogetherLevelExp(tmpdata.m_together.level);
        if (jewelryShiNvTogetherLevelExp == null)
            return;

        m_shiNvName.SetText(jewelryshinv.m_name);
        m_shiNvName1.SetText(jewelryshinv.m_name);
        m_levelText.SetText(tmpdata.m_together.level.ToString());

        // The bar fraction is current exp over the amount needed for this id and level, capped at
        // 1. For example, 30 of 120 gives 0.25 and 150 of 100 gives 1.0.
        float percent = (float)tmpdata.m_together.exp / JewelryStoreManage.GetShiNvTogetherLevelExpByIDLevel(m_showId, tmpdata.m_together.level);
        if (percent > 1.0f)
            percent = 1.0f;

        m_progress.SetValue(percent);
        m_progressText.SetText(tmpdata.m_together.exp.ToString() + "/" + JewelryStoreManage.GetShiNvTogetherLevelExpByIDLevel(m_showId, tmpdata.m_together.level));
        uint nomalLevel = 0;
        uint nomalValue = 0;
        uint specicalLevel = 0;
        uint specicalValue = 0;
        ShowTianFu(type, out nomalLevel, out nomalValue, out specicalLevel, out specicalValue);
        string award = "";
        string awardtime = "";
        switch (type)
        {
            case 2:
                // Award rows are indexed by id minus one, so id 1 reads entry 0; the id must fall
                // inside the row's award array.
                award = jewelryShiNvTogetherLevelExp.m_nomalAward[m_showId - 1];
                awardtime = jewelryShiNvTogetherLevelExp.m_nomalAwardExp;
                //选择了普通
                m_select0.SetState(2);
                // State 2 marks a button as chosen and 0 as not chosen; entering the idle layout
                // always resets the choice to the first option, and OnShuangXiuClick reads the
                // second button's state to pick the way.
                m_select1.SetState(0);
                string sNomalTime = "";
                if (nomalLevel != 0)
                {
                    // The normal wait is three hours cut by the talent percent, in whole seconds.
                    // With a value of 10, the wait is 10800 * 90 / 100 = 9720 s, which is 2 h 42
                    // min. Whole hours use the JEWELRY_XIULIAN24 string instead of hour and minute
                    // strings.
                    uint nomalTimeWait = 3 * 3600 * (100 - nomalValue) / 100;
                    uint nomalHour = nomalTimeWait / 3600;
                    uint nomalMin = (nomalTimeWait % 3600) / 60;
                    if (nomalMin != 0)
                        sNomalTime += "(" + nomalHour + StringManager.GetString("TIME_HOUR") + nomalMin + StringManager.GetString("TIME_MINUTE") + ")";
                    else
                        sNomalTime += "(" + nomalHour + StringManager.GetString("JEWELRY_XIULIAN24") + ")";
                }
                else
                {
                    // With no unlocked talent, the base three hours is shown as fixed text.
                    sNomalTime += "(3" + StringManager.GetString("JEWELRY_XIULIAN24") + ")";
                }

                m_castItemNum0.SetText("x" + jewelryshinv.m_jingLiPuTongCast);
                m_castItemNum10.SetText("x" + jewelryshinv.m_jingLiTeShuCast);
                m_xiuLianTitle0.SetText(StringManager.GetString("JEWELRY_XIULIAN22") + sNomalTime);

                string sSpecialTime = "";
                if (specicalLevel != 0)
                {
                    // The special wait is eight hours cut the same way. With a value of 25, the
                    // wait is 28800 * 75 / 100 = 21600 s, and since the minutes are zero it shows
                    // "(6" plus the JEWELRY_XIULIAN24 string.
                    uint specialTimeWait = 8 * 3600 * (100 - specicalValue) / 100;
                    uint specialHour = specialTimeWait / 3600;
                    uint specialMin = (specialTimeWait % 3600) / 60;
                    if (specialMin != 0)
                        sSpecialTime += "(" + specialHour + StringManager.GetString("TIME_HOUR") + specialMin + StringManager.GetString("TIME_MINUTE") + ")";
                    else
                        sSpecialTime += "(" + specialHour + StringManager.GetString("JEWELRY_XIULIAN24") + ")";
                }
                else
                {
                    sSpecialTime += "(8" + StringManager.GetString("JEWELRY_XIULIAN24") + ")";
                }

                m_castItemNum11.SetText("x" + jewelryshinv.m_zuanShiCast);
                m_xiuLianTitle1.SetText(StringManager.GetString("JEWELRY_XIULIAN23") + sSpecialTime);
                break;
            case 3:
                // While running or finished, the rewards follow the way recorded by the server
                // (way above 0 means special), not the on-screen selection.
                if (tmpdata.m_together.way > 0)
                {
                    award = jewelryShiNvTogetherLevelExp.m_specialAward[m_showId - 1];
                    awardtime = jewelryShiNvTogetherLevelExp.m_specialAwardExp;
                }
                else
                {
                    award = jewelryShiNvTogetherLevelExp.m_nomalAward[m_showId - 1];
                    awardtime = jewelryShiNvTogetherLevelExp.m_nomalAwardExp;
                }
                // GetTimeStringByNum formats the remaining seconds; RefreshShuangXiuTime keeps
                // this text current while the countdown runs.
                m_shuangXiuTime.SetText(GameCommon.GetTimeStringByNum((int)tmpdata.m_together.lefttime, 0, true));
                break;
            case 4:
                if (tmpdata.m_together.way > 0)
                {
                    award = jewelryShiNvTogetherLevelExp.m_specialAward[m_showId - 1];
                    awardtime = jewelryShiNvTogetherLevelExp.m_specialAwardExp;
                }
                else
                {
                    award = jewelryShiNvTogetherLevelExp.m_nomalAward[m_showId - 1];
                    awardtime = jewelryShiNvTogetherLevelExp.m_nomalAwardExp;
                }
                break;
        }

        // The first '-' part of the award exp string is slot 0's count; for example, "60-120"
        // shows "x60".
        string[] showAwardTime = awardtime.Split('-');
        if (showAwardTime.Length > 0)
            m_awardNum[0].SetText("x" + showAwardTime[0]);

        // Slot 0 always shows the same commodity item; its click passes isHide true, so
        // AwardItemClick opens the item info without a count.
        Item.Config itemconfig1 = RewardManager.GetRewardItem(RewardManager.ERewardType.commodity, 50020);
        if (itemconfig1 != null)
        {
            m_awardIcon[0].LoadItem(itemconfig1);
            m_awardIcon[0].m_UserData = itemconfig1;
            bool isHide = true;
            m_awardIcon[0].m_pCallBack = delegate () { AwardItemClick(isHide,0); };
            m_awardName[0].SetText(GameCommon.GetQualityColor(itemconfig1.m_uQuality) + itemconfig1.m_strName);
        }

        // The bonus percent follows the server's recorded way: the special talent value for way
        // above 0, otherwise the normal value.
        uint exValue = 0;
        if (tmpdata.m_together.way > 0)
        {
            exValue = specicalValue;
        }
        else
        {
            exValue = nomalValue;
        }
        // Each award entry is '-' separated, with part 0 as the reward type, part 1 as the item id
        // and parts 2 and 3 as numbers. Entries with fewer than four parts are skipped and leave
        // their slot as it was, and slots past the entry count are hidden.
        string[] awardarray = award.Split(';');
        for (int i = 0; i < 3; ++i)
        {
            if (i > 3)
                return;

            if (i < awardarray.Length)
            {
                {
                    UIManager.UICallBackDelegate temicon = null;
                    string[] awardItem = awardarray[i].Split('-');
                    if (awardItem.Length < 4)
                    {
                        continue;
                    }

                    uint id = Convert.ToUInt32(awardItem[1]);
                    uint type1 = Convert.ToUInt32(awardItem[0]);

                    string rewardNum = "";
                    if (tmpdata.m_together.level >= jewelryshinv.m_togetherMaxLevel)
                    {
                        rewardNum = (Convert.ToUInt32(awardItem[2]) * (100 + exValue) / 100) + "-" + (Convert.ToUInt32(awardItem[3]) * (100 + exValue) / 100);
                    }
                    else
                    {
                        rewardNum = awardItem[2] + "-" + awardItem[3];
                    }

                    // The count shown is "x" plus part 2, so "1-3001-5-8" shows "x5".
                    rewardNum = "x" + Convert.ToUInt32(awardItem[2]).ToString();
                    Item.Config item = RewardManager.GetRewardItem((RewardManager.ERewardType)type1, id);
                    if (item != null)
                    {
                        m_awardIcon[i+1].LoadItem(item);
                        m_awardNum[i+1].SetText(rewardNum);
                        m_awardIcon[i+1].SetVisible(true);
                        m_awardNum[i+1].SetVisible(true);
                        m_awardName[i + 1].SetText(GameCommon.GetQualityColor(item.m_uQuality) + item.m_strName);
                        m_awardName[i + 1].SetVisible(true);
                        m_awardIcon[i+1].m_UserData = item;
                        UIIcon uiItem = m_awardIcon[i+1];
                        // temicon is declared inside the loop, so it is always null here and each
                        // slot gets its own delegate that passes that slot's part 2 count.
                        if (temicon == null)
                        {   
                            temicon = delegate () { AwardItemClick(false,Convert.ToUInt32(awardItem[2])); };
                        }

                        uiItem.m_pCallBack = temicon;
                    }
                }
            }
            else
            {
                m_awardIcon[i + 1].SetVisible(false);
                m_awardNum[i + 1].SetVisible(false);
                m_awardName[i + 1].SetVisible(false);
            }
        }

    }

    private void AwardItemClick(bool isHide,uint count)
    {
        // The clicked widget is read from UIManager.m_pSender, so every callback bound to this
        // method relies on that widget's m_UserData having been set to an Item.Config first; a
        // null value does nothing.
        Item.Config info = (Item.Config)UIManager.m_pSender.m_UserData;
        if (info == null)
        {
            return;
        }

        // isHide true uses the two-argument info call for the fixed slot 0 item; reward slots pass
        // their count to the three-argument call instead.
        if (isHide)
        {
            IGameUI<UIItemInfo>.Instance().showItemInfoLayer(info, false);
        }
        else
        {
            IGameUI<UIItemInfo>.Instance().showItemInfoLayer(info, (int)count, 0);
        }
    }

    //更新渡劫倒计时
    internal void RefreshShuangXiuTime()
    {
        // Does nothing when the selected entry has no server data. While lefttime is nonzero it
        // may restart the animation and rewrites the countdown; once lefttime reaches zero, a full
        // state refresh moves the screen to the finished layout.
        JewelryShiNvAllData tmpdata = JewelryStoreManage.getJewelryShiNvSeverData(m_showId);
        if (tmpdata != null)
        {
            if (tmpdata.m_together.lefttime != 0)
            {
                PlayShiNvActivity();
                m_shuangXiuTime.SetText(GameCommon.GetTimeStringByNum((int)tmpdata.m_together.lefttime, 0, true));
            }
            else
            {
                RefreshShuangXiuState();
            }
        }
    }

    /// <summary>
    /// 渡劫完成后播放 侍女动作
    /// </summary>
    private void PlayShiNvActivity()
    {
        JewelryShiNvAllData tmpdata = JewelryStoreManage.getJewelryShiNvSeverData(m_showId);
        if (tmpdata != null)
        {
            // The animation restarts only when more than 2 seconds remain and the throttle from
            // OnUpdate has run out.
            if (tmpdata.m_together.lefttime > 2 && m_leftPlayAction <= 0)
            {
                ShowShiNvShuangXiuModelAnimation();
            }
        }
    }
    /// <summary>
    /// 渡劫等状态
    /// </summary>
    internal void RefreshShuangXiuState()
    {
        // ShowRed runs first so the head dots match the latest server data. The layout is chosen
        // in order: no data gives 1, status below 1 gives 2, nonzero lefttime gives 3, and
        // anything else gives 4. Visibility is set before RefreshShiNvData fills the texts.
        ShowRed();
        JewelryShiNvAllData tmpdata = JewelryStoreManage.getJewelryShiNvSeverData(m_showId);
        if (tmpdata != null)
        {
            if (tmpdata.m_together.status < 1)//渡劫
            {
                ShowPanelByType(2);
                RefreshShiNvData(2);
                return;
            }
            else if (tmpdata.m_together.lefttime != 0)//渡劫中
            {
                ShowPanelByType(3);
                RefreshShiNvData(3);
                return;
            }
            else//渡劫完成
            {
                ShowPanelByType(4);
                RefreshShiNvData(4);
                return;
            }
        }
        else
        {
            // Without server data there is nothing to fill, so only the two tip lines are set, the
            // second one by JudgeOpenTips for this id.
            ShowPanelByType(1);
            m_textTips0.SetText(StringManager.GetString("JEWELRY_XIULIAN8"));
            m_textTips1.SetText(JewelryStoreManage.JudgeOpenTips(m_showId));
        }
    }

    /// <summary>
    /// InitPanel
    /// </summary>
    internal void ShowPanel()
    {
        //复原所有信息
        ShowHeadAndModel();
        // Selects the first key. If that key is already in m_showId, OnButtonShiNvClick returns
        // early and the details are not refreshed.
        ArrayList sortList = new ArrayList(JewelryStoreManage.m_JewelryShiNvData.Keys);
        if (sortList.Count > 0)
        {
            OnButtonShiNvClick((uint)sortList[0]);
        }
    }
    /// <summary>
    /// 根据info内容显示界面
    /// </summary>
    /// <param name="type">显示类型 1 未开启 2正常显示 3进行中 4结束的</param>
    private void ShowPanelByType(uint type)
    {

        // Each case sets the visibility of the same group of widgets, so switching states replaces
        // the previous layout instead of adding to it; any widget added to the panel needs a line
        // in every case.
        switch (type)
        {
            //未开启状态
            case 1:
                // Layout for no server data: only the second model, its name and the two tip lines
                // stay visible.
                m_textTips1.SetVisible(true);
                m_textTips0.SetVisible(true);
                m_shiNvName.SetVisible(false);
                m_partner3d.SetVisible(false);//3d默认图片

                m_partner3d1.SetVisible(true);
                m_shiNvName1.SetVisible(true);
                m_tianFu.SetVisible(false);
                m_tianFuIcon.SetVisible(false);
                m_levelText.SetVisible(false);
                m_progress.SetVisible(false);
                m_progressBackImage.SetVisible(false);
                m_partnerBack1.SetVisible(true);
                m_partnerBack.SetVisible(false);

                m_progressImage.SetVisible(false);
                m_progressText.SetVisible(false);
                m_shuangXiuTips.SetVisible(false);
                m_jiaHao.SetVisible(false);
                for (int i = 0; i < 4; i++)
                {
                    m_awardIcon[i].SetVisible(false);
                    m_awardNum[i].SetVisible(false);
                    m_awardName[i].SetVisible(false);
                }

                m_select0.SetVisible(false);
                m_selectTips0.SetVisible(false);
                m_castImage0.SetVisible(false);
                m_castItemNum0.SetVisible(false);
                m_select1.SetVisible(false);
                m_selectTips1.SetVisible(false);
                m_castImage10.SetVisible(false);
                m_castItemNum10.SetVisible(false);
                m_castImage11.SetVisible(false);
                m_castItemNum11.SetVisible(false);
                m_awardBtn.SetVisible(false);
                m_lingQuText.SetVisible(false);
                m_lingQuTextTips.SetVisible(false);
                m_shuangXiu.SetVisible(false);
                m_shuangXiuBtn.SetVisible(false);
                m_shuangXiuTime.SetVisible(false);
                m_backImage0.SetVisible(false);
                m_backImage1[0].SetVisible(false);
                m_backImage1[1].SetVisible(false);
                m_backImage1[2].SetVisible(false);
                m_textLevelTips0.SetVisible(false);
                m_textLevelTips1.SetVisible(false);
                m_tianFuTips[0].SetVisible(false);
                m_tianFuTips[1].SetVisible(false);
                m_tianFuTips[2].SetVisible(false);
                m_shuangXiuZhong.SetVisible(false);
                m_shuangXiuZhongLingQu.SetVisible(false);
                m_shuangXiuZhongLingQuBtn.SetVisible(false);
                break;
            //正常状态
            case 2:
                // Idle layout: both cost options, their costs and the start button are shown, and
                // the countdown and claim controls are hidden.
                m_textTips1.SetVisible(false);
                m_textTips0.SetVisible(false);
                m_shiNvName.SetVisible(true);
                m_partner3d.SetVisible(true);

                m_partner3d1.SetVisible(false);
                m_shiNvName1.SetVisible(false);
                m_tianFu.SetVisible(true);
                m_tianFuIcon.SetVisible(true);
                m_levelText.SetVisible(true);
                m_progress.SetVisible(true);
                m_progressBackImage.SetVisible(true);
                m_partnerBack1.SetVisible(false);
                m_partnerBack.SetVisible(true);

                m_progressImage.SetVisible(true);
                m_progressText.SetVisible(true);
                m_shuangXiuTips.SetVisible(true);
                m_jiaHao.SetVisible(true);
                for (int i = 0; i < 4; i++)
                {
                    m_awardIcon[i].SetVisible(true);
                    m_awardNum[i].SetVisible(true);
                    m_awardName[i].SetVisible(true);
                }

                m_select0.SetVisible(true);
                m_selectTips0.SetVisible(true);
                m_castImage0.SetVisible(true);
                m_castItemNum0.SetVisible(true);
                m_select1.SetVisible(true);
                m_selectTips1.SetVisible(true);
                m_castImage10.SetVisible(true);
                m_castItemNum10.SetVisible(true);
                m_castImage11.SetVisible(true);
                m_castItemNum11.SetVisible(true);
                m_awardBtn.SetVisible(false);
                m_lingQuText.SetVisible(false);
                m_lingQuTextTips.SetVisible(false);
                m_shuangXiu.SetVisible(true);
                m_shuangXiuBtn.SetVisible(true);
                m_shuangXiuTime.SetVisible(false);
                m_backImage0.SetVisible(true);
                m_backImage1[0].SetVisible(true);
                m_backImage1[1].SetVisible(true);
                m_backImage1[2].SetVisible(true);
                m_textLevelTips0.SetVisible(true);
                m_textLevelTips1.SetVisible(true);
                m_tianFuTips[0].SetVisible(true);
                m_tianFuTips[1].SetVisible(true);
                m_tianFuTips[2].SetVisible(true);
                m_shuangXiuZhong.SetVisible(false);
                m_shuangXiuZhongLingQu.SetVisible(false);
                m_shuangXiuZhongLingQuBtn.SetVisible(false);
                break;
            //渡劫进行中状态
            case 3:

                // Running layout: the costs and start button are hidden, and the countdown plus
                // the "lingqutime" button are shown, with that button put into state 2.
                m_textTips1.SetVisible(false);
                m_textTips0.SetVisible(false);
                m_shiNvName.SetVisible(true);
                m_shiNvName1.SetVisible(false);
                m_partner3d.SetVisible(true);

                m_partner3d1.SetVisible(false);
                m_tianFu.SetVisible(true);
                m_tianFuIcon.SetVisible(true);
                m_levelText.SetVisible(true);
                m_progress.SetVisible(true);
                m_progressBackImage.SetVisible(true);
                m_progressImage.SetVisible(true);
                m_progressText.SetVisible(true);
                m_shuangXiuTips.SetVisible(true);
                m_partnerBack1.SetVisible(false);
                m_partnerBack.SetVisible(true);
                m_jiaHao.SetVisible(false);
                for (int i = 0; i < 4; i++)
                {
                    m_awardIcon[i].SetVisible(true);
                    m_awardNum[i].SetVisible(true);
                    m_awardName[i].SetVisible(true);
                }

                m_select0.SetVisible(false);
                m_selectTips0.SetVisible(false);
                m_castImage0.SetVisible(false);
                m_castItemNum0.SetVisible(false);
                m_select1.SetVisible(false);
                m_selectTips1.SetVisible(false);
                m_castImage10.SetVisible(false);
                m_castItemNum10.SetVisible(false);
                m_castImage11.SetVisible(false);
                m_castItemNum11.SetVisible(false);
                m_awardBtn.SetVisible(false);
                m_lingQuText.SetVisible(false);
                m_lingQuTextTips.SetVisible(false);
                m_shuangXiu.SetVisible(false);
                m_shuangXiuBtn.SetVisible(false);
                m_shuangXiuTime.SetVisible(true);
                m_backImage0.SetVisible(true);
                m_backImage1[0].SetVisible(true);
                m_backImage1[1].SetVisible(true);
                m_backImage1[2].SetVisible(true);
                m_textLevelTips0.SetVisible(true);
                m_textLevelTips1.SetVisible(true);
                m_tianFuTips[0].SetVisible(true);
                m_tianFuTips[1].SetVisible(true);
                m_tianFuTips[2].SetVisible(true);
                m_shuangXiuZhong.SetVisible(true);
                m_shuangXiuZhongLingQu.SetVisible(true);
                m_shuangXiuZhongLingQuBtn.SetVisible(true);
                m_shuangXiuZhongLingQuBtn.SetState(2);
                break;
            //完成
            case 4:
                // Finished layout: the award button and its two texts are shown, and the cost
                // choices, countdown and start button are hidden.
                m_textTips1.SetVisible(false);
                m_textTips0.SetVisible(false);
                m_shiNvName.SetVisible(true);
                m_shiNvName1.SetVisible(false);
                m_partner3d.SetVisible(true);

                m_partner3d1.SetVisible(false);
                m_tianFu.SetVisible(true);
                m_tianFuIcon.SetVisible(true);
                m_levelText.SetVisible(true);
                m_progress.SetVisible(true);
                m_progressBackImage.SetVisible(true);
                m_progressImage.SetVisible(true);
                m_progressText.SetVisible(true);
                m_shuangXiuTips.SetVisible(true);
                m_partnerBack1.SetVisible(false);
                m_partnerBack.SetVisible(true);
                m_jiaHao.SetVisible(false);
                for (int i = 0; i < 4; i++)
                {
                    m_awardIcon[i].SetVisible(true);
                    m_awardNum[i].SetVisible(true);
                    m_awardName[i].SetVisible(true);
                }

                m_select0.SetVisible(false);
                m_selectTips0.SetVisible(false);
                m_castImage0.SetVisible(false);
                m_castItemNum0.SetVisible(false);
                m_select1.SetVisible(false);
                m_selectTips1.SetVisible(false);
                m_castImage10.SetVisible(false);
                m_castItemNum10.SetVisible(false);
                m_castImage11.SetVisible(false);
                m_castItemNum11.SetVisible(false);
                m_awardBtn.SetVisible(true);
                m_lingQuText.SetVisible(true);
                m_lingQuTextTips.SetVisible(true);
                m_shuangXiu.SetVisible(false);
                m_shuangXiuBtn.SetVisible(false);
                m_shuangXiuTime.SetVisible(false);
                m_backImage0.SetVisible(true);
                m_backImage1[0].SetVisible(true);
                m_backImage1[1].SetVisible(true);
                m_backImage1[2].SetVisible(true);
                m_textLevelTips0.SetVisible(true);
                m_textLevelTips1.SetVisible(true);
                m_tianFuTips[0].SetVisible(true);
                m_tianFuTips[1].SetVisible(true);
                m_tianFuTips[2].SetVisible(true);
                m_shuangXiuZhong.SetVisible(false);
                m_shuangXiuZhongLingQu.SetVisible(false);
                m_shuangXiuZhongLingQuBtn.SetVisible(false);
                break;
        }
    }

    private void OnSelect0Click()
    {
        // Choosing the first option sets the button states first, because OnShuangXiuClick later
        // reads them, and then shows the normal rewards.
        m_select0.SetState(2);
        m_select1.SetState(0);
        showReward(0);
    }

    private void showReward(uint type)
    {
        // Redraws only the reward slots for the chosen option: type 0 reads the normal rows and
        // any other value reads the special rows. It returns with nothing changed if the config,
        // server data or level row is missing.
        JewelryShiNvConfig jewelryshinv = (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[m_showId];
        JewelryShiNvAllData tmpdata = JewelryStoreManage.getJewelryShiNvSeverData(m_showId);
        if (jewelryshinv == null || tmpdata == null)
            return;

        JewelryShiNvTogetherLevelExp jewelryShiNvTogetherLevelExp = JewelryStoreManage.GetShiNvTogetherLevelExp(tmpdata.m_together.level);
        if (jewelryShiNvTogetherLevelExp == null)
            return;

        string award = "";
        string awardtime = "";
        if (type < 1)
        {
            award = jewelryShiNvTogetherLevelExp.m_nomalAward[m_showId - 1];
            awardtime = jewelryShiNvTogetherLevelExp.m_nomalAwardExp;
        }
        else
        {
            award = jewelryShiNvTogetherLevelExp.m_specialAward[m_showId - 1];
            awardtime = jewelryShiNvTogetherLevelExp.m_specialAwardExp;
        }

        // As in RefreshShiNvData, slot 0's count is the first '-' part of the award exp string.
        string[] showAwardTime = awardtime.Split('-');
        if (showAwardTime.Length > 0)
            m_awardNum[0].SetText("x" + showAwardTime[0]);

        Item.Config itemconfig1 = RewardManager.GetRewardItem(RewardManager.ERewardType.commodity, 50020);
        if (itemconfig1 != null)
        {
            m_awardIcon[0].LoadItem(itemconfig1);
            m_awardIcon[0].m_UserData = itemconfig1;
            bool isHide = true;
            m_awardIcon[0].m_pCallBack = delegate () { AwardItemClick(isHide,0); };
            m_awardName[0].SetText(GameCommon.GetQualityColor(itemconfig1.m_uQuality) + itemconfig1.m_strName);
        }

        // The same slot rules as in RefreshShiNvData apply here: entries with fewer than four
        // parts keep their slot unchanged, missing entries hide their slot, and the count shown is
        // part 2.
        string[] awardarray = award.Split(';');
        for (int i = 0; i < 3; ++i)
        {
            if (i > 3)
                return;

            if (i < awardarray.Length)
            {
                UIManager.UICallBackDelegate temicon = null;
                string[] awardItem = awardarray[i].Split('-');
                if (awardItem.Length < 4)
                {
                    continue;
                }

                uint id = Convert.ToUInt32(awardItem[1]);
                uint type1 = Convert.ToUInt32(awardItem[0]);

                
                string rewardNum = "x" + Convert.ToUInt32(awardItem[2]).ToString();
                Item.Config item = RewardManager.GetRewardItem((RewardManager.ERewardType)type1, id);
                if (item != null)
                {
                    m_awardIcon[i + 1].LoadItem(item);
                    m_awardNum[i + 1].SetText(rewardNum);
                    m_awardIcon[i + 1].SetVisible(true);
                    m_awardNum[i + 1].SetVisible(true);
                    m_awardName[i + 1].SetText(GameCommon.GetQualityColor(item.m_uQuality) + item.m_strName);
                    m_awardName[i + 1].SetVisible(true);
                    m_awardIcon[i + 1].m_UserData = item;
                    UIIcon uiItem = m_awardIcon[i + 1];
                    if (temicon == null)
                    {
                        temicon = delegate () { AwardItemClick(false, Convert.ToUInt32(awardItem[2])); };
                    }

                    uiItem.m_pCallBack = temicon;
                }
            }
            else
            {
                m_awardIcon[i + 1].SetVisible(false);
                m_awardNum[i + 1].SetVisible(false);
                m_awardName[i + 1].SetVisible(false);
            }
        }
    }

    private void OnSelect1Click()
    {
        // Choosing the second option gives m_select1 state 2, which makes OnShuangXiuClick send
        // way 1 and check both the energy and the diamond cost.
        m_select0.SetState(0);
        m_select1.SetState(2);
        showReward(1);
    }

    private void OnAwardClick()
    {
        // The claim request carries m_showId cast to byte; under C#'s default unchecked context,
        // ids above 255 keep only their low 8 bits.
        CS_MaidTogetherReward cs_maidTogetherreward = new CS_MaidTogetherReward();
        cs_maidTogetherreward.index = (byte)m_showId;
        Network.Send(cs_maidTogetherreward);
    }
    private void OnShuangXiuClick()
    {

        // The guide step is completed before any cost check, so it finishes even when the checks
        // below return without sending.
        if (GuideManager.GetGuideListID() == 83)
        {
            GuideManager.CompleteGuide(83);
            GuideManager.StartGuideList(0);
        }

        //发送消息
        JewelryShiNvConfig jewelryshinv = (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[m_showId];
        if (jewelryshinv == null)
            return;

        // way 1 is chosen only when the second option button is in state 2; otherwise way 0 is
        // sent.
        int way = 0;
        if (m_select1.m_nState == 2)
            way = 1;

        if (way == 1)
        {
            // The second option needs enough energy for m_jingLiTeShuCast and enough diamonds for
            // m_zuanShiCast. Low energy opens the energy purchase panel first; only with enough
            // energy is the diamond shortfall shown as the charge box.
            if (RoleInfo.m_uEnergy < jewelryshinv.m_jingLiTeShuCast)
            {
                IGameUI<UIBuyItem>.Instance().showPanelInfo(EItemBuyType.EItemBuyType_ENERGY);
                return;
            }
            else if (RoleInfo.m_uDiamond < jewelryshinv.m_zuanShiCast)
            {
                PayManager.ShowChargeBox();
                return;
            }
        }
        else
        {
            // The first option needs only m_jingLiPuTongCast energy, and a shortfall opens the
            // same energy purchase panel.
            if (RoleInfo.m_uEnergy < jewelryshinv.m_jingLiPuTongCast)
            {
                IGameUI<UIBuyItem>.Instance().showPanelInfo(EItemBuyType.EItemBuyType_ENERGY);
                return;
            }
        }

        //播放侍女语音
        JewelryShiNvAllData tmpdata = JewelryStoreManage.getJewelryShiNvSeverData(m_showId);
        // The voice and the animation play only for entries with server data, but the start packet
        // below is sent either way once the costs pass.
        if (tmpdata != null)
        {
            AudioManager.Play(jewelryshinv.m_voice5, true);
            ShowShiNvShuangXiuModelAnimation();
        }

        CS_MaidTogether cs_maidTogether = new CS_MaidTogether();
        cs_maidTogether.index = (byte)m_showId;
        cs_maidTogether.way = (byte)way;
        Network.Send(cs_maidTogether);
    }

    private void OnButtonMain()
    {
        // Clears the skip-back history before clearing the UI, so the main screen opens without a
        // back path.
        GameUIManager.ClearAllSkipData();
        GameUIManager.Clear();
        GameUIManager.ShowMainUI();
    }

    //播放动作
    private void ShowShiNvShuangXiuModelAnimation()
    {
        // Random.Range with two ints returns 5 to 9 (the upper bound is excluded), so animation
        // restarts are spaced by that many seconds.
        m_leftPlayAction = UnityEngine.Random.Range(5, 10);
        JewelryShiNvConfig temConfig = JewelryStoreManage.GetShiNvDataById(m_showId);
        if (temConfig != null)
        {
            JewelryShiNvAllData tmpdata = JewelryStoreManage.getJewelryShiNvSeverData(temConfig.m_id);
            if (tmpdata != null)
            {
                uint temLevel = tmpdata.m_kead.times;
                // The maximum level is the last nonzero value among the first four m_anMoGiftNum
                // entries, scanning from index 3 down, and stays 0 if all four are zero.
                uint temMaxLevel = 0;
                for (int i = 3; i >= 0; --i)
                {
                    if (temConfig.m_anMoGiftNum[i] != 0)
                    {
                        temMaxLevel = temConfig.m_anMoGiftNum[i];
                        break;
                    }
                }


                //播放等待动作
                if (temLevel < temConfig.m_anMoGiftNum[0] && m_partner3d.m_RenderInstance != null)
                {
                    if (m_partner3d.m_RenderInstance != null)
                    {
                        m_partner3d.m_strAnimName = "jiudian_zhanli";
                        m_partner3d.m_strSpecialAnimName = "";
                        m_partner3d.m_strInitAnimName = "shuangxiu";
                        m_partner3d.m_fBlendTime = 0.3f;
                        m_partner3d.m_bChangeAnim = true;
                    }

                }
                else if (temLevel == temConfig.m_anMoGiftNum[0] && m_partner3d.m_RenderInstance != null)
                {
                    if (m_partner3d.m_RenderInstance != null)
                    {
                        m_partner3d.m_strAnimName = "jiudian_zhanli";
                        m_partner3d.m_strSpecialAnimName = "";
                        m_partner3d.m_strInitAnimName = "shuangxiu";
                        m_partner3d.m_fBlendTime = 0.3f;
                        m_partner3d.m_bChangeAnim = true;
                    }

                }
                else if (temLevel < temMaxLevel && m_partner3d.m_RenderInstance != null)
                {
                    if (m_partner3d.m_RenderInstance != null)
                    {
                        m_partner3d.m_strAnimName = "jiudian_zhanli";
                        m_partner3d.m_strSpecialAnimName = "";
                        m_partner3d.m_strInitAnimName = "shuangxiu";
                        m_partner3d.m_fBlendTime = 0.3f;
                        m_partner3d.m_bChangeAnim = true;
                    }

                }
                else if (temLevel == temMaxLevel && m_partner3d.m_RenderInstance != null)
                {
                    if (m_partner3d.m_RenderInstance != null)
                    {
                        m_partner3d.m_strAnimName = "jiudian_zhanli";
                        m_partner3d.m_strSpecialAnimName = "";
                        m_partner3d.m_strInitAnimName = "shuangxiu";
                        m_partner3d.m_fBlendTime = 0.3f;
                        m_partner3d.m_bChangeAnim = true;
                    }

                }
                else
                {
                    if (m_partner3d.m_RenderInstance != null)
                    {
                        m_partner3d.m_strAnimName = "jiudian_zhanli";
                        m_partner3d.m_strSpecialAnimName = "";
                        m_partner3d.m_strInitAnimName = "shuangxiu";
                        m_partner3d.m_fBlendTime = 0.3f;
                        m_partner3d.m_bChangeAnim = true;
                    }

                }
            }
            else
            {
                // Without server data the model is returned to standing with no blend and no
                // change flag.
                if (m_partner3d.m_RenderInstance != null)
                {
                    m_partner3d.m_strInitAnimName = "jiudian_zhanli";
                    m_partner3d.m_strSpecialAnimName = "";
                    m_partner3d.m_fBlendTime = 0.0f;
                    m_partner3d.m_bChangeAnim = false;
                }
            }
        }
    }

    /// <summary>
    /// The panel built from the layout file owns every widget below and is destroyed in OnDestroy.
    /// </summary>
    private UIPanel m_uiPanel = null;
    private UIButton m_close = null;

    private UIList m_listShiNv = null;
    private UIText m_textTips0 = null;
    private UIText m_textTips1 = null;
    private UIObject3D m_partner3d = null;
    private UIObject3D m_pingTai = null;
    private UIText m_shiNvName = null;
    private UIText m_tianFu = null;
    /// <summary>
    /// Three talent lines, filled by ShowTianFu from the first three config entries.
    /// </summary>
    private UIText[] m_tianFuTips = new UIText[3];
    private UIImage m_tianFuIcon = null;
    private UIText m_levelText = null;
    private UIProgress m_progress = null;
    private UIText m_progressText = null;
    private UIText m_shuangXiuTips = null;
    /// <summary>
    /// Four reward slots, each with an icon, count and name; index 0 is the fixed item and indices
    /// 1 to 3 show award entries.
    /// </summary>
    private UIIcon[] m_awardIcon = new UIIcon[4];
    private UIText[] m_awardNum = new UIText[4];
    private UIText[] m_awardName = new UIText[4];

    private UIButton m_select0 = null;
    private UIText m_selectTips0 = null;
    private UIImage m_castImage0 = null;
    private UIText m_castItemNum0 = null;
    /// <summary>
    /// Its m_nState equal to 2 is what OnShuangXiuClick reads as the second way.
    /// </summary>
    private UIButton m_select1 = null;
    private UIText m_selectTips1 = null;
    private UIImage m_castImage10 = null;
    private UIText m_castItemNum10 = null;
    private UIImage m_castImage11 = null;
    private UIText m_castItemNum11 = null;
    private UIButton m_awardBtn = null;
    private UIButton m_shuangXiu = null;
    private UIText m_shuangXiuBtn = null;

    private UIText m_shuangXiuTime = null;

    /// <summary>
    /// Id of the selected entry; it is 0 until the first selection, and almost every method reads
    /// it to find config and server data.
    /// </summary>
    internal uint m_showId = 0;

    private UIButton m_backMain = null;
    private UIImage m_backImage0 = null;
    /// <summary>
    /// Three background frames, shown and hidden together in ShowPanelByType.
    /// </summary>
    private UIImage[] m_backImage1 = new UIImage[3];
    private UIText m_textLevelTips0 = null;
    private UIText m_textLevelTips1 = null;
    private UIObject3D m_partner3d1 = null;
    private UIText m_shiNvName1 = null;
    private UIImage m_progressBackImage = null;
    private UIImage m_progressImage = null;
    private UIImage m_partnerBack1 = null;
    private UIImage m_partnerBack = null;
    private UIText m_xiuLianTitle0 = null;
    private UIText m_xiuLianTitle1 = null;
    private UIText m_shuangXiuZhong = null;
    private UIText m_shuangXiuZhongLingQu = null;
    private UIButton m_shuangXiuZhongLingQuBtn = null;
    private UIText m_lingQuText = null;
    private UIText m_lingQuTextTips = null;
    private UIImage m_jiaHao = null;
    /// <summary>
    /// Seconds left before PlayShiNvActivity may restart the ShuangXiu animation; set in
    /// ShowShiNvShuangXiuModelAnimation and counted down in OnUpdate.
    /// </summary>
    private float m_leftPlayAction = 0;
}

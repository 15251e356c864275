/*
 * Shows a detail window for one partner or for the chip item that composes into it: name, camp,
 * job, aptitude digits, a 3D model or effect, and a description. Callers open it with
 * ShowPartnerInfo (partner id) or ShowInfo (chip id); both set m_curChipID and then share showInfo
 * for the display. The tab buttons and the get-way button move on to other windows, passing
 * m_pCallBack along and closing this one, while the close button runs that callback itself. Two
 * render callbacks resize list elements once text height is known, and GetJiBanDes builds text
 * from a dash-separated id list.
 */
using UnityEngine;
using System;

class UIPartnerZuanji : IGameUI<UIPartnerZuanji>
{
    // 主界面
    UIPanel m_uiPanel = null;
    UIList m_InfoList = null;
    UIText m_textDesc = null;
    UIText m_txtContinue = null;

    /// <summary>
    /// One image per aptitude digit, filled by showInfo; at most three digits are shown.
    /// </summary>
    UIImage[] m_imgZiZhi = new UIImage[3];

    /// <summary>
    /// Zero means no chip is known, which makes the chip tab show a tip and the combined tab fall
    /// back to m_partnerId.
    /// </summary>
    uint m_curChipID = 0;               // 碎片id

    bool m_bHeJi = false;               // 是否有合击技能
    bool m_JiBan = false;

    uint m_partnerId = 0;               // 伙伴id
    /// <summary>
    /// Run once on close, or handed on to the next window when this one navigates away.
    /// </summary>
    internal UIManager.UICallBackDelegate m_pCallBack = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uipartnerzuanji.xml");
        // Both the panel's space callback and the close button go through OnButtonClose.
        m_uiPanel.m_SpaceCallBack = OnButtonClose;
        m_uiPanel.SetCallBack("btnclose", OnButtonClose);

        m_textDesc = (UIText)m_uiPanel.GetObject("txt_desc");
        m_txtContinue = (UIText)m_uiPanel.GetObject("txt_continue");
        m_InfoList = (UIList)m_uiPanel.GetObject("listinformation");

        // The loop binds btn_type0, btn_type1 and btn_type3 to pages 1, 2 and 4, skips btn_type2,
        // and for i below 3 fetches and hides the three aptitude images.
        for (int i = 0; i < 4; ++i)
        {
            if (2 != i)
            {
                // Copying i into nPage gives each lambda its own value; a C# for loop shares one i
                // across iterations, so capturing i directly would make every button see the final
                // value 4.
                int nPage = i + 1;
                m_uiPanel.SetCallBack("btn_type" + i, () => { OnClickPage(nPage); });
            }
            if (i < 3)
            {
                m_imgZiZhi[i] = (UIImage)m_uiPanel.GetObject("zhenrong_zizhi" + i);
                m_imgZiZhi[i].SetVisible(false);
            }
        }
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    void OnButtonClose()
    {
        // Clearing it after the call keeps the callback from running a second time if close is
        // triggered again.
        if (m_pCallBack != null)
        {
            m_pCallBack();
            m_pCallBack = null;
        }

        // Open recommendation windows are told to call SetWaitTime before this window closes.
        if (IGameUI<UITuijianZrDetail>.Instance(false) != null)
        {
            IGameUI<UITuijianZrDetail>.Instance(false).SetWaitTime();
        }

        if (IGameUI<UITuijianYz>.Instance(false) != null) IGameUI<UITuijianYz>.Instance(false).SetWaitTime();

        IGameUI<UIPartnerZuanji>.Close(false);
    }

    internal override void OnUpdate()
    {
        // PingPong makes the alpha rise from 0 to 1 and back every two seconds; at 1.5 s it is
        // 0.5.
        if (m_txtContinue != null) m_txtContinue.SetFontAlpha(Mathf.PingPong(Time.time, 1));
    }

    /// <summary>
    /// 分页点击
    /// </summary>
    /// <param name="nPage"></param>
    void OnClickPage(int nPage)
    {
        switch (nPage)
        {
            case 1:     // 碎片
                {
                    // The chip page needs a chip id, and ShowPartnerInfo leaves it at 0 when no
                    // chip targets the partner.
                    if (m_curChipID < 1)
                    {
                        TipsManage.ShowTips(StringManager.GetString("HUOBANXIANGQING_TIPS"));
                        return;
                    }
                    IGameUI<UIPartnerChipInfo1>.Instance(true).ShowInfo(m_curChipID);
                    // The pending callback is handed to the chip window instead of being run here.
                    IGameUI<UIPartnerChipInfo1>.Instance(false).m_pCallBack = m_pCallBack;
                    IGameUI<UIPartnerZuanji>.Close(false);
                }
                break;
            case 2:     // 碎片的合击
                {
                    // Without a chip the combined page is shown by partner id, otherwise by chip
                    // id.
                    if (m_curChipID < 1)
                        IGameUI<UIPartnerChipInfo2>.Instance(true).ShowPartnerInfo(m_partnerId);
                    else
                        IGameUI<UIPartnerChipInfo2>.Instance(true).ShowInfo(m_curChipID);
                    
                    IGameUI<UIPartnerChipInfo2>.Instance(false).m_pCallBack = m_pCallBack;
                    IGameUI<UIPartnerZuanji>.Close(false);
                }
                break;
        }
    }


    //---------------------------------------------------------
    /// <summary>
    /// 点击进入获取途径界面, 找不到途径则提示
    /// </summary>
    void OnClickToGet()
    {
        // The chip id is looked up as a commodity; when found, its get-way window takes over the
        // callback, otherwise a tip is shown, and in both cases this window closes.
        ItemCommodity.Config pItemData = ItemCommodity.GetCommodity(m_curChipID);
        if (pItemData != null)
        {
            IGameUI<ItemGetWay>.Instance(true).ShowGetway(pItemData);
            IGameUI<ItemGetWay>.Instance(true).m_CloseCallBack = m_pCallBack;
        }
        else TipsManage.ShowTips(StringManager.GetString("NOGETWAY"));
        
        IGameUI<UIPartnerZuanji>.Close(false);
    }

    //---------------------------------------------------------
    /// <summary>
    /// 显示武将
    /// </summary>
    /// <param name="nDefineId"></param>
    internal void ShowPartnerInfo(uint nDefineId)
    {
        // Cleared first so a chip from an earlier display does not carry over when this partner
        // has none.
        m_curChipID = 0;
        ItemCommodity.Config pItemData = ItemCommodity.GetCommoditySpByTarget(nDefineId);
        if (pItemData != null)
        {
            m_curChipID = pItemData.m_uID;
        }
        m_partnerId = nDefineId;
        // No description text is set on this path, unlike ShowInfo.
        Partner.Config pPartnerData = Partner.GetPartnerItem(nDefineId);
        showInfo(pPartnerData);
    }
    
    /// <summary>
    /// 显示碎片信息
    /// </summary>
    /// <param name="nDefineId"></param>
    internal void ShowInfo(uint nDefineId)
    {
        ItemCommodity.Config pItemData = ItemCommodity.GetCommodity(nDefineId);
        // A zero id or an unknown commodity leaves the window as it was.
        if (nDefineId != 0 && pItemData != null)
        {
            m_curChipID = nDefineId;
            // The partner shown is the chip's compose target; m_partnerId is not updated here, and
            // the combined tab does not use it because m_curChipID is then non-zero.
            Partner.Config pPartnerData = Partner.GetPartnerItem(pItemData.m_uComposeTarget);
            showInfo(pPartnerData);
            BiographyConfig.NewManualBase pManualData = BiographyConfig.GetNewBaseData(pPartnerData.m_uID);
            m_textDesc.SetText(pManualData.m_content);
        }
    }

    /// <summary>
    /// 显示伙伴
    /// </summary>
    /// <param name="pData"></param>
    void showInfo(Partner.Config pData)
    {
        if (pData != null)
        {
            // Any m_strHeJi other than the string "0" counts as having a combined skill.
            m_bHeJi = pData.m_strHeJi != "0";

            UIText txtName = (UIText)m_uiPanel.GetObject("txt_partner_name");
            txtName.SetText(GameCommon.GetQualityColor(pData.m_strName, pData.m_uQuality));

            UIText txtJob = (UIText)m_uiPanel.GetObject("txt_partner_job");

            // 阵营类型
            UIImage imgAttr = (UIImage)m_uiPanel.GetObject("image_partner_camp");
            GameCommon.SetCampType(imgAttr, pData.m_uCampType);
            // 职业类型
            imgAttr = (UIImage)m_uiPanel.GetObject("image_partner_job");
            GameCommon.SetRoleType(imgAttr, txtJob, pData.m_uJobType);
            
            // 资质
            UIObject3D texpartner3d = (UIObject3D)m_uiPanel.GetObject("partner3d");
            // Each decimal digit of the aptitude picks an image by name: 152 loads
            // zhenrong_zizhi1, zhenrong_zizhi5 and zhenrong_zizhi2 into slots 0 to 2. Digits past
            // the third are ignored, and 0 hides the group and every slot.
            string strzizhi = pData.m_nZiZhi.ToString();
            bool bzizhi = strzizhi != "0" && strzizhi != "";
            m_uiPanel.SetObjectVisible("zhenrong_zizhi", bzizhi);
            for (int zz = 0; zz < 3; zz++)
            {
                if (strzizhi.Length > zz && bzizhi)
                {
                    m_imgZiZhi[zz].Load("zhenrong_zizhi" + strzizhi[zz].ToString(), false);
                    m_imgZiZhi[zz].SetVisible(true);
                }
                else
                {
                    m_imgZiZhi[zz].SetVisible(false);
                }
            }
            // 专属武将特效
            if (pData.m_uID == 24511)
            {
                texpartner3d.LoadUIEffect(85, 0f);
                texpartner3d.m_nAlignY = 1;
                texpartner3d.m_nClickType = 1;
                texpartner3d.m_fObjectRotate = 0f;
            }
            else if (pData.m_uID == 24521)
            {
                texpartner3d.LoadUIEffect(86, 0f);
                texpartner3d.m_nAlignY = 1;
                texpartner3d.m_nClickType = 1;
                texpartner3d.m_fObjectRotate = 0f;
            }
            else if (pData.m_uID == 24531)
            {
                texpartner3d.LoadUIEffect(87, 0f);
                texpartner3d.m_nAlignY = 1;
                texpartner3d.m_nClickType = 1;
                texpartner3d.m_fObjectRotate = 0f;
            }
            else
            {
                texpartner3d.Load(pData.m_uModelID);
                texpartner3d.m_nAlignY = 2;
                texpartner3d.m_nClickType = 2;
            }

            UIButton pButton = (UIButton)m_uiPanel.GetObject("btn_partner_to_get");
            // Rebound on every display so the get-way button acts on the current m_curChipID.
            pButton.m_pCallBack = OnClickToGet;
            UIText lblis = (UIText)m_uiPanel.GetObject("txt_partner_to_get");
        }
    }

    /// <summary>
    /// 设置文本的截止
    /// </summary>
    /// <param name="txtInfo"></param>
    void TextRenderCallBack(UIText txtInfo)
    {
        UIList.Element e = (UIList.Element)txtInfo.m_UserData;
        // Equivalent to max(m_fSize, rendered height + 60): size 100 with height 80 becomes 140,
        // while size 200 stays 200, so elements only grow.
        float fSize = e.m_fSize > txtInfo.m_fRenderHeight + 60 ? e.m_fSize : e.m_fSize + (txtInfo.m_fRenderHeight + 60 - e.m_fSize);
        e.m_fSize = fSize;
        // AdjustSize makes the list lay out again with the new element size.
        m_InfoList.AdjustSize();
    }

    void SkillTextRenderCallBack(UIText txtInfo)
    {
        UIList.Element e = (UIList.Element)txtInfo.m_UserData;
        // fAdd is the height the text took beyond one font-size line; for example, 60 rendered at
        // size 20 gives 40.
        float fAdd = txtInfo.m_fRenderHeight - txtInfo.m_uFontSize;
        // The index is read from the object name after its eighth character, so txtskill0 gives 0
        // and txtskill1 gives 1.
        int index = Convert.ToInt32(txtInfo.m_strName.Substring(8));
        // Text in skill 0 pushes both skill groups below it down, and text in skill 1 pushes only
        // the second group; each call adds fAdd again.
        if (index == 0)
        {
            e.m_Collection.GetObject("imageskill1").m_fInitY += fAdd;
            e.m_Collection.GetObject("txt_title1").m_fInitY += fAdd;
            e.m_Collection.GetObject("txtskill1").m_fInitY += fAdd;

            e.m_Collection.GetObject("imageskill2").m_fInitY += fAdd;
            e.m_Collection.GetObject("txt_title2").m_fInitY += fAdd;
            e.m_Collection.GetObject("txtskill2").m_fInitY += fAdd;
        }
        else if (index == 1)
        {
            e.m_Collection.GetObject("imageskill2").m_fInitY += fAdd;
            e.m_Collection.GetObject("txt_title2").m_fInitY += fAdd;
            e.m_Collection.GetObject("txtskill2").m_fInitY += fAdd;
        }

        e.m_fSize += fAdd;
        m_InfoList.AdjustSize();
    }


    string GetJiBanDes(string idList)
    {
        string combineDes = "";
        // idList holds dash-separated ids for JiBan.GetPartnerJiBan, for example "12-34".
        string[] lists = idList.Split('-');
        for (int i = 0; i < lists.Length; ++i)
        {
            // A "none" entry anywhere returns an empty string and discards lines already built.
            if (lists[i] == "none")
            {
                return "";
            }
            uint id = Convert.ToUInt32(lists[i]);
            JiBan.JiBanItem curJiBan = JiBan.GetPartnerJiBan(id);
            // Ids with no entry are skipped.
            if (curJiBan != null)
            {
                bool showFlag = true;
                // An equip-type entry is hidden when any listed item that exists has quality 6 or
                // higher; unknown items do not count.
                if (curJiBan.m_strType == "equip")
                {
                    string[] equips = curJiBan.m_strIdList.Split('-');
                    for (int c = 0; c < equips.Length; ++c)
                    { 
                        uint curId = Convert.ToUInt32(equips[c]);
                        Item.Config pItemData = Item.GetItem(curId);
                        if (pItemData != null)
                        {
                            if (pItemData.m_uQuality >= 6)
                            {
                                showFlag = false;
                                break;
                            }
                        }
                    }
                }

                if (showFlag)
                {
                    // Each shown entry adds one line in the form [name] desc followed by a
                    // newline, so a non-empty result ends with a newline.
                    string des =  "[" + curJiBan.m_strName + "] " + curJiBan.m_strDesc;
                    combineDes += des + "\n";
                }
            }
        }
        return combineDes;
    }
}

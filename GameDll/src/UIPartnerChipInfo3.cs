/*
 * Shows the HeJi page for a partner chip. From the chip's compose-target partner, it collects the
 * group of partners that share a HeJi, shows up to three of them with icons, writes the group's
 * skill description and reveals a skill preview button. ShowInfo fills m_listHeJi, m_uSkillPartner
 * and m_uSkillID, and OnButtonPreview reads them later. The page tabs pass the current chip ID and
 * m_pCallBack on to a sibling info panel and close this one. Closing through the close button
 * instead runs the callback once and clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class UIPartnerChipInfo3 : IGameUI<UIPartnerChipInfo3>
{
    private UIPanel m_uiPanel = null;
    private UIText m_txtContinue = null;
    private UIButton m_btnSkillPreview = null;

    internal uint m_curChipID = 0;
    internal UIManager.UICallBackDelegate m_pCallBack = null;

    private uint m_uSkillID = 0;
    private uint m_uSkillPartner = 0;
    private List<uint> m_listHeJi = new List<uint>();

    /// <summary>
    /// 界面打开时调用
    /// </summary>
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uipartnerchipinfo3.xml");

        m_uiPanel.SetCallBack("btnclose", OnButtonClose, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btn_preview", OnButtonPreview, UIObject.UIObjectType.TypeMax);
        m_btnSkillPreview = (UIButton)m_uiPanel.GetObject("btn_preview", UIObject.UIObjectType.Button);
        m_btnSkillPreview.SetVisible(false);

        m_txtContinue = (UIText)m_uiPanel.GetObject("txt_continue", UIObject.UIObjectType.Text);

        // Tab buttons btn_type0, btn_type1 and btn_type3 are wired to pages 1, 2 and 4. Index 2
        // (page 3) gets no callback, and page 3 is this panel's own type.
        for (int i = 0; i < 4; ++i)
        {
            if (i == 2)
                continue;
            // nPage is declared inside the loop so that each closure captures its own copy.
            // Capturing i directly would make every tab see the value left after the loop (4).
            int nPage = i + 1;
            m_uiPanel.SetCallBack("btn_type" + i, delegate() { OnClickPage(nPage); }, UIObject.UIObjectType.TypeMax);
        }
    }

    /// <summary>
    /// 界面关闭时调用
    /// </summary>
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// 界面刷新时调用
    /// </summary>
    internal override void OnUpdate()
    {
        if (m_txtContinue != null)
        {
            // PingPong on the running time moves the alpha from 0 to 1 and back over each two
            // seconds, so the prompt text pulses.
            m_txtContinue.SetFontAlpha(Mathf.PingPong(Time.time, 1f));
        }
    }

    /// <summary>
    /// 关闭当前界面
    /// </summary>
    private void OnButtonClose()
    {
        // The callback is cleared after it runs, so it fires at most once for each handoff. A
        // later close with no new callback skips this step.
        if (m_pCallBack != null)
        {
            m_pCallBack();
            m_pCallBack = null;
        }

        // Any UITuijianZrDetail or UITuijianYz instance that Instance(false) returns is told to
        // SetWaitTime before this panel closes.
        if (IGameUI<UITuijianZrDetail>.Instance(false) != null)
        {
            IGameUI<UITuijianZrDetail>.Instance(false).SetWaitTime();
        }

        if (IGameUI<UITuijianYz>.Instance(false) != null)
        {
            IGameUI<UITuijianYz>.Instance(false).SetWaitTime();
        }

        Close();
    }

    private void OnButtonPreview()
    {
        // Preview needs both the skill and the partner chosen by ShowInfo. Both stay 0 until
        // ShowInfo finds a HeJi group.
        if (m_uSkillID != 0 && m_uSkillPartner != 0)
        {
            SkillConfig.Skill config1 = SkillConfig.GetSkill(m_uSkillID);
            if (config1 != null)
            {
                // Two team IDs fill the first two slots and pass 0 for the third. Three IDs fill
                // all three slots. Any other length shows nothing.
                uint[] teamID = SkillConfig.GetTeamID(config1, m_uSkillPartner);
                if (teamID.Length == 2)
                    IGameUI<UISkillPreview>.Instance(true).ShowSkill(m_uSkillID, teamID[0], teamID[1], 0);
                else if (teamID.Length == 3)
                    IGameUI<UISkillPreview>.Instance(true).ShowSkill(m_uSkillID, teamID[0], teamID[1], teamID[2]);
            }
        }
    }



    private void OnClickPage(int nPage)
    {
        // Each case opens the target page, shows the same chip and copies the callback across
        // without running it. The Close below then closes this panel.
        switch(nPage)
        {
            case 1:
                IGameUI<UIPartnerChipInfo1>.Instance(true).ShowInfo(m_curChipID);
                IGameUI<UIPartnerChipInfo1>.Instance(false).m_pCallBack = m_pCallBack;
                break;

            case 2:
                IGameUI<UIPartnerChipInfo2>.Instance(true).ShowInfo(m_curChipID);
                IGameUI<UIPartnerChipInfo2>.Instance(false).m_pCallBack = m_pCallBack;
                break;

            case 3:
                IGameUI<UIPartnerChipInfo3>.Instance(true).ShowInfo(m_curChipID);
                IGameUI<UIPartnerChipInfo3>.Instance(false).m_pCallBack = m_pCallBack;
                break;

            case 4:
                IGameUI<UIPartnerChipInfo4>.Instance(true).ShowInfo(m_curChipID);
                IGameUI<UIPartnerChipInfo4>.Instance(false).m_pCallBack = m_pCallBack;
                break;

        }

        Close();
    }

    /*
     * 根据合击情况显示信息
     */
    internal void ShowInfo(uint nDefineId)
    {
        // Stops without changing anything when the ID is 0 or has no commodity config.
        ItemCommodity.Config config = ItemCommodity.GetCommodity(nDefineId);
        if (nDefineId == 0 || config == null)
            return;

        m_curChipID = nDefineId;
        // The chip's compose target is the partner whose HeJi group this page shows.
        Partner.Config pConfig = Partner.GetPartnerItem(config.m_uComposeTarget);
        if (pConfig != null)
        {
            m_listHeJi.Clear();

            // A HeJi text other than "0" means this partner holds the group. It becomes the skill
            // partner, and the list is its own ID followed by each '-'-separated ID. For example,
            // own ID 101 with "102-103" gives [101, 102, 103].
            if (pConfig.m_strHeJi != "0")
            {
                m_uSkillPartner = pConfig.m_uID;
                m_listHeJi.Add(pConfig.m_uID);
                string[] myid = pConfig.m_strHeJi.Split('-');
                for (int i = 0; i < myid.Length; i++)
                {
                    m_listHeJi.Add(Convert.ToUInt32(myid[i]));
                }
            }
            else
            {
                // Otherwise, the partner whose HeJi text lists this one is looked up. The list
                // becomes this partner, then that partner, then that partner's other IDs with this
                // one left out. For example, 102 found in 101's "102-103" gives [102, 101, 103].
                // If no partner is found, the list stays empty and nothing below is shown.
                Partner.Config config1 = GetHeJiPartner(pConfig.m_uID);
                if (config1 != null)
                {
                    m_uSkillPartner = config1.m_uID;
                    m_listHeJi.Add(pConfig.m_uID);
                    m_listHeJi.Add(config1.m_uID);
                    string[] myid = config1.m_strHeJi.Split('-');
                    for (int i = 0; i < myid.Length; i++)
                    {
                        if (myid[i] != pConfig.m_uID.ToString())
                        {
                            m_listHeJi.Add(Convert.ToUInt32(myid[i]));
                        }
                    }
                }
            }

            // Partners of quality 3 or lower get the page-4 tab set to state 2 and its text colour
            // changed.
            if (pConfig.m_uQuality <= 3)
            {
                UIButton btn_type3 = (UIButton)m_uiPanel.GetObject("btn_type3", UIObject.UIObjectType.Button);
                UIText txt_type3 = (UIText)m_uiPanel.GetObject("txt_type3", UIObject.UIObjectType.Text);
                btn_type3.SetState(2);
                txt_type3.SetDefaultColor(0xFFB2B3B5);
            }

            //设置显示信息
            if (m_listHeJi.Count > 0)
            {
                // Slots 0 to 2 are filled in list order, and entries past the third are not shown.
                ShowHeJiPartner(m_listHeJi[0], 0);
                if (m_listHeJi.Count > 1)
                    ShowHeJiPartner(m_listHeJi[1], 1);
                if (m_listHeJi.Count > 2)
                    ShowHeJiPartner(m_listHeJi[2], 2);
                // With exactly two partners, the listed background, icon, text and bubble elements
                // are moved 120 units horizontally and every third-slot element is hidden.
                if (m_listHeJi.Count == 2)
                {
                    float fOffSet = 120;
                    SetOffSet("nc_tankuangxinxibg0_0", fOffSet);
                    SetOffSet("nc_tankuangxinxibg0_1", fOffSet);
                    SetOffSet("nc_tankuangxinxibg0_2", fOffSet);
                    SetOffSet("nc_tankuangxinxibg1_0", fOffSet);
                    SetOffSet("nc_tankuangxinxibg1_1", fOffSet);
                    SetOffSet("nc_tankuangxinxibg1_2", fOffSet);

                    SetOffSet("icon_heji_partner0", fOffSet);
                    SetOffSet("txt_heji_partner0", fOffSet);
                    SetOffSet("icon_heji_partner1", fOffSet);
                    SetOffSet("txt_heji_partner1", fOffSet);
                    SetOffSet("image_jiahao1", fOffSet);

                    SetOffSet("image_maopaokuang1", fOffSet);
                    SetOffSet("image_maopaokuang2", fOffSet);
                    SetOffSet("txt_cur_partner", fOffSet);
                    SetOffSet("np_wz_dianjihuoqu1", fOffSet);

                    m_uiPanel.SetObjectVisible("icon_heji_partner2", false);
                    m_uiPanel.SetObjectVisible("txt_heji_partner2", false);
                    m_uiPanel.SetObjectVisible("image_jiahao2", false);
                    m_uiPanel.SetObjectVisible("nc_tankuangxinxibg2_0", false);
                    m_uiPanel.SetObjectVisible("nc_tankuangxinxibg2_1", false);
                    m_uiPanel.SetObjectVisible("nc_tankuangxinxibg2_2", false);
                    m_uiPanel.SetObjectVisible("np_wz_dianjihuoqu2", false);
                }

                m_uSkillID = 0;
                // The group skill is the third '-'-separated skill ID when there are more than
                // two. For example, "11-12-13" gives 13. Otherwise it falls back to this partner's
                // compose skill, and it stays 0 if neither exists.
                string[] skillids = pConfig.m_strSkillIDs.Split('-');
                if (skillids.Length > 2)
                {
                    m_uSkillID = Convert.ToUInt32(skillids[2]);
                }
                else
                {
                    SkillConfig.Skill config2 = SkillConfig.GetComposeSkill(pConfig.m_uID);
                    if (config2 != null)
                    {
                        m_uSkillID = config2.m_uConfigID;
                    }
                }

                SkillConfig.Skill skillConfig = SkillConfig.GetSkill(m_uSkillID);
                // The info text is the description plus the team-partner text built from the
                // skill, the partner found by that skill and this partner. A missing description
                // leaves the text empty.
                SkillConfig.SkillDesc desc = SkillConfig.GetSkillDesc((int)m_uSkillID, 1);
                Partner.Config skillP = Partner.GetPartnerBySkill(m_uSkillID);

                UIText txt = (UIText)m_uiPanel.GetObject("txt_heji_info", UIObject.UIObjectType.Text);

                if (desc != null)
                    txt.SetText(desc.m_strDesc + SkillConfig.GetTeamSkillPartner(skillConfig,skillP, pConfig.m_uID));
                else
                    txt.SetText("");

                // The button is shown whenever the list is non-empty, even if the skill ID stayed
                // 0. OnButtonPreview then does nothing.
                m_btnSkillPreview.SetVisible(true);
            }
        }
    }

    private void SetOffSet(string strObjName, float fOffSet)
    {
        // Looks the object up in the panel's collection and skips names that are missing. Adding
        // the same amount to both left and right moves the rect without resizing it, and the shift
        // is added to the current position.
        UIObject obj = m_uiPanel.m_ObjectCollection.GetObject(strObjName, UIObject.UIObjectType.TypeMax);
        if (obj != null)
        {
            obj.m_Rect.m_fLeft += fOffSet;
            obj.m_Rect.m_fRight += fOffSet;
        }
    }

    /*
     * 显示合击门客信息
     */
    private void ShowHeJiPartner(uint pId, uint index)
    {
        Partner.Config config = Partner.GetPartnerItem(pId);
        if (config != null)
        {
            UIIcon icon = (UIIcon)m_uiPanel.GetObject("icon_heji_partner" + index, UIObject.UIObjectType.Icon);
            icon.Load(config.m_strIcon, config.m_uQuality, Item.ItemType.Partner);
            // Clicking a partner icon opens ItemGetWay for the commodity whose target is that
            // partner. The closure captures this call's config.
            icon.m_pCallBack = delegate ()
            {
                ItemCommodity.Config chipdungeon = ItemCommodity.GetCommoditySpByTarget(config.m_uID);
                IGameUI<ItemGetWay>.Instance(true).ShowGetway(chipdungeon);
            };
            UIText name = (UIText)m_uiPanel.GetObject("txt_heji_partner" + index, UIObject.UIObjectType.Text);
            name.SetText(GameCommon.GetQualityColor(config.m_strName, config.m_uQuality));
        }
    }

    /*
     * 获得与该门客合击的另外一个门客
     */
    private Partner.Config GetHeJiPartner(uint nPID)
    {
        // Scans every partner in Partner.m_PartnerItem and returns null when no HeJi text contains
        // nPID. A partner whose HeJi is "0" splits to ["0"], so it never matches a nonzero ID.
        foreach(DictionaryEntry de in Partner.m_PartnerItem)
        {
            Partner.Config config = (Partner.Config)de.Value;
            // Each '-' entry of the list is compared whole with the ID text; the first match in
            // hashtable order is returned.
            if (Array.IndexOf(config.m_strHeJi.Split('-'), nPID.ToString()) >= 0)
            {
                return config;
            }
        }

        return null;
    }
}

/*
 * Runs a guild-creation panel with a name box, a row of emblem buttons and one tick image per
 * emblem. Clicking an emblem puts it in state 2 and shows its tick, while every other emblem is
 * reset to state 0 with its tick hidden. Create checks the creation cooldown, then the name, then
 * the diamond balance, and then sends CS_FactionCreate with an emblem id taken from the selected
 * button's position. Close and cancel only close the panel.
 */
using UnityEngine;
using System.Collections.Generic;

class GuildCreate : IGameUI<GuildCreate>
{
    class GuildIcon
    {
        internal UIButton m_Select;
    }

    private UIPanel                     m_uiPanel;

    /// <summary>
    /// OnClickIcon indexes this array with the same index as m_ListIcon, so the panel must have no
    /// more than five btn_biaozhi buttons.
    /// </summary>
    private UIImage[]                   m_iconGou = new UIImage[5];
    private List<GuildIcon>             m_ListIcon = new List<GuildIcon>();

    private UIText                      m_TextPrice;
    private UIEdit                      m_EditName;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uijuntuan_found.xml");

        m_TextPrice = (UIText)m_uiPanel.GetObject("price", UIObject.UIObjectType.Text);
        m_EditName = (UIEdit)m_uiPanel.GetObject("shuru", UIObject.UIObjectType.Edit);

        for (int i = 0; i < m_iconGou.Length; ++i)
        {
            m_iconGou[i] = (UIImage)m_uiPanel.GetObject("icongou" + i.ToString(), UIObject.UIObjectType.Image);
            // Only tick 0 starts visible, matching button 0, which is put in state 2 by the loop
            // below.
            if (i != 0) 
                m_iconGou[i].SetVisible(false);
        }

        // The edit box takes 16 characters, or 12 when RoleInfo.m_language is "THAI".
        m_EditName.SetLength(16);
        if (RoleInfo.m_language == "THAI")
        {
            m_EditName.SetLength(12);
        }

        m_uiPanel.SetCallBack("btnclose", OnClickClose);
        m_uiPanel.SetCallBack("btn_found", OnClickCreate);
        m_uiPanel.SetCallBack("btn_cancel", OnClickCancel);

        // This loop has no condition and stops at the first missing index, so the emblem buttons
        // must be numbered from 0 with no gaps.
        for (int i = 0; ; ++i)
        {
            UIButton b = (UIButton)m_uiPanel.GetObject("btn_biaozhi" + i, UIObject.UIObjectType.Button);
            if (b == null) break;


            b.m_pCallBack = OnClickIcon;
            // State 2 marks the selected emblem, and OnClickCreate reads it back through m_nState.
            b.SetState(i == 0 ? 2 : 0);
            GuildIcon e = new GuildIcon();
            e.m_Select = b;
            m_ListIcon.Add(e);
        }
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
       
    }

    void OnClickClose()
    {
        IGameUI<GuildCreate>.Close();
    }

    void OnClickCancel()
    {
        IGameUI<GuildCreate>.Close();
    }

    void OnClickCreate()
    {
        OneComData facTime = RoleInfo.getOneComDataByType(CommonEnum.COMDATA_ENUM.faction_createtime);
        if (facTime != null)
        {
            // A cooldown end time in the future blocks creation. For example, with dnumber 1000
            // and a server time of 400, the value 600 is formatted and shown before returning.
            if (facTime.dnumber > RoleInfo.getServerTimeNow())
            {
                string strTime = GameCommon.GetTimeStringByNum((int)(facTime.dnumber - RoleInfo.getServerTimeNow()), 1, true);
                TipsManage.ShowTips(strTime + StringManager.GetString("GUILD_CREATECON"), 2, false);
                return;
            }
        }

        // Both a null and an empty input give the same prompt.
        if (m_EditName.m_strInput == null || m_EditName.m_strInput.Length == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_INPUTCREATENAME"), 2);
            return;
        }

        if (m_EditName.m_strInput.Length > 12)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_CREATENAMETOOLONG"), 2);
            return;
        }

        // With fewer than 500 diamonds, only the charge box opens and nothing is sent.
        if (RoleInfo.m_uDiamond < 500)
        {
            PayManager.ShowChargeBox();
            return;
        }

        CS_FactionCreate pro = new CS_FactionCreate();
        pro.facname = m_EditName.m_strInput;
        pro.facicon = 0;
        // Searches from the end, and the first button found in state 2 wins. The id is
        // (i+1)*100+1, so index 2 gives 301. If no button is in state 2, facicon stays 0.
        for (int i = m_ListIcon.Count - 1; i >= 0; --i)
        {
            GuildIcon e = m_ListIcon[i];
            if (e.m_Select.m_nState == 2)
            {
                pro.facicon = (uint)((i + 1) * 100 + 1);
                break;
            }
        }

        Network.Send(pro);
    }

    void OnClickIcon()
    {
        for (int i = m_ListIcon.Count - 1; i >= 0; --i)
        {
            GuildIcon e = m_ListIcon[i];
            // All emblem buttons share this one callback, so UIManager.m_pSender is what tells
            // them apart.
            if (e.m_Select == UIManager.m_pSender)
            {
                e.m_Select.SetState(2);
                m_iconGou[i].SetVisible(true);
            }
            else
            {
                e.m_Select.SetState(0);
                m_iconGou[i].SetVisible(false);
            }
        }
    }
}

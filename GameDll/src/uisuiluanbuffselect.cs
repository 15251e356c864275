/*
 * Lets the player pick any of three offered buffs, each costing stars, within the stars left.
 * ShowBuffs fills the three offers from a server list and shows the buffs already held. Clicks
 * toggle 1-based indices in m_listSelectBuff, and adding a buff is refused when the total cost
 * would exceed the stars. OK or close sends a CS_ChooseProp packet, tells any open
 * UISuiLuanSaoDang what was chosen, and closes the panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

class UISuiLuanBuffSelect : IGameUI<UISuiLuanBuffSelect>
{
    /// <summary>
    /// One offered buff. m_nIndex is its 1-based position, which is the value stored in
    /// m_listSelectBuff.
    /// </summary>
    class BuffItem
    {
        internal uint m_nIndex;
        internal uint m_nBuffID;
        internal uint m_nCostNum;
        internal UIImage m_imageSelect;
        internal UIImage m_imageSelectBG;
        internal UIImage m_imageBuff;
        internal UIImage m_imageBuffBG;
        internal UIText m_txtBuff;
        internal UIText m_txtStar;
    };

    private UIPanel m_uiPanel = null;
    private UIText m_txtCurLeftStar = null;
    private UIText m_txtNoBuff = null;
    /// <summary>
    /// Up to six held buffs are shown; further ones get no line.
    /// </summary>
    private UIText[] m_txtCurBuffs = new UIText[6];
    private BuffItem[] m_BuffItems = new BuffItem[3];

    private uint m_nDefineID = 0;
    /// <summary>
    /// Stars available, copied from SuiLuanManager when ShowBuffs runs; both cost checks use this
    /// copy.
    /// </summary>
    private uint m_nLeftStar = 0;

    /// <summary>
    /// Selected 1-based offer indices, not buff IDs.
    /// </summary>
    private List<uint> m_listSelectBuff = new List<uint>();

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uisuiluanbuffselect.xml");
        m_uiPanel.SetCallBack("btn_close", OnClickClose, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btn_ok", OnClickOK, UIObject.UIObjectType.TypeMax);

        // The select marks start hidden until a buff is toggled on.
        for (int i = 0; i < 3; ++i)
        {
            m_BuffItems[i] = new BuffItem();
            m_BuffItems[i].m_imageSelect = (UIImage)m_uiPanel.GetObject("image_select" + i, UIObject.UIObjectType.Image);
            m_BuffItems[i].m_imageSelect.SetVisible(false);
            m_BuffItems[i].m_imageSelectBG = (UIImage)m_uiPanel.GetObject("image_goukuang" + i, UIObject.UIObjectType.Image);
            m_BuffItems[i].m_imageBuff = (UIImage)m_uiPanel.GetObject("image_buff" + i, UIObject.UIObjectType.Image);
            m_BuffItems[i].m_imageBuffBG = (UIImage)m_uiPanel.GetObject("image_buffBG" + i, UIObject.UIObjectType.Image);
            m_BuffItems[i].m_txtBuff = (UIText)m_uiPanel.GetObject("txt_buff" + i, UIObject.UIObjectType.Text);
            m_BuffItems[i].m_txtStar = (UIText)m_uiPanel.GetObject("txt_star" + i, UIObject.UIObjectType.Text);
        }

        for (int i = 0; i < 6; ++i)
        {
            m_txtCurBuffs[i] = (UIText)m_uiPanel.GetObject("txt_cur_buff" + i, UIObject.UIObjectType.Text);
        }

        m_txtCurLeftStar = (UIText)m_uiPanel.GetObject("txt_cur_left_star", UIObject.UIObjectType.Text);

        m_txtNoBuff = (UIText)m_uiPanel.GetObject("txt_no_buff", UIObject.UIObjectType.Text);
        m_txtNoBuff.SetText(StringManager.GetString("SUILUAN_NO_ATTR"));
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }

    /// <summary>
    /// Closing counts as choosing nothing. It sends an empty ID list and reports a null list with
    /// zero cost to UISuiLuanSaoDang, but only when that panel instance exists.
    /// </summary>
    void OnClickClose()
    {
        IGameUI<UISuiLuanBuffSelect>.Close();

        List<uint> listID = new List<uint>();
        CS_ChooseProp packet = new CS_ChooseProp
        {
            ids = listID
        };
        Network.Send(packet);

        if (IGameUI<UISuiLuanSaoDang>.Instance(false) != null)
        {
            IGameUI<UISuiLuanSaoDang>.Instance(false).OnSelectBuff(null, 0);
        }
    }

    /// <summary>
    /// Toggles one offer. Removal is always allowed. Adding sums the costs of the already selected
    /// offers plus the new one and refuses if the sum exceeds m_nLeftStar. For example, with 5
    /// stars and costs 2, 3 and 4, offers 1 and 2 fit (5), but then adding offer 3 needs 9 and is
    /// refused.
    /// </summary>
    void OnSelectBuff(uint nIndex)
    {
        if (!m_listSelectBuff.Contains(nIndex))
        {
            uint nTotalStar = 0;
            for (int i = 0; i < 3; ++i)
            {
                uint n = (uint)(i + 1);
                if (m_listSelectBuff.Contains(n) || n == nIndex)
                {
                    nTotalStar += m_BuffItems[i].m_nCostNum;
                }
            }
            if (m_nLeftStar < nTotalStar)
            {
                TipsManage.ShowTips(StringManager.GetString("SUILUAN_STAR_NOT_ENOUGH"));
                return;
            }

            m_listSelectBuff.Add(nIndex);
        }
        else
            m_listSelectBuff.Remove(nIndex);

        UpdateBuffs();
    }
    /// <summary>
    /// Syncs each select mark with the selection list.
    /// </summary>
    void UpdateBuffs()
    {
        for (int i = 0; i < 3; ++i)
        {
            m_BuffItems[i].m_imageSelect.SetVisible(m_listSelectBuff.Contains(m_BuffItems[i].m_nIndex));
        }
    }

    /// <summary>
    /// Ignores any list that does not have exactly three entries. An entry whose buff lookup
    /// returns null keeps the previous values and callbacks for its slot.
    /// </summary>
    internal void ShowBuffs(List<ChoosePropItem> selAttrList)
    {
        if (selAttrList.Count != 3)
            return;

        m_nLeftStar = SuiLuanManager.m_nLeftStar;

        for (int i = 0; i < 3; ++i )
        {
            SuiLuan.SuiLuanBuff suiLuanBuff = SuiLuan.GetSuiLuanBuff(selAttrList[i].defineid);
            if (suiLuanBuff != null)
            {
                uint nIndex = (uint)i + 1;
                m_BuffItems[i].m_nIndex = nIndex;
                m_BuffItems[i].m_nBuffID = suiLuanBuff.m_nDefineID;
                m_BuffItems[i].m_nCostNum = selAttrList[i].consume;
                m_BuffItems[i].m_imageBuff.Load(suiLuanBuff.m_strPic);
                m_BuffItems[i].m_txtBuff.SetText(
                    StringManager.GetString(suiLuanBuff.m_strName.ToUpper())
                    + "+" + suiLuanBuff.m_nValue + "%");

                // The cost uses the first colour code when it exceeds the stars left and the
                // second one otherwise.
                string stringNumColor = selAttrList[i].consume > m_nLeftStar ? "#cff0000" : "#c00f02a";
                m_BuffItems[i].m_txtStar.SetText(StringManager.GetString("XIAOHAO") + ":" + stringNumColor + selAttrList[i].consume);

                // The buff image, its select frame and its background all share one delegate, so a
                // click on any of them toggles the same offer.
                m_BuffItems[i].m_imageBuff.m_pCallBack = () => { OnSelectBuff(nIndex); };
                m_BuffItems[i].m_imageSelectBG.m_pCallBack = m_BuffItems[i].m_imageBuff.m_pCallBack;
                m_BuffItems[i].m_imageBuffBG.m_pCallBack = m_BuffItems[i].m_imageBuff.m_pCallBack;
            }
        }

        for (int i = 0; i < 6; ++i)
        {
            if (i < SuiLuanManager.m_BuffList.Count)
            {
                m_txtCurBuffs[i].SetText(StringManager.GetString(SuiLuanManager.m_BuffList[i].attrtype.ToUpper())
                    + ": " + SuiLuanManager.m_BuffList[i].var + "%");
            }
            else
                m_txtCurBuffs[i].SetText("");
        }
        // The "no attribute" text appears only when no buffs are held.
        m_txtNoBuff.SetVisible(SuiLuanManager.m_BuffList.Count == 0);

        m_txtCurLeftStar.SetText(StringManager.GetString("SUILUAN_CAN_USE") + ": " +SuiLuanManager.m_nLeftStar);
    }

    /// <summary>
    /// Re-checks the total cost, then sends the packet with the selected indices from
    /// m_listSelectBuff. UISuiLuanSaoDang receives the chosen buff define IDs in offer order, plus
    /// the total cost. An empty selection behaves like closing. A failed check returns before
    /// Close, so the panel stays open.
    /// </summary>
    void OnClickOK()
    {
        if (m_listSelectBuff.Count > 0)
        {
            uint nTotalStar = 0;
            List<uint> listID = new List<uint>();
            for (int i = 0; i < 3; ++i)
            {
                if (m_listSelectBuff.Contains((uint)(i + 1)))
                {
                    nTotalStar += m_BuffItems[i].m_nCostNum;
                    listID.Add(m_BuffItems[i].m_nBuffID);
                }
            }

            if (m_nLeftStar < nTotalStar)
            {
                TipsManage.ShowTips(StringManager.GetString("SUILUAN_STAR_NOT_ENOUGH"));
                return;
            }

            CS_ChooseProp packet = new CS_ChooseProp
            {
                ids = m_listSelectBuff
            };
            Network.Send(packet);

            if (IGameUI<UISuiLuanSaoDang>.Instance(false) != null)
            {
                IGameUI<UISuiLuanSaoDang>.Instance(false).OnSelectBuff(listID, nTotalStar);
            }
        }
        else
        {
            List<uint> listID = new List<uint>();
            CS_ChooseProp packet = new CS_ChooseProp
            {
                ids = listID
            };
            Network.Send(packet);

            if (IGameUI<UISuiLuanSaoDang>.Instance(false) != null)
            {
                IGameUI<UISuiLuanSaoDang>.Instance(false).OnSelectBuff(null, 0);
            }
        }
        IGameUI<UISuiLuanBuffSelect>.Close();
    }
}

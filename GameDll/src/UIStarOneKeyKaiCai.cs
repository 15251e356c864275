/*
 * Lets the player set up exploitation for up to six stars at once. Each entry of
 * StarManage.m_starExploitInfo is looked up and copied into m_kaiCaiData under its list position,
 * and its row element is kept in m_element under the same key. Row clicks pass JudgeKaiCaiStar,
 * then open a time-type, VIP-type or partner picker with the row index. setTimeType, setVipType,
 * removePartner and SelectPartner take that index, edit only the copy and redraw the row, and each
 * redraw recomputes the energy and diamond totals through JiSuanCast. Save and exploit send
 * LandRecords built from the copies, and SeverCase writes the copies back into the StarManage
 * data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class UIStarOneKeyKaiCai : IGameUI<UIStarOneKeyKaiCai>
{
    internal static uint[] m_EXLTime = new uint[3] {4, 8, 12};
    /// <summary>
    /// Cost table indexed as [m_xltype][m_timetype]. Row 0 is charged as energy and rows 1 and 2 as
    /// diamonds. The rows are only filled in OnCreate, so JiSuanCast can read them only after a
    /// panel has been created.
    /// </summary>
    internal static uint[][] m_EXLCastJingLi = new uint[3][];

    protected override void OnCreate()
    {	//! 配置需要打开的页面文件
        // The array is static and shared, so it is refilled on every creation.
        m_EXLCastJingLi[0] = new uint[3] {8, 16, 24};
        m_EXLCastJingLi[1] = new uint[3] {120, 240, 360};
        m_EXLCastJingLi[2] = new uint[3] {240, 480, 720};

        m_uiPanel = UIManager.CreatePanel("ui/uistaronekeykaicai.xml");

        // If the panel or any of the four required controls is missing, creation stops before the
        // callbacks are wired and before the list is filled.
        if (m_uiPanel == null)
		{
			Debug.Log ("ui/uistaronekeykaicai.xml is error");
            return;
		}

		m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_partnerList = (UIList)m_uiPanel.GetObject("partnerList", UIObject.UIObjectType.List);
        m_save = (UIButton)m_uiPanel.GetObject("save", UIObject.UIObjectType.Button);
        m_kaiCai = (UIButton)m_uiPanel.GetObject("kaicai", UIObject.UIObjectType.Button);

        m_castImage0 = (UIImage)m_uiPanel.GetObject("jinglibackimage0", UIObject.UIObjectType.Image);
        m_castImage1 = (UIImage)m_uiPanel.GetObject("jinglibackimage1", UIObject.UIObjectType.Image);
        m_castTest0 = (UIText)m_uiPanel.GetObject("castjingli0", UIObject.UIObjectType.Text);
        m_castTest1 = (UIText)m_uiPanel.GetObject("castjingli1", UIObject.UIObjectType.Text);

        if (m_closeUi == null
            || m_partnerList == null
            || m_save == null
            || m_kaiCai == null)
        {
            Debug.Log("ui/uistaronekeykaicai.xml is error");
            return;
        }

        m_closeUi.m_pCallBack = OnClickClose;
        m_save.m_pCallBack = OnSaveClick;
        m_kaiCai.m_pCallBack = OnKaiCaiClick;

        showPartnerList();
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
        IGameUI<UIStarOneKeyKaiCai>.Close();
    }

    /// <summary>
    /// Rebuilds both hashtables and the list from StarManage, showing at most the first six exploit
    /// entries. An entry whose land lookup returns null gets no row and no key, so keys are
    /// positions in m_starExploitInfo, not row numbers.
    /// </summary>
    void showPartnerList()
    {
        m_element.Clear();
        m_partnerList.Clear();
        for (int i = 0; i < 6; i++)
        {
            if (i < StarManage.m_starExploitInfo.Count)
            {
                StarLandInfo info = StarManage.getStarLandInfoByLandID(StarManage.m_starExploitInfo[i].m_id);
                if (info == null)
                {
                    continue;
                }

                // A field-by-field copy is edited instead of the shared StarLandInfo, so picker
                // changes stay local until SeverCase copies them back. OnSaveClick relies on this
                // to detect changes.
                StarLandInfo newInfo = new StarLandInfo();
                newInfo.m_targetid = info.m_targetid;
                newInfo.m_landid = info.m_landid;
                newInfo.m_open = info.m_open;
                newInfo.m_gain = info.m_gain;
                newInfo.m_lefttime = info.m_lefttime;
                newInfo.m_bd = info.m_bd;
                newInfo.m_guid = info.m_guid;
                newInfo.m_xltype = info.m_xltype;
                newInfo.m_timetype = info.m_timetype;

                m_kaiCaiData[i] = newInfo;

                UIList.Element element = m_partnerList.AddLine(0, false, true);
                int tmpI = i;
                RefreshElement(element, newInfo, tmpI);

                m_element[i] = element;
            }
        }
        m_partnerList.AdjustSize();
    }

    /// <summary>
    /// Shows each total as needed/owned after JiSuanCast resets and re-sums both. For example, one
    /// eligible row at xltype 0 and timetype 1 with 200 energy owned makes the first text read
    /// 16/200.
    /// </summary>
    internal void RefreshCast()
    {
        JiSuanCast();
        m_castTest0.SetText(m_needEnergy.ToString() + "/" + RoleInfo.m_uEnergy);
        m_castTest1.SetText(m_money.ToString() + "/" + RoleInfo.m_uDiamond);
    }

    /// <summary>
    /// Binds one row to data and idx: the star name from m_starExploitInfo[idx], the tips from the
    /// STAR_XUNLUOTIPS_ and STAR_VIPXUNLUOTIPS_ keys suffixed with the current types, and the
    /// partner icon. The delegates capture idx, so each row's clicks report its own key. The method
    /// is called again after every edit to redraw the row in place.
    /// </summary>
    internal void RefreshElement(UIList.Element element, StarLandInfo data, int idx)
    {

        string name = "nameStar";
        UIText txtNameStar = (UIText)element.m_Collection.GetObject(name, UIObject.UIObjectType.Text);
        if (txtNameStar != null)
        {
            txtNameStar.SetText(StarManage.m_starExploitInfo[idx].m_starName);
        }

        name = "namePartner";
        UIText txtNamePartner = (UIText)element.m_Collection.GetObject(name, UIObject.UIObjectType.Text);
        if (txtNamePartner != null)
        {
        }

        name = "remove";
        UIButton btnRemovePartner = (UIButton)element.m_Collection.GetObject(name, UIObject.UIObjectType.Button);
        if (btnRemovePartner != null)
        {
        }

        name = "xunluoTimeBackImage";
        UIImage xunluoTimeBackImage = (UIImage)element.m_Collection.GetObject(name, UIObject.UIObjectType.Image);
        if (xunluoTimeBackImage != null)
        {
        }

        name = "xunluoTimeBtn";
        UIButton xunluoTimeBtn = (UIButton)element.m_Collection.GetObject(name, UIObject.UIObjectType.Button);
        if (xunluoTimeBtn != null)
        {
        }

        name = "xunluoTimetips";
        UIText xunluoTimeTips = (UIText)element.m_Collection.GetObject(name, UIObject.UIObjectType.Text);
        if (xunluoTimeTips != null)
        {
        }

        name = "xunluoVipBackImage";
        UIImage xunluoVipBackImage = (UIImage)element.m_Collection.GetObject(name, UIObject.UIObjectType.Image);
        if (xunluoVipBackImage != null)
        {
        }

        name = "xunluoVipBtn";
        UIButton xunluoVipBtn = (UIButton)element.m_Collection.GetObject(name, UIObject.UIObjectType.Button);
        if (xunluoVipBtn != null)
        {
        }

        name = "xunluoViptips";
        UIText xunluoVipTips = (UIText)element.m_Collection.GetObject(name, UIObject.UIObjectType.Text);
        if (xunluoVipTips != null)
        {
        }

        // These four callbacks and both tips texts are set without the null checks used above, so
        // the row template must contain these controls.
        xunluoTimeBackImage.m_pCallBack = delegate()
        {
            setSelectTimeByIdx(idx);
        };

        xunluoTimeBtn.m_pCallBack = delegate()
        {
            setSelectTimeByIdx(idx);
        };

        xunluoVipBackImage.m_pCallBack = delegate()
        {
            setSelectVipByIdx(idx);
        };

        xunluoVipBtn.m_pCallBack = delegate()
        {
            setSelectVipByIdx(idx);
        };

        xunluoTimeTips.SetText(StringManager.GetString("STAR_XUNLUOTIPS_" + data.m_timetype));
        xunluoVipTips.SetText(StringManager.GetString("STAR_VIPXUNLUOTIPS_" + data.m_xltype));
        name = "iconPartner";
        UIIcon iconPartner = (UIIcon)element.m_Collection.GetObject(name, UIObject.UIObjectType.Icon);
        if (iconPartner != null)
        {
            iconPartner.m_pCallBack = delegate()
            {
                PartnerOnClick(idx);
            };

            // A non-empty m_guid means a partner is assigned: its config id goes into m_defendId,
            // the icon and quality-coloured name are shown, and a remove button bound to idx
            // appears. An empty guid shows a placeholder icon, clears the name and hides the
            // remove button.
            if (data.m_guid.Length > 0)
            {
                RolePartner.PartnerItem partner = RolePartner.GetPlayerPartner(data.m_guid);
                // If the guid matches no owned partner, the method returns here, so RefreshCast at
                // the end is skipped for this redraw.
                if (partner == null)
                {
                    return;
                }

                data.m_defendId = partner.m_Config.m_uID;
                iconPartner.LoadItem(partner.m_Config);
                txtNamePartner.SetText(GameCommon.GetQualityColor(partner.m_Config.m_uQuality) + partner.GetName());

                btnRemovePartner.SetVisible(true);
                btnRemovePartner.m_pCallBack = delegate()
                {
                    removePartner(idx);
                };
            }
            else
            {
                iconPartner.Load("common_goods");
                txtNamePartner.SetText("");

                btnRemovePartner.SetVisible(false);
            }
        }

        // The totals cover all rows, so redrawing any single row updates both cost texts.
        RefreshCast();
    }

    /// <summary>
    /// Decides whether a row may be edited. Checks run in order: m_open &lt;= 0, m_gain &lt;= 0,
    /// m_lefttime == 0 and m_lefttime &gt; 0, and the first match shows a two-second tip and
    /// returns false. Only an entry with m_open and m_gain above zero and m_lefttime below zero
    /// returns true. A missing key returns false with no tip.
    /// </summary>
    bool JudgeKaiCaiStar(int idx)
    {
        bool ret = false;
        StarLandInfo info = (StarLandInfo)m_kaiCaiData[idx];
        if (info != null)
        {
            string starName = StringManager.GetString("STAR_NAME_" + info.m_landid.ToString());
            string tips;
            if (info.m_open <= 0)
            {
                // This tip names the star one land id lower; for land 5 it uses STAR_NAME_4.
                starName = StringManager.GetString("STAR_NAME_" + (info.m_landid - 1).ToString());
                tips = string.Format(StringManager.GetString("STAR_ZHANLINGTIPS"), starName);
                TipsManage.ShowTips(tips, 2.0f);
            }
            else if (info.m_gain <= 0)
            {
                tips = string.Format(StringManager.GetString("STARONEKEYKAICAI_1"), starName);
                TipsManage.ShowTips(tips, 2.0f);
            }
            else if (info.m_lefttime == 0)
            {
                tips = string.Format(StringManager.GetString("STARONEKEYKAICAI_2"), starName);
                TipsManage.ShowTips(tips, 2.0f);
            }
            else if (info.m_lefttime > 0)
            {
                tips = string.Format(StringManager.GetString("STARONEKEYKAICAI_3"), starName);
                TipsManage.ShowTips(tips, 2.0f);
            }
            else
            {
                ret = true;
            }
        }
        return ret;
    }

    /// <summary>
    /// Opens the time-type picker preselected with the row's current type and passes idx along with
    /// it.
    /// </summary>
    internal void setSelectTimeByIdx(int idx)
    {
        bool ret = JudgeKaiCaiStar(idx);
        if (ret)
        {
            StarLandInfo info = (StarLandInfo)m_kaiCaiData[idx];
            if (info != null)
            {
                IGameUI<UIStarXunLuoTimeType>.Instance().showTimeType((UIEStarXunLuoTimeType)info.m_timetype, idx);
            }
        }
    }

    /// <summary>
    /// Stores the picked type as a byte in the local copy and redraws the row, which also
    /// recomputes the costs. The StarManage entry stays unchanged until SeverCase.
    /// </summary>
    internal void setTimeType(UIEStarXunLuoTimeType timeType, int idx)
    {
        StarLandInfo info = (StarLandInfo)m_kaiCaiData[idx];
        if (info != null)
        {
            info.m_timetype = (byte)timeType;
        }

        UIList.Element element = (UIList.Element)m_element[idx];
        if (element != null)
        {
            RefreshElement(element, info, idx);
        }

        m_partnerList.AdjustSize();
    }

    /// <summary>
    /// Opens the VIP-type picker the same way, preselected with the row's current m_xltype.
    /// </summary>
    internal void setSelectVipByIdx(int idx)
    {
        bool ret = JudgeKaiCaiStar(idx);
        if (ret)
        {
            StarLandInfo info = (StarLandInfo)m_kaiCaiData[idx];
            if (info != null)
            {
                IGameUI<UIStarXunLuoVipType>.Instance().showVipType((UIEStarXunLuoVipType)info.m_xltype, idx);
            }
        }
    }

    /// <summary>
    /// Stores the picked VIP type in the local copy and redraws the row; the cost may move between
    /// energy and diamonds.
    /// </summary>
    internal void setVipType(UIEStarXunLuoVipType vipType, int idx)
    {
        StarLandInfo info = (StarLandInfo)m_kaiCaiData[idx];
        if (info != null)
        {
            info.m_xltype = (byte)vipType;
        }

        UIList.Element element = (UIList.Element)m_element[idx];
        if (element != null)
        {
            RefreshElement(element, info, idx);
        }

        m_partnerList.AdjustSize();
    }

    /// <summary>
    /// Clearing the guid marks the row as unassigned. JiSuanCast then leaves it out, and while the
    /// row stays eligible, save and exploit stop with the STARONEKEYKAICAI_4 tip.
    /// </summary>
    void removePartner(int idx)
    {
        StarLandInfo info = (StarLandInfo)m_kaiCaiData[idx];
        if (info != null)
        {
            info.m_guid = "";
        }

        UIList.Element element = (UIList.Element)m_element[idx];
        if (element != null)
        {
            RefreshElement(element, info, idx);
        }

        m_partnerList.AdjustSize();
    }

    /// <summary>
    /// Passes the picker this row's copy and key together with the whole m_kaiCaiData table.
    /// </summary>
    void PartnerOnClick(int idx)
    {
        bool ret = JudgeKaiCaiStar(idx);
        if (ret)
        {
            StarLandInfo info = (StarLandInfo)m_kaiCaiData[idx];
            if (info != null)
            {
                IGameUI<UIStarOneKeyAddXunLuo>.Instance().showAddXunLuoInfo(info, idx, m_kaiCaiData);
            }
        }
    }

    /// <summary>
    /// Stores the picked partner's uuid in the copy and redraws the row. Unlike setTimeType, it
    /// does not call AdjustSize.
    /// </summary>
    internal void SelectPartner(RolePartner.PartnerItem xunLuoInfo, int idx)
    {
        StarLandInfo info = (StarLandInfo)m_kaiCaiData[idx];
        if (info != null)
        {
            info.m_guid = xunLuoInfo.uuid;
        }

        UIList.Element element = (UIList.Element)m_element[idx];
        if (element != null)
        {
            RefreshElement(element, info, idx);
        }
    }

    /// <summary>
    /// Works in two passes. The first compares every copy with the current StarManage entry on
    /// m_guid, m_xltype and m_timetype; if nothing differs, a tip is shown and nothing is sent. The
    /// second builds records in ascending key order, because Hashtable enumeration order is
    /// unspecified. It uses the same eligibility conditions as JudgeKaiCaiStar and skips failing
    /// entries silently.
    /// </summary>
    void OnSaveClick()
    {
        bool isSave = false;
        for(int i = 0; i < 6; i++)
        {
            if (i < StarManage.m_starExploitInfo.Count)
            {
                StarLandInfo sourceInfo = StarManage.getStarLandInfoByLandID(StarManage.m_starExploitInfo[i].m_id);
                if (sourceInfo != null)
                {
                    StarLandInfo testInfo = (StarLandInfo)m_kaiCaiData[i];
                    if (testInfo != null)
                    {
                        if (testInfo.m_guid != sourceInfo.m_guid
                            || testInfo.m_xltype != sourceInfo.m_xltype
                            || testInfo.m_timetype != sourceInfo.m_timetype)
                        {
                            isSave = true;
                        }
                    }
                }
            }
        }

        if (!isSave)
        {
            TipsManage.ShowTips(StringManager.GetString("STARONEKEYKAICAI_6"), 2.0f);
            return;
        }

        List<LandRecord> toSaveLand = new List<LandRecord>();
        ArrayList keys = new ArrayList(m_kaiCaiData.Keys);
        keys.Sort();
        foreach (int idx in keys)
        {
            StarLandInfo info = (StarLandInfo)m_kaiCaiData[idx];
            if (info == null)
            {
                continue;
            }

            if (info.m_open <= 0)
            {
                continue;
            }

            if (info.m_gain <= 0)
            {
                continue;
            }

            if (info.m_lefttime == 0)
            {
                continue;
            }

            if (info.m_lefttime > 0)
            {
                continue;
            }

            // An eligible star without a partner aborts the whole save with a tip naming it, so no
            // partial list is sent.
            if (info.m_guid.Length > 0)
            {
                LandRecord record = new LandRecord();
                record.guid = info.m_guid;
                record.timetype = info.m_timetype;
                record.xltype = info.m_xltype;
                toSaveLand.Add(record);
            }
            else
            {
                string starName = StringManager.GetString("STAR_NAME_" + info.m_landid.ToString());
                string tips = string.Format(StringManager.GetString("STARONEKEYKAICAI_4"), starName);
                TipsManage.ShowTips(tips, 2.0f);
                return;
            }
        }

        StarManage.SaveOneKeyCase(toSaveLand);
    }

    /// <summary>
    /// Builds the same records as OnSaveClick but without the change check, and uses the totals
    /// from the last JiSuanCast instead of recomputing them. An energy shortfall is checked first
    /// and opens the energy purchase panel. Only after that does a diamond shortfall request the
    /// pay item list; otherwise the records go to StarManage.KaiCaiCase. If no row is eligible, an
    /// empty list is still sent.
    /// </summary>
    void OnKaiCaiClick()
    {
        List<LandRecord> toSaveLand = new List<LandRecord>();
        ArrayList keys = new ArrayList(m_kaiCaiData.Keys);
        keys.Sort();
        foreach (int idx in keys)
        {
            StarLandInfo info = (StarLandInfo)m_kaiCaiData[idx];
            if (info == null)
            {
                continue;
            }

            if (info.m_open <= 0)
            {
                continue;
            }

            if (info.m_gain <= 0)
            {
                continue;
            }

            if (info.m_lefttime == 0)
            {
                continue;
            }

            if (info.m_lefttime > 0)
            {
                continue;
            }

            if (info.m_guid.Length > 0)
            {
                LandRecord record = new LandRecord();
                record.guid = info.m_guid;
                record.timetype = info.m_timetype;
                record.xltype = info.m_xltype;
                toSaveLand.Add(record);
            }
            else
            {
                string starName = StringManager.GetString("STAR_NAME_" + info.m_landid.ToString());
                string tips = string.Format(StringManager.GetString("STARONEKEYKAICAI_4"), starName);
                TipsManage.ShowTips(tips, 2.0f);
                return;
            }
        }


        if (m_needEnergy > RoleInfo.m_uEnergy)
        {
            IGameUI<UIBuyItem>.Instance().showPanelInfo(EItemBuyType.EItemBuyType_ENERGY);
        }
        else if (m_money > RoleInfo.m_uDiamond)
        {
            PayManager.RequestItemList();
        }
        else
        {
            StarManage.KaiCaiCase(toSaveLand);
        }
    }

    /// <summary>
    /// Copies the edited time type, partner guid and VIP type from each copy back into the
    /// StarManage entry at the same position. It walks the same first six entries as
    /// showPartnerList, so the keys line up.
    /// </summary>
    internal void SeverCase()
    {
        for (int i = 0; i < 6; i++)
        {
            if (i < StarManage.m_starExploitInfo.Count)
            {
                StarLandInfo sourceInfo = StarManage.getStarLandInfoByLandID(StarManage.m_starExploitInfo[i].m_id);
                if (sourceInfo != null)
                {
                    StarLandInfo testInfo = (StarLandInfo)m_kaiCaiData[i];
                    if (testInfo != null)
                    {
                        sourceInfo.m_timetype = testInfo.m_timetype;
                        sourceInfo.m_guid = testInfo.m_guid;
                        sourceInfo.m_xltype = testInfo.m_xltype;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes the edits back, requests fresh data for the player with argument 1, then closes this
    /// panel.
    /// </summary>
    internal void SeverKaiCai()
    {
        SeverCase();
        StarManage.getDataForPlayerGuid(RoleInfo.m_strGuid, 1);
        IGameUI<UIStarOneKeyKaiCai>.Close();
    }

    /// <summary>
    /// Resets both totals, then adds the cost of every row that passes the eligibility conditions
    /// and has a partner. VIP type 0 adds to energy and any higher type adds to diamonds, each read
    /// from m_EXLCastJingLi[xltype][timetype]. For example, rows at types 0/2 and 2/1 give 24
    /// energy and 480 diamonds.
    /// </summary>
    void JiSuanCast()
    {
        m_needEnergy = 0;
        m_money = 0;
        ArrayList keys = new ArrayList(m_kaiCaiData.Keys);
        keys.Sort();
        foreach (int idx in keys)
        {
            StarLandInfo info = (StarLandInfo)m_kaiCaiData[idx];
            if (info == null)
            {
                continue;
            }

            if (info.m_open <= 0)
            {
                continue;
            }

            if (info.m_gain <= 0)
            {
                continue;
            }

            if (info.m_lefttime == 0)
            {
                continue;
            }

            if (info.m_lefttime > 0)
            {
                continue;
            }

            if (info.m_guid.Length > 0)
            {
                LandRecord record = new LandRecord();
                record.guid = info.m_guid;
                record.timetype = info.m_timetype;
                record.xltype = info.m_xltype;
                if (info.m_xltype < 1)
                {
                    m_needEnergy += m_EXLCastJingLi[info.m_xltype][info.m_timetype];
                }
                else
                {
                    m_money += m_EXLCastJingLi[info.m_xltype][info.m_timetype];
                }
            }
        }
    }

    UIPanel m_uiPanel = null;		//!< 配置文件定义的根节点

    UIButton m_closeUi = null;

    UIList m_partnerList = null;

    /// <summary>
    /// Both tables are keyed by position in m_starExploitInfo: m_element holds each row's list
    /// element and m_kaiCaiData the editable StarLandInfo copy.
    /// </summary>
    Hashtable m_element = new Hashtable();
    Hashtable m_kaiCaiData = new Hashtable();

    UIButton m_save = null;
    UIButton m_kaiCai = null;

    UIImage m_castImage0 = null;
    UIImage m_castImage1 = null;

    UIText m_castTest0 = null;
    UIText m_castTest1 = null;

    /// <summary>
    /// Totals from the last JiSuanCast, which OnKaiCaiClick compares with the player's energy and
    /// diamonds.
    /// </summary>
    uint m_needEnergy = 0;
    uint m_money = 0;
}

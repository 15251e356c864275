/*
 * Shows a three-column grid of head frames, one per VIP level, and sends the player's choice to
 * the server. OnCreate builds a VIP list and a special list from VipLevel.m_VipLevel, draws the
 * VIP tab and registers SetHeadKuang for reply 821. OnUpdateView draws a list: cells the player's
 * VIP level has reached get a change button, and the rest get a charge button. OnClickIcon sends
 * the request and records the type in m_nType. SetHeadKuang reads m_nType to pick which frame to
 * store in RoleInfo, then returns to UIRoleInformation.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

class UIRoleHeads : IGameUI<UIRoleHeads>
{
	private UIPanel m_uiPanel = null;
	internal List<HeadData> m_VipHeadDataList = new List<HeadData>();
	internal List<HeadData> m_SpecialHeadDataList = new List<HeadData>();
	private UIList m_List = null;
	private UIButton m_btnVip = null;
	private UIButton m_btnSpecial = null;
	/// <summary>
	/// Stays false until the first tab press, so that press is silent and every later tab press
	/// plays the page-turn sound. OnCreate draws the first tab without going through the tab
	/// handlers.
	/// </summary>
	private bool m_bTableSound = false;

    /// <summary>
    /// One grid cell. The entries built here never set m_uQuality, so their names use the colour
    /// for quality 0.
    /// </summary>
    internal class HeadData
    {
        internal string m_strName = "";
        internal string m_strHeadIcon = "icon0";
        internal uint m_uQuality = 0;
        internal uint m_uVipLevel = 0;
        internal string m_strDesc = "";
    }
	
	/// <summary>
	/// The biankuangType of the last request sent (1 or 2). SetHeadKuang uses it to choose between
	/// the VIP frame and the other frame.
	/// </summary>
	private int m_nType = 0;
	protected override void OnCreate()
	{
		m_bTableSound = false;
		m_uiPanel = UIManager.CreatePanel("ui/uiroleheads.xml");

		UIButton uiClose = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
		if (null != uiClose)
		{
			uiClose.m_pCallBack = this.OnButtonClose;
		}

		UIButton uiVip = m_uiPanel.GetObject("btnvip", UIObject.UIObjectType.Button) as UIButton;
		if (null != uiVip)
		{
			uiVip.m_pCallBack = this.OnButtonVipType;
		}

		UIButton uiSpecial = m_uiPanel.GetObject("btnspecial", UIObject.UIObjectType.Button) as UIButton;
		if (null != uiSpecial)
		{
			uiSpecial.m_pCallBack = this.OnButtonSpecialType;
		}
		m_List = m_uiPanel.GetObject("listheads", UIObject.UIObjectType.List) as UIList;
		m_btnVip = m_uiPanel.GetObject("btnvip", UIObject.UIObjectType.Button) as UIButton;
		m_btnSpecial = m_uiPanel.GetObject("btnspecial", UIObject.UIObjectType.Button) as UIButton;
        // Index 0 of the VIP table is skipped, so entry k of each list comes from level row k+1.
        // The name and description get the row index; for example, row 3 formats both with 3.
        for (int i = 1; i < VipLevel.m_VipLevel.Length; ++i)
        {
            VipLevel.Config v = VipLevel.m_VipLevel[i];
            HeadData vipData = new HeadData();
            vipData.m_uVipLevel = v.m_uLevel;
            vipData.m_strHeadIcon = v.m_vipheadbg;
            vipData.m_strName = string.Format(StringManager.GetString("HEADKUANGOTHER"), i);
            vipData.m_strDesc = string.Format(StringManager.GetString("HEADKUANGOTHERDESC"), i);
            m_VipHeadDataList.Add(vipData);

            HeadData planetData = new HeadData();
            planetData.m_uVipLevel = v.m_uLevel;
            planetData.m_strHeadIcon = v.m_otherheadbg;
            planetData.m_strName = string.Format(StringManager.GetString("HEADKUANGOTHER"), i);
            planetData.m_strDesc = string.Format(StringManager.GetString("HEADKUANGOTHERDESC"), i);
            m_SpecialHeadDataList.Add(planetData);
        }
		OnUpdateView(m_VipHeadDataList, 0);

        Network.Register(821, SetHeadKuang);
    }

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	internal override void OnUpdate()
	{
		
	}

	void OnButtonClose()
    {
		IGameUI<UIRoleInformation>.Instance(true);

        IGameUI<UIRoleHeads>.Close(false);
    }

	/// <summary>
	/// The index and type are zero-based and both are sent plus one. For example, the third cell on
	/// the VIP tab sends id 3 and type 1.
	/// </summary>
	void OnClickIcon(int index,int type)
	{
		CS_BKChange change = new CS_BKChange();
		change.biankuangId = (uint)(index + 1);
		change.biankuangType = (byte)(type + 1);
		m_nType = type + 1;
		Network.Send(change);
	}

    void SetHeadKuang(GaldevioPacket p)
    {
        SC_BKChangeRet ret = new SC_BKChangeRet(p);
		if (0 == ret.biankuangId)
		{
			TipsManage.ShowTips("HEANGBGERROR");
		}
		else
		{
			// The returned id is looked up as a VIP level. An id of 0, or an id with no config,
			// only shows the error tip and leaves the panel open.
			VipLevel.Config v = VipLevel.GetVipLevel(ret.biankuangId);
			if (null != v)
			{
				RoleInfo.m_strHeadKuang = m_nType == 1 ? v.m_vipheadbg:v.m_otherheadbg;
				IGameUI<UIRoleHeads>.Close(false);
				IGameUI<UIRoleInformation>.Instance(true);

			}
			else
			{
				TipsManage.ShowTips("HEANGBGERROR");
			}
		}
    }

	internal void OnUpdateView(List<HeadData> DataList, int type)
	{
		// Type 1, the special tab, only shows a "not open" tip and returns, so the VIP grid stays
		// on screen.
		if (1 == type)
		{
			TipsManage.ShowTips(StringManager.GetString("BATTLEDAILY_NOTOPEN"));
			return;
		}
		m_btnVip.SetState((0 == type) ? 1 : 0);
		m_btnSpecial.SetState((1 == type) ? 1 : 0);
		m_List.Clear();

		int nCol = 3;
		// Rows are rounded up. For example, 7 entries give 3 rows, and cells 1 and 2 of the last
		// row go through HideCell.
		int nRow = Mathf.CeilToInt((float)DataList.Count / nCol);
		for (int i = 0; i < nRow; ++i)
		{
			UIList.Element e = m_List.AddLine(type, false, true, -1);
			for (int j = 0; j < nCol; ++j)
			{
				int nIndex = i * nCol + j;
				if ((nIndex) >= DataList.Count)
				{
					HideCell(ref e, j);
					continue;
				}
				HeadData v = DataList[nIndex];

				UIText txtHeadName = e.m_Collection.GetObject("txtname" + j.ToString(), UIObject.UIObjectType.Text) as UIText;
				string color = Item.GetColor(v.m_uQuality);
				txtHeadName.SetText("#" + color + v.m_strName);

				UIIcon iconHead = e.m_Collection.GetObject("iconhead" + j.ToString(), UIObject.UIObjectType.Icon) as UIIcon;
				iconHead.Load(v.m_strHeadIcon);

				UIText txtHeadDesc = e.m_Collection.GetObject("txtdesc" + j.ToString(), UIObject.UIObjectType.Text) as UIText;
				txtHeadDesc.SetText(v.m_strDesc);

                // A fresh local on each pass, so each button's delegate keeps its own cell index
                // and not the loop's final value.
                int vipLevel = nIndex;
                // A cell is unlocked when the player's VIP level is above its index. For example,
                // VIP level 2 unlocks cells 0 and 1. Only the button that will be shown gets a
                // callback.
                if (RoleInfo.m_uVipLevel > nIndex)
                {
                    UIButton btnChange = e.m_Collection.GetObject("btnchangehead" + j.ToString(), UIObject.UIObjectType.Button) as UIButton;
                    btnChange.m_pCallBack = delegate { OnClickIcon(vipLevel, type); };
				}
				else
				{
                    UIButton btnCharge = e.m_Collection.GetObject("btncharge" + j.ToString(), UIObject.UIObjectType.Button) as UIButton;
                    btnCharge.m_pCallBack = delegate { OnCharge(vipLevel, type); };
                }

                e.m_Collection.SetObjectVisible("btncharge" + j.ToString(), (RoleInfo.m_uVipLevel <= nIndex));
                e.m_Collection.SetObjectVisible("txtcharge" + j.ToString(), (RoleInfo.m_uVipLevel <= nIndex));
                e.m_Collection.SetObjectVisible("btnchangehead" + j.ToString(), (RoleInfo.m_uVipLevel > (nIndex)));
                e.m_Collection.SetObjectVisible("txtchangehead" + j.ToString(), (RoleInfo.m_uVipLevel > (nIndex)));
            }
        }

        m_List.AdjustSize();
    }

	/// <summary>
	/// Hides every widget of column j, used for the empty cells at the end of the last row.
	/// </summary>
	private void HideCell(ref UIList.Element e, int j)
	{
		e.m_Collection.SetObjectVisible("bg" + j.ToString(), false);
		e.m_Collection.SetObjectVisible("txtchangehead" + j.ToString(), false);
		e.m_Collection.SetObjectVisible("txtcharge" + j.ToString(), false);
		e.m_Collection.SetObjectVisible("btncharge" + j.ToString(), false);
		e.m_Collection.SetObjectVisible("btnchangehead" + j.ToString(), false);
		e.m_Collection.SetObjectVisible("iconhead" + j.ToString(), false);
		e.m_Collection.SetObjectVisible("txtdesc" + j.ToString(), false);
		e.m_Collection.SetObjectVisible("txtname" + j.ToString(), false);
	}

	/// <summary>
	/// Both arguments are ignored, and any charge button opens the same item list.
	/// </summary>
	void OnCharge(int vipLevel, int type)
	{
		PayManager.RequestItemList();
	}

	void OnButtonVipType()
	{
		if (m_bTableSound)
		{
			AudioManager.Play("audio/anchu_fanye.wav.audio");
		}
		m_bTableSound = true;
		OnUpdateView(m_VipHeadDataList, 0);
	}

	void OnButtonSpecialType()
	{
		if(m_bTableSound)
		{
			AudioManager.Play("audio/anchu_fanye.wav.audio");
		}
		m_bTableSound = true;
		OnUpdateView(m_SpecialHeadDataList, 1);
	}
}

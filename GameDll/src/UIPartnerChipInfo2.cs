/*
 * Shows a partner's detail page, with name, camp, job, model, aptitude digits, skill slots, bond
 * text and talent text. It is driven either from a chip item (ShowInfo) or a partner ID
 * (ShowPartnerInfo), and both paths end in showInfo. The stored chip and partner IDs and the
 * m_JiBan flag decide what the page buttons may open. Each page switch passes m_pCallBack on to
 * the next panel and closes this one. Rows are first laid out at template size, then the text
 * render callbacks grow rows and shift later skill slots once real text heights are known.
 */
using System;
using UnityEngine;

class UIPartnerChipInfo2 : IGameUI<UIPartnerChipInfo2>
{
	UIPanel        m_uiPanel = null;
	UIList		m_InfoList = null;
	UIText			m_txtContinue = null;
	UIImage[]		m_imgZiZhi = new UIImage[3];

	uint			m_curChipID = 0u; // 当前要显示的合成物品
	/// <summary>
	/// True when the partner's m_strHeJi isn't "0" or a compose skill is found; when false,
	/// showInfo puts btn_type2 into state 2.
	/// </summary>
	bool			m_bHeJi = false;
	bool			m_JiBan = false; // 有羁绊
	/// <summary>
	/// Partner ID used by pages 2 and 4 when no chip item is known (m_curChipID is 0); only
	/// ShowPartnerInfo sets it.
	/// </summary>
	uint			m_partnerId = 0u;

	//! 包含TIPS的回调函数
	internal UIManager.UICallBackDelegate m_pCallBack = null;

	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/uipartnerchipinfo2.xml");
		// Space and the close button share OnButtonClose, so both run the callback and notify the
		// UITuijian panels.
		m_uiPanel.m_SpaceCallBack =new UIManager. UICallBackDelegate(OnButtonClose);
		m_uiPanel.SetCallBack("btnclose", new UIManager.UICallBackDelegate(OnButtonClose), UIObject.UIObjectType.TypeMax, null);
		
		m_txtContinue = (UIText)m_uiPanel.GetObject("txt_continue", UIObject.UIObjectType.Text);
		m_InfoList = (UIList)m_uiPanel.GetObject("listinformation", UIObject.UIObjectType.List);

		// Wires btn_type0, btn_type2 and btn_type3 to pages 1, 3 and 4; btn_type1 gets no
		// callback.
		for (int i = 0 ; i < 4; i++)
		{
			if (i == 1)
			{
				//不要法宝功能了
				continue;
			}
			// A C# for loop shares one i across iterations, so each lambda needs its own copy;
			// capturing i would make every button open page 5.
			int nPage = i+1; // this var for IOS
			m_uiPanel.SetCallBack("btn_type" + i,() => { OnClickPage(nPage); }, UIObject.UIObjectType.TypeMax, null);	
		}

		// 资质底图
		for(int i=0; i<3; i++)
		{
			m_imgZiZhi[i] = (UIImage)m_uiPanel.GetObject("zhenrong_zizhi" + i, UIObject.UIObjectType.Image);
			// All three aptitude images start hidden; showInfo reveals one per digit.
			m_imgZiZhi[i].SetVisible(false);
		}
	}

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	

	void OnButtonClose()
	{
		// The callback is cleared after one call, so a second close doesn't run it again.
		if (m_pCallBack != null)
		{
			m_pCallBack();
			m_pCallBack = null;
		}

		// 如果是碎片或伙伴详情过来，则刷新时间间隔
		if (IGameUI<UITuijianZrDetail>.Instance(false) != null)
		{
			IGameUI<UITuijianZrDetail>.Instance(false).SetWaitTime();
		}
		if (IGameUI<UITuijianYz>.Instance(false) != null)
		{
			IGameUI<UITuijianYz>.Instance(false).SetWaitTime();
		}

		// Runs after the callback and after SetWaitTime on whichever of UITuijianZrDetail and
		// UITuijianYz is open.
		IGameUI<UIPartnerChipInfo2>.Close();
	}

	internal override void OnUpdate()
	{
		if(m_txtContinue != null)
		{
			// PingPong with length 1 makes the alpha rise from 0 to 1 and back every 2 seconds,
			// e.g. 0.5 at both 0.5 s and 1.5 s.
			m_txtContinue.SetFontAlpha(Mathf.PingPong(Time.time, 1));
		}
	}

	void OnClickPage(int nPage)
	{
		// Each page opens its panel, hands over m_pCallBack and reaches the Close below; the tip
		// branches return early and keep this panel open.
		switch(nPage)
		{
		case 1:
			// m_curChipID is 0 when ShowPartnerInfo found no chip item for the partner, so page 1
			// has nothing to show.
			if (m_curChipID < 1)
			{
				TipsManage.ShowTips(StringManager.GetString("HUOBANXIANGQING_TIPS"));
				return ;
			}
			IGameUI<UIPartnerChipInfo1>.Instance(true).ShowInfo(m_curChipID);
			IGameUI<UIPartnerChipInfo1>.Instance(false).m_pCallBack = m_pCallBack;
			break;
		case 2:
				// Without a chip item, the partner ID path is used instead.
				if (m_curChipID < 1)
					IGameUI<UIPartnerChipInfo2>.Instance(true).ShowPartnerInfo(m_partnerId);
				else
					IGameUI<UIPartnerChipInfo2>.Instance(true).ShowInfo(m_curChipID);
				IGameUI<UIPartnerChipInfo2>.Instance(false).m_pCallBack = m_pCallBack;
			break;
		case 3:
				IGameUI<UIPartnerZuanji>.Instance(true).ShowInfo(m_curChipID);
				IGameUI<UIPartnerZuanji>.Instance(false).m_pCallBack = m_pCallBack;
			break;
		case 4:
			// m_JiBan comes from showInfo; with no bond text, a tip is shown instead.
			if (m_JiBan)
			{
				if (m_curChipID < 1)
					IGameUI<UIPartnerChipInfo4>.Instance(true).ShowPartnerInfo(m_partnerId);
				else
					IGameUI<UIPartnerChipInfo4>.Instance(true).ShowInfo(m_curChipID);
				IGameUI<UIPartnerChipInfo4>.Instance(false).m_pCallBack = m_pCallBack;
			}
			else
			{
				TipsManage.ShowTips(StringManager.GetString("HUOBANXIANGQING_TIPS2"));
				return;
			}
			
			break;
		}

		
		IGameUI<UIPartnerChipInfo2>.Close();
	}

	void OnClickToGet()
	{
		// Looks up the current chip; the get-way panel's close callback inherits m_pCallBack, and
		// this panel closes whether or not a way to get the chip exists.
		ItemCommodity.Config itemData = ItemCommodity.GetCommodity(m_curChipID);
		if (itemData != null)
		{
			IGameUI<ItemGetWay>.Instance(true).ShowGetway(itemData);
			IGameUI<ItemGetWay>.Instance(true).m_CloseCallBack = m_pCallBack;
		}
		else
		{
			TipsManage.ShowTips(StringManager.GetString("NOGETWAY"));
		}

		IGameUI<UIPartnerChipInfo2>.Close();
	}
	
	internal void ShowPartnerInfo(uint nDefineId)
	{
		// Reset first so a chip from an earlier ShowInfo call isn't kept when the partner has no
		// chip item.
		m_curChipID = 0;
		ItemCommodity.Config stItem = ItemCommodity.GetCommoditySpByTarget(nDefineId);
		if (stItem != null)
			m_curChipID = stItem.m_uID;
		m_partnerId = nDefineId;
		
		Partner.Config pData = Partner.GetPartnerItem(nDefineId);
		showInfo(pData);
	}
	
	internal void ShowInfo(uint nDefineId)
	{
	    ItemCommodity.Config item = ItemCommodity.GetCommodity(nDefineId);
        // A zero ID or unknown item leaves the panel and all stored IDs unchanged; m_partnerId is
        // not updated on this path.
        if (nDefineId != 0 && item != null )
		{
		    m_curChipID = nDefineId;

            // The chip's compose target is the partner whose details are shown.
            Partner.Config pData = Partner.GetPartnerItem(item.m_uComposeTarget);
		    showInfo(pData);
		}
	}
	
	private void showInfo(Partner.Config pData)
	{
		// A null partner config leaves the panel untouched.
		if (pData != null)
		{
		        bool bShowZj =  BiographyConfig.CheckIsHaveZj(pData.m_uID);
                m_uiPanel.SetObjectVisible("btn_type2", bShowZj);
                m_uiPanel.SetObjectVisible("txt_type2", bShowZj);

                // Starts from the config's combined-skill field; the slot-2 loop below can still
                // set it true from a compose skill.
                m_bHeJi = pData.m_strHeJi != "0";

                UIText txtName = (UIText)m_uiPanel.GetObject("txt_partner_name", UIObject.UIObjectType.Text);
                txtName.SetText(GameCommon.GetQualityColor(pData.m_strName, pData.m_uQuality));

                UIText txtJob = (UIText)m_uiPanel.GetObject("txt_partner_job", UIObject.UIObjectType.Text);
                UIImage imgType = (UIImage)m_uiPanel.GetObject("image_partner_camp", UIObject.UIObjectType.Image);
                GameCommon.SetCampType(imgType, pData.m_uCampType);

                imgType = (UIImage)m_uiPanel.GetObject("image_partner_job", UIObject.UIObjectType.Image);
                GameCommon.SetRoleType(imgType, txtJob, pData.m_uJobType);

                UIObject3D obj3D = (UIObject3D)m_uiPanel.GetObject("partner3d", UIObject.UIObjectType.Object3D);

                // Each decimal digit picks an image: m_nZiZhi 15 loads zhenrong_zizhi1 and
                // zhenrong_zizhi5 into the first two images and hides the third; 0 hides all, and
                // digits past the third are not shown.
                string strZiZhi = pData.m_nZiZhi.ToString();
                bool bZiZhi = strZiZhi != "0" && strZiZhi != "";
                m_uiPanel.SetObjectVisible("zhenrong_zizhi", bZiZhi);
                for (int i = 0; i < 3; i++)
                {
                    if (strZiZhi.Length > i&&bZiZhi)
                    {
                        m_imgZiZhi[i].Load("zhenrong_zizhi" + strZiZhi[i], false);
                        m_imgZiZhi[i].SetVisible(true);
                    }
                    else
                    {
                        m_imgZiZhi[i].SetVisible(false);
                    }
                }

                // Three specific partner IDs show a UI effect instead of a model, with align and
                // click type 1 and rotation reset to 0; all others load their model with type 2.
                if (pData.m_uID == 24511) //月魄灵依
                {
                    obj3D.LoadUIEffect(85);
                    obj3D.m_nAlignY = 1;// 草地或者上半身
                    obj3D.m_nClickType = 1;
                    obj3D.m_fObjectRotate = 0;
                }
                else if (pData.m_uID == 24521) // 日魄灵依
                {
                    obj3D.LoadUIEffect(86);
                    obj3D.m_nAlignY = 1;// 草地或者上半身
                    obj3D.m_nClickType = 1;
                    obj3D.m_fObjectRotate = 0;

                }
                else if (pData.m_uID == 24531) // 玄魄灵依
                {
                    obj3D.LoadUIEffect(87);
                    obj3D.m_nAlignY = 1;// 草地或者上半身
                    obj3D.m_nClickType = 1;
                    obj3D.m_fObjectRotate = 0;

                }
                else
                {
                    obj3D.Load(pData.m_uModelID, false);
                    obj3D.m_nAlignY = 2;// 草地或者上半身
                    obj3D.m_nClickType = 2;
                }

                UIButton btnToGet = (UIButton)m_uiPanel.GetObject("btn_partner_to_get", UIObject.UIObjectType.Button);
                btnToGet.m_pCallBack =  OnClickToGet;
                UIText txtToGet = (UIText)m_uiPanel.GetObject("txt_partner_to_get", UIObject.UIObjectType.Text);

                m_InfoList.Clear();
                UIList.Element element = m_InfoList.AddLine(0);
                UIText txtSkill = null;
                // Slot i of the first row shows the i-th '-'-separated skill ID, e.g. "101-102"
                // fills slots 0 and 1; Convert.ToInt32 throws on a non-numeric entry.
                string[] idList = pData.m_strSkillIDs.Split('-');
                for (int i = 0; i < 3; i++)
                {
                    txtSkill = (UIText)element.m_Collection.GetObject("txtskill" + i, UIObject.UIObjectType.Text);
                    if (i < idList.Length)
                    {
                        int id = System.Convert.ToInt32(idList[i]);
                        SkillConfig.SkillDesc skillDesc = i == 0 ? SkillConfig.GetSkillDesc(id, 1) : SkillConfig.GetSkillDesc(id, 1);
                        if (skillDesc != null)
                        {
                            string str = skillDesc.m_strDesc;

                            // Slot 2 with its own skill ID also gets the team-skill text for this
                            // partner.
                            if (i == 2)
                            {
                                SkillConfig.Skill skill = SkillConfig.GetSkill((uint)id); // 要显示团队技能
                                str += SkillConfig.GetTeamSkillPartner(skill, null, pData.m_uID);
                            }
                            txtSkill.SetText(str);
                            // Once rendered, this callback moves the slots below by the text's
                            // extra height.
                            txtSkill.m_pParseCallBack = SkillTextRenderCallBack;
                            txtSkill.m_UserData = element;
                        }

                        continue;
                    }
                    else
                    {
                        // A missing ID hides the slot's icon and title and clears any text left
                        // from an earlier show.
                        element.m_Collection.SetObjectVisible("imageskill" + i, false);
                        element.m_Collection.SetObjectVisible("txt_title" + i, false);
                        txtSkill.SetText("");


                        // 如果是碎片预览，则要计算合击信息
                        if (i == 2)
                        {

                            // 获取合击技能
                            SkillConfig.Skill skill = SkillConfig.GetComposeSkill(pData.m_uID);
                            // For slot 2, a compose skill, if any, reopens the slot and marks the
                            // partner as having a combined skill.
                            if (skill != null)
                            {
                                element.m_Collection.SetObjectVisible("imageskill" + i, true);
                                element.m_Collection.SetObjectVisible("txt_title" + i, true);

                                m_bHeJi = true; // 有合击技能

                                // 获取主角
                                Partner.Config partner = Partner.GetPartnerBySkill(skill.m_uConfigID);

                                SkillConfig.SkillDesc skillDesc = SkillConfig.GetSkillDesc((int)skill.m_uConfigID, 1);
                                if (skillDesc != null)
                                {
                                    // Team-skill text here uses the partner found by the skill's
                                    // config ID, unlike the direct slot-2 path, which passes null.
                                    string str = skillDesc.m_strDesc + SkillConfig.GetTeamSkillPartner(skill, partner, pData.m_uID);
                                    txtSkill.SetText(str);
                                    txtSkill.m_pParseCallBack = SkillTextRenderCallBack;
                                    txtSkill.m_UserData = element;
                                }
                            }

                        }
                    }
                }


                // 合击
                if (pData.m_strHeJi != "0")
                {
                    bool bShow = false;

                    // If any partner listed in m_strHeJi has camp type 4, slot 2 is hidden
                    // entirely; uint.Parse throws on a non-numeric ID.
                    string[] ids = pData.m_strHeJi.Split('-');
                    for (int i = 0; i < ids.Length; i++)
                    {
                        uint partnerId = uint.Parse(ids[i]);
                        Partner.Config partner = Partner.GetPartnerItem(partnerId);
                        if (partner != null && partner.m_uCampType == 4)
                        {
                            bShow = true;
                            break;
                        }
                    }

                    if (bShow)
                    {
                        element.m_Collection.SetObjectVisible("imageskill2", false);
                        element.m_Collection.SetObjectVisible("txt_title2", false);
                        element.m_Collection.SetObjectVisible("txtskill2", false);
                    }
                }
                // A hidden slot 2, from either path above, shrinks the first row by 50.
                UIObject temp = element.m_Collection.GetObject("imageskill2", UIObject.UIObjectType.Image);
                if (temp != null && !temp.m_bVisible)
                {
                    element.m_fSize -= 50;
                }


                // With no combined skill, the btn_type2 page button is set to state 2 and its
                // label recolored.
                if (!m_bHeJi)
                {
                    UIButton hejiButton = (UIButton)m_uiPanel.GetObject("btn_type2", UIObject.UIObjectType.Button);
                    UIText hejiText = (UIText)m_uiPanel.GetObject("txt_type2", UIObject.UIObjectType.Text);
                    hejiButton.SetState(2);
                    hejiText.SetDefaultColor(0xffb2b3b5);
                }

                // Quality 3 or below gets the same treatment for btn_type3, which opens page 4.
                if (pData.m_uQuality <= 3)
                {
                    UIButton tianfuButton = (UIButton)m_uiPanel.GetObject("btn_type3", UIObject.UIObjectType.Button);
                    UIText tianfuText = (UIText)m_uiPanel.GetObject("txt_type3", UIObject.UIObjectType.Text);
                    tianfuButton.SetState(2);
                    tianfuText.SetDefaultColor(0xffb2b3b5);
                }

                // 羁绊
                if (pData.m_uQuality > 3)
                {
                    // Bond text is built only above quality 3; an empty result clears m_JiBan and
                    // adds no row.
                    string localStr = GetJiBanDes(pData.m_strJiBan);
                    m_JiBan = (localStr != "");
                    if (m_JiBan)
                    {
                        element = m_InfoList.AddLine(1);
                        txtSkill = (UIText)element.m_Collection.GetObject("txt_title", UIObject.UIObjectType.Text);
                        txtSkill.SetText(StringManager.GetString("JIBAN"));
                        txtSkill = (UIText)element.m_Collection.GetObject("txt_info", UIObject.UIObjectType.Text);
                        txtSkill.SetText(localStr);
                        txtSkill.m_pParseCallBack = TextRenderCallBack;
                        txtSkill.m_UserData = element;
                    }

                }

                // "none" marks a partner without talent; any other value adds a talent row from
                // template 1.
                if (pData.m_strTianFu != "none")
                {
                    element = m_InfoList.AddLine(1);
                    txtSkill = (UIText)element.m_Collection.GetObject("txt_title", UIObject.UIObjectType.Text);
                    txtSkill.SetText(StringManager.GetString("TIANFU"));
                    txtSkill = (UIText)element.m_Collection.GetObject("txt_info", UIObject.UIObjectType.Text);
                    txtSkill.SetText(TianFu.GetTianFuDes(pData.m_strTianFu));
                    txtSkill.m_pParseCallBack = TextRenderCallBack;
                    txtSkill.m_UserData = element;
                }
					
                // Sizes the list from template heights; the render callbacks adjust it again once
                // the text is measured.
                m_InfoList.AdjustSize();
		}
	}

    private void TextRenderCallBack(UIText txtInfo)
    {
        UIList.Element element = (UIList.Element)txtInfo.m_UserData;
        // Grows the row to fit the text plus 60 and never shrinks it: size 100 with text height 80
        // becomes 140, size 200 stays 200.
        float realheight = (element.m_fSize > txtInfo.m_fRenderHeight + 60) ? element.m_fSize : element.m_fSize + (txtInfo.m_fRenderHeight + 60 - element.m_fSize);
        element.m_fSize = realheight;
        m_InfoList.AdjustSize();
    }

    private void SkillTextRenderCallBack(UIText txtInfo)
    {
        UIList.Element element = (UIList.Element)txtInfo.m_UserData;
        // Height beyond a single font line, e.g. render height 60 with font 20 gives 40.
        float temp = txtInfo.m_fRenderHeight - txtInfo.m_uFontSize;
        // Skips the 8 characters of "txtskill" to read the slot index, so this callback works only
        // on txtskill0 to txtskill2.
        int i = Convert.ToInt32(txtInfo.m_strName.Substring(8));
        // Slot 0 pushes slots 1 and 2 down, slot 1 pushes slot 2, and slot 2 pushes nothing; the
        // row grows by the same amount in every case.
        if (i == 0)
        {
            element.m_Collection.GetObject("imageskill1", UIObject.UIObjectType.Image).m_fInitY += temp;
            element.m_Collection.GetObject("txt_title1", UIObject.UIObjectType.Text).m_fInitY += temp;
            element.m_Collection.GetObject("txtskill1", UIObject.UIObjectType.Text).m_fInitY += temp;
            element.m_Collection.GetObject("imageskill2", UIObject.UIObjectType.Image).m_fInitY += temp;
            element.m_Collection.GetObject("txt_title2", UIObject.UIObjectType.Text).m_fInitY += temp;
            element.m_Collection.GetObject("txtskill2", UIObject.UIObjectType.Text).m_fInitY += temp;
        }
        else if (i == 1)
        {
            element.m_Collection.GetObject("imageskill2", UIObject.UIObjectType.Image).m_fInitY += temp;
            element.m_Collection.GetObject("txt_title2", UIObject.UIObjectType.Text).m_fInitY += temp;
            element.m_Collection.GetObject("txtskill2", UIObject.UIObjectType.Text).m_fInitY += temp;
        }
        element.m_fSize += temp;
        m_InfoList.AdjustSize();
    }

    private string GetJiBanDes(string idList)
    {
        string strDes = "";
        // Builds one "[name] desc" line per bond ID, each ending in a newline; an empty result
        // means no bonds.
        string[] ids = idList.Split('-');
        for (int i = 0; i < ids.Length; i++)
        {
            // A "none" entry discards everything gathered so far and returns empty.
            if (ids[i] == "none")
            {
                return "";
            }

            // Convert.ToUInt32 throws on a non-numeric ID; IDs without a bond config are skipped.
            uint jiBanId = System.Convert.ToUInt32(ids[i]);
            JiBan.JiBanItem jiBan = JiBan.GetPartnerJiBan(jiBanId);
            if (jiBan != null)
            {
                bool isShow = true;

                // An equipment bond is hidden if any listed item that is found has quality 6 or
                // higher.
                if (jiBan.m_strType == "equip")
                {
                    string[] equipIds = jiBan.m_strIdList.Split('-');
                    for (int j = 0; j < equipIds.Length; j++)
                    {
                        uint itemId = System.Convert.ToUInt32(equipIds[j]);
                        Item.Config item = Item.GetItem(itemId);
                        if (item != null)
                        {
                            if (item.m_uQuality >= 6)
                            {
                                isShow = false;
                                break;
                            }
                        }
                    }
                }

                if (isShow)
                {
                    string str = "[" + jiBan.m_strName + "] " + jiBan.m_strDesc;
                    strDes += str + "\n";
                }

            }
        }
        return strDes;

    }
};

/*
 * Shows the player's role information panel: name, level, VIP level, currencies, experience, the
 * 3D role model and the combat-power figure. OnCreate loads the panel layout and caches its
 * widgets, then fills them through OnUpdateView, refreshLeftTime and showFightImage.
 * refreshLeftTime reads the recovery configs that OnCreate loads first, so those configs must
 * exist before it runs. Combat power is drawn as a row of digit images: AddNum places each digit
 * after the previous one, and SetZDLScale scales the row and re-centres it against the width
 * measured on the first draw.
 */
using UnityEngine;
using System.Collections.Generic;

class UIRoleInformation : IGameUI<UIRoleInformation>
{

    UIPanel m_uiPanel = null;
    UIText m_txtPhysicalT = null;
    UIText m_txtPhysicalAllTime = null;
    UIText m_txtEnergyT = null;
    UIText m_txtEnergyAllTime = null;
    UIText m_txtExpEditionT = null;
    UIText m_txtExpEditionAllTime = null;
    /// <summary>
    /// Localized "recover time" labels, built once in OnCreate and reused on every refreshLeftTime
    /// call.
    /// </summary>
    string m_strRecTime = "";
    string m_strRecAllTime = "";
    string m_strRecOK = "";

    UIText m_txtUserName = null;
    UIIcon m_iconHead = null;
    UIImage m_imgHead = null;
    UIEdit m_EdtName = null;
    UIText m_txtlevel = null;
    UIText m_txtattvalue = null;
    UIText m_txtexp = null;
    UIText m_txtdiamond = null;
    UIText m_txtmoney = null;
    UIText m_txtdreammoney = null;
    UIText m_txtarmyvalue = null;
    UIText m_txtpaper = null;
    UIText m_txtarmycredit = null;
    UIText m_txtcommission = null;
    UIText m_txtprestige = null;
    UIText m_txtphysical = null;
    UIText m_txtenergy = null;
    UIText m_txtexpedition = null;
    UIProgress m_proExp = null;

    /// <summary>
    /// Caps for strength, energy and expedition, turned into strings once so the "current/max"
    /// texts don't convert them on each refresh.
    /// </summary>
    string m_strMaxStrength = "";
    string m_strMaxEnergy = "";
    string m_strMaxExpedition = "";
    /// <summary>
    /// Recovery configs for each stat; refreshLeftTime reads their caps and recovery intervals to
    /// work out the total time to full.
    /// </summary>
    PartnerAutoInc.AutoIncConfig m_EnergyConfig = null;
    PartnerAutoInc.AutoIncConfig m_StrengthConfig = null;
    PartnerAutoInc.AutoIncConfig m_ExpeditionConfig = null;

    /// <summary>
    /// Two image slots for the VIP level, one per digit. The second slot is only shown for levels
    /// of 10 and above.
    /// </summary>
    UIImage[] m_vip_image = new UIImage[2];
    UIText m_vip_level = null;

    /// <summary>
    /// Combat-power digit images. It starts with the seven slots in the panel layout, and
    /// showFightImage appends more when the number has more digits.
    /// </summary>
    List<UIImage> m_listImageNum = new List<UIImage>();
    UIImage m_vipBackImge = null;

    //资源图名字
    string m_strWan = "zj_vip_wan";
    /// <summary>
    /// Resource names for the unit images; a digit resource name is m_strNum followed by the digit
    /// character.
    /// </summary>
    string m_strYi = "zj_vip_yi";
    string m_strNum = "zj_vip_num";

    /// <summary>
    /// 初始屏幕位置
    /// </summary>
    float m_fZDLInitPosX = float.MinValue;
    /// <summary>
    /// 初始屏幕位置
    /// </summary>
    float m_fZDLInitPosY = float.MinValue;
    /// <summary>
    /// 战斗力长度
    /// </summary>
    float m_fZDLInitWidth = float.MinValue;

    UIText m_idTips = null;

    UIButton m_changeName = null;
    UIText m_changeNameText = null;

	protected override void OnCreate()
	{
        // Every later GetObject lookup depends on this panel, so it must be created first.
        m_uiPanel = UIManager.CreatePanel("ui/uiroleinformation.xml");

		UIButton btnok = m_uiPanel.GetObject("btnok", UIObject.UIObjectType.Button) as UIButton;
		if (btnok != null)
		{
			btnok.m_pCallBack = OnButtonOK;
		}

        // The change-head and change-name controls from the layout are hidden. The change-name
        // button actually used is the separate "changename" object wired up at the end.
        m_uiPanel.SetCallBack("btnchangehead", OnButtonChangeHead, UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetObjectVisible("btnchangehead", false);
        m_uiPanel.SetObjectVisible("txtchangehead", false);
        m_uiPanel.SetObjectVisible("btnchangename", false);
        m_uiPanel.SetObjectVisible("txtchangename", false);
        m_uiPanel.SetCallBack("btnadddiamond", OnButtonAddDiamond, UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btnaddmoney", OnButtonAddMoney, UIObject.UIObjectType.TypeMax, null);

        m_txtPhysicalT = m_uiPanel.GetObject("txtphysicaltime", UIObject.UIObjectType.Text) as UIText;
        m_txtPhysicalAllTime = m_uiPanel.GetObject("txtphysicalalltime", UIObject.UIObjectType.Text) as UIText;
        m_txtEnergyT = m_uiPanel.GetObject("txtenergytime", UIObject.UIObjectType.Text) as UIText;
        m_txtEnergyAllTime = m_uiPanel.GetObject("txtenergyalltime", UIObject.UIObjectType.Text) as UIText;
        m_txtExpEditionT = m_uiPanel.GetObject("txtexpeditiontime", UIObject.UIObjectType.Text) as UIText;
        m_txtExpEditionAllTime = m_uiPanel.GetObject("txtexpeditionalltime", UIObject.UIObjectType.Text) as UIText;
        // The colon is appended here, so the time texts only add the formatted time after it.
        m_strRecTime = StringManager.GetString("RECTIME") + ":";
        m_strRecAllTime = StringManager.GetString("RECALLTIME") + ":";
        m_strRecOK = StringManager.GetString("RECTIMEOK");

        m_txtUserName = m_uiPanel.GetObject("txtname", UIObject.UIObjectType.Text) as UIText;
        m_EdtName = m_uiPanel.GetObject("edtName", UIObject.UIObjectType.Edit) as UIEdit;
        //设置文本长度为14 中文7个字以上  

        m_EdtName.SetLength(14);
        m_iconHead = m_uiPanel.GetObject("iconhead", UIObject.UIObjectType.Icon) as UIIcon;
        m_imgHead = m_uiPanel.GetObject("iconheadbg", UIObject.UIObjectType.Image) as UIImage;
        m_vip_level = m_uiPanel.GetObject("txt_vip_leve", UIObject.UIObjectType.Text) as UIText;
        m_txtlevel = m_uiPanel.GetObject("txtlevel", UIObject.UIObjectType.Text) as UIText;
        m_txtattvalue = m_uiPanel.GetObject("txtattvalue", UIObject.UIObjectType.Text) as UIText;
        m_txtexp = m_uiPanel.GetObject("txtexp", UIObject.UIObjectType.Text) as UIText;
        m_txtdiamond = m_uiPanel.GetObject("txtdiamond", UIObject.UIObjectType.Text) as UIText;
        m_txtmoney = m_uiPanel.GetObject("txtmoney", UIObject.UIObjectType.Text) as UIText;
        m_txtdreammoney = m_uiPanel.GetObject("txtdreammoney", UIObject.UIObjectType.Text) as UIText;
        m_txtarmyvalue = m_uiPanel.GetObject("txtarmyvalue", UIObject.UIObjectType.Text) as UIText;
        m_txtpaper = m_uiPanel.GetObject("txtpaper", UIObject.UIObjectType.Text) as UIText;
        m_txtarmycredit = m_uiPanel.GetObject("txtarmycredit", UIObject.UIObjectType.Text) as UIText;
        m_txtcommission = m_uiPanel.GetObject("txtcommission", UIObject.UIObjectType.Text) as UIText;
        m_txtprestige = m_uiPanel.GetObject("txtprestige", UIObject.UIObjectType.Text) as UIText;
        m_txtphysical = m_uiPanel.GetObject("txtphysical", UIObject.UIObjectType.Text) as UIText;
        m_txtenergy = m_uiPanel.GetObject("txtenergy", UIObject.UIObjectType.Text) as UIText;
        m_txtexpedition = m_uiPanel.GetObject("txtexpedition", UIObject.UIObjectType.Text) as UIText;

        #region 体力精力军费自然增长字符串

        // Configs and max strings are loaded before OnUpdateView and refreshLeftTime are called
        // below, because refreshLeftTime dereferences these configs.
        m_EnergyConfig = PartnerAutoInc.GetPartnerAutoInc(PartnerAutoInc.EAutoIncType.eEnergy);
        m_strMaxEnergy = m_EnergyConfig.m_uMaxLimit.ToString();
        m_StrengthConfig = PartnerAutoInc.GetPartnerAutoInc(PartnerAutoInc.EAutoIncType.eStrength);
        m_strMaxStrength = m_StrengthConfig.m_uMaxLimit.ToString();
        m_ExpeditionConfig = PartnerAutoInc.GetPartnerAutoInc(PartnerAutoInc.EAutoIncType.eExpedition);
        m_strMaxExpedition = m_ExpeditionConfig.m_uMaxLimit.ToString();

        #endregion

        m_proExp = (UIProgress)m_uiPanel.GetObject("progress_exp", UIObject.UIObjectType.Progress);
        m_idTips = m_uiPanel.GetObject("id", UIObject.UIObjectType.Text) as UIText;

        string strIconName = "";

        // Collects the layout's digit images zhanli_num0 to zhanli_num6 in display order; index 0
        // is the anchor for position and for any extra images.
        for (int i = 0; i < 7; i++)
        {
            strIconName = "zhanli_num" + i;
            m_listImageNum.Add((UIImage)m_uiPanel.GetObject(strIconName, UIObject.UIObjectType.Image));
        }
        //背景初始位置  
        if (m_listImageNum[0] != null)
        {
            // The row starts at the first digit's left edge. Its Y is stored as top plus height,
            // the bottom edge that AddNum gives to each digit.
            m_fZDLInitPosX = m_listImageNum[0].m_fInitX;
        }
        if (m_listImageNum[0] != null)
        {
            m_fZDLInitPosY = m_listImageNum[0].m_fInitY + m_listImageNum[0].m_fHeight;
        }

        m_vipBackImge = (UIImage)m_uiPanel.GetObject("np_vip_jinkuang", UIObject.UIObjectType.Image);

        // This fills the widgets, refreshes the recovery timers and draws combat power at scale 1.
        // It must run after all widget lookups above.
        OnUpdateView();
        refreshLeftTime();
        showFightImage(RoleInfo.m_uFight, 1);
        m_idTips.SetText("ID:" + RoleInfo.m_strGuid);

        m_changeName = m_uiPanel.GetObject("changename", UIObject.UIObjectType.Button) as UIButton;
        m_changeNameText = m_uiPanel.GetObject("changenametext", UIObject.UIObjectType.Text) as UIText;
        // When the ChangeName module is disabled only the button and its text are hidden; the
        // click handler is still attached.
        if (!ModuleManager.GetModuleState(EModule.ChangeName))
        {
            m_changeName.SetVisible(false);
            m_changeNameText.SetVisible(false);
        }

        m_changeName.m_pCallBack = OnChangeNameClick;
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    //=====================================================================
    internal override void OnUpdate()
    {
    }

    /// <summary>
    /// Rebuilds the strength, energy and expedition texts, their recovery timers and the experience
    /// bar from RoleInfo. Recovery times are truncated to whole numbers before formatting.
    /// </summary>
    internal void refreshLeftTime()
    {
        //精力 体力
        m_txtphysical.SetText("#cfff600" + StringManager.GetString("STRENGTH") + ":#C" + RoleInfo.m_uStrength + "/" + m_strMaxStrength);
        m_txtenergy.SetText("#cfff600" + StringManager.GetString("ENERGY") + ":#C" + RoleInfo.m_uEnergy + "/" + m_strMaxEnergy);
        m_txtexpedition.SetText("#cfff600" + StringManager.GetString("EXPEDITION") + ":#C" + RoleInfo.m_uZTLing + "/" + m_strMaxExpedition);   
        int nEnergyTime = (int)RoleInfo.m_fEnergyRecTime;
        int nStrengthTime = (int)RoleInfo.m_fStrengthRecTime;
        int nZTLingTime = (int)RoleInfo.m_fZTLingRecTime;

        string strColorEnergy = nEnergyTime <= 0 ? "C" : "ce4d9b8";
        string strColorStrength = nStrengthTime <= 0 ? "C" : "ce4d9b8";
        string strColorZTLing = nZTLingTime <= 0 ? "C" : "ce4d9b8";
        strColorEnergy = "C";
        strColorStrength = "C";
        strColorZTLing = "C";

        m_txtEnergyT.SetText("#" + strColorEnergy + m_strRecTime + GameCommon.GetTimeStringByNum(nEnergyTime, 0, true));
        // The cap minus the current value, computed as unsigned. If the current value is above the
        // cap, the wrapped difference casts back to a negative int, so the "full" branch still
        // runs.
        int nEnergyAllNum = (int)(m_EnergyConfig.m_uMaxLimit - RoleInfo.m_uEnergy);
        // At or above the cap, the per-point timer shows zero and the total shows the localized
        // "full" text instead of a duration.
        if (nEnergyAllNum <= 0)
        {
            m_txtEnergyT.SetText("#C" + m_strRecTime + GameCommon.GetTimeStringByNum(0, 0, true));
            m_txtEnergyAllTime.SetText("#C" + m_strRecAllTime + m_strRecOK);
        }
        else
        {
            // The point now recovering needs the remaining nEnergyTime, and each further point
            // needs a full interval. For example, cap 100, current 97, interval 360 and 120 left
            // gives (3-1)*360+120 = 840.
            int nEnergyAllTime = (nEnergyAllNum - 1) * (int)m_EnergyConfig.m_uRecoverInterval + nEnergyTime;
            m_txtEnergyAllTime.SetText("#C" + m_strRecAllTime + GameCommon.GetTimeStringByNum(nEnergyAllTime, 0, true));
        }

        m_txtPhysicalT.SetText("#" + strColorStrength + m_strRecTime + GameCommon.GetTimeStringByNum(nStrengthTime, 0, true));
        // Strength follows the same rule as energy: the full-state check first, then (missing-1)
        // intervals plus the remaining timer.
        int nPhysicalAllNum = (int)(m_StrengthConfig.m_uMaxLimit - RoleInfo.m_uStrength);
        if (nPhysicalAllNum <= 0)
        {
            m_txtPhysicalT.SetText("#C" + m_strRecTime + GameCommon.GetTimeStringByNum(0, 0, true));
            m_txtPhysicalAllTime.SetText("#C" + m_strRecAllTime + m_strRecOK);
        }
        else
        {
            int nPhysicalAllTime = (nPhysicalAllNum - 1) * (int)m_StrengthConfig.m_uRecoverInterval + nStrengthTime;
            m_txtPhysicalAllTime.SetText("#C" + m_strRecAllTime + GameCommon.GetTimeStringByNum(nPhysicalAllTime, 0, true));
        }

        m_txtExpEditionT.SetText("#" + strColorZTLing + m_strRecTime + GameCommon.GetTimeStringByNum(nZTLingTime, 0, true));
        // Expedition uses the same calculation, based on RoleInfo.m_uZTLing and the expedition
        // config.
        int nExpeditionAllNum = (int)(m_ExpeditionConfig.m_uMaxLimit - RoleInfo.m_uZTLing);
        if (nExpeditionAllNum <= 0)
        {
            m_txtExpEditionT.SetText("#C" + m_strRecTime + GameCommon.GetTimeStringByNum(0, 0, true));
            m_txtExpEditionAllTime.SetText("#C" + m_strRecAllTime + m_strRecOK);
        }
        else
        {
            int nExpeditionAllTime = (nExpeditionAllNum - 1) * (int)m_ExpeditionConfig.m_uRecoverInterval + nZTLingTime;
            m_txtExpEditionAllTime.SetText("#C" + m_strRecAllTime + GameCommon.GetTimeStringByNum(nExpeditionAllTime, 0, true));
        }

        //经验 
        int level_exp = LevelExp.GetLevelExp((int)RoleInfo.m_uLevel + 1, 0);
        // The bar fraction is current exp over the exp needed for the next level. For example, 450
        // exp with 1000 needed gives 0.45 and the text "450/1000".
        m_proExp.SetValue((float)RoleInfo.m_uExp / level_exp);
        m_txtexp.SetText(RoleInfo.m_uExp + "/" + level_exp);
    }
    /// <summary>
    /// Pads a non-negative number below 10 with zero_num and returns an empty string for negatives.
    /// For example, 5 gives "05", 12 gives "12" and -1 gives "".
    /// </summary>
    string MakeTimeAlign(int num, string zero_num = "0")
    {
        if (num < 0)
        {
            return "";
        }
        else if (num < 10)
        {
            return zero_num + num;
        }
        else
        {
            return num.ToString();
        }
    }
	//=====================================================================
    internal void OnUpdateView()
	{
        //头像
        string strHeadIcon = RoleInfo.m_strHeadIcon.Trim();

        // An empty head icon name falls back by sex (1 selects the male name); names containing
        // the male or female marker are normalized to their base icon name.
        if (strHeadIcon == "")
        {
            strHeadIcon = (RoleInfo.m_uSex == 1) ? "new_main_nanzhu0" : "new_main_nvzhu0";
        }
        else if (strHeadIcon.Contains("nanzhu"))
        {
            strHeadIcon = "new_main_nanzhu0";
        }
        else if (strHeadIcon.Contains("nvzhu"))
        {
            strHeadIcon = "new_main_nvzhu0";
        }

		int level_exp = LevelExp.GetLevelExp((int)RoleInfo.m_uLevel + 1, 0);

        // The head icon is loaded from the role partner's config head and quality.
        m_iconHead.Load(RolePartner.GetRolePartner().m_Config.m_strHead, RolePartner.GetRolePartner().m_Config.m_uQuality, Item.ItemType.Partner, 0);
        m_txtUserName.SetText( StringManager.GetString("ROLENAME") + ":");
        m_txtUserName.SetVisible(false); //临时屏蔽
        // The name is prefixed with the quality colour of the role and shown in the edit box,
        // which is then made read-only.
        m_EdtName.SetText(GameCommon.GetQualityColor(RoleInfo.m_uQuality) + RoleInfo.m_strName);
        m_EdtName.m_canEdit = false; //用户不能编辑
        m_txtlevel.SetText("" + RoleInfo.m_uLevel);

        m_vip_level.SetText(""+RoleInfo.m_uVipLevel);
        m_txtattvalue.SetText(StringManager.GetString("ARENA_POWER")+":"+RoleInfo.m_uFight);
        m_txtexp.SetText(RoleInfo.m_uExp + "/" + level_exp);
        m_txtdiamond.SetText(RoleInfo.m_uDiamond +"");

        m_txtmoney.SetText(GameCommon.changeWan(RoleInfo.m_uMoney, 100));
        m_txtdreammoney.SetText("#cfff600" + StringManager.GetString("DREAMMONEY") + ":#C" + RoleInfo.m_uDreamMoney);
        m_txtarmyvalue.SetText("#cfff600" + StringManager.GetString("JUNTUANVALUE") + ":#C" + RoleInfo.m_uJuntuan);
        m_txtpaper.SetText("#cfff600" + StringManager.GetString("CANJUAN") + ":#C" + RoleInfo.m_uCanjuan);
        m_txtarmycredit.SetText("#cfff600" + StringManager.GetString("JUNGONG") + ":#C" + RoleInfo.m_uJunGong);
        m_txtcommission.SetText("#cfff600" + StringManager.GetString("YONGMONEY") + ":#C" + RoleInfo.m_uYongMoney);
        
        m_txtprestige.SetText("#cfff600" + StringManager.GetString("PRESTIGE") + ":#C" + RoleInfo.m_uPrestige); 

        m_proExp.SetValue((float)RoleInfo.m_uExp / level_exp);
        m_vip_image[0] = m_uiPanel.GetObject("vip_level0", UIObject.UIObjectType.Image) as UIImage;
        m_vip_image[1] = m_uiPanel.GetObject("vip_level1", UIObject.UIObjectType.Image) as UIImage;
        // Levels above 9 put the tens digit in the first image and the units digit in the second.
        // For example, VIP 12 loads "zj_bai_1" and "zj_bai_2", while VIP 7 loads "zj_bai_7" into
        // both and hides the second.
        m_vip_image[0].Load(RoleInfo.m_uVipLevel > 9 ?
        "zj_bai_" + RoleInfo.m_uVipLevel / 10 :
            "zj_bai_" + RoleInfo.m_uVipLevel,
            false);
        m_vip_image[1].Load("zj_bai_" + RoleInfo.m_uVipLevel % 10,
            false);
  
        m_vip_image[1].SetVisible(RoleInfo.m_uVipLevel > 9);

        // The 3D model is loaded from the current role object's renderer. Its equip effect level
        // comes from the role's TP level and defined ID.
        UIObject3D obj = m_uiPanel.GetObject("juesemoxing", UIObject.UIObjectType.Object3D) as UIObject3D;
        obj.m_bChangeAnim = true;
        obj.Load(ObjectManager.m_RoleObject.m_ObjectRender.m_uForceRenderer, false);
        obj.UpdateEquipEffect(Partner.GetChengHaoEffectLevel(
            (int)RoleInfo.m_uTPLevel,
            RoleInfo.m_uDefindID));
        // The initial animation name is only set once a render instance exists after Load.
        if (obj.m_RenderInstance != null)
        {
            obj.m_strInitAnimName = "daiji_zhanli_teshu";
        }
    }
    //=====================================================================
    void OnButtonOK()
    {
        //点击确认按钮 相当于点击了左上角的返回                
        if (GameUIManager.m_kipUiData.Count > 0) {//游戏中头像触发打开 点击确认按钮 清空搜索记录  回到最开始的界面                
            // When the UI skip stack has entries, it is first unwound back to the main screen, and
            // then this panel is closed.
            GameUIManager.skipBackExcludeMain();            
        }
        
        IGameUI<UIRoleInformation>.Close();
    }
    //=====================================================================
    void OnButtonChangeHead()
    {
        TipsManage.ShowTips(StringManager.GetString("BATTLEDAILY_NOTOPEN"), 2.0f);
    }

    //=====================================================================
    void OnButtonChangeName()
    {
        string strNewName = m_EdtName.m_Text.m_strText;
    }
    internal void RefreshRoleName()
    {
        m_EdtName.SetText(GameCommon.GetQualityColor(RoleInfo.m_uQuality) + RoleInfo.m_strName);
    }
    void OnButtonAddDiamond()
    {
        // The diamond button asks the payment manager for its item list; the money button instead
        // opens the item shop and closes this panel.
        PayManager.RequestItemList();
    }
    void OnButtonAddMoney()
    {
        IGameUI<UIShopMain>.Instance().ShowShop(E_SHOP_TYPE.E_ITEM);
        IGameUI<UIRoleInformation>.Close();
    }
    #region 战斗力显示动画部分  
    /// <summary>
    /// 初始化战斗力数字显示 （万、亿单位切换）
    /// </summary>
    private void showFightImage(uint uPower = 0, float fScale = 1.0f)
    {
        // The digit string comes from uPower.ToString(), so each character maps to one image slot,
        // from left to right.
        uint uZDL = uPower;
        string strZDL = uPower.ToString();
        //战斗力
        for (int i = 0; i < strZDL.Length; i++)
        {
            //赋值 追加对象
            if (i >= m_listImageNum.Count)
            {                 
                // Numbers longer than the current slot count get new images, created with the
                // type, owner and depth of slot 0 and a copy of its rect; AddNum then repositions
                // them.
                UIImage image = (UIImage)m_uiPanel.m_ObjectCollection.AddObject(
                    m_listImageNum[0].m_eType, "zj_vip_num"+i,
                    m_listImageNum[0].m_pOwner,
                    m_listImageNum[0].m_fDepth);
                image.m_Rect.SetRect(m_listImageNum[0].m_Rect);
                m_listImageNum.Add(image);
            }
            // Each digit after the first is positioned against the image before it, so the list
            // order must match the digit order.
            UIImage lastImage = i > 0 ? m_listImageNum[i - 1] : null;
            string resName = "";
            if (strZDL[i] == 'w') resName = m_strWan; ///万
            else if (strZDL[i] == 'y') resName = m_strYi;  ///亿
            else resName = m_strNum + strZDL[i]; ///数字

            AddNum(m_listImageNum[i], lastImage, resName);
        }
        //隐藏 多余的 （从大数字变小）
        if (m_listImageNum.Count > strZDL.Length)
        {
            // Walks back from the last slot and hides every slot past the string length, stopping
            // at the first slot still in use. This covers a number that got shorter since the last
            // draw.
            for (int i = m_listImageNum.Count - 1; i >= 0; --i)
            {
                if (i >= strZDL.Length)
                {
                    m_listImageNum[i].SetVisible(false);              
                }
                else
                {
                    break;
                }
            }
        }

        #region 居中  
        //计算长度 
        if (m_fZDLInitWidth == float.MinValue)
        {
            // The reference width is summed only on the first call, from the digits visible then.
            // Later calls centre against this width rather than re-measuring.
            m_fZDLInitWidth = 0;
            for (int i = 0; i < m_listImageNum.Count; i++)
            {
                if (m_listImageNum[i].m_bVisible)
                {
                    m_fZDLInitWidth += m_listImageNum[i].m_fWidth;
                }
            }
        }

        // Passing float.MinValue as fScale skips the scaling and re-centring step.
        if (fScale != float.MinValue)
        {
            SetZDLScale(fScale);
        }
        #endregion
    }

    
    /// <summary>
    /// 战斗力增加一位数字
    /// </summary>
    /// <param name="imageCurNum">新增image</param>
    /// <param name="imageLastNum">前一个数字，如果没有则为null</param>
    /// <param name="strResName">需要动态加载的资源名字</param>
    private void AddNum(UIImage imageCurNum, UIImage imageLastNum, string strResName)
    {
        // The left edge is the previous digit's right edge, or the row's start X for the first
        // digit. Every digit shares the same bottom edge.
        float fInitPosX = imageLastNum != null ? imageLastNum.m_Rect.m_fRight : m_fZDLInitPosX;
        float fInitPosY = m_fZDLInitPosY;
        UIRender pRenderConfig = UIManager.GetRenderConfig(strResName);
        if (pRenderConfig != null)
        {
            // Geometry is only recalculated when the image's render differs from the target
            // resource's config. A slot that already shows the same resource keeps its rect.
            if (imageCurNum.m_Render != pRenderConfig)
            {
                //位置 
                imageCurNum.m_Rect.m_fLeft = fInitPosX;
                imageCurNum.m_Rect.m_fBottom = fInitPosY;
                // Size comes from the UV rect scaled by the owning texture's pixel size. Top is
                // bottom minus height, so Y grows downward here.
                imageCurNum.m_Rect.m_fRight = imageCurNum.m_Rect.m_fLeft + pRenderConfig.m_rcUV.GetWidth() * pRenderConfig.m_pOwner.m_nWidth;
                imageCurNum.m_Rect.m_fTop = imageCurNum.m_Rect.m_fBottom - pRenderConfig.m_rcUV.GetHeight() * pRenderConfig.m_pOwner.m_nHeight;
                imageCurNum.InitPosition();
            }
        }
        //资源
        imageCurNum.m_bVisible = true;
        imageCurNum.Load(strResName, false);
    }
    
    /// <summary>
    /// 设置战斗力缩放和布局
    /// </summary>
    private void SetZDLScale(float fScale)
    {
        //计算缩放比例 
        float fLength = 0;
        // First pass: the total scaled width of the visible digits, which is compared with the
        // reference width to find the spare space.
        for (int i = 0; i < m_listImageNum.Count; i++)
        {
            if (m_listImageNum[i].m_bVisible)
            {
                float fPerWidth = m_listImageNum[i].m_fWidth * fScale;
                fLength += fPerWidth;
            }
        }
        // Half the spare width goes to the left, which centres the row. For example, a reference
        // of 70 and five 10-wide digits at scale 1 gives fOff 20, so the row starts 10 right of
        // the start X.
        float fOff = m_fZDLInitWidth - fLength;
        float offX = 0;
        for (int i = 0; i < m_listImageNum.Count; i++)
        {
            if (m_listImageNum[i].m_bVisible)
            {
                float fPerWidth = m_listImageNum[i].m_fWidth * fScale;
                float fPerHeight = m_listImageNum[i].m_fHeight * fScale;
                // Scaled digits are moved down by half their lost height to stay vertically
                // centred. For example, height 20 at scale 0.8 gives 16 high, offset 2.
                float offY = (m_listImageNum[i].m_fHeight - fPerHeight) / 2f;

                m_listImageNum[i].m_Rect.m_fLeft = m_fZDLInitPosX + fOff / 2f + offX;
                m_listImageNum[i].m_Rect.m_fRight = m_listImageNum[i].m_Rect.m_fLeft + fPerWidth;
                m_listImageNum[i].m_Rect.m_fTop =  m_listImageNum[i].m_fInitY + offY;
                m_listImageNum[i].m_Rect.m_fBottom = m_listImageNum[i].m_Rect.m_fTop + fPerHeight;

                offX += fPerWidth; 
            }
        }

        // The rects are only changed as data above; the panel mesh is rebuilt here so the new
        // layout is drawn.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    #endregion

    void OnChangeNameClick()
    {
        // The change-name window opens only if the player holds this commodity ID. Otherwise the
        // same ID is looked up in the commodity config, and its get-way panel is shown when the
        // lookup finds it.
        RoleItem.CommodityItem commodity = RoleItem.GetPlayerCommodity(40312u);
        if (commodity != null)
        {
            IGameUI<UIChangeName>.Instance();
        }
        else
        {
            Item.Config item = ItemCommodity.GetCommodity(40312u);
            if (item != null)
            {
                IGameUI<ItemGetWay>.Instance().ShowGetway(item);
            }
        }
    }
}

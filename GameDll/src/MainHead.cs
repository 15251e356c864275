/*
 * Drives the main head panel: it shows the role's level, name, strength and energy against their
 * configured caps, money, diamonds, VIP level and an experience bar, and draws battle power as a
 * row of glyph images. OnCreate builds everything once and registers OnChange for energy, money
 * and partner events so the text fields refresh, but battle power is never redrawn by OnChange.
 * When battle power differs from the static value kept from the previous panel, OnCreate shows the
 * old number and arms a timer. OnUpdate runs that timer down, counting up to the new number while
 * pulsing its scale, and also cycles a notice effect.
 */
using UnityEngine;
using System.Collections.Generic;

internal class MainHead : IGameUI<MainHead> 
{
    private UIPanel m_uiPanel = null;

    private UIIcon m_iconRole = null;
    private UIText m_TextVIP = null;
    private UIText m_TextLevel = null;
    private UIText m_TextName = null;
    private UIText m_TextTili = null;
    private UIText m_TextJingli = null;
    private UIText m_TextMoney = null;
    private UIText m_TextDiamond = null;
    private UIText m_TextZDL = null;
    UIProgress m_proExp = null;

    UIImage m_imageZDLBG = null;
    UIObject3D m_effect_notice = null;

    /// <summary>
    /// Glyph images for the battle power row; element 0 is the panel's template image and SetZDLNum
    /// appends clones of it whenever a longer string needs more glyphs.
    /// </summary>
    List<UIImage> m_listImageNum = new List<UIImage>();
    /// <summary>
    /// float.MinValue marks these as not yet measured; X and Y are taken from the template glyph in
    /// OnCreate, the width on the first SetZDLNum call.
    /// </summary>
    float m_fZDLInitPosX = float.MinValue;
    float m_fZDLInitPosY = float.MinValue;
    float m_fZDLInitWidth = float.MinValue;
    /// <summary>
    /// Atlas names that SetZDLNum maps the unit letters to, plus the prefix for digit glyphs.
    /// </summary>
    string m_strWan = "main_wan";
    string m_strYi = "main_yi";
    string m_strB = "main_b";
    string m_strM = "main_m";
    string m_strK = "main_k";
    string m_strNum = "main_zlnum";
    /// <summary>
    /// Battle power the count-up animation starts from.
    /// </summary>
    uint m_uPreFight=0;

    /// <summary>
    /// True while the count-up runs; OnUpdate clears it once m_fTime has passed.
    /// </summary>
    bool m_bZDLChange = false;
    float m_fScale = 1.0f;
    /// <summary>
    /// Game time at which the count-up ends.
    /// </summary>
    float m_fTime = 0.0f;
    /// <summary>
    /// Start time and current step (0 to 2) of the repeating notice-effect cycle.
    /// </summary>
    float m_fNoticeTime = 0.0f;
    uint m_uNotceCount = 0;

    /// <summary>
    /// Static so it survives panel destruction: the battle power shown last time, compared on the
    /// next OnCreate to decide whether to animate. Zero means no value has been stored yet.
    /// </summary>
    internal static uint m_uOldFight = 0;
    /// <summary>
    /// Static flag copied into the panel's m_bHoldPanelMessage every OnUpdate; OnDestroy resets it
    /// to false.
    /// </summary>
    internal static bool m_bHoldMessage = false;

    PartnerAutoInc.AutoIncConfig m_EnergyConfig = null;
    PartnerAutoInc.AutoIncConfig m_StrengthConfig = null;

    protected override void OnCreate()
    {

        m_uiPanel = UIManager.CreatePanel("ui/main_head.xml");
        m_uiPanel.m_bEventInRect = false;

        m_TextLevel = (UIText)m_uiPanel.GetObject("level",UIObject.UIObjectType.Text);
        m_TextName = (UIText)m_uiPanel.GetObject("name", UIObject.UIObjectType.Text);
        m_TextTili = (UIText)m_uiPanel.GetObject("tili", UIObject.UIObjectType.Text);
        m_TextJingli = (UIText)m_uiPanel.GetObject("jingli", UIObject.UIObjectType.Text);
        m_TextMoney = (UIText)m_uiPanel.GetObject("jinbi", UIObject.UIObjectType.Text);
        m_TextDiamond = (UIText)m_uiPanel.GetObject("zuanshi", UIObject.UIObjectType.Text);
        m_TextZDL = (UIText)m_uiPanel.GetObject("power", UIObject.UIObjectType.Text);
        m_TextVIP = (UIText)m_uiPanel.GetObject("txt_vip_level", UIObject.UIObjectType.Text);
        m_TextVIP.SetText(RoleInfo.m_uVipLevel.ToString());

        m_EnergyConfig = PartnerAutoInc.GetPartnerAutoInc(PartnerAutoInc.EAutoIncType.eEnergy);
        m_StrengthConfig = PartnerAutoInc.GetPartnerAutoInc(PartnerAutoInc.EAutoIncType.eStrength);
        m_TextLevel.SetText(RoleInfo.m_uLevel.ToString());
        m_TextName.SetText(GameCommon.GetQualityColor(RoleInfo.m_strName, RoleInfo.m_uQuality));
        // Strength and energy are shown as current/limit, with the limits taken from the
        // PartnerAutoInc configs fetched just above, which must be non-null here.
        m_TextTili.SetText(RoleInfo.m_uStrength + "/" + m_StrengthConfig.m_uMaxLimit);
        m_TextJingli.SetText(RoleInfo.m_uEnergy + "/" + m_EnergyConfig.m_uMaxLimit);
        m_TextMoney.SetText(GameCommon.changeWan(RoleInfo.m_uMoney, 100));
        m_TextDiamond.SetText(GameCommon.changeWan(RoleInfo.m_uDiamond, 100));
       
        // zhandouli first
        m_imageZDLBG = (UIImage)m_uiPanel.GetObject("image_zdl_bg",UIObject.UIObjectType.Image);
        // Template glyph; every later glyph copies its type, owner, depth and rect.
        m_listImageNum.Add((UIImage)m_uiPanel.GetObject("main_zlnum",UIObject.UIObjectType.Image));

        m_iconRole = (UIIcon)m_uiPanel.GetObject("iconhead", UIObject.UIObjectType.Icon);
        m_iconRole.Load(RolePartner.GetRolePartner().m_Config.m_strHead, RolePartner.GetRolePartner().m_Config.m_uQuality, Item.ItemType.Partner,0);
        m_iconRole.m_pCallBack = OnClickHead;

        m_proExp = (UIProgress)m_uiPanel.GetObject("progress_exp", UIObject.UIObjectType.Progress);
        // The bar fraction is current exp over the total needed for the next level, e.g. 300 of
        // 1200 gives 0.25; a non-positive requirement, or exp already at or above it, shows a full
        // bar.
        int iAllExp = LevelExp.GetLevelExp((int)RoleInfo.m_uLevel + 1, 0);
        if (iAllExp > RoleInfo.m_uExp && iAllExp >0)
            m_proExp.SetValue((float)RoleInfo.m_uExp / iAllExp);
        else
            m_proExp.SetValue(1.0f);

        m_effect_notice = (UIObject3D)m_uiPanel.GetObject("effect_notice",UIObject.UIObjectType.Object3D);
        // Starts the notice-effect cycle at creation time.
        m_fNoticeTime = GameRoot.m_fTimeSinceGameStart;
        if(m_listImageNum[0]!=null)
        {
            m_fZDLInitPosX = m_listImageNum[0].m_fInitX;
        }
        if(m_listImageNum[0]!=null)
        {
            // The baseline is the template's bottom edge (initial Y plus height), because AddNum
            // places each glyph from its bottom edge upward.
            m_fZDLInitPosY = m_listImageNum[0].m_fInitY+m_listImageNum[0].m_fHeight;
        }


        // bg        
        string strBGName = "i_zhandouli";

        // Above 1,000,000 and below 10,000,000 picks the first variant, above 10,000,000 the
        // second; exactly 10,000,000, or anything up to 1,000,000, keeps the default.
        if (RoleInfo.m_uFight > 1000000 && RoleInfo.m_uFight < 10000000)
            strBGName = "i_zhandouli1";
        else if(RoleInfo.m_uFight>10000000)
            strBGName = "i_zhandouli2";
        m_imageZDLBG.Load(strBGName,false);

        // show battle power
        if (m_uOldFight == 0)
        {
            // First creation: adopt the current value so nothing animates.
            m_uOldFight = RoleInfo.m_uFight;
        }

        // A changed value starts the animation: the row first shows the old value, and
        // UIBattlePower receives the old and new values, but only when no loading screen instance
        // exists.
        if (RoleInfo.m_uFight != m_uOldFight)
        {
            m_bZDLChange = true;
            m_uPreFight = m_uOldFight;

            if(IGameUI<UILoading>.Instance(false)==null)
            {
                UnityEngine.Vector2 v2Pos = new Vector2();
                m_listImageNum[0].GetWorldPosition(out v2Pos.x, out v2Pos.y);
                // The popup is anchored at the first glyph's world position, moved down by its
                // height.
                v2Pos.y = v2Pos.y - m_listImageNum[0].m_Rect.GetHeight();
                IGameUI<UIBattlePower>.Instance().ShowPowerChange(m_uOldFight, RoleInfo.m_uFight, v2Pos);
            }

            // Draws the old value without scaling; OnUpdate later counts up from it.
            SetZDLNum(m_uPreFight, float.MinValue);

            // The count-up ends 3.3 s from now; OnUpdate holds the old value for the first 2.5 s
            // and animates only during the last 0.8 s.
            m_fTime = GameRoot.m_fTimeSinceGameStart + 3.3f;
            if (m_bZDLChange)
            {
                UIPartnerConfig.ClearAllAttr();
            }
        }
        // No change: draw the current value directly.
        if (m_bZDLChange == false)
        {
            SetZDLNum(RoleInfo.m_uFight);
        }
        // Stored for the next creation of this panel.
        m_uOldFight = RoleInfo.m_uFight;
        m_uiPanel.SetCallBack("btnbestrong", onButtonBeStrong, UIObject.UIObjectType.TypeMax);

        UIButton btnvip = (UIButton)m_uiPanel.SetCallBack("btnvip", onButtonVip, UIObject.UIObjectType.TypeMax);

        UIButton btnStrong = (UIButton)m_uiPanel.GetObject("btnbestrong", UIObject.UIObjectType.Button);
        UIImage imageStrong = (UIImage)m_uiPanel.GetObject("new_main_wenzi_bestrong", UIObject.UIObjectType.Image);
        // The be-strong button and its caption are hidden when OpenLimit 67 is closed or the
        // Strong module is off; only when both are open does clicking the battle power background
        // open UIBeStrong.
        if (!OpenLimit.GetOpen(67u))
        {
            btnStrong.SetVisible(false);
            imageStrong.SetVisible(false);
        }
        else if (!ModuleManager.GetModuleState(EModule.Strong))
        {
            btnStrong.SetVisible(false);
            imageStrong.SetVisible(false);
        }
        else
            m_imageZDLBG.m_pCallBack = OnClickZDL;

        // A language string containing "CNN" hides the be-strong controls even if they were
        // enabled above and shows the VIP button; any other language hides the VIP button.
        if (RoleInfo.m_language.Contains("CNN"))
        {
            btnStrong.SetVisible(false);
            imageStrong.SetVisible(false);
            btnvip.SetVisible(true);
        }
        else
        {
            btnvip.SetVisible(false);
        }

        // All three events refresh the same fields through OnChange.
        RegEvent(EventManager.EventType.EnergyChange, OnChange);
        RegEvent(EventManager.EventType.MoneyChange, OnChange);
        RegEvent(EventManager.EventType.PartnerChange, OnChange);
    }

    protected override void OnDestroy()
    {
        // Clears the static hold flag so a later panel does not inherit it.
        m_bHoldMessage = false;
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        // Mirrors the static hold flag into the panel, only writing when the two differ.
        if (m_uiPanel != null && m_uiPanel.m_bHoldPanelMessage != m_bHoldMessage)
        {
            m_uiPanel.m_bHoldPanelMessage = m_bHoldMessage;
        }

        // The notice effect animates only once its render object exists. While MainTop reports a
        // covering panel it is hidden; otherwise a 7 s cycle runs: at 2 s the object is switched
        // off and on to restart it, at 4 s it is switched off, and at 7 s it is switched on and
        // the cycle restarts.
        if (m_effect_notice.m_RenderInstance != null && m_effect_notice.m_RenderInstance.GetRenderObject() != null)
        {
            if (IGameUI<MainTop>.Instance(false) != null && IGameUI<MainTop>.Instance(false).CheckCoverPanel())
            {
                m_effect_notice.SetVisible(false);
            }
            else
            {
                m_effect_notice.m_bVisible = true;
                float fTime = GameRoot.m_fTimeSinceGameStart - m_fNoticeTime;
                if (m_uNotceCount == 0 && fTime > 2.0f)
                {
                    m_effect_notice.m_RenderInstance.GetRenderObject().SetActive(false);
                    m_effect_notice.m_RenderInstance.GetRenderObject().SetActive(true);
                    m_uNotceCount++;
                }
                else if (m_uNotceCount == 1 && fTime > 4.0f)
                {
                    m_effect_notice.m_RenderInstance.GetRenderObject().SetActive(false);
                    m_uNotceCount++;
                }
                else if (m_uNotceCount == 2 && fTime > 7.0f)
                {
                    m_effect_notice.m_RenderInstance.GetRenderObject().SetActive(true);
                    m_fNoticeTime = GameRoot.m_fTimeSinceGameStart;
                    m_uNotceCount = 0;
                }
            }
        }

        if (m_bZDLChange == true)
        {
            // Time left until the count-up ends. Above 0.8 s nothing moves; from 0.8 to 0.4 the
            // scale grows linearly from 1 to 1.5, then from 0.4 to 0 it shrinks back, so 0.6 s or
            // 0.2 s left both give 1.25.
            float fTime = (m_fTime - GameRoot.m_fTimeSinceGameStart);
            if (fTime > 0.8f)
            {
                return;
            }
            else if (fTime < 0.8f && fTime > 0.4f)
            {
                m_fScale = 1.0f + (0.8f - fTime) / 0.4f * 0.5f;
            }
            else if (fTime < 0.4f && fTime > 0)
            {
                m_fScale = 1.0f + (fTime) / 0.4f * 0.5f;
            }
            else if (fTime < 0)
            {
                // Finished: draw the final value at normal scale and stop animating.
                m_bZDLChange = false;
                m_fScale = 1.0f;
                SetZDLNum(RoleInfo.m_uFight, m_fScale);
                return;
            }
            // Linear count from the previous value to the current one over the last 0.8 s; the int
            // casts let the difference go negative, so a drop counts down. E.g. 1000 to 1200 with
            // 0.4 s left gives 1000 + 0.5 * 200 = 1100.
            uint uCurFight = (uint)(m_uPreFight + (0.8f - fTime) / 0.8f * ((int)RoleInfo.m_uFight - (int)m_uPreFight));
            SetZDLNum(uCurFight, m_fScale);
        }
    }

    /// <summary>
    /// Refreshes every text field and the experience bar from RoleInfo by the same rules as
    /// OnCreate; battle power is left alone.
    /// </summary>
    internal void OnChange()
    {
        m_TextLevel.SetText(RoleInfo.m_uLevel.ToString());
        m_TextName.SetText(GameCommon.GetQualityColor(RoleInfo.m_strName, RoleInfo.m_uQuality));
        m_TextTili.SetText(RoleInfo.m_uStrength + "/" + m_StrengthConfig.m_uMaxLimit);
        m_TextJingli.SetText(RoleInfo.m_uEnergy + "/" + m_EnergyConfig.m_uMaxLimit);
        m_TextMoney.SetText(GameCommon.changeWan(RoleInfo.m_uMoney,100));
        m_TextDiamond.SetText(GameCommon.changeWan(RoleInfo.m_uDiamond,100));
        m_TextVIP.SetText(RoleInfo.m_uVipLevel.ToString());
        int iAllExp = LevelExp.GetLevelExp((int)RoleInfo.m_uLevel + 1, 0);
        
        if (iAllExp > RoleInfo.m_uExp && iAllExp > 0)
            m_proExp.SetValue((float)RoleInfo.m_uExp / iAllExp);
        else
            m_proExp.SetValue(1.0f);
    }

    void OnClickHead()
    {
        IGameUI<UIRoleInformation>.Instance();
    }
    void OnClickZDL()
    {
        // Opens UIBeStrong only when OpenLimit 67 is open.
        if(OpenLimit.GetOpen(67u))
            IGameUI<UIBeStrong>.Instance().OnClickLeftBtn(1, 0);
    }


    /// <summary>
    /// Lays out uPower as glyph images. GameCommon.ToZDLString supplies the characters; w, y, b, m
    /// and k map to unit images and any other character to the digit prefix followed by that
    /// character. The default fScale of float.MinValue skips rescaling and keeps the layout AddNum
    /// produced.
    /// </summary>
    void SetZDLNum(uint uPower, float fScale= float.MinValue)
    {
        string str = GameCommon.ToZDLString(uPower);

        for (var i = 0 ; i < str.Length ; i++ )
        {
            if (i >= m_listImageNum.Count)
            {
                // Grows the glyph list on demand by cloning the template's type, owner, depth and
                // rect.
                UIImage img = (UIImage)m_uiPanel.m_ObjectCollection.AddObject(m_listImageNum[0].m_eType, "image_num" + i, m_listImageNum[0].m_pOwner, m_listImageNum[0].m_fDepth);
                img.m_Rect.SetRect( m_listImageNum[0].m_Rect);
                m_listImageNum.Add(img);
            }
            // The previous glyph's right edge is where this one starts.
            UIImage lastImage = (i > 0) ? m_listImageNum[i - 1] : null;

            string strResName="";
            
            if( str[i]=='w' )
                strResName = m_strWan;
            else if( str[i]=='y' )
                strResName = m_strYi;
            else if (str[i] == 'b')
                strResName = m_strB;
            else if (str[i] == 'm')
                strResName = m_strM;
            else if (str[i] == 'k')
                strResName = m_strK;
            else
                strResName = m_strNum + str[i];

            AddNum(m_listImageNum[i], lastImage, strResName);
        }
        // Hides glyphs beyond the string length, walking back from the end; the loop stops at the
        // first index inside the string, which it always reaches because Count exceeds Length
        // here.
        if (m_listImageNum.Count > str.Length)
        {
            for (var i = m_listImageNum.Count - 1;  ; --i)
            {
                if (i < str.Length)
                    break;
                m_listImageNum[i].SetVisible(false);
            }
        }

        // Measured only once, on the first call: the total visible width becomes the reference
        // width that SetZDLScale centres against.
        if (m_fZDLInitWidth == float.MinValue)
        {
            m_fZDLInitWidth = 0;
            for (int i = 0; i < m_listImageNum.Count; i++)
            {
                if(m_listImageNum[i].m_bVisible)
                {
                    m_fZDLInitWidth += m_listImageNum[i].m_fWidth;
                }
            }

        }
        if (fScale != float.MinValue)
        {
            SetZDLScale(fScale);
        }
    }
    

    /// <summary>
    /// Places a glyph at the previous glyph's right edge, or at the initial X for the first glyph,
    /// with its bottom on the baseline. The rect is rebuilt only when the named render config
    /// exists and differs from the glyph's current one; its size is the UV fraction times the atlas
    /// size in pixels, and its top is the bottom minus that height.
    /// </summary>
    void AddNum(UIImage imageCurNum, UIImage imageLastNum, string strResName)
    {
        float fX = (imageLastNum!=null)?imageLastNum.m_Rect.m_fRight:m_fZDLInitPosX;
        float fY = m_fZDLInitPosY;
        UIRender render = UIManager.GetRenderConfig(strResName);
        if(render != null && imageCurNum.m_Render != render)
        {
            imageCurNum.m_Rect.m_fLeft = fX;
            imageCurNum.m_Rect.m_fBottom = fY;
            imageCurNum.m_Rect.m_fRight = imageCurNum.m_Rect.m_fLeft+ render.m_rcUV.GetWidth()* render.m_pOwner.m_nWidth;
            imageCurNum.m_Rect.m_fTop = imageCurNum.m_Rect.m_fBottom - render.m_rcUV.GetHeight() * render.m_pOwner.m_nHeight;
            imageCurNum.InitPosition();
        }
        imageCurNum.m_bVisible = true;
        imageCurNum.Load(strResName,false);
    }

    /// <summary>
    /// Scales every visible glyph and keeps the row centred on the reference width: fEdge is the
    /// reference width minus the scaled width, and half of it shifts the start. E.g. a row 100 wide
    /// at scale 1.5 is 150 wide, so it starts 25 left of the initial X. Each glyph is also centred
    /// vertically around its initial top.
    /// </summary>
    void SetZDLScale(float fScale)
    {
        float fWidth = 0;
        for (int i = 0; i < m_listImageNum.Count; i++)
        {
            if (m_listImageNum[i].m_bVisible)
            {
                float fCurWidth= m_listImageNum[i].m_fWidth *fScale;
                fWidth += fCurWidth;
            }
        }
        float fEdge = (m_fZDLInitWidth-fWidth);

        float fCurX = 0;
        for (int i = 0; i < m_listImageNum.Count; i++)
        {
            if (m_listImageNum[i].m_bVisible)
            {
                float fCurWidth = m_listImageNum[i].m_fWidth * fScale;
                float fCurHeight = m_listImageNum[i].m_fHeight * fScale;
                float fCurY = (m_listImageNum[i].m_fHeight - fCurHeight) / 2;
                m_listImageNum[i].m_Rect.m_fLeft = m_fZDLInitPosX + fEdge / 2 + fCurX;
                m_listImageNum[i].m_Rect.m_fRight = m_listImageNum[i].m_Rect.m_fLeft + fCurWidth;
                m_listImageNum[i].m_Rect.m_fTop = m_listImageNum[i].m_fInitY + fCurY;
                m_listImageNum[i].m_Rect.m_fBottom = m_listImageNum[i].m_Rect.m_fTop + fCurHeight;

                fCurX += fCurWidth;
            }
        }

        // Rebuilds the panel mesh so the moved rects are drawn.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    /// <summary>
    /// Lets other code show or hide the notice effect; does nothing before the effect object
    /// exists.
    /// </summary>
    internal void SetZDLEffectVisible(bool bVisible)
    {
        if (m_effect_notice != null)
        {
            m_effect_notice.SetVisible(bVisible);
        }
    }

    void onButtonBeStrong()
    {
        IGameUI<UIBeStrong>.Instance().OnClickLeftBtn(1, 0);
    }
    void onButtonVip()
    {
        IGameUI<UIVip>.Instance();
    }
}

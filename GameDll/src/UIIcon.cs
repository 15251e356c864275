/*
 * Shows an item or texture icon as up to five stacked UI layers: background, main image, quality
 * frame, a corner badge and a camp emblem. The Load and LoadItem methods choose each layer by
 * looking up render keys through UIManager.GetRenderConfig, and each of them first clears every
 * layer. CollectMesh then turns the chosen layers into rectangles for UIMeshBuilder. Mouse
 * handlers keep the pressed state, which enlarges every layer by 5 pixels, and they fire the
 * stored callback on release. Each change that alters the look queues a mesh rebuild of the owner
 * through UIMeshBuilder.AddBuildMesh.
 */
using System.Security.Cryptography;
using UnityEngine;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Security;

class UIIcon : UIObject
{
    /// <summary>
    /// Main image layer; when it is null, CollectMesh emits no layer at all, even if the other
    /// layers are set.
    /// </summary>
    internal UIRender m_Render;                  //渲染矩阵
    internal UIRender m_RenderBG;                  //渲染矩阵
    internal UIRender m_RenderQuality;                  //渲染矩阵
    /// <summary>
    /// Corner badge layer, placed using m_RectState rather than the full icon rectangle.
    /// </summary>
    internal UIRender m_RenderState;                  //渲染矩阵
    /// <summary>
    /// Emblem layer, sized by the UV size of its render rather than by the icon rectangle.
    /// </summary>
    internal UIRender m_RenderCamp;                  //渲染矩阵
    internal UIManager.UICallBackDelegate m_pCallBack = null;  //回调函数
    internal bool m_bClicked = false;                //点击状态
    internal bool m_bClickeEnable = true;          //是否可点击
    bool m_bClickScale = true;          //是否产生点击放大的效果
    bool m_bEnable = true;          //不再一些条件下  Icon将会失效
    bool m_bMove = false;         //是否为拖动
    /// <summary>
    /// Badge rectangle, stored as an offset from the top-left corner of m_Rect plus a size;
    /// LoadItem and the four-argument Load compute it from the icon size at the time they run.
    /// </summary>
    UIRect m_RectState = new UIRect();   //第二层的位置
    /// <summary>
    /// Mask given to the main layer's mesh rectangle; a value of 0 means CollectMesh uses 2
    /// instead.
    /// </summary>
    internal uint m_uMask = 0;

    internal UIIcon()
    {
        m_eType = UIObject.UIObjectType.Icon;
    }

    //析构函数
    internal override void Destroy()
    {

    }

    internal override void CloneFrom(UIObject obj)
    {
        // The cast throws if obj is not a UIIcon. Only the layers, the mask and the opposite type
        // are copied; the callback, the flags and m_RectState stay as they are.
        UIIcon pIcon = (UIIcon)obj;
        m_Render = pIcon.m_Render;
        m_RenderBG = pIcon.m_RenderBG;
        m_RenderQuality = pIcon.m_RenderQuality;
        m_RenderState = pIcon.m_RenderState;
        m_RenderCamp = pIcon.m_RenderCamp;
        m_uMask = pIcon.m_uMask;
        m_uOppositeType = pIcon.m_uOppositeType;
    }

    internal override void LoadConfig(SecurityElement node, ref float fPositionZ)
    {
        m_uOppositeType = GameFile.GetXMLUIntValue(node, "oppositetype", 0, uint.MaxValue);
        m_Render = UIManager.GetRenderConfig(GameFile.GetXMLString(node, "render", ""));
        m_uMask = GameFile.GetXMLUIntValue(node, "mask", 0, uint.MaxValue);
    }

    internal override void Initialize()
    {

    }

    /// <summary>
    /// Returns false while clicking is disabled, so OnMouseUP fires no callback for a disabled
    /// icon.
    /// </summary>
    internal override bool PointInObject(float fX, float fY)
    {
        if(!m_bClickeEnable)
            return false;

        return m_Rect.PointInRect(fX, fY);
    }

    //调整位置
    private void AdjustClicked(UIMeshBuilder.UIBuildingRenderRect pRender)
    {
        if(m_bClicked && m_bClickScale)
        {
            // Grows the rectangle by 5 on every side, so a 0..64 rect becomes -5..69 and is 74
            // wide while pressed.
            pRender.m_rc.m_fLeft -= 5;
            pRender.m_rc.m_fTop -= 5;
            pRender.m_rc.m_fRight += 5;
            pRender.m_rc.m_fBottom += 5;
        }
    }

    internal override void CollectMesh()
    {
        // Layers are added in this order: background, main, quality, badge, emblem. Each rectangle
        // comes from the current m_Rect, so a moved icon needs a fresh CollectMesh call.
        if(m_Render != null)
        {
            //收集整个Air的Mesh
            if(m_RenderBG != null)
            {
                UIMeshBuilder.UIBuildingRenderRect pRenderBg = UIMeshBuilder.AddBuildingRenderRect(this);
                pRenderBg.m_pRender = m_RenderBG;
                pRenderBg.m_rc.SetRect(m_Rect);
                AdjustClicked(pRenderBg);
                
            }
            //收集整个Air的Mesh
            UIMeshBuilder.UIBuildingRenderRect pRender = UIMeshBuilder.AddBuildingRenderRect(this);
            pRender.m_pRender = m_Render;
            pRender.m_rc.SetRect(m_Rect);
            // Example: with m_uMask 0 the main layer gets mask 2, and with m_uMask 7 it gets 7.
            pRender.m_uMask = m_uMask > 0 ? m_uMask : 2;
            if(m_RenderQuality != null)
            {
                //收集整个Air的Mesh
                UIMeshBuilder.UIBuildingRenderRect pRenderQuality = UIMeshBuilder.AddBuildingRenderRect(this);
                pRenderQuality.m_pRender = m_RenderQuality;
                pRenderQuality.m_rc.SetRect(m_Rect);

                //让Icon的mash比框稍微小一点
                pRender.m_rc.m_fLeft = m_Rect.m_fLeft + 2;
                // With a 0..64 rect the main image becomes 2..62, which keeps it inside the frame;
                // this inset happens before AdjustClicked, so a pressed icon gives -3..67.
                pRender.m_rc.m_fTop = m_Rect.m_fTop + 2;
                pRender.m_rc.m_fRight = m_Rect.m_fRight - 2;
                pRender.m_rc.m_fBottom = m_Rect.m_fBottom - 2;

                AdjustClicked(pRenderQuality);
            }
     
            AdjustClicked(pRender);

            if (m_RenderState != null)
            {
                //收集整个Air的Mesh
                UIMeshBuilder.UIBuildingRenderRect pRenderState = UIMeshBuilder.AddBuildingRenderRect(this);
                pRenderState.m_pRender = m_RenderState;
                // The badge offset is relative to the icon, so m_RectState left 42.8 on an icon at
                // x=100 places the badge at x=142.8.
                pRenderState.m_rc.m_fLeft = m_Rect.m_fLeft + m_RectState.m_fLeft;
                pRenderState.m_rc.m_fTop = m_Rect.m_fTop + m_RectState.m_fTop;
                pRenderState.m_rc.m_fRight = pRenderState.m_rc.m_fLeft + m_RectState.GetWidth();
                pRenderState.m_rc.m_fBottom = pRenderState.m_rc.m_fTop + m_RectState.GetHeight();
                AdjustClicked(pRenderState);
            }

            if (m_RenderCamp != null)
            {
                float nWidth = m_RenderCamp.GetUVWidth();
                float nHeight = m_RenderCamp.GetUVHeight();
                UIMeshBuilder.UIBuildingRenderRect pRenderCamp = UIMeshBuilder.AddBuildingRenderRect(this);
                pRenderCamp.m_pRender = m_RenderCamp;
                // The emblem is centred on the icon's top-left corner and then nudged by (+5,
                // +10). Example: UV size 20x20 and rect left 100, top 50 give the emblem 95..115
                // by 50..70.
                pRenderCamp.m_rc.m_fLeft = m_Rect.m_fLeft - nWidth * 0.5f + 5;
                pRenderCamp.m_rc.m_fTop = m_Rect.m_fTop - nHeight * 0.5f + 10;
                pRenderCamp.m_rc.m_fRight = pRenderCamp.m_rc.m_fLeft + nWidth;
                pRenderCamp.m_rc.m_fBottom = pRenderCamp.m_rc.m_fTop + nHeight;
                AdjustClicked(pRenderCamp);
            }
        }
    }



    internal override void OnMouseDown(InputManager.InputState state)    //左键按下
    {
        m_bClicked = true;
        // Rebuilds the owner's mesh so the enlarged pressed rectangles show at once.
        UIMeshBuilder.AddBuildMesh(m_pOwner);
    }

    internal override void OnMouseUP(InputManager.InputState state)      //左键抬起
    {
        m_bClicked = false;
        // Clearing the pressed state and rebuilding comes first, so the icon shrinks back even
        // when the release point is outside it.
        UIMeshBuilder.AddBuildMesh(m_pOwner);
        // The callback and sound fire only when the release point is still inside the icon and
        // clicking is enabled; releasing after dragging off cancels the click.
        if( PointInObject(state.m_fX, state.m_fY))
        {
            UIManager.SetUIEvent(this, m_pCallBack);
            AudioManager.Play("audio/anchu_anjian.wav.audio", false);
        }
    }

    internal override void OnMouseMove(InputManager.InputState state)    //鼠标移动
    {
        if(m_bMove)
        {
            // Recentres the icon on the pointer while keeping its width and height, e.g. a 64-wide
            // icon at pointer x=300 spans 268..332.
            float nWidth = m_Rect.GetWidth();
            float nHeight = m_Rect.GetHeight();
            m_Rect.m_fLeft = state.m_fX - nWidth / 2;
            m_Rect.m_fRight = state.m_fX + nWidth / 2;
            m_Rect.m_fTop = state.m_fY - nHeight / 2;
            m_Rect.m_fBottom = state.m_fY + nHeight / 2;
            UIMeshBuilder.AddBuildMesh(m_pOwner);
        }
    }

    /// <summary>
    /// Drops every layer so CollectMesh emits nothing, then queues the rebuild.
    /// </summary>
    internal void UnLoad()
    {
        m_Render = null;
        m_RenderQuality = null;
        m_RenderBG = null;
        m_RenderState = null;
        m_RenderCamp = null;
        UIMeshBuilder.AddBuildMesh(m_pOwner);
    }
    internal void Load(uint uID, uint uQuality)
    {
        m_Render = null;
        m_RenderQuality = null;
        m_RenderBG = null;
        m_RenderState = null;
        m_RenderCamp = null;
        // Example: uID 1001 looks up the key "icon1001", and uQuality 3 then picks
        // "common_kuang3", while 0 picks "common_kuang".
        UIRender pRender = UIManager.GetRenderConfig("icon" + uID);

        if (pRender == null) //没有相关配置
        {
            m_Render = null;
        }
        else
        {
            m_Render = pRender;
            if (uQuality != 0)
                m_RenderQuality = UIManager.GetRenderConfig("common_kuang" + uQuality);
            else
                m_RenderQuality = UIManager.GetRenderConfig("common_kuang");

            // The rebuild is queued only when the icon key was found.
            UIMeshBuilder.AddBuildMesh(m_pOwner);

        }
    }

    internal void Load(string strTextureName)
    {
        m_Render = null;
        m_RenderQuality = null;
        m_RenderBG = null;
        m_RenderState = null;
        m_RenderCamp = null;
        // Only the main layer is set; there is no frame, background, badge or emblem.
        m_Render = UIManager.GetRenderConfig(strTextureName);
        UIMeshBuilder.AddBuildMesh(m_pOwner);
   }

    internal void LoadItem(Item.Config config, bool bCamp = true)
    {
        m_Render = null;
        m_RenderQuality = null;
        m_RenderBG = null;
        m_RenderState = null;
        m_RenderCamp = null;
        // The frame, background and badge depend on config.m_Type, and types not listed in a
        // switch keep those layers null until the fallback below.
        m_Render = UIManager.GetRenderConfig(config.m_strIcon);
        switch (config.m_Type)
        {
            case Item.ItemType.Equip:
            case Item.ItemType.Fabao:
            case Item.ItemType.CommoditySP:
            case Item.ItemType.Commodity:
            case Item.ItemType.QiLing:
            case Item.ItemType.QiLingSP:
            case Item.ItemType.QiLingBaoShi:
            case Item.ItemType.Awakening:
            case Item.ItemType.EnergySP:
            case Item.ItemType.AutoUse:
            case Item.ItemType.ZhenFaSP:
                m_RenderBG = UIManager.GetRenderConfig("icon_prop_kuangbg");
                m_RenderQuality = UIManager.GetRenderConfig("common_kuang" + config.m_uQuality);
                break;
            case Item.ItemType.PartnerSP:
                m_RenderBG = UIManager.GetRenderConfig("icon_prop_kuangbg");
                //判断碎片是否被装备
                string strQualityName = "common_kuang" + config.m_uQuality;
                // A partner fragment's frame and emblem come from the partner it composes into.
                // That partner's lookup result goes to GetCampRender only when it is found.
                ItemCommodity.Config sPinfo = (ItemCommodity.Config)config;
                // The partner found here is the one the fragment composes into, and a null result
                // leaves strQualityName as the common_kuang key.
                Partner.Config pConfig = Partner.GetPartnerItem(sPinfo.m_uComposeTarget);
                // When the partner passes the checks in ChangeBetterQuality, a fragment's frame
                // switches from the common_kuang key to a p_quality5x or p_quality6x key.
                ChangeBetterQuality(pConfig, ref strQualityName);
                m_RenderQuality = UIManager.GetRenderConfig(strQualityName);
                break;
            case Item.ItemType.Partner:
                m_RenderBG = UIManager.GetRenderConfig("icon_kuangbg");
                //判断卡片是否被装备
                string strQualityName1 = "p_quality" + config.m_uQuality;
                // Partners look up their own ID, so an owned partner card can get the same
                // upgraded frame as its fragments.
                pConfig = Partner.GetPartnerItem(config.m_uID);
                ChangeBetterQuality(pConfig, ref strQualityName1);
                m_RenderQuality = UIManager.GetRenderConfig(strQualityName1);
                break;
        }

        if (bCamp)
        {
            if (config.m_Type == Item.ItemType.Partner)
            {
                // The cast requires a Partner-typed config to actually be a Partner.Config.
                Partner.Config conf = (Partner.Config)config;
                m_RenderCamp = UIManager.GetRenderConfig(GetCampRender(conf.m_uCampType));
            }
            else if (config.m_Type == Item.ItemType.PartnerSP)
            {
                ItemCommodity.Config data = (ItemCommodity.Config)config;
                Partner.Config conf = Partner.GetPartnerItem(data.m_uComposeTarget);
                if (conf != null)
                    m_RenderCamp = UIManager.GetRenderConfig(GetCampRender(conf.m_uCampType));
            }
        }

        // Runs after the type switch, so only types that set no background get the plain
        // common_kuang or common_kuang_p frame.
        if (m_RenderBG == null)
        {
            if (config.m_Type == Item.ItemType.Partner)
                m_RenderBG = UIManager.GetRenderConfig("common_kuang_p");
            else
                m_RenderBG = UIManager.GetRenderConfig("common_kuang");
        }

        switch (config.m_Type)
        {
            case Item.ItemType.CommoditySP:
            case Item.ItemType.ZhenFaSP:
                m_RenderState = UIManager.GetRenderConfig("icon_prop_suipian" + config.m_uQuality);
                // Puts the badge in the bottom-right corner at 30% of the icon size, 2 pixels in
                // from the edges: for 64x64 the offset is 42.8 and the size 19.2, ending at 62.
                m_RectState.SetSize(m_Rect.GetWidth() * 0.7f - 2, m_Rect.GetHeight() * 0.7f - 2, m_Rect.GetWidth() * 0.3f, m_Rect.GetHeight() * 0.3f);
                break;
            case Item.ItemType.PartnerSP:
                m_RenderState = UIManager.GetRenderConfig("icon_suipian" + config.m_uQuality);
                m_RectState.SetSize(m_Rect.GetWidth() * 0.7f - 2, m_Rect.GetHeight() * 0.7f - 2, m_Rect.GetWidth() * 0.3f, m_Rect.GetHeight() * 0.3f);
                break;
            case Item.ItemType.EnergySP:
                m_RenderState = UIManager.GetRenderConfig("icon_prop_suipian" + config.m_uQuality);
                m_RectState.SetSize(m_Rect.GetWidth() * 0.7f - 2, m_Rect.GetHeight() * 0.7f - 2, m_Rect.GetWidth() * 0.3f, m_Rect.GetHeight() * 0.3f);
                break;
            case Item.ItemType.QiLingSP:
                m_RenderState = UIManager.GetRenderConfig("icon_prop_suipian" + config.m_uQuality);
                m_RectState.SetSize(m_Rect.GetWidth() * 0.7f - 2, m_Rect.GetHeight() * 0.7f - 2, m_Rect.GetWidth() * 0.3f, m_Rect.GetHeight() * 0.3f);
                // This emblem comes from the QiLing type rather than a camp, and it replaces any
                // emblem set above.
                QiLingSystemConfig.QlBase pQlConfig = QiLingSystemConfig.GetQlBaseBySp(config.m_uID);
                if (pQlConfig != null)
                {
                    m_RenderCamp = UIManager.GetRenderConfig( GetQLRender(pQlConfig.m_typeIcon) );
                }
                break;
            case Item.ItemType.PetSP:
                break;
            case Item.ItemType.QiLing:

                break;
        }
        UIMeshBuilder.AddBuildMesh(m_pOwner);
    }

    /// <summary>
    /// Changes strQualityName only for a non-null partner whose m_strPos is not "first" and whose
    /// quality is 5 or 6; otherwise the caller's key is kept.
    /// </summary>
    void ChangeBetterQuality(Partner.Config pConfig, ref string strQualityName)
    {
        if (pConfig != null && pConfig.m_strPos != "first")
        {
            if (pConfig.m_uQuality == 5)
            {
                // The m_nZiZhi bands pick the suffix: 60–69→0, 70–79→1, 80–89→2, 90 and up→3. For
                // example, quality 5 with 75 gives "p_quality51", and values below 60 keep the key
                // unchanged.
                if (pConfig.m_nZiZhi >= 60 && pConfig.m_nZiZhi < 70)
                    strQualityName = "p_quality50";
                else if (pConfig.m_nZiZhi >= 70 && pConfig.m_nZiZhi < 80)
                    strQualityName = "p_quality51";
                else if (pConfig.m_nZiZhi >= 80 && pConfig.m_nZiZhi < 90)
                    strQualityName = "p_quality52";
                else if (pConfig.m_nZiZhi >= 90)
                    strQualityName = "p_quality53";
            }
            else if (pConfig.m_uQuality == 6)
            {
                if (pConfig.m_nZiZhi >= 60 && pConfig.m_nZiZhi < 70)
                    strQualityName = "p_quality60";
                else if (pConfig.m_nZiZhi >= 70 && pConfig.m_nZiZhi < 80)
                    strQualityName = "p_quality61";
                else if (pConfig.m_nZiZhi >= 80 && pConfig.m_nZiZhi < 90)
                    strQualityName = "p_quality62";
                else if (pConfig.m_nZiZhi >= 90)
                    strQualityName = "p_quality63";
            }

        }
    }
    /// <summary>
    /// Works like LoadItem but is driven by a plain texture key, a quality and a type, without an
    /// item config, and it has no partner-frame upgrade.
    /// </summary>
    internal void Load(string strTextureName, uint quality, Item.ItemType type, uint nCamp = 0)
    {
        m_Render = null;
        m_RenderQuality = null;
        m_RenderBG = null;
        m_RenderState = null;
        m_RenderCamp = null;

        m_Render = UIManager.GetRenderConfig(strTextureName);
        // A quality of 0 leaves both the frame and the type-specific background null, so the icon
        // ends up with the plain fallback background.
        if (quality != 0)
        {
            if (type == Item.ItemType.Partner)
            {
                m_RenderBG = UIManager.GetRenderConfig("icon_kuangbg");
                m_RenderQuality = UIManager.GetRenderConfig("p_quality" + quality);
            }
            else
            {
                m_RenderBG = UIManager.GetRenderConfig("icon_prop_kuangbg");
                m_RenderQuality = UIManager.GetRenderConfig("common_kuang" + quality);
            }
        }
        else
        {
            m_RenderQuality = null;
        }

        // Runs for every call, so the default nCamp 0 passes the empty key from GetCampRender to
        // the lookup.
        m_RenderCamp = UIManager.GetRenderConfig(GetCampRender(nCamp));

        if (m_RenderBG == null)
        {
            if (type == Item.ItemType.Partner)
                m_RenderBG = UIManager.GetRenderConfig("common_kuang_p");
            else
                m_RenderBG = UIManager.GetRenderConfig("common_kuang");
        }

        switch (type)
        {
            case Item.ItemType.CommoditySP:
            case Item.ItemType.ZhenFaSP:
                m_RenderState = UIManager.GetRenderConfig("icon_prop_suipian" + quality);
                m_RectState.SetSize(m_Rect.GetWidth() * 0.7f - 2, m_Rect.GetHeight() * 0.7f - 2, m_Rect.GetWidth() * 0.3f, m_Rect.GetHeight() * 0.3f);
                break;
            case Item.ItemType.PartnerSP:
                m_RenderState = UIManager.GetRenderConfig("icon_suipian" + quality);
                m_RectState.SetSize(m_Rect.GetWidth() * 0.7f - 2, m_Rect.GetHeight() * 0.7f - 2, m_Rect.GetWidth() * 0.3f, m_Rect.GetHeight() * 0.3f);
                break;
            case Item.ItemType.EnergySP:
                m_RenderState = UIManager.GetRenderConfig("icon_prop_suipian" + quality);
                m_RectState.SetSize(m_Rect.GetWidth() * 0.7f - 2, m_Rect.GetHeight() * 0.7f - 2, m_Rect.GetWidth() * 0.3f, m_Rect.GetHeight() * 0.3f);
                break;
            case Item.ItemType.PetSP:
                break;
        }

        // The rebuild is skipped when neither the main image nor the frame was found.
        if (m_Render == null && m_RenderQuality == null)
        {
        }
        else
            UIMeshBuilder.AddBuildMesh(m_pOwner);
    }

    /// <summary>
    /// Maps camps 1, 2 and 3 to emblem keys; any other value, including 0, gives an empty key.
    /// </summary>
    string GetCampRender(uint nCamp)
    {
        if (nCamp == 1)
            return "zhenying_sheng";
        else if (nCamp == 2)
            return "zhenying_ling";
        else if (nCamp == 3)
            return "zhenying_mo";
        return "";
    }

    /// <summary>
    /// Maps the three QiLing type strings to emblem keys; any other string gives an empty key.
    /// </summary>
    string GetQLRender(string strType)
    {
        if (strType == "ql_type_gongji")
            return "qiling_type0";
        else if (strType == "ql_type_zhiliao")
            return "qiling_type1";
        else if (strType == "ql_type_kongzhi")
            return "qiling_type2";
        return "";
    }

    internal void SetEnable(bool bEnable)
    {
        m_bEnable = bEnable;
        // Keeps the current alpha and only swaps the tint, e.g. m_fAlpha 0.5 gives 127 because the
        // cast truncates 127.5. Disabled icons are tinted black and enabled ones white.
        byte Color = (byte)(m_fAlpha * 255);
        m_Color = m_bEnable ? new Color32(255, 255, 255, Color) : new Color32(0, 0, 0, Color);
        UIMeshBuilder.AddBuildMesh(m_pOwner);
    }

    internal void SetClickScale(bool bScale)
    {
        // Turning this off stops AdjustClicked from growing the layers while the icon is pressed.
        m_bClickScale = bScale;
    }

    // The click callback gets this icon and the user data.
    internal void SetCallBackThree(UICallBackThreeDelegate pCallBack, object pUserData)
    {
        // The user data is also stored on the icon, and the new callback replaces any earlier one.
        m_UserData = pUserData;
        // The wrapper captures this icon and pUserData, so UIManager.SetUIEvent in OnMouseUP can
        // call it without arguments.
        m_pCallBack = delegate() { pCallBack(this, pUserData); };
    }

    // The layout the icon belongs to (an info card); kept with the icon.
    internal string m_strRes = "";
    internal void SetRes(string strRes)
    {
        m_strRes = strRes;
    }

    /// <summary>
    /// The background layer named by a render key: setting spriteName loads m_RenderBG.
    /// </summary>
    internal class BackGround
    {
        internal UIIcon m_pIcon;
        internal string spriteName
        {
            // Returns an empty string when the icon has no background layer.
            get { return m_pIcon.m_RenderBG != null ? m_pIcon.m_RenderBG.m_strKey : ""; }
            set
            {
                m_pIcon.m_RenderBG = UIManager.GetRenderConfig(value);
                // Setting the background queues a rebuild of the owning icon's mesh, so the new
                // layer shows.
                UIMeshBuilder.AddBuildMesh(m_pIcon.m_pOwner);
            }
        }
    }
    /// <summary>
    /// Each read creates a new wrapper bound to this icon, so the wrappers hold no state of their
    /// own and all of them act on the same m_RenderBG.
    /// </summary>
    internal BackGround m_pBackGround { get { return new BackGround() { m_pIcon = this }; } }

}

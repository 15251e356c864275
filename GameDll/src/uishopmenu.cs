using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

internal class UIShopMenu : IGameUI<UIShopMenu>
{
    /// <summary>
    /// Length in seconds of the open and close scale animations.
    /// </summary>
    private const float m_fInterval = 0.3f;
    enum ShopType
    {
        e_partner,
        e_arena,
        e_suiluan,
        e_animal,
        e_juantuan,
        e_guwu,
        e_qiling,
        e_max,
    }

    /// <summary>
    /// Pops up a grid of shop buttons, three per row, holding only the shops whose feature is open,
    /// each with an icon and a red-dot flag. SetParent starts the opening animation from the centre
    /// of the parent object, and OnUpdate scales and moves the panel over m_fInterval seconds.
    /// CloseMenu runs the same animation back to scale 0 and then closes the window. A click
    /// outside the panel, other than one MainTop.PointShopMenu claims, closes the menu.
    /// </summary>
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uishop_menu.xml");
        m_uiPanel.m_SpaceCallBack = CloseMenu;

        m_listShop = (UIList)m_uiPanel.GetObject("list_shop", UIObject.UIObjectType.List);
        m_ShopType.Clear();
        //判断功能是否开放添加按钮
        for (ShopType i = ShopType.e_partner; i < ShopType.e_max; i++)
        {
            if (CheckFuctionOpen(i))
            {
                m_ShopType.Add(i);
            }
        }
        m_listShop.Clear();
        //listitem
        int lineCount = m_ShopType.Count % 3 == 0 ? m_ShopType.Count / 3 : m_ShopType.Count / 3 + 1;
        for (int i = 0; i < lineCount; i++)
        {
            UIList.Element ele = m_listShop.AddLine(0, false, true);
            for (int j = 0; j < 3; j++)
            {
                int index = i * 3 + j;
                if (index < m_ShopType.Count)
                {
                    ShopType shopType = m_ShopType[index];
                    
                    UIImage imgShop = (UIImage)ele.m_Collection.GetObject("image_shop" + j, UIObject.UIObjectType.Image);
                    UIImage imgRed = (UIImage)ele.m_Collection.GetObject("image_red" + j, UIObject.UIObjectType.Image);
                    imgShop.Load(GetShopIcon(shopType), false);
                    // shopType is declared inside the loop, so each delegate captures its own
                    // value rather than the last one.
                    imgShop.m_pCallBack = delegate()
                    {
                        OnClickShop(shopType);
                    };
                    imgRed.SetVisible(CheckShopRed(shopType));
                }
                else
                {
                    ele.m_Collection.SetObjectVisible("image_bg" + j, false);
                    ele.m_Collection.SetObjectVisible("image_shop" + j, false);
                    ele.m_Collection.SetObjectVisible("image_red" + j, false);
                }
            }
        }
        m_listShop.AdjustSize();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        if (m_bStartAnim)
        {
            m_fAnimTime += GameRoot.m_fTimeSinceLastFrame;
            // Mathf.Lerp clamps its factor to 0..1, so the scale holds at the target once the
            // interval has passed.
            float scale = Mathf.Lerp(m_fInitScale, m_fDestScale, m_fAnimTime / m_fInterval);            
            m_uiPanel.m_vScale = Vector3.one * scale;

            // This clamp only affects the position below; the panel scale is already set.
            if (scale > 1.0f)
            {
                scale = 1.0f;
            }
            else if(scale < 0)
            {
                scale = 0.0f;
            }

            // At scale 0 the panel sits at the parent's centre; at scale 1 it is offset by -43 in
            // X and +40 in Y.
            float fX = m_lineX - m_dirX * scale;
            float fY = m_lineY + m_dirY * scale;

            m_uiPanel.SetPosition(fX , fY);
            UIMeshBuilder.AddBuildMesh(m_uiPanel);
            // Stops once the interval has elapsed and the scale is on target. On closing, the menu
            // is destroyed once the scale reaches 0.
            if (m_fAnimTime >= m_fInterval)
            {
                m_bStartAnim = false;
                if (m_fDestScale == 0.0f)
                {
                    Close();
                }
            }
        }
        // A click outside the panel closes the menu, unless MainTop.PointShopMenu reports that
        // point.
        if (InputManager.m_InputState[0].m_bClicked)
        {
            Vector2 pos = new Vector2(InputManager.m_InputState[0].m_fX, InputManager.m_InputState[0].m_fY);
            if (m_uiPanel != null && !m_uiPanel.PointInObject(pos.x, pos.y))
            {               
                if (IGameUI<MainTop>.Instance(false) != null && IGameUI<MainTop>.Instance(false).PointShopMenu(pos))
                {
                    return;
                }
                CloseMenu();
            }
        }
    }

    internal void CloseMenu()
    {
        // A request while an animation is running is dropped, including one during the opening
        // animation.
        if (!m_bStartAnim)
        {
            m_fInitScale = 1.0f;
            m_fDestScale = 0.0f;
            m_fAnimTime = 0;
            m_bStartAnim = true;
        }
    }

    void OnClickShop(ShopType sType)
    {
        switch(sType)
        {
            case ShopType.e_partner:
                IGameUI<UIShopMain>.Instance(true).ShowShop(E_SHOP_TYPE.E_PARTNER);
                break;
            case ShopType.e_arena:
                IGameUI<UIShopExchange>.Instance(true).ShowShop(UIShopExchange.ShopType.Arena);
                break;
            case ShopType.e_suiluan:
                IGameUI<UIShopExchange>.Instance(true).ShowShop(UIShopExchange.ShopType.SJZD);
                break;
            case ShopType.e_animal:
                IGameUI<UIShopExchange>.Instance(true).ShowShop(UIShopExchange.ShopType.SZRQ);
                break;
            case ShopType.e_juantuan:
                // Without a guild (id 0) a tip shows for 2 seconds instead of the shop.
                if (GuildManager.m_uID == 0)
                  TipsManage.ShowTips(StringManager.GetString("NOT_IN_JUNTUAN"), 2f, false);
                else
                    UIShopMain.Instance().ShowShop(E_SHOP_TYPE.E_JUNTUAN);
                break;
            case ShopType.e_guwu:
                UIShopMain.Instance().ShowShop(E_SHOP_TYPE.E_GUWU);
                break;
            case ShopType.e_qiling:
                UIShopMain.Instance().ShowShop(E_SHOP_TYPE.E_QILING);
                break;
        }
        // Choosing a shop closes the menu at once, without the closing animation.
        Close();
    }

    bool CheckFuctionOpen(ShopType sType)
    {
        switch (sType)
        {
            case ShopType.e_partner:
                // The partner shop is always listed; the others depend on OpenLimit.GetOpen with
                // their own ids.
                return true;
            case ShopType.e_arena:
                return OpenLimit.GetOpen(8u);
            case ShopType.e_suiluan:
                return OpenLimit.GetOpen(14u);
            case ShopType.e_animal:
                return OpenLimit.GetOpen(21u);
            case ShopType.e_juantuan:
                return OpenLimit.GetOpen(24u);
            case ShopType.e_guwu:
                return OpenLimit.GetOpen(26u);
            case ShopType.e_qiling:
                return OpenLimit.GetOpen(82u);    
        }              
        return false;
    }

    bool CheckShopRed(ShopType sType)
    {
        // The animal shop has no case and falls through to false, as does any other unlisted type.
        switch (sType)
        {
            case ShopType.e_partner:
                return ShopManager.GetNormalShopState(1);
            case ShopType.e_arena:
                return ShopManager.CheckShopReward(UIShopExchange.ShopType.Arena);
            case ShopType.e_suiluan:
                return ShopManager.CheckShopReward(UIShopExchange.ShopType.SJZD);
            case ShopType.e_juantuan:
                return ShopManager.CheckShopReward(UIShopExchange.ShopType.JTSD) || GuildManager.m_redpointShop == 1;
            case ShopType.e_guwu:
                return ShopManager.GetNormalShopState(2);
            case ShopType.e_qiling:
                return false;
        }
        return false;
    }

    string GetShopIcon(ShopType sType)
    {
        switch (sType)
        {
            case ShopType.e_partner:
                return "nm_yongbingsd";
            case ShopType.e_arena:
                return "nm_jingjisd";
            case ShopType.e_suiluan:
                return "nm_suiluansd";
            case ShopType.e_animal:
                return "nm_yishousd";
            case ShopType.e_juantuan:
                return "nm_juntuansd";
            case ShopType.e_guwu:
                return "nm_guwusd";
            case ShopType.e_qiling:
                return "nm_qilingshangdian";      
    }
        // Any type without an icon name gets an empty string.
        return "";   
    }
    /// <summary>
    /// Must be called after creation to set the anchor; it starts the opening animation from scale
    /// 0 to 1, anchored at the centre of the parent's rect.
    /// </summary>
    internal void SetParent(UIObject parent)
    {
        m_parent = parent;
        m_fInitScale = 0f;
        m_fDestScale = 1.0f;
        m_fAnimTime = 0;
        m_bStartAnim = true;
        m_lineX = m_parent.m_Rect.m_fLeft + (m_parent.m_Rect.m_fRight-m_parent.m_Rect.m_fLeft)/2;
        m_lineY = m_parent.m_Rect.m_fTop + (m_parent.m_Rect.m_fBottom - m_parent.m_Rect.m_fTop)/2;
    }

    private UIPanel m_uiPanel = null;
    private UIList m_listShop = null;
    private List<ShopType> m_ShopType = new List<ShopType>();
    bool m_bStartAnim = false;
    float m_fInitScale = 0f;
    float m_fDestScale = 1f;
    float m_fAnimTime = 0f;
    UIObject m_parent = null;

    float m_lineX = 0f;
    float m_lineY = 0f;
    /// <summary>
    /// Offsets from the anchor reached at full scale.
    /// </summary>
    float m_dirX = 43;
    float m_dirY = 40;
}

/*
 * Shows a box of up to six reward items in a row, each with icon, name, count and effects, plus a
 * description line. OnCreate binds six fixed slots from the panel layout and measures the row.
 * ShowGiftItem centres the first rewards.Count slots within that row, fills them from item
 * configs, and hides the remaining slots. When isGet is false, the effect objects are switched on.
 */
using UnityEngine;
using System.Collections.Generic;

class UIJewelryAnMoBox : IGameUI<UIJewelryAnMoBox>
{
    private UIPanel m_uiPanel = null;
    /// <summary>
    /// Number of slots in the layout; m_ItemInfo and the loops in ShowGiftItem use it as the slot
    /// count.
    /// </summary>
    const int ICON_COUNT = 6;
    /// <summary>
    /// Groups the panel objects of one slot so they can be moved and hidden together.
    /// </summary>
    class ItemInfo
    {
        internal UIIcon     m_Icon;
        internal UIImage    m_IconBg;
        internal UIText     m_Name;
        internal UIText     m_Count;
        internal UIObject3D m_Effect;
        internal UIObject3D m_EffectUp;
    }

    private ItemInfo[] m_ItemInfo = new ItemInfo[ICON_COUNT];

    /// <summary>
    /// Row geometry read from the layout in OnCreate: the left edge of the first icon, and the span
    /// from there to the right edge of the last icon.
    /// </summary>
    private float   m_fIconX;
    private float   m_fIconWidth;
    private float   m_fIconNameOffset;
    private float   m_fIconCountOffset;

    private UIText  m_title = null;

    #region Virtual Function
    protected override void OnCreate()
    {
        AudioManager.Play("audio/yinxiao_kaibaoxiang.wav.audio", false);

        m_uiPanel = UIManager.CreatePanel("ui/uijewelryanmobox.xml");
        m_uiPanel.SetCallBack("common_x", OnButtonClose);

        for (int i = 0; i < ICON_COUNT; i++)
        {
            m_ItemInfo[i] = new ItemInfo();

            // Objects are looked up by name with a suffix starting at 1, so slot 0 uses itemicon1,
            // icondi1 and so on.
            m_ItemInfo[i].m_Icon        = (UIIcon)m_uiPanel.GetObject("itemicon" + (i + 1), UIObject.UIObjectType.Icon);
            m_ItemInfo[i].m_IconBg      = (UIImage)m_uiPanel.GetObject("icondi" + (i + 1), UIObject.UIObjectType.Image);
            m_ItemInfo[i].m_Name        = (UIText)m_uiPanel.GetObject("txt_hela_itemiconname" + (i + 1), UIObject.UIObjectType.Text);
            m_ItemInfo[i].m_Count       = (UIText)m_uiPanel.GetObject("txt_hela_itemicon" + (i + 1), UIObject.UIObjectType.Text);

            m_ItemInfo[i].m_Effect      = (UIObject3D)m_uiPanel.GetObject("iconEffect" + (i + 1) , UIObject.UIObjectType.Object3D);
            m_ItemInfo[i].m_EffectUp    = (UIObject3D)m_uiPanel.GetObject("iconEffectUp" + (i + 1) , UIObject.UIObjectType.Object3D);

            // Both effect objects start hidden; only the isGet branch of ShowGiftItem switches
            // them on.
            m_ItemInfo[i].m_Effect.SetVisible(false);
            m_ItemInfo[i].m_EffectUp.SetVisible(false);

            m_ItemInfo[i].m_Icon.m_pCallBack = OnIconItem;
        }

        ItemInfo itemFirst = m_ItemInfo[0];
        m_fIconX = itemFirst.m_Icon.m_Rect.m_fLeft;
        // m_fIconWidth is the span of the whole row, not the width of one icon; ShowGiftItem
        // divides it by ICON_COUNT.
        m_fIconWidth = m_ItemInfo[ICON_COUNT - 1].m_Icon.m_Rect.m_fRight - m_fIconX;

        // Offsets of the name and count from the icon, taken from the layout. ShowGiftItem
        // adds them to each new icon x.
        m_fIconNameOffset = itemFirst.m_Name.m_Rect.m_fLeft - m_fIconX;
        m_fIconCountOffset = itemFirst.m_Count.m_Rect.m_fLeft - m_fIconX;

        m_title = (UIText)m_uiPanel.GetObject("des", UIObject.UIObjectType.Text);

        // Removes every tip from TipsManage when the box opens.
        TipsManage.RemoveAllTips();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
       
    }
    #endregion

    #region Public Function
    //显示领取的物品
    internal void ShowGiftItem(List<Item.Config> rewards, bool isGet, string des)
    {
        // The row is cut into ICON_COUNT equal cells and the used cells are centred. With a span
        // of 600 and 3 rewards, each cell is 100 wide, the start offset is (600 - 300) / 2 = 150,
        // and the icons land at m_fIconX + 150, 250 and 350.
        float iconWidth = m_fIconWidth / ICON_COUNT;
        float iconStartOffset = (m_fIconWidth - iconWidth * rewards.Count) / 2;
        int i = 0;
        ItemInfo itemInfo;
        for (; i < rewards.Count; i++)
        {
            itemInfo = m_ItemInfo[i];

            Item.Config itemConfig = null;
            // A non-zero id looks the item up directly; id 0 falls back to Item.GetAutoUseItem by
            // m_Type.
            if (rewards[i].m_uID != 0)
            {
                itemConfig = Item.GetItem(rewards[i].m_uID);
            }
            else
            {
                itemConfig = Item.GetAutoUseItem(rewards[i].m_Type);
            }

            if (itemConfig != null)
            {
                itemInfo.m_Icon.m_UserData = itemConfig;
                itemInfo.m_Icon.LoadItem(itemConfig, true);
                itemInfo.m_Name.SetText(GameCommon.GetQualityColor(itemConfig.m_uQuality) + itemConfig.m_strName); 
                itemInfo.m_Count.SetText("x" + rewards[i].m_uCount);
                itemInfo.m_EffectUp.LoadUIEffect(98, 0f);

            }
            else
            {
                itemInfo.m_Icon.SetVisible(false);
                itemInfo.m_IconBg.SetVisible(false);
                itemInfo.m_Name.SetVisible(false);
                itemInfo.m_Count.SetVisible(false);
                itemInfo.m_Effect.SetVisible(false);
                itemInfo.m_EffectUp.SetVisible(false);
            }

            float iconX = m_fIconX + (iconStartOffset + iconWidth * i);
            itemInfo.m_Icon.SetPosition(iconX, itemInfo.m_Icon.m_Rect.m_fTop);
            // The background sits 8 units left of the icon; the upper effect sits 8 units left of
            // and 2 units above the icon top.
            itemInfo.m_IconBg.SetPosition(iconX - 8, itemInfo.m_IconBg.m_Rect.m_fTop);
            itemInfo.m_Name.SetPosition(iconX + m_fIconNameOffset, itemInfo.m_Name.m_Rect.m_fTop);
            itemInfo.m_Count.SetPosition(iconX + m_fIconCountOffset, itemInfo.m_Count.m_Rect.m_fTop);
            itemInfo.m_Effect.SetPosition(iconX, itemInfo.m_Icon.m_Rect.m_fTop);
            itemInfo.m_EffectUp.SetPosition(iconX - 8, itemInfo.m_Icon.m_Rect.m_fTop - 2);
        }

        // Slots past the reward count hide their icon, background, name and count; their effect
        // objects are left as they were.
        i = rewards.Count;
        for (; i < ICON_COUNT; i++)
        {
            itemInfo = m_ItemInfo[i];
            itemInfo.m_Icon.SetVisible(false);
            itemInfo.m_IconBg.SetVisible(false);
            itemInfo.m_Name.SetVisible(false);
            itemInfo.m_Count.SetVisible(false);
        }

        // When isGet is false, both effects are switched on for all six slots, including the slots
        // hidden above.
        if (!isGet)
        {
            for (int j = 0; j < m_ItemInfo.Length; j++)
            {
                if (m_ItemInfo[j].m_Effect != null && m_ItemInfo[j].m_EffectUp != null)
                {
                    m_ItemInfo[j].m_Effect.SetVisible(true);
                    m_ItemInfo[j].m_EffectUp.SetVisible(true);
                }
            }

        }

        m_title.SetText(des);
    }
    #endregion

    #region callback

    void OnIconItem()
    {
    }

    void OnButtonClose()
    {
        IGameUI<UIJewelryAnMoBox>.Close(false);      
    }
    #endregion

};

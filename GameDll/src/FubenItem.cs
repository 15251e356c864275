/*
 * Shows the chest popup for either one stage's item box or one star tier of a chapter. OnCreate
 * binds six reward slots and records the first slot's layout offsets. ShowStageItem or
 * ShowStarItem then picks the drops, lays them out centred through SetItem and sets the
 * not-claimable mark, claimed mark and claim button from the role's progress. OnButtonGet sends
 * the matching claim request and closes the popup, and UpdateStarItem switches an open star box to
 * claimed when called for the same chapter and tier.
 */
using UnityEngine;

/// <summary>
/// Chest popup for a stage box or a chapter star box. Exactly one of m_StageItem and m_StarItem is
/// set, and OnButtonGet chooses the request from that.
/// </summary>
class FubenItem : IGameUI<FubenItem>
{
    /// <summary>
    /// Widgets of one reward slot, looked up in OnCreate by name with a 1-based suffix.
    /// </summary>
    class ItemInfo
    {
        internal UIIcon		m_Icon;
        internal UIImage	m_IconBg;
        internal UIText		m_Name;
        internal UIText		m_Count;
        internal UIObject3D	m_Effect;
        internal UIObject3D m_EffectUp;
    };

    private UIPanel				m_uiPanel = null;
    private UIButton			m_btnGet = null;
    /// <summary>
    /// Sized to ICON_COUNT; slot i binds the panel objects whose names end in i+1.
    /// </summary>
    private ItemInfo[]			m_ItemInfo = new ItemInfo[6];
    private const int			ICON_COUNT = 6;
    private UIText				m_TextTitle;
    /// <summary>
    /// Layout read from the panel in OnCreate: left edge of slot 1, full row width, and the name
    /// and count offsets from the icon's left edge, reused whenever SetItem moves the slots.
    /// </summary>
    private float				m_fIconX;
    private float				m_fIconWidth;
    private float				m_fIconNameOffset;
    private float				m_fIconCountOffset;
    private Duplicate.Chapter	m_StarItem = null;
    private Duplicate.StageItem m_StageItem = null;
    private UIText				m_lingqu_Text = null;
    /// <summary>
    /// Number of slots filled by the last SetItem; showEffect lights effects only on these.
    /// </summary>
    private int					m_nUsedSlots = ICON_COUNT;

    /// <summary>
    /// Star tier shown by ShowStarItem; it is sent with the claim and compared in UpdateStarItem.
    /// </summary>
    uint m_uChapterItemStar = 0;
    protected override void OnCreate()
    {
        // Runs before any Show call, and every widget the Show methods touch is bound here.
        AudioManager.Play("audio/yinxiao_kaibaoxiang.wav.audio", false);
        // create ui panel
        m_uiPanel = UIManager.CreatePanel("ui/instance_baoxiang.xml");
        m_uiPanel.SetCallBack("common_x", OnButtonClose);
        m_TextTitle = (UIText)m_uiPanel.GetObject("txt_hela_tongguan");
        m_btnGet = (UIButton)m_uiPanel.SetCallBack("instance_xinbutton", OnButtonGet);
        m_lingqu_Text = (UIText)m_uiPanel.GetObject("lingqu");

        for (int i = 0; i < ICON_COUNT; i++)
        {
            m_ItemInfo[i] = new ItemInfo();
            m_ItemInfo[i].m_Icon = (UIIcon)m_uiPanel.GetObject("itemicon" + (i + 1));
            m_ItemInfo[i].m_IconBg = (UIImage)m_uiPanel.GetObject("icondi" + (i + 1));
            m_ItemInfo[i].m_Name = (UIText)m_uiPanel.GetObject("txt_hela_itemiconname" + (i + 1));
            m_ItemInfo[i].m_Count = (UIText)m_uiPanel.GetObject("txt_hela_itemicon" + (i + 1));
            m_ItemInfo[i].m_Effect = (UIObject3D)m_uiPanel.GetObject("iconEffect" + (i + 1));
            m_ItemInfo[i].m_EffectUp = (UIObject3D)m_uiPanel.GetObject("iconEffectUp" + (i + 1));
            // Effects start hidden; showEffect turns them on only for a box that can still be
            // claimed.
            m_ItemInfo[i].m_Effect.SetVisible(false);
            m_ItemInfo[i].m_EffectUp.SetVisible(false);
            // Every icon shares OnIconItem, which reads the clicked icon's m_UserData.
            m_ItemInfo[i].m_Icon.m_pCallBack = OnIconItem;
        }
        ItemInfo item = m_ItemInfo[0];
        m_fIconX = item.m_Icon.m_Rect.m_fLeft;
        // The row width runs from the left edge of the first icon to the right edge of the sixth,
        // as laid out in the panel.
        m_fIconWidth = m_ItemInfo[5].m_Icon.m_Rect.m_fRight - m_fIconX;
        // These offsets keep each label at the same distance from its icon after SetItem
        // repositions the row.
        m_fIconNameOffset = item.m_Name.m_Rect.m_fLeft - m_fIconX;
        m_fIconCountOffset = item.m_Count.m_Rect.m_fLeft - m_fIconX;

    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }

    private void SetItem(Duplicate.DropItem[] dropitem)
    {
        // The spacing is the row width split into six equal parts, whatever the number of drops.
        float fIconSpace = m_fIconWidth / ICON_COUNT;
        m_nUsedSlots = dropitem.Length;
        // Centres the used slots in the row. Example: width 600 with 3 items gives a spacing of
        // 100 and an offset of 150.
        float fOffsetX = (m_fIconWidth - fIconSpace * dropitem.Length) / 2;

        int i = 0;
        ItemInfo itemInfo;
        // More than ICON_COUNT drops would index past m_ItemInfo.
        for (; i < dropitem.Length; i++)
        {
            itemInfo = m_ItemInfo[i];
            Item.Config config = null;
            // An id of 0 means the drop is a currency-like type resolved by item type.
            if (dropitem[i].m_uID != 0)
            {
                config = Item.GetItem(dropitem[i].m_uID);
            }
            else
            {
                config = Item.GetAutoUseItem((Item.ItemType)dropitem[i].m_uType);
            }
            // A drop with no config leaves its slot fully hidden, though it is still positioned
            // below.
            if (config != null)
            {
                // m_UserData carries the config so that a click on the icon can open its item
                // info.
                itemInfo.m_Icon.m_UserData = config;
                itemInfo.m_Icon.LoadItem(config);
                itemInfo.m_Name.SetText(GameCommon.GetQualityColor(config.m_uQuality) + config.m_strName);
                itemInfo.m_Count.SetText("x" + GameCommon.changeShiWan(dropitem[i].m_uCount));
                itemInfo.m_EffectUp.LoadUIEffect(98);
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

            // Example: m_fIconX 100, spacing 100 and offset 150 put slot i = 1 at x 350.
            float fx = m_fIconX + fOffsetX + fIconSpace * i;
            itemInfo.m_Icon.SetPosition(fx, itemInfo.m_Icon.m_Rect.m_fTop);
            itemInfo.m_IconBg.SetPosition(fx - 8, itemInfo.m_IconBg.m_Rect.m_fTop);
            itemInfo.m_Name.SetPosition(fx + m_fIconNameOffset, itemInfo.m_Name.m_Rect.m_fTop);
            itemInfo.m_Count.SetPosition(fx + m_fIconCountOffset, itemInfo.m_Count.m_Rect.m_fTop);
            itemInfo.m_Effect.SetPosition(fx, itemInfo.m_Icon.m_Rect.m_fTop);
            itemInfo.m_EffectUp.SetPosition(fx - 8, itemInfo.m_Icon.m_Rect.m_fTop - 2);
        }
        // Slots left unused are hidden. They are never shown again on this instance, so a later
        // call with more items keeps them hidden.
        for (i = dropitem.Length; i < ICON_COUNT; i++)
        {
            itemInfo = m_ItemInfo[i];
            itemInfo.m_Icon.SetVisible(false);
            itemInfo.m_IconBg.SetVisible(false);
            itemInfo.m_Name.SetVisible(false);
            itemInfo.m_Count.SetVisible(false);
        }
    }

    internal void ShowStageItem(Duplicate.StageItem stageItem)
    {
        // Both status marks are cleared first, then set again from the stage's progress below.
        m_uiPanel.SetObjectVisible("item_bukelingqu", false);
        m_uiPanel.SetObjectVisible("item_yilingqu", false);
        m_StageItem = stageItem;
        m_StarItem = null;
        m_TextTitle.SetText(string.Format(StringManager.GetString("DUP_STARBOX_2")));
        SetItem(m_StageItem.m_uItem);
        // Progress is looked up by the owning stage's id; a null result is handled as not cleared.
        RoleDuplicate.StageInfo stageInfo = RoleDuplicate.GetStageInfo(stageItem.m_Owner.m_uID);
        // A star count of 0 means the stage was not cleared, so the box shows as not yet
        // claimable.
        if (stageInfo != null && stageInfo.m_uStar != 0)
        {
            m_uiPanel.SetObjectVisible("item_bukelingqu", false);
            // For a cleared stage, the claimed mark follows m_bItemboxOpened and the claim button
            // shows the opposite, and effects play only while the box is still unclaimed.
            m_uiPanel.SetObjectVisible("item_yilingqu", stageInfo.m_bItemboxOpened);
            if (stageInfo.m_bItemboxOpened)
            {
                m_lingqu_Text.SetText(string.Format(StringManager.GetString("MISSION_GET3")));
            }
            m_btnGet.SetVisible(!stageInfo.m_bItemboxOpened);
            if (!stageInfo.m_bItemboxOpened)
            {
                showEffect();
            }
        }
        else
        {
            m_uiPanel.SetObjectVisible("item_bukelingqu", true);
            m_uiPanel.SetObjectVisible("item_yilingqu", false);
            m_btnGet.SetVisible(false);
        }
    }

    /// <summary>
    /// Requires a popup opened through ShowStarItem, since m_StarItem is dereferenced here.
    /// </summary>
    internal void UpdateStarItem(RoleDuplicate.ChapterInfo chapterInfo, uint uStar)
    {
        // Only reacts when the claimed chapter and star tier match what this popup is showing.
        if (chapterInfo.m_Chapter.m_uID == m_StarItem.m_uID && uStar == m_uChapterItemStar)
        {
            m_uiPanel.SetObjectVisible("item_bukelingqu", false);
            m_uiPanel.SetObjectVisible("item_yilingqu", true);
            m_lingqu_Text.SetText(string.Format(StringManager.GetString("MISSION_GET3")));
            m_btnGet.SetVisible(false);
        }
    }

    internal void ShowStarItem(RoleDuplicate.ChapterInfo chapterInfo, uint uStar)
    {
        m_StageItem = null;
        m_StarItem = chapterInfo.m_Chapter;
        // The DUP_STARBOX text gets the tier as its first format argument.
        m_TextTitle.SetText(string.Format(StringManager.GetString("DUP_STARBOX"), uStar));

        m_uChapterItemStar = uStar;

        Duplicate.DropItem[] dropItem = null;
        bool bOpen = false;
        // Searches from the end, so the last reward row with a matching star count wins.
        for (int i = chapterInfo.m_Chapter.m_ListStarReward.Count - 1; i >= 0; i--)
        {
            if (chapterInfo.m_Chapter.m_ListStarReward[i].m_uStar == uStar)
            {
                dropItem = chapterInfo.m_Chapter.m_ListStarReward[i].m_uItem;
                // m_bBoxOpened is indexed by the same position as m_ListStarReward, so the two
                // lists must stay aligned.
                bOpen = chapterInfo.m_bBoxOpened[i];
                break;
            }
        }
        // With no matching tier, the slots keep whatever an earlier SetItem left in them.
        if (dropItem != null)
        {
            SetItem(dropItem);
        }
        // Claimable only once the chapter's received stars reach the tier.
        if (chapterInfo.m_ReceivedStar < m_uChapterItemStar)
        {
            m_uiPanel.SetObjectVisible("item_bukelingqu", true);
            m_uiPanel.SetObjectVisible("item_yilingqu", false);
            m_btnGet.SetVisible(false);
        }
        else
        {
            m_uiPanel.SetObjectVisible("item_bukelingqu", false);
            m_uiPanel.SetObjectVisible("item_yilingqu", bOpen);
            if (bOpen)
            {
                m_lingqu_Text.SetText(string.Format(StringManager.GetString("MISSION_GET3")));
            }
            m_btnGet.SetVisible(!bOpen);
            if (!bOpen)
            {
                showEffect();
            }
        }
    }

    private void OnIconItem()
    {
        // m_pSender is the widget that raised the callback, here the clicked icon.
        UIIcon pIcon = (UIIcon)UIManager.m_pSender;
        Item.Config pItem = (Item.Config)pIcon.m_UserData;
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(pItem, 1);
    }

    private void OnButtonClose()
    {
        IGameUI<FubenItem>.Close();
    }

    private void OnButtonGet()
    {
        // Stage boxes send the stage id and its parent's node type; star boxes send the chapter
        // id, its node type and the tier.
        if (m_StageItem != null)
        {
            CS_GetCheckPointBox packet = new CS_GetCheckPointBox();
            packet.DefineID = m_StageItem.m_Owner.m_uID;
            packet.Type = (byte)m_StageItem.m_Owner.m_Parent.m_NodeType;
            Network.Send(packet);
            RoleDuplicate.StageInfo stageInfo = RoleDuplicate.GetStageInfo(m_StageItem.m_Owner.m_uID);
            if (stageInfo != null)
            {
                // The stage box is marked opened locally as soon as the request is sent, without
                // waiting for a reply.
                stageInfo.m_bItemboxOpened = true;
                if (IGameUI<FubenStage>.Instance(false) != null)
                {
                    IGameUI<FubenStage>.Instance(false).OnStageItemBoxOpened(stageInfo);
                }

                RoleDuplicate.UpdateGuideList();
            }
            PostInfo.Post(PostInfo.EPostType.GET_DUP_REWARD);
        }
        else if (m_StarItem != null)
        {
            CS_DupStarEnc packet = new CS_DupStarEnc();
            packet.DefineID = m_StarItem.m_uID;
            packet.Type = (byte)m_StarItem.m_NodeType;
            packet.Star = m_uChapterItemStar;
            Network.Send(packet);
            PostInfo.Post(PostInfo.EPostType.GET_STAR_REWARD);
        }

        // While guide "huishou01_1" is current, a claim also completes guide 240.
        if (GuideManager.IsCurrentGuide("huishou01_1"))
        {
            GuideManager.CompleteGuide(240);
        }

        // The popup closes right after sending; the claim result is not awaited here.
        IGameUI<FubenItem>.Close();
    }

    private void showEffect()
    {
        // Bounded by both the array length and m_nUsedSlots, so slots that SetItem left unused get
        // no effect.
        for (int i = 0; i < m_ItemInfo.Length && i < m_nUsedSlots; i++)
        {
            if (m_ItemInfo[i].m_Effect != null && m_ItemInfo[i].m_EffectUp != null)
            {
                m_ItemInfo[i].m_Effect.SetVisible(true);
                m_ItemInfo[i].m_EffectUp.SetVisible(true);
            }
        }
    }
}

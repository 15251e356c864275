/*
 * Fills the exclusive star-ranking window from a server packet. ShowRank parses the packet into
 * the ranked list and the local player's own entry, builds one list line per player, then fills
 * the summary fields for the local player. Each line stores the player ID as user data, so a click
 * on its background lets OnClickPlayer open that player's formation.
 */
using System.Collections.Generic;

class FubenRank : IGameUI<FubenRank>
{
    internal UIPanel m_uiPanel = null;
    UIList m_List;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/instance_rank.xml");
        m_uiPanel.m_bExcluive = true;
        m_uiPanel.SetCallBack("btnclose", OnButtonClose, UIObject.UIObjectType.TypeMax, null);
        m_List = (UIList)m_uiPanel.GetObject("listrank", UIObject.UIObjectType.List);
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
        Close(false);
    }

    void OnClickPlayer()
    {
        // m_UserData holds the PlayerID string stored by ShowRank for that line.
        string uuID = (string)m_List.m_pSelectElement.m_UserData;
        FormationManager.OpenPlayerFormation(uuID);
    }

    internal void ShowRank(GaldevioPacket p)
    {
        m_List.Clear();
        SC_DupStarRank rank = new SC_DupStarRank(p);
        // Zero-based position of the local player in the list, or -1 if the player is absent.
        int index = -1;
        for(int i=0, count = rank.List.Count; i < count; ++i)
        {
            StarRankPlayer data = rank.List[i];
            UIList.Element element = m_List.AddLine(0, false, true);
            element.m_UserData = data.PlayerID;
            UIImage imageIndex = (UIImage)element.m_Collection.GetObject("rank_sort", UIObject.UIObjectType.Image);
            UIImage imageBG = (UIImage)element.m_Collection.GetObject("backImge", UIObject.UIObjectType.Image);
            imageBG.m_pCallBack = OnClickPlayer;
            // The first three rows get medal images, and later rows show their 1-based rank as
            // text instead: i = 4 shows 5.
            if (i == 0)
            {
                imageIndex.Load("rank_01", false);
                imageBG.Load("paihangdi01", false);
            }
            else if (i == 1)
            {
                imageIndex.Load("rank_02", false);
                imageBG.Load("paihangdi02", false);
            }
            else if (i == 2)
            {
                imageIndex.Load("rank_03", false);
                imageBG.Load("paihangdi03", false);
            }
            else
            {
                imageBG.Load("paihangdi05", false);
                element.m_Collection.SetText("index", (i+1).ToString());
            }
            // The local player's row switches to a highlight background even inside the top three,
            // while its medal image stays.
            if(data.PlayerID == rank.Mine.PlayerID)
            {
                imageBG.Load("paihangdi04", false);
                index = i;
            }
            uint quality = rank.List[i].color;
            element.m_Collection.SetText("playername", GameCommon.GetQualityColor(quality) + data.Name);
            element.m_Collection.SetText("starcount", data.Star.ToString());
            element.m_Collection.SetText("txt_vip", data.vipLevel.ToString());
            // The VIP text and icon are hidden for VIP level 0.
            if (data.vipLevel == 0)
            {
                element.m_Collection.SetObjectVisible("txt_vip", false);
                element.m_Collection.SetObjectVisible("image_vip", false);
            }
        }
        m_List.AdjustSize();
        // index is turned into a 1-based rank for display, and a localized string is shown when
        // the player is not in the list.
        if (index >= 0)
        {
            m_uiPanel.SetText("myindex", (++index).ToString());
        }
        else
        {
            m_uiPanel.SetText("myindex", StringManager.GetString("DUP_RANK_NOMINE"));
        }
        m_uiPanel.SetText("myplayername", GameCommon.GetQualityColor(rank.Mine.Name, rank.Mine.color));
        m_uiPanel.SetText("mystarcount", rank.Mine.Star.ToString());
    }
}

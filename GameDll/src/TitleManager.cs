/*
 * Keeps the client's view of titles: Init loads config/title.csv into per-category lists and
 * registers handlers for messages 5120, 5122, 5124 and 5125. The owned list and the worn id arrive
 * whole with 5120, and each successful 5122 reply then patches them one title at a time.
 * getTitleState combines the table row, the owned record, the worn id, server time and item counts
 * into the state code the title screen shows. The 5120 and 5122 handlers both end in
 * OnTitleChanged, which copies the worn id onto the player's object and redraws the screen.
 * getTitleInfoById and the red-dot check scan m_titleData, so Init must run before them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Titles (称号): the title table (config/title.csv, grouped by category into m_titleData), the
/// titles the player owns (push 5120), the one worn, and the progress of achievement titles
/// (5123 → 5124). Use, take off and activate go out as CS_TitleOperate (5121 → 5122); 5125 only
/// lights the red dot.
/// </summary>
internal static class TitleManager
{
    /// <summary>
    /// Category (TitleInfo.m_titleWeight) → List&lt;TitleInfo&gt; ordered by m_weight.
    /// </summary>
    internal static Hashtable m_titleData = new Hashtable();
    /// <summary>
    /// Id of the worn title, or 0 when none is worn; UNUSE and REMOVE set it back to 0 only when
    /// they name the worn title.
    /// </summary>
    internal static uint m_UesedTitleID = 0;
    /// <summary>
    /// Progress rows from the last 5124 reply. Each reply replaces the whole list, and nothing here
    /// merges old rows with new ones.
    /// </summary>
    internal static List<TitlePanelopenData> m_progresslist = new List<TitlePanelopenData>();
    /// <summary>
    /// Set when the title screen has been opened since the last red-dot message.
    /// </summary>
    internal static bool m_redTips = false;

    /// <summary>
    /// Owned titles. Each 5120 message replaces this with its own list object, and 5122 ADD, ACTIVE
    /// and REMOVE then edit that list in place.
    /// </summary>
    static List<TitleStateData> m_ownTitleList = new List<TitleStateData>();

    internal static void Init()
    {
        LoadTitleConfig();
        Network.Register(5120, OnGetTitleData);
        Network.Register(5122, OnTitleOperate);
        Network.Register(5124, OnTitlePanelopenRet);
        Network.Register(5125, OnTitleRedPoint);
    }

    static void LoadTitleConfig()
    {
        // Clearing first makes a reload replace the table rather than add to it.
        m_titleData.Clear();
        CSVReader reader = new CSVReader("config/title.csv");
        while (reader.NextLine())
        {
            uint uID = reader.NextUInt();
            // Rows with id 0 are skipped, and so are repeats of an id already loaded, so the first
            // row for an id wins. Each check scans every list loaded so far. The check runs before
            // the other columns are read, so a skipped row is read no further than its id.
            if (uID == 0 || getTitleInfoById(uID) != null)
            {
                continue;
            }
            // Columns are read strictly in file order, so adding or moving a column in title.csv
            // needs the same change in this sequence.
            TitleInfo info = new TitleInfo();
            info.m_defiendId = uID;
            info.m_name = reader.NextString();
            info.m_titleSign = reader.NextUInt();
            info.m_titleJinDu = reader.NextUInt();
            info.m_titleType = reader.NextString();
            info.m_titleWeight = reader.NextInt();
            info.m_weight = reader.NextUInt();
            info.m_effectiveTime = reader.NextUInt();
            info.m_color = reader.NextUInt();
            info.m_shuXing = reader.NextString();
            info.m_all = reader.NextBool();
            info.m_describe = reader.NextString();
            info.m_commodityID = reader.NextUInt();
            info.m_commodityCount = reader.NextUInt();
            info.m_commodityType = reader.NextUInt();
            info.m_Icon = reader.NextString();
            info.m_picture = reader.NextString();
            info.m_getdes = reader.NextString();
            info.m_progressType = reader.NextUInt();
            info.m_titleJinDuDes = reader.NextString();
            info.m_progressMax = reader.NextUInt();
            info.m_propertyTitle = reader.NextString();
            info.m_limitTime = reader.NextString();

            // The Hashtable indexer returns null for a missing key, so the first row of a category
            // creates its list. The keys are boxed ints, so any lookup must also use an int,
            // because a boxed uint key would not match.
            List<TitleInfo> list = (List<TitleInfo>)m_titleData[info.m_titleWeight];
            if (list == null)
            {
                list = new List<TitleInfo>();
                m_titleData.Add(info.m_titleWeight, list);
            }
            list.Add(info);
        }
        foreach (List<TitleInfo> list in m_titleData.Values)
        {
            // Each category is sorted by m_weight ascending once all rows are in. List.Sort is not
            // stable, so titles with equal weights may come out in any order.
            list.Sort((a, b) => a.m_weight.CompareTo(b.m_weight));
        }
    }

    internal static void Update()
    {
    }

    /// <summary>
    /// Linear search over every category that returns the first match. It returns null when the id
    /// is not in the table, which includes any call made before Init.
    /// </summary>
    internal static TitleInfo getTitleInfoById(uint uID)
    {
        foreach (List<TitleInfo> list in m_titleData.Values)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].m_defiendId == uID)
                {
                    return list[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The owned record of this title, or null when the player does not own it.
    /// </summary>
    internal static TitleStateData getOwnTitleInfo(uint uID)
    {
        for (int i = 0; i < m_ownTitleList.Count; i++)
        {
            if (m_ownTitleList[i].TitleID == uID)
            {
                return m_ownTitleList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The state UITitle shows: 1 worn, 2 owned and can be worn, 3 can be activated (the needed
    /// item is held), 4 can be got, 5 owned but its time is over, 6 an owned achievement title
    /// (always in effect), 0 nothing known.
    /// </summary>
    internal static int getTitleState(TitleInfo titleInfo)
    {
        if (titleInfo == null)
        {
            return 0;
        }
        TitleStateData own = getOwnTitleInfo(titleInfo.m_defiendId);
        if (own != null)
        {
            // Expiry is tested first, so an expired title reports 5 even if it is worn or is an
            // achievement title. For example, UseEndTime 1000 and server time 1000 give 5, while
            // UseEndTime 0 never expires.
            if (own.UseEndTime > 0 && own.UseEndTime <= RoleInfo.getServerTimeNow())
            {
                return 5;
            }
            // An owned achievement title returns 6 before the worn check is reached, so it never
            // reports 1, even when its id equals m_UesedTitleID.
            if (titleInfo.m_titleSign == (uint)TITLSIGNTYPE.TITLSIGNTYPE_CHENGJIU)
            {
                return 6;
            }
            if (titleInfo.m_defiendId == m_UesedTitleID)
            {
                return 1;
            }
            return 2;
        }
        // Math.Max treats a needed count of 0 as 1. With m_commodityCount 0 and one item held, 1
        // >= 1 gives 3; with none held the title falls through to 4.
        if (titleInfo.m_commodityID != 0
            && RoleItem.GetPlayerCommodityCount(titleInfo.m_commodityID) >= Math.Max(titleInfo.m_commodityCount, 1u))
        {
            return 3;
        }
        return 4;
    }

    /// <summary>
    /// Only sends the request; local state changes when the 5122 reply reaches OnTitleOperate.
    /// </summary>
    internal static void getTitleOperate(TITLEOPERATETYPE type, uint uTitleID)
    {
        CS_TitleOperate msg = new CS_TitleOperate();
        msg.OperateType = (uint)type;
        msg.titleID = uTitleID;
        Network.Send(msg);
    }

    /// <summary>
    /// Asks for the progress of the achievement titles (reply 5124).
    /// </summary>
    internal static void GetTitlePanelJinDu()
    {
        Network.Send(new CS_TitlePanelopen());
    }

    static void OnGetTitleData(GaldevioPacket p)
    {
        // Replaces both the worn id and the whole owned list with the server's copies.
        SC_GetTitleData msg = new SC_GetTitleData(p);
        m_UesedTitleID = msg.UsedTitleID;
        m_ownTitleList = msg.List;
        OnTitleChanged();
    }

    static void OnTitleOperate(GaldevioPacket p)
    {
        SC_TitleOperate msg = new SC_TitleOperate(p);
        // A failed operation changes nothing and skips the redraw.
        if (!msg.Sucess)
        {
            return;
        }
        // Looked up before the switch so ADD and ACTIVE can tell a new title from a renewal, and
        // REMOVE can find the entry to drop.
        TitleStateData own = getOwnTitleInfo(msg.TitleData.TitleID);
        switch ((TITLEOPERATETYPE)msg.OperateType)
        {
            case TITLEOPERATETYPE.USE:
                // USE takes the reply's title id directly as the worn one.
                m_UesedTitleID = msg.TitleData.TitleID;
                break;
            case TITLEOPERATETYPE.UNUSE:
                // UNUSE clears the worn id only when the reply names the title currently worn.
                if (m_UesedTitleID == msg.TitleData.TitleID)
                {
                    m_UesedTitleID = 0;
                }
                break;
            case TITLEOPERATETYPE.ADD:
            case TITLEOPERATETYPE.ACTIVE:
                // A title already owned only has its end time updated, so ADD or ACTIVE never adds
                // a second entry for the same id.
                if (own == null)
                {
                    m_ownTitleList.Add(msg.TitleData);
                }
                else
                {
                    own.UseEndTime = msg.TitleData.UseEndTime;
                }
                if (msg.OperateType == (uint)TITLEOPERATETYPE.ACTIVE)
                {
                    // Of the two operations, only ACTIVE closes the activation dialog.
                    IGameUI<UITitleActive>.Close(false);
                }
                break;
            case TITLEOPERATETYPE.REMOVE:
                if (own != null)
                {
                    m_ownTitleList.Remove(own);
                }
                if (m_UesedTitleID == msg.TitleData.TitleID)
                {
                    m_UesedTitleID = 0;
                }
                break;
        }
        // An operate type matched by no case still reaches this redraw.
        OnTitleChanged();
    }

    static void OnTitlePanelopenRet(GaldevioPacket p)
    {
        SC_TitlePanelopenRet msg = new SC_TitlePanelopenRet(p);
        // Stored before the screen refresh below, so RefreshPanel sees the new progress.
        m_progresslist = msg.list;

        // The red dot shows while some title can be activated.
        bool bRed = false;
        // The dot shows while at least one table title is in state 3. Once one title returns 3,
        // the inner loops stop testing, so bRed stays true through the remaining categories.
        foreach (List<TitleInfo> list in m_titleData.Values)
        {
            for (int i = 0; i < list.Count && !bRed; i++)
            {
                bRed = getTitleState(list[i]) == 3;
            }
        }
        // Instance(false) is checked before use, because either screen may not exist at this
        // point.
        if (IGameUI<MainBottom>.Instance(false) != null)
        {
            IGameUI<MainBottom>.Instance(false).onServerRefreshChengHaoRed(bRed);
        }
        if (IGameUI<UITitle>.Instance(false) != null)
        {
            IGameUI<UITitle>.Instance(false).RefreshPanel();
        }
    }

    static void OnTitleRedPoint(GaldevioPacket p)
    {
        // Resets m_redTips and turns the dot on, whatever state the titles are in.
        m_redTips = false;
        if (IGameUI<MainBottom>.Instance(false) != null)
        {
            IGameUI<MainBottom>.Instance(false).onServerRefreshChengHaoRed(true);
        }
    }

    /// <summary>
    /// Puts the worn title on the player's own object and redraws the title screen.
    /// </summary>
    static void OnTitleChanged()
    {
        if (ObjectManager.m_RoleObject != null)
        {
            // Written even when the value is 0, so taking a title off also clears it on the
            // player's object.
            ObjectManager.m_RoleObject.m_chengHaoId = m_UesedTitleID;
            if (ObjectManager.m_RoleObject.m_NameRender != null)
            {
                ObjectManager.m_RoleObject.m_NameRender.UpdataeVipAndChengHao();
            }
        }
        if (IGameUI<UITitle>.Instance(false) != null)
        {
            IGameUI<UITitle>.Instance(false).RefreshPanel();
        }
    }
}

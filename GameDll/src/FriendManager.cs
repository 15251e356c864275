//友
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Keeps the client's copy of the friend list, the friend suggestion list and the remaining count
/// of energy collections, all changed only by the server message handlers that Init registers with
/// Network. A full list reply replaces every entry, while sync, add, remove, gift and type-change
/// messages patch entries found by player id; typeId separates friends (1), the blacklist (2) and
/// pending requests (3). After most changes a handler recomputes the friend menu badge from
/// GetApplyState and GetEnergyState, then raises FriendChange or refreshes an open UIFriend window
/// directly. Outgoing requests go through UpdateFriendList and SendGetTuiJianMsg, and the second is
/// throttled by m_fRefreshTime, which only the suggestion reply moves forward.
/// </summary>
internal static class FriendManager
{
    //静态方法，模块加载时调用。其他静态方法不单独加载
    internal static void Init()
    {
        //请求好友列表
        Network.Register(8195, GetFriendListMsg);
        //好友列表同步
        Network.Register(8215, GetFriendListSync);
        //好友添加
        Network.Register(8216, GetFriendListAdd);
        //好友移除
        Network.Register(8217, GetFriendListRemove);
        //有人向我申请好友
        Network.Register(8199, GetAddFriednNotify);
        //好友推荐列表
        Network.Register(8193, GetSuggistList);
        //赠送精力
        Network.Register(8203, GetSendEnergyMsg);
        //赠送精力
        Network.Register(8204, GetSendEnergyAllMsg);
        //领取赠送精力列表
        Network.Register(8212, GetEnergyListMsg);
        //领取赠送精力结果
        Network.Register(8206, GetEnergyResultMsg);
        //改变好友类别
        Network.Register(8209, GetChangeFriendMsg);
        //别人回复同意加好友
        Network.Register(8198, GetApplyResultMsg);

		
    }

    /// <summary>
    /// Resets friend state; handlers and the refresh timer start over from zero.
    /// </summary>
    internal static void Clear() {
        m_nLeftNum = 0;
        m_nTotalNum = 0;
        m_FriendList.Clear();
        m_SuggistList.Clear();
        // Zeroing the refresh time lets the next SendGetTuiJianMsg call send at once instead of
        // waiting out the old throttle.
        m_fRefreshTime = 0;
    }

    //赠送精力的返回
    static void GetSendEnergyMsg(GaldevioPacket p)
    {
        // Only the first entry with the matching id is marked; sendgift 1 records that energy was
        // already sent to that player.
        SC_JingLiGift rev = new SC_JingLiGift(p);
        for (int i = 0; i < m_FriendList.Count; i++)
        {
            if (m_FriendList[i].playerid == rev.playerid)
            {
                m_FriendList[i].sendgift = 1;
                break;
            }
        }
        // Every handler that changes gift or request state recomputes the friend menu badge.
        UIPopOtherMenu.ShowRedDot(UIPopOtherMenu.MenuType.eFriend, GetApplyState() || GetEnergyState());
        // Passing false looks up the window without creating it, so the null check skips the
        // refresh while the friend window is closed.
        if (IGameUI<UIFriend>.Instance(false) != null)
        { 
            IGameUI<UIFriend>.Instance(false).UpdateFriendList();
        }
    }

    //一键赠送全部的结果
    static void GetSendEnergyAllMsg(GaldevioPacket p)
    {
        // rev.list carries the ids of all players the server accepted a gift for in this one
        // reply.
        SC_JingLiGiftAll rev = new SC_JingLiGiftAll(p);
        for (int i = 0; i < m_FriendList.Count; i++)
        {
            // Every friend the server listed is marked as gifted in one pass.
            if (rev.list.Contains(m_FriendList[i].playerid))
            {
                m_FriendList[i].sendgift = 1;
            }
        }
        UIPopOtherMenu.ShowRedDot(UIPopOtherMenu.MenuType.eFriend, GetApplyState() || GetEnergyState());
        if (IGameUI<UIFriend>.Instance(false) != null)
        { 
            IGameUI<UIFriend>.Instance(false).UpdateFriendList();
        }
    }

    //领取赠送精力列表
    static void GetEnergyListMsg(GaldevioPacket p)
    {
        // Unlike the two send handlers, this one raises FriendChange instead of refreshing
        // UIFriend directly.
        SC_JingLiGiftFrom rev = new SC_JingLiGiftFrom(p);
        for (int i = 0; i < m_FriendList.Count; i++)
        {
            // No break here, so duplicate entries with the same id are all marked.
            if (m_FriendList[i].playerid == rev.playerid)
            {
                m_FriendList[i].recvgift = 1;
            }
        }
        UIPopOtherMenu.ShowRedDot(UIPopOtherMenu.MenuType.eFriend, GetApplyState() || GetEnergyState());
        EventManager.OnEvent(EventManager.EventType.FriendChange);
    }

    static void GetFriendListMsg(GaldevioPacket p)
    {
        SC_FriendList rev = new SC_FriendList(p);
        // left is the remaining collection count that GetEnergyState checks and GetEnergyResultMsg
        // counts down.
        m_nLeftNum = rev.left;
        m_nTotalNum = rev.total;
        m_FriendList.Clear();
        // Full replacement: the server list is the whole truth and local entries are discarded.
        m_FriendList.AddRange(rev.friendlist);
        UIPopOtherMenu.ShowRedDot(UIPopOtherMenu.MenuType.eFriend, GetApplyState() || GetEnergyState());
        EventManager.OnEvent(EventManager.EventType.FriendChange);
    }

    //好友信息同步
    static void GetFriendListSync(GaldevioPacket p)
    {
        SC_FriendSync rev = new SC_FriendSync(p);
        for (int i = 0; i < rev.friendlist.Count; i++)
        { 
            FriendOne sync = rev.friendlist[i];
            // GetFriend returns the live list entry, so the field copies below change m_FriendList
            // in place.
            FriendOne friend = GetFriend(sync.playerid);
            // Updates only friends already known; sync entries for unknown ids are ignored.
            if (friend != null)
            {
                friend.name = sync.name;
                friend.icon = sync.icon;
                friend.vip = sync.vip;
                friend.level = sync.level;
                friend.battlevar = sync.battlevar;
                friend.factionname = sync.factionname;
                friend.offlinetime = sync.offlinetime;
                friend.color = sync.color;
                friend.playerid = sync.playerid;
                friend.sendgift = sync.sendgift;
                friend.recvgift = sync.recvgift;
            }
        }
        UIPopOtherMenu.ShowRedDot(UIPopOtherMenu.MenuType.eFriend, GetApplyState() || GetEnergyState());
        EventManager.OnEvent(EventManager.EventType.FriendChange);
        // The sync packet is handed on to RobotManager only after the local entries are updated.
        RobotManager.outLine(rev);
    }

    //好友添加
    static void GetFriendListAdd(GaldevioPacket p)
    {
        SC_FriendAdd rev = new SC_FriendAdd(p);
        for (int i = 0; i < rev.friendlist.Count; i++)
        {
            FriendOne newIt = rev.friendlist[i];
            // Adds skip ids already present, so a repeated add does not duplicate.
            if (GetFriend(newIt.playerid) == null)
                m_FriendList.Add(newIt);
        }
        UIPopOtherMenu.ShowRedDot(UIPopOtherMenu.MenuType.eFriend, GetApplyState() || GetEnergyState());
        EventManager.OnEvent(EventManager.EventType.FriendChange);
    }
    //好友移除
    static void GetFriendListRemove(GaldevioPacket p)
    {
        // Every entry with the id is removed; this handler raises FriendChange but does not
        // recompute the badge.
        SC_FriendRemove rev = new SC_FriendRemove(p);
        // Walks backwards so removing by index does not skip the next entry.
        for (int i = m_FriendList.Count - 1; i >= 0; i--)
        {
            if (m_FriendList[i].playerid == rev.playerid)
            {
                m_FriendList.RemoveAt(i);
            }
        }
        EventManager.OnEvent(EventManager.EventType.FriendChange);
    }

    internal static void SendGetTuiJianMsg()
    {
        // Suggestions can be requested at most once per 10 seconds after the last reply.
        if (GameRoot.m_fTimeSinceGameStart < m_fRefreshTime)
            return;
        CS_SuggistRequest send = new CS_SuggistRequest();
        Network.Send(send);
    }

    //推荐列表
    static void GetSuggistList(GaldevioPacket p)
    {
        SC_SuggistRequest rev = new SC_SuggistRequest(p);
        // The field now points at the packet's list instead of refilling the old one.
        m_SuggistList = rev.suggistlist;
        // For example, a reply at 100 seconds blocks requests until 110; before any reply the time
        // is 0, so the first request always goes out.
        m_fRefreshTime = GameRoot.m_fTimeSinceGameStart + 10f;
        if (IGameUI<UIFiendTuiJian>.Instance(false) != null )
        {
            IGameUI<UIFiendTuiJian>.Instance(false).ShowTuiJian();
            IGameUI<UIFiendTuiJian>.Instance(false).m_btnRefresh.SetState(2);
        }
    }
    static void GetAddFriednNotify(GaldevioPacket p)
    {
        // A new request only triggers a full list reload, which then brings the request entries.
        UpdateFriendList();
    }
    //领取赠送精力结果
    static void GetEnergyResultMsg(GaldevioPacket p) {
        SC_GetJingLiGift rev = new SC_GetJingLiGift(p);
        for (int i = 0; i < m_FriendList.Count; i++ ) {
            FriendOne one = m_FriendList[i];
            // Only type 1 entries (friends) have their received gift reset.
            if (one.typeId == 1 && rev.list.Contains(one.playerid))
            {
                m_FriendList[i].recvgift = 0;
            }
        }
        // The tip shows the number of collected gifts, for example 3 ids give a count of 3 in the
        // formatted text.
        if (rev.list.Count > 0)
            TipsManage.ShowTips(string.Format(StringManager.GetString("FRIEND_GET_ENERGY"), rev.list.Count), 2, false);
        //修改剩余赠送精力次数
        if (rev.list.Count > m_nLeftNum)
            m_nLeftNum = 0;
        else
            m_nLeftNum -= (uint)rev.list.Count;

        bool state1 = GetApplyState();
        bool state2 = GetEnergyState();
        UIPopOtherMenu.ShowRedDot(UIPopOtherMenu.MenuType.eFriend, state1 || state2);
        if (IGameUI<UIFriend>.Instance(false) != null)
        {
            // The window receives the collected ids so it can update just those rows.
            IGameUI<UIFriend>.Instance(false).OnGetEnergy(rev.list);
        }
    }

    //修改类型
    static void GetChangeFriendMsg(GaldevioPacket p) {
        SC_ChangeFriendType rev = new SC_ChangeFriendType(p);
        // ret 0 means the server applied the change; the backward loop with break updates the same
        // entry GetFriend would return.
        if (rev.ret == 0) {
            for (int i = m_FriendList.Count - 1; i >= 0;i-- ){
                if (m_FriendList[i].playerid == rev.playerid)
                {
                    // Type 2 is the blacklist, so a change away from it is reported as removal
                    // from it.
                    if (m_FriendList[i].typeId == 2)
                    { 
                        TipsManage.ShowTips(StringManager.GetString("FRIEND_JIECHU_SUCCESS"), 2, false);
                    }
                    m_FriendList[i].typeId = rev.friendtype;
                    break;
                }
            }
        }
        else { 
            // On failure the entry keeps its old type, and a tip is shown only when it is still
            // blacklisted.
            FriendOne one = GetFriend(rev.playerid);
            if (one != null) { 
                if (one.typeId == 2)//黑名单解除失败
                    TipsManage.ShowTips(StringManager.GetString("FRIEND_JIECHU_FAILED"), 2, false);
            }
        }
        // The window and RobotManager are told about the change whether it succeeded or failed.
        if (IGameUI<UIFriend>.Instance(false) != null)
        {
            IGameUI<UIFriend>.Instance(false).OnBlackChange();
        }
        RobotManager.OnBlackChange(rev.playerid);
    }

    //回复是否同意加好友
    static void GetApplyResultMsg(GaldevioPacket p)
    {
        SC_FriendAgree rev = new SC_FriendAgree(p);
        // ret 0 is success; any other value shows the failure tip, and the list itself is not
        // touched here.
        if (rev.ret == 0) 
            TipsManage.ShowTips(StringManager.GetString("FRIEND_ADD_SUCCESS"), 2, false);
        else 
            TipsManage.ShowTips(StringManager.GetString("FRIEND_ADD_FAILED"), 2, false);
    }

    /// <summary>
    /// Only sends the request; m_FriendList is filled later, when GetFriendListMsg handles the
    /// reply.
    /// </summary>
    internal static void UpdateFriendList()
    {
        CS_FriendList send = new CS_FriendList();
        Network.Send(send);
    }

    /// <summary>
    /// Remaining energy collections; at zero GetEnergyState reports no pending gifts.
    /// </summary>
    internal static uint m_nLeftNum = 0;
    /// <summary>
    /// Stored from each full list reply and zeroed by Clear, with no other use here.
    /// </summary>
    internal static uint m_nTotalNum = 0;
    internal static List<FriendOne> m_FriendList = new List<FriendOne>();
    internal static List<SuggistOne> m_SuggistList = new List<SuggistOne>();
    /// <summary>
    /// Game time, in the units of GameRoot.m_fTimeSinceGameStart, before which SendGetTuiJianMsg
    /// sends nothing.
    /// </summary>
    internal static float m_fRefreshTime = 0;

    /// <summary>
    /// Passes straight through to RoleInfo.GetLeaveTime.
    /// </summary>
    internal static string GetLeaveTime(uint offTime)
    { 
        string str = RoleInfo.GetLeaveTime(offTime);
        return str;
    }

    //检查精灵列表是否有可领精力
    internal static bool GetEnergyState()
    {
        // With no collections left, pending gifts do not light the badge.
        if (m_nLeftNum == 0) { 
            return false;
        }
        bool result = false;
        foreach (FriendOne one in m_FriendList) {
            // Only friend entries (type 1) with an uncollected gift count; blacklist and request
            // entries are ignored.
            if (one.typeId == 1 && one.recvgift == 1) {
                result = true;
                break;
            }      
        }
        return result;
    }

    //检查是否有申请列表
    internal static bool GetApplyState()
    {
        bool bIsHaveApply = false;
        for (int i = 0; i < m_FriendList.Count; i++)
        {
            // Type 3 entries are pending friend requests.
            if (m_FriendList[i].typeId == 3)
            {
                bIsHaveApply = true;
                break;
            }
        }
        return bIsHaveApply;
    }

    /// <summary>
    /// String == compares contents, so any equal id string matches; a null id matches only entries
    /// whose id is null.
    /// </summary>
    internal static FriendOne GetFriend(string playerID)
    {
        // Searches from the end, so with duplicate ids the last one is returned.
        for (int i = m_FriendList.Count - 1; i >= 0; i--)
        {
            if (m_FriendList[i].playerid == playerID)
            {
                return m_FriendList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Names must match exactly; like GetFriend it returns the last match when several entries
    /// share a name.
    /// </summary>
    internal static FriendOne GetFriendByName(string strName) {
        for (int i = m_FriendList.Count - 1; i >= 0; i--) {
            if (m_FriendList[i].name == strName) {
                return m_FriendList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Each call builds a new list, but its entries are the same objects held in m_FriendList, so
    /// changing them changes the stored list.
    /// </summary>
    internal static List<FriendOne> GetFriendGroup(uint nGroupType)
    {
        List<FriendOne> friendList = new List<FriendOne>();
        for (int i = 0; i < m_FriendList.Count; i++)
        {
            if (m_FriendList[i].typeId == nGroupType)
            {
                friendList.Add(m_FriendList[i]);
            }
        }
        return friendList;
    }

    /// <summary>
    /// Unlike GetFriend this searches from the start and only among type 2 entries, so a friend or
    /// request with the same id returns null.
    /// </summary>
    internal static FriendOne GetBlackFriend(string strPlayerID)
    {
        for (int i = 0; i < m_FriendList.Count; i++)
        {
            if (m_FriendList[i].typeId == 2 && m_FriendList[i].playerid == strPlayerID)
            {
                return m_FriendList[i];
            }
        }
        return null;
    }
 
}

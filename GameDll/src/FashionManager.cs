/*
 * Keeps the client's copy of the player's outfit list and keeps it in step with server replies.
 * Init registers four packet handlers, and OnOpenFashion sends the list request. The list reply
 * replaces m_FashionList, sorts it, opens the outfit window and notifies the partner and guild
 * windows if they exist. Buy, wear/remove and upgrade replies patch flags or the level on the
 * matching entry in that shared static list, then notify the open outfit window or show result
 * popups. GetDressData and the UI read the same list, and replies reach this class only after Init
 * has registered the handlers.
 */
using System;
using System.Collections.Generic;

static class FashionManager
{
    internal static List<DressData> m_FashionList = new List<DressData>();     //返回的服装列表
    internal static int m_FashionIndex=0;
    internal static uint m_curShowSex = 2;
    internal static bool m_IsShowList = true;           //通知列表是否需要刷新

    internal static UIManager.UICallBackDelegate m_pCloseCallback = null;

    /// <summary>
    /// 状态重置
    /// </summary>
    internal static void ResetData()
    {
        // Restores the callback, index, sex and flags to their starting values; m_FashionList
        // itself is left as is until the next list reply replaces it.
        m_pCloseCallback = null;
        m_FashionIndex = 0;
        m_curShowSex = 2;
        M_ISFASHIONBATTLED = false;
        m_IsShowList = true;
    }

    //用来判定，获取服装列表之后，是否把换衣服去掉
    internal static bool M_ISFASHIONBATTLED = false;

    /// <summary>
    /// 网络数据处理
    /// </summary>
    internal static void Init()
    {
        // Each packet id is bound to one handler; without this call none of the replies below
        // reach this class.
        Network.Register(1830, OnGetDressList);
        Network.Register(1836, OnDressBuy);
        Network.Register(1832, OnUpDress);
        Network.Register(1834, OnDressUpLevel);

    }

    internal static void OnOpenFashion()
    {
        CS_GetDressList msg = new CS_GetDressList();
        Network.Send(msg);
    }
    static void OnGetDressList(GaldevioPacket p)
    {
        SC_GetDressList msg = new SC_GetDressList(p);
        if (msg != null)
        {
            // The received list replaces the old one instead of being merged, so entries missing
            // from the reply disappear here.
            m_FashionList = msg.list;
            // Negating b.CompareTo(a) gives the same sign as a.CompareTo(b), so the list ends up
            // in ascending defineid order; for ids 7 and 3, 3 comes first.
            m_FashionList.Sort(delegate(DressData a, DressData b)
            {
                return -b.defineid.CompareTo(a.defineid);
            }
            );

            IGameUI<UIFashionMainOther>.Instance(true);
            // The partner and guild windows are told only when an instance already exists, since
            // Instance(false) is checked for null before the call.
            if (IGameUI<UIPartnerConfig>.Instance(false) != null)
            {
                IGameUI<UIPartnerConfig>.Instance().OnOpenFashionBack();
            }

            if (IGameUI<GuildMain>.Instance(false) != null)
            {
                IGameUI<GuildMain>.Instance().OnOpenFashionBack();
            }
        }
    }
    static void OnDressBuy(GaldevioPacket p)
    {
        SC_Dress_Buy msg = new SC_Dress_Buy(p);
        if (msg != null)
        {
            // Only the first entry with the bought defineid is marked owned; if none matches, the
            // list is unchanged but the success popup still shows.
            for (int i = 0; i < m_FashionList.Count; i++)
            {
                if (m_FashionList[i].defineid == msg.defineid)
                {
                    m_FashionList[i].beHave = true;
                    break;
                }
            }

            if (IGameUI<UIFashionMainOther>.Instance(false) != null)
            {
                IGameUI<UIFashionMainOther>.Instance(false).OnDressBuyBack();
            }

            IGameUI<UIFashionBuySuc>.Instance(true).ShowUI(msg.defineid);
        }
    }
    #region 穿装备
    static void OnUpDress(GaldevioPacket p)
    {
        SC_UpDressList msg = new SC_UpDressList(p);
        if (msg != null)
        {
            UnityEngine.Debug.Log("msg.defineid :  " + msg.defineid);
            //1穿装备 2脱装备
            if (msg.Type == 1)
            {

                // Wearing is exclusive: each entry whose defineid matches is marked worn and every
                // other entry is cleared.
                for (int i = 0; i < m_FashionList.Count; i++)
                {
                    if (m_FashionList[i].defineid == msg.defineid)
                    {
                        m_FashionList[i].beUp = true;
                    }
                    else
                    {
                        m_FashionList[i].beUp = false;
                    }
                }
                TipsManage.ShowTips(StringManager.GetString("DRESSUP_SUCC"));
                AudioManager.Play("audio/yinxiao_ui_4.wav.audio");
            }
            else if (msg.Type == 2)
            {
                // Removing clears only the first match and leaves other entries alone.
                for (int i = 0; i < m_FashionList.Count; i++)
                {
                    if (m_FashionList[i].defineid == msg.defineid)
                    {
                        m_FashionList[i].beUp = false;
                        break;
                    }
                }
                TipsManage.ShowTips(StringManager.GetString("DRESSDOWN_SUCC"));
            }

            // The outfit window gets msg.Type for any value, including values other than 1 and 2,
            // which change nothing above and show no tip.
            if (IGameUI<UIFashionMainOther>.Instance(false) != null)
            {
                IGameUI<UIFashionMainOther>.Instance(false).OnUpDressBack(msg.Type);
            }

        }
    }
    #endregion
    #region 进阶
    static void OnDressUpLevel(GaldevioPacket p)
    {
        SC_Dress_UpLevel msg = new SC_Dress_UpLevel(p);
        if (msg != null)
        {
            // The level from the server overwrites the first matching entry; the popup below gets
            // the same defineid and level.
            for (int i = 0; i < m_FashionList.Count; i++)
            {
                if (m_FashionList[i].defineid == msg.defineid)
                {
                    m_FashionList[i].level = msg.level;
                    break;
                }
            }

            if (IGameUI<UIFashionMainOther>.Instance(false) != null)
            { 
                IGameUI<UIFashionMainOther>.Instance(false).OnJJBack();
            }

            IGameUI<UIFashionJJSuc>.Instance(true).ShowUI(msg.defineid, msg.level);
        }
    }
    #endregion

    /// <summary>
    /// Linear search by defineid that returns the first match, or null when the id is not in the
    /// current list.
    /// </summary>
    internal static DressData  GetDressData(uint uid)
    {
        for(int i=0;i<m_FashionList.Count;i++)
        {
            if (m_FashionList[i].defineid == uid)
            {
                return m_FashionList[i]; 
            }
        }
        return null;
    }



}

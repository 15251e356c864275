/*
 * Keeps the client's copy of the player's mail list in static state and keeps it in step with the
 * server. Init registers handlers for seven server messages. These handlers replace the list,
 * append to it, mark mails as claimed or remove them. They then notify the mail window through the
 * MailChange event or by calling an open UIMail directly. UpdateMails and SendMail send requests,
 * and GetMailsByType and CheckUnReadMail read the shared list and flags to filter mails by group
 * and to decide whether the menu's mail red dot shows.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

static class MailManager
{
    /// <summary>
    /// Values 0 to 3 select a whole group in GetMailsByType, while the higher values sit inside the
    /// mailtype number ranges that the groups cover. E_PUBLIC has the same value 1 as E_SYS, so the
    /// two compare equal.
    /// </summary>
    internal enum MailType
    {
        E_ALL = 0,          //全部邮件
        E_SYS = 1,			//系统邮件
        E_BATTLE = 2,		//战斗邮件
        E_SOCIAL = 3,		//社交邮件
        E_PUBLIC = 1,       //mailtype 1-5: system mails
        E_NEW_OPEN = 5,
        E_FIGHT_ZHANBAO = 6, //mailtype 6-10: battle reports (6 arena, 7 energy)
        E_FIGHT_NVWANG = 10,
        E_LEAGUETASK = 11,   //mailtype 11-15: social mails
        E_SHIELD_PLAYER = 12, //a player's mail, answered with the reply button
        E_INVITE_JUNTUAN = 13, //a guild invitation
        E_SPORTS_LIVE = 15,
    }
    internal enum MailEventType
    {
        System = 1,
        Arena = 6,
        Treasure = 7,
        Friend = 11,
        Private = 12,
        Army = 13,
    }
    #region public method

    /// <summary>
    /// Links each mail message type to its handler, so it has to run before the server's mail
    /// messages are to be handled; each handler builds its message object from the packet.
    /// </summary>
    internal static void Init()
    {
        Network.Register((ushort)DKCDKGame.MSG_TYPE.SC_SEND_EMAIL_LIST, OnGetMailsData);
        Network.Register((ushort)DKCDKGame.MSG_TYPE.SC_NEW_EMAIL, OnGetNewMailData);
        Network.Register((ushort)DKCDKGame.MSG_TYPE.SC_GET_EMAIL_ITEM, OnGetEmailItem);
        Network.Register((ushort)DKCDKGame.MSG_TYPE.SC_SEND_EMAIL_REDPOINT, OnEmailRedPoint);
        Network.Register((ushort)DKCDKGame.MSG_TYPE.SC_DEL_EMAIL, OnDelEmail);
        Network.Register((ushort)DKCDKGame.MSG_TYPE.SC_GET_ALL_EMAIL_ITEM, OnOneKeyGetEmailItem);
        Network.Register((ushort)DKCDKGame.MSG_TYPE.SC_DEL_ALL_EMAIL, OnOneKeyDelEmail);

    }
    //清空数据
    internal static void Clear()
    {
        m_MailList.Clear();
    }

    /// <summary>
    /// Reply to a claim-all request: each returned uuid has its mail marked gettype 3, which
    /// CheckUnReadMail and CheckHaveItem no longer count as pending. An empty uuid list only shows
    /// a tip. The nested search costs uuid count times list length.
    /// </summary>
    static void OnOneKeyGetEmailItem(GaldevioPacket p)
    {
        SC_OneKeyGetEmailItem msg = new SC_OneKeyGetEmailItem(p);
        if (msg != null)
        {
            List<string> uuids = msg.uuidllist;
            if (uuids.Count <= 0)
            {
                TipsManage.ShowTips(StringManager.GetString("NOMAILITEM_CANGET"));
            }
            else
            {
                for (int i = 0; i < uuids.Count; i++)
                {
                    for (int j = 0; j < m_MailList.Count; j++)
                    {
                        if (m_MailList[j].emailid == uuids[i])
                        {
                            m_MailList[j].gettype = 3;
                            break;
                        }
                    }
                }

                if (IGameUI<UIMail>.Instance(false) != null)
                {
                    IGameUI<UIMail>.Instance(false).OnOneKeyGetBack(uuids);
                }
            }
        }
    }

    static void OnOneKeyDelEmail(GaldevioPacket p)
    {
        SC_OneKeyDelEmailItem msg = new SC_OneKeyDelEmailItem(p);
        if (msg != null)
        {
            List<string> uuids = msg.uuidllist;
            if (uuids.Count <= 0)
            {
                TipsManage.ShowTips(StringManager.GetString("NOMAIL_CANDEL"));
            }
            else
            {
                // The break right after RemoveAt stops the inner scan before it reads the shifted
                // indexes; a uuid with no matching mail removes nothing.
                for (int i = 0; i < uuids.Count; i++)
                {
                    for (int j = 0; j < m_MailList.Count; j++)
                    {
                        if (m_MailList[j].emailid == uuids[i])
                        {
                            m_MailList.RemoveAt(j);
                            break;
                        }
                    }
                }

                // Unlike the single delete, listeners learn of this through MailChange rather than
                // direct UIMail calls.
                EventManager.OnEvent(EventManager.EventType.MailChange);
                TipsManage.ShowTips(StringManager.GetString("ONEKEYDEL_SUCCESS"));
            }
        }
    }

    static void OnGetMailsData(GaldevioPacket p)
    {
        SC_SendEmailList msg = new SC_SendEmailList(p);
        // The field now refers to the message's list, so every mail held before is dropped.
        m_MailList = msg.maillist;
        //邮箱界面刷新函数
        EventManager.OnEvent(EventManager.EventType.MailChange);
    }

    //一封新邮件
    static void OnGetNewMailData(GaldevioPacket p)
    {
        SC_ReceiveEmail msg = new SC_ReceiveEmail(p);
        // The mail is appended at the end. The red dot is worked out from the mails' gettype and
        // the server flag, not from m_nUnRead.
        m_MailList.Add(msg.mail);
        m_nUnRead++;
        //右边菜单红点显示
        UIPopOtherMenu.ShowRedDot(UIPopOtherMenu.MenuType.eEmail, CheckUnReadMail());

        //邮箱界面刷新函数
        EventManager.OnEvent(EventManager.EventType.MailChange);
    }
    static void OnGetEmailItem(GaldevioPacket p)
    {
        SC_GetEmailItem msg = new SC_GetEmailItem(p);
        if (msg != null)
        {
            // Marks only the first mail with this id; an unknown id changes no mail, but an open
            // window still runs ShowGetItem.
            for (int i = 0; i < m_MailList.Count; i++)
            {
                if (m_MailList[i].emailid == msg.emailid)
                {
                    m_MailList[i].gettype = 3;
                    break;
                }
            }

            if (IGameUI<UIMail>.Instance(false) != null)
            {
                IGameUI<UIMail>.Instance(false).ShowGetItem();
            }
        }
    }
    static void OnEmailRedPoint(GaldevioPacket p)
    {
        SC_SendEmailRedPoint msg = new SC_SendEmailRedPoint(p);
        if (msg != null)
        {
            // With this flag set, CheckUnReadMail reports unread mail whenever m_IsOpenMailUI is
            // false, even if the local list holds nothing pending.
            m_ForceShowRedOnSever = true;
            UIPopOtherMenu.ShowRedDot(UIPopOtherMenu.MenuType.eEmail, true);
            m_HaveItem = msg.have_item;
            Debug.Log("m_HaveItem:" + m_HaveItem);
        }
    }
    //删除邮件
    static void OnDelEmail(GaldevioPacket p)
    {
        SC_DelEmail msg = new SC_DelEmail(p);
        if (msg != null)
        {
            // Only the first mail with the id is removed; the open window is then told through
            // UpdateUpRed and OnDeleteMail.
            for (int i = 0; i < m_MailList.Count; i++)
            {
                if (m_MailList[i].emailid == msg.emailid)
                {
                    m_MailList.RemoveAt(i);
                    break;
                }
            }

            if (IGameUI<UIMail>.Instance(false) != null)
            {
                IGameUI<UIMail>.Instance(false).UpdateUpRed();
                IGameUI<UIMail>.Instance(false).OnDeleteMail(msg.emailid);
            }
        }
    }

    //请求获取所有邮件
    internal static void UpdateMails()
    {
        CS_GetEmailList request = new CS_GetEmailList();
        Network.Send(request);
    }
    //发送邮件
    internal static void SendMail(string playerID, string strMsg)
    {
        Network.Send(new CS_SendEmail() { targetId = playerID, msg = strMsg });
    }

    //拿取某类型的邮件//0：全部，1：系统邮件，2：战斗邮件，3：社交邮件
    internal static List<EmailOneItem> GetMailsByType(MailType type)
    {
        // Asking for all mails clears the unread counter and redraws the red dot. It returns a new
        // list of the same mail objects, so adding to or removing from the result leaves
        // m_MailList unchanged.
        if(type == MailType.E_ALL)
        {
            //0：全部
            m_nUnRead = 0;
            UIPopOtherMenu.ShowRedDot(UIPopOtherMenu.MenuType.eEmail, CheckUnReadMail());
            return new List<EmailOneItem>(m_MailList.ToArray());
        }
        List<EmailOneItem> listRetMails = new List<EmailOneItem>();
        // Groups match mailtype ranges: system 1-5, battle 6-10, social 11-15. A mail of mailtype
        // 7 is returned only for E_BATTLE. Any other type value, such as E_NEW_OPEN (5), matches
        // no branch and gives an empty list.
        foreach (EmailOneItem item in m_MailList)
        {
            if (type == MailType.E_SYS)
            {
                //系统邮件
                if (item.mailtype >= 1 && item.mailtype <= 5)
                {
                    listRetMails.Add(item);
                    continue;
                }
            }
            else if (type == MailType.E_BATTLE)
            {
                //战报邮件
                if (item.mailtype >= 6 && item.mailtype <= 10)
                {
                    listRetMails.Add(item);
                    continue;
                }
            }
            else if (type == MailType.E_SOCIAL)
            {         
                //社交邮件
                if (item.mailtype >= 11 && item.mailtype <= 15)
                {
                    listRetMails.Add(item);
                }
            }

        }
        return listRetMails;
    }
    internal static void RemoveMail(string strID)
    {

    }
    /// <summary>
    /// 是否有未读到邮件
    /// </summary>
    internal static bool CheckUnReadMail()
    {
        // The server flag decides only while the mail window is closed; once m_IsOpenMailUI is
        // true the answer depends on the list alone.
        if (!m_IsOpenMailUI && m_ForceShowRedOnSever)
        {
            return true;
        }
        foreach (EmailOneItem item in m_MailList)
        {
            // A mail is pending when gettype is 1, or 2 with at least one reward; gettype 3, set
            // by the claim handlers, never counts. An empty list returns false unless the server
            // flag applies.
            if (item.gettype == 1 || (item.gettype == 2 && (item.reward.Count > 0)))
            {
                return true;
            }
        }
        return false;
    }
    internal static void CheckHaveItem()
    {
        // Overwrites m_HaveItem, including the value the red-point message gave, with whether any
        // mail has gettype 2 and a non-empty reward list.
        foreach (EmailOneItem item in m_MailList)
        {
            if (item.gettype == 2 && (item.reward.Count > 0))
            {
                m_HaveItem = true;             
                return;
            }
        }
        m_HaveItem = false;
    }

    #endregion
    // 未读邮件数量
    internal static uint m_nUnRead = 0;
    // 所有邮件,邮件的顺序是按照发送时间的倒序排列的
    internal static List<EmailOneItem> m_MailList = new List<EmailOneItem>();
    //当登陆时，由服务器计算获取邮件是否有未读邮件（其中邮件代表第一封未读邮件）
    internal static bool m_ForceShowRedOnSever = false;
    //是否有包含物品的邮件
    internal static bool m_HaveItem = false;
    //是否进入邮件界面
    internal static bool m_IsOpenMailUI = false;
    // 上次发送邮件时间
    // 初始值设为一个极小值，让是否可以初始判断逻辑统一
    internal static double m_LastSendMailTime = double.MinValue;

}

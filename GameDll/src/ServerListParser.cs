/*
 * Keeps the client's area and server lists, each ordered by ascending m_uIndex. A new entry goes
 * before the first entry with a larger index, so entries with equal indices stay in arrival order.
 * Entries come either from packets through the private AddArea/AddServer or from serverData
 * through AddServerList, which adds one area and one server per call. Later packets update
 * existing entries: ParseReplyLoginServer fills in the player's role on each server, and
 * ParseEngerGameProcess stores session values on EnterGameProcess and selects the last server.
 * m_LastServer and m_SelectServer refer to objects in m_ServerInfoList.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

class ServerListParser : ISingleton<ServerListParser>
{
    protected override void OnCreate()
    {

    }

    protected override void OnDestroy()
    {

    }

    /// <summary>
    /// Empties both lists but leaves m_LastServer and m_SelectServer as they are.
    /// </summary>
    internal void Clear()
    {
        m_AreaInfoList.Clear();
        m_ServerInfoList.Clear();
    }

    /// <summary>
    /// Fields are read in wire order: ID, name, sort index. Insertion example with existing indices
    /// [1,3,3,5] and a new index 3: it goes in before 5, after both 3s. Index 0 goes to the front
    /// and 9 is appended.
    /// </summary>
    private void AddArea(GaldevioPacket packet)
    {
        AreaInfo info = new AreaInfo();
        info.m_uAreaID = packet.ReadUInt();
        info.m_strAreaName = packet.ReadString();
        info.m_uIndex = packet.ReadUInt();

        bool bInsert = false;
        for (int i = 0; i < m_AreaInfoList.Count; i++)
        {
            if (info.m_uIndex < m_AreaInfoList[i].m_uIndex)
            {
                m_AreaInfoList.Insert(i, info);
                bInsert = true;
                break;
            }

        }
        if (!bInsert)
        {
            m_AreaInfoList.Add(info);
        }
    }

    /// <summary>
    /// The read order must match the packet layout exactly. The status is read as a signed byte and
    /// cast to the enum, and m_uRecommend starts at 0 until AddRecommend sets it.
    /// </summary>
    private void AddServer(GaldevioPacket packet)
    {
        ServerInfo info = new ServerInfo();
        info.m_uServerID = packet.ReadUInt();
        info.m_uAreaID = packet.ReadUInt();
        info.m_strServerName = packet.ReadString();
        info.m_uIndex = packet.ReadUInt();
        info.m_uState = (EnumServerStatusType)packet.ReadSByte();
        info.m_nPort = packet.ReadUShort();
        info.m_strIP = packet.ReadString();
        info.m_nLevel = packet.ReadUInt();
        info.m_strRoleName = packet.ReadString();
        info.m_nHeadIcon = packet.ReadUInt();
        info.m_uRecommend = 0;

        bool bInsert = false;
        for (int i = 0; i < m_ServerInfoList.Count; i++)
        {
            if (info.m_uIndex < m_ServerInfoList[i].m_uIndex)
            {
                m_ServerInfoList.Insert(i, info);
                bInsert = true;
                break;
            }

        }
        if (!bInsert)
        {
            m_ServerInfoList.Add(info);
        }
    }

    /// <summary>
    /// An ID of 0 selects nothing. The search runs from the end, so with duplicate IDs the entry
    /// nearest the end wins; both references are set to it.
    /// </summary>
    private void SetLastServer(uint uLast)
    {
        if (uLast != 0)
        {
            for (int i = m_ServerInfoList.Count - 1; i >= 0; i--)
            {
                if (m_ServerInfoList[i].m_uServerID == uLast)
                {
                    m_LastServer = m_ServerInfoList[i];
                    m_SelectServer = m_LastServer;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Stores uIndex + 1 so that 0 can keep meaning not recommended. For example, recommendation
    /// slot 0 becomes m_uRecommend 1.
    /// </summary>
    private void AddRecommend(uint uRecommend, uint uIndex)
    {
        if (uRecommend != 0)
        {
            for (int i = m_ServerInfoList.Count - 1; i >= 0; i--)
            {
                if (m_ServerInfoList[i].m_uServerID == uRecommend)
                {
                    m_ServerInfoList[i].m_uRecommend = uIndex + 1;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// index serves as the area ID and the sort index of the new area and as the sort index of the
    /// server. Every server added here gets area ID 1 and has its level, role name and head icon
    /// cleared.
    /// </summary>
    internal void AddServerList(int index, serverData data)
    {
        AreaInfo info = new AreaInfo();
        info.m_uAreaID = (uint)index;
        info.m_strAreaName = data.serverName;
        info.m_uIndex = (uint)index;

        bool bInsert = false;
        for (int i = 0; i < m_AreaInfoList.Count; i++)
        {
            if (info.m_uIndex < m_AreaInfoList[i].m_uIndex)
            {
                m_AreaInfoList.Insert(i, info);
                bInsert = true;
                break;
            }

        }
        if (!bInsert)
        {
            m_AreaInfoList.Add(info);
        }


        ServerInfo serverInfo = new ServerInfo();
        serverInfo.m_uServerID = data.id;
        serverInfo.m_uAreaID = 1;
        serverInfo.m_strServerName = data.serverName;
        serverInfo.m_uIndex = (uint)index;
        // serverStatus is converted with Convert.ToUInt32 and cast to the enum, so values outside
        // 1 to 6 pass through unchanged.
        serverInfo.m_uState = (EnumServerStatusType)Convert.ToUInt32(data.serverStatus);
        serverInfo.m_nPort = data.port;
        serverInfo.m_strIP = data.ip;
        serverInfo.m_nLevel = 0;
        serverInfo.m_strRoleName = "";
        serverInfo.m_nHeadIcon = 0;
        serverInfo.m_uOpenTime = data.openTime;
        serverInfo.m_uRecommend = 0;

        bool bAdd = false;
        for (int i = 0; i < m_ServerInfoList.Count; i++)
        {
            if (serverInfo.m_uIndex < m_ServerInfoList[i].m_uIndex)
            {
                m_ServerInfoList.Insert(i, serverInfo);
                bAdd = true;
                break;
            }

        }
        if (!bAdd)
        {
            m_ServerInfoList.Add(serverInfo);
        }
    }

    /// <summary>
    /// The leading byte must be read to advance the packet even though it is not stored. Each
    /// record is ID, level, name, head icon and sex. Unlike the other lookups this inner loop has
    /// no break, so every entry with a matching ID is updated. A count of 0 or less updates
    /// nothing.
    /// </summary>
    internal void ParseReplyLoginServer(GaldevioPacket p)
    {
        byte role = p.ReadByte();
        int count = p.ReadInt();
        for (int i = 0; i < count; i++)
        {
            uint uServerID = p.ReadUInt();
            int nLevel = p.ReadInt();
            string strName = p.ReadString();
            int nHeadIcon = p.ReadInt();
            uint nSex = p.ReadUInt();

            for (int j = m_ServerInfoList.Count - 1; j >= 0; j--)
            {
                if (m_ServerInfoList[j].m_uServerID == uServerID)
                {
                    m_ServerInfoList[j].m_strRoleName = strName;
                    m_ServerInfoList[j].m_nLevel = (uint)nLevel;
                    m_ServerInfoList[j].m_nSex = nSex;
                }
            }
        }
    }

    /// <summary>
    /// Fills the static EnterGameProcess fields from the packet.
    /// </summary>
    internal void ParseEngerGameProcess(GaldevioPacket p)
    {
        EnterGameProcess.m_uAppID = p.ReadUInt();
        EnterGameProcess.m_uUserID = p.ReadUInt();
        EnterGameProcess.m_strUserName = p.ReadString();
        EnterGameProcess.m_strVerifyCode = p.ReadString();
        // gate and acceLabel are read so the following server ID comes from the right position.
        short gate = p.ReadShort();
        string acceLabel = p.ReadString();
        uint Id = p.ReadUInt();

        // Same selection as SetLastServer: 0 keeps the current choice, and otherwise the match
        // nearest the end becomes both last and selected server.
        if (Id != 0)
        {
            for (int i = m_ServerInfoList.Count - 1; i >= 0; i--)
            {
                if (m_ServerInfoList[i].m_uServerID == Id)
                {
                    m_LastServer = m_ServerInfoList[i];
                    m_SelectServer = m_LastServer;
                    break;
                }
            }
        }
    }


    internal string GetStateDesc(EnumServerStatusType state)
    {
        // The key is built from the numeric value; for example, ServerBusy gives "serverstate_2".
        return StringManager.GetString(("serverstate_" + (int)state));
    }

    internal enum EnumServerStatusType
    {
        ServerNew = 1, // 新服        
        ServerBusy = 2, // 爆满       
        ServerNormal = 3, // 流畅      
        ServerStop = 4, // 维护        
        ServerForbidden = 5, // 暂时不开放
        ServerNotOpen = 6, // 未开服
    }

    internal class AreaInfo
    {
        internal uint m_uAreaID;
        internal uint m_uIndex;
        internal string m_strAreaName;
    }

    internal class ServerInfo
    {
        internal uint m_uServerID;
        internal uint m_uAreaID;
        internal uint m_uIndex;
        /// <summary>
        /// 0 means not recommended; otherwise it holds the recommendation slot plus one.
        /// </summary>
        internal uint m_uRecommend;
        internal uint m_uServerTime;
        internal string m_strServerName;
        internal string m_strRoleName;
        internal uint m_nLevel;
        internal uint m_nHeadIcon;
        internal uint m_nSex;
        internal EnumServerStatusType m_uState;
        internal string m_strIP;
        internal int m_nPort;
        internal uint m_uOpenTime;
    }

    internal List<AreaInfo> m_AreaInfoList = new List<AreaInfo>();
    internal List<ServerInfo> m_ServerInfoList = new List<ServerInfo>();

    /// <summary>
    /// Set together by SetLastServer and ParseEngerGameProcess; null until a matching ID arrives.
    /// </summary>
    internal ServerInfo m_LastServer = null;
    internal ServerInfo m_SelectServer = null;
}

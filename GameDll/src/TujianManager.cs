/*
 * Tracks the handbook reward boxes for three partner camps and decides whether any box shows a red
 * dot. The server sends the claimed-box data once in OnSendHandBookBoxData, and each successful
 * claim reply appends a box number to that camp's list. CheckRed asks CheckSingleRed for each
 * camp. CheckSingleRed counts the camp's partners of quality 2 to 5 and how many of them are
 * recorded as owned, and IsCanGet compares those counts with the BookBoxConfig thresholds. Until
 * the box data has arrived, every check returns false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
internal static class TujianManager
{
    /// <summary>
    /// Server box data; list1, list2 and list3 hold 1-based box numbers already claimed for camps
    /// 1, 2 and 3.
    /// </summary>
    internal static SC_SendHandBookBoxData m_BoxData;

    internal static void Init()
    {
        Network.Register(5753, new Network.NetworkMessageCallBack(OnSendHandBookBoxData));
        Network.Register(5752, new Network.NetworkMessageCallBack(OnGetHandBookBoxRet));
    }
    private static void OnSendHandBookBoxData(GaldevioPacket p)
    {
        SC_SendHandBookBoxData databoxdata = new SC_SendHandBookBoxData(p);
        if (databoxdata != null)
        {
            m_BoxData = databoxdata;
            UIPopOtherMenu.ShowRedDot(UIPopOtherMenu.MenuType.ePartnerTujian, CheckRed());
        }
    }
    private static void OnGetHandBookBoxRet(GaldevioPacket p)
    {
        SC_GetHandBookBoxRet retdata = new SC_GetHandBookBoxRet(p);
        if (retdata == null)
        {
            return;
        }
        // Error 0 means the claim succeeded; any other code shows a tip whose string key is built
        // from that code.
        if (retdata.error == 0)
        {
            if (m_BoxData != null)
            {
                // Appends the claimed box number to the camp's list, which IsHadGet reads on later
                // red-dot checks.
                switch (retdata.index)
                {
                    case 1:
                        m_BoxData.list1.Add(retdata.numb);
                        break;
                    case 2:
                        m_BoxData.list2.Add(retdata.numb);
                        break;
                    default:
                        if (retdata.index == 3)
                        {
                            m_BoxData.list3.Add(retdata.numb);
                        }
                        break;
                }
                if (IGameUI<UIPartnerTuJian>.Instance(false) != null)
                {
                    IGameUI<UIPartnerTuJian>.Instance(false).ShowRedImg();
                    IGameUI<UIPartnerTuJian>.Instance(false).UpdateRewardBox();
                }
                if (IGameUI<UITujianGetReward>.Instance(false) != null)
                {
                    IGameUI<UITujianGetReward>.Instance(false).OnGetRewardBack();
                }
            }
        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("GETHANDBOXERR" + retdata.error), 2f, false);
        }
    }
    internal static bool CheckRed()
    {
        return (CheckSingleRed(UIPartnerTuJian.PageType.E_BEIMENG) || CheckSingleRed(UIPartnerTuJian.PageType.E_XIMENG)) || CheckSingleRed(UIPartnerTuJian.PageType.E_HUAMENG);
    }
    /// <summary>
    /// Only partners that exist, are not m_bExpType, belong to this camp and have quality 2 to 5
    /// are counted; all other qualities are ignored.
    /// </summary>
    internal static bool CheckSingleRed(UIPartnerTuJian.PageType type)
    {
        int quality2Owned = 0;
        int quality3Owned = 0;
        int quality4Owned = 0;
        int quality5Owned = 0;
        List<Partner.Config> quality2List = new List<Partner.Config>();
        List<Partner.Config> quality3List = new List<Partner.Config>();
        List<Partner.Config> quality4List = new List<Partner.Config>();
        List<Partner.Config> quality5List = new List<Partner.Config>();
        ArrayList partnerIds = new ArrayList(Partner.m_PartnerItem.Keys);
        int count = partnerIds.Count;
        for (int i = 0; i < count; i++)
        {
            uint id = Convert.ToUInt32(partnerIds[i]);
            Partner.Config partnerItem = Partner.GetPartnerItem(id);
            if ((partnerItem == null) || partnerItem.m_bExpType)
            {
                continue;
            }
            if (partnerItem.m_uCampType == ((uint)type))
            {
                switch (partnerItem.m_uQuality)
                {
                    case 2:
                        quality2List.Add(partnerItem);
                        if (RolePartner.m_listRecord.Contains(id))
                        {
                            quality2Owned++;
                        }
                        break;

                    case 3:
                        quality3List.Add(partnerItem);
                        if (RolePartner.m_listRecord.Contains(id))
                        {
                            quality3Owned++;
                        }
                        break;

                    case 4:
                        quality4List.Add(partnerItem);
                        if (RolePartner.m_listRecord.Contains(id))
                        {
                            quality4Owned++;
                        }
                        break;

                    case 5:
                        quality5List.Add(partnerItem);
                        if (RolePartner.m_listRecord.Contains(id))
                        {
                            quality5Owned++;
                        }
                        break;
                }
            }
        }
        // nCampCount is every counted partner in the camp, and nHas is those whose id appears in
        // RolePartner.m_listRecord.
        int nCampCount = ((quality2List.Count + quality3List.Count) + quality4List.Count) + quality5List.Count;
        int nHas = (quality2Owned + quality3Owned) + quality4Owned;
        nHas += quality5Owned;
        return IsCanGet(nCampCount, nHas, type);
    }
    private static bool IsCanGet(int nCampCount, int nHas, UIPartnerTuJian.PageType type)
    {
        // The page type picks both the config row (1 to 3) and the matching claimed list; any
        // other type keeps row 1 and list1.
        uint index = 1;
        if (m_BoxData == null)
        {
            return false;
        }
        List<uint> severData = m_BoxData.list1;
        switch (type)
        {
            case UIPartnerTuJian.PageType.E_BEIMENG:
                index = 1;
                severData = m_BoxData.list1;
                break;

            case UIPartnerTuJian.PageType.E_XIMENG:
                index = 2;
                severData = m_BoxData.list2;
                break;

            case UIPartnerTuJian.PageType.E_HUAMENG:
                index = 3;
                severData = m_BoxData.list3;
                break;
        }
        BookBoxConfig.Config config = BookBoxConfig.GetConfig(index);
        if (config == null)
        {
            return false;
        }
        // Number of boxes available, 3 unless a config tier applies; each m_tuufangLvStr entry
        // reads "boxes-neededCount".
        int length = 3;
        char[] separator = new char[] { ';' };
        string[] strArray = config.m_tuufangLvStr.Split(separator);
        for (int i = 0; i < strArray.Length; i++)
        {
            int neededCount;
            int boxCount;
            string levelEntry = strArray[i];
            separator = new char[] { '-' };
            string[] strArray2 = levelEntry.Split(separator);
            neededCount = Convert.ToInt32(strArray2[1]);
            boxCount = Convert.ToInt32(strArray2[0]);
            // Tiers are read in order, and the walk stops at the first tier the camp size cannot
            // meet: "2-10;4-20;5-30" with 25 partners leaves 4 boxes.
            if (nCampCount < neededCount)
            {
                break;
            }
            length = boxCount;
        }
        // separator still holds '-' from the loop, which always runs at least once, so
        // m_awardPoint is split on '-'.
        string[] strArray3 = config.m_awardPoint.Split(separator);
        int[] numArray = new int[strArray3.Length];
        for (int j = 0; j < strArray3.Length; j++)
        {
            numArray[j] = Convert.ToInt32(strArray3[j]);
        }
        // True on the first unclaimed box whose threshold nHas meets: thresholds 5-10-20 with box
        // 1 claimed and nHas 12 skip box 1, then box 2 passes.
        for (int k = 0; k < length; k++)
        {
            int idx = k;
            bool hadGet = IsHadGet(idx, severData);
            bool hasEnough = nHas >= numArray[k];
            bool isClaimed = hadGet;
            if (isClaimed)
            {
                continue;
            }
            if (hasEnough)
            {
                return true;
            }
        }
       return false;

    }

    /// <summary>
    /// Box index idx is stored by the server as idx+1, so index 0 matches the entry 1.
    /// </summary>
    private static bool IsHadGet(int idx, List<uint> severData)
    {
        for (int i = 0; i < severData.Count; i++)
        {
            if (severData[i] == (idx + 1))
            {
                return true;
            }
            
        }
        return false;
    }
}

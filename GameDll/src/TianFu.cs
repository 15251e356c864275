/*
 * Loads partner talents from config/partnertianfu.csv into a Hashtable keyed by int id, and builds
 * description text for them. The per-partner descriptions prefix each talent with a color from
 * GameCommon.GetJiHuoColor. The color depends on whether the partner's tplevel reaches the level
 * implied by the talent id. The id-only overload gives plain text. Id lists are strings of ids
 * joined by '-'.
 */
using System;
using System.Collections;
using UnityEngine;

class TianFu
{
    internal static Hashtable m_PartnerTianFu = new Hashtable();

    internal class TianFuItem
    {
        public int m_id;
        public string m_name;
        public int m_zhenying;
        public string m_addAttr;
        public string m_desc;
    }

    internal static void Init()
    {
        LoadPartnerTianFu();        
    }

    static void LoadPartnerTianFu()
    {
        CSVReader reader = new CSVReader("config/partnertianfu.csv");
        while (reader.NextLine())
        {
            int id = reader.NextInt();
            // Rows with id 0 are skipped, and a repeated id keeps its first row.
            if (id == 0 || m_PartnerTianFu.ContainsKey(id))
            {
                continue;
            }
            TianFuItem tianfu = new TianFuItem();
            tianfu.m_id = id;
            tianfu.m_name = reader.NextString();
            // The third column is read only to move the reader on to the next field.
            reader.NextString();
            tianfu.m_zhenying = reader.NextInt();
            tianfu.m_addAttr = reader.NextString();
            tianfu.m_desc = reader.NextString();
            m_PartnerTianFu.Add(tianfu.m_id, tianfu);
        }
    }


    internal static TianFuItem GetPartnerTianFu(int uID)
    {
        // The Hashtable indexer returns null for a missing key, so an unknown id gives null
        // instead of an exception.
        TianFuItem item = (TianFuItem)m_PartnerTianFu[uID];
        return item;
    }


    internal static string GetOneTianFuDes(string uuid, int nTianFuId)
    {
        RolePartner.PartnerItem item = RolePartner.GetPlayerPartner(uuid);
        TianFuItem tian_fu_item = TianFu.GetPartnerTianFu(nTianFuId);

        if (item != null && tian_fu_item != null)
        {
            // The required level is the id's last digit, with 0 meaning 10. So id 1023 needs level
            // 3, and id 1030 needs level 10.
            int tianfu_need_lvl = tian_fu_item.m_id % 10 == 0 ? 10 : tian_fu_item.m_id % 10; //天赋开启等级
                if (item.tplevel >= tianfu_need_lvl)
                {
                    return GameCommon.GetJiHuoColor(true)+"[" + tian_fu_item.m_name + "] " + tian_fu_item.m_desc ;
                }
                else
                {
                    return  GameCommon.GetJiHuoColor(false)+"[" + tian_fu_item.m_name + "] " +  tian_fu_item.m_desc ;
                }

        }

        return "";
    }


    internal static string GetTianFuDes(string uuid, string idList)
    {
        //玩家获取天赋的描述
        string descString = "";
        string[] tianfuIds = idList.Split('-');
        for (int i = 0; i < tianfuIds.Length; i++)
        {
            // A "none" or empty token makes the whole result empty, even if earlier ids were
            // already added.
            if (tianfuIds[i] == "none" || tianfuIds[i] == "")
            {
                return "";
            }
            Int32 tianfuId = System.Convert.ToInt32(tianfuIds[i]);
            string cur = GetOneTianFuDes(uuid, tianfuId);
            // Each id adds a line ending in a newline. An id that GetOneTianFuDes cannot resolve
            // adds an empty line.
            descString += cur + "\n";
        }

        return descString;
    }
    
    internal static string GetTianFuDes(string idList)
    {
        //伙伴设计图内容
        string descString ="";
        string[] tianfuIds = idList.Split('-');
        for (int i = 0; i < tianfuIds.Length; i++)
        {
            if(tianfuIds[i]=="none" || tianfuIds[i]=="")
            {
                return "";
            }
            int tianfuId = System.Convert.ToInt32(tianfuIds[i]);


            TianFuItem tianfu = TianFu.GetPartnerTianFu(tianfuId);
            // Unlike the other overload, unknown ids are skipped without adding a line.
            if (tianfu != null)
            {
                string cur = "[" + tianfu.m_name + "] " + tianfu.m_desc;
                    descString += cur + "\n";

            }
        }

        return descString;
    }
}

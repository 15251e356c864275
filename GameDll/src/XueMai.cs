/*
 * Loads per-ID parameter rows from config/partnertianming.csv into a static Hashtable keyed by int
 * ID and returns them on request. Init must run before GetPartnerXueMai can find anything.
 */
using UnityEngine;
using System;
using System.Collections;

internal class XueMai
{
    /// <summary>
    /// Keys are boxed int IDs, each mapped to one XueMaiParameter.
    /// </summary>
    internal static Hashtable m_PartnerXueMai = new Hashtable();

    internal class XueMaiParameter
    {
        // 定义ID
        internal int m_nDefineID;
        // 经验值
        internal int m_nMaxExp;
        // 属性类型
        internal string m_MasterAttr;
        // 总的属性值
        internal int[] m_nAttrAdd = new int[4];
        // 属性增幅类型
        internal string m_PerUse;
        // 技能数量
        internal int m_nSkillLimit;
        // 技能增幅类型
        internal string m_SkillUse;
        internal string[] m_strGaiLv;
    }

    internal static void Init()
    {
        LoadPartnerXueMai();
    }

    private static void LoadPartnerXueMai()
    {
        CSVReader csv = new CSVReader("config/partnertianming.csv");

        while (csv.NextLine())
        {
            int uID = csv.NextInt(); // ID
            // The first row for an ID wins; later duplicates, and rows already loaded by an
            // earlier Init, are skipped.
            if (m_PartnerXueMai.Contains(uID))
            {
                continue;
            }
            XueMaiParameter parameter = new XueMaiParameter();

            parameter.m_nDefineID = uID; //天命编号
            parameter.m_nMaxExp = csv.NextInt(); //最大经验
            // The array order differs from the column order: the second stat column goes into
            // index 1 and the third into index 0.
            parameter.m_nAttrAdd[1] = csv.NextInt(); //武力
            parameter.m_nAttrAdd[0] = csv.NextInt(); //智力
            parameter.m_nAttrAdd[2] = csv.NextInt(); //防御
            parameter.m_nAttrAdd[3] = csv.NextInt(); //兵力
            parameter.m_MasterAttr = csv.NextString(); //增属性

            parameter.m_PerUse = csv.NextString(); //当属性加成公式为倍率时候，计算
            parameter.m_nSkillLimit = csv.NextInt(); // 技能数量
            parameter.m_SkillUse = csv.NextString(); //属性加成公式    
            parameter.m_strGaiLv = csv.NextStringArray();  //改良概率

            m_PartnerXueMai.Add(parameter.m_nDefineID, parameter);
        }
    }

    internal static XueMaiParameter GetPartnerXueMai(int uID)
    {
        // A Hashtable returns null for a missing key, so an unknown ID yields null rather than an
        // exception.
        return (XueMaiParameter)m_PartnerXueMai[uID];
    }
}

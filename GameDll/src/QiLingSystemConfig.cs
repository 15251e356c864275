/*
 * Loads five spirit config tables from CSV files into static lists and provides lookups over them.
 * The inlay table is read first, because each base row turns its list of inlay types into the IDs
 * of matching inlay rows. For upgrade, refine and passive rows, the per-spirit queries read ID /
 * 1000 as the spirit and the remainder as the level. Single lookups scan a list in file order and
 * return the first match, or null. GetQlXiangQianAttrDes turns one inlay row into a display
 * string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Protocol;
class QiLingSystemConfig
{
    internal static void Init()
    {
        //祈灵镶嵌属性数据
        CSVReader cvsRead = new CSVReader("config/baoshihecheng.csv");
        while (cvsRead.NextLine())
        {
            QlXiangQianBaseData qlData = new QlXiangQianBaseData();
            qlData.m_nDefineID = cvsRead.NextUInt();
            // The first text column is split on ';' and kept as raw strings, one per entry.
            string ss = cvsRead.NextString();
            string[] ssArray = ss.Split(';');
            for (int i = 0; i < ssArray.Length; i++)
            {
                qlData.m_castBind.Add(ssArray[i]);
            }
            // The attribute column holds ';'-separated "key+value" pairs. Entries without a '+'
            // are skipped, unknown keys are ignored, and a key that appears twice adds up.
            string str = cvsRead.NextString();
            string[] strs = str.Split(';');
            for (int i = 0; i < strs.Length; i++)
            {
                string[] ints = strs[i].Split('+');
                if (ints.Length < 2)
                    continue;
                switch (ints[0])
                {
                    case "destroydefr":        //无视防御百分比
                        qlData.m_ignoredefr += (float)Convert.ToDouble(ints[1], CultureInfo.InvariantCulture);
                        break;
                    case "destroydefv":        //无视防御警告
                        // The value is scaled by 100 and truncated to an integer, so "0.15"
                        // becomes 15, which GetQlXiangQianAttrDes later shows as "15%".
                        qlData.m_ignoredefh += (UInt32)(Convert.ToDecimal(ints[1], CultureInfo.InvariantCulture) * 100);
                        break;
                    case "reoverpower":        //初始化能量
                        // Parsed with the current culture and must be a whole number, otherwise
                        // Convert throws.
                        qlData.m_reoverpower += Convert.ToUInt32(ints[1]);
                        break;
                    case "controlratio":       //控制时长
                        qlData.m_controlratio += (float)Convert.ToDouble(ints[1], CultureInfo.InvariantCulture);
                        break;
                    case "recoverhp":          //每次恢复量
                        qlData.m_recoverhp += (float)Convert.ToDouble(ints[1], CultureInfo.InvariantCulture);
                        break;
                    default:
                        break;
                }
            }
            qlData.m_type = cvsRead.NextUInt();
            // Read after the attribute column, so the file's column order is ID, costs,
            // attributes, type, then this value.
            qlData.m_cm = cvsRead.NextFloat();
            m_QlXiangQianBaseDataList.Add(qlData);
        }
        //祈灵基础数据
        cvsRead = new CSVReader("config/qilingbase.csv");
        while (cvsRead.NextLine())
        {
            QlBase q = new QlBase();
            q.m_nDefineID = cvsRead.NextUInt();
            q.m_name = cvsRead.NextString();
            q.m_desc = cvsRead.NextString();
            q.m_color = cvsRead.NextUInt();
            q.m_usedpower = cvsRead.NextUInt();
            q.m_qlspId = cvsRead.NextUInt();
            q.m_qlspNum = cvsRead.NextUInt();
            q.m_modelId = cvsRead.NextUInt();
            q.m_icon = cvsRead.NextUInt();
            q.m_typeIcon = cvsRead.NextString();
            // Each ';' entry is an inlay type number. Every inlay row whose m_type equals it adds
            // its own ID, so one type can add several IDs, in type order and then table order.
            // Every entry, including an empty field, must parse as an unsigned integer or
            // Convert.ToUInt32 throws.
            string temp = cvsRead.NextString();
            string[] t = temp.Split(';');
            if (t.Length > 0)
            {
                for (int i = 0; i < t.Length; i++)
                {
                    UInt32 j = Convert.ToUInt32(t[i]);
                    for (int l = 0; l < m_QlXiangQianBaseDataList.Count; l++)
                    {
                        if (m_QlXiangQianBaseDataList[l].m_type == j)
                        {
                            q.m_itemList.Add(m_QlXiangQianBaseDataList[l].m_nDefineID);
                        }
                    }
                }
            }
            // Every ';' entry becomes one slot value in m_levelKong, in file order. An entry that
            // is not a whole number makes Convert.ToUInt32 throw.
            string kong = cvsRead.NextString();
            string[] kongs = kong.Split(';');
            for (int i = 0; i < kongs.Length; i++)
            {
                UInt32 j = Convert.ToUInt32(kongs[i]);
                q.m_levelKong.Add(j);
            }
            m_QlBaseList.Add(q);
        }
        //祈灵升级数据
        cvsRead = new CSVReader("config/qilingshengji.csv");
        while (cvsRead.NextLine())
        {
            QlBaseSj q = new QlBaseSj();
            // The queries below read ID / 1000 as the spirit and ID % 1000 as the level, so 5003
            // is spirit 5 at level 3.
            q.m_nDefineID = cvsRead.NextUInt();
            q.m_count = cvsRead.NextUInt();
            q.m_bind = cvsRead.NextUInt();
            q.m_attr = cvsRead.NextString();
            q.m_targetCount = cvsRead.NextUInt();
            m_QlSjList.Add(q);
        }
        //祈灵淬炼数据
        cvsRead = new CSVReader("config/qilingcuilian.csv");
        while (cvsRead.NextLine())
        {
            QlBaseCl q = new QlBaseCl();
            // Refine rows are grouped by ID / 1000 in GetAllClSkillInfo, and m_skill is what
            // GetClSkillDesc searches.
            q.m_nDefineID = cvsRead.NextUInt();
            q.m_bind = cvsRead.NextUInt();
            q.m_countss = cvsRead.NextUInt();
            q.m_countsp = cvsRead.NextUInt();
            q.m_attr = cvsRead.NextString();
            q.m_skill = cvsRead.NextUInt();
            q.m_skillCd = cvsRead.NextUInt();
            q.m_skillCm = cvsRead.NextFloat();
            q.m_desc = cvsRead.NextString();
            q.m_skilldesc = cvsRead.NextString();
            m_QlClList.Add(q);
        }
        //祈灵被动技数据
        cvsRead = new CSVReader("config/qilingpassive.csv");
        while (cvsRead.NextLine())
        {
            QlBaseBd q = new QlBaseBd();
            // Passive rows are grouped by ID / 1000 in GetAllBdSkillInfo.
            q.m_nDefineID = cvsRead.NextUInt();
            q.m_lv = cvsRead.NextUInt();
            q.m_attr = cvsRead.NextString();
            m_QlBdList.Add(q);
        }
    }

    /// <summary>
    /// 祈灵基础数据
    /// </summary>
    internal class QlBase
    {
        public uint m_nDefineID;                //祈灵id
        public string m_name;                  //祈灵昵称
        public string m_desc;                  //描述
        public uint m_color;                    //品质
        public uint m_usedpower;                //能量消耗
        public UInt32 m_qlspId;                  //激活方式
        public UInt32 m_qlspNum;                 //激活数量
        public UInt32 m_modelId;                 //模型
        public UInt32 m_icon;                    //头像
        public string m_typeIcon;               //类型ICON
        /// <summary>
        /// Holds inlay row IDs whose type appears in the base row's type list, not the type numbers
        /// themselves.
        /// </summary>
        public System.Collections.Generic.List<uint> m_itemList = new System.Collections.Generic.List<uint>();    //初始化祈灵所需装备类型
        public System.Collections.Generic.List<uint> m_levelKong = new System.Collections.Generic.List<uint>();    //祈灵孔数据
    }
    /// <summary>
    /// 祈灵升级数据
    /// </summary>
    internal class QlBaseSj
    {
        public uint m_nDefineID;                //祈灵id
        public uint m_count;                     //消耗祈灵值
        public uint m_bind;                      //消耗绑定钻石
        public string m_attr;                   //属性生成概率
        public uint m_targetCount;    //升级目标
    }

    /// <summary>
    /// 祈灵淬炼数据
    /// </summary>
    internal class QlBaseCl
    {
        public UInt32 m_nDefineID;               //祈灵id
        public UInt32 m_bind;                    //消耗绑定钻石
        public UInt32 m_countss;                 //淬炼成功需求条件
        public UInt32 m_countsp;                 //淬炼去皮需求条件
        public string m_attr;                   //属性生成概率
        public UInt32 m_skill;                   //淬炼技能
        public UInt32 m_skillCd;                 //淬炼技能CD
        public float m_skillCm;                 //淬炼冷却减少
        public string m_desc;                    //描述
        public string m_skilldesc;                    //描述
    }
    /// <summary>
    /// 祈灵被动技数据
    /// </summary>
    internal class QlBaseBd
    {
        public uint m_nDefineID;                 //祈灵id
        public uint m_lv;                        //祈灵等级
        public string m_attr;                   //被动技描述
    }
    /// <summary>
    /// 祈灵镶嵌数据
    /// </summary>
    internal class QlXiangQianBaseData
    {
        public uint m_nDefineID;        //id
        public List<string> m_castBind = new List<string>();  //镶嵌消耗绑定钻石
        public float m_ignoredefr = 0;   //无视防御百分比
        public UInt32 m_ignoredefh = 0;        //无视防御警告
        public float m_controlratio = 0; //控制时长
        public UInt32 m_reoverpower = 0;       //初始化能量
        public float m_recoverhp = 0;    //恢复量
        /// <summary>
        /// Matched against each base row's type list to build its m_itemList.
        /// </summary>
        public UInt32 m_type = 0;              //镶嵌类型
        public float m_cm = 0;           //属性减免
    }

    internal static List<QlBase> m_QlBaseList = new List<QlBase>();
    /// <summary>
    /// 返回祈灵基础数据
    /// </summary>
    /// <param name="id">对应ID</param>
    /// <returns></returns>
    internal static QlBase GetQlBase(uint id)
    {
        for (int i = 0; i < m_QlBaseList.Count; i++)
        {
            if (m_QlBaseList[i].m_nDefineID == id)
            {
                return m_QlBaseList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 根据激活方式返回数据
    /// </summary>
    /// <param name="nSpID"></param>
    /// <returns></returns>
    internal static QlBase GetQlBaseBySp(UInt32 nSpID)
    {
        for (int i = 0; i < m_QlBaseList.Count; i++)
        {
            if (m_QlBaseList[i].m_qlspId == nSpID)
            {
                return m_QlBaseList[i];
            }
        }
        return null;
    }
    internal static List<QlBaseSj> m_QlSjList = new List<QlBaseSj>();
    /// <summary>
    /// 返回祈灵升级数据
    /// </summary>
    /// <param name="id">对应ID</param>
    /// <returns></returns>
    internal static QlBaseSj GetSjBase(uint id)
    {
        for (int i = 0; i < m_QlSjList.Count; i++)
        {
            if (m_QlSjList[i].m_nDefineID == id)
            {
                return m_QlSjList[i];
            }
        }
        return null;
    }
    internal struct NextMoreTargetLvData
    {
        internal uint m_lesslv;
        internal uint m_nextTarget;
    }
    /// <summary>
    /// For spirit id, counts the rows above level lvid % 1000 whose target equals tarnow, adds 1 at
    /// the end, and takes the first larger target met in table order. Example: rows 5001–5003 have
    /// target 10 and row 5004 has 20, with lvid 5001, id 5 and tarnow 10. Rows 5002 and 5003 count
    /// 2, row 5004 sets 20 and stops the scan, giving lesslv 3 and nextTarget 20. If no larger
    /// target is met, nextTarget is tarnow when some higher row matched, otherwise 0.
    /// </summary>
    internal static NextMoreTargetLvData GetNextMoreTargetLv(uint lvid, uint id, uint tarnow)
    {
        NextMoreTargetLvData data = new NextMoreTargetLvData();
        for (int i = 0; i < m_QlSjList.Count; i++)
        {
            if ((m_QlSjList[i].m_nDefineID / 1000) == id)
            {
                if ((m_QlSjList[i].m_nDefineID % 1000) > (lvid % 1000) && m_QlSjList[i].m_targetCount == tarnow)
                {
                    data.m_lesslv = data.m_lesslv + 1;
                    data.m_nextTarget = m_QlSjList[i].m_targetCount;
                }
                else if (m_QlSjList[i].m_targetCount > tarnow)
                {
                    data.m_nextTarget = m_QlSjList[i].m_targetCount;
                    break;
                }
            }
        }
        data.m_lesslv = data.m_lesslv + 1;
        return data;
    }
    internal static uint GetMaxLv(uint id)
    {
        uint maxLv = 0;
        for (int i = 0; i < m_QlSjList.Count; i++)
        {
            if ((m_QlSjList[i].m_nDefineID / 1000) == id)
            {
                // A row of spirit id has an ID from id*1000 to id*1000+999, so this remainder is
                // its level. For example, id 5 with rows 5001–5030 gives 30, and no rows gives 0.
                uint tarLv = m_QlSjList[i].m_nDefineID % (id * 1000);
                if (tarLv > maxLv)
                    maxLv = tarLv;
            }
        }
        return maxLv;
    }
    /// <summary>
    /// Refine rows in file order, searched below by exact ID, by ID / 1000 and by skill ID.
    /// </summary>
    internal static List<QlBaseCl> m_QlClList = new List<QlBaseCl>();
    /// <summary>
    /// 返回祈灵淬炼数据
    /// </summary>
    /// <param name="id">对应ID</param>
    /// <returns></returns>
    internal static QlBaseCl GetClBase(uint id)
    {
        // Returns the first row with this exact ID, or null.
        for (int i = 0; i < m_QlClList.Count; i++)
        {
            if (m_QlClList[i].m_nDefineID == id)
            {
                return m_QlClList[i];
            }
        }
        return null;
    }
    internal static List<QlBaseBd> m_QlBdList = new List<QlBaseBd>();
    /// <summary>
    /// 返回祈灵被动技数据列表
    /// </summary>
    /// <param name="id">对应ID</param>
    /// <returns></returns>
    internal static List<QlBaseBd> GetAllBdSkillInfo(uint id)
    {
        List<QlBaseBd> list = new List<QlBaseBd>();
        for (int i = 0; i < m_QlBdList.Count; i++)
        {
            uint tarID = m_QlBdList[i].m_nDefineID / 1000;
            if (tarID == id)
            {
                list.Add(m_QlBdList[i]);
            }
        }
        return list;
    }
    /// <summary>
    /// 返回祈灵淬炼数据列表
    /// </summary>
    /// <param name="id">对应ID</param>
    /// <returns></returns>
    internal static List<QlBaseCl> GetAllClSkillInfo(uint id)
    {
        List<QlBaseCl> list = new List<QlBaseCl>();
        for (int i = 0; i < m_QlClList.Count; i++)
        {
            uint tarID = m_QlClList[i].m_nDefineID / 1000;
            if (tarID == id)
            {
                list.Add(m_QlClList[i]);
            }
        }
        return list;
    }
    /// <summary>
    /// Returns the skill description of the first refine row that uses this skill, or an empty
    /// string when none does.
    /// </summary>
    internal static string GetClSkillDesc(UInt32 skillid)
    {
        for (int i = 0; i < m_QlClList.Count; i++)
        {
            if (m_QlClList[i].m_skill == skillid)
            {
                return m_QlClList[i].m_skilldesc;
            }
        }
        return "";
    }
    /// <summary>
    /// Filled first in Init and read while base rows load.
    /// </summary>
    internal static List<QlXiangQianBaseData> m_QlXiangQianBaseDataList = new List<QlXiangQianBaseData>();
    /// <summary>
    /// 根据id获取祈灵镶嵌属性数据
    /// </summary>
    /// <param name="id">对应id</param>
    /// <returns>镶嵌属性数据 没有为null</returns>
    internal static QlXiangQianBaseData GetQlXiangQianBaseData(uint id)
    {
        // Linear scan by ID that returns null when the ID is not found.
        for (int i = 0; i < m_QlXiangQianBaseDataList.Count; i++)
        {
            if (m_QlXiangQianBaseDataList[i].m_nDefineID == id)
            {
                return m_QlXiangQianBaseDataList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 根据属性类型获取属性描述
    /// </summary>
    /// <param name="data">属性数据</param>
    /// <param name="line">是否同行</param>
    /// <returns></returns>
    internal static string GetQlXiangQianAttrDes(QlXiangQianBaseData data, bool line = false)
    {
        string attrDes = "";
        string valueS;
        // Integer fields are shown when nonzero, and the float fields below only when positive.
        if (data.m_ignoredefh != 0)
        {
            valueS = data.m_ignoredefh + "%";
            attrDes = attrDes + StringManager.GetString("QILINGXIANGQIAN_WUSHIFANGYU") + ":#c00ff00+" + valueS + "#C";
        }
        if (data.m_controlratio > 0)
        {
            valueS = (data.m_controlratio * 100) + "%";
            if (attrDes.Length > 0)
            {
                if (line == true)
                {
                    attrDes = attrDes + "\n" + StringManager.GetString("QILINGXIANGQIAN_KONGZHI") + ":#c00ff00+" + valueS + "#C";
                }
                else
                {
                    attrDes = attrDes + " " + StringManager.GetString("QILINGXIANGQIAN_KONGZHI") + ":#c00ff00+" + valueS + "#C";
                }
            }
            else
            {
                attrDes = attrDes + StringManager.GetString("QILINGXIANGQIAN_KONGZHI") + ":#c00ff00+" + valueS + "#C";
            }
        }
        if (data.m_recoverhp > 0)
        {
            valueS = (data.m_recoverhp * 100) + "%";
            if (attrDes.Length > 0)
            {
                if (line == true)
                {
                    attrDes = attrDes + "\n" + StringManager.GetString("QILINGXIANGQIAN_ZHILIAO") + ":#c00ff00+" + valueS + "#C";
                }
                else
                {
                    attrDes = attrDes + " " + StringManager.GetString("QILINGXIANGQIAN_ZHILIAO") + ":#c00ff00+" + valueS + "#C";
                }
            }
            else
            {
                attrDes = attrDes + StringManager.GetString("QILINGXIANGQIAN_ZHILIAO") + ":#c00ff00+" + valueS + "#C";
            }
        }
        if (data.m_reoverpower != 0)
        {
            if (attrDes.Length > 0)
            {
                if (line == true)
                {
                    attrDes = attrDes + "\n" + StringManager.GetString("QILINGXIANGQIAN_NENGLIANG") + ":#c00ff00+" + data.m_reoverpower + "#C";
                }
                else
                {
                    attrDes = attrDes + " " + StringManager.GetString("QILINGXIANGQIAN_NENGLIANG") + ":#c00ff00+" + data.m_reoverpower + "#C";
                }
            }
            else
            {
                attrDes = attrDes + StringManager.GetString("QILINGXIANGQIAN_NENGLIANG") + ":#c00ff00+" + data.m_reoverpower + "#C";
            }
        }
        return attrDes;
    }
}

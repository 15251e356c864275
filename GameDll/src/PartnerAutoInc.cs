/*
 * Loads the partner auto-increase table from config/partnerautoinc.csv into one static list and
 * answers lookups by type column or by row id. Init runs the load, which also copies the recover
 * intervals of the rows typed eEnergy, eStrength and eExpedition into RoleInfo fields.
 */
using System.Collections.Generic;

/*
 * 伙伴自动增长
 * 其中能量、精力、体力专属任务灵气等
 */
internal class PartnerAutoInc
{
  internal class AutoIncConfig
  {
    internal uint m_uDefineID = 0;
    internal uint m_uType = 0;
    internal string m_strName = "";
    internal uint m_uMaxLimit = 0;
    internal uint m_uOverLimit = 0;
    internal uint m_uRecoverInterval = 0;
  }
  internal static List<AutoIncConfig> m_PartnerAutoInc = new List<AutoIncConfig>();

  /// <summary>
  /// 初始化上表
  /// </summary>
  internal static void Init()
  {
    LoadPartnerGrowth();
  }



  /// <summary>
  /// 加载
  /// </summary>
  private static void LoadPartnerGrowth()
  {
    CSVReader reader = new CSVReader("config/partnerautoinc.csv");
    while (reader.NextLine())
    {
      // A row whose first field reads as 0 is skipped; the other fields are read in column order:
      // type, name, max limit, over limit, recover interval.
      int nID = reader.NextInt();
      if (nID == 0)
      {
        continue;
      }
      AutoIncConfig cfg = new AutoIncConfig();
      cfg.m_uDefineID = (uint)nID;
      cfg.m_uType = reader.NextUInt();
      cfg.m_strName = reader.NextString();
      cfg.m_uMaxLimit = reader.NextUInt();
      cfg.m_uOverLimit = reader.NextUInt();
      cfg.m_uRecoverInterval =  reader.NextUInt();
      m_PartnerAutoInc.Add(cfg);
    }

    //cache 
    RoleInfo.m_fEnergyRecTime = GetPartnerAutoInc(EAutoIncType.eEnergy).m_uRecoverInterval;
    // Each of these lookups takes the first row of that type; if the file has no such row, the
    // lookup returns null and reading m_uRecoverInterval throws.
    RoleInfo.m_fStrengthRecTime = GetPartnerAutoInc(EAutoIncType.eStrength).m_uRecoverInterval;
    RoleInfo.m_fZTLingRecTime = GetPartnerAutoInc(EAutoIncType.eExpedition).m_uRecoverInterval;
  }



  /// <summary>
  /// Row ids (m_uDefineID) of config/partnerautoinc.csv that the code looks up by id; the stamina
  /// row is taken to carry its type's number (EAutoIncType.eStrength).
  /// </summary>
  internal enum EIncIDType
  {
    tili = EAutoIncType.eStrength,
  }
  internal enum EAutoIncType
  {
    eStrength = 5,/**< 体力*/
    eEnergy = 8,/**< 能量 */
    eExpedition = 9,/**< 专属任务灵气 */
    eExp = 7,/**< 经验*/
  }

  internal static AutoIncConfig GetPartnerAutoInc(EAutoIncType type)
  {
    // Matches on the type column, not the row id; List.Find returns the first matching row in file
    // order, or null when none matches.
    AutoIncConfig result = m_PartnerAutoInc.Find(delegate(AutoIncConfig cfg)
    {
      return cfg.m_uType == (uint)type;
    });
    
    return result;
  }
  
  internal static AutoIncConfig GetPartnerAutoIncByID(uint id)
  {
    // Same search keyed on the id column; duplicate ids resolve to the earliest row.
    AutoIncConfig result = m_PartnerAutoInc.Find(delegate(AutoIncConfig cfg)
    {
      return cfg.m_uDefineID == id;
    });
    
    return result;
  }
}

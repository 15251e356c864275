/*
 * Plain data holders for energy awards: award rows, award rows grouped by type, and server data
 * pairing per-colour synthesis counts with an array of type ids.
 */
using System.Collections.Generic;

class EnergyAwardInfo
{
    internal uint m_id;
    internal uint m_color;
    internal uint m_tiaoJian;
    internal string m_award;
    internal string m_des;
    internal uint m_type;
}
class EnergyAwardTypeInfo
{
    internal uint m_type;
    internal List<EnergyAwardInfo> m_typeData;  
}
class EnergySynthesyData
{
    internal uint m_color; //能量块颜色
    internal uint m_times; //合成次数
}
class EnergySeverData
{
    internal List<EnergySynthesyData> m_synthesyData;
    internal uint[] m_typeIdData;
}

/*
 * Plain data holders with fields only and no behaviour. They describe a boss entry, a sort entry
 * that carries its own id, a next id and two award strings, a spawned monster's owner, creation
 * and health values, and a two-part ranking snapshot. All filling and reading of these fields
 * happens outside these classes.
 */
using System.Collections.Generic;
using UnityEngine;

internal class AnimalsBossInfo
{
    internal uint m_id;
    internal string m_name;

    internal uint m_playerLevel;
    internal uint m_color;
    internal uint m_formation;
    internal uint m_icon;
    internal uint m_monsterParaml; // 攻防属性系数
    internal uint m_modelId; //模型id,播放出现的动作
}

internal class animalsSortInfo
{
    internal uint m_id;
    internal uint m_nextId;
    internal string m_awardsItem1;
    internal string m_awardsItem2;
}

internal class AnimalsMonsterInfo
{
    internal uint m_upid;
    internal string m_ownerid;
    internal uint m_shared;
    internal uint m_maxhp;
    internal uint m_curhp;
    internal string m_ownername;
    internal uint m_cretime;
    internal uint m_monsterlevel;
    internal uint m_onwerdefid;
}

/// <summary>
/// Holds two rankings side by side, each with the viewer's own rank and a list of MonsterUpOneSort
/// entries; the second ranking also carries the viewer's own value.
/// </summary>
internal class AnimalsInComingPaiHangInfo
{
    internal uint mysort_gx;
    internal System.Collections.Generic.List<MonsterUpOneSort> sortlist_gx;

    internal uint mysort_sh;
    internal uint myvalue_sh;
    internal System.Collections.Generic.List<MonsterUpOneSort> sortlist_sh;
}

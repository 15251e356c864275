/*
 * Fans one effect request out to several EffectManager effects: Init plays every nonzero id in
 * m_Data from the shared start and end positions and bind ids, using the inherited speed and
 * battle flag, and keeps each returned handle; Update stays true while any handle still exists,
 * and Destroy removes all handles.
 */
using UnityEngine;

class EffectArray : IEffect
{
  internal class EffectArrayData
  {
    internal uint[] m_uEffectID;
  };
  //只有这两个参数,所有的特效都转发本Effect而已
  internal Vector3 m_vStartPos;
  internal Vector3 m_vEndPos;
  internal string m_uStartPosBindObjectID;
  internal string m_uEndPosBindObjectID;
  internal EffectArrayData m_Data;
  uint[] m_uID;
  internal override void Init()
  {
    m_uID = new uint[m_Data.m_uEffectID.Length];
    for (int i = 0; i < m_Data.m_uEffectID.Length; i++)
    {
      if(m_Data.m_uEffectID[i] !=0 )
      m_uID[i] = EffectManager.PlayEffect(m_Data.m_uEffectID[i], m_vStartPos, m_vEndPos, m_uStartPosBindObjectID, m_uEndPosBindObjectID, 0,m_fSpeed,0,m_bBattleEffect);
    }
  }
  internal override void Destroy()
  {
    for (int i = 0; i < m_uID.Length; i++)
    {
      EffectManager.RemoveEffect(m_uID[i]);
    }
  }
  internal override bool Update()
  {
    for (int i = 0; i < m_uID.Length; i++)
    {
      if (EffectManager.EffectExisting(m_uID[i]))
      {
        return true;
      }
    }

    return false;
  }
}

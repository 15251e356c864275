/*
 * Plain field holder pairing a UIButton with two Vector2 points and two floats, with no behaviour
 * of its own.
 */
using UnityEngine;

internal class AllQiangHuangMoveData
{
    internal UIButton m_button;
    internal float m_moveLeftTime;
    internal Vector2 m_vecStart;
    internal Vector2 m_vecEnd;
    internal float m_value;
}

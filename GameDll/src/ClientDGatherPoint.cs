/*
 * Plain data holders with no behavior: robot player display data, a position record kept as
 * strings, and a scene object paired with its robot type and remaining time.
 */
using UnityEngine;

class RobotInfo
{
    internal uint m_modelId;
    internal string m_playerName;
    internal string m_playerId;
    internal uint m_playerColor;
    internal uint m_vip;
    internal uint m_chengHaoId;

    internal Robot_Type m_type;

    internal uint m_tpLevel;
}

class ZhuChengPos
{
    internal uint m_defiendId;
    internal string m_pos;
    internal string m_retation;
    internal string m_stopPos;
}

class RobotSceneObjectInfo
{
    internal SceneObject m_sceneObject;
    internal Robot_Type m_type;
    internal float m_leftTime = 0;
}

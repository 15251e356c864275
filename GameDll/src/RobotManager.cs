using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Online friends shown walking about the main city ("robots"), at most the number set in the
/// system settings (ConfigManager.m_UserData.m_nRobotCount). Each stands near the role's dummy and
/// strolls to a nearby point now and then; touching one opens that player's lineup.
/// </summary>
static class RobotManager
{
    class Robot
    {
        internal string m_strPlayerID;
        internal SceneObject m_Object;
        internal Vector3 m_vHome;
        internal float m_fNextMoveTime;
    }

    const string ROBOT_PREFIX = "robot_";
    const float MOVE_RANGE = 6.0f;

    static List<Robot> m_ListRobot = new List<Robot>();
    static uint m_uMaxCount = 15;

    internal static void Init()
    {
        m_uMaxCount = (uint)ConfigManager.m_UserData.m_nRobotCount;
    }

    /// <summary>
    /// Rebuilds the robots for the map just loaded; only the main city has them.
    /// </summary>
    internal static void LoadRobot()
    {
        clearAllRobot();
        if (SceneManager.m_CurMapConfig == null || SceneManager.m_CurMapConfig.m_uMapID != SceneManager.MAPID_MAIN)
        {
            return;
        }
        SceneManager.Dummy dummy = SceneManager.GetDummy("role");
        Vector3 vCenter = dummy != null ? dummy.m_vPos : Vector3.zero;

        List<FriendOne> friends = FriendManager.GetFriendGroup(1);
        for (int i = 0; i < friends.Count && m_ListRobot.Count < m_uMaxCount; i++)
        {
            FriendOne friend = friends[i];
            // offlinetime below 1 means online.
            if (friend.offlinetime >= 1)
            {
                continue;
            }
            Partner.Config config = Partner.GetPartnerItem(friend.icon);
            if (config == null)
            {
                continue;
            }
            Robot robot = new Robot();
            robot.m_strPlayerID = friend.playerid;
            robot.m_vHome = vCenter + new Vector3(Random.Range(-MOVE_RANGE, MOVE_RANGE), 0.0f, Random.Range(-MOVE_RANGE, MOVE_RANGE));
            robot.m_Object = ObjectManager.CreateObject(ROBOT_PREFIX + friend.playerid, friend.name, ObjectManager.ObjectType.Player, friend.color);
            robot.m_Object.m_vipLevel = (uint)friend.vip;
            robot.m_Object.m_ObjectRender.m_uForceRenderer = config.m_uModelID;
            robot.m_Object.m_ObjectRender.UpdateRenderInstance();
            robot.m_Object.SetPosition(robot.m_vHome);
            robot.m_Object.SetVisible(ObjectManager.m_bDefaultVisible);
            robot.m_fNextMoveTime = GameRoot.m_fTimeSinceGameStart + Random.Range(2.0f, 8.0f);
            m_ListRobot.Add(robot);
        }
    }

    internal static void Update()
    {
        for (int i = 0; i < m_ListRobot.Count; i++)
        {
            Robot robot = m_ListRobot[i];
            if (robot.m_fNextMoveTime > GameRoot.m_fTimeSinceGameStart)
            {
                continue;
            }
            robot.m_fNextMoveTime = GameRoot.m_fTimeSinceGameStart + Random.Range(5.0f, 12.0f);
            ActionMoving move = robot.m_Object.SetAction<ActionMoving>();
            if (move != null)
            {
                move.ClearPath();
                move.AddPoint(robot.m_vHome + new Vector3(Random.Range(-MOVE_RANGE, MOVE_RANGE), 0.0f, Random.Range(-MOVE_RANGE, MOVE_RANGE)));
            }
        }
    }

    internal static void clearAllRobot()
    {
        for (int i = m_ListRobot.Count - 1; i >= 0; i--)
        {
            ObjectManager.DeleteObject(m_ListRobot[i].m_Object);
        }
        m_ListRobot.Clear();
    }

    static void RemoveRobot(string strPlayerID)
    {
        for (int i = m_ListRobot.Count - 1; i >= 0; i--)
        {
            if (m_ListRobot[i].m_strPlayerID == strPlayerID)
            {
                ObjectManager.DeleteObject(m_ListRobot[i].m_Object);
                m_ListRobot.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Friends the sync reports offline leave the city.
    /// </summary>
    internal static void outLine(SC_FriendSync sync)
    {
        for (int i = 0; i < sync.friendlist.Count; i++)
        {
            if (sync.friendlist[i].offlinetime >= 1)
            {
                RemoveRobot(sync.friendlist[i].playerid);
            }
        }
    }

    /// <summary>
    /// A player whose friend standing changed (blacklisted or released) is taken out; the next
    /// LoadRobot decides again.
    /// </summary>
    internal static void OnBlackChange(string strPlayerID)
    {
        RemoveRobot(strPlayerID);
    }

    /// <summary>
    /// The role's level, VIP or lineup changed: robots are chosen again.
    /// </summary>
    internal static void OnPartnerChange()
    {
        if (m_ListRobot.Count > 0)
        {
            LoadRobot();
        }
    }

    internal static void robotTouch(SceneObject obj)
    {
        for (int i = 0; i < m_ListRobot.Count; i++)
        {
            if (m_ListRobot[i].m_Object == obj)
            {
                FormationManager.OpenPlayerFormation(m_ListRobot[i].m_strPlayerID);
                return;
            }
        }
    }

    /// <summary>
    /// The system settings changed the robot count; the robots are rebuilt with it.
    /// </summary>
    internal static void OnSystemSetRobotVisible(uint uCount)
    {
        m_uMaxCount = uCount;
        LoadRobot();
    }
}

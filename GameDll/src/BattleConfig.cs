/*
 * Loads one battle's settings from an XML file into static fields: the map, the camera dummy name
 * and limits, and monster and boss staging. When CG is enabled, it also loads the opening and
 * closing CG plus per-round talk and CG entries. LoadConfig must run first, since ShowNextTalk
 * reads the talk list it builds and consumes entries as it shows them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security;

static class BattleConfig
{
    internal static uint m_uMapID;
    internal static string m_strCameraDummy;
    internal static float m_fCameraAngleLimitYawMin;
    internal static float m_fCameraAngleLimitYawMax;
    internal static float m_fCameraAngleLimitPitchMin;
    internal static float m_fCameraAngleLimitPitchMax;
    internal static float m_fCameraDistanceMin;
    internal static float m_fCameraDistanceMax;
    internal static string m_strMonsterCamera;
    internal static string m_strMonsterMove;
    internal static string m_strBossCamera;
    internal static string m_strBossChuChang;
    internal static float m_fBossMoveTime;
    internal static string m_strBossAnim;
    internal static float m_strBossAnimPauseTime;
    internal static string m_strCGBegin;
    internal static string m_strCGEnd;
    internal static List<BattleTalk> m_ListTalk;
    internal static List<BattleCG> m_ListCG;
    internal static string m_strConfigFile;
    /// <summary>
    /// Resets every value before reading, so nothing carries over from a previous battle. When the
    /// file cannot be loaded, config/battle/default.xml is read instead.
    /// </summary>
    internal static void LoadConfig(string strFileName, bool bCGEnable)
    {
        m_strConfigFile = strFileName;
        m_strCGBegin = null;
        m_strCGEnd = null;
        m_ListTalk = new List<BattleTalk>();
        m_ListCG = new List<BattleCG>();
        MainLoop.Log("battle config:" + strFileName);
        SecurityElement xml = GameFile.GetXML(strFileName);
        if (xml == null)
        {
            MainLoop.Log("using default battle config");
            xml = GameFile.GetXML("config/battle/default.xml");
        }
        
        m_uMapID = GameFile.GetXMLUIntValue(xml, "mapid", 0, uint.MaxValue);
        m_strCameraDummy = GameFile.GetXMLString(xml, "cameradummy", "camera-");

        m_fCameraAngleLimitYawMin = 0;
        m_fCameraAngleLimitYawMax = 0;
        m_fCameraAngleLimitPitchMin = 0;
        m_fCameraAngleLimitPitchMax = 0;
        m_fCameraDistanceMin = 0;
        m_fCameraDistanceMax = 0;
        // The angle value holds six comma-separated numbers: yaw min, yaw max, pitch min, pitch
        // max, distance min and distance max, e.g. "-30,30,10,60,5,15". Any other count leaves all
        // six at 0, and a part that fails to parse becomes 0 because TryParse writes 0 on failure.
        string strValue = GameFile.GetXMLString(xml, "angle", "");
        if (strValue != null && strValue.Length > 0)
        {
            string[] strArray = strValue.Split(new char[] { ',' });
            if (strArray.Length == 6)
            {
                float.TryParse(strArray[0], out m_fCameraAngleLimitYawMin);
                float.TryParse(strArray[1], out m_fCameraAngleLimitYawMax);
                float.TryParse(strArray[2], out m_fCameraAngleLimitPitchMin);
                float.TryParse(strArray[3], out m_fCameraAngleLimitPitchMax);
                float.TryParse(strArray[4], out m_fCameraDistanceMin);
                float.TryParse(strArray[5], out m_fCameraDistanceMax);
            }
        }

        m_strMonsterCamera = GameFile.GetXMLString(xml, "mcamera", "");
        m_strMonsterMove = GameFile.GetXMLString(xml, "mmove", "");

        m_strBossCamera = GameFile.GetXMLString(xml, "bosscamera", "");
        m_strBossChuChang = GameFile.GetXMLString(xml, "bosschuchang", "");
        m_fBossMoveTime = GameFile.GetXMLFloatValue(xml, "bossmovetime", 0);
        m_strBossAnim = GameFile.GetXMLString(xml, "bossanim", "");
        m_strBossAnimPauseTime = GameFile.GetXMLFloatValue(xml, "bosspause", 0.5f);
        
        // Without CG enabled, the CG names stay null and both lists stay empty, so ShowNextTalk
        // shows nothing.
        if (bCGEnable)
        {
            m_strCGBegin = GameFile.GetXMLString(xml, "begincg", "");
            m_strCGEnd = GameFile.GetXMLString(xml, "endcg", "");

            if (xml.Children != null)
            {
                BattleTalk talk;
                BattleCG acg;
                // Child elements tagged talk or cg become entries in document order; other tags
                // are ignored.
                foreach (SecurityElement xmlSub in xml.Children)
                {
                    if (xmlSub.Tag == "talk")
                    {
                        talk = new BattleTalk();
                        m_ListTalk.Add(talk);
                        talk.m_uRound = GameFile.GetXMLUIntValue(xmlSub, "round", 0, uint.MaxValue);
                        talk.m_strPos = GameFile.GetXMLString(xmlSub, "pos", "");
                        talk.m_strType = GameFile.GetXMLString(xmlSub, "uitype", "");
                        talk.m_strText = GameFile.GetXMLString(xmlSub, "text", "");
                    }
                    else if (xmlSub.Tag == "cg")
                    {
                        acg = new BattleCG();
                        m_ListCG.Add(acg);
                        acg.m_uRound = GameFile.GetXMLUIntValue(xmlSub, "round", 0, uint.MaxValue);
                        acg.m_nTeamAttackCount = GameFile.GetXMLIntValue(xmlSub, "teamattackcount", 0, int.MaxValue);
                        acg.m_nEnemyAttackCount = GameFile.GetXMLIntValue(xmlSub, "enemyattackcount", 0, int.MaxValue);
                        acg.m_strFile = GameFile.GetXMLString(xmlSub, "file", "");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Text to show in a given round above the fighter whose m_strName equals m_strPos, with
    /// m_strType passed through to HeadTalk.SetText.
    /// </summary>
    internal class BattleTalk
    {
        internal uint m_uRound;
        internal string m_strPos;
        internal string m_strType;
        internal string m_strText;
    }

    /// <summary>
    /// A CG entry read from a cg element: its round, two attack counts and file name.
    /// </summary>
    internal class BattleCG
    {
        internal uint m_uRound;
        internal int m_nTeamAttackCount;
        internal int m_nEnemyAttackCount;
        internal string m_strFile;
    }

    /// <summary>
    /// Shows the first remaining talk for BattleManager.m_nBattleRound and removes it, so each talk
    /// appears only once; calling again shows the next talk for the same round. Returns false when
    /// no talk matches. Returns true once a talk is consumed, even if no fighter's name matches its
    /// position and nothing is shown.
    /// </summary>
    internal static bool ShowNextTalk()
    {
        int nTalkCount = m_ListTalk.Count;
        if (nTalkCount == 0)
        {
            return false;
        }

        BattleConfig.BattleTalk battleTalk = null;

        for (int i = 0; i < nTalkCount; ++i)
        {
            BattleConfig.BattleTalk talk = m_ListTalk[i];
            if (talk.m_uRound == BattleManager.m_nBattleRound)
            {
                battleTalk = talk;
                m_ListTalk.RemoveAt(i);
                break;
            }
        }
        if (battleTalk == null)
        {
            return false;
        }

        for (int i = 0; i < AIManager.m_FightObject.Length; ++i)
        {
            if (AIManager.m_FightObject[i].m_strName == battleTalk.m_strPos)
            {
                IGameUI<HeadTalk>.Instance(true).SetText(
                    AIManager.m_FightObject[i].GetPosition(),
                    battleTalk.m_strType,
                    battleTalk.m_strText);
                break;
            }
        }
        return true;
    }
}

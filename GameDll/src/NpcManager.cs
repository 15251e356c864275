/*
 * Keeps the NPC list sent by the server, spawns scene objects for it, cycles their idle animations
 * and walks the player role up to an NPC. Init routes the NPC list packet to GetAllNpcData, which
 * replaces m_NpcList. LoadNpc then tears down m_NpcObjects and rebuilds one ObjectNpc per entry,
 * on map 120 only. Update has to run every frame to drive the animation timers. MoveToNpc records
 * m_CurSelectNPC and starts the move, EndMoveToNpc runs when that move ends, and InitLastNpcRotate
 * turns the previous NPC back using the rotation EndMoveToNpc saved.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

static class NpcManager
{
    //NPC数据
    //内部数据
    internal static List<NPCData> m_NpcList = new List<NPCData>();
    /// <summary>
    /// Spawned NPCs from the last LoadNpc call, each paired with its animation timer; emptied and
    /// rebuilt on every LoadNpc.
    /// </summary>
    internal static List<ObjectNpc> m_NpcObjects = new List<ObjectNpc>();

    //Npc类
    internal class ObjectNpc
    {
        internal SceneObject        _objNpc = null;
        /// <summary>
        /// Seconds left before the next idle switch; Update counts it down only while the NPC is
        /// visible and has a render instance.
        /// </summary>
        internal float              _fAnimTime = 0.0f;
        /// <summary>
        /// Picks the animation for the next switch: true plays the special idle, false the normal
        /// one. It starts true, so the first switch after spawning is the special idle.
        /// </summary>
        internal bool               _bShowSpecialIDLE = true;
    }

    internal static void Init()
    {
        // From here on, every NPC list packet from the server goes to GetAllNpcData.
        Network.Register((int)ProtoIndexdefine.Stoc_npclist, GetAllNpcData);

    }

    //每帧刷新
    internal static void Update()
    {
		for (int i = 0; i < m_NpcObjects.Count; i++)
        {
			// Hidden NPCs and ones without a render instance keep their timer frozen instead of
			// counting down.
			if (m_NpcObjects[i]._objNpc.m_bVisible && m_NpcObjects[i]._objNpc.m_ObjectRender.m_RenderInstance != null)
            {
				m_NpcObjects[i]._fAnimTime -= GameRoot.m_fTimeSinceLastFrame;
				if (m_NpcObjects[i]._fAnimTime < 0)
                {
					if (m_NpcObjects[i]._bShowSpecialIDLE)
                    {
						m_NpcObjects[i]._bShowSpecialIDLE = false;
						// The special idle lasts exactly its animation length, after which the
						// else branch returns to the normal idle.
						m_NpcObjects[i]._fAnimTime = m_NpcObjects[i]._objNpc.m_ObjectRender.GetAnimLength("daiji_zhanli_teshu");
						m_NpcObjects[i]._objNpc.m_ObjectRender.PlayAnim("daiji_zhanli_teshu", 0.3f, 0.0f, false);
						m_NpcObjects[i]._objNpc.m_DialogRender.SetDialog(StringManager.GetString("DIALOG_" + m_NpcObjects[i]._objNpc.m_ObjectID));
                    }
                    else
                    {
						m_NpcObjects[i]._bShowSpecialIDLE = true;
						// The normal idle holds for a random 15 to 25 seconds before the special
						// idle plays again.
						m_NpcObjects[i]._fAnimTime = UnityEngine.Random.Range(15f,25f);
						m_NpcObjects[i]._objNpc.m_ObjectRender.PlayAnim("daiji_zhanli", 0.3f, 0.0f, false);
                    }
                }
            }
        }
    }

    private static void GetAllNpcData(GaldevioPacket p)
    {
        SC_NPC tempnpcdata = new SC_NPC(p);
        // The old list is cleared before the reference is swapped, so any holder of the old list
        // sees it empty. Already spawned NPCs stay as they are until LoadNpc runs again.
        m_NpcList.Clear();
        m_NpcList = tempnpcdata.npclist;
    }

    /// <summary>
    /// Linear search by defid: returns the first match, or null when no entry matches.
    /// </summary>
    internal static NPCData GetNpcData(uint nNpcID)
    {
        for (int i = 0; i < m_NpcList.Count; i++)
        {
            if (m_NpcList[i].defid == nNpcID)
            {
                return m_NpcList[i];
            }
        }
        return null;
    }

    internal static void LoadNpc()
    {
        // Existing NPC objects are deleted from the scene first, so calling LoadNpc again never
        // duplicates them.
        for (int i = m_NpcObjects.Count - 1; i >= 0; i--)
        {
            ObjectManager.DeleteObject(m_NpcObjects[i]._objNpc);
        }
        m_NpcObjects.Clear();


        // NPCs are spawned only when the current map ID is 120; on any other map m_NpcObjects
        // stays empty after the cleanup above.
        if (SceneManager.m_CurMapConfig.m_uMapID == 120)
        {

            for (int i = 0; i < m_NpcList.Count; i++)
            {
                NPCData data = m_NpcList[i];

                string posion = data.pos;
                // pos is "x|y|z" parsed with the invariant culture, so "12.5|0|-3" gives (12.5, 0,
                // -3) on any device locale. Fewer than three parts throws
                // IndexOutOfRangeException, and a part that is not a number throws
                // FormatException.
                string[] posKB = posion.Split('|');
                float xPosion = (float)System.Convert.ToDouble(posKB[0], CultureInfo.InvariantCulture);
                float yPosion = (float)System.Convert.ToDouble(posKB[1], CultureInfo.InvariantCulture);
                float zPosion = (float)System.Convert.ToDouble(posKB[2], CultureInfo.InvariantCulture);
                Vector3 pos = new Vector3(xPosion, yPosion, zPosion);

                string angle = data.retation;
                // retation uses the same "x|y|z" format and is read as Euler angles in degrees.
                string[] angleKB = angle.Split('|');
                float xAngle = (float)System.Convert.ToDouble(angleKB[0], CultureInfo.InvariantCulture);
                float yAngle = (float)System.Convert.ToDouble(angleKB[1], CultureInfo.InvariantCulture);
                float zAngle = (float)System.Convert.ToDouble(angleKB[2], CultureInfo.InvariantCulture);
                Quaternion andle = Quaternion.Euler(new Vector3(xAngle, yAngle, zAngle));
                // The ID "NPC_" + defid is the one EndMoveToNpc looks up to find the story NPC.
                SceneObject obj = ObjectManager.CreateObject("NPC_" + data.defid, data.name, ObjectManager.ObjectType.NPC, 1, true);
                // readid is stored in m_uForceRenderer, which EndMoveToNpc later uses as the
                // partner ID for the greeting sound.
                obj.m_ObjectRender.m_uForceRenderer = data.readid;
                obj.m_ObjectRender.m_nEffectLevel = 3;
                obj.m_ObjectRender.UpdateRenderInstance();
                obj.m_NameRender.SetVisible(ConfigManager.m_UserData.m_bEnableNPCName);
                obj.SetPosition(pos, true);
                obj.SetRotation(andle);
                NpcManager.ObjectNpc objnpc = new NpcManager.ObjectNpc();
                objnpc._objNpc = obj;
                // Each NPC gets its own random 15 to 25 second delay before its first special
                // idle.
                objnpc._fAnimTime = UnityEngine.Random.Range(15f, 25f);
                m_NpcObjects.Add(objnpc);
                
            }
        }


    }
    
    //Npc移动接口
    internal static SceneObject m_CurSelectNPC = null;
    /// <summary>
    /// Rotation m_CurSelectNPC had before EndMoveToNpc turned it toward the role; InitLastNpcRotate
    /// restores it.
    /// </summary>
    private static Quaternion m_qCurSelectNpcRotate = new Quaternion();

    internal static void MoveToNpc(SceneObject obj)
    {
        if (ObjectManager.m_RoleObject == null || obj == null)
        {
            return;
        }
        if (obj.m_Type != ObjectManager.ObjectType.NPC)
        {
            return;
        }
        m_CurSelectNPC = obj;
        Vector3 normalVector =obj.m_Position - ObjectManager.m_RoleObject.m_Position;
        // The target is one unit short of the NPC on the line from the role. With the role at
        // (0,0,0) and the NPC at (5,0,0), the target is (4,0,0). If both positions are equal,
        // normalized yields the zero vector and the target is the NPC's own position.
        ActionMoving action = ObjectManager.m_RoleObject.MoveTo(obj.m_Position - normalVector.normalized, 0.0f);
        // The end callback is attached only when MoveTo returned an action; otherwise EndMoveToNpc
        // does not run for this move.
        if(action!=null)
        {
            action.m_EndMoveCallBack = EndMoveToNpc;
        }
    }

    internal static void EndMoveToNpc()
    {
        if (m_CurSelectNPC != null)
        {
            Vector3 dir = m_CurSelectNPC.m_Position - ObjectManager.m_RoleObject.m_Position;
            // Facing and dialog happen only when the role stopped within 1.5 units. The one-unit
            // approach point from MoveToNpc falls inside that range.
            if (dir.magnitude < 1.5)
            {
                // Height is dropped so both objects turn only around the vertical axis.
                dir = new Vector3(dir.x, 0.0f, dir.z);
                // Saved before SetDirection so the NPC can be turned back later.
                m_qCurSelectNpcRotate = m_CurSelectNPC.m_qRotation;
                m_CurSelectNPC.SetDirection(-dir);
                ObjectManager.m_RoleObject.SetDirection(dir);

                bool bIsLeadTaskNpc = false;//是否是领取任务
                // When a story task is active on map 120 and this is the story NPC,
                // MissionManager.RoleEndMove takes over and the NPC's own dialog is skipped.
                if (MissionManager.m_nStoryTaskID != 0 && SceneManager.m_CurMapConfig.m_uMapID == 120)
                {
                    SceneObject objLineala = ObjectManager.GetObjectById("NPC_" + MissionManager.m_nStoryNpcID);
                    if (objLineala != null && m_CurSelectNPC == objLineala)
                    {
                        MissionManager.RoleEndMove();
                        bIsLeadTaskNpc = true;
                    }
                }

                if (!bIsLeadTaskNpc)
		            m_CurSelectNPC.m_DialogRender.SetDialog(StringManager.GetString("DIALOG_" + m_CurSelectNPC.m_ObjectID));

                //技能
                uint skillForceID = m_CurSelectNPC.m_ObjectRender.m_uForceRenderer;
                // A value of 0 means no partner ID and no sound. Otherwise only the first entry of
                // the partner's sounds is played, and only when that list is not empty.
                if (skillForceID != 0)
                {
                    Partner.Config skill = Partner.GetPartnerItem(skillForceID);
                    if (skill != null && skill.sounds.Length > 0)
                    {
                        AudioManager.Play("audio/" + skill.sounds[0] + ".wav.audio", true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Compares against the previous selection, so it has to run before MoveToNpc overwrites
    /// m_CurSelectNPC. It does not clear m_CurSelectNPC.
    /// </summary>
    internal static void InitLastNpcRotate(SceneObject curNPC)
    {
        if (m_CurSelectNPC != null && curNPC != m_CurSelectNPC)
        {
            m_CurSelectNPC.SetRotation(m_qCurSelectNpcRotate);
        }
    }

    internal static void SetNPCNameVisible(bool bVisible)
    {
        // Entries with a missing scene object or name renderer are skipped.
        for (int i = m_NpcObjects.Count - 1; i >= 0; i-- )
        {
            if (m_NpcObjects[i]._objNpc != null && m_NpcObjects[i]._objNpc.m_NameRender != null)
            {
                m_NpcObjects[i]._objNpc.m_NameRender.SetVisible(bVisible);
            }
        }
    }
}

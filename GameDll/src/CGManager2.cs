/*
 * Plays a scripted cutscene described by an XML file under config/newcg/. Init reads timed
 * objects, each with bezier keyframes and animation entries, plus text commands, and sorts the
 * commands by their order value. OnUpdate turns elapsed seconds into a 30-per-second frame number
 * and calls ProcessStep. ProcessStep runs the due commands, holds time while a talk panel is open,
 * then creates, moves and animates each live object through ProcessObject, GetTransform and
 * ProcessAnimation. CacheFrame preloads renders needed within 60 frames, and Clear tears the scene
 * down and hands borrowed fighters back to their AI slots; all state is static and shared.
 */
using System;
using System.Collections.Generic;
using System.Security;

using UnityEngine;

internal static class CGManager2
{
	/// <summary>
	/// Sorted by m_nOrder in Init; ProcessStep removes each command once it has run, so the list
	/// shrinks as the cutscene plays.
	/// </summary>
	internal static List<CGCommand> m_ListCommand = new List<CGCommand>();

	/// <summary>
	/// Kept in file order, because CGObject.m_nParent is an index into this list.
	/// </summary>
	internal static List<CGObject> m_ListObject = new List<CGObject>();

	/// <summary>
	/// Preloaded instances, each with a frame window; CacheFrame destroys those whose end frame has
	/// passed.
	/// </summary>
	internal static List<CachedRender> m_ListCache = new List<CachedRender>();

	/// <summary>
	/// Elapsed seconds; OnUpdate derives the frame as (int)(time * 30) + 1, so 1.0 s gives frame
	/// 31.
	/// </summary>
	internal static float m_fCGTime = 0.0f;

	/// <summary>
	/// Multiplier on elapsed time, set by the speed command; values at or below zero are replaced
	/// by 1.
	/// </summary>
	internal static float m_fSpeed = 1.0f;

	/// <summary>
	/// Read from framecount; once the frame passes it, ProcessStep calls CGManager.Clear.
	/// </summary>
	internal static int m_nFrameCount = 0;

	/// <summary>
	/// Frame at which time is held while a talk panel is open; 0 means no hold.
	/// </summary>
	internal static int m_nTalkLimit = 0;

	internal static bool m_bEndBattle = false;

	/// <summary>
	/// Starts at -1, Init sets 0, each talk command shown adds 1, and OnUpdate resets it to 0 once
	/// the talk panel is gone.
	/// </summary>
	internal static int m_nTalking = -1;

    /// <summary>
    /// A command string of the form "type:payload", due at m_Frame and sorted by m_nOrder.
    /// </summary>
    public class CGCommand
	{
		public int m_Frame;

		public int m_nOrder;

		public string m_strCommand;
	}

	/// <summary>
	/// Keyframe for an object's transform; handles are in the point's local space and become world
	/// positions through GetWorldHandle1/2.
	/// </summary>
	public class BezierPoint
	{
		public int m_Frame;

		public float CameraFov;

		/// <summary>
		/// Linear on either end of a segment makes GetTransform use a straight lerp for position.
		/// </summary>
		public BezierControl m_BezierControl;
		
		public Vector3 m_Position;

		public Vector3 m_Scale;

		public Quaternion m_Rotate;

		public Vector3 m_Handle1;

		public Vector3 m_Handle2;
	}

	/// <summary>
	/// An animation that begins at m_Frame; m_strAnim may list a sequence such as "a:2;b;c", which
	/// ProcessAnimation walks.
	/// </summary>
	public class CGAnimation
	{
		public int m_Frame;

		public string m_strAnim;
	}

	public enum BezierControl
	{
		Connected,
		Broken,
		Linear,
	}

	/// <summary>
	/// Types up to Role are owned by the cutscene; the 24 fighter values map onto
	/// AIManager.m_FightObject slots 0 to 11.
	/// </summary>
	public enum CGObjectType
	{
		CGCamera = 0,
		Render = 1,
		Role = 2,
		Fighter1 = 3,
		Fighter2 = 4,
		Fighter3 = 5,
		Fighter4 = 6,
		Fighter5 = 7,
		Fighter6 = 8,
		Fighter7 = 9,
		Fighter8 = 10,
		Fighter9 = 11,
		Fighter10 = 12,
		Fighter11 = 13,
		Fighter12 = 14,
		FighterAutoDestroy1 = 15,
		FighterAutoDestroy2 = 16,
		FighterAutoDestroy3 = 17,
		FighterAutoDestroy4 = 18,
		FighterAutoDestroy5 = 19,
		FighterAutoDestroy6 = 20,
		FighterAutoDestroy7 = 21,
		FighterAutoDestroy8 = 22,
		FighterAutoDestroy9 = 23,
		FighterAutoDestroy10 = 24,
		FighterAutoDestroy11 = 25,
		FighterAutoDestroy12 = 26,
	}

	public class CGObject
	{
		/// <summary>
		/// Index into m_ListObject of the object to attach to; -1 when the XML gives none.
		/// </summary>
		public int m_nParent;

		public string m_strParentName;

		/// <summary>
		/// Resource name, optionally followed by ";skin" for .bone resources.
		/// </summary>
		public string m_strFilename;

		public int m_nStartFrame;

		public int m_nEndFrame;

		public CGObjectType m_ObjectType;

		/// <summary>
		/// For fighter types this is the fight object's render, borrowed rather than created, so it
		/// is reset and hidden instead of destroyed.
		/// </summary>
		public IRenderInstance m_Render = null;

		public IRenderInstance m_Shadow = null;

		public List<BezierPoint> m_ListPoint = new List<BezierPoint>();

		public List<CGAnimation> m_ListAnim = new List<CGAnimation>();

		/// <summary>
		/// Start frame and name of the animation last played, so ProcessAnimation restarts only
		/// when either changes.
		/// </summary>
		public int m_nCurAnimStart = 0;

		public string m_strCurAnimation = null;
	}

	internal class CachedRender
	{
		internal IRenderInstance m_RenderObject;

		public int m_nStartFrame;

		public int m_nEndFrame;
	}

	/// <summary>
	/// Preloads renders under the cache root, skipping the camera and any argument whose whole text
	/// already matches a cached instance's owner file name; a ';' list creates one instance per
	/// piece, all with the same frame window.
	/// </summary>
	internal static void CacheRender(string str, int nStart, int nEnd)
	{
		if (str == "CGCamera")
		{
			return;
		}

		for (int i = m_ListCache.Count - 1; i >= 0; --i)
		{
			if (m_ListCache[i].m_RenderObject.GetOwner().m_strFileName == str)
			{
				return;
			}
		}

		if (str.Contains(";"))
		{
			string[] aStr = str.Split(new char[] { ';' });
			for (int i = 0; i < aStr.Length; ++i)
			{
				CachedRender cr = new CachedRender();
				cr.m_RenderObject = ResourceManager.CreateInstance(aStr[i], ResourceManager.EParentType.CacheRoot, false, false, false);
				cr.m_nStartFrame = nStart;
				cr.m_nEndFrame = nEnd;
				m_ListCache.Add(cr);
			}
		}
		else
		{
			CachedRender cr = new CachedRender();
			cr.m_RenderObject = ResourceManager.CreateInstance(str, ResourceManager.EParentType.CacheRoot, false, false, false);
			cr.m_nStartFrame = nStart;
			cr.m_nEndFrame = nEnd;
			m_ListCache.Add(cr);
		}
	}

	/// <summary>
	/// Returns a borrowed fighter render to the identity transform before it goes back to its fight
	/// object.
	/// </summary>
	private static void ResetFighter(CGObject obj)
	{
		obj.m_Render.SetPosition(Vector3.zero);
		obj.m_Render.SetRotation(Quaternion.identity);
		obj.m_Render.SetScale(Vector3.one);
	}

	/// <summary>
	/// Walks objects in reverse: shadows are destroyed, renders of types up to Role are destroyed,
	/// and fighter renders are reset and their fight object repositioned with its stored scale.
	/// </summary>
	internal static void Clear()
	{
		for (int i = m_ListObject.Count - 1; i >= 0; --i)
		{
			CGObject obj = m_ListObject[i];
			if (obj.m_Render != null)
			{
				if (obj.m_Shadow != null)
				{
					obj.m_Shadow.Destroy();
					obj.m_Shadow = null;
				}

                if (obj.m_ObjectType <= CGObjectType.Role)
                {
                    obj.m_Render.Destroy();
                    obj.m_Render = null;
                }
                else
                {
                    ResetFighter(obj);
                    // Maps the enum to a fight slot: Fighter3 (5) gives 2, and FighterAutoDestroy3
                    // (17) gives 14 minus 12, also 2.
                    int nObjectType = (int)obj.m_ObjectType - (int)CGObjectType.Fighter1;
                    if (obj.m_ObjectType >= CGObjectType.FighterAutoDestroy1) nObjectType -= (int)CGObjectType.Fighter12 - (int)CGObjectType.Fighter1 + 1;
                    AIFightObject fObject = AIManager.m_FightObject[nObjectType];
                    if (fObject != null)
                    {
                        fObject.InitPosition(false);
                        if (fObject.m_Object != null) fObject.m_Object.SetScale(fObject.m_Object.m_vScale);
                    }
                }
			}
		}

		// Repositions all 12 fight slots and resets their animations whether or not the cutscene
		// used them.
		for (int i = 0; i < (int)CGObjectType.Fighter12 - (int)CGObjectType.Fighter1 + 1; ++i)
		{
			AIFightObject fObject = AIManager.m_FightObject[i];
			if (fObject != null)
			{
				fObject.InitPosition(false);
				if (fObject.m_Object != null)
				{
					if (fObject.m_Object.m_Action != null)
					{
						fObject.m_Object.m_Action.ResetAnimation();
					}
				}
			}
		}

		m_ListObject.Clear();
		m_ListCommand.Clear();
		// Shows the role object again only for the map ID and role level tested here.
		if (SceneManager.m_CurMapConfig != null && SceneManager.m_CurMapConfig.m_uMapID == 120 && RoleInfo.m_uLevel == 3)
		{
			ObjectManager.m_RoleObject.SetVisible(true);
		}
	}

	/// <summary>
	/// Preloads resources for a cutscene without building any object or command lists: Render-type
	/// file names go to CGManager.CacheRender piece by piece, and audio commands to
	/// CGManager.CacheAudio.
	/// </summary>
	internal static void CacheCG(string strFileName)
	{
		SecurityElement se = GameFile.GetXML(@"config/newcg/" + strFileName);
		if (se == null)
			return;

		// A missing or zero framecount leaves nothing cached.
		int nFrameCount = GameFile.GetXMLIntValue(se, "framecount", 0,  Int32.MaxValue);
		if (nFrameCount == 0)
			return;

		foreach (SecurityElement child in se.Children)
		{
			if (child.Tag == "cgobject")
			{
				CGObjectType type = (CGObjectType)GameFile.GetXMLIntValue(child, "type", 0, Int32.MaxValue);
				if (type == CGObjectType.Render)
				{
					string strFilename = GameFile.GetXMLString(child, "filename", "");
					if (strFilename != null && strFilename.Length > 0 && strFilename != "CGCamera")
					{
						string[] aStr = strFilename.Split(new char[] { ';' });
						foreach(string str in aStr)
							CGManager.CacheRender(str);
					}
				}
			}
			else if (child.Tag == "command")
			{
				string strCommand = GameFile.GetXMLString(child, "value", "");
				if (strCommand.StartsWith("audio:"))
					CGManager.CacheAudio(strCommand.Substring("audio:".Length));
			}
		}
	}

	/// <summary>
	/// Sixty frames is two seconds ahead at 30 frames per second.
	/// </summary>
	internal static void CacheFrame(int nFrame)
	{
		int nCount = m_ListObject.Count;
		for (int i = 0; i < nCount; ++i)
		{
			CGObject obj = m_ListObject[i];
			// Catches objects that are still live or begin within 60 frames: at frame 100 an
			// object spanning 150–300 is cached, one starting at 170 is not.
			if (obj.m_nEndFrame > nFrame && obj.m_nStartFrame - nFrame < 60)
			{
				CacheRender(obj.m_strFilename, obj.m_nStartFrame, obj.m_nEndFrame);
			}
		}

		nCount = m_ListCommand.Count;
		for (int i = 0; i < nCount; ++i)
		{
			CGCommand cmd = m_ListCommand[i];
			// Only commands strictly after the current frame and within 60 frames are preloaded,
			// with a one-frame window.
			if (cmd.m_Frame > nFrame && cmd.m_Frame - nFrame < 60)
			{
				if (cmd.m_strCommand.StartsWith("audio:"))
					CacheRender(cmd.m_strCommand.Substring("audio:".Length), cmd.m_Frame, cmd.m_Frame + 1);
			}
		}

		// Reverse loop so RemoveAt does not skip the following entry.
		for (int i = m_ListCache.Count - 1; i >= 0; --i)
		{
			CachedRender rd = m_ListCache[i];

			if (rd.m_nEndFrame < nFrame)
			{
				m_ListCache[i].m_RenderObject.Destroy();
				m_ListCache.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Returns false if the file is missing or framecount is zero. It appends to m_ListObject and
	/// m_ListCommand without clearing them, so a previous cutscene must be cleared first.
	/// </summary>
	internal static bool Init(string strFileName)
	{
		SecurityElement se = GameFile.GetXML("config/newcg/" + strFileName);
		if (se == null)
			return false;

		m_nFrameCount = GameFile.GetXMLIntValue(se, "framecount", 0,  Int32.MaxValue);
		m_bEndBattle = GameFile.GetXMLBoolValue(se, "endbattle", false);
		if (m_nFrameCount == 0)
			return false;

		foreach (SecurityElement child in se.Children)
		{
			if (child.Tag == "cgobject")
			{
				CGObject obj = new CGObject();
				obj.m_nParent = GameFile.GetXMLIntValue(child, "parent", -1, Int32.MaxValue);
				obj.m_strParentName = GameFile.GetXMLString(child, "parentname", "");
				obj.m_strFilename = GameFile.GetXMLString(child, "filename", "");
				obj.m_nStartFrame = GameFile.GetXMLIntValue(child, "start", 0, Int32.MaxValue);
				obj.m_nEndFrame = GameFile.GetXMLIntValue(child, "end", 0, Int32.MaxValue);
				obj.m_ObjectType = (CGObjectType)GameFile.GetXMLIntValue(child, "type", 0, Int32.MaxValue);

				foreach (SecurityElement node in child.Children)
				{
					if (node.Tag == "bezier")
					{
						BezierPoint point = new BezierPoint();
						point.m_Frame = GameFile.GetXMLIntValue(node, "frame", 0, Int32.MaxValue);
						// Field of view defaults to 30 when absent.
						point.CameraFov = GameFile.GetXMLFloatValue(node, "fov", 30);
						point.m_BezierControl = (BezierControl)GameFile.GetXMLIntValue(node, "lerp", 0, Int32.MaxValue);
						point.m_Position = GameFile.GetXMLVector3(node, "pos");
						point.m_Scale = GameFile.GetXMLVector3(node, "scale");
						point.m_Rotate = GameFile.GetXMLQuaternion(node, "rot");
						point.m_Handle1 = GameFile.GetXMLVector3(node, "handle1");
						point.m_Handle2 = GameFile.GetXMLVector3(node, "handle2");
						
						obj.m_ListPoint.Add(point);
					}
					else if (node.Tag == "anim")
					{
						CGAnimation anim = new CGAnimation();
						anim.m_Frame = GameFile.GetXMLIntValue(node, "frame", 0, Int32.MaxValue);
						anim.m_strAnim = GameFile.GetXMLString(node, "name", "");

						obj.m_ListAnim.Add(anim);
					}
				}

				// Preloads each non-empty, non-camera piece of the file name through
				// CGManager.CacheRender.
				if (obj.m_strFilename != null && obj.m_strFilename.Length > 0)
				{
					string[] aStr = obj.m_strFilename.Split(new char[] { ';' });
					for (int i = 0; i < aStr.Length; ++i)
					{
						if (aStr[i].Length > 0 && aStr[i] != "CGCamera")
							CGManager.CacheRender(aStr[i]);
					}
				}

				m_ListObject.Add(obj);
			}
			else if (child.Tag == "command")
			{
				CGCommand cmd = new CGCommand();
				cmd.m_Frame = GameFile.GetXMLIntValue(child, "frame", 0, Int32.MaxValue);
				cmd.m_strCommand = GameFile.GetXMLString(child, "value", "");
				cmd.m_nOrder = GameFile.GetXMLIntValue(child, "order", 0, Int32.MaxValue);
				// Commands with empty text are dropped; audio ones are also preloaded.
				if (cmd.m_strCommand != null && cmd.m_strCommand.Length > 0)
				{
					if (cmd.m_strCommand.StartsWith("audio:"))
						CGManager.CacheAudio(cmd.m_strCommand.Substring("audio:".Length));
					m_ListCommand.Add(cmd);
				}
			}
		}

		// Bubble sort by m_nOrder; only strict greater swaps, so equal orders keep file order.
		// ProcessStep stops at the first command whose frame is still ahead, so a command sorted
		// before one with an earlier frame holds it back until its own frame.
		int nCount = m_ListCommand.Count;
		for (int i = 0; i < nCount; ++i)
		{
			for (int j = 0; j < nCount - 1; ++j)
			{
				if (m_ListCommand[j].m_nOrder > m_ListCommand[j + 1].m_nOrder)
				{
					CGCommand c = m_ListCommand[j];
					m_ListCommand[j] = m_ListCommand[j + 1];
					m_ListCommand[j + 1] = c;
				}
			}
		}
		// Restarts the clock, sets a perspective camera and zeroes the talk counter.
		m_fCGTime = 0.0f;
		Camera.main.orthographic = false;
		m_nTalking = 0;
		return true;
	}

	/// <summary>
	/// Finds the first occurrence of the key, skips it plus one following character, and returns
	/// text up to the next comma, or to the end when bEnd is set; for "side=0,name=A" with key
	/// "side" it returns "0". Content is read with bEnd so commas inside it are kept.
	/// </summary>
	private static string GetParmeter(string str, string strType, bool bEnd = false)
	{
		int n = str.IndexOf(strType) + strType.Length + 1;
		if (bEnd)
			return str.Substring(n, str.Length - n);
		else
		{
			int n1 = str.IndexOf(',', n);
			if (n1 == -1)
				n1 = str.Length;
			return str.Substring(n, n1 - n);
		}
	}

	/// <summary>
	/// Runs every command due at nFrame, then updates objects for that frame; a talk may clamp
	/// nFrame and m_fCGTime to the talk limit.
	/// </summary>
	internal static void ProcessStep(int nFrame)
	{
		int nIndex = 0;

		// nIndex only advances when a talk is deferred; executed commands are removed, so the same
		// index then points to the next one.
		while (m_ListCommand.Count > nIndex)
		{
			CGCommand cmd = m_ListCommand[nIndex];
			if (cmd.m_Frame > nFrame)
				break;

			// The command text must contain ':'; the part before it selects the handler.
			string strType = cmd.m_strCommand.Substring(0, cmd.m_strCommand.IndexOf(':'));
			string str = cmd.m_strCommand.Substring(strType.Length + 1);

			if (strType == "audio")
			{
				// Uses the second ';' variant when RoleInfo.m_uSex is 0 and one exists.
				string[] aStr = str.Split(new char[] { ';' });
				string strAudio = aStr[0];
				if (aStr.Length > 1 && RoleInfo.m_uSex == 0)
					strAudio = aStr[1];

				// Plays only an audio clip already cached by file name; otherwise nothing plays.
				for (int i = CGManager.m_ListCacheAudio.Count - 1; i >= 0; --i)
				{
					if (CGManager.m_ListCacheAudio[i].GetOwner().m_strFileName == strAudio)
					{
						AudioManager.Play(CGManager.m_ListCacheAudio[i], 1);
						break;
					}
				}
			}
			else if (strType == "music")
			{
                // A name ending in .audio sets the music; anything else passes null.
                if (str != null && str.Length > 0 && str.EndsWith(".audio"))
                {
                    AudioManager.SetMusic(str);
                }
                else
                {
                    AudioManager.SetMusic(null);
                }
			}
			else if (strType == "talk")
			{
				// While a panel is open and not closing, this talk stays queued and later commands
				// are still checked.
				if (IGameUI<CGTalk>.Instance(false) != null && !IGameUI<CGTalk>.Instance(false).m_bRequestClose)
				{
					++nIndex;
					continue;
				}

				string strSide = GetParmeter(str, "side");
				string strRender1 = GetParmeter(str, "render1");
				string strRender2 = GetParmeter(str, "render2");
				string strName = GetParmeter(str, "name");
				string strLength = GetParmeter(str, "length");
				string strContent = GetParmeter(str, "content", true);
                // A name of "-1" means the player's own name, coloured by the player's quality.
                if (strName == "-1")
                {
                    strName = GameCommon.GetQualityColor(RoleInfo.m_strName, RoleInfo.m_uQuality);
                }
				int nRender1 = 0;
				int nRender2 = 0;
				int nLength = 0;

				Int32.TryParse(strRender1, out nRender1);
				Int32.TryParse(strRender2, out nRender2);
				Int32.TryParse(strLength, out nLength);

				// The hold ends length frames after the command's frame. Setting time to (limit +
				// 0.5) / 30 makes OnUpdate's truncation give limit + 1, which is clamped back to
				// limit; with limit 90, time is about 3.017 s.
				m_nTalkLimit = cmd.m_Frame + nLength;
				if (nFrame > m_nTalkLimit)
				{
					nFrame = m_nTalkLimit;
					m_fCGTime = (nFrame + 0.5f) / 30.0f;
				}

				// Side "0" colours the name from render1's partner config, any other side from
				// render2's.
				if (strSide == "0")
				{
					if (nRender1 != -1)
					{
						Partner.Config cfg = Partner.GetPartnerItem((uint)nRender1);
						if (cfg != null)
						{
							strName = GameCommon.GetQualityColor(strName, cfg.m_uQuality);
						}
					}
				}
				else
				{
					if (nRender2 != -1)
					{
						Partner.Config cfg = Partner.GetPartnerItem((uint)nRender2);
						if (cfg != null)
						{
							strName = GameCommon.GetQualityColor(strName, cfg.m_uQuality);
						}
					}
				}

				// A render ID of -1 stands for the player's own render.
				if (nRender1 == -1)
					nRender1 = (int)RoleInfo.m_uRenderID;

				if (nRender2 == -1)
					nRender2 = (int)RoleInfo.m_uRenderID;

				// Side "0" maps to panel position 1, others to 2.
				if (strSide == "0")
					IGameUI<CGTalk>.Instance(true).SetText((uint)nRender1, (uint)nRender2, 1, strName, strContent);
				else
					IGameUI<CGTalk>.Instance(true).SetText((uint)nRender1, (uint)nRender2, 2, strName, strContent);

				IGameUI<CGTalk>.Instance(true).HideSkip();
				IGameUI<CGTalk>.Instance(true).m_uiPanel.m_MaskColor.a = 0.0f;
				IGameUI<CGTalk>.Instance(true).m_bForceRequestClose = true;
				// Clearing the close request marks the panel open, so the next talk command waits
				// for it.
				IGameUI<CGTalk>.Instance(true).m_bRequestClose = false;

				++m_nTalking;
			}
			else if (strType == "tips")
			{
				// "hide" closes the subtitles, "black" sets the mask to full, any other text is
				// added as a subtitle line.
				if (str == "hide")
					IGameUI<CGSubTitle>.Close(false);
				else if (str == "black")
					IGameUI<CGSubTitle>.Instance(true).m_fMaskColor = 1.0f;
				else
					IGameUI<CGSubTitle>.Instance(true).AddText(str);
			}
			else if (strType == "speed")
			{
				// A failed parse leaves 0, which the next check turns into 1.
				Single.TryParse(str, out m_fSpeed);
				if (m_fSpeed <= 0.0f)
					m_fSpeed = 1.0f;
			}

			// Removing the command ensures it runs once.
			m_ListCommand.RemoveAt(nIndex);
		}

		// When the panel asks to close, the hold is released, the panel closed and all audio
		// stopped.
		if (IGameUI<CGTalk>.Instance(false) != null && IGameUI<CGTalk>.Instance(false).m_bRequestClose)
		{
			m_nTalkLimit = 0;
			IGameUI<CGTalk>.Close(false);
			AudioManager.StopAllAudio();
		}

		if (m_nTalkLimit > 0 && nFrame > m_nTalkLimit)
		{
			nFrame = m_nTalkLimit;
			m_fCGTime = (nFrame + 0.5f) / 30.0f;
		}

		// Past the last frame the whole cutscene is cleared and objects are not updated.
		if (nFrame > m_nFrameCount)
		{
			CGManager.Clear();
			return;
		}

		for (int i = m_ListObject.Count - 1; i >= 0; --i)
		{
			CGObject obj = m_ListObject[i];
			if (obj.m_nStartFrame > nFrame)
				continue;
				
			// An ended object loses its shadow, and its render is destroyed or, for fighters,
			// reset and hidden; m_Render becomes null so later frames skip the teardown.
			if (obj.m_nEndFrame < nFrame)
			{
				if (obj.m_Shadow != null)
				{
					obj.m_Shadow.Destroy();
					obj.m_Shadow = null;
				}

				if (obj.m_Render != null)
				{
					if (obj.m_ObjectType <= CGObjectType.Role)
						obj.m_Render.Destroy();
					else
					{
						ResetFighter(obj);
						obj.m_Render.SetVisible(false);
					}

					obj.m_Render = null;
				}

				continue;
			}

			ProcessObject(m_ListObject[i], nFrame);
		}
	}

	/// <summary>
	/// Creates the object's render lazily on its first active frame, then applies the interpolated
	/// transform and animation.
	/// </summary>
	private static void ProcessObject(CGObject obj, int nFrame)
	{
		if (obj.m_ObjectType != CGObjectType.CGCamera && obj.m_Render == null)
		{
			string strName = null;
			string strSkin = null;
			string[] aStr = obj.m_strFilename.Split(new char[] { ';' });
			strName = aStr[0];
			if (aStr.Length > 1)
				strSkin = aStr[1];

			bool bCreateShadow = false;
			// Role ignores the file name and uses the player's battle file and skin from
			// RenderConfig.
			if (obj.m_ObjectType == CGObjectType.Role)
			{
				RenderConfig.Render render = RenderConfig.GetConfig(RoleInfo.m_uRenderID);
				if(render != null)
				{
					strName = render.m_strBattleFileName;
					strSkin = render.m_strSkin;
					bCreateShadow = true;
				}
			}
			else if (obj.m_ObjectType > CGObjectType.Role)
			{
				int nObjectType = (int)obj.m_ObjectType - (int)CGObjectType.Fighter1;
				if (obj.m_ObjectType >= CGObjectType.FighterAutoDestroy1)
					nObjectType -= (int)CGObjectType.Fighter12 - (int)CGObjectType.Fighter1 + 1;
				AIFightObject fightObject = AIManager.m_FightObject[nObjectType];
				if (fightObject != null && fightObject.m_Object != null)
				{
					fightObject.m_Object.m_ObjectRender.m_RendererParent.SetVisible(true);
					fightObject.m_Object.m_ObjectRender.m_RendererParent.SetPosition(Vector3.zero);
					fightObject.m_Object.m_ObjectRender.m_RendererParent.SetRotation(Quaternion.identity);
					fightObject.m_Object.m_ObjectRender.m_RendererParent.SetScale(Vector3.one);
					obj.m_Render = fightObject.m_Object.m_ObjectRender.m_RenderInstance;
					obj.m_Render.SetVisible(true);
					bCreateShadow = true;
				}
			}

			// A render is created only when nothing was borrowed; it is attached to the parent's
			// render only if that render exists at this moment.
			if (obj.m_Render == null)
			{
				obj.m_Render = ResourceManager.CreateInstance(strName, ResourceManager.EParentType.CG, false, false, true);
				if (strName.EndsWith(".bone") && strSkin != null)
				{
					((InstanceSkeleton)(obj.m_Render)).SetSkin(strSkin, false);
					bCreateShadow = true;
				}

				if (obj.m_nParent >= 0 && obj.m_nParent < m_ListObject.Count && m_ListObject[obj.m_nParent].m_Render != null)
				{
					obj.m_Render.SetParent(m_ListObject[obj.m_nParent].m_Render);
					obj.m_Render.SetParentGameObject(obj.m_strParentName);
				}
			}

			// The shadow prefab is created as a child of the render.
			if (bCreateShadow)
				obj.m_Shadow = ResourceManager.CreateInstance("prefab/other/other_shadow.prefab.fab", obj.m_Render, false, false);
		}

		Vector3 vPosition = Vector3.zero;
		Vector3 vScale = Vector3.one;
		Quaternion qRotate = Quaternion.identity;
		float fCameraFov = 30.0f;
		// Nothing is applied when GetTransform finds no keyframe; the camera takes position,
		// rotation and field of view but not scale.
		if (GetTransform(obj, nFrame, out vPosition, out vScale, out qRotate, out fCameraFov))
		{
			if (obj.m_ObjectType == CGObjectType.CGCamera)
			{
				CameraManager.SetPosition(vPosition, qRotate, fCameraFov);
			}
			else
			{
				obj.m_Render.SetPosition(vPosition);
				obj.m_Render.SetScale(vScale);
				obj.m_Render.SetRotation(qRotate);
				ProcessAnimation(obj, nFrame);
			}
		}
	}

	/// <summary>
	/// The frame is computed before time advances, so each tick processes the frame of the previous
	/// time value.
	/// </summary>
	internal static void OnUpdate()
	{
		int nFrame = (int)(m_fCGTime * 30) + 1;

		if (IGameUI<CGTalk>.Instance(false) != null)
		{
			// With a panel open, time advances only while below a nonzero limit; an open panel
			// with limit 0 freezes time.
			if (m_nTalkLimit > 0)
			{
				if (m_nTalkLimit > nFrame)
				{
					m_fCGTime += GameRoot.m_fTimeSinceLastFrame * m_fSpeed;
				}

				if (nFrame > m_nTalkLimit)
				{
					nFrame = m_nTalkLimit;
					m_fCGTime = (nFrame + 0.5f) / 30.0f;
				}
			}
		}
		else
		{
			// With no panel, any hold is dropped and time advances normally.
			m_nTalkLimit = 0;
			m_fCGTime += GameRoot.m_fTimeSinceLastFrame * m_fSpeed;
		}

		ProcessStep(nFrame);

		// Resets the talk counter once the panel is gone.
		if (m_nTalking > 0 && IGameUI<CGTalk>.Instance(false) == null)
		{
			m_nTalking = 0;
		}
	}

	/// <summary>
	/// Plays the last animation entry whose frame has been reached, offset by the seconds elapsed
	/// since that frame.
	/// </summary>
	private static void ProcessAnimation(CGObject obj, int nFrame)
	{
		if (obj.m_ListAnim.Count == 0)
			return;

		CGAnimation anim = null;
		for (int i = obj.m_ListAnim.Count - 1; i >= 0; --i)
		{
			if (obj.m_ListAnim[i].m_Frame <= nFrame)
			{
				anim = obj.m_ListAnim[i];
				break;
			}
		}

		if (anim == null)
			return;

		float fTime = (nFrame - anim.m_Frame) / 30.0f;
		if (fTime < 0.0f)
			fTime = 0.0f;

		string strName = anim.m_strAnim;

		//格式： type1;type2;type3
		string[] aStr = strName.Split(new char[] { ';' });//把多个动作名字分开 
        // Each step subtracts the previous entry's length until the remaining time fits: for
        // "idle:2;run:3;stop" at 3.5 s, idle takes 2 s and run plays from 1.5 s. Lengths come from
        // ":len" or the render's animation length.
        if (aStr.Length > 1)
        {
            strName = aStr[0];
            float fTimes = 0.0f;

            for (int i = 0; i < aStr.Length; ++i)
            {
                string[] aStr1 = aStr[i].Split(new char[] { ':' });

                float fLength = 0.0f;
                if (aStr1.Length > 1)
                    Single.TryParse(aStr1[1], out fLength);
                else
                    fLength = obj.m_Render.GetAnimLength(aStr1[0]);
                if (fTime < fTimes)
                    break;

                fTime -= fTimes;
                fTimes = fLength;
                strName = aStr1[0];
            }
        }

		// Restarting only on a change keeps the current animation from being replayed every frame.
		if (strName != obj.m_strCurAnimation || anim.m_Frame != obj.m_nCurAnimStart)
		{
			obj.m_Render.PlayAnim(strName, 0.0f, fTime, true);
			obj.m_strCurAnimation = strName;
			obj.m_nCurAnimStart = anim.m_Frame;
		}
	}

	/// <summary>
	/// p1 is the last keyframe at or before nFrame and p2 the first at or after it, so keyframes
	/// must be listed by rising frame. Before the first key the first is held, after the last the
	/// last is held.
	/// </summary>
	private static bool GetTransform(CGObject obj, int nFrame, out Vector3 vPosition, out Vector3 vScale, out Quaternion qRotate, out float fCameraFov)
	{
		vPosition = Vector3.zero;
		vScale = Vector3.one;
		qRotate = Quaternion.identity;
		fCameraFov = 0.0f;

		int nCount = obj.m_ListPoint.Count;
		if (nCount < 1)
			return false;

		BezierPoint p1 = null;
		for (int i = nCount - 1; i >= 0; --i)
		{
			if (obj.m_ListPoint[i].m_Frame <= nFrame)
			{
				p1 = obj.m_ListPoint[i];
				break;
			}
		}

		BezierPoint p2 = null;
		for (int i = 0; i < nCount; ++i)
		{
			if (obj.m_ListPoint[i].m_Frame >= nFrame)
			{
				p2 = obj.m_ListPoint[i];
				break;
			}
		}

		if (p2 == p1)
			p1 = null;

		if (p1 == null && p2 == null)
			return false;

		// Equal frames use p2 alone and avoid a zero divisor.
		if (p2 != null && p1 != null && p2.m_Frame == p1.m_Frame)
			p1 = null;

		if (p1 != null && p2 == null)
		{
			vPosition = p1.m_Position;
			vScale = p1.m_Scale;
			qRotate = p1.m_Rotate;
			fCameraFov = p1.CameraFov;
		}
		else if (p1 == null && p2 != null)
		{
			vPosition = p2.m_Position;
			vScale = p2.m_Scale;
			qRotate = p2.m_Rotate;
			fCameraFov = p2.CameraFov;
		}
		else
		{
			// With p1 at frame 10, p2 at frame 30 and nFrame 15, fPercent is 0.25.
			float fPercent = (float)(nFrame - p1.m_Frame) / (p2.m_Frame - p1.m_Frame);

			vScale = Vector3.Lerp(p1.m_Scale, p2.m_Scale, fPercent);
			qRotate = Quaternion.Slerp(p1.m_Rotate, p2.m_Rotate, fPercent);
			fCameraFov = p1.CameraFov + (p2.CameraFov - p1.CameraFov) * fPercent;

			// Uses p1's outgoing and p2's incoming handle; a world handle exactly at the origin
			// counts as absent, dropping to a quadratic curve or a straight line.
			if (p1.m_BezierControl != BezierControl.Linear && p2.m_BezierControl != BezierControl.Linear)
			{
				Vector3 vHandle1 = GetWorldHandle2(p1);
				Vector3 vHandle2 = GetWorldHandle1(p2);

				if (vHandle1 != Vector3.zero)
				{
					if (vHandle2 != Vector3.zero)
						vPosition = GetCubicCurvePoint(p1.m_Position, vHandle1, vHandle2, p2.m_Position, fPercent);
					else
						vPosition = GetQuadraticCurvePoint(p1.m_Position, vHandle1, p2.m_Position, fPercent);
				}
				else
				{
					if (vHandle2 != Vector3.zero)
						vPosition = GetQuadraticCurvePoint(p1.m_Position, vHandle2, p2.m_Position, fPercent);
					else
						vPosition = GetLinearPoint(p1.m_Position, p2.m_Position, fPercent);
				}
			}
			else
			{
				vPosition = Vector3.Lerp(p1.m_Position, p2.m_Position, fPercent);
			}
		}

		return true;
	}

	/// <summary>
	/// Cubic Bernstein form with t clamped to 0..1, so t = 0 gives p1 and t = 1 gives p4.
	/// </summary>
	private static Vector3 GetCubicCurvePoint(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, float t)
	{
		t = Mathf.Clamp01(t);

		Vector3 ret1 = Mathf.Pow(1 - t, 3) * p1;
		Vector3 ret2 = 3 * Mathf.Pow(1 - t, 2) * t * p2;
		Vector3 ret3 = 3 * (1 - t) * Mathf.Pow(t, 2) * p3;
		Vector3 ret4 = Mathf.Pow(t, 3) * p4;

		return ret1 + ret2 + ret3 + ret4;
	}

	private static Vector3 GetQuadraticCurvePoint(Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		t = Mathf.Clamp01(t);
		Vector3 ret1 = Mathf.Pow(1 - t, 2) * p1;
		Vector3 ret2 = 2 * (1 - t) * t * p2;
		Vector3 ret3 = Mathf.Pow(t, 2) * p3;

		return ret1 + ret2 + ret3;
	}

	/// <summary>
	/// Unlike the curves, t is not clamped here.
	/// </summary>
	private static Vector3 GetLinearPoint(Vector3 p1, Vector3 p2, float t)
	{
		return p1 + (p2 - p1) * t;
	}

	/// <summary>
	/// Builds the keyframe's translation-rotation-scale matrix to carry its local handle into world
	/// space.
	/// </summary>
	private static Vector3 GetWorldHandle1(BezierPoint pt)
	{
		Matrix4x4 mat;
		mat = new Matrix4x4();
		mat.SetTRS(pt.m_Position, pt.m_Rotate, pt.m_Scale);
		return mat.MultiplyPoint(pt.m_Handle1);
	}

	private static Vector3 GetWorldHandle2(BezierPoint pt)
	{
		Matrix4x4 mat;
		mat = new Matrix4x4();
		mat.SetTRS(pt.m_Position, pt.m_Rotate, pt.m_Scale);
		return mat.MultiplyPoint(pt.m_Handle2);
	}
}

/*
 * Holds animation clip name constants and a table of per-model render settings read from
 * config/render.csv. Init must run before GetConfig, which scans that table by ID; until then
 * m_ListConfig is null and any lookup throws.
 */
using UnityEngine;
using System.Collections.Generic;

// 渲染配置
static class RenderConfig
{
    // Animation Name
    internal const string ANIM_IDLE					= "daiji_zhanli";           // 站立(放空)
	internal const string ANIM_SPECIALIDLE			= "daiji_zhanli_teshu";     // 站立（搔首弄姿）
    internal const string ANIM_BATTLEIDLE           = "daiji_zhandou";
	internal const string ANIM_MOVE					= "yidong";
	internal const string ANIM_DEAD					= "siwang";
	internal const string ANIM_WIN					= "win";
	internal const string ANIM_LOSE					= "lose";
	internal const string ANIM_HURT					= "beigongji";              // 被攻击
    internal const string ANIM_HURTFLY              = "beijifei";               // 被击飞 
	internal const string ANIM_DODGE				= "shanbi";                 // 闪避
	internal const string ANIM_FREEZE				= "xuanyun";                 // 眩晕

	/// <summary>
	/// One render.csv row. Init reads the columns in this field order up to m_strEffectBone, then
	/// the four effect slots; the last two fields are set in code, not read.
	/// </summary>
	internal class Render
	{
		// LOAD
		internal uint m_uConfigID;
		internal string m_strFileName;
		internal string m_strBattleFileName;
		internal string m_strSkin;

		// CAMERA
		internal float m_fNameHeight;
		internal float m_fCameraHeight;
		internal Vector3 m_vScale;
		internal Vector3 m_vRotate;
        internal uint m_uSex;

		// EFFECT
		internal string m_strEffect;
		internal string m_strEffectBone;
		/// <summary>
		/// Four effect slots filled in Init; index i of the three arrays describes the same slot.
		/// </summary>
		internal Vector3[] m_vEffectPos;
		internal Quaternion[] m_qRotate;
		internal Vector3[] m_vEffectScale;

		// 特殊
		internal string m_strBattleBoneAnim;
		internal uint m_uBattleBoneEffect;
	}

	private static List<Render> m_ListConfig;

	#region Init
	/// <summary>
	/// Each row's values are read in strict column order, so adding a column means adding a read at
	/// the same position. Rows with ID 0, or with an ID already loaded, are skipped, so the first
	/// row for an ID wins.
	/// </summary>
	internal static void Init()
	{
		m_ListConfig = new List<Render>();
		CSVReader reader = new CSVReader("config/render.csv");
		while (reader.NextLine())
		{
			uint uConfigID = reader.NextUInt();
			if (uConfigID == 0 || GetConfig(uConfigID) != null)
				continue;

			Render pConfig = new Render();
			m_ListConfig.Add(pConfig);

			pConfig.m_uConfigID = uConfigID;
			pConfig.m_strFileName = reader.NextString();
			pConfig.m_strBattleFileName = reader.NextString();
			pConfig.m_strSkin = reader.NextString();
			pConfig.m_fNameHeight = reader.NextFloat();
			pConfig.m_fCameraHeight = reader.NextFloat();
			pConfig.m_vScale = reader.NextVector3();
			pConfig.m_vRotate = reader.NextVector3();
			pConfig.m_uSex = reader.NextUInt();
			pConfig.m_strEffect = reader.NextString();
			pConfig.m_strEffectBone = reader.NextString();

			pConfig.m_vEffectPos = new Vector3[4];
			pConfig.m_qRotate = new Quaternion[4];
			pConfig.m_vEffectScale = new Vector3[4];
			for (int i = 0; i < 4; ++i)
			{
				pConfig.m_vEffectPos[i] = reader.NextVector3();
				// The CSV holds rotation as Euler angles, which are converted to a Quaternion
				// here.
				pConfig.m_qRotate[i] = Quaternion.Euler(reader.NextVector3());
				pConfig.m_vEffectScale[i] = reader.NextVector3();
			}

			// This holds the animation name stored in the ANIM_SPECIALIDLE constant.
			pConfig.m_strBattleBoneAnim = ANIM_SPECIALIDLE;
			pConfig.m_uBattleBoneEffect = 22;

			// Falls back to the battle file name when the main file name is null or empty.
			if (pConfig.m_strFileName == null || pConfig.m_strFileName.Length == 0)
				pConfig.m_strFileName = pConfig.m_strBattleFileName;
		}
	}

	internal static Render GetConfig(uint uID)
	{
		// Linear scan from the end that returns null when no row has the ID; Init's duplicate
		// check relies on that null.
		for (int i = m_ListConfig.Count - 1; i >= 0; --i)
		{
			if (m_ListConfig[i].m_uConfigID == uID)
				return m_ListConfig[i];
		}

		return null;
	}
	#endregion Init
}

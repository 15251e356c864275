/*
 * Holds a table of UI effect configs read from a CSV file and plays them as screen-space effect
 * instances kept in one list. Initialize must run before GetConfig, CacheEffect or AddEffect,
 * because they all search m_ListConfig. AddEffect resolves screen coordinates, creates the
 * instance and appends it to m_ListTopEffect. Update, called each frame, moves timed effects from
 * start to destination and destroys them once their end time passes. Battle effects follow the
 * battle clock, and all other effects follow the game clock, so Clear can drop either group alone.
 */
using System.Collections.Generic;
using UnityEngine;

static class  UIEffectManager
{
	/// <summary>
	/// One CSV row: scale is applied when an effect is added, and a time length of 0 or less makes
	/// the effect last until it is removed by hand.
	/// </summary>
	internal class UIEffectConfig
	{
		internal uint    m_uConfigID;
		internal string		m_strFileName;
		internal Vector3		m_vScale;
		internal Vector3		m_vRotate;
		internal float		m_fTimeLength;
	}

	/// <summary>
	/// Live state of one played effect, holding its screen-space start and destination plus the
	/// clock times that Update interpolates between.
	/// </summary>
	internal class UIEffectRender
	{
		internal UIEffectConfig	m_Config;
		internal IRenderInstance	m_Instance;
		internal float			m_fX;
		internal float			m_fY;
		internal float			m_fDestX;
		internal float			m_fDestY;
		internal float			m_fStartTime;
		internal float			m_fEndTime;
		/// <summary>
		/// Used as the exponent on elapsed progress in Update, so 1 moves at constant speed.
		/// </summary>
		internal float			m_fAcceleration;	//加速度
		internal bool				m_bBattleEffect;



	}

	internal static List<UIEffectConfig>	m_ListConfig;

	internal static void Initialize()
	{
		m_ListConfig		= new List<UIEffectConfig>();
		//load ui effect config
		CSVReader cReader = new CSVReader("config/uieffect.csv");
		while (cReader.NextLine())
		{
			// A row whose ID is 0 or already loaded is skipped, so the first row with a given ID
			// wins.
			uint uID = cReader.NextUInt();
			if (uID == 0 || GetConfig(uID) !=null)
				continue;
			UIEffectConfig pConfig   = new UIEffectConfig();
			// The config is added before its fields are read, but nothing reads the list until
			// this loop ends.
			m_ListConfig.Add(pConfig);
			pConfig.m_uConfigID    = uID;
			pConfig.m_strFileName	= cReader.NextString();
			pConfig.m_vScale		= cReader.NextVector3();
			pConfig.m_vRotate		= cReader.NextVector3();
			pConfig.m_fTimeLength	= cReader.NextFloat();
		}
		CacheEffect(65);
		m_ListCache.Clear();
	}
	internal static void CacheEffect(uint uID)
	{
		UIEffectConfig pConfig = GetConfig(uID);
		if(pConfig!=null)
		{
			// Creates the instance under the cache root and keeps it in m_ListCache so that
			// ClearCache can destroy it later.
			m_ListCache.Add(ResourceManager.CreateInstance(pConfig.m_strFileName,ResourceManager.EParentType.CacheRoot,false,false,false,0));
		}
	}

	internal static void ClearCache()
	{
		// Destroys each cached instance, then empties the list, so calling this twice is harmless.
		for(int i=m_ListCache.Count-1;i>=0;--i)
		{
			m_ListCache[i].Destroy();
		}
		m_ListCache.Clear();
	}

	internal static UIEffectConfig GetConfig(uint uID)
	{
		// Linear search from the end, returning null when no config has the ID; Initialize keeps
		// IDs unique, so the direction of the search does not change the result.
		for (int i = m_ListConfig.Count-1;i>=0 ;--i)
		{
			if (m_ListConfig[i].m_uConfigID == uID)
				return m_ListConfig[i];
		}
		return null;
	}

	//说明：1、当fX和fY调用默认值的时候，默认为屏幕中央
	//		2、1000是游戏中用图片制作光效的最佳距离。
	//在调用该函数的时候需要对参数fDestX和fDestY做特别处理。
	//因为这个两个参数默认值为fX和fY，fDestX/Y是fX/Y的动态参数。
	//但是非默认值的时候，fDestX/Y要为常量。
	internal static UIEffectRender AddEffect(uint uID,float fX = float.MaxValue,float fY = float.MaxValue,float fDestX = float.MaxValue,float fDestY = float.MaxValue,float fAdjustTime = 0,bool bBattleEffect=false,bool bUnderUI=false,float fAcceleration =1)
	{
		// An unknown ID returns null and creates nothing, so callers must check the result.
		UIEffectConfig pConfig = GetConfig(uID);
		if (pConfig == null)
			return null;
		// float.MaxValue marks an argument left at its default: a missing start falls back to the
		// screen centre, and a missing destination falls back to the resolved start, which leaves
		// the effect still.
		if (fX == float.MaxValue)
		{
			fX = UIManager.m_fScreenWidth/2;
		}
		if (fY == float.MaxValue)
		{
			fY    = UIManager.m_fScreenHeight/2;
		}
		if (fDestX == float.MaxValue)
		{
			fDestX = fX;
		}
		if (fDestY == float.MaxValue)
		{
			fDestY = fY;
		}

		UIEffectRender pRender = new UIEffectRender();
		pRender.m_Config	= pConfig;
		pRender.m_Instance	= ResourceManager.CreateInstance(pConfig.m_strFileName,ResourceManager.EParentType.Effect,false,false,true);
        // The layer chosen depends on whether the effect should draw beneath the UI.
        pRender.m_Instance.SetLayer(bUnderUI ? 18 : 6);
		
		Vector3 vPosition = UIObjectRender.ScreenToWorld(fX,fY,0);
		vPosition.z += 1000.0f;
		pRender.m_Instance.SetPosition(vPosition);
		pRender.m_Instance.SetScale(pConfig.m_vScale);
		pRender.m_bBattleEffect				= bBattleEffect;
		pRender.m_fX						= fX;
		pRender.m_fY						= fY;
		pRender.m_fDestX					= fDestX;
		pRender.m_fDestY					= fDestY;
		pRender.m_fAcceleration				= fAcceleration;
		// The start time comes from the same clock that Update later reads for this effect, so
		// progress stays consistent.
		pRender.m_fStartTime				= (bBattleEffect == true)?BattleManager.m_fBattleTime:GameRoot.m_fTimeSinceGameStart;
		if (pConfig.m_fTimeLength > 0)
		{
			pRender.m_fEndTime					= pRender.m_fStartTime + pConfig.m_fTimeLength;
		}
		else
		{
			// An end time of 0 is the marker Update uses to leave the effect alone, without moving
			// it or letting it expire.
			pRender.m_fEndTime					= 0;
		}

		m_ListTopEffect.Add(pRender);

		return pRender;
	}

	//after this call effect will be destroied
	internal static void RemoveEffect(UIEffectRender effect)
	{
		// The instance is destroyed first, so the caller must not use the returned render object
		// afterwards.
		effect.m_Instance.Destroy();
		m_ListTopEffect.Remove(effect);
	}

	//Destroy effect manually
	internal static void RemoveEffect(uint uConfigID)
	{
		// Walks backwards so RemoveAt does not skip entries, and removes every effect that shares
		// the config ID.
		for (int i = m_ListTopEffect.Count-1;i>=0;--i)
		{
			if (m_ListTopEffect[i].m_Config.m_uConfigID == uConfigID)
			{
				m_ListTopEffect[i].m_Instance.Destroy();
				m_ListTopEffect.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Destroys only the effects whose battle flag matches the argument, leaving the other group
	/// running.
	/// </summary>
	internal static void Clear(bool bBattleEffect)
	{
		for (int i = m_ListTopEffect.Count-1;i>=0 ;--i)
		{
			UIEffectRender pRender = m_ListTopEffect[i];
			if (pRender.m_bBattleEffect == bBattleEffect)
			{
				pRender.m_Instance.Destroy();
				m_ListTopEffect.RemoveAt(i);
			}
		}
	}

	internal static void Update()
	{
		for (int i = m_ListTopEffect.Count-1;i>=0 ;--i)
		{
			UIEffectRender pRender = m_ListTopEffect[i];
			if (pRender.m_fEndTime==0)
				continue;
			float fCurTime = (pRender.m_bBattleEffect == true)?BattleManager.m_fBattleTime:GameRoot.m_fTimeSinceGameStart;
			if (pRender.m_fEndTime < fCurTime)
			{
				pRender.m_Instance.Destroy();
				m_ListTopEffect.RemoveAt(i);
				continue;
			}
			if (pRender.m_fX == pRender.m_fDestX && pRender.m_fY == pRender.m_fDestY)
				continue;
			// Progress is elapsed time over duration, raised to the acceleration. For example,
			// with start 10, end 12, current 11 and acceleration 2, the progress is 0.5 squared,
			// which is 0.25, so an X moving from 100 to 300 is drawn at 150.
			float fParam = Mathf.Pow((fCurTime - pRender.m_fStartTime)/(pRender.m_fEndTime - pRender.m_fStartTime),pRender.m_fAcceleration);
			float fX	= pRender.m_fX + (pRender.m_fDestX - pRender.m_fX)*fParam;
			float fY	= pRender.m_fY + (pRender.m_fDestY - pRender.m_fY)*fParam;

			Vector3 vPosition = UIObjectRender.ScreenToWorld(fX,fY,0);
			vPosition.z += 1000.0f;
			pRender.m_Instance.SetPosition(vPosition);
		}
	}

	internal static List<UIEffectRender>		m_ListTopEffect			= new List<UIEffectRender>();
	private static List<IRenderInstance>	m_ListCache				= new List<IRenderInstance>();
}

/*
 * Slides UI objects in from off screen. addMoveObject moves an object out by a per-side distance
 * at once, and runActionMove, called each frame through Update, eases it back to where it was.
 * State is kept per panel in m_ListGameUI, and the move time, canMove flag and finish callback
 * come from the first addMoveObject call for that panel. On every frame an object moves, its panel
 * is queued for a mesh rebuild; once a panel's list is empty, its entry is dropped and its
 * callback runs. setPanelMoveObject pauses or resumes a panel, and reMoveObject drops it without
 * moving its objects back.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// m_Rect is the off screen start rectangle, m_moveDir is the distance back to the object's
/// original place, and m_time is the elapsed seconds.
/// </summary>
internal class MoveObjectData
{
	internal MoveObjectType m_type;
	internal UIObject m_object;
	internal float m_moveDir;
	internal UIRect m_Rect;
	internal float m_time;
}

internal class MoveObjectAllData
{
	internal List<MoveObjectData> m_moveList;
	internal bool m_canMove;
	internal float m_moveTime;
	internal UIManager.UICallBackDelegate m_moveOverCallBack;
}
    
internal static class UIObjectMove
{
	/// <summary>
	/// Keyed by UIPanel, with a MoveObjectAllData as each value.
	/// </summary>
	internal static Hashtable m_ListGameUI = new Hashtable();
	
	internal static void Init()
	{
	}
	
	internal static void Update()
	{
		runActionMove();
	}
	
	internal static void addMoveObject(UIPanel ui, UIObject obj, MoveObjectType type, 
		float moveTime = 0.9f, bool canMove = true, UIManager.UICallBackDelegate moveOverCallBack = null)
	{
		if (obj is null || ui is null)
		{
			return;
		}
		
		float screenWidth = UIManager.m_fScreenWidth;
		float screenHeight = UIManager.m_fScreenHeight;
		
		// An existing entry keeps its settings, so moveTime, canMove and moveOverCallBack from
		// later calls are ignored.
		MoveObjectAllData moveObjectAllData = (MoveObjectAllData)m_ListGameUI[ui];
		if (moveObjectAllData is null)
		{
			moveObjectAllData = new MoveObjectAllData();
			moveObjectAllData.m_canMove = canMove;
			moveObjectAllData.m_moveList = new List<MoveObjectData>();
			moveObjectAllData.m_moveTime = moveTime;
			moveObjectAllData.m_moveOverCallBack = moveOverCallBack;
			
			m_ListGameUI.Add(ui, moveObjectAllData);
		}
		
		List<MoveObjectData> moveList = moveObjectAllData.m_moveList;
		if (moveList is null)
		{
			return;
		}		
		
		for (int i=0; i<moveList.Count; ++i)
		{
			// An object that is already sliding is left as it is, not restarted.
			if (moveList[i].m_object == obj)
			{
				return;
			}
		}
		
		MoveObjectData moveData = new MoveObjectData();
		
		moveData.m_type = type;
		moveData.m_object = obj;
		moveData.m_time = 0;
		moveData.m_Rect = new UIRect();
		
		switch (type)
		{
			case MoveObjectType.MoveObjectType_left:
				// For left, the start left edge is (screenWidth - left) + left = screenWidth, so
				// the object begins at the right screen edge and moves left by m_moveDir.
				moveData.m_moveDir = screenWidth - obj.m_Rect.m_fLeft;
				moveData.m_Rect.m_fLeft = obj.m_Rect.m_fLeft + moveData.m_moveDir;
				moveData.m_Rect.m_fRight = obj.m_Rect.m_fRight + moveData.m_moveDir;
				moveData.m_Rect.m_fTop = obj.m_Rect.m_fTop;
				moveData.m_Rect.m_fBottom = obj.m_Rect.m_fBottom;
				break;	
				
			case MoveObjectType.MoveObjectType_top:
				moveData.m_moveDir = screenHeight - obj.m_Rect.m_fTop;
				moveData.m_Rect.m_fLeft = obj.m_Rect.m_fLeft;
				moveData.m_Rect.m_fRight = obj.m_Rect.m_fRight;
				moveData.m_Rect.m_fTop = obj.m_Rect.m_fTop + moveData.m_moveDir;
				moveData.m_Rect.m_fBottom = obj.m_Rect.m_fBottom + moveData.m_moveDir;
				break;	
				
			case MoveObjectType.MoveObjectType_right:
				// For right, the start right edge becomes right - (screenWidth + right) =
				// -screenWidth.
				moveData.m_moveDir = screenWidth + obj.m_Rect.m_fRight;
				moveData.m_Rect.m_fLeft = obj.m_Rect.m_fLeft - moveData.m_moveDir;
				moveData.m_Rect.m_fRight = obj.m_Rect.m_fRight - moveData.m_moveDir;
				moveData.m_Rect.m_fTop = obj.m_Rect.m_fTop;
				moveData.m_Rect.m_fBottom = obj.m_Rect.m_fBottom;
				break;	
				
			case MoveObjectType.MoveObjectType_bottom:
				moveData.m_moveDir = screenHeight + obj.m_Rect.m_fBottom;
				moveData.m_Rect.m_fLeft = obj.m_Rect.m_fLeft;
				moveData.m_Rect.m_fRight = obj.m_Rect.m_fRight;
				moveData.m_Rect.m_fTop = obj.m_Rect.m_fTop - moveData.m_moveDir;
				moveData.m_Rect.m_fBottom = obj.m_Rect.m_fBottom - moveData.m_moveDir;
				break;	
		}
		
		moveList.Add(moveData);			
		
		// Puts the object at its start position immediately, before the first frame of motion.
		obj.m_Rect.SetRect(moveData.m_Rect);
		
		UIMeshBuilder.AddBuildMesh(ui);
	}
	
	internal static void runActionMove()
    {
		// Keys are copied because entries may be removed from m_ListGameUI inside the loop.
		ArrayList uiKeys = new ArrayList(m_ListGameUI.Keys);		
		if (uiKeys.Count <= 0)
		{
			return;
		}
		
		bool isStateChange = false;		
		
		for (int n=0; n<uiKeys.Count; ++n)
		{						
			MoveObjectAllData moveObjectAllData = (MoveObjectAllData)m_ListGameUI[uiKeys[n]];	
			if (moveObjectAllData is null)
			{
				continue;
			}
			if (!moveObjectAllData.m_canMove)
			{
				continue;
			}	
			
			List<MoveObjectData>  moveList	= moveObjectAllData.m_moveList;
			if (moveList is null)
			{
				if (isStateChange)
				{
					UIMeshBuilder.AddBuildMesh((UIPanel)uiKeys[n]);
				}
				continue;
			}										
			
			if (moveList.Count > 0)
			{
				// Walks backwards so that removing a finished entry does not skip the next one.
				for (int i=moveList.Count-1; i >= 0; --i)
				{
					MoveObjectData moveData	= moveList[i];
					if (moveData is null)
					{
						continue;
					}
					
					// A finished object is removed on the frame after it reaches its place; the
					// panel's entry and callback go on the frame after the list becomes empty.
					if (moveData.m_time >=  moveObjectAllData.m_moveTime)
					{
						moveList.Remove(moveData);
						
						continue;
					}
					
					moveData.m_time += GameRoot.m_fTimeSinceLastFrame;	

					// Clamping makes the last step land exactly on the original rectangle.
					if (moveData.m_time > moveObjectAllData.m_moveTime)
					{
						moveData.m_time = moveObjectAllData.m_moveTime;
					}
					
					isStateChange = true;	
									
					float time_pcs = moveData.m_time/moveObjectAllData.m_moveTime;				
					
					// (1 - cos(pi t)) / 2 runs from 0 to 1 and is slow at both ends: with moveTime
					// 0.9, after 0.45 s t is 0.5 and the object is half way back.
					float moveDir = moveData.m_moveDir * ((float)-0.5 * ((float)Math.Cos(3.1415927f * time_pcs) - 1));
					UIRect tmpRect = new UIRect();
					switch (moveData.m_type)
					{
						case MoveObjectType.MoveObjectType_left:
							tmpRect.m_fLeft = moveData.m_Rect.m_fLeft - moveDir;
							tmpRect.m_fRight = moveData.m_Rect.m_fRight - moveDir;
							tmpRect.m_fTop = moveData.m_Rect.m_fTop;
							tmpRect.m_fBottom = moveData.m_Rect.m_fBottom;
							break;	
							
						case MoveObjectType.MoveObjectType_top:
							tmpRect.m_fLeft = moveData.m_Rect.m_fLeft;
							tmpRect.m_fRight = moveData.m_Rect.m_fRight;
							tmpRect.m_fTop = moveData.m_Rect.m_fTop - moveDir;
							tmpRect.m_fBottom = moveData.m_Rect.m_fBottom - moveDir;
							break;	
							
						case MoveObjectType.MoveObjectType_right:
							tmpRect.m_fLeft = moveData.m_Rect.m_fLeft + moveDir;
							tmpRect.m_fRight = moveData.m_Rect.m_fRight + moveDir;
							tmpRect.m_fTop = moveData.m_Rect.m_fTop;
							tmpRect.m_fBottom = moveData.m_Rect.m_fBottom;
							break;	
							
						case MoveObjectType.MoveObjectType_bottom:
							tmpRect.m_fLeft = moveData.m_Rect.m_fLeft;
							tmpRect.m_fRight = moveData.m_Rect.m_fRight;
							tmpRect.m_fTop = moveData.m_Rect.m_fTop + moveDir;
							tmpRect.m_fBottom = moveData.m_Rect.m_fBottom + moveDir;
							break;
					}
					
					moveData.m_object.m_Rect.SetRect(tmpRect);
				}
			}
			else
			{
				m_ListGameUI.Remove(uiKeys[n]);				
			
				if (moveObjectAllData.m_moveOverCallBack != null)
				{
					moveObjectAllData.m_moveOverCallBack();
				}
			}

			if (isStateChange)
			{                
				UIMeshBuilder.AddBuildMesh((UIPanel)uiKeys[n]);
			}
		}		
    }
	
	/// <summary>
	/// Objects keep their current rectangles, and the finish callback is not called.
	/// </summary>
	internal static void reMoveObject(UIPanel ui)
	{
		MoveObjectAllData moveObjectAllData = (MoveObjectAllData)m_ListGameUI[ui];
		if (moveObjectAllData is null)
		{
		}
		else
		{
			m_ListGameUI.Remove(ui);
		}
	}
	
//将需要移动的面板设置状态
	internal static void setPanelMoveObject(UIPanel ui, bool canMove)
	{
		MoveObjectAllData moveObjectAllData = (MoveObjectAllData)m_ListGameUI[ui];
		if (moveObjectAllData is null)
		{
		}
		else
		{
			// With false, runActionMove skips the panel and its timers stop advancing.
			moveObjectAllData.m_canMove = canMove;
		}
	}
}

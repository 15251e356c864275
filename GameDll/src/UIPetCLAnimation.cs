/*
 * Plays a short animation for a result item. ShowResult opens an overlay panel, keeps the one icon
 * slot that matches the item, and queues its motion data in a shared static list. Update, through
 * checkState, advances every queued entry by frame time, and each entry's icon eases from its
 * layout position toward a fixed point while shrinking to half size. When an entry's time runs
 * out, its tip, if any, goes to UIItemEquipJinglianMessageTips and its panel is destroyed.
 */
using UnityEngine;

using System.Collections.Generic;


class PetShowIconMoveData
{
	internal float m_leftTime;
	internal UIPanel m_showPanel;
	internal UIIcon m_moveIcon;
	internal Vector2 m_start;
	internal Vector2 m_end;
	internal string m_tips;
	internal UIRect m_rect;
	internal float m_width;
	internal float m_hight;
}

class UIPetCLAnimation
{
	internal static List<PetShowIconMoveData> m_showPanelList = new List<PetShowIconMoveData>();
	internal static float m_totalTime = 0.5f;
	internal static void Init()
	{
		
	}
	internal static void ShowResult(uint id)
	{
		// Ids 49804 to 49806 are folded onto 40008 to 40010, so both sets share icons and tips.
		switch (id)
		{
			case 49804:
				id = 40008;
             break;
			case 49805:
			 id = 40009;
             break;
            case 49806:
            id = 40010;
             break;
		}

		UIPanel showPanel = UIManager.CreatePanel("ui/uiequipJingLianAnimation.xml");
        showPanel.m_bProcessEvent = false;
		
        UIManager.AddPanel(showPanel);
		UIIcon moveIcon = null;


		// Picks the icon slot: 40008, 40009 and 40010 give 0, 1 and 2. An id such as 40011 gives
		// 3, matches no slot, and leaves m_moveIcon null.
		uint pos = id%40008;

		PetShowIconMoveData data = new PetShowIconMoveData();
		data.m_showPanel = showPanel;
		data.m_leftTime = m_totalTime;
        for (int i = 0; i < 3;i++)
        {
			UIIcon tmpIcon = (UIIcon)showPanel.GetObject("iconitem"+i, UIObject.UIObjectType.Icon);
            if (tmpIcon != null)
            { 
				if (pos == i)
				{
					data.m_moveIcon = tmpIcon;
					// The icon's layout position is where the flight begins; the point it flies
					// to is set separately below.
					Vector2 end = new Vector2(tmpIcon.m_fInitX,tmpIcon.m_fInitY);
					data.m_end = end;
					ItemCommodity.Config config = ItemCommodity.GetCommodity(id);
					if (config != null)
					{
						tmpIcon.Load(config.m_strIcon+"_small");
					}
				}
				else
				{
					tmpIcon.SetVisible(false);
				}
			}
        }


		string color = "";
		switch (id)
		{
			case 40008:
				color = GameCommon.GetQualityColor(2)+"+25";
				break;
			case 40009:
				color = GameCommon.GetQualityColor(3)+"+50";
				break;
			case 40010:
				color = GameCommon.GetQualityColor(4)+"+100";
			   break;
		}
		data.m_tips = color;

		// With no matching slot the panel is destroyed and nothing is queued.
		if (data.m_moveIcon == null)
		{
			showPanel.Destroy();
			return;
		}
		// m_start is the destination: x is 640 minus half the icon's width and y is 600. The rect
		// copy below keeps the original size for the shrink in move.
		Vector2 start = new Vector2(640-data.m_moveIcon.m_fWidth/2,600);
		data.m_start = start;
		data.m_rect = new UIRect();
		data.m_rect.m_fLeft = data.m_moveIcon.m_Rect.m_fLeft;
		data.m_rect.m_fBottom = data.m_moveIcon.m_Rect.m_fBottom;
		data.m_rect.m_fTop = data.m_moveIcon.m_Rect.m_fTop;
		data.m_rect.m_fRight = data.m_moveIcon.m_Rect.m_fRight;
		data.m_width = data.m_rect.m_fRight-data.m_rect.m_fLeft;
		data.m_hight = data.m_rect.m_fBottom-data.m_rect.m_fTop;
		m_showPanelList.Add(data);
	}
	internal static void Update()
	{
		checkState();
	}
	internal static void checkState()
	{
		// Walks backward so that RemoveAt does not shift entries not yet visited.
		for (int i = m_showPanelList.Count -1; i >=0; i--)
		{
			if (m_showPanelList[i].m_leftTime <= 0)
			{
				if (m_showPanelList[i].m_tips.Length > 0)
				{
					if (IGameUI<UIItemEquipJinglianMessageTips>.Instance(false) != null)
					{
						IGameUI<UIItemEquipJinglianMessageTips>.Instance(false).ShowTips(m_showPanelList[i].m_tips);
					}
				}
				m_showPanelList[i].m_showPanel.Destroy();
				m_showPanelList.RemoveAt(i);
			}
			else
			{
				move(m_showPanelList[i]);
			}
		}		
	}
	internal static void move(PetShowIconMoveData data)
	{
		data.m_leftTime -= GameRoot.m_fTimeSinceLastFrame;

		// The rate is 1 at the start, because leftTime equals m_totalTime and cos π is −1, and it
		// falls to 0 when time is up. At leftTime 0.25 it is 0.5.
		float iconRate = -0.5f * (Mathf.Cos(Mathf.PI * data.m_leftTime / m_totalTime) - 1);

		// Size falls from full at rate 1 to half at rate 0; at rate 0.5 a 100-wide icon is 75
		// wide.
		data.m_moveIcon.m_fWidth = data.m_width - (1-iconRate)*0.5f*data.m_width;
		data.m_moveIcon.m_fHeight = data.m_hight - (1 - iconRate) * 0.5f * data.m_hight;

		Vector2 curPos;
		curPos = new Vector2();

		if (data.m_start.x >= data.m_end.x)
        {
			// Both branches give start plus (end minus start) times rate, so position equals end
			// at rate 1 and start at rate 0.
			curPos.x = data.m_start.x - (data.m_start.x - data.m_end.x)*iconRate;
        }
        else
        {
			curPos.x = data.m_start.x + (data.m_end.x - data.m_start.x) * iconRate;
        }
		if (data.m_start.y >= data.m_end.y)
		{
			curPos.y = data.m_start.y - (data.m_start.y - data.m_end.y) * iconRate;
		}
		else
		{
			curPos.y = data.m_start.y + (data.m_end.y - data.m_start.y) * iconRate;
		}

		data.m_moveIcon.SetPosition(curPos.x, curPos.y);
	}

}

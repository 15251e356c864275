/*
 * Shows a battle-victory panel. OnCreate records where the win effect sits in the layout, moves
 * the effect and its two banner images to screen centre at 1.5 scale, hides everything else and
 * plays the victory sound. ShowStarResult must then fill up to three reward slots and the
 * description, and it starts the animation that OnUpdate runs frame by frame. When the animation
 * time runs out, the effect and banners return to their layout positions, and the rest of the
 * panel, the player's role model and its win animation appear. The space callback stops the battle
 * and closes the panel, but only 1.5 s after OnUpdate records a start time.
 */
using UnityEngine;

internal class StarBattleWin : IGameUI<StarBattleWin>
{
	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/starBattlewin.xml");
		m_uiPanel.m_bEventInRect = true;
		// Space presses go to OnClickExit, which ignores them until 1.5 s after the recorded start
		// time.
		m_uiPanel.m_SpaceCallBack = OnClickExit;

        string name = "";
        name = "des";
        m_des = (UIText)m_uiPanel.GetObject(name, UIObject.UIObjectType.Text);
        m_des.SetText("");

        for (int i = 0; i < 3; i++)
        {
            //物品显示
            name = "itmeNum_" + i.ToString();
            m_num[i] = (UIText)m_uiPanel.GetObject(name, UIObject.UIObjectType.Text);

            name = "itmeIcon_" + i.ToString();
            m_icon[i] = (UIIcon)m_uiPanel.GetObject(name, UIObject.UIObjectType.Icon);
        }

        //npc显示
        m_objRole = (UIObject3D)m_uiPanel.GetObject("juesemoxing", UIObject.UIObjectType.Object3D);

        //获胜动画
        m_effectWin = (UIObject3D)m_uiPanel.GetObject("cbeffect", UIObject.UIObjectType.Object3D);
        // The effect's layout position is the target it returns to later, and the banners are
        // placed relative to it, so it must be read before the effect is moved.
        m_effectWin.GetWorldPosition(out m_vWinInitPos.x, out m_vWinInitPos.y);
        m_effectWin.SetWorldPosition(m_vWinCenterPos.x, m_vWinCenterPos.y);
        m_effectWin.SetScale(m_fWinInitScale);

        m_ImageTongguan = (UIImage)m_uiPanel.GetObject("tongguan", UIObject.UIObjectType.Image);
        // This is the banner's offset from the effect in the layout, so the banner keeps the same
        // relative placement wherever the effect is drawn.
        m_ImageTongguan.GetWorldPosition(out m_vWinOffSet1.x, out m_vWinOffSet1.y);
        m_vWinOffSet1.x = m_vWinOffSet1.x - m_vWinInitPos.x;
        m_vWinOffSet1.y = m_vWinOffSet1.y - m_vWinInitPos.y;

        m_ImageTongguan.SetScale(m_fWinInitScale);
        m_ImageTongguan.SetWorldPosition(m_vWinCenterPos.x + m_vWinOffSet1.x, m_vWinCenterPos.y + m_vWinOffSet1.y);

        m_ImageTongguanBG = (UIImage)m_uiPanel.GetObject("tongguan_bg", UIObject.UIObjectType.Image);
        m_ImageTongguanBG.GetWorldPosition(out m_vWinOffSet2.x, out m_vWinOffSet2.y);
        m_vWinOffSet2.x = m_vWinOffSet2.x - m_vWinInitPos.x;
        m_vWinOffSet2.y = m_vWinOffSet2.y - m_vWinInitPos.y;

        m_ImageTongguanBG.SetScale(m_fWinInitScale);
        m_ImageTongguanBG.SetWorldPosition(m_vWinCenterPos.x + m_vWinOffSet2.x, m_vWinCenterPos.y + m_vWinOffSet2.y);
        // Everything except the effect and the banner background is hidden until the reveal.
        // OnUpdate shows the banner itself during its zoom.
        for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; i++)
        {
            UIObject item = m_uiPanel.m_ObjectCollection.m_ListObject[i];
            if (item.m_strName != "cbeffect" && item.m_strName != "tongguan_bg")
            {
                item.SetVisible(false);
            }
        }
        AudioManager.Play("audio/yinxiao_zhandoushengli.wav.audio", false);
	}

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	internal override void OnUpdate()
	{
		// Nothing animates until ShowStarResult sets m_bStartAnim. Until then each frame falls
		// through and records the exit start time.
		if (m_bStartAnim)
		{
			if (m_fShowWinTime > 0.0f)
			{
				m_fShowWinTime -= Time.deltaTime;
				// Banner zoom: the scale maps t=1.0 to 5*0.5+1.5=4.0 and t=0.8 to 1.5, so the
				// banner shrinks onto the base scale. Frames between 1.2 and 1.0 and between 0.8
				// and 0.1 change nothing.
				if (m_fShowWinTime < 1.0f && m_fShowWinTime > 0.8f)
				{
					float fScale = 5.0f * ((m_fShowWinTime - 0.8f) / 0.4f) + m_fWinInitScale;
					m_ImageTongguan.m_bVisible = true;
					m_ImageTongguan.SetScale(fScale);
				}
				else if (m_fShowWinTime < 0.1f && m_fShowWinTime > 0.0f)
				{
					float endTime = 0.2f;

					// With endTime 0.2, the factor is 0.5 at t=0.1 and approaches 1 as t
					// approaches 0. The scale goes from 1.25 toward 1.0, and the mask alpha goes
					// from 1.0 toward 0.8.
					Vector2 vCenterPos = Vector2.Lerp(m_vWinCenterPos, m_vWinInitPos, (1 - m_fShowWinTime / endTime));
					float fScale = Mathf.Lerp(m_fWinInitScale, 1.0f, (1 - m_fShowWinTime / endTime));
					m_effectWin.SetWorldPosition(vCenterPos.x, vCenterPos.y);
					m_effectWin.SetScale(fScale);

					m_ImageTongguan.SetWorldPosition(vCenterPos.x + m_vWinOffSet1.x, vCenterPos.y + m_vWinOffSet1.y);
					m_ImageTongguan.SetScale(fScale);

					m_ImageTongguanBG.SetWorldPosition(vCenterPos.x + m_vWinOffSet2.x, vCenterPos.y + m_vWinOffSet2.y);
					m_ImageTongguanBG.SetScale(fScale);
					m_uiPanel.m_MaskColor.a = fScale * 0.8f;

					m_uiPanel.SetObjectVisible("effect_halo", true);
				}
				else if (m_fShowWinTime < 0)
				{
					// This runs on the one frame where the decrement takes the time below zero,
					// because the outer check keeps later frames out. Every object is made
					// visible, so slots at or beyond m_nItemCount have to be hidden again.
					for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; i++)
					{
						UIObject item = m_uiPanel.m_ObjectCollection.m_ListObject[i];
						if (item != null)
						{
							item.SetVisible(true);
						}
					}

					for (int i = 0; i < 3; i++)
					{
						if (i >= m_nItemCount)
						{
							m_icon[i].SetVisible(false);
							m_num[i].SetVisible(false);
						}
					}

					// Snaps to the exact layout positions and scale 1, since the last lerp frame
					// may have stopped short of them.
					m_effectWin.SetWorldPosition(m_vWinInitPos.x, m_vWinInitPos.y);
					m_effectWin.SetScale(1.0f);

					m_ImageTongguan.SetWorldPosition(m_vWinInitPos.x + m_vWinOffSet1.x, m_vWinInitPos.y + m_vWinOffSet1.y);
					m_ImageTongguan.SetScale(1.0f);

					m_ImageTongguanBG.SetWorldPosition(m_vWinInitPos.x + m_vWinOffSet2.x, m_vWinInitPos.y + m_vWinOffSet2.y);
					m_ImageTongguanBG.SetScale(1.0f);

					//设置弟子武将
					m_objRole.SetVisible(true);
					m_objRole.m_bChangeAnim = false;
					// The role model uses the player's current renderer. The win clip is set only
					// if loading produced a render instance.
					m_objRole.Load(ObjectManager.m_RoleObject.m_ObjectRender.m_uForceRenderer, true, 0);
                    m_objRole.UpdateEquipEffect(Partner.GetChengHaoEffectLevel((int)RoleInfo.m_uTPLevel, RoleInfo.m_uDefindID));
					if (m_objRole.m_RenderInstance != null)
					{
						m_objRole.m_strInitAnimName = "win";
					}
				}
				return;
			}
		}
        // Set once, on the first frame that does not return early: either before ShowStarResult or
        // after the animation has ended.
        if(m_fStartTime == 0.0f)
            m_fStartTime = GameRoot.m_fTimeSinceGameStart;
	}

	void OnClickExit()
	{
        // A value above 0 means a start time was recorded. Exiting needs more than 1.5 s since
        // then.
        if (m_fStartTime > 0.0f && GameRoot.m_fTimeSinceGameStart - m_fStartTime > 1.5f)
        {
            BattleManager.Stop();
            IGameUI<StarBattleWin>.Close(false);
        }
	}

    internal void ShowStarResult(System.Collections.Generic.List<OneReward> RewardList, string strDesc = "")
    {
        // A null or empty list leaves m_nItemCount at 0, so the reveal hides all three slots.
        if (RewardList != null && RewardList.Count > 0)
		{
            for (int i = 0; i < 3; i++)
			{
                bool bFind = false;
                if (i < RewardList.Count)
				{
					uint itemID = RewardList[i].defineid;
                    uint itemNum = RewardList[i].count;
                    uint itemType = RewardList[i].RewardType;
                    Item.Config itemConfig = RewardManager.GetRewardItem((RewardManager.ERewardType)itemType, itemID);

					if (itemConfig != null)
					{
                        bFind = true;
                        m_num[i].SetText("X" + itemNum);
                        m_icon[i].LoadItem(itemConfig, true);
					}
				}
                // Slots past the end of the list, or whose reward config lookup fails, are hidden.
                if (bFind == false)
				{
					m_icon[i].SetVisible(false);
					m_num[i].SetVisible(false);
				}
            }

            // This can exceed 3, but only the first three entries are shown.
            m_nItemCount = RewardList.Count;
		}
        if (strDesc == "")
            m_des.SetText(StringManager.GetString("STAR_SUCCESS_TIPS"));
        else
            m_des.SetText(strDesc);
        m_bStartAnim = true;
	}

	private UIPanel m_uiPanel = null;
    private UIText m_des = null;
    private UIText[] m_num = new UIText[3];
    private UIIcon[] m_icon = new UIIcon[3];

    private UIObject3D m_objRole = null;

    private UIObject3D m_effectWin = null;
    private UIImage m_ImageTongguan = null;//通关
    private UIImage m_ImageTongguanBG = null;//通关背景
    private int m_nItemCount = 0;

    private bool m_bStartAnim = false;
    /// <summary>
    /// Animation countdown in seconds. The visible phases run from 1.0 to 0.8 and from 0.1 to 0.
    /// </summary>
    private float m_fShowWinTime = 1.2f;
	private float m_fStartTime = 0.0f;
    private float m_fWinInitScale = 1.5f;
	private Vector2 m_vWinInitPos = Vector2.zero;
	/// <summary>
	/// Screen centre, taken from the UI manager's dimensions when the panel object is constructed.
	/// </summary>
	private Vector2 m_vWinCenterPos = new Vector2(UIManager.m_fScreenWidth * 0.5f, UIManager.m_fScreenHeight * 0.5f);
    private Vector2 m_vWinOffSet1 = Vector2.zero;
    private Vector2 m_vWinOffSet2 = Vector2.zero;
}

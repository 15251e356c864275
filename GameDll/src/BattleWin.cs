/*
 * Shows the battle victory panel. OnCreate builds the panel and the role model, plays the victory
 * sound and zeroes the counters. ShowBattleResult fills in the star text and the item slots, and
 * starts three animations that OnUpdate advances every frame. The experience bar replays the gain
 * starting from the pre-battle level and progress. The two reward numbers count up from zero over
 * NUM_ANIM_TIME seconds, and up to three star effects play one at a time from the m_listEffect
 * queue. OnClickExit stops the battle and closes the panel only after that queue is empty.
 */
using System.Collections.Generic;

class BattleWin : IGameUI<BattleWin>
{
    /// <summary>
    /// Each frame a counter adds target / NUM_ANIM_TIME * frame time, so it reaches its target in
    /// about 1.5 seconds whatever the target is.
    /// </summary>
    internal const float NUM_ANIM_TIME = 1.5f;

	UIPanel		m_uiPanel = null;

    UIImage m_imageMoney1 = null;
    UIImage m_imageMoney2 = null;
	UIText		m_txtMoney1 = null;
	UIText		m_txtMoney2 = null;

	UIProgress	m_uiProgress = null;
	UIText		m_TextExp = null;
	UIText		m_TextLevel = null;
    UIText m_TextLevelDesc = null;

    /// <summary>
    /// m_uProgressLevel and m_fProgressExp hold the level and in-level experience the bar shows
    /// right now. m_fAddExp is the experience still waiting to be fed into the bar.
    /// </summary>
    uint m_uProgressLevel = 0;
    float m_fProgressExp = 0.0f; // 当前进度条上的经验值
    float m_fAddExp = 0.0f;
    float m_fCurrentExp;

    float m_fCurrentCoin;

    /// <summary>
    /// Game time at which the next queued star effect plays. 0 means nothing has been scheduled
    /// yet.
    /// </summary>
    float m_fDelayTime = 0.5f;
    float m_fTime = 0;

    List<UIObject3D> m_listEffect = new List<UIObject3D>();

    /// <summary>
    /// Targets for the two count-up labels. A nonzero value means that counter is still running,
    /// and it is set back to 0 once reached.
    /// </summary>
    uint m_uTargetExp;
    uint m_uTargetCoin;

	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/battle_win.xml");

		m_uiPanel.m_bEventInRect = true;
		m_uiPanel.m_SpaceCallBack = OnClickExit;

		m_uiProgress = (UIProgress)m_uiPanel.GetObject("jingyantiao");
		m_TextExp = (UIText)m_uiPanel.GetObject("textexp");
        m_TextLevelDesc = (UIText)m_uiPanel.GetObject("txt_pingjia");

        UIObject3D uiObj = (UIObject3D)m_uiPanel.GetObject("juesemoxing");
        uiObj.m_bChangeAnim = false;
		uiObj.Load(ObjectManager.m_RoleObject.m_ObjectRender.m_uForceRenderer, true);
        uiObj.UpdateEquipEffect(Partner.GetChengHaoEffectLevel((int)RoleInfo.m_uTPLevel, RoleInfo.m_uDefindID));
        // The "win" animation is only set when the role model has a render instance.
        if (uiObj.m_RenderInstance != null)
            uiObj.m_strInitAnimName = "win";

		m_TextLevel = (UIText)m_uiPanel.GetObject("rolelevel");
		m_TextLevel.SetText(RoleInfo.m_uLevel.ToString());

        m_imageMoney1 = (UIImage)m_uiPanel.GetObject("image_huobi1");
        m_imageMoney2 = (UIImage)m_uiPanel.GetObject("image_huobi2");
        m_txtMoney1 = (UIText)m_uiPanel.GetObject("txt_huobi1");
		m_txtMoney2 = (UIText)m_uiPanel.GetObject("txt_huobi2");

		AudioManager.Play("audio/yinxiao_zhandoushengli.wav.audio", false);

		// With both targets at zero, OnUpdate leaves the reward labels alone until
		// ShowBattleResult sets them.
		m_fCurrentExp = 0;
		m_fCurrentCoin = 0;
		m_uTargetExp = 0;
		m_uTargetCoin = 0;
	}
	
	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}
	
	internal override void OnUpdate()
	{
		if (m_listEffect.Count > 0)
		{
			// The m_fTime > 0 check keeps effects from playing before ShowStarLevel has scheduled
			// the first one. Each effect that plays schedules the next one m_fDelayTime later.
			if (m_fTime > 0 && m_fTime < GameRoot.m_fTimeSinceGameStart)
			{
				m_fTime = GameRoot.m_fTimeSinceGameStart + m_fDelayTime;
				m_listEffect[0].LoadUIEffect(5);
				m_listEffect.RemoveAt(0);
			}
		}

        if (m_fAddExp > 0.0f)
        {
            uint uViewLevel = 0;
            uint uViewExp = 0;

            // The step is uLevelExp * frame time, so the bar fills one whole level per second. For
            // example, with 200 needed at 60 fps it moves about 3.3 per frame, and the last step
            // is clamped to what remains in m_fAddExp.
            uint uLevelExp = (uint)LevelExp.GetLevelExp((int)m_uProgressLevel + 1);
            if (uLevelExp > 1)
            {
                float uAddExp = uLevelExp * GameRoot.m_fTimeSinceLastFrame;
                if (uAddExp > m_fAddExp)
                {
                    uAddExp = m_fAddExp;
                    m_fAddExp = 0;
                }
                else
                {
                    m_fAddExp -= uAddExp;
                }
                // Carries any overflow across level-ups. For example, 190 of 200 plus a step of 20
                // gives one more level with 10 left over. The loop stops if the next level's
                // requirement is 0.
                m_fProgressExp += uAddExp;

                // 真实的等级已经计算出来了， 这边是一个过场动画
                while (uLevelExp > 0 && m_fProgressExp >= uLevelExp)
                {
                    m_fProgressExp -= uLevelExp;
                    m_uProgressLevel++;
                    uLevelExp = (uint)LevelExp.GetLevelExp((int)m_uProgressLevel + 1);
                }

                uViewLevel = m_uProgressLevel;
                uViewExp = (uint)m_fProgressExp;
            }
            else
            {
                // If the level table gives 0 or 1, the animation is skipped and the bar jumps
                // straight to the role's real level and experience.
                m_fAddExp = 0;

                uViewLevel = RoleInfo.m_uLevel;
                uViewExp = RoleInfo.m_uExp;
            }

            m_TextLevel.SetText(uViewLevel.ToString());

            //设置进度条
            uint expNeed = (uint)LevelExp.GetLevelExp((int)uViewLevel + 1);

            // Progress is clamped to 1. When expNeed is 0 the full bar is shown, which avoids
            // dividing by zero.
            if (uViewExp < expNeed)
            {
                m_uiProgress.SetValue((float)uViewExp / expNeed);
            }
            else
            {
                m_uiProgress.SetValue(1.0f);
            }
        }

        if (m_uTargetExp != 0)
        {
            float fAddValue = m_uTargetExp / NUM_ANIM_TIME * GameRoot.m_fTimeSinceLastFrame;
            if (fAddValue == 0.0f)
            {
                fAddValue = 1.0f;
            }

            m_fCurrentExp += fAddValue;
            uint uCurrentExp = (uint)m_fCurrentExp;
            // The float accumulator can overshoot, so the shown value is clamped to the target,
            // which also ends the counter.
            if (uCurrentExp >= m_uTargetExp)
            {
                uCurrentExp = m_uTargetExp;
                m_uTargetExp = 0;
            }

            m_txtMoney1.SetText(uCurrentExp.ToString());
        }

        if (m_uTargetCoin != 0)
        {
            float fAddValue = m_uTargetCoin / NUM_ANIM_TIME * GameRoot.m_fTimeSinceLastFrame;
            if (fAddValue == 0.0f)
            {
                fAddValue = 1.0f;
            }
            m_fCurrentCoin += fAddValue;
            uint uCurrentCoin = (uint)m_fCurrentCoin;
            if (uCurrentCoin >= m_uTargetCoin)
            {
                uCurrentCoin = m_uTargetCoin;
                m_uTargetCoin = 0;
            }
            m_txtMoney2.SetText(uCurrentCoin.ToString());
        }
	}

	void OnClickExit()
	{
		// Exit is ignored while star effects are still queued.
		if (m_listEffect.Count == 0)
		{
			BattleManager.Stop();
			Close();
		}
	}

	void OnClickItemIcon()
	{
		// UserData is the Item.Config attached to the icon in ShowBattleResult.
		Item.Config itemInfo = (Item.Config)UIManager.m_pSender.m_UserData;
		IGameUI<UIItemInfo>.Instance().showItemInfoLayer(itemInfo, 1, 0);
	}

    void ShowStarLevel(uint nStarLevel)
    {
        // Queues at most 3 star effects, named stareffect1 to stareffect3. The first one plays
        // m_fDelayTime after this call.
        for (int i = 0; i < nStarLevel && i < 3; i++)
        {
            UIObject3D temp = (UIObject3D)m_uiPanel.GetObject("stareffect" + (i + 1));
			m_listEffect.Add(temp);
        }

		m_fTime = GameRoot.m_fTimeSinceGameStart + m_fDelayTime;
    }

    internal void ShowBattleResult(uint uStar, uint uExp, uint uCoin, List<DupResultItems> listItem)
    {
        if (uStar != 0)
        {
            // The text key is chosen by star count, and 0 stars clears the text.
            m_TextLevelDesc.SetText(StringManager.GetString("DUP_WIN_STAR" + uStar));
        }
        else
        {
            m_TextLevelDesc.Clear();
        }

		m_fCurrentExp = 0;
		m_fCurrentCoin = 0;
		m_uTargetExp = uExp;
		m_uTargetCoin = uCoin;
		m_txtMoney1.SetText("0");
		m_txtMoney2.SetText("0");

        m_TextExp.SetText("+" + uExp);
        m_uProgressLevel = RoleInfo.m_uLevel;
        m_fAddExp = uExp;

        // 算出真正的经验信息
        uint uNextTotalExp = RoleInfo.m_uExp;
        // Walks back from the role's current level and experience to where it stood before the
        // gain. For example, at level 5 with 30 experience after gaining 100, where GetLevelExp(5)
        // is 200: 100 > 30 leaves 70 and level 4, and then 200 - 70 gives a start at level 4 with
        // 130. OnUpdate then adds 100 to reach level 5 with 30.
        while (uExp > uNextTotalExp && m_uProgressLevel != 0)
        {
            uExp -= uNextTotalExp;

            uNextTotalExp = (uint)LevelExp.GetLevelExp((int)m_uProgressLevel);
            m_uProgressLevel--;

            if (uNextTotalExp == 0)
            {
                break;
            }
        }

        // Without a level-up this simply subtracts the gain: 150 experience after gaining 100
        // gives a start at 50 on the same level.
        if (uNextTotalExp >= uExp)
        {
            uNextTotalExp -= uExp;
        }

        m_fProgressExp = uNextTotalExp;

        //显示奖励物品
        if (listItem != null)
        {
            // Slots are filled as iconwupin1, iconwupin2 and so on, and filling stops at the first
            // reward that cannot be resolved.
            int i = 0;
            for (; i < listItem.Count; i++)
            {
                Item.Config itemInfo = RewardManager.GetRewardItem((RewardManager.ERewardType)listItem[i].RewardType, listItem[i].DefineID);
                if (itemInfo == null)
                {
                    break;
                }

                UIIcon itemIcon = (UIIcon)m_uiPanel.GetObject("iconwupin" + (i + 1));
                if (itemIcon != null)
                {
                    itemIcon.LoadItem(itemInfo, true);
                    itemIcon.m_pCallBack = OnClickItemIcon;
                    itemIcon.m_UserData = itemInfo;
                }

                UIText txtNumber = (UIText)m_uiPanel.GetObject("numwupin" + (i + 1));
                if (txtNumber != null)
                {
                    txtNumber.SetText(listItem[i].Count.ToString());
                }
            }

            // 清空没用的数据
            i = listItem.Count;
            // Hides the slots from index listItem.Count onward until the panel has no icon with
            // the next name.
            while (true)
            {
                UIIcon itemIcon = (UIIcon)m_uiPanel.GetObject("iconwupin" + (i + 1));
                if (itemIcon == null)
                {
                    break;
                }

                itemIcon.SetVisible(false);
                m_uiPanel.SetObjectVisible("wupin" + (i + 1), false);
                m_uiPanel.SetObjectVisible("numwupin" + (i + 1), false);

                i++;
            }
        }

        // The star queue is started last, after the text and slots are filled.
        ShowStarLevel(uStar);
    }
}

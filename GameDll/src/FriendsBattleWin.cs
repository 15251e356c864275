/*
 * Shows the victory screen after a friend battle. A short intro pops the clear banner at the
 * screen centre, then slides the win effect and its two banner images back to their laid-out
 * places, after which the rest of the panel and the player's model appear. OnCreate records the
 * effect's laid-out position and each banner's offset from it, moves the group to the centre at
 * scale 1.5, and hides everything else. OnUpdate drives the intro from the m_fShowWinTime
 * countdown, ShowWin fills the reward list, and exiting is blocked until the countdown has run
 * out.
 */
using System.Collections.Generic;

class FriendsBattleWin : IGameUI<FriendsBattleWin>
{
    UIPanel m_uiPanel = null;
    UIList m_listReward = null;
    UIObject3D m_objRole = null;
    UIObject3D m_effectWin = null;
    UIImage m_ImageTongguan = null;
    UIImage m_ImageTongguanBG = null;
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/chatBattlewin.xml");
        m_uiPanel.m_bEventInRect = true;
        // The space key goes to OnClickExit, which does nothing until the intro has finished.
        m_uiPanel.m_SpaceCallBack = OnClickExit;

        m_objRole = (UIObject3D)m_uiPanel.GetObject("juesemoxing", UIObject.UIObjectType.Object3D);
        m_listReward = (UIList)m_uiPanel.GetObject("list_rewards", UIObject.UIObjectType.List);

        m_effectWin = (UIObject3D)m_uiPanel.GetObject("cbeffect", UIObject.UIObjectType.Object3D);
        // The effect's layout position is saved as the end point of the slide before the effect is
        // moved to the centre.
        m_effectWin.GetWorldPosition(out m_vWinInitPos.x, out m_vWinInitPos.y);
        m_effectWin.SetWorldPosition(m_vWinCenterPos.x, m_vWinCenterPos.y);
        m_effectWin.SetScale(m_fWinInitScale);

        m_ImageTongguan = (UIImage)m_uiPanel.GetObject("tongguan", UIObject.UIObjectType.Image);
        // Banner offsets are stored relative to the effect, so the three objects move as one group
        // wherever the effect is placed.
        m_ImageTongguan.GetWorldPosition(out m_vWinOffSet1.x, out m_vWinOffSet1.y);
        m_vWinOffSet1.x -= m_vWinInitPos.x;
        m_vWinOffSet1.y -= m_vWinInitPos.y;

        m_ImageTongguan.SetScale(m_fWinInitScale);
        m_ImageTongguan.SetWorldPosition(m_vWinCenterPos.x + m_vWinOffSet1.x, m_vWinCenterPos.y + m_vWinOffSet1.y);

        m_ImageTongguanBG = (UIImage)m_uiPanel.GetObject("tongguan_bg", UIObject.UIObjectType.Image);
        m_ImageTongguanBG.GetWorldPosition(out m_vWinOffSet2.x, out m_vWinOffSet2.y);
        m_vWinOffSet2.x -= m_vWinInitPos.x;
        m_vWinOffSet2.y -= m_vWinInitPos.y;

        m_ImageTongguanBG.SetScale(m_fWinInitScale);
        m_ImageTongguanBG.SetWorldPosition(m_vWinCenterPos.x + m_vWinOffSet2.x, m_vWinCenterPos.y + m_vWinOffSet2.y);

        // The banner itself appears at the start of the pop phase, and the other hidden objects
        // appear only when the intro ends.
        for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; ++i)
        {
            UIObject obj = m_uiPanel.m_ObjectCollection.m_ListObject[i];
            if (obj.m_strName != "cbeffect" && obj.m_strName != "tongguan_bg")
            {
                obj.SetVisible(false);
            }
        }

        m_bStartAnim = true;
        AudioManager.Play("audio/yinxiao_zhandoushengli.wav.audio", false);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate()
    {
        if (m_bStartAnim)
        {
            // Phases by remaining time: above 1.0 nothing changes, 1.0 to 0.8 pops the banner, 0.8
            // to 0.1 holds, below 0.1 slides the group home, and the frame on which the countdown
            // goes negative lays out the final screen.
            if (m_fShowWinTime > 0)
            {
                m_fShowWinTime -= UnityEngine.Time.deltaTime;
                float fScale;
                if (m_fShowWinTime < 1 && m_fShowWinTime > 0.8f)
                {
                    // Scale shrinks from 4.0 at t=1.0 to 1.5 at t=0.8, since (1.0-0.8)/0.4*5+1.5 =
                    // 4.0.
                    fScale = (m_fShowWinTime - 0.8f) / 0.4f * 5 + m_fWinInitScale;
                    m_ImageTongguan.m_bVisible = true;
                    m_ImageTongguan.SetScale(fScale);
                }
                else if (m_fShowWinTime < 0.1f && m_fShowWinTime > 0)
                {
                    // The factor is 1 - t/0.2, running from 0.5 at t=0.1 to 1 at t=0; for example,
                    // t=0.05 gives 0.75, a scale of 1.125 and a mask alpha of 0.9.
                    UnityEngine.Vector2 pos = UnityEngine.Vector2.Lerp(m_vWinCenterPos, m_vWinInitPos, 1 - m_fShowWinTime / 0.2f);
                    fScale = UnityEngine.Mathf.Lerp(m_fWinInitScale, 1f, 1 - m_fShowWinTime / 0.2f);
                    m_effectWin.SetWorldPosition(pos.x, pos.y);
                    m_effectWin.SetScale(fScale);

                    m_ImageTongguan.SetWorldPosition(pos.x + m_vWinOffSet1.x, pos.y + m_vWinOffSet1.y);
                    m_ImageTongguan.SetScale(fScale);

                    m_ImageTongguanBG.SetWorldPosition(pos.x + m_vWinOffSet2.x, pos.y + m_vWinOffSet2.y);
                    m_ImageTongguanBG.SetScale(fScale);

                    m_uiPanel.m_MaskColor.a = fScale * 0.8f;
                    m_uiPanel.SetObjectVisible("effect_halo", true);
                }
                else if (m_fShowWinTime < 0)
                {
                    for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; ++i)
                    {
                        UIObject obj = m_uiPanel.m_ObjectCollection.m_ListObject[i];
                        if (obj != null)
                        {
                            obj.SetVisible(true);
                        }
                    }

                    // Snaps the group exactly to its laid-out place and scale 1, because the slide
                    // ends before its factor reaches 1.
                    m_effectWin.SetWorldPosition(m_vWinInitPos.x, m_vWinInitPos.y);
                    m_effectWin.SetScale(1f);

                    m_ImageTongguan.SetWorldPosition(m_vWinInitPos.x + m_vWinOffSet1.x, m_vWinInitPos.y + m_vWinOffSet1.y);
                    m_ImageTongguan.SetScale(1f);

                    m_ImageTongguanBG.SetWorldPosition(m_vWinInitPos.x + m_vWinOffSet2.x, m_vWinInitPos.y + m_vWinOffSet2.y);
                    m_ImageTongguanBG.SetScale(1f);

                    m_objRole.SetVisible(true);
                    m_objRole.m_bChangeAnim = false;
                    // Loads the player's current model into the 3D slot; the win animation is set
                    // only if a render instance exists.
                    m_objRole.Load(ObjectManager.m_RoleObject.m_ObjectRender.m_uForceRenderer, true, 0);
                    m_objRole.UpdateEquipEffect(Partner.GetChengHaoEffectLevel((int)RoleInfo.m_uTPLevel, RoleInfo.m_uDefindID));
                    if (m_objRole.m_RenderInstance != null)
                    {
                        m_objRole.m_strInitAnimName = "win";
                    }
                }
            }
        }
    }

    void OnClickExit()
    {
        if (m_fShowWinTime > 0)
        {
            return;
        }
        BattleManager.Stop();
        Close();
    }

    /// <summary>
    /// Adds one list line per reward; a reward with no item config keeps its line but hides the
    /// icon and count.
    /// </summary>
    internal void ShowWin(List<OneReward> listRewards)
    {
        for (int i = 0; i < listRewards.Count; ++i)
        {
            OneReward cReward = listRewards[i];
            UIList.Element element = m_listReward.AddLine(0, false, true, -1);
            UIIcon uiIcon = (UIIcon)element.m_Collection.GetObject("icon_item", UIObject.UIObjectType.Icon);
            UIText uiText = (UIText)element.m_Collection.GetObject("txt_count", UIObject.UIObjectType.Text);


            Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)cReward.RewardType, cReward.defineid);
            if (rewardItem != null)
            {
                int nCount = (int)cReward.count;
                uiIcon.LoadItem(rewardItem);
                // rewardItem and nCount are declared inside the loop, so each click handler
                // captures its own reward's values.
                uiIcon.m_pCallBack = delegate()
                {
                    OnClickItem(rewardItem, nCount);
                };
                uiText.SetText("x" + nCount);
            }
            else
            {
                uiIcon.SetVisible(false);
                uiText.SetVisible(false);
            }
        }
        m_listReward.AdjustSize();
        // Scrolling is enabled only when there are more than four rewards.
        m_listReward.m_bRollEnable = listRewards.Count > 4;
        m_bStartAnim = true;
    }

    void OnClickItem(Item.Config item, int nCount)
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(item, nCount);
    }

    bool m_bStartAnim = false;
    /// <summary>
    /// Intro countdown in seconds, lowered by OnUpdate and checked by OnClickExit.
    /// </summary>
    float m_fShowWinTime = 1.2f;
    float m_fWinInitScale = 1.5f;

    UnityEngine.Vector2 m_vWinInitPos = UnityEngine.Vector2.zero;
    /// <summary>
    /// Screen centre, computed from the UIManager screen size when the instance is constructed.
    /// </summary>
    UnityEngine.Vector2 m_vWinCenterPos = new UnityEngine.Vector2(UIManager.m_fScreenWidth * 0.5f, UIManager.m_fScreenHeight * 0.5f);
    UnityEngine.Vector2 m_vWinOffSet1 = UnityEngine.Vector2.zero;
    UnityEngine.Vector2 m_vWinOffSet2 = UnityEngine.Vector2.zero;
}

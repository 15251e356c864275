/*
 * Shows the result screen after a Nianshou battle: damage dealt, rank change, the player's model
 * in its win pose, and up to six reward slots that slide in from the right. OnCreate hides every
 * slot and sets up the panel. ShowBattleResult then fills the texts and records one ItemIcon per
 * shown reward. OnUpdate starts a clock on its second call and animates those icons from it;
 * pressing space exits once more than two seconds have passed on that clock.
 */
using UnityEngine;
using System.Collections.Generic;

class ActivityNianshouResult : IGameUI<ActivityNianshouResult>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiActivityNianshouFightResult.xml");

        // Slots are numbered 1 to 6 in the panel, and all start hidden until their reward slides
        // in.
        for(int i = 1; i < 7; i ++)
        {
            m_uiPanel.SetObjectVisible("wupin" + i, false);
            m_uiPanel.SetObjectVisible("iconwupin" + i, false);

            m_uiPanel.SetObjectVisible("instance_exp" + i, false);
            m_uiPanel.SetObjectVisible("numwupin" + i, false);
        }

        

        m_uiProgress = (UIProgress)m_uiPanel.GetObject("jingyantiao", UIObject.UIObjectType.Progress);

        m_damageNum = (UIText)m_uiPanel.GetObject("damage_num", UIObject.UIObjectType.Text);
        m_txt_rank_old = (UIText)m_uiPanel.GetObject("txt_rank_old", UIObject.UIObjectType.Text);
        m_txt_rank_cur = (UIText)m_uiPanel.GetObject("txt_rank_cur", UIObject.UIObjectType.Text);

        UIObject3D roleObj = (UIObject3D)m_uiPanel.GetObject("juesemoxing", UIObject.UIObjectType.Object3D);
        roleObj.m_bChangeAnim = false;
        // Uses the current role's renderer so the model matches the player.
        roleObj.Load(ObjectManager.m_RoleObject.m_ObjectRender.m_uForceRenderer);
        if (roleObj.m_RenderInstance != null)
        {
            roleObj.m_strInitAnimName = "win";
        }
        m_uiPanel.m_bEventInRect = true;
        m_uiPanel.m_SpaceCallBack = OnClickExit;

        AudioManager.Play("audio/yinxiao_zhandoushengli.wav.audio");
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// State of one animated reward slot; m_instance_shuangbei is shown for rewards that come after
    /// the battle rewards.
    /// </summary>
    class ItemIcon
    {
        public Item.Config m_Item;
        public UIImage m_BG = null;
        public UIIcon m_Icon = null;
        public UIText m_Count = null;
        public UIImage m_instance_shuangbei = null;
        public bool m_killItem_Bool = false;
    }

    internal override void OnUpdate()
    {
        moveIcons();
        // m_fStartTime starts at -1: the first update moves it to 0, and the second stores the
        // current time, which then anchors the icon animation and the exit delay.
        if(m_fStartTime < 0)
        {
            m_fStartTime = 0;
        }
        else if(m_fStartTime == 0)
        {
            m_fStartTime = GameRoot.m_fTimeSinceGameStart;
        }
    }

    void moveIcons()
    {
        float t = GameRoot.m_fTimeSinceGameStart - m_fStartTime;
        // Icons wait 0.9 seconds after the start time before moving.
        UpdateAnimIcon(t - 0.9f);
    }

    void UpdateAnimIcon(float fTime)
    {
        if (fTime < 0)
            return;

        // Outside the 0 to 2 second window the icons stay where they were last placed.
        if (fTime > 2)
            return;

        int count = m_ListItemIcon.Count;
        for (int i = 0; i < count; i++)
        {
            ItemIcon itemIcon = m_ListItemIcon[i];

            // Each icon starts 0.1 s after the previous one and slides for 0.1 s; t is inverted so
            // 1 means half a screen width to the right and 0 the final place. Example: icon 2 at
            // fTime 0.25 gives (0.25 - 0.2) / 0.1 = 0.5, so it sits a quarter screen width right.
            float t = (fTime - 0.1f * i) / 0.1f;
            if (t < 0)
                t = 0;

            if (t > 1)
                t = 1;
            t = 1 - t;
            itemIcon.m_BG.SetVisible(true);
            itemIcon.m_Count.SetVisible(true);
            itemIcon.m_Icon.SetVisible(true);

            if (m_fight_listItem != null)
            {
                for (int k = 0; k < m_fight_listItem.Count; k++)
                {
                    Item.Config backItem = RewardManager.GetRewardItem((RewardManager.ERewardType)m_fight_listItem[k].RewardType, m_fight_listItem[k].defineid);
                    if (backItem == null)
                    {
                        break;
                    }
                }
            }

            // Positions past the battle reward count belong to the kill rewards, which
            // ShowBattleResult appends after them.
            if (i >= m_NianShouBattleData.BattleReward.Count)
            {
                itemIcon.m_instance_shuangbei.SetVisible(true);
            }

            SetObjectPos(itemIcon.m_BG, t);
            SetObjectPos(itemIcon.m_Count, t);
            SetObjectPos(itemIcon.m_Icon, t);
            SetObjectPos(itemIcon.m_instance_shuangbei, t);
        }
    }

    internal void ShowBattleResult(SC_NianShou_Battle data)
    {
        m_NianShouBattleData = data;
        m_damageNum.SetText(GameCommon.changeWan(data.hurtNum));
        // Rank 0 shows the HALLOFFAME_7 text alone; a now-rank above the old rank shows old, arrow
        // and new; any other case shows only the current rank.
        if(data.nowrank == 0)
        {
            m_txt_rank_old.SetVisible(true);
            m_uiPanel.SetObjectVisible("image_jiantou", false);
            m_txt_rank_cur.SetVisible(false);
            m_uiPanel.SetObjectVisible("mingcits", false);
            m_uiPanel.SetObjectVisible("mingcits_2", true);
            m_txt_rank_old.SetText(string.Format(StringManager.GetString("HALLOFFAME_7")));
        }
        else if(data.nowrank > data.oldrank)
        {
            m_txt_rank_old.SetVisible(true);
            m_uiPanel.SetObjectVisible("image_jiantou", true);
            m_txt_rank_cur.SetVisible(true);
            m_uiPanel.SetObjectVisible("mingcits", true);
            m_uiPanel.SetObjectVisible("mingcits_2", false);
            m_txt_rank_old.SetText(data.oldrank.ToString());
            m_txt_rank_cur.SetText(data.nowrank.ToString());
        }
        else
        {
            m_txt_rank_old.SetVisible(true);
            m_uiPanel.SetObjectVisible("image_jiantou", false);
            m_txt_rank_cur.SetVisible(false);
            m_uiPanel.SetObjectVisible("mingcits", false);
            m_uiPanel.SetObjectVisible("mingcits_2", true);
            m_txt_rank_old.SetText( data.nowrank.ToString());
        }

        List<OneReward> total_list = new List<OneReward>();
        List<OneReward> battleReward = data.BattleReward;
        List<OneReward> killReward = data.KillReward;
        // Kill rewards, when present, follow the battle rewards, and UpdateAnimIcon relies on that
        // order to mark them.
        if (killReward != null)
        {
            total_list.AddRange(battleReward);
            total_list.AddRange(killReward);
        }
        else
        {
            total_list.AddRange(battleReward);
        }

        m_fight_listItem = total_list;

        for (int k = 0; k < total_list.Count; k++)
        {
            Item.Config backItem = RewardManager.GetRewardItem((RewardManager.ERewardType)total_list[k].RewardType, total_list[k].defineid);
            // The first reward with no item config stops the loop, so neither it nor any later
            // reward gets a slot.
            if (backItem == null)
            {
                break;
            }
            UIIcon icon = (UIIcon)m_uiPanel.GetObject("iconwupin" + (k + 1), UIObject.UIObjectType.Icon);
            UIText num = (UIText)m_uiPanel.GetObject("numwupin" + (k + 1), UIObject.UIObjectType.Text);
            UIImage image = (UIImage)m_uiPanel.GetObject("wupin" + (k + 1), UIObject.UIObjectType.Image);
            UIImage instance_bg = (UIImage)m_uiPanel.GetObject("instance_exp" + (k + 1), UIObject.UIObjectType.Image);
            if (icon != null && num != null && image != null)
            {
                // The count is written onto the config so OnClickItemIcon can pass it to the item
                // info view.
                backItem.m_uCount = total_list[k].count;
                icon.LoadItem(backItem);
                icon.m_pCallBack = OnClickItemIcon;
                icon.m_UserData = backItem;
                num.SetText("x" + total_list[k].count);
                image.SetVisible(false);
                icon.SetVisible(false);
                num.SetVisible(false);
                instance_bg.SetVisible(false);
                ItemIcon item = new ItemIcon();
                item.m_BG = image;
                item.m_Icon = icon;
                item.m_Count = num;
                item.m_Item = backItem;
                item.m_instance_shuangbei = instance_bg;
                m_ListItemIcon.Add(item);
            }
        }
    }

    private void SetObjectPos(UIObject obj, float t)
    {
        // t = 0 puts the object at its initial x; t = 1 shifts it right by half the screen width.
        obj.SetPosition(obj.m_fInitX + ((UIManager.m_fScreenWidth / 2) * t), obj.m_fInitY);
    }

    private void OnClickItemIcon()
    {
        Item.Config select = (Item.Config)UIManager.m_pSender.m_UserData;
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(select, (int)select.m_uCount);
    }

    private void OnClickExit()
    {
        // Exit is ignored until the start time is more than two seconds in the past.
        if (GameRoot.m_fTimeSinceGameStart - m_fStartTime > 2)
        {
            BattleManager.Stop();
            Close();
        }
    }

    private UIPanel m_uiPanel = null;

    private UIProgress m_uiProgress = null;

    private UIText m_TextLevel = null;

    private UIText m_damageNum = null;
    private UIText m_txt_rank_old = null; 
    private UIText m_txt_rank_cur = null; 

    private UIImage m_mingcits = null;

    /// <summary>
    /// -1 means not started; OnUpdate advances it.
    /// </summary>
    private float m_fStartTime = -1;

    private List<ItemIcon> m_ListItemIcon = new List<ItemIcon>();
    private List<OneReward> m_fight_listItem = null;

    private SC_NianShou_Battle m_NianShouBattleData = null;
}

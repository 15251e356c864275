/*
 * Shows a star land's boss challenge panel. showZhanLingStarInfo looks up the land's exploit
 * record, and showStar uses it to fill the title, boss name, dialogue, description, required
 * power, star marker, boss model and up to three rewards. OnCreate binds the widgets by name and
 * stops with a log message if a required one is missing. OnUpdate calls fangDaSuoXiao each frame,
 * which pulses the font scale of the boss name and dialogue. The challenge button sends the stored
 * land id to StarManage, so showZhanLingStarInfo has to run before the button is pressed.
 */
using System;
using UnityEngine;

class UIStarZhanLing : IGameUI<UIStarZhanLing>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uistargongzhan.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uistargongzhan.xml is error");
            return;
        }

        // Widget names must match those in ui/uistargongzhan.xml. A missing required widget stops
        // OnCreate early, leaving the later fields and callbacks unset.
        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_title = (UIText)m_uiPanel.GetObject("title", UIObject.UIObjectType.Text);
        m_name = (UIText)m_uiPanel.GetObject("bossName", UIObject.UIObjectType.Text);
        m_des = (UIText)m_uiPanel.GetObject("star_des", UIObject.UIObjectType.Text);
        m_chat = (UIText)m_uiPanel.GetObject("chat", UIObject.UIObjectType.Text);
        m_fight = (UIText)m_uiPanel.GetObject("zhanli", UIObject.UIObjectType.Text);
        m_fire = (UIButton)m_uiPanel.GetObject("tiaozhan", UIObject.UIObjectType.Button);
        m_renWu = (UIObject3D)m_uiPanel.GetObject("renwu", UIObject.UIObjectType.Object3D);
        m_zhanDouLi = (UIText)m_uiPanel.GetObject("zhandoiuli", UIObject.UIObjectType.Text);
        m_JingLi = (UIText)m_uiPanel.GetObject("jingli", UIObject.UIObjectType.Text);

        if (m_closeUi == null || m_title == null || m_name == null || m_des == null || m_chat == null ||
            m_fight == null || m_fire == null || m_renWu == null || m_zhanDouLi == null)
        {
            Debug.Log("ui/uistargongzhan.xml is error");
            return;
        }

        string strawards = "";
        // Three reward slots are bound, named icon_0 to icon_2 with matching num_ and name_ texts;
        // showStar fills slot i from reward group i.
        for (int i = 0; i < 3; ++i)
        {
            strawards = "icon_" + i;
            m_awards[i] = (UIIcon)m_uiPanel.GetObject(strawards, UIObject.UIObjectType.Icon);

            strawards = "num_" + i;
            m_awardsNum[i] = (UIText)m_uiPanel.GetObject(strawards, UIObject.UIObjectType.Text);

            strawards = "name_" + i;
            m_awardsName[i] = (UIText)m_uiPanel.GetObject(strawards, UIObject.UIObjectType.Text);
            if (m_awards[i] == null || m_awardsNum[i] == null || m_awardsName[i] == null)
            {
                Debug.Log("ui/uistargongzhan.xml is error");
                return;
            }
        }

        // Six star images, star_image_0 to star_image_5, are bound; showStar shows only the one
        // for the current land.
        for (int i = 0; i < 6; ++i)
        {
            strawards = "star_image_" + i;
            m_starImage[i] = (UIImage)m_uiPanel.GetObject(strawards, UIObject.UIObjectType.Image);
        }

        m_ChatWidth = m_chat.m_fWidth;
        m_ChatHight = m_chat.m_fHeight;
        m_nameHight = m_name.m_fHeight;
        m_nameWidth = m_name.m_fWidth;


        m_fire.m_pCallBack = onFireClick;
        m_closeUi.m_pCallBack = OnClickClose;
        // Power and energy are written once at creation from RoleInfo. The power figure goes
        // through changeWan, and energy is shown over a fixed 30.
        m_zhanDouLi.SetText("#cff9c01" + StringManager.GetString("ARENA_POWER") + ":#C " + GameCommon.changeWan(RoleInfo.m_uFight));
        m_JingLi.SetText(RoleInfo.m_uEnergy + "/" + 30);

  
    }

    protected override void OnDestroy()
    {
        m_renWu.Destroy();
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        fangDaSuoXiao();
    }
    void OnClickClose()
    {
        Close(false);
    }

    internal void showZhanLingStarInfo(StarLandInfo landInfo)
    {
      
        // The exploit record is found by land id; when none exists, showStar is not called and the
        // panel stays unfilled.
        m_landInfo = landInfo;
        m_starExploitInfo = StarManage.getStarExploitInfoByIdx(landInfo.m_landid);
        if (m_starExploitInfo == null || landInfo == null)
        {
            return;
        }

        showStar();

    
    }

    void onFireClick()
    {
        // Pressing challenge while guide step xingqiukaicai06 is current completes guide 39 before
        // the challenge request is sent.
        if (GuideManager.IsCurrentGuide("xingqiukaicai06"))
        {
            GuideManager.CompleteGuide(39);
        }

        StarManage.tiaoZhanStar(m_landInfo.m_landid);
    }

    void showStar()
    {

        m_title.SetText("#cfdeb27"+StringManager.GetString("STAR_NAME_" + m_landInfo.m_landid));
        m_name.SetText(GameCommon.GetQualityColor(m_starExploitInfo.m_boss_quilty) + m_starExploitInfo.m_boss_name);
        m_chat.SetText(m_starExploitInfo.m_boss_chat);
        m_des.SetText(StringManager.GetString("STAR_JIANJIE_" + m_starExploitInfo.m_des_id));

        // The required power takes the #cff0000 prefix when it exceeds the player's power and
        // #c2ae626 otherwise. A boss needing 5000 against a player with 4000 therefore shows in
        // the first colour.
        if (m_starExploitInfo.m_fire > RoleInfo.m_uFight)
        {
            m_fight.SetText("#cff0000" + m_starExploitInfo.m_fire);
        }
        else
        {
            m_fight.SetText("#c2ae626" + m_starExploitInfo.m_fire);
        }

        // All six markers are hidden, then the one at m_landid - 1 is shown, so land ids are
        // expected to run from 1 to 6.
        for (int i = 0; i < 6; ++i)
        {
            m_starImage[i].SetVisible(false);
        }
        m_starImage[m_landInfo.m_landid-1].SetVisible(true);

        Partner.Config partner = Partner.GetPartnerItem(m_starExploitInfo.m_boss_id);
        if (partner != null)
        {
            m_renWu.Load(partner.m_uModelID);
        }
        // Reward groups are separated by ';' and each group's fields by '-'; fields 0, 1 and 2 are
        // read as type, id and count. Group i goes to slot i, so at most three groups fit. A group
        // with fewer than three fields, or with no matching item, leaves its slot untouched.
        string[] awardGrps = m_starExploitInfo.m_awards.Split(';');//物品类型-（装备模型id-耐久-星级||道具id）-数量 
        for (int i = 0; i < awardGrps.Length; ++i)
        {
            string[] awards = awardGrps[i].Split('-');
            if (awards.Length < 3)
            {
                continue;
            }

            uint rewardId = Convert.ToUInt32(awards[1]);
            uint count = Convert.ToUInt32(awards[2]);
            uint type = Convert.ToUInt32(awards[0]);
            Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, rewardId);
            if (rewardItem != null)
            {
                m_awardsNum[i].SetText("X" + count);

                m_awards[i].LoadItem(rewardItem);
                // type and count are declared inside the loop, so each icon's callback keeps its
                // own reward's values rather than the last group's.
                m_awards[i].m_pCallBack = delegate() { this.onAwardClick(type, rewardItem.m_uID, count); };


                m_awardsName[i].SetText(rewardItem.m_strName);
            }
        }

    }


    /// <summary>
    /// The reward type is passed in but not read here; details come from Item.GetItem by id alone.
    /// </summary>
    void onAwardClick(uint type, uint id, uint count)
    {
        Item.Config item = Item.GetItem(id);
        if (item != null)
        {
            UIItemInfo.Instance().showItemInfoLayer(item, (int)count, 0);
        }
    }

    void fangDaSuoXiao()
    {
        // Time accumulates, and one step is taken per 0.075 s. Subtracting the interval rather
        // than zeroing it carries leftover time into the next step.
        m_runTime += GameRoot.m_fTimeSinceLastFrame;
        if (m_runTime < 0.075)
        {
            return ;
        }
        m_runTime = m_runTime - 0.075f;
        // m_scale bounces between 0 and 0.1 in 0.005 steps, so the text scale 1 - m_scale swings
        // between 0.9 and 1.0. Starting at 0.1 it first decreases, growing the text from 0.9 to
        // 1.0 over about 20 steps, or 1.5 s.
        if (m_scale >= 0.1)
        {
            m_isBIgOrSmall = false;
        }
        else if (m_scale <= 0)
        {
            m_isBIgOrSmall = true;
        }
        if (m_isBIgOrSmall)
        {
            m_scale += 0.005f;
        }
        else
        {
            m_scale -= 0.005f;
        }
         float sclaeback = 1 - m_scale;
         m_chat.SetFontScale(sclaeback);
         m_name.SetFontScale(sclaeback);
         // Queues the panel for a mesh rebuild after the font scale change.
         UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    private UIPanel m_uiPanel = null;
    private UIButton m_closeUi = null;
    private UIText m_title = null;
    private UIText m_name = null;
    private UIText m_des = null;
    private UIText m_chat = null;
    private UIObject3D m_renWu = null;
    private UIIcon[] m_awards = new UIIcon[3];
    private UIText[] m_awardsNum = new UIText[3];
    private UIText[] m_awardsName = new UIText[3];
    private UIText m_fight = null;
    private UIButton m_fire = null;
    private UIText m_zhanDouLi = null;
    private UIText m_JingLi = null;
    private UIImage[] m_starImage = new UIImage[6];
    private StarLandInfo m_landInfo = null;
    private StarExploitInfo m_starExploitInfo = null;
    /// <summary>
    /// m_runTime, m_scale and m_isBIgOrSmall carry the pulse state of fangDaSuoXiao between frames.
    /// </summary>
    private float m_runTime = 00f;
    private float m_scale = 0.1f;
    private bool m_isBIgOrSmall = false;
    float m_ChatWidth = 0f;
    float m_ChatHight = 0f;
    float m_nameWidth = 0f;
    float m_nameHight = 0f;
}

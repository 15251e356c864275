/*
 * Shows the cross-server war result screen with the player's score, rank, tokens and diamonds,
 * plus up to three top-ranked players. OnCreate loads the panel, wires the buttons, caches widget
 * references and then calls ShowInfo. ShowInfo reads its data from the static fields of
 * ServiceWarManager and RoleInfo. Button handlers open other screens through IGameUI instances or
 * GameUIManager. OnDestroy releases the panel.
 */
using UnityEngine;

class UIServiceWarOver1
    : IGameUI<UIServiceWarOver1>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiservice_war_over1.xml");

        m_uiPanel.SetCallBack("btn_close", OnButtonClose);
        m_uiPanel.SetCallBack("btn_rule", OnButtonRule);
        m_uiPanel.SetCallBack("btn_rank", OnButtonRank);
        m_uiPanel.SetCallBack("btn_shop", OnButtonShop);
        m_uiPanel.SetCallBack("btn_reward", OnButtonReward);
        m_uiPanel.SetCallBack("btn_backmain", OnButtonBackMain);
        m_uiPanel.SetCallBack("btn_stage", OnButtonStage);

        m_txtMyScore = (UIText)m_uiPanel.GetObject("txt_score", UIObject.UIObjectType.Text);
        m_txtMyRank = (UIText)m_uiPanel.GetObject("txt_rank", UIObject.UIObjectType.Text);
        m_txtZhanPai = (UIText)m_uiPanel.GetObject("txt_zhanpai_num", UIObject.UIObjectType.Text);
        m_txtRankTips = (UIText)m_uiPanel.GetObject("txt_rank_tips", UIObject.UIObjectType.Text);
        m_txtDiamond = (UIText)m_uiPanel.GetObject("txt_diamond", UIObject.UIObjectType.Text);

        m_objShowGirl = (UIObject3D)m_uiPanel.GetObject("3d_showgirl", UIObject.UIObjectType.Object3D);
        // Loads model 24171 into the 3D widget with the same arguments on every creation.
        m_objShowGirl.Load(24171, false, 0);

        // Widget names are 1-based ("image_camp1" to "image_camp3"), while the arrays are 0-based.
        for (int i = 0; i < 3; i++)
        {
            m_imageCamps[i] = (UIImage)m_uiPanel.GetObject("image_camp" + (i + 1), UIObject.UIObjectType.Image);
            m_iconHeads[i] = (UIIcon)m_uiPanel.GetObject("icon_head" + (i + 1), UIObject.UIObjectType.Icon);
            m_txtNames[i] = (UIText)m_uiPanel.GetObject("txt_name" + (i + 1), UIObject.UIObjectType.Text);
            m_txtService[i] = (UIText)m_uiPanel.GetObject("txt_service" + (i + 1), UIObject.UIObjectType.Text);
            m_txtScores[i] = (UIText)m_uiPanel.GetObject("txt_score" + (i + 1), UIObject.UIObjectType.Text);
        }

        ShowInfo();
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate() { }

    // 关闭
    void OnButtonClose()
    {
        // After closing itself, the screen opens the main server-war screen in its place.
        IGameUI<UIServiceWarOver1>.Close();
        IGameUI<UIServiceWarMain>.Instance();
    }
    // 规则
    void OnButtonRule()
    {
        IGameUI<UIHelp>.Instance().showType(HELP_TYPE.SERVICE_WAR1);
    }
    // 本服排行榜
    void OnButtonRank()
    {
        IGameUI<UIServiceWarRank1>.Instance();
    }
    // 商店
    void OnButtonShop()
    {
        // The skip state is set and the UI stack cleared before the shop opens, so the shop is the
        // screen left showing.
        GameUIManager.skipExcludeMain(ESkipType.ESkipType_1);
        GameUIManager.Clear();

        IGameUI<UIShopMain>.Instance().ShowShop(E_SHOP_TYPE.E_SERVICE_WAR);
    }
    // 跨服奖励
    void OnButtonReward()
    {
        IGameUI<UIServiceWarEnc1>.Instance();
    }
    // 返回
    void OnButtonBackMain()
    {
        // Returning to the main UI clears all skip data as well as the open UI.
        GameUIManager.ClearAllSkipData();
        GameUIManager.Clear();
        GameUIManager.ShowMainUI();
    }
    // 跨服据点
    void OnButtonStage()
    {
        IGameUI<UIServiceWarStage>.Instance();
    }
    internal void ShowInfo()
    {
        m_txtMyScore.SetText(StringManager.GetString("SERVICE_WAR_CUR_SCORE") + ":" + ServiceWarManager.m_uScore);
        m_txtZhanPai.SetText(RoleInfo.m_uZhanPai.ToString());
        m_txtDiamond.SetText(GameCommon.changeWan(RoleInfo.m_uDiamond));

        // A rank of 0 means the player is unranked and shows the DUP_RANK_NOMINE string instead of
        // a number.
        if (ServiceWarManager.m_uRank != 0)
            m_txtMyRank.SetText(StringManager.GetString("SERVICE_WAR_CUR_RANK") + ":" + ServiceWarManager.m_uRank);
        else
            m_txtMyRank.SetText(StringManager.GetString("SERVICE_WAR_CUR_RANK") + ":" + StringManager.GetString("DUP_RANK_NOMINE"));
        
        // The tip has three bands. Rank 0 repeats the unranked text. Ranks 1–100 get the
        // highlighted TIPS0 text with the prefix "#cff8105". Ranks above 100 get TIPS1.
        if (ServiceWarManager.m_uRank == 0)
            m_txtRankTips.SetText(StringManager.GetString("SERVICE_WAR_CUR_RANK") + ":" + StringManager.GetString("DUP_RANK_NOMINE"));
        else if (ServiceWarManager.m_uRank <= 100)
            m_txtRankTips.SetText("#cff8105" + string.Format(StringManager.GetString("SERVICE_WAR_RANK_TIPS0"), ServiceWarManager.m_uRank));
        else
            m_txtRankTips.SetText(string.Format(StringManager.GetString("SERVICE_WAR_RANK_TIPS1"), ServiceWarManager.m_uRank));

        for (int i = 0; i < 3; ++i)
        {
            // Slots with no matching entry in m_RankPlayerList are hidden. With two ranked
            // players, only slot 3 is hidden.
            if (i < ServiceWarManager.m_RankPlayerList.Count)
            {
                stKFSortFirstItem tmpItem = ServiceWarManager.m_RankPlayerList[i];
                // An unknown camp value passes an empty string to Load.
                m_imageCamps[i].Load(GetCampRender(tmpItem.camp));
                m_iconHeads[i].Load(tmpItem.icon.ToString(), tmpItem.color, Item.ItemType.Partner, 0);
                m_txtNames[i].SetText(GameCommon.GetQualityColor(tmpItem.name, tmpItem.color));
                m_txtService[i].SetText(ServiceWarManager.GetServerName(tmpItem.gsid, tmpItem.servername));
                m_txtScores[i].SetText(GameCommon.changeWan(tmpItem.jifen));
            }
            else
            {
                m_imageCamps[i].SetVisible(false);
                m_iconHeads[i].SetVisible(false);
                m_txtNames[i].SetVisible(false);
                m_txtService[i].SetVisible(false);
                m_txtScores[i].SetVisible(false);
            }
        }
    }
    // 服务器阵营图
    private string GetCampRender(uint nCamp)
    {
        // Camps 1, 2 and 3 map to three image names; any other value returns an empty string.
        if (nCamp == 1)
            return "zhenying_sheng";
        else if (nCamp == 2)
            return "zhenying_ling";
        else if (nCamp == 3)
            return "zhenying_mo";
        return "";
    }

    UIPanel m_uiPanel = null;
    // 我的得分
    UIText m_txtMyScore = null;
    // 我的名次
    UIText m_txtMyRank = null;
    // 战牌数
    UIText m_txtZhanPai = null;
    // 钻石数
    UIText m_txtDiamond = null;
    // 名次提示
    UIText m_txtRankTips = null;
    UIObject3D m_objShowGirl = null;

    // 服务器阵营
    UIImage[] m_imageCamps = new UIImage[3];
    // 头像
    UIIcon[] m_iconHeads = new UIIcon[3];
    // 角色名称
    UIText[] m_txtNames = new UIText[3];
    // 服务器
    UIText[] m_txtService = new UIText[3];
    // 名次得分
    UIText[] m_txtScores = new UIText[3];
}

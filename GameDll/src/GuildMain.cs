/*
 * Runs the main guild screen: it shows the guild's name, level, declaration, experience bar and
 * the player's currencies, marks building entries that need attention, and routes clicks to other
 * guild screens. OnCreate fetches widgets, copies the starting rectangles of the five hint images
 * and wires callbacks. It then calls UpdateInfo, which ends in setTipTxt choosing which hints are
 * visible. Every frame OnUpdate bobs all five hint images together along a cosine curve measured
 * from those stored rectangles. Most buttons that open another guild screen close this one and
 * pass OnCloseOther, so closing that screen reopens this one.
 */
using UnityEngine;
using System.Collections.Generic;

class GuildMain : IGameUI<GuildMain>
{
    internal UIPanel m_uiPanel = null;

    private UIProgress m_expProgress = null;

    private UIText m_zhanbuTip = null;
    private UIText m_yizhengTip = null;
    private UIText m_fubenTip = null;
    private UIText m_shopTip = null;
    private UIImage m_labaImg = null;

    private UIImage m_zhanbuImg = null;
    private UIImage m_shopImg = null;
    private UIImage m_yztImg = null;
    private UIImage m_fbImg = null;
    private UIImage m_happyGuImg = null;
    private UIImage m_skilImg = null;
    /// <summary>
    /// Resting positions of the five hint images, read once in OnCreate. The animation offsets from
    /// these each frame, not from the images' current rectangles, which it overwrites.
    /// </summary>
    private UIRect m_rectZb;
    private UIRect m_rectSc;
    private UIRect m_rectFb;
    private UIRect m_rectHl;
    private UIRect m_rectJn;

    private UIIcon m_skillImg = null;
    private UIIcon m_happyImg = null;

    /// <summary>
    /// Seconds for one half of the bob cycle, either the move away or the return.
    /// </summary>
    private float m_TotalTime = 2.5f;
    /// <summary>
    /// Distance the hint images travel in each half cycle, in the rectangles' units.
    /// </summary>
    private float m_moveDir_zb = 15f;
    /// <summary>
    /// Time elapsed in the current half cycle, reset to 0 at each turn.
    /// </summary>
    private float m_addTime_zb = 0f;

    /// <summary>
    /// Which half is running: true moves the images from rest to the full offset, and false moves
    /// them back.
    /// </summary>
    private bool m_isUp_zb = true;
    #region override
    protected override void OnCreate()
    {
        //background music
        AudioManager.SetMusic("audio/yinyue_zhucheng.wav.audio");
        m_uiPanel = UIManager.CreatePanel("ui/uijuntuan_main.xml");

        m_expProgress   = (UIProgress)m_uiPanel.GetObject("progressexp", UIObject.UIObjectType.Progress);
        m_zhanbuTip     = (UIText)m_uiPanel.GetObject("tip_zhanbu", UIObject.UIObjectType.Text);
        m_yizhengTip    = (UIText)m_uiPanel.GetObject("tip_yizheng", UIObject.UIObjectType.Text);
        m_fubenTip      = (UIText)m_uiPanel.GetObject("tip_fuben", UIObject.UIObjectType.Text);
        m_shopTip       = (UIText)m_uiPanel.GetObject("tip_shop", UIObject.UIObjectType.Text);

        m_zhanbuImg    = (UIImage)m_uiPanel.GetObject("jt_main_tishi0_1", UIObject.UIObjectType.Image);
        m_shopImg      = (UIImage)m_uiPanel.GetObject("jt_main_tishi1_1", UIObject.UIObjectType.Image);
        m_yztImg       = (UIImage)m_uiPanel.GetObject("jt_main_tishi2", UIObject.UIObjectType.Image);
        m_fbImg        = (UIImage)m_uiPanel.GetObject("jt_main_tishi3_1", UIObject.UIObjectType.Image);
        m_happyGuImg   = (UIImage)m_uiPanel.GetObject("jt_main_tishihappy", UIObject.UIObjectType.Image);
        m_skilImg      = (UIImage)m_uiPanel.GetObject("jt_main_tishiskill", UIObject.UIObjectType.Image);

        m_labaImg = (UIImage)m_uiPanel.GetObject("laba", UIObject.UIObjectType.Image);
         // The values are copied into a new rectangle so the stored values stay fixed while
         // iconMoveScale calls SetRect on the image's own rectangle.
         m_rectZb = new UIRect();
         m_rectZb.m_fLeft = m_zhanbuImg.m_Rect.m_fLeft;
         m_rectZb.m_fRight = m_zhanbuImg.m_Rect.m_fRight;
         m_rectZb.m_fTop = m_zhanbuImg.m_Rect.m_fTop;
         m_rectZb.m_fBottom = m_zhanbuImg.m_Rect.m_fBottom;

         m_rectSc = new UIRect();
         m_rectSc.m_fLeft = m_shopImg.m_Rect.m_fLeft;
         m_rectSc.m_fRight = m_shopImg.m_Rect.m_fRight;
         m_rectSc.m_fTop = m_shopImg.m_Rect.m_fTop;
         m_rectSc.m_fBottom = m_shopImg.m_Rect.m_fBottom;

         m_rectFb = new UIRect();
         m_rectFb.m_fLeft = m_fbImg.m_Rect.m_fLeft;
         m_rectFb.m_fRight = m_fbImg.m_Rect.m_fRight;
         m_rectFb.m_fTop = m_fbImg.m_Rect.m_fTop;
         m_rectFb.m_fBottom = m_fbImg.m_Rect.m_fBottom;

         m_rectHl = new UIRect();
         m_rectHl.m_fLeft = m_happyGuImg.m_Rect.m_fLeft;
         m_rectHl.m_fRight = m_happyGuImg.m_Rect.m_fRight;
         m_rectHl.m_fTop = m_happyGuImg.m_Rect.m_fTop;
         m_rectHl.m_fBottom = m_happyGuImg.m_Rect.m_fBottom;

         m_rectJn = new UIRect();
         m_rectJn.m_fLeft = m_skilImg.m_Rect.m_fLeft;
         m_rectJn.m_fRight = m_skilImg.m_Rect.m_fRight;
         m_rectJn.m_fTop = m_skilImg.m_Rect.m_fTop;
         m_rectJn.m_fBottom = m_skilImg.m_Rect.m_fBottom;

        // Skill and happy-valley entries are icons with their own callback field instead of panel
        // callbacks.
        m_skillImg = (UIIcon)m_uiPanel.GetObject("juntuanjinneg", UIObject.UIObjectType.Icon);
        m_happyImg = (UIIcon)m_uiPanel.GetObject("yuliu", UIObject.UIObjectType.Icon);

        m_skillImg.m_pCallBack = OnClickSkill;
        m_happyImg.m_pCallBack = OnClickHappyValley;



        m_uiPanel.SetCallBack("btnclose", OnClickClose);
        m_uiPanel.SetCallBack("ui_help", OnClickHelp);
        m_uiPanel.SetCallBack("yizhengting", OnClickInfo);
        m_uiPanel.SetCallBack("btnsuipian", OnClickShop);
        m_uiPanel.SetCallBack("btn_rank", OnClickRank);
        m_uiPanel.SetCallBack("zhanbutai", OnClickZhanBuTai);
        m_uiPanel.SetCallBack("juntuanfuben", OnClickFuben);

        // The fashion entry stays visible only when both its level limit and the Dress module
        // allow it; otherwise the button is hidden, though its callback stays set.
        m_uiPanel.SetCallBack("btn_fashion", OnButtonFashion);
        UIButton btn_fashionPanel = (UIButton)m_uiPanel.GetObject("btn_fashion", UIObject.UIObjectType.Button);
        if (!OpenLimit.GetOpen(ModuleOpenType.PlayerFashion) || !ModuleManager.GetModuleState(EModule.Dress))
        {
            btn_fashionPanel.SetVisible(false);
        }
        m_labaImg.m_pCallBack = OnClickLaba;

        // Needs the widgets fetched above, because setTipTxt at its end shows or hides the hint
        // images.
        UpdateInfo();

        // Each time this screen is created, the guild's cached log list is dropped.
        GuildManager.m_loglist = null;

        UIImage img_boss = (UIImage)m_uiPanel.GetObject("jt_biaozhi", UIObject.UIObjectType.Image);
        UIImage img_bg = (UIImage)m_uiPanel.GetObject("jt_kuang", UIObject.UIObjectType.Image);
        // m_uIcon carries two choices: its last two digits pick the frame (1 to 3) and its
        // hundreds pick the emblem (1 to 5). Example: 302 loads frame zjt_juntuandj2 and emblem
        // zjt_biaozhi2. Values outside those cases leave the image as the panel loaded it.
        switch (GuildManager.m_uIcon % 100)
        {
            case 1:
                {
                    img_bg.Load("zjt_juntuandj1");
                }
                break;
            case 2:
                {
                    img_bg.Load("zjt_juntuandj2");
                }
                break;
            case 3:
                {
                    img_bg.Load("zjt_juntuandj3");
                }
                break;
        }
        switch (GuildManager.m_uIcon / 100)
        {
            case 1:
                {
                    img_boss.Load("zjt_biaozhi0");
                }
                break;
            case 2:
                {
                    img_boss.Load("zjt_biaozhi1");
                }
                break;
            case 3:
                {
                    img_boss.Load("zjt_biaozhi2");
                }
                break;
            case 4:
                {
                    img_boss.Load("zjt_biaozhi3");
                }
                break;
            case 5:
                {
                    img_boss.Load("zjt_biaozhi4");
                }
                break;
            default:
                break;
        }

        //显示货币
        List<UIMoneyInfoList.MoneyType> moneyTypeList = new List<UIMoneyInfoList.MoneyType>();
        moneyTypeList.Add(UIMoneyInfoList.MoneyType.E_JUNTUAN);
        moneyTypeList.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        moneyTypeList.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        moneyTypeList.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        // The currency bar is placed at offset 320 across and then given this panel as its parent.
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(moneyTypeList, 320.0f, 0.0f, true);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
    }
    void OnButtonFashion()
    {
        FashionManager.OnOpenFashion();
    }
    /// <summary>
    /// Closes this screen and, if the fashion screen exists, sets that screen's close callback to
    /// reopen this one.
    /// </summary>
    internal void OnOpenFashionBack()
    {
        IGameUI<GuildMain>.Close(false);
        if (IGameUI<UIFashionMainOther>.Instance(false) != null)
        {
            IGameUI<UIFashionMainOther>.Instance(false).m_pCloseCallback = () =>{
                IGameUI<GuildMain>.Instance();
            };
        }
    }
    void OnClickLaba()
    {
        IGameUI<GuildChangeText>.Instance().ShowUI(GuildChangeText.ChangeType.XuanYan);
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    /// <summary>
    /// Runs every frame and drives only the hint-image bob; the arguments passed are the animation
    /// fields themselves.
    /// </summary>
    internal override void OnUpdate()
    {
        iconMoveScale(m_zhanbuImg, m_addTime_zb, m_moveDir_zb, m_isUp_zb, m_rectZb);
    }
    void iconMoveScale(UIImage img, float addTime, float moveDir, bool isUp, UIRect imgRect)
    {
        if (m_zhanbuImg == null)
            return;
        // Elapsed time is clamped to m_TotalTime so the last frame of a half cycle lands exactly
        // on its end point.
        m_addTime_zb += GameRoot.m_fTimeSinceLastFrame;
        if (m_addTime_zb >= m_TotalTime)
        {
            m_addTime_zb = m_TotalTime;
        }
        // Eases from 0 to m_moveDir_zb as the distance times (1 - cos(pi*t/T))/2, which is slow at
        // both ends and fastest midway. With 15 and 2.5 s, t = 1.25 gives 7.5 and t = 2.5 gives
        // 15.
        float scaleY = m_moveDir_zb * (-0.5f * ((float)System.Math.Cos(3.1415927f * m_addTime_zb / m_TotalTime) - 1));
        UIRect rectZb = new UIRect();
        UIRect rectSc = new UIRect();
        UIRect rectFb = new UIRect();
        UIRect rectHl = new UIRect();
        UIRect rectJn = new UIRect();
        // In the first half each top and bottom goes from rest to rest minus the distance. In the
        // second half, rest + scaleY - distance runs from rest minus the distance back to rest, so
        // the two halves join without a jump. Left and right never change.
        if (m_isUp_zb)
        {
            rectZb.m_fLeft = m_rectZb.m_fLeft;
            rectZb.m_fRight = m_rectZb.m_fRight;
            rectZb.m_fTop = m_rectZb.m_fTop - scaleY;
            rectZb.m_fBottom = m_rectZb.m_fBottom - scaleY;

            rectSc.m_fLeft = m_rectSc.m_fLeft;
            rectSc.m_fRight = m_rectSc.m_fRight;
            rectSc.m_fTop = m_rectSc.m_fTop - scaleY;
            rectSc.m_fBottom = m_rectSc.m_fBottom - scaleY;

            rectFb.m_fLeft = m_rectFb.m_fLeft;
            rectFb.m_fRight = m_rectFb.m_fRight;
            rectFb.m_fTop = m_rectFb.m_fTop - scaleY;
            rectFb.m_fBottom = m_rectFb.m_fBottom - scaleY;

            rectHl.m_fLeft = m_rectHl.m_fLeft;
            rectHl.m_fRight = m_rectHl.m_fRight;
            rectHl.m_fTop = m_rectHl.m_fTop - scaleY;
            rectHl.m_fBottom = m_rectHl.m_fBottom - scaleY;

            rectJn.m_fLeft = m_rectJn.m_fLeft;
            rectJn.m_fRight = m_rectJn.m_fRight;
            rectJn.m_fTop = m_rectJn.m_fTop - scaleY;
            rectJn.m_fBottom = m_rectJn.m_fBottom - scaleY;
        }
        else
        {
            rectZb.m_fLeft = m_rectZb.m_fLeft;
            rectZb.m_fRight = m_rectZb.m_fRight;
            rectZb.m_fTop = m_rectZb.m_fTop + scaleY - m_moveDir_zb;
            rectZb.m_fBottom = m_rectZb.m_fBottom + scaleY - m_moveDir_zb;

            rectSc.m_fLeft = m_rectSc.m_fLeft;
            rectSc.m_fRight = m_rectSc.m_fRight;
            rectSc.m_fTop = m_rectSc.m_fTop + scaleY - m_moveDir_zb;
            rectSc.m_fBottom = m_rectSc.m_fBottom + scaleY - m_moveDir_zb;

            rectFb.m_fLeft = m_rectFb.m_fLeft;
            rectFb.m_fRight = m_rectFb.m_fRight;
            rectFb.m_fTop = m_rectFb.m_fTop + scaleY - m_moveDir_zb;
            rectFb.m_fBottom = m_rectFb.m_fBottom + scaleY - m_moveDir_zb;

            rectHl.m_fLeft = m_rectHl.m_fLeft;
            rectHl.m_fRight = m_rectHl.m_fRight;
            rectHl.m_fTop = m_rectHl.m_fTop + scaleY - m_moveDir_zb;
            rectHl.m_fBottom = m_rectHl.m_fBottom + scaleY - m_moveDir_zb;

            rectJn.m_fLeft = m_rectJn.m_fLeft;
            rectJn.m_fRight = m_rectJn.m_fRight;
            rectJn.m_fTop = m_rectJn.m_fTop + scaleY - m_moveDir_zb;
            rectJn.m_fBottom = m_rectJn.m_fBottom + scaleY - m_moveDir_zb;
        }
        // The turn happens after the rectangles are built, so the clamped end frame is still drawn
        // before the timer restarts at 0 in the other direction.
        if (m_addTime_zb >= m_TotalTime)
        {
            if (m_isUp_zb)
            {
                m_isUp_zb = false;
            }
            else
            {
                m_isUp_zb = true;
            }
            m_addTime_zb = 0;
        }
        // All five images take the same offset, and the panel is then passed to
        // UIMeshBuilder.AddBuildMesh after their rectangles change.
        m_shopImg.m_Rect.SetRect(rectSc);
        m_zhanbuImg.m_Rect.SetRect(rectZb);
        m_fbImg.m_Rect.SetRect(rectFb);
        m_happyGuImg.m_Rect.SetRect(rectHl);
        m_skilImg.m_Rect.SetRect(rectJn);
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    /// <summary>
    /// Passed as the close callback to screens opened from here, so closing any of them reopens
    /// this screen.
    /// </summary>
    internal static void OnCloseOther()
    {
        IGameUI<GuildMain>.Instance();
    }

    /// <summary>
    /// Each hint image shows at most one state, taken from the first true check in its chain, and
    /// is hidden when none holds. Of the tip texts, only the council one is ever made visible here;
    /// the others are only hidden.
    /// </summary>
    void setTipTxt()
    {
        // Not having prayed yet outranks an unclaimed prayer reward.
        if (GuildRedManage.CheckIsNotZhanbu())
        {
            m_zhanbuImg.Load("jt_main_zhanbuts");
            m_zhanbuImg.SetVisible(true);
        }
        else if (GuildRedManage.CheckIsZhanbuJiangli())
        {
            m_zhanbuImg.Load("jt_main_jianglits");
            m_zhanbuImg.SetVisible(true);
        }
        else
        {
            m_zhanbuTip.SetVisible(false);
            m_zhanbuImg.SetVisible(false);
        }

        // Pending member applications show the hint only to the master and vice master; other
        // members never see it.
        if (GuildRedManage.CheckHasMemRes())
        {
            //判断军团职位
            if (GuildManager.m_Position == GuildManager.PositionType.Master ||
                GuildManager.m_Position == GuildManager.PositionType.ViceMaster)
            {
                m_yizhengTip.SetText("有申请信息");
                m_yizhengTip.SetVisible(true);
                m_yztImg.SetVisible(true);
            }
            else
            {
                m_yizhengTip.SetVisible(false);
                m_yztImg.SetVisible(false);
            }
        }
        else
        {
            m_yizhengTip.SetVisible(false);
            m_yztImg.SetVisible(false);
        }

        if (GuildRedManage.CheckShopRed())
        {
            m_shopImg.SetVisible(true);
        }
        else
            m_shopImg.SetVisible(false);

        // Priority: clearance reward, then treasure box, then battle in progress.
        if (GuildRedManage.CheckHasTGJL())
        {
            //有通关奖励
            m_fbImg.Load("jt_main_jianglits");
            m_fbImg.SetVisible(true);
        }
        else if (GuildRedManage.CheckHasBox())
        {
            m_fbImg.Load("jt_main_baozangts");
            m_fbImg.SetVisible(true);
        }
        else if(GuildRedManage.CheckIsInBattle())
        {
            m_fbImg.Load("jt_main_gongdats");
            m_fbImg.SetVisible(true);
        }
        else
        {
            m_fubenTip.SetVisible(false);
            m_fbImg.SetVisible(false);
        }
        //军团欢乐谷
        if (GuildRedManage.CheckIsHaveDonateRed())
        {
            // First link of the chain; after it come CheckIsCanApply, CheckIsInDati and
            // CheckIsInDatiBattle, in that order.
            m_happyGuImg.Load("jt_main_jianglits");
            m_happyGuImg.SetVisible(true);
        }
        else if (GuildRedManage.CheckIsCanApply())
        {
            m_happyGuImg.Load("jt_main_juankats");
            m_happyGuImg.SetVisible(true);
        }
        else if (GuildRedManage.CheckIsInDati())
        {
            m_happyGuImg.Load("jt_main_wentaots");
            m_happyGuImg.SetVisible(true);
        }
        else if(GuildRedManage.CheckIsInDatiBattle())
        {
            m_happyGuImg.Load("jt_main_wulvets");
            m_happyGuImg.SetVisible(true);
        }
        else
        {
            m_happyGuImg.SetVisible(false);
        }

        if (GuildRedManage.CheckAllSkillCanLearnOrLvUp())
        {
            m_skilImg.SetVisible(true);
        }
        else
        {
            m_skilImg.SetVisible(false);
        }
    }

    /// <summary>
    /// Reads only current values, so calling it again redraws everything from whatever GuildManager
    /// and RoleInfo hold, hints included.
    /// </summary>
    internal void UpdateInfo()
    {
        m_uiPanel.SetText("txt_biaoti", GuildManager.m_strName);
        m_uiPanel.SetText("jt_level", GuildManager.m_uLevel.ToString());

        m_uiPanel.SetText("text_shuru", GuildManager.m_strXuanyan);

        m_uiPanel.SetText("txtarmyvalue", RoleInfo.m_uJuntuan.ToString());

        m_uiPanel.SetText("txtdreammoney", GameCommon.changeWan(RoleInfo.m_uMoney,100));

        m_uiPanel.SetText("txtdiamondvalue", GameCommon.changeWan(RoleInfo.m_uDiamond, 100));

        // Max experience comes from the config row for the current level. Example: 300 of 1200
        // sets the bar to 0.25 and the text to 300/1200.
        GuildConfig.GuildBaseData node = GuildConfig.GetBaseData(GuildManager.m_uLevel);
        
        float expNum = (float)GuildManager.m_uExp / node.m_maxExp;
        m_uiPanel.SetText("jt_jindu", GuildManager.m_uExp.ToString() + "/" + node.m_maxExp.ToString());
        m_expProgress.SetValue(expNum);

        setTipTxt();
    }

    #endregion

    #region callBackMethod
    /// <summary>
    /// After closing, the guild red dot on the bottom bar is recomputed, if that bar exists, before
    /// navigating back.
    /// </summary>
    void OnClickClose()
    {
        IGameUI<GuildMain>.Close();
        if (IGameUI<MainBottom>.Instance(false) != null)
        {
            IGameUI<MainBottom>.Instance(false).m_guildRed.SetVisible(GuildRedManage.IsShowRed());
        }
        GameUIManager.skipBackExcludeMain();
    }

    void OnClickHelp()
    {
        IGameUI<UIHelp>.Instance(true).showType(HELP_TYPE.GUILD_HELP_MAIN);
    }

    void OnClickInfo()
    {
        // The next screen is opened with OnCloseOther before this one closes.
        IGameUI<GuildInfo>.Instance(true,OnCloseOther);
        IGameUI<GuildMain>.Close();
    }

    void OnClickShop()
    {
        // Here the order is reversed: this screen closes first, then the shop opens on its guild
        // tab and gets OnCloseOther as its close callback.
        IGameUI<GuildMain>.Close();
        IGameUI<UIShopMain>.Instance().ShowShop(E_SHOP_TYPE.E_JUNTUAN);
        IGameUI<UIShopMain>.Instance(false).m_pCloseCallback = OnCloseOther;
    }

    void OnClickRank()
    {
        // Rank opens on top; this screen stays open and passes no close callback.
        IGameUI<GuildRank>.Instance(true);
    }

    void OnClickSkill()
    {
        // Two gates in order: the module switch, then the level limit, whose required level is
        // formatted into the tip.
        if (!ModuleManager.GetModuleState(EModule.GUILDNEWSKILL))
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_NEWTIP2"));
            return;
        }
        if(!OpenLimit.GetOpen(ModuleOpenType.Guild_Skill))
        {
            TipsManage.ShowTips(string.Format(StringManager.GetString("GUILD_NEWTIP5"),OpenLimit.GetOpenLimit(ModuleOpenType.Guild_Skill).m_nOpenLevel));
            return;
        }
        IGameUI<GuildNewSkill>.Instance(true, OnCloseOther).ShowSkillList(true);
        IGameUI<GuildMain>.Close();
    }

    void OnClickZhanBuTai()
    {
        // Only sends the request, with withpraylog set to 1; this screen stays open.
        CS_FactionGetPrayBaseInfo info = new CS_FactionGetPrayBaseInfo();
        info.withpraylog = 1;
        Network.Send(info);
    }

    void OnClickFuben()
    {
        // Only sends the request; this screen stays open.
        CS_FactionGetDupBaseInfo info = new CS_FactionGetDupBaseInfo();
        Network.Send(info);
    }

    void OnClickHappyValley()
    {
        IGameUI<GuildHappyMain>.Instance(true, OnCloseOther);
        IGameUI<GuildMain>.Close();
    }
    #endregion
}

/*
 * Drives the guild activities hub panel, which has three entries: a donation screen, a guild fight
 * and a quiz or strategy activity. OnCreate builds the panel, wires its buttons and greys out
 * entries that are unavailable, using the same module-state and level checks the click handlers
 * repeat before they open anything. Each frame, OnUpdate animates the two hint images and
 * refreshes the guild fight countdown from GuildFightManager. Child panels opened from here get
 * OnCloseOther as their close callback, so closing them reopens this panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton UI reached through IGameUI; its panel and widgets exist only after OnCreate has run.
/// </summary>
internal class GuildHappyMain : IGameUI<GuildHappyMain>
{
    /// <summary>
    /// Close callback handed to child panels opened from OnClickWw; Instance(true) brings this
    /// panel back once the child closes.
    /// </summary>
    internal static void OnCloseOther()
    {
        IGameUI<GuildHappyMain>.Instance(true);
    }

    /// <summary>
    /// Installs GuildMain.OnCloseOther as the close callback only when none is set yet, so a
    /// callback already assigned by whoever opened this panel is kept.
    /// </summary>
    private void OnClickClose()
    {
        if (IGameUI<GuildHappyMain>.Instance(false).m_pCloseCallback == null)
        {
            IGameUI<GuildHappyMain>.Instance(false).m_pCloseCallback = new UIManager.UICallBackDelegate(GuildMain.OnCloseOther);
        }
        IGameUI<GuildHappyMain>.Close(true);
    }

    /// <summary>
    /// Three-step gate: the module switch first, then the guild level against the donation config,
    /// and only then the donate screen. For example, at guild level 3 with limitlv 5, the second
    /// branch shows GUILD_NEWTIP5 with 5 filled in.
    /// </summary>
    private void OnClickJk()
    {
        if (!ModuleManager.GetModuleState(EModule.Juanka))
        {
            string closedTip = StringManager.GetString("GUILD_JKUNOPEN");
            TipsManage.ShowTips(closedTip, 2f, false);
        }
        else if (GuildManager.m_uLevel < GuildManager.m_DonateCfg.limitlv)
        {
            string levelTip = StringManager.GetString("GUILD_NEWTIP5");
            levelTip = string.Format(levelTip, GuildManager.m_DonateCfg.limitlv);
            TipsManage.ShowTips(levelTip, 2f, false);
        }
        else
        {
            GuildManager.OpenDonateUI();
        }
    }

    /// <summary>
    /// Same gate pattern as OnClickJk, but the level rule comes from the OpenLimit entry 0x65 and
    /// not from a guild-level comparison.
    /// </summary>
    private void OnClickJtz()
    {
        if (!ModuleManager.GetModuleState(EModule.GUIDEFIGHT))
        {
            string closedTip = StringManager.GetString("GUILD_JTZUNOPEN");
            TipsManage.ShowTips(closedTip, 2f, false);
        }
        else if (!OpenLimit.GetOpen(0x65))
        {
            string levelTip = StringManager.GetString("GUILD_NEWTIP5");
            // The tip reports the required level from that same 0x65 entry, so the message always
            // matches the check just made.
            int nOpenLevel = (int)OpenLimit.GetOpenLimit(0x65).m_nOpenLevel;
            levelTip = string.Format(levelTip, nOpenLevel);
            TipsManage.ShowTips(levelTip, 2f, false);
        }
        else
        {
            GuildFightManager.OpenGuildFb();
        }
    }

    /// <summary>
    /// The level limit comes from the first entry of m_WenwuBaseConfig, so that table must hold at
    /// least one entry by the time this runs.
    /// </summary>
    private void OnClickWw()
    {
        if (!ModuleManager.GetModuleState(EModule.Wentaowulue))
        {
            string closedTip = StringManager.GetString("GUILD_WWUNOPEN");
            TipsManage.ShowTips(closedTip, 2f, false);
        }
        else if (GuildManager.m_uLevel < GuildHappyGuConfig.m_WenwuBaseConfig[0].m_limitLv)
        {
            string levelTip = StringManager.GetString("GUILD_NEWTIP5");
            levelTip = string.Format(levelTip, GuildHappyGuConfig.m_WenwuBaseConfig[0].m_limitLv);
            TipsManage.ShowTips(levelTip, 2f, false);
        }
        else
        {
            // m_wwType picks the screen to open. Types 0 and 3 open the same not-open panel in
            // mode 0 or 1, type 1 opens the quiz panel, and type 2 opens the strategy UI. Any
            // other value does nothing.
            switch (GuildManager.m_wwType)
            {
                case 0:
                    IGameUI<GuildDatiUnOpen>.Instance(true, new UIManager.UICallBackDelegate(OnCloseOther)).ShowUI(0);
                    // The child panel was given OnCloseOther, so closing this hub here is undone
                    // when the child closes.
                    IGameUI<GuildHappyMain>.Close(false);
                    break;

                case 1:
                    IGameUI<GuildDatiMain>.Instance(true, new UIManager.UICallBackDelegate(OnCloseOther));
                    IGameUI<GuildHappyMain>.Close(false);
                    break;

                case 2:
                    // Unlike the other cases, this hub panel is left open.
                    GuildManager.OpenWulueUI();
                    break;

                case 3:
                    IGameUI<GuildDatiUnOpen>.Instance(true, new UIManager.UICallBackDelegate(OnCloseOther)).ShowUI(1);
                    IGameUI<GuildHappyMain>.Close(false);
                    break;
            }
        }
    }

    protected override void OnCreate()
    {
        this.m_uiPanel = UIManager.CreatePanel("ui/uijuntuan_happymain.xml");
        // The names used here for jt_jk_btn and jt_ww_icon are also used below to fetch them as
        // icons, so one widget both takes the click and is disabled.
        this.m_uiPanel.SetCallBack("btnclose", new UIManager.UICallBackDelegate(this.OnClickClose), UIObject.UIObjectType.TypeMax, null);
        this.m_uiPanel.SetCallBack("jt_jk_btn", new UIManager.UICallBackDelegate(this.OnClickJk), UIObject.UIObjectType.TypeMax, null);
        this.m_uiPanel.SetCallBack("jt_ww_icon", new UIManager.UICallBackDelegate(this.OnClickWw), UIObject.UIObjectType.TypeMax, null);
        this.m_uiPanel.SetCallBack("jt_jtz_icon", new UIManager.UICallBackDelegate(this.OnClickJtz), UIObject.UIObjectType.TypeMax, null);
        this.m_uiPanel.SetCallBack("btn_backmain", new UIManager.UICallBackDelegate(this.OnButtonBackMain), UIObject.UIObjectType.TypeMax, null);
        this.m_timeTxt = (UIText) this.m_uiPanel.GetObject("time_txt", UIObject.UIObjectType.Text);
        this.m_wentao = (UIIcon) this.m_uiPanel.GetObject("jt_ww_icon", UIObject.UIObjectType.Icon);
        this.m_juanka = (UIIcon) this.m_uiPanel.GetObject("jt_jk_btn", UIObject.UIObjectType.Icon);
        this.m_juantuanzhan = (UIIcon) this.m_uiPanel.GetObject("jt_jtz_icon", UIObject.UIObjectType.Icon);
        // These conditions mirror the click handlers' gates, so a greyed icon and the tip it would
        // show agree.
        if (!ModuleManager.GetModuleState(EModule.Wentaowulue) || (GuildManager.m_uLevel < GuildHappyGuConfig.m_WenwuBaseConfig[0].m_limitLv))
        {
            this.m_wentao.SetEnable(false);
        }
        if (!ModuleManager.GetModuleState(EModule.Juanka) || (GuildManager.m_uLevel < GuildManager.m_DonateCfg.limitlv))
        {
            this.m_juanka.SetEnable(false);
        }
        // When the guild fight is unavailable, its 3D model and countdown area are hidden too, not
        // just the icon.
        if (!ModuleManager.GetModuleState(EModule.GUIDEFIGHT) || !OpenLimit.GetOpen(0x65))
        {
            this.m_juantuanzhan.SetEnable(false);
            this.m_uiPanel.SetObjectVisible("3d_xingyuzhengduo", false);
            this.m_uiPanel.SetObjectVisible("time_bgimg", false);
            this.m_timeTxt.SetVisible(false);
        }
        this.m_wenwuTip = (UIImage) this.m_uiPanel.GetObject("jt_wenwu_tishi", UIObject.UIObjectType.Image);
        this.m_jkTip = (UIImage) this.m_uiPanel.GetObject("jt_jk_tishi", UIObject.UIObjectType.Image);
        // Copies the hint images' starting rectangles as fixed baselines. iconMoveScale overwrites
        // m_Rect every frame and offsets from these copies, so they must be taken before any
        // update runs.
        this.m_rectWw = new UIRect();
        this.m_rectWw.m_fLeft = this.m_wenwuTip.m_Rect.m_fLeft;
        this.m_rectWw.m_fRight = this.m_wenwuTip.m_Rect.m_fRight;
        this.m_rectWw.m_fTop = this.m_wenwuTip.m_Rect.m_fTop;
        this.m_rectWw.m_fBottom = this.m_wenwuTip.m_Rect.m_fBottom;
        this.m_rectJk = new UIRect();
        this.m_rectJk.m_fLeft = this.m_jkTip.m_Rect.m_fLeft;
        this.m_rectJk.m_fRight = this.m_jkTip.m_Rect.m_fRight;
        this.m_rectJk.m_fTop = this.m_jkTip.m_Rect.m_fTop;
        this.m_rectJk.m_fBottom = this.m_jkTip.m_Rect.m_fBottom;
        this.SetTipImg();
        List<UIMoneyInfoList.MoneyType> moneyTypes = new List<UIMoneyInfoList.MoneyType>();
        moneyTypes.Add(UIMoneyInfoList.MoneyType.E_JUNTUAN);
        moneyTypes.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        moneyTypes.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        moneyTypes.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        // Currency bar with four entries, positioned with the given offsets and then parented to
        // this panel.
        IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(moneyTypes, 320f, 0f, true);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(this.m_uiPanel);
    }

    /// <summary>
    /// Clears every open game UI, including this one, before showing the main screen.
    /// </summary>
    private void OnButtonBackMain()
    {
        GameUIManager.Clear(null);
        GameUIManager.ShowMainUI();
    }

    protected override void OnDestroy()
    {
        this.m_uiPanel.Destroy();
    }

    /// <summary>
    /// Runs every frame. It first animates the hint images, then rewrites the countdown text.
    /// </summary>
    internal override void OnUpdate()
    {
        this.iconMoveScale(this.m_wenwuTip, this.m_addTime_zb, this.m_moveDir_zb, this.m_isUp_zb, this.m_rectWw);
        if (GuildFightManager.m_FbBaseInfo != null)
        {
            double serverTimeNow = RoleInfo.getServerTimeNow();
            // Both times are truncated to whole seconds before subtracting. For example, nextTime
            // 1000 and server time 940.7 give 1000 - 940 = 60 seconds.
            int leftSeconds = ((int) GuildFightManager.m_FbBaseInfo.nextTime) - ((int) serverTimeNow);
            // A target already in the past hides the countdown, whatever the battle phase.
            if (leftSeconds < 0)
            {
                this.m_uiPanel.SetObjectVisible("time_bgimg", false);
                this.m_timeTxt.SetVisible(false);
            }
            else if (GuildFightManager.m_FbBaseInfo.battleType == 1)
            {
                if (leftSeconds >= 0)
                {
                    this.m_timeTxt.SetText(StringManager.GetString("GUILD_BAOMINGEND1") + GameCommon.GetTimeStringByNum2(leftSeconds));
                }
            }
            else if (GuildFightManager.m_FbBaseInfo.battleType == 2)
            {
                if (leftSeconds >= 0)
                {
                    this.m_timeTxt.SetText(StringManager.GetString("GUILD_FIGHTZHUNBEI1") + GameCommon.GetTimeStringByNum2(leftSeconds));
                }
            }
            else if (GuildFightManager.m_FbBaseInfo.battleType == 3)
            {
                if (leftSeconds >= 0)
                {
                    this.m_timeTxt.SetText(StringManager.GetString("GUILD_FIGHTINGEND1") + GameCommon.GetTimeStringByNum2(leftSeconds));
                }
            }
            else if (GuildFightManager.m_FbBaseInfo.battleType == 0)
            {
                if (leftSeconds >= 0)
                {
                    this.m_timeTxt.SetText(StringManager.GetString("GUILD_QUQINANDZL1") + GameCommon.GetTimeStringByNum2(leftSeconds));
                }
                else
                {
                    this.m_timeTxt.SetVisible(false);
                    this.m_uiPanel.SetObjectVisible("time_bgimg", false);
                }
            }
            else
            {
                this.m_timeTxt.SetVisible(false);
                this.m_uiPanel.SetObjectVisible("time_bgimg", false);
            }
        }
        else
        {
            this.m_uiPanel.SetObjectVisible("time_bgimg", false);
            this.m_timeTxt.SetVisible(false);
        }
    }
    /// <summary>
    /// Moves both hint images together in a repeating eased bounce. Each phase lasts m_TotalTime
    /// seconds, and the direction flips at the end of each phase.
    /// </summary>
    private void iconMoveScale(UIImage img, float addTime, float moveDir, bool isUp, UIRect imgRect)
    {
        if (this.m_wenwuTip != null)
        {
            {
                // Elapsed time is clamped to the phase length so the final frame of a phase lands
                // exactly on its end position, and the next phase starts from there.
                this.m_addTime_zb += GameRoot.m_fTimeSinceLastFrame;
                if (this.m_addTime_zb >= this.m_TotalTime)
                {
                    this.m_addTime_zb = this.m_TotalTime;
                }
                // Cosine easing: offset = amplitude * (1 - cos(pi * t / T)) / 2 runs smoothly from
                // 0 to the amplitude. With T = 2.5 and amplitude 15, t = 1.25 gives 7.5 and t =
                // 2.5 gives 15.
                float offset = this.m_moveDir_zb * (-0.5f * (((float)Math.Cos((double)(3.141593f * this.m_addTime_zb / this.m_TotalTime))) - 1f));
                UIRect rect = new UIRect();
                UIRect rect2 = new UIRect();
                // In the up phase, the top and bottom shift from the baseline to baseline -
                // amplitude.
                if (this.m_isUp_zb)
                {
                    rect.m_fLeft = this.m_rectWw.m_fLeft;
                    rect.m_fRight = this.m_rectWw.m_fRight;
                    rect.m_fTop = this.m_rectWw.m_fTop - offset;
                    rect.m_fBottom = this.m_rectWw.m_fBottom - offset;
                    rect2.m_fLeft = this.m_rectJk.m_fLeft;
                    rect2.m_fRight = this.m_rectJk.m_fRight;
                    rect2.m_fTop = this.m_rectJk.m_fTop - offset;
                    rect2.m_fBottom = this.m_rectJk.m_fBottom - offset;
                }
                else
                {
                    rect.m_fLeft = this.m_rectWw.m_fLeft;
                    rect.m_fRight = this.m_rectWw.m_fRight;
                    // In the other phase, baseline + offset - amplitude runs from baseline -
                    // amplitude back to the baseline, so the motion has no jump at the switch.
                    rect.m_fTop = (this.m_rectWw.m_fTop + offset) - this.m_moveDir_zb;
                    rect.m_fBottom = (this.m_rectWw.m_fBottom + offset) - this.m_moveDir_zb;
                    rect2.m_fLeft = this.m_rectJk.m_fLeft;
                    rect2.m_fRight = this.m_rectJk.m_fRight;
                    rect2.m_fTop = (this.m_rectJk.m_fTop + offset) - this.m_moveDir_zb;
                    rect2.m_fBottom = (this.m_rectJk.m_fBottom + offset) - this.m_moveDir_zb;
                }
                if (this.m_addTime_zb >= this.m_TotalTime)
                {
                    if (this.m_isUp_zb)
                    {
                        this.m_isUp_zb = false;
                    }
                    else
                    {
                        this.m_isUp_zb = true;
                    }
                    this.m_addTime_zb = 0f;
                }
                this.m_wenwuTip.m_Rect.SetRect(rect);
                this.m_jkTip.m_Rect.SetRect(rect2);
                // The panel mesh is rebuilt after the rectangles change, so the new positions get
                // drawn.
                UIMeshBuilder.AddBuildMesh(this.m_uiPanel);
            }
        }
    }

    /// <summary>
    /// Picks which hint image, if any, appears over each entry. The quiz check takes priority over
    /// the strategy check, and a donation reward takes priority over the apply hint. It is called
    /// from OnCreate.
    /// </summary>
    private void SetTipImg()
    {
        if (GuildRedManage.CheckIsInDati())
        {
            this.m_wenwuTip.Load("jt_main_wentaots", false);
            this.m_wenwuTip.SetVisible(true);
        }
        else if (GuildRedManage.CheckIsInDatiBattle())
        {
            this.m_wenwuTip.Load("jt_main_wulvets", false);
            this.m_wenwuTip.SetVisible(true);
        }
        else
        {
            this.m_wenwuTip.SetVisible(false);
        }
        if (GuildRedManage.CheckIsHaveDonateRed())
        {
            this.m_jkTip.Load("jt_main_jianglits", false);
            this.m_jkTip.SetVisible(true);
        }
        else if (GuildRedManage.CheckIsCanApply())
        {
            this.m_jkTip.Load("jt_main_juankats", false);
            this.m_jkTip.SetVisible(true);
        }
        else
        {
            this.m_jkTip.SetVisible(false);
        }
    }

    private UIPanel m_uiPanel = null;
    private UIIcon m_juanka;
    private UIIcon m_wentao;
    private UIIcon m_juantuanzhan;
    private UIImage m_wenwuTip = null;
    private UIImage m_jkTip = null;
    /// <summary>
    /// Length of one animation phase, in seconds.
    /// </summary>
    private float m_TotalTime = 2.5f;
    /// <summary>
    /// Animation travel distance, in the same units as the UIRect edges.
    /// </summary>
    private float m_moveDir_zb = 15f;
    /// <summary>
    /// Time elapsed in the current phase. It resets to 0 at each direction switch.
    /// </summary>
    private float m_addTime_zb = 0f;
    private bool m_isUp_zb = true;
    /// <summary>
    /// Baseline rectangles captured in OnCreate. The animation reads them but never changes them.
    /// </summary>
    private UIRect m_rectWw;
    private UIRect m_rectJk;
    private UIText m_timeTxt;
}

/*
 * Builds the top bar of a stage screen: it loads the panel, binds each button to a handler, and
 * shows or hides buttons, tips and red dots according to OpenLimit gates and manager flags.
 * OnCreate must run before SetType, JudgeZhengZhanRed or RefreshYiShou, because those read the
 * controls it looks up. SetType stores the node type; OnButtonRank later reads it to choose the
 * rank request type. Registered events re-check the jumpLab button on level up and the formation
 * red dot on equipment or fabao refresh. Most buttons open another window after
 * GameUIManager.skipExcludeMain, and some first pass a level or VIP check.
 */
using UnityEngine;
using System;

class FubenStageTop : IGameUI<FubenStageTop>
{
    /// <summary>
    /// Stays at the enum's default value until SetType is called, and decides both which buttons
    /// SetType hides and the Type sent by OnButtonRank.
    /// </summary>
    Duplicate.NodeType m_NodeType;      
    UIPanel m_uiPanel = null;
	//--红点--
    UIImage m_zhengZhanRed = null;
	//--提示--
    UIText  m_guajiTip = null;
    UIButton m_guajiBtn = null;
    UIImage m_gjBg = null;
    UIButton m_zuanjiBtn = null;
    UIImage m_zjBg = null;
    UIImage m_zjRed = null;
    UIButton m_yiShou = null;
    UIImage m_yiShouBg = null;
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/fuben_stage_top.xml");
        m_uiPanel.m_bEventInRect = false;
        //设置按钮的回调,绑定UI上的控件
        m_uiPanel.SetCallBack("rank", OnButtonRank);
        m_uiPanel.SetCallBack("btn_backmain", OnButtonMain);
		m_uiPanel.SetCallBack("btn_jumpLab", OnButtonLab);
        m_uiPanel.SetCallBack("btn_zhenrong", OnButtonZhenrong);
        m_uiPanel.SetCallBack("btn_xingzhan", OnButtonXingzhan);
        m_uiPanel.SetCallBack("guaji", OnButtonGuaji);
        // The button object returned here is kept so SetType can hide it later for non-normal
        // chapters.
        m_guajiBtn = (UIButton)m_uiPanel.SetCallBack("guaji", OnButtonGuaji,UIObject.UIObjectType.Button);
        m_gjBg = (UIImage)m_uiPanel.GetObject("zhenrong_bg2",UIObject.UIObjectType.Image);
        
        m_zhengZhanRed = (UIImage)m_uiPanel.GetObject("red_xingzhan",UIObject.UIObjectType.Image);
        m_guajiTip = (UIText)m_uiPanel.GetObject("guaji_tip",UIObject.UIObjectType.Text);
        
        m_zjBg = (UIImage)m_uiPanel.GetObject("zhenrong_bg3",UIObject.UIObjectType.Image);
        m_zuanjiBtn = (UIButton)m_uiPanel.SetCallBack("zuanji", OnButtonZuanji, UIObject.UIObjectType.Button);
        m_zjRed = (UIImage)m_uiPanel.GetObject("zuanji_red", UIObject.UIObjectType.Image);
        
        m_yiShouBg = (UIImage)m_uiPanel.GetObject("yishou_bg",UIObject.UIObjectType.Image);
        m_yiShou = (UIButton)m_uiPanel.SetCallBack("btn_yishou", OnYiShouClick,UIObject.UIObjectType.Button);
        // Must come after m_yiShouBg and m_yiShou are looked up just above, since RefreshYiShou
        // sets their visibility.
        RefreshYiShou();

        // Gate 93 controls the zuanji button, its background and its red dot together; when the
        // gate is closed all three are hidden.
        if (OpenLimit.GetOpen(93))
        {
            m_zjBg.SetVisible(true);
            m_zuanjiBtn.SetVisible(true);
            //--通知是不是为yes--
            m_zjRed.SetVisible(BioRedManager.CheckIsShowRed());
        }
        else
        {
            m_zjRed.SetVisible(false);
            m_zjBg.SetVisible(false);
            m_zuanjiBtn.SetVisible(false);
        }
        // While gate 84 is closed the tip shows the gate's open level in color markup, e.g. level
        // 30 gives "#cffcf23(30" followed by the localized text.
        if (!OpenLimit.GetOpen(84))
        {
            m_guajiTip.SetVisible(true);
            m_guajiTip.SetText("#cffcf23(" + 
                OpenLimit.GetOpenLimit(84).m_nOpenLevel.ToString()+StringManager.GetString("GUIJIOPEN_TIPS1"));
        }
        else
        {
            m_guajiTip.SetVisible(false);
        }
        // Hidden here, then recomputed by JudgeZhengZhanRed at the end of OnCreate.
        m_zhengZhanRed.SetVisible(false);
        m_uiPanel.SetObjectVisible("btn_jumpLab",OpenLimit.GetOpen(62));
        m_uiPanel.SetObjectVisible("zhenrong_reddot",FormationManager.GetFormationRed());
        // These handlers keep the jumpLab button and the formation red dot current after creation,
        // since OnCreate sets them only once.
        RegEvent(EventManager.EventType.LevelUp, OnLevelUp);
        RegEvent(EventManager.EventType.RefreshEquip, OnEquipChange);
        RegEvent(EventManager.EventType.RefreshFabao, OnEquipChange);
        JudgeZhengZhanRed();
    }
    protected override void OnDestroy()
    {
        // Instance(false) is checked for null before Close, so UIFuncTip is closed only when an
        // instance already exists.
        if (IGameUI<UIFuncTip>.Instance(false) != null)
        {
            IGameUI<UIFuncTip>.Close(false);
        }
        m_uiPanel.Destroy();
    }
    void OnLevelUp()
    {
        m_uiPanel.SetObjectVisible("btn_jumpLab", OpenLimit.GetOpen(62));
    }
    void OnEquipChange()
    {
        m_uiPanel.SetObjectVisible("zhenrong_reddot", FormationManager.GetFormationRed());
    }
    /// <summary>
    /// Only hides controls; for ChapterNormal it leaves the visibility OnCreate set from gate 93
    /// unchanged.
    /// </summary>
    internal void SetType(Duplicate.NodeType nodeType)
    {
        m_NodeType = nodeType;
        if (m_NodeType != Duplicate.NodeType.ChapterNormal)
        {
            m_guajiBtn.SetVisible(false);
            m_gjBg.SetVisible(false);
            m_zjRed.SetVisible(false);
            m_zjBg.SetVisible(false);
            m_zuanjiBtn.SetVisible(false);
        }
    }
    /// <summary>
    /// Request type 1 is sent for ChapterNormal and type 2 for every other node type.
    /// </summary>
    void OnButtonRank()
    {
        CS_DupStarRank msg = new CS_DupStarRank();
        if (m_NodeType == Duplicate.NodeType.ChapterNormal)
        {
            msg.Type = 1;//普通
        }
        else
        {
            msg.Type = 2;//士兵突击
        }
        Network.Send(msg);
    }

    void OnButtonMain()
    {
        //因为阶段的界面是由游戏主界面打开的
        GameUIManager.ClearAllSkipData();
        // Only when the current guide matches is guide 50 completed and guide list 0 started,
        // before the windows close.
        if (GuideManager.IsCurrentGuide("fanhuizhu01"))
        {
            GuideManager.CompleteGuide(50);
            GuideManager.StartGuideList(0);
        }
        if (IGameUI<UIFuncTip>.Instance(false) != null)
        {
            IGameUI<UIFuncTip>.Close(false);
        }
        IGameUI<FubenMain>.Close(false);
        AudioManager.SetMusic("audio/yinyue_zhucheng.wav.audio");
    }
    void OnButtonLab()
    {
        // When the level or VIP check returns false the click ends here and no window opens.
        if (!OpenLimit.TipsLevelOrVipInsufficient(62))
            return;
        // The skip type is recorded before the target window is instanced, in the same order used
        // by every opening handler here.
        GameUIManager.skipExcludeMain(ESkipType.ESkipType_1);
        IGameUI<UIAllQiangHuang>.Instance();
    }
    void OnButtonZhenrong()
    {
        GameUIManager.skipExcludeMain(ESkipType.ESkipType_1);
        IGameUI<UIPartnerConfig>.Instance();
    }
    void OnButtonXingzhan()
    {
        // The xingzhan button is gated on the same id 8 used by JudgeZhengZhanRed for its
        // visibility.
        if (!OpenLimit.TipsLevelOrVipInsufficient(8))
            return;
        GameUIManager.skipExcludeMain(ESkipType.ESkipType_1);
        IGameUI<UIStarMenu>.Instance();
    }
    void OnButtonZuanji()
    {
        //--转到专辑界面--
        BiographyManager.ManualSendData();
    }
    void OnYiShouClick()
    {
        if (!OpenLimit.TipsLevelOrVipInsufficient(8))
            return;
         GameUIManager.skipExcludeMain(ESkipType.ESkipType_1);
         IGameUI<UIAnimalsInComing>.Instance();
    }
    void OnButtonGuaji()
    {
        // The gate is checked again at click time; while it is closed a tip with the open level is
        // shown instead of opening GuajiAffirm.
        if (!OpenLimit.GetOpen(84))
        {
            TipsManage.ShowTips(OpenLimit.GetOpenLimit(84).m_nOpenLevel.ToString()+StringManager.GetString("GUIJIOPEN_TIPS"));
            return;
        }
        IGameUI<GuajiAffirm>.Instance();
    }
    /// <summary>
    /// Can be called from outside to refresh: it hides the dot, sets the xingzhan button and
    /// background by gate 8, and shows the dot only when UIStarMenu.m_ReddotShowFlag is above 0 and
    /// the gate is open.
    /// </summary>
    internal void JudgeZhengZhanRed()
    {
        m_zhengZhanRed.SetVisible(false);
        m_uiPanel.SetObjectVisible("btn_xingzhan",OpenLimit.GetOpen(8));
        m_uiPanel.SetObjectVisible("xingzhan_bg", OpenLimit.GetOpen(8));
        if (UIStarMenu.m_ReddotShowFlag > 0 && OpenLimit.GetOpen(8))
        {
            m_zhengZhanRed.SetVisible(true);
        }
    }

    /// <summary>
    /// Hides both controls first and shows them only when gate 21 is open and either monster record
    /// exists with hp left (curhp &gt; 0, or m_curhp not 0).
    /// </summary>
    internal void RefreshYiShou()
    {
        m_yiShouBg.SetVisible(false);
        m_yiShou.SetVisible(false);
        //--既然开放的话 进去打开一次该界面,无论里面怪死没有死都打开--
        if (OpenLimit.GetOpen(21))
        {
            if ((UIAnimalsBattleManager.m_mySelfMonsterUpCome != null && UIAnimalsBattleManager.m_mySelfMonsterUpCome.curhp > 0)
            || (UIAnimalsBattleManager.m_mySelfMonsterinfo != null && UIAnimalsBattleManager.m_mySelfMonsterinfo.m_curhp != 0))
            {
                m_yiShouBg.SetVisible(true);
                m_yiShou.SetVisible(true);
            }
        }
    }
}

/*
 * Builds and runs the bottom bar of the main screen. OnCreate loads the panel and binds the button
 * callbacks. It hides entries whose open limits are not met, computes the red dots and fills the
 * chat strip from ChatManage's stored messages. Registered game events and network message 827
 * later route back into the red dot and level reward handlers. ChatManage is given this instance
 * at creation and released in OnDestroy. Each frame, OnUpdate advances the looping bag gift tip
 * animation and refreshes the server clock about once a second.
 */
using System.Collections.Generic;
using UnityEngine;

internal class MainBottom : IGameUI<MainBottom>
{
  private UIButton m_BtnChat;
  private UIButton m_BtnBag;
  private UIButton m_BtnHuoban;
  private UIButton m_BtnZhengzhan;
  private UIButton m_BtnZhenrong;
  private UIButton m_BtnFuben;
  private UIButton m_BtnGonghui;
  private UIButton m_BtnOther;
  /// <summary>
  /// Button for the all-strengthen window, shown only when open limit 62 is met.
  /// </summary>
  private UIButton m_allQiangHua;
  private UIButton m_pet;
  private UIButton m_BtnQiNing;
  /// <summary>
  /// Red dot on the "other" button; SetOtherRed shows it whenever UIPopOtherMenu reports at least
  /// one flagged entry.
  /// </summary>
  private UIImage m_imageOtherState;
  /// <summary>
  /// Red dot on the huoban button, driven by RoleItem.m_bPartnerSpEnough after CheckPartnerSp runs.
  /// </summary>
  private UIImage m_imageHuoBanState;

  private UIPanel m_uiPanel = null;
  internal UIImage m_guildRed = null;
  internal UIImage m_petRed = null;

  /// <summary>
  /// Floating bag gift tip that JudgeBagGift animates; it is hidden until OnRefreshCommodityState
  /// finds a gift.
  /// </summary>
  private UIImage m_image_bagTips = null;
  /// <summary>
  /// Countdown in seconds for the bag tip cycle; 0 stops the animation, and a positive value runs
  /// it down from m_image_bagTipsTotalTime.
  /// </summary>
  private float m_image_bagTipsTime = 0;
  /// <summary>
  /// Cycle length: the tip grows while the timer is between 10 and 8.8, holds until 7, is hidden
  /// until 0, then restarts at 10.
  /// </summary>
  private float m_image_bagTipsTotalTime = 10;
  private float m_image_bagTipsTotalTime0 = 8.8f;
  private float m_image_bagTipsTotalTime1 = 7;

  /// <summary>
  /// Full offset in UI units that the tip moves by the end of its grow phase.
  /// </summary>
  private float m_moveDir = 50f;//移动方向
  /// <summary>
  /// Offset reached so far; once it equals m_moveDir, the hold phase stops redrawing the tip.
  /// </summary>
  private float m_currDir = 0f;//当前范围
  /// <summary>
  /// Starting bounds of the bag tip, copied in OnCreate; the animation scales around its centre and
  /// restores it when the tip hides.
  /// </summary>
  private UIRect m_image_rect = null;

  private UIImage m_zrtjImg = null;
  private UIButton m_zrtjBtn = null;
  private UIImage m_zrtjRed = null;

  private UIImage m_ZBDred = null;
  private UIButton m_ZBDbtn = null;

  /// <summary>
  /// Chat records list, not filled in this class; the chat strip instead reads
  /// ChatManage.m_mainChatManage.
  /// </summary>
  internal List<ChatInfo> m_chatInfoList = null;

  private UIImage m_imageChatBg = null;
  private UIImage m_imageChatLine = null;
  private UIText m_textChatTime = null;
  private UIText m_textChatGmt = null;
  internal UIImage m_chatRed = null;
  private UIButton m_sendBtn = null;
  private UIList m_ListCharArea = null;

  /// <summary>
  /// Seconds left before the server time text is redrawn; starting at 0 makes the first
  /// ShowSeverTime call draw at once.
  /// </summary>
  private float m_leftServerTime = 0f;

  /// <summary>
  /// One bottom menu entry grouping its button, title image and red dot so lookups by title name
  /// can reach the matching red dot.
  /// </summary>
  private class BottomMenu
  {
    internal UIImage m_Title;
    internal UIButton m_Icon;
    internal UIImage m_reddot;
  }

  /// <summary>
  /// World positions of one menu entry's parts, captured once in BottomMenuInit in the same order
  /// as m_MenuBottomList.
  /// </summary>
  private class BottomMenuPos
  {
    internal Vector2 m_TitlePos;
    internal Vector2 m_IconPos;
    internal Vector2 m_ReddotPos;
  }


  List<MainBottom.BottomMenu> m_MenuBottomList = new List<MainBottom.BottomMenu>();
  List<MainBottom.BottomMenuPos> m_MenuBottomPosList = new List<MainBottom.BottomMenuPos>();

  /// <summary>
  /// Registers event handlers before loading the panel, then resolves controls and applies open
  /// limit gates before the red dot and chat setup that depends on those controls.
  /// </summary>
  protected override void OnCreate()
  {
    RegEvent(EventManager.EventType.RefreshEquip, OnEquipChange);
    RegEvent(EventManager.EventType.PartnerChange, OnPartnerChange);
    RegEvent(EventManager.EventType.MailChange, OnRefreshState);
    RegEvent(EventManager.EventType.FriendChange, OnRefreshState);
    RegEvent(EventManager.EventType.RefreshFabao, OnFaBaoChange);
    RegEvent(EventManager.EventType.RefreshCommodity, OnRefreshCommodityState);
    RegEvent(EventManager.EventType.LevelUp, OnRefreshLevelUp);
    // Level reward replies from the server arrive as message 827 and are handled by
    // OnUpdateLevelReward.
    Network.Register(827, OnUpdateLevelReward);
    //加载界面
    m_uiPanel = UIManager.CreatePanel("ui/main_bottom.xml");
    m_uiPanel.m_bEventInRect = false;
    m_ListCharArea = m_uiPanel.GetObject("chatarea", UIObject.UIObjectType.List) as UIList;
    m_BtnChat = m_uiPanel.SetCallBack("chat", this.OnButtonChat, UIObject.UIObjectType.Button) as UIButton;
    m_BtnBag = m_uiPanel.SetCallBack("bag", this.OnButtonBag, UIObject.UIObjectType.Button) as UIButton;
    m_BtnHuoban = m_uiPanel.SetCallBack("huoban", this.OnButtonHuoban, UIObject.UIObjectType.Button) as UIButton;
    m_BtnZhengzhan = m_uiPanel.SetCallBack("zhengzhan", this.OnButtonZhengzhan, UIObject.UIObjectType.Button) as UIButton;
    m_BtnZhenrong = m_uiPanel.SetCallBack("zhenrong", this.OnButtonZhenrong, UIObject.UIObjectType.Button) as UIButton;
    m_BtnFuben = m_uiPanel.SetCallBack("fuben", this.OnButtonFuben, UIObject.UIObjectType.Button) as UIButton;
    m_BtnGonghui = m_uiPanel.SetCallBack("gonghui", this.OnButtonGonghui, UIObject.UIObjectType.Button) as UIButton;
    m_BtnOther = m_uiPanel.SetCallBack("other", this.OnButtonOther, UIObject.UIObjectType.Button) as UIButton;
    m_allQiangHua = m_uiPanel.SetCallBack("qianghua", this.OnButtonAllQiangHua, UIObject.UIObjectType.Button) as UIButton;
    m_pet = m_uiPanel.SetCallBack("pet", this.OnClickPet, UIObject.UIObjectType.Button) as UIButton;
    m_BtnQiNing = m_uiPanel.SetCallBack("qining", this.OnClickQiNing, UIObject.UIObjectType.Button) as UIButton;

    var wenziQiNing = m_uiPanel.GetObject("new_main_wenzi_qining", UIObject.UIObjectType.Image) as UIImage;
    var qiNingRed = m_uiPanel.GetObject("image_qining_state", UIObject.UIObjectType.Image) as UIImage;
    // The qining button, its word image and its red dot all follow open limit 79; when open, only
    // the red dot state is computed here.
    if (!OpenLimit.GetOpen(79))
    {
      m_BtnQiNing.SetVisible(false);
      wenziQiNing.SetVisible(false);
      qiNingRed.SetVisible(false);
    }
    else
    {
      var isShow = QlRedManage.CheckIsShowRed();
      qiNingRed.SetVisible(isShow);
    }

    var fashionBtn = m_uiPanel.SetCallBack("btn_fashion", OnButtonFashion, UIObject.UIObjectType.Button) as UIButton;
    var fashionWord = m_uiPanel.GetObject("image_fashion_wenzi", UIObject.UIObjectType.Image) as UIImage;
    // Fashion needs both open limit 94 and the Dress module to be enabled; otherwise its button
    // and word are hidden.
    if (!OpenLimit.GetOpen(94) || !ModuleManager.GetModuleState(EModule.Dress))
    {
      fashionBtn.SetVisible(false);
      fashionWord.SetVisible(false);
    }

    var petWord = m_uiPanel.GetObject("new_main_wenzi_pet", UIObject.UIObjectType.Image) as UIImage;
    // The pet button and its word are always hidden here, and OnClickPet does nothing.
    m_pet.SetVisible(false);
    petWord.SetVisible(false);

    m_image_bagTips = m_uiPanel.GetObject("reddotBag", UIObject.UIObjectType.Image) as UIImage;
    m_image_bagTips.SetVisible(false);
    // Saves the tip's current bounds field by field in a separate UIRect, so JudgeBagGift has a
    // fixed base to scale from and restore to.
    m_image_rect = new UIRect();
    m_image_rect.m_fLeft = m_image_bagTips.m_Rect.m_fLeft;
    m_image_rect.m_fRight = m_image_bagTips.m_Rect.m_fRight;
    m_image_rect.m_fTop = m_image_bagTips.m_Rect.m_fTop;
    m_image_rect.m_fBottom = m_image_bagTips.m_Rect.m_fBottom;

    // The word images under the main buttons get the same handlers as their buttons, so tapping
    // the label also opens the window.
    m_uiPanel.SetCallBack("new_main_wenzi_bag", OnButtonBag);
    m_uiPanel.SetCallBack("new_main_wenzi_huoban", OnButtonHuoban);
    m_uiPanel.SetCallBack("new_main_wenzi_xingzhan", OnButtonZhengzhan);
    m_uiPanel.SetCallBack("new_main_wenzi_zhenrong", OnButtonZhenrong);
    m_uiPanel.SetCallBack("new_main_wenzi_juntuan", OnButtonGonghui);
    m_uiPanel.SetCallBack("new_main_wenzi_qianghua", OnButtonAllQiangHua);

    //有开放限制的话
    m_uiPanel.SetObjectVisible("zhengzhan", OpenLimit.GetOpen(8));
    m_uiPanel.SetObjectVisible("new_main_wenzi_xingzhan", OpenLimit.GetOpen(8));
    m_uiPanel.SetObjectVisible("reddot_2", OpenLimit.GetOpen(8));

    m_uiPanel.SetObjectVisible("new_main_wenzi_juntuan", OpenLimit.GetOpen(24));
    m_uiPanel.SetObjectVisible("gonghui", OpenLimit.GetOpen(24));
    m_uiPanel.SetObjectVisible("gonghui_red", OpenLimit.GetOpen(24));

    m_uiPanel.SetObjectVisible("new_main_wenzi_qianghua", OpenLimit.GetOpen(62));
    m_uiPanel.SetObjectVisible("qianghua", OpenLimit.GetOpen(62));

    // The recommendation entry is shown only when limit 64 is open and the role is below level 45;
    // for example, a level 45 role never sees it.
    m_uiPanel.SetCallBack("btnzrtj", OnButtonZrtj);
    m_zrtjImg = m_uiPanel.GetObject("imgzrtj", UIObject.UIObjectType.Image) as UIImage;
    m_zrtjBtn = m_uiPanel.GetObject("btnzrtj", UIObject.UIObjectType.Button) as UIButton;
    m_zrtjRed = m_uiPanel.GetObject("zrtj_red", UIObject.UIObjectType.Image) as UIImage;
    var zrtjEfc = m_uiPanel.GetObject("image_qining_state_efc", UIObject.UIObjectType.Object3D) as UIObject3D;
    //有开放限制的话
    if (!OpenLimit.GetOpen(64)
    || RoleInfo.m_uLevel >= 45)
    {
      m_zrtjImg.SetVisible(false);
      m_zrtjBtn.SetVisible(false);
      m_zrtjRed.SetVisible(false);
      zrtjEfc.SetVisible(false);
    }
    else
    {
      //功能主界面显示提示
      bool isopen = GuideManager.GuideExist(1000);
      m_zrtjRed.SetVisible(isopen);
      if (isopen)
      {
        zrtjEfc.LoadUIEffect(82, 0);
      }
      else
      {
        zrtjEfc.SetVisible(false);
      }
    }

    m_ZBDred = m_uiPanel.GetObject("image_zhubaodian_state", UIObject.UIObjectType.Image) as UIImage;
    m_ZBDbtn = m_uiPanel.SetCallBack("zhubaodian",OnButtonZhuBaoDian, UIObject.UIObjectType.Button) as UIButton;
    if (!OpenLimit.GetOpen(72))
    {
      m_ZBDbtn.SetVisible(false);
      m_ZBDred.SetVisible(false);
      m_uiPanel.SetObjectVisible("new_main_wenzi_zhubaodian", false);
    }

    m_imageChatBg = m_uiPanel.GetObject("image_chat_bg", UIObject.UIObjectType.Image) as UIImage;
    m_chatRed = m_uiPanel.GetObject("channelgonghuiTips", UIObject.UIObjectType.Image) as UIImage;
    m_guildRed = m_uiPanel.GetObject("gonghui_red", UIObject.UIObjectType.Image) as UIImage;
    m_petRed = m_uiPanel.GetObject("reddot_5", UIObject.UIObjectType.Image) as UIImage;
    m_imageChatLine = m_uiPanel.GetObject("image_chat_line", UIObject.UIObjectType.Image) as UIImage;
    m_textChatTime = m_uiPanel.GetObject("chat_time", UIObject.UIObjectType.Text) as UIText;
    m_textChatGmt = m_uiPanel.GetObject("chat_gmt", UIObject.UIObjectType.Text) as UIText;
    m_sendBtn = m_uiPanel.GetObject("send", UIObject.UIObjectType.Button) as UIButton;
    m_imageOtherState = m_uiPanel.GetObject("image_other_state", UIObject.UIObjectType.Image) as UIImage;
    m_imageHuoBanState = m_uiPanel.GetObject("reddot_1", UIObject.UIObjectType.Image) as UIImage;
    // Without the send button, the method stops here, so the chat visibility, the menu list, the
    // red dots and the chat history are not set up.
    if (m_sendBtn == null)
    {
      Debug.Log("ui/main_bottom.xml is error");
      return;
    }
    // The send button is wired by assigning the callback directly, and it opens the same chat
    // window as tapping a chat line.
    m_sendBtn.m_pCallBack = showChatLayer;

    // All chat strip parts share open limit 41, and HideUnderDirection later toggles the same set.
    m_sendBtn.SetVisible(OpenLimit.GetOpen(41));
    m_ListCharArea.SetVisible(OpenLimit.GetOpen(41));
    m_imageChatBg.SetVisible(OpenLimit.GetOpen(41));
    m_imageChatLine.SetVisible(OpenLimit.GetOpen(41));
    m_textChatTime.SetVisible(OpenLimit.GetOpen(41));
    m_textChatGmt.SetVisible(OpenLimit.GetOpen(41));
    // Hands this instance to ChatManage, and OnDestroy calls deleteMainBottomUi to release it.
    ChatManage.setMainBottomUi(this);
    // BottomMenuInit must run before the red dot methods because OnRefreshCommodityState and
    // OnRefreshState search m_MenuBottomList.
    BottomMenuInit();
    setMainBottonRed();
    SetFormationRed();
    SetRecycleRed();

    // Replays stored messages with time 0, so their scroll updates use position 0 instead of the
    // 0.5 used for newly arriving lines.
    ShowChatContent();

    if (OpenLimit.GetOpen(70))/////超过等级开放
    {
      // The function tip window is created only if it is not already open and NewFuncConfig still
      // has a function to announce.
      if (IGameUI<UIFuncTip>.Instance(false) == null)
      {
        if (NewFuncConfig.GetNextShowFuncData().Count > 0)
        {
          IGameUI<UIFuncTip>.Instance(true);
        }
      }
    }

    RoleDuplicate.UpdateGuideList();

    AddFirstEnterGameTips();


    SetRecordData();//初始化录音

    // Draws the server time once at creation; after that, OnUpdate keeps it current.
    ShowSeverTime();
  }

  private void SetRecordData()
  {
    // The voice SDK is initialised on every platform except the Windows editor.
    if (Application.platform != RuntimePlatform.WindowsEditor)
    {
      ChatManage.InitYaYaSdk();
    }
  }

  private void AddFirstEnterGameTips()
  {
    // The static flag ensures the first-entry tip is queued once per ChatManage lifetime, even if
    // the bottom bar is created again.
    if (!ChatManage.m_firstSystemTips)
    {
      TipsManage.AddTipsInfo(new TipsInfo()
      {
        m_channel = 8,
        m_Content = StringManager.GetString("FIRSTENTERGAMETIPS"),
        m_showTime = 0f
      });

      ChatManage.m_firstSystemTips = true;
    }
  }

  private void OnButtonZrtj()
  {
    // Completes guide 1000 and clears its red dot before opening the window, so the hint does not
    // come back on the next creation.
    if (GuideManager.GuideExist(1000))
    {
      GuideManager.CompleteGuide(1000);
      m_zrtjRed.SetVisible(false);
    }
    IGameUI<UITuijianZr>.Instance(true);
  }

  //装备有变化
  private void OnEquipChange()
  {
    SetRecycleRed();
    SetFormationRed();
  }

  private void OnFaBaoChange()
  {
    SetFormationRed();
  }

  /// <summary>
  /// 伙伴有变化
  /// </summary>
  private void OnPartnerChange()
  {
    SetRecycleRed();
    onRefreshPartnerChange();
  }

  //回收红点
  private void SetRecycleRed()
  {
    // The recycle entry in the other menu gets a red dot when there are surplus low equips,
    // surplus low partners, or both.
    bool bEquip = RoleItem.HasMoreLowEquip();
    bool bPartner = RolePartner.HasMoreLowPartner();
    bool bRed = (bEquip || bPartner) ? true : false;
    UIPopOtherMenu.ShowRedDot(UIPopOtherMenu.MenuType.eRecycling, bRed);
  }

  //阵法红点
  private void SetFormationRed()
  {
    // Formation state drives reddot_3 on this panel, while zhenfa state drives the entry inside
    // the other menu.
    m_uiPanel.SetObjectVisible("reddot_3", FormationManager.GetFormationRed());

    UIPopOtherMenu.ShowRedDot(UIPopOtherMenu.MenuType.eZhenFa, ZhenFaManager.CheckZhenFaState());
  }

  /// <summary>
  /// Resolves the four main buttons from a name table in the column order button, base image, red
  /// dot, title; the loop reads columns 0, 2 and 3.
  /// </summary>
  private void BottomMenuInit()
  {
    // Clearing first keeps the lists at exactly four entries if this runs again.
    m_MenuBottomList.Clear();
    m_MenuBottomPosList.Clear();
    string[,] strtitle = new string[4, 4];
    strtitle[0, 0] = "zhenrong";
    strtitle[0, 1] = "new_main_dipan3";
    strtitle[0, 2] = "reddot_3";
    strtitle[0, 3] = "new_main_wenzi_zhenrong";

    strtitle[1, 0] = "zhengzhan";
    strtitle[1, 1] = "new_main_dipan2";
    strtitle[1, 2] = "reddot_2";
    strtitle[1, 3] = "new_main_wenzi_xingzhan";

    strtitle[2, 0] = "huoban";
    strtitle[2, 1] = "new_main_dipan1";
    strtitle[2, 2] = "reddot_1";
    strtitle[2, 3] = "new_main_wenzi_huoban";

    strtitle[3, 0] = "bag";
    strtitle[3, 1] = "new_main_dipan0";
    strtitle[3, 2] = "reddot_0";
    strtitle[3, 3] = "new_main_wenzi_bag";


    for (int i = 0; i < 4; ++i)
    {
      MainBottom.BottomMenu menu = new MainBottom.BottomMenu();
      UIButton Iocn = m_uiPanel.GetObject(strtitle[i, 0], UIObject.UIObjectType.Button) as UIButton;
      UIImage title = m_uiPanel.GetObject(strtitle[i, 3], UIObject.UIObjectType.Image) as UIImage;
      UIImage reddot = m_uiPanel.GetObject(strtitle[i, 2], UIObject.UIObjectType.Image) as UIImage;
      menu.m_reddot = reddot;
      menu.m_Icon = Iocn;
      menu.m_Title = title;
      m_MenuBottomList.Add(menu);
      MainBottom.BottomMenuPos menuPos = new MainBottom.BottomMenuPos();
      float fx = 0;
      float fy = 0;
      // The world positions of the icon, title and red dot are recorded in matching order in
      // m_MenuBottomPosList.
      Iocn.GetWorldPosition(out fx, out fy);
      menuPos.m_IconPos = new Vector2(fx, fy);
      title.GetWorldPosition(out fx, out fy);
      menuPos.m_TitlePos = new Vector2(fx, fy);
      reddot.GetWorldPosition(out fx, out fy);
      menuPos.m_ReddotPos = new Vector2(fx, fy);
      m_MenuBottomPosList.Add(menuPos);
      // Every menu red dot starts hidden; the refresh methods turn on only the ones they handle.
      reddot.SetVisible(false);
    }
  }

  protected override void OnDestroy()
  {
    // Releases the ChatManage reference before destroying the panel.
    ChatManage.deleteMainBottomUi();
    m_uiPanel.Destroy();
  }

  internal override void OnUpdate()
  {
    JudgeBagGift();
    ShowSeverTime();
  }

  private void ShowSeverTime()
  {
    // Counts down by frame time and, at zero or below, resets to 1, so the clock text updates
    // about once per second.
    m_leftServerTime -= GameRoot.m_fTimeSinceLastFrame;
    if (m_leftServerTime <= 0)
    {
      m_leftServerTime = 1;
      m_textChatTime.SetText(GameCommon.GetServerTimeToString());
    }
  }

  private void JudgeBagGift()
  {
    // A timer of 0 means no gift, so nothing runs; OnRefreshCommodityState starts the cycle by
    // setting the timer to 10.
    if (m_image_bagTipsTime > 0)
    {
      m_image_bagTipsTime -= GameRoot.m_fTimeSinceLastFrame;
      // Grow phase, timer from 10 down to 8.8. t rises from 0 to 1 over 1.2 s, and x eases from 0
      // to 50. For example, a timer of 9.4 gives t = 0.5 and x = 50 × (1 − cos(π/2)) / 2 = 25.
      if (m_image_bagTipsTime >= m_image_bagTipsTotalTime0)
      {
        float t = (m_image_bagTipsTotalTime - m_image_bagTipsTime) / (m_image_bagTipsTotalTime - m_image_bagTipsTotalTime0);//结算ltiem
        float x = m_moveDir * (-0.5f * ((float)System.Math.Cos(System.Math.PI * t) - 1.0f));//结算x距离
        m_currDir = x;
        UIRect newRect = new UIRect();
        float y = m_image_rect.m_fTop + (m_image_rect.m_fBottom - m_image_rect.m_fTop) / 2.0f;
        float x1 = m_image_rect.m_fLeft + (m_image_rect.m_fRight - m_image_rect.m_fLeft) / 2.0f;
        // The rect is the saved bounds scaled by t around their centre and shifted by x on the
        // vertical axis, and alpha follows t, so the tip fades in while it grows and moves.
        newRect.m_fLeft = x1 - t * (m_image_rect.m_fRight - m_image_rect.m_fLeft) / 2.0f;
        newRect.m_fRight = x1 + t * (m_image_rect.m_fRight - m_image_rect.m_fLeft) / 2.0f;
        newRect.m_fTop = y - t * (m_image_rect.m_fBottom - m_image_rect.m_fTop) / 2.0f - x;
        newRect.m_fBottom = y + t * (m_image_rect.m_fBottom - m_image_rect.m_fTop) / 2.0f - x;
        m_image_bagTips.m_Rect.SetRect(newRect);
        m_image_bagTips.SetAlpha(t);
        // Queues the panel for a mesh rebuild so the changed rect and alpha are drawn.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
      }
      else if (m_image_bagTipsTime >= m_image_bagTipsTotalTime1)
      {
        if (m_currDir < m_moveDir)//移动到m_moveDir
        {
          // The expression always equals 1 here, which gives x = 50 × (1 − cos π) / 2 = 50;
          // m_currDir then equals m_moveDir, and later frames skip this block.
          float t = (m_image_bagTipsTotalTime - m_image_bagTipsTotalTime0) / (m_image_bagTipsTotalTime - m_image_bagTipsTotalTime0);//结算ltiem
          float x = m_moveDir * (-0.5f * ((float)System.Math.Cos(System.Math.PI * t) - 1.0f));//结算x距离
          m_currDir = x;
          UIRect newRect = new UIRect();
          float y = m_image_rect.m_fTop + (m_image_rect.m_fBottom - m_image_rect.m_fTop) / 2.0f;
          float x1 = m_image_rect.m_fLeft + (m_image_rect.m_fRight - m_image_rect.m_fLeft) / 2.0f;
          newRect.m_fLeft = x1 - t * (m_image_rect.m_fRight - m_image_rect.m_fLeft) / 2.0f;
          newRect.m_fRight = x1 + t * (m_image_rect.m_fRight - m_image_rect.m_fLeft) / 2.0f;
          newRect.m_fTop = y - t * (m_image_rect.m_fBottom - m_image_rect.m_fTop) / 2.0f - x;
          newRect.m_fBottom = y + t * (m_image_rect.m_fBottom - m_image_rect.m_fTop) / 2.0f - x;
          m_image_bagTips.m_Rect.SetRect(newRect);
          m_image_bagTips.SetAlpha(t);
          UIMeshBuilder.AddBuildMesh(m_uiPanel);
        }
      }
      else if (m_image_bagTipsTime > 0)
      {
        if (m_image_bagTips.m_bVisible)
        {
          m_image_bagTips.SetVisible(false);
          m_image_bagTips.SetAlpha(0);
          m_image_bagTips.m_Rect.SetRect(m_image_rect);
          UIMeshBuilder.AddBuildMesh(m_uiPanel);
        }
      }
      else if (m_image_bagTipsTime <= 0)
      {
        m_image_bagTips.SetVisible(true);
        UIRect newRect = new UIRect();
        newRect.SetSize(0, 0, 0, 0);
        m_image_bagTips.m_Rect.SetRect(newRect);
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
        m_image_bagTips.SetAlpha(0);
        m_image_bagTipsTime = m_image_bagTipsTotalTime;
      }
    }
  }

  private void OnButtonChat()
  {

  }

  private void OnClickPet()
  {

  }
  private void OnClickQiNing()
  {
    IGameUI<UIQiLingMain>.Instance(true);
  }

  #region 等级奖励
  /// <summary>
  ///处理等级奖励领取请求
  /// </summary>
  private void OnLevelTipsClick()
  {
    // The clicked control's user data carries the level tips config. The award string length picks
    // the case: longer than 3 claims or previews the award, shorter than 3 shows the level limit
    // tip, and exactly 3 does nothing.
    LevelTips.Config config = (LevelTips.Config)UIManager.m_pSender.m_UserData;
    if (config != null)
    {
      if (config.m_uawards.Length > 3 && RoleInfo.m_uLevel >= config.m_uLevel)
      {
        CS_LevelReward cs = new CS_LevelReward();
        cs.defineid = (byte)config.m_udefineid;
        Network.Send(cs);
      }
      else if (config.m_uawards.Length > 3 && RoleInfo.m_uLevel < config.m_uLevel)
      {
        // The award string is split on '-' into type, item id and count; for example "1-100-5"
        // previews item 100 of reward type 1 with count 5.
        string[] strreward = config.m_uawards.Split('-');
        if (strreward.Length >= 3)
        {
          uint rewardtype = System.Convert.ToUInt32(strreward[0]);
          uint itemdef = System.Convert.ToUInt32(strreward[1]);
          uint number = System.Convert.ToUInt32(strreward[2]);
          Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardtype, itemdef);
          if (rewardItem != null)
          {
            showAwardsInfo(rewardItem, number);
          }
        }

      }
      else if (config.m_uawards.Length < 3)
      {
        TipsManage.ShowTips(StringManager.GetString("COMPOSE_TIPS_LEVEL_LIMIT"), 2f);
      }
    }
  }

  internal void OnUpdateLevelReward(GaldevioPacket p)
  {
    SC_LevelReward levelReward = new SC_LevelReward(p);
    // An errId below 1 means success; the first three dash-separated fields of the config's award
    // string become one reward entry for the result window.
    if (levelReward != null && levelReward.errId < 1)
    {
      LevelTips.Config config = LevelTips.GetLevelTips(levelReward.defineid);
      if (config != null && config.m_uawards.Length > 3)
      {
        List<UIGetRewards.RewardInfo> rewards = new List<UIGetRewards.RewardInfo>();
        string[] strreward = config.m_uawards.Split('-');
        if (strreward.Length >= 3)
        {
          uint itemId = System.Convert.ToUInt32(strreward[1]);
          uint num = System.Convert.ToUInt32(strreward[2]);
          uint itemType = System.Convert.ToUInt32(strreward[0]);
          UIGetRewards.RewardInfo reward = new UIGetRewards.RewardInfo();
          reward.id = itemId;
          reward.num = num;
          reward.itemtype = (byte)itemType;
          rewards.Add(reward);
        }

        if (rewards.Count > 0)
        {
          UIGetRewards.ShowResult(rewards);
        }
      }
      // Stores the claimed defineid in the level_reward common data, which tracks the last reward
      // claimed.
      var comData = RoleInfo.getOneComDataByType(CommonEnum.COMDATA_ENUM.level_reward);
      if (comData != null)
      {
        comData.dnumber = levelReward.defineid;
      }
    }
    else if (levelReward != null)
    {
      // Error codes 1 to 3 each show a tip, and any other code shows nothing.
      switch (levelReward.errId)
      {
        case 1:
          TipsManage.ShowTips(StringManager.GetString("COMPOSE_TIPS_LEVEL_LIMIT"), 2f);
          break;
        case 2:
          TipsManage.ShowTips(StringManager.GetString("FRIEND_HAS_GET"), 2f);
          break;
        case 3:
          TipsManage.ShowTips(StringManager.GetString("not config"), 2f);
          break;
      }

    }
  }

  private void showAwardsInfo(Item.Config rewardItem, uint count)
  {
    IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, (int)count,0);
  }

  private void OnRefreshLevelUp()
  {

  }
  #endregion
  //进入背包
  private void OnButtonBag()
  {
    IGameUI<BagMain>.Instance(true);
  }
  //进入伙伴列表
  private void OnButtonHuoban()
  {
    IGameUI<UIPartnerList>.Instance(true);
  }
  //进入整战
  private void OnButtonZhengzhan()
  {
    IGameUI<UIStarMenu>.Instance(true);
  }

  //珠宝店
  private void OnButtonZhuBaoDian()
  {
    // Opens the store only when the check for limit 72 returns true; OnButtonZhenrong and the
    // other gated buttons use the same convention.
    if (OpenLimit.TipsLevelOrVipInsufficient(72))
      IGameUI<UIJewelryStore>.Instance(true);
  }

  //阵容
  private void OnButtonZhenrong()
  {
    // Resets the selected partner index to -1 before opening, so the formation window starts with
    // no selection.
    UIPartnerConfig.m_uCurSelPartnerIndex = -1;
    IGameUI<UIPartnerConfig>.Instance(true);
    PostInfo.Post(PostInfo.EPostType.CLICK_FORMATION);
  }

  //福本
  private void OnButtonFuben()
  {
    bool guide = false;
    //------指引
    if (GuideManager.IsCurrentGuide("tiaozhanfuben01"))
    {
      guide = true;
    }

    GameUIManager.Clear();
    IGameUI<FubenMain>.Instance(true).ShowChapter(Duplicate.NodeType.ChapterNormal, -1);

    //------指引
    if (guide)
    {
      GuideManager.StartGuide("tiaozhanfuben02");
    }
  }

  private void OnButtonFashion()
  {
    FashionManager.OnOpenFashion();
  }
  //公会
  private void OnButtonGonghui()
  {
    // A failed check for limit 24 plays an error sound and sends nothing.
    if (!OpenLimit.TipsLevelOrVipInsufficient(24))
    {
      AudioManager.Play("audio/anchu_anjiancuowu.wav.audio");
      return;
    }
    // A guild id of 0 means the role has no guild, so a guild list request is sent starting at
    // rank 1. Otherwise NEED_OPENMAIN is set and base info is requested. Either way, this method
    // sends the request but opens no window.
    if (GuildManager.m_uID == 0)
    {
      CS_FactionGetList req = new CS_FactionGetList();
      req.rankType = 1;
      req.rankBegin = 1;
      Network.Send(req);
    }
    else
    {
      GuildManager.NEED_OPENMAIN = true;
      CS_FactionBaseInfo fac = new CS_FactionBaseInfo();
      Network.Send(fac);
    }
  }
  //全部强化
  void OnButtonAllQiangHua()
  {
    if (!OpenLimit.TipsLevelOrVipInsufficient(62))
      return;
    IGameUI<UIAllQiangHuang>.Instance(true);
  }
  //其他页面
  private void OnButtonOther()
  {
    // Toggles the other menu: if it is open, it plays its close animation; otherwise it is
    // created, laid out and animated out from this button, and the button is put in state 1.
    if (IGameUI<UIPopOtherMenu>.Instance(false) != null)
      IGameUI<UIPopOtherMenu>.Instance(false).PlayCloseAnimation();
    else
    {
      UIPopOtherMenu otherMenuInstance = IGameUI<UIPopOtherMenu>.Instance(true);

      otherMenuInstance.m_Space = 20;
      otherMenuInstance.m_DirX = 1;
      otherMenuInstance.m_DirY = 1;
      otherMenuInstance.m_bEndVariable = true;
      float fx = 0;
      float fy = 0;
      m_BtnOther.GetWorldPosition(out fx, out fy);
      Vector2 pos = new Vector2(1,
     1);
      Vector2 size = new Vector2(otherMenuInstance.m_Width, otherMenuInstance.m_Height);
      otherMenuInstance.PlayAnimation(m_BtnOther, pos, size, false, 1);
      m_BtnOther.SetState(1);
    }
  }
  //军团红点
  private void setMainBottonRed()
  {
    // Recomputes the red dots held by other windows and managers when the bar is created, then
    // refreshes the bag, guild and jewelry dots here.
    StarManage.Clear(0);//检测整星红点
    UIHallOfFameManage.setMingRenTangRed();//名人堂

    if (QmdjManager.IsShowRed())
    {
      UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eQiMenDunJia, true);
    }
    else
    {
      UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eQiMenDunJia, false);
    }
    DailyManage.CheckIsCanBattle();//检测挑战红点
    EnergyManage.judgeIsShowRed();
    RoleItem.CheckPartnerSp();//检测魂晶红点
    UIAnimalsBattleManager.canGetGXAwards();
    UIAnimalsBattleManager.getMonsterUpRequestList();//检测活动红点
    QmdjManager.IsShowRed();//奇门

    // MainTop may not exist yet, so each MainTop red dot is set only when its instance is found.
    if (IGameUI<MainTop>.Instance(false) != null)
    {
      if (ActivityManage.analyseData())
      {
        IGameUI<MainTop>.Instance(false).setActivityRed(true);
      }
      else
      {
        IGameUI<MainTop>.Instance(false).setActivityRed(false);
      }
    }
    if (IGameUI<MainTop>.Instance(false) != null)
    {
      if (ActivityManage.judgeDay7Red())
      {
        IGameUI<MainTop>.Instance(false).setDay7Red(true);
      }
      else
      {
        IGameUI<MainTop>.Instance(false).setDay7Red(false);
      }
    }
    ChatManage.judgeMainRed();

    OnRefreshCommodityState();

    // The guild red dot shows if the guild managers need attention or the JTSD shop has a reward.
    bool guildRed = GuildRedManage.IsShowRed() || ShopManager.CheckShopReward(UIShopExchange.ShopType.JTSD);
    m_guildRed.SetVisible(guildRed);
    ArenaManager.UpdateArenaShopState();

    JudgeJewelryRed();
    AnimalsKuaFuBossManage.JudgeRed();
  }

  //珠宝红点判断
  internal void JudgeJewelryRed()
  {
    // The jewelry red dot shows only when limit 72 is open; otherwise it is forced off.
    if (OpenLimit.GetOpen(72))
    {
      m_ZBDred.SetVisible(JewelryStoreManage.OnJudgeRed());
    }
    else
    {
      m_ZBDred.SetVisible(false);
    }
  }

  /// <summary>
  /// 称号检测，刷新检测逻辑
  /// </summary>
  internal void onRefreshChengHaoRed()
  {
    // Stops without recomputing when the role's level is below the open level of limit 60.
    OpenLimit.LimitItem limitItem = OpenLimit.GetOpenLimit(60);
    //判断是否达到开放等级
    if (RoleInfo.m_uLevel < limitItem.m_nOpenLevel)
    {
      return;
    }
    TitleManager.GetTitlePanelJinDu();
  }

  /// <summary>
  /// 称号检测，根据服务器传入的消息状态来判断显示红点逻辑
  /// </summary>
  internal void onServerRefreshChengHaoRed(bool isShow = false)
  {
    UIPopOtherMenu.ShowRedDot(UIPopOtherMenu.MenuType.eChenhao, isShow);
  }
  internal void OnRefreshCommodityState()
  {
    // Refreshes the other button and the zhengzhan dot first, then the bag tip and the bag red
    // dot.
    OnRefreshState();

    bool bRed = false;
    bool bShowCompose = GameCommon.OnRefreshCommodityState();
    bool bShowZhenFaCompose = GameCommon.GetZhenFaComposeState();
    bool bShowGift = GameCommon.OnRefreshCommodityGift();
    // A gift starts the floating tip cycle at 10 seconds. No gift sets the timer to 0 and hides
    // the tip, which stops JudgeBagGift from running.
    if (bShowGift)
    {
      m_image_bagTips.SetVisible(true);
      m_image_bagTipsTime = m_image_bagTipsTotalTime;
    }
    else
    {
      m_image_bagTipsTime = 0;
      m_image_bagTips.SetVisible(false);
    }

    // After this, the gift only drives the floating tip; the bag red dot depends on the compose
    // and zhenfa compose states.
    bShowGift = false;
    if (bShowCompose || bShowGift || bShowZhenFaCompose)
    {
      bRed = true;
    }

    // 背包
    for (int i = 0; i < m_MenuBottomList.Count; ++i)
    {
      MainBottom.BottomMenu menu = m_MenuBottomList[i];
      if (menu.m_Title.m_strName == "new_main_wenzi_bag")
      {
        menu.m_reddot.SetVisible(bRed);
        break;
      }
    }
    RoleItem.CheckPartnerSp();//魂晶红点检测
    m_imageHuoBanState.SetVisible(RoleItem.m_bPartnerSpEnough);
    onRefreshChengHaoRed();
    SetOtherRed();
    JudgeJewelryRed();
  }

  /// <summary>
  /// 主界面其他按钮红点显示
  /// </summary>
  internal void SetOtherRed()
  {
    if (UIPopOtherMenu.m_ReddotShowFlag > 0)
    {
      m_imageOtherState.SetVisible(true);
    }
    else
    {
      m_imageOtherState.SetVisible(false);
    }
  }



  internal void onRefreshPartnerChange()
  {
    // Shows the icon and title of the entry with this title name once the role reaches level 5; a
    // lower level leaves them unchanged.
    for (int i = 0; i < m_MenuBottomList.Count; ++i)
    {
      MainBottom.BottomMenu menu = m_MenuBottomList[i];
      if (menu.m_Title.m_strName == "new_main_wenzi_shengmingshuijing")
      {
        if (RoleInfo.m_uLevel >= 5)
        {
          menu.m_Icon.SetVisible(true);
          menu.m_Title.SetVisible(true);
        }
      }
    }
  }


  internal void OnRefreshState()
  {
    SetOtherRed();
    for (int i = 0; i < m_MenuBottomList.Count; ++i)
    {
      MainBottom.BottomMenu menu = m_MenuBottomList[i];
      // The zhengzhan red dot shows only when limit 8 is open and UIStarMenu has at least one
      // flagged item.
      if (menu.m_Title.m_strName == "new_main_wenzi_xingzhan")
      {
        if (OpenLimit.GetOpen(8))
        {
          if (UIStarMenu.m_ReddotShowFlag > 0)
          {
            menu.m_reddot.SetVisible(true);
          }
          else
          {
            menu.m_reddot.SetVisible(false);
          }
        }
        else
        {
          menu.m_reddot.SetVisible(false);
        }
      }
    }
  }

  internal void AddChatInfoBySystem(ChatInfo info)
  {
    AddInfo(info);
  }

  internal void AddChatInfo(ChatInfo info)
  {
    AddInfo(info);
  }

  /// <summary>
  /// Appends one line to the chat strip. The time argument is stored on the list element and later
  /// picks the scroll position; live messages use the default 1, and history replay passes 0.
  /// </summary>
  internal void AddInfo(ChatInfo info, int time = 1)
  {
    m_ListCharArea.SetVisible(OpenLimit.GetOpen(41));
    string content = "";
    // A record URL longer than one character marks a voice message, so its text gets the voice
    // marker and the record time before the content.
    if (info.m_recordUrl.Length > 1)
    {//如果有录音
      content = string.Format(StringManager.GetString("MAINBOTTOM_CHATTEXT"),
      GameCommon.GetQualityColor(info.m_playerColor) + info.m_playerName,
       "#pliaotian_sy2#P" + info.m_recordTime + "” " + info.m_playerContent);
    }
    else
    {//文字
      content = string.Format(StringManager.GetString("MAINBOTTOM_CHATTEXT"),
              GameCommon.GetQualityColor(info.m_playerColor) + info.m_playerName,
              info.m_playerContent);
    }
    string str = "";
    UIList.Element element = m_ListCharArea.AddLine(0, false, true);
    // Stores time on the element, and the text's user data points back to that element, so the
    // parse callback can resize the correct line.
    element.m_UserData = time;
    str = "chattext";
    UIText playerText = element.m_Collection.GetObject(str, UIObject.UIObjectType.Text) as UIText;
    if (playerText != null)
    {
      str = "";
      switch (info.m_type)
      {
        case EChatType.EChatType_guild:
          str = StringManager.GetString("MAINBOTTOM_GUILD1") + "#cfef696[vip" + info.m_vip + "]#C";
          break;
        case EChatType.EChatType_world:
          str = StringManager.GetString("MAINBOTTOM_WORLD1") + "#cfef696[vip" + info.m_vip + "]#C";
          break;
        case EChatType.EChatType_private:
          str = StringManager.GetString("MAINBOTTOM_SILIAO1") + "#cfef696[vip" + info.m_vip + "]#C";
          break;
        case EChatType.EChatType_system:
          str = StringManager.GetString("MAINBOTTOM_SYSTEM1");
          break;
      }

      // Messages whose player id is "system" drop the channel prefix and show only the system
      // label and the content.
      if (info.m_playerId == "system")
      {
        str = "";
        content = StringManager.GetString("MAINBOTTOM_SYSTEM1") + "#C:" + info.m_playerContent;
      }

      str += content;
      playerText.SetText(str);
      playerText.m_UserData = element;
      // The line height is only known after the text is parsed, so sizing and scrolling happen in
      // this callback rather than here.
      playerText.m_pParseCallBack = this.calculateCharAreaContentHight;
      playerText.m_pCallBack = showChatLayer;
    }
    m_ListCharArea.AdjustSize();
  }

  private void calculateCharAreaContentHight(UIText pSender)
  {
    UIList.Element element = (UIList.Element)pSender.m_UserData;
    if (element == null)
      return;
    // The line's height becomes its rendered text height plus 5 units of spacing.
    element.m_fSize = pSender.m_fRenderHeight + 5;
    m_ListCharArea.AdjustSize();
    // The slider moves only when the total line height exceeds the list height. It goes to the
    // overflow amount and passes 0.5 for live lines or 0 for replayed history.
    if (m_ListCharArea.m_fElementSize > m_ListCharArea.m_fListSize)
    {
      float pos = 0;
      int time = (int)element.m_UserData;
      if (time > 0)
      {
        pos = 0.5f;
      }
      else
      {
        pos = 0;
      }
      m_ListCharArea.m_Scroll.SetSlider(m_ListCharArea.m_fElementSize - m_ListCharArea.m_fListSize, pos);
    }
    // Clears the callback so each text sizes its line once.
    pSender.m_pParseCallBack = null;
  }

  private void showChatLayer()
  {
    // Opens the chat window only when the check for limit 41 returns true.
    bool isOpen = OpenLimit.TipsLevelOrVipInsufficient(41);
    if (isOpen)
      IGameUI<UINewChat>.Instance(true);
  }

  internal void HideUnderDirection(bool bHide)
  {
    bool isOpen = OpenLimit.GetOpen(41);
    // With bHide true, every chat strip part is hidden; with bHide false, each part is shown
    // exactly when limit 41 is open.
    m_uiPanel.SetObjectVisible("send", bHide ? false : isOpen);

    // The chat channel red dot shows only when the strip is not hidden,
    // ChatManage.m_mainBottomChatRed is set and limit 41 is open.
    m_uiPanel.SetObjectVisible("channelgonghuiTips", !(!bHide && ChatManage.m_mainBottomChatRed) ? false : isOpen);
    m_uiPanel.SetObjectVisible("image_chat_bg", bHide ? false : isOpen);
    m_uiPanel.SetObjectVisible("chatarea", bHide ? false : isOpen);
    m_imageChatLine.SetVisible(bHide ? false : isOpen);
    m_textChatTime.SetVisible(bHide ? false : isOpen);
    m_textChatGmt.SetVisible(bHide ? false : isOpen);
  }

  /// <summary>
  /// 展示聊天框
  /// </summary>
  private void ShowChatContent()
  {
    // Replays every stored main-screen chat message in order with time 0.
    for (int i = 0; i < ChatManage.m_mainChatManage.Count; ++i)
    {
      AddInfo(ChatManage.m_mainChatManage[i], 0);
    }
  }
  /// <summary>
  /// 亲临代价红点授权
  /// </summary>
  internal void UpdateQlRed()
  {
    // Looks up the red dot again on each call. When limit 79 is closed it is left as OnCreate set
    // it, which is hidden.
    var qiNingRed = m_uiPanel.GetObject("image_qining_state", UIObject.UIObjectType.Image) as UIImage;
    if (OpenLimit.GetOpen(79))
    {
      qiNingRed.SetVisible(QlRedManage.CheckIsShowRed());
    }
  }

}

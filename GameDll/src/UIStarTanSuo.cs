/*
 * Drives a star-exploration window with two tabs: an explore tab that shows free or diamond-priced
 * scans, and a harvest tab that shows a found star's three player slots, rewards and timers.
 * Everything is rebuilt through ShowPanelByType, which clears the three lists and fills them from
 * the shared StarManage.m_starSveverData. A scan result passed to RefreshTanSuoPanelBuyResult
 * starts two per-frame timers that OnUpdate advances: one moves a marker image along random
 * points, and the other shows the result and then rebuilds the explore tab. While the result timer
 * is above zero, closing, tab switching, inviting and the shop are ignored.
 */
using System;
using System.Collections.Generic;
using Protocol;
using System.Text;

/// <summary>
/// Single window reached through IGameUI&lt;UIStarTanSuo&gt;; OnCreate must run before any other
/// member, since every widget field is looked up there.
/// </summary>
class UIStarTanSuo : IGameUI<UIStarTanSuo>
{
    private UIPanel m_uiPanel = null;

    private UIButton m_closeUi = null;

    private UIList m_menuList = null;

    private UIButton m_tansuo = null;
    private UIButton m_kaicai = null;

    private UIButton m_yaoQing = null;

    private UIImage m_yaoQingRed = null;

    private UIText m_kaiCaiTxt = null;

    private UIList m_rewardList = null;
    private UIList m_tipsList = null;

    /// <summary>
    /// Starts at _0, which no switch case builds, so the first ShowPanelByType call in OnCreate
    /// always passes the same-type check.
    /// </summary>
    internal UISTARTANSUOTYPE m_showType = UISTARTANSUOTYPE.UISTARTANSUOTYPE_0;


    //移动图片相关的代码
    private float m_leftTanSuoMoveTime = 0f;
    /// <summary>
    /// Length in seconds of the lock that starts with a scan result; the marker path takes 4 legs ×
    /// 0.5 s = 2.0 s, so the result is shown 0.1 s after the marker stops.
    /// </summary>
    private float m_leftTanSuoMoveTotalTime = 2.1f;


    /// <summary>
    /// Seconds left in the current marker leg; OnUpdate only moves the marker while this is above
    /// zero.
    /// </summary>
    private float m_moveTanSuoTipsLeftTime = 0f;
    private float m_moveTanSuoTipsTotalTime = 0.5f;
    /// <summary>
    /// Index of the leg's start point in m_randPos; it runs from 0 to 3, so the end point
    /// m_randPos[m_moveIdx + 1] never goes past index 4.
    /// </summary>
    private int m_moveIdx = 0;

    private UIImage m_tanSuoTips = null;

    /// <summary>
    /// Point 0 is the marker's initial layout position and points 1–4 are random, which gives four
    /// legs.
    /// </summary>
    private UnityEngine.Vector2 []m_randPos = new UnityEngine.Vector2[5];
    /// <summary>
    /// Short countdown set when the result timer ends; when it reaches zero the explore tab is
    /// rebuilt.
    /// </summary>
    float m_showTanSuoBtn = 0f;

    /// <summary>
    /// Scan result kept until the result timer ends, when ShowTanSuoResult reads it.
    /// </summary>
    private SC_JDPU_ScanOnce m_resultData = null;


    /// <summary>
    /// Loaded in OnCreate and read by RefreshShowYaoJi for icon names, so they must be set before
    /// any harvest tab is built.
    /// </summary>
    private ItemCommodity.Config m_fangYuYaoJiData = null;
    private ItemCommodity.Config m_gongJiYaoJiData = null;


    private UIButton m_btnShop = null;

    /// <summary>
    /// Looks up every widget, wires the buttons, shows the money bar on this panel and opens on the
    /// explore tab.
    /// </summary>
    protected override void OnCreate()
    {       
        m_uiPanel = UIManager.CreatePanel("ui/uistartansuo.xml");
        // If the layout fails to load, only a log line is written and all widget fields stay null.
        if (null == m_uiPanel)
        {
            UnityEngine.Debug.Log("ui/uistartansuo.xml is error");
            return;
        }

        m_closeUi = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        m_menuList = m_uiPanel.GetObject("starmenu", UIObject.UIObjectType.List) as UIList;

        m_menuList.m_bRollEnable = false;

        m_rewardList = m_uiPanel.GetObject("awardsList", UIObject.UIObjectType.List) as UIList; 
        m_tipsList = m_uiPanel.GetObject("tipsList", UIObject.UIObjectType.List) as UIList;

        m_tipsList.m_bRollEnable = false;


        m_tansuo = m_uiPanel.GetObject("star_tansuo", UIObject.UIObjectType.Button) as UIButton;
        m_kaicai = m_uiPanel.GetObject("star_kaicai", UIObject.UIObjectType.Button) as UIButton;
        m_kaiCaiTxt = m_uiPanel.GetObject("kaicaitxt", UIObject.UIObjectType.Text) as UIText;


        m_yaoQing = m_uiPanel.GetObject("star_yaoqing", UIObject.UIObjectType.Button) as UIButton;
        m_btnShop = m_uiPanel.GetObject("shop", UIObject.UIObjectType.Button) as UIButton;

        m_yaoQingRed = m_uiPanel.GetObject("yaoqingred", UIObject.UIObjectType.Image) as UIImage;
        m_yaoQingRed.SetVisible(false);
        
        m_closeUi.m_pCallBack = OnClickClose;
        // Both tab buttons go through ShowPanelByType, which ignores a click on the tab already
        // shown or one made during the scan animation.
        m_tansuo.m_pCallBack = delegate()
        {
            ShowPanelByType(UISTARTANSUOTYPE.UISTARTANSUOTYPE_1);
        };
        m_kaicai.m_pCallBack = delegate(){
            ShowPanelByType(UISTARTANSUOTYPE.UISTARTANSUOTYPE_2);
        };

        m_yaoQing.m_pCallBack = OnYaoQing;
        m_btnShop.m_pCallBack = OnShopClick;
        // The shop button is wired but starts hidden.
        m_btnShop.SetVisible(false);
        List<UIMoneyInfoList.MoneyType> vMoneys = new List<UIMoneyInfoList.MoneyType>();
        vMoneys.Add(UIMoneyInfoList.MoneyType.E_TILI);
        vMoneys.Add(UIMoneyInfoList.MoneyType.E_JINGLI);
        vMoneys.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        vMoneys.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(vMoneys, 200.0f, -5.0f);
        // Attaches the money bar to this panel after it has been filled with the four currency
        // types.
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);

        m_gongJiYaoJiData = ItemCommodity.GetCommodity(42045u);
        m_fangYuYaoJiData = ItemCommodity.GetCommodity(42046u);

        // Must come after the commodity lookups and widget assignments above, because building a
        // tab uses them.
        ShowPanelByType(UISTARTANSUOTYPE.UISTARTANSUOTYPE_1);

        // The invite red dot copies the state that UIStarMenu holds for the exploration-invite
        // entry.
        SetYaoQingVisible(UIStarMenu.isRedDotShow(UIStarMenu.MenuType.eTanSuoYaoQing));
    }
    
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// Runs the three timers in a fixed order, so a result timer that ends this frame has already
    /// set m_showTanSuoBtn before it is checked below.
    /// </summary>
    internal override void OnUpdate()
    {
        if (m_leftTanSuoMoveTime > 0)
        {
            ShowTanSuoResult();
        }

        if (m_moveTanSuoTipsLeftTime > 0)
        {
            ShowTanSuoImage();
        }

        if (m_showTanSuoBtn > 0)
        {
            ShowTanSuoBtn();
        }
    }

    /// <summary>
    /// Ignored while the scan result timer runs; otherwise closes this window and returns to the
    /// star window.
    /// </summary>
    private void OnClickClose()
    {
        if (m_leftTanSuoMoveTime > 0)
        {
            return;
        }

        Close();

        // If the star window is found it only gets ShowTitel(false); otherwise Instance() is
        // called to bring it up.
        if (IGameUI<UIStar>.Instance(false) != null)
        {
            IGameUI<UIStar>.Instance(false).ShowTitel(false);
        }
        else
        {
            IGameUI<UIStar>.Instance();
        }
    }

    /// <summary>
    /// Counts down the short delay set by ShowTanSuoResult; with 0.01 s left and a frame longer
    /// than that, it fires in the same frame.
    /// </summary>
    private void ShowTanSuoBtn()
    {
        m_showTanSuoBtn -= GameRoot.m_fTimeSinceLastFrame;

        if (m_showTanSuoBtn <= 0)
        {
            m_showTanSuoBtn = 0;

            // ShowPanelByType returns early when the type equals m_showType, so this reset forces
            // the explore tab to be rebuilt with fresh counts even when it is already shown.
            m_showType = UISTARTANSUOTYPE.UISTARTANSUOTYPE_0;

            ShowPanelByType(UISTARTANSUOTYPE.UISTARTANSUOTYPE_1);
        }
    }

    /// <summary>
    /// Moves the marker image one frame along the current leg, then starts the next leg or hides
    /// the marker after the fourth.
    /// </summary>
    private void ShowTanSuoImage()
    {
        m_moveTanSuoTipsLeftTime -= GameRoot.m_fTimeSinceLastFrame;

        if (m_moveTanSuoTipsLeftTime <= 0.0f)
        {
            m_moveTanSuoTipsLeftTime = 0.0f;
        }

        // Cosine ease from 0 to 1 over the leg: with 0.5 s total, 0.5 s left gives cos(0) → 0,
        // 0.25 s gives cos(-π/2) → 0.5, and 0 s gives cos(-π) → 1.
        float xPercent = -0.5f * ((float)Math.Cos(Math.PI * (m_moveTanSuoTipsLeftTime - m_moveTanSuoTipsTotalTime)/m_moveTanSuoTipsTotalTime) - 1);


        UnityEngine.Vector2 firstPos = m_randPos[m_moveIdx];
        UnityEngine.Vector2 secondPos = m_randPos[m_moveIdx + 1];

        UnityEngine.Vector2 speed = new UnityEngine.Vector2();
        // Both branches on each axis work out to firstPos + (secondPos − firstPos) × xPercent, so
        // the marker moves straight from the start point to the end point.
        if (firstPos.x >= secondPos.x)
        {
            speed.x = firstPos.x - (firstPos.x - secondPos.x) * xPercent;
        }
        else
        {
            speed.x = firstPos.x + (secondPos.x - firstPos.x) * xPercent;
        }

        if (firstPos.y >= secondPos.y)
        {
            speed.y = firstPos.y - (firstPos.y - secondPos.y) * xPercent;
        }
        else
        {
            speed.y = firstPos.y + (secondPos.y - firstPos.y) * xPercent;
        }

        m_tanSuoTips.SetPosition(speed.x, speed.y);
        
        // At the end of legs 0–2 the timer restarts and the index advances, with one sound per new
        // leg; the first sound plays when the path starts, for four in all.
        if (m_moveTanSuoTipsLeftTime <= 0.0f && m_moveIdx < 3)
        {
            AudioManager.Play("audio/yinxiao_yidong.wav.audio", true);

            m_moveTanSuoTipsLeftTime = m_moveTanSuoTipsTotalTime;


            m_moveIdx++;
        }
        else if (m_moveTanSuoTipsLeftTime <= 0.0f && m_moveIdx >= 3)
        {
            // After the fourth leg the marker is hidden; the timer stays at 0, so OnUpdate stops
            // calling this method.
            m_tanSuoTips.SetVisible(false);
        }

        // Queues a mesh rebuild of the panel so the new position is drawn.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);

    }

    /// <summary>
    /// Counts down the scan lock, and when it ends shows the stored result and sets up the explore
    /// tab rebuild.
    /// </summary>
    private void ShowTanSuoResult()
    {
        m_leftTanSuoMoveTime -= GameRoot.m_fTimeSinceLastFrame;
        
        if ( m_leftTanSuoMoveTime <=0.0f)
        {           
            m_leftTanSuoMoveTime = 0.0f;

            // A tiny positive value so ShowTanSuoBtn rebuilds the tab on the next pass rather than
            // here, after the lock is already at zero.
            m_showTanSuoBtn = 0.01f;

            // A non-zero star id means a star was found, and the tips window gets the whole
            // result; otherwise only the item rewards are shown.
            if (m_resultData.ScanStarId != 0)
            {
                IGameUI<UIStarTanSuoTips>.Instance().ShowResult(m_resultData);
            }
            else
            {
                // Each returned item becomes one RewardInfo, with its reward type cut to a byte.
                List<UIGetRewards.RewardInfo> vAwards = new List<UIGetRewards.RewardInfo>();

                for (int i = 0; i < m_resultData.itemList.Count; i++)
                {
                    UInt32 id = m_resultData.itemList[i].defineid;
                    UInt32 counter = m_resultData.itemList[i].count;
                    UInt32 type = m_resultData.itemList[i].RewardType;

                    UIGetRewards.RewardInfo rewards = new UIGetRewards.RewardInfo();
                    rewards.id = id;
                    rewards.num = counter;
                    rewards.itemtype = (byte)type;
                    vAwards.Add(rewards);

                }
                // An empty item list shows no reward window at all.
                if (vAwards.Count > 0)
                {
                    UIGetRewards.ShowResult(vAwards);
                }

            }           
        }
    }

    /// <summary>
    /// Rebuilds the menu, reward and tips lists for one tab; same-type requests and requests during
    /// the scan lock are dropped.
    /// </summary>
    internal void ShowPanelByType(UISTARTANSUOTYPE showType)
    {
        if (showType == m_showType || m_leftTanSuoMoveTime > 0)
        {
            return;
        }

        // All three lists are emptied first and the reward and tips lists hidden, so only the tab
        // being built refills them; a type no case handles leaves them empty but is still stored.
        m_menuList.Clear();
        m_rewardList.Clear();
        m_tipsList.Clear();

        m_rewardList.SetVisible(false);
        m_tipsList.SetVisible(false);
        // The button of the tab being shown gets state 2 and the other gets 0; type _3 marks the
        // harvest button but shows only the empty template.
        switch (showType)
        {
            case UISTARTANSUOTYPE.UISTARTANSUOTYPE_1:
            {                
                ShowTanSuoPanel();

                m_kaicai.SetState(0);
                m_tansuo.SetState(2);

            }
            break;
            case UISTARTANSUOTYPE.UISTARTANSUOTYPE_2:
            {
                m_rewardList.SetVisible(true);
                m_tipsList.SetVisible(true);

                ShowKaiCaiPanel();
                m_kaicai.SetState(2);
                m_tansuo.SetState(0);

            }
            break;
            case UISTARTANSUOTYPE.UISTARTANSUOTYPE_3:
            {               
               
                ShowEmptyPanel();

                m_kaicai.SetState(2);
                m_tansuo.SetState(0);
            }
            break;
        }

        // Stored only after the build, so the early-return check compares with the tab actually on
        // screen.
        m_showType = showType;

        // Sizes are adjusted after filling, since the lists were cleared and refilled above.
        m_menuList.AdjustSize();
        m_rewardList.AdjustSize();
        m_tipsList.AdjustSize();
    }

    /// <summary>
    /// Harvest tab with no star: the menu list gets only its template 5 line.
    /// </summary>
    private void ShowEmptyPanel()
    {
        
        UIList.Element element = m_menuList.AddLine(5);
    

    }

    /// <summary>
    /// Builds the explore tab's single line from template 4; with no server data the menu list
    /// stays empty.
    /// </summary>
    private void ShowTanSuoPanel()
    {
        if (StarManage.m_starSveverData == null)
        {
            return;
        }

        UIList.Element element = m_menuList.AddLine(4);
        UIButton begin_Btn = element.m_Collection.GetObject("tansuo", UIObject.UIObjectType.Button) as UIButton;
        UIText shop_text = element.m_Collection.GetObject("tansuotxt", UIObject.UIObjectType.Text) as UIText;

        UIText subButtonString = element.m_Collection.GetObject("tansuotimes", UIObject.UIObjectType.Text) as UIText;

        UIText subText = element.m_Collection.GetObject("cast", UIObject.UIObjectType.Text) as UIText;

        UIImage subMoney = element.m_Collection.GetObject("image_money", UIObject.UIObjectType.Image) as UIImage;


        // With no free scans left, the diamond price from useUnBind is shown with the money icon;
        // otherwise the free count is formatted into the STAR_KEJI_3 string.
        if (StarManage.m_starSveverData.freeScanCount < 1)// 免费次数没了
        {
            subButtonString.SetVisible(false);
            subText.SetVisible(true);
            subMoney.SetVisible(true);

            subText.SetText(StarManage.m_starSveverData.useUnBind.ToString());
        }
        else
        {
            subText.SetVisible(false);
            subMoney.SetVisible(false);
            subButtonString.SetVisible(true);

            subButtonString.SetText(string.Format(StringManager.GetString("STAR_KEJI_3"), StarManage.m_starSveverData.freeScanCount));
        }

        shop_text.SetText(StringManager.GetString("STAR_KEJI_4"));
        // The start button is wired to OnTanSuoClick on every rebuild, because the line is new
        // each time.
        begin_Btn.m_pCallBack = OnTanSuoClick;

        UIImage tsz = element.m_Collection.GetObject("ts_tsz", UIObject.UIObjectType.Image) as UIImage;

        // The marker image stays hidden until RefreshTanSuoPanelBuyResult shows it and moves it.
        if (tsz != null)
        {
            tsz.SetVisible(false);
        }
    }

    /// <summary>
    /// With a found star (non-zero ScanStarId) it shows the player slots, rewards and either
    /// own-star or rob tips; otherwise only the nothing-found line.
    /// </summary>
    private void ShowKaiCaiPanel()
    {
        if (StarManage.m_starSveverData.ScanStarId != 0)
        {
            ShowPlayerPanel();
            ShowReward();

            if (StarManage.m_starSveverData.isMyStar)
            {
                ShowSelfTips();
            }
            else
            {
                ShowRobTips();
            }         
        }
        else
        {
            ShowNothingPanel();
        }
 
    }
    /// <summary>
    /// Fills the reward list from the server item list; an empty list gets the template 1 line and
    /// scrolling turned off.
    /// </summary>
    private void ShowReward()
    {
        string id = "";

        if (StarManage.m_starSveverData.itemList.Count > 0)
        {

            // Scrolling is turned on only when there are items to scroll.
            m_rewardList.m_bRollEnable = true;
            for (int i = 0; i < StarManage.m_starSveverData.itemList.Count;i++ )
            {
                uint itemId = StarManage.m_starSveverData.itemList[i].defineid;
                uint count = StarManage.m_starSveverData.itemList[i].count;
                uint rewardType = StarManage.m_starSveverData.itemList[i].RewardType;

                // A line is added for every item, but only items with index 0–4 whose config
                // resolves are filled in.
                UIList.Element element  = m_rewardList.AddLine(0);
                
                // 这个配置表ID,数量,类型,根据类型在现有表格中搜索
                Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, itemId);

                // GetRewardItem resolves the id in the table chosen by the reward type; a null
                // result leaves that line blank.
                if (rewardItem != null && i < 5)   // 最多显示5个
                {
                    // The count is written onto the returned config, and the click handler and the
                    // dialog read it from there.
                    rewardItem.m_uCount = count;

                    id = "icon";
                    UIIcon icon = element.m_Collection.GetObject(id, UIObject.UIObjectType.Icon) as UIIcon;
                    if (null != icon)
                    {
                        icon.LoadItem(rewardItem);
                        // rewardItem is declared inside the loop, so each icon's callback captures
                        // its own item.
                        icon.m_pCallBack = delegate() { awardsOnClick(rewardItem, (int)rewardItem.m_uCount); };
                    }

                    id = "iconname";
                    UIText iText = element.m_Collection.GetObject(id, UIObject.UIObjectType.Text) as UIText;
                    if(null != iText)
                    {
                        iText.SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName);
                    }
                    id = "num";
                    UIText num = element.m_Collection.GetObject(id, UIObject.UIObjectType.Text) as UIText;
                    if(null != num)
                    {
                        num.SetText("x" + count);
                    }                 
                }               
            }
        }
        else
        {
            // Template 1 is the no-reward line.
            UIList.Element element = m_rewardList.AddLine(1);
            m_rewardList.m_bRollEnable = false;
        }
    
    }

    // 自己的星图
    private void ShowSelfTips()
    {
        // Own star: tips template 0, whose harvest timers are filled at once by RefreshKaiCaiTime.
        UIList.Element element = m_tipsList.AddLine(0);

        RefreshKaiCaiTime();
    }

    /// <summary>
    /// Opens the item info dialog with the count stored on the config; the count parameter is not
    /// read.
    /// </summary>
    private void awardsOnClick( Item.Config config,int count = 0)
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(config, (int)config.m_uCount, 0);
    }

    // 可以抢的星图
    private void ShowRobTips()
    {
        // Rob tips: template 1 with an occupy button wired to OnZhanLingClick.
        m_tipsList.Clear();

        UIList.Element element = m_tipsList.AddLine(1);

        UIButton btn = element.m_Collection.GetObject("zhanling", UIObject.UIObjectType.Button) as UIButton;

        if(null != btn)
        {
            btn.m_pCallBack = OnZhanLingClick;
        }

        m_tipsList.AdjustSize();
    }

    /// <summary>
    /// Occupies the current found star: with less than 2 energy it opens the energy purchase panel,
    /// otherwise it sends an attack message with the star id.
    /// </summary>
    private void OnZhanLingClick()
    {
        if (RoleInfo.m_uEnergy < 2u)  //  消耗的精力
        {
            IGameUI<UIBuyItem>.Instance().showPanelInfo(EItemBuyType.EItemBuyType_ENERGY);
        }
        else
        {
            CS_JDPU_atkStar send = new CS_JDPU_atkStar();
            send.ScanStarId = StarManage.m_starSveverData.ScanStarId;
            Network.Send(send);
        }
    }

    /// <summary>
    /// Builds the found star's line: up to three player slots, the star picture and name, remaining
    /// time, an award hint and the player's power.
    /// </summary>
    private void ShowPlayerPanel()
    {
        // With no table entry for the star's define id, nothing is added and the menu list stays
        // empty, so the later refreshes that read its first element return early.
        StarTanSuoInfo info = StarManage.GetTanSuoInfoByIdx((uint)StarManage.m_starSveverData.defineid);

        if(null == info)
        {
            return;
        }
        UIImage[] backImages = new UIImage[3] { null, null, null };
        UIIcon[] plays = new UIIcon[3] { null, null, null };
        UIText[] fireTexts = new UIText[3] { null, null, null };
        UIObject3D[] effectImages = new UIObject3D[3] { null, null, null };
        UIText[] nameTexts = new UIText[3] { null, null, null };

        UIImage[] plusImages = new UIImage[3] { null, null, null };

        UIImage[] equipYaoji = new UIImage[3] { null, null, null };

        bool bfind = false;

        // The line template index is the star's type, and the same value caps how many slots are
        // filled, never more than 3.
        UIList.Element element = m_menuList.AddLine((int)info.m_type);

        for (int i = 0; i < info.m_type && i < 3; i++)
        {
            backImages[i] = element.m_Collection.GetObject("image_bg" + i, UIObject.UIObjectType.Image) as UIImage;
            plays[i] = element.m_Collection.GetObject("image_head" + i, UIObject.UIObjectType.Icon) as UIIcon;
            fireTexts[i] = element.m_Collection.GetObject("fire" + i, UIObject.UIObjectType.Text) as UIText;
            effectImages[i] = element.m_Collection.GetObject("effect_add" + i, UIObject.UIObjectType.Object3D) as UIObject3D;
            nameTexts[i] = element.m_Collection.GetObject("name" + i, UIObject.UIObjectType.Text) as UIText;
            plusImages[i] = element.m_Collection.GetObject("ts_zhanlibg" + i, UIObject.UIObjectType.Image) as UIImage;
            equipYaoji[i] = element.m_Collection.GetObject("yaoji_" + i, UIObject.UIObjectType.Image) as UIImage;

            // Hidden first; it reappears below only for a slot whose player has a potion entry
            // with UseDef set.
            equipYaoji[i].SetVisible(false);

            if (i < StarManage.m_starSveverData.playerList.Count)
            {
                nameTexts[i].SetText(GameCommon.GetQualityColor(StarManage.m_starSveverData.playerList[i].color) + StarManage.m_starSveverData.playerList[i].name);
                plays[i].Load(StarManage.m_starSveverData.playerList[i].icon.ToString(), StarManage.m_starSveverData.playerList[i].color, Item.ItemType.Partner);
                fireTexts[i].SetText(GameCommon.changeWan(StarManage.m_starSveverData.playerList[i].power));
                effectImages[i].Destroy();


                // Copied to a loop-local so each head icon's callback opens its own player rather
                // than the last one.
                PlayerInfo playerInfo = StarManage.m_starSveverData.playerList[i];
                plays[i].m_pCallBack = delegate()
                {
                    OnPlayerClick(playerInfo);
                };


                if (playerInfo.playerid == RoleInfo.m_strGuid)
                {
                    bfind = true;
                }

                // With a matching potion entry the shown power is power × 1.5, e.g. 20000 shows as
                // the converted 30000.
                for (int j = 0; j < StarManage.m_starSveverData.YaoList.Count; j++)
                {
                    if (StarManage.m_starSveverData.playerList[i].playerid == StarManage.m_starSveverData.YaoList[j].playerid && StarManage.m_starSveverData.YaoList[j].UseDef)
                    {
                        equipYaoji[i].SetVisible(true);
                        // changeWan takes the product cast back to uint, so any fraction is
                        // dropped.
                        fireTexts[i].SetText(GameCommon.changeWan((uint)(StarManage.m_starSveverData.playerList[i].power * 1.5f)));
                        break;
                    }
                }

            }


            else
            {
                // An empty slot hides the head and power, plays the add effect, and makes both the
                // background and the effect open OnAddPlayerClick.
                plays[i].SetVisible(false);
                plusImages[i].SetVisible(false);
                fireTexts[i].SetText("");
                effectImages[i].LoadUIEffect(11, 0.0f);
                equipYaoji[i].SetVisible(false);

                backImages[i].m_pCallBack = delegate()
                {
                    OnAddPlayerClick();
                };

                effectImages[i].m_pCallBack = delegate()
                {
                    OnAddPlayerClick();
                };
            }


        }

        // Six star pictures exist in the line, and only the one whose index equals info.m_icon
        // stays visible.
        UIImage[] images = new UIImage[6];
        for (int i = 0; i < 6; i++)
        {
           
            images[i] = element.m_Collection.GetObject("star_image" + i, UIObject.UIObjectType.Image) as UIImage;

            if (info.m_icon != i)
            {
                images[i].SetVisible(false);
            }

        }


        UIText uiTimeText = element.m_Collection.GetObject("starlefttime", UIObject.UIObjectType.Text) as UIText;
        uiTimeText.SetText(GameCommon.GetTimeStringByNum(StarManage.m_starSveverData.EndCDSec));

        UIText uiNameText = element.m_Collection.GetObject("starname", UIObject.UIObjectType.Text) as UIText;
        // The star name's color is the quality type + 2, e.g. type 1 uses quality 3.
        uiNameText.SetText(GameCommon.GetQualityColor(info.m_type + 2u) + info.m_name);

        UIText uiAwardText = element.m_Collection.GetObject("awardtips", UIObject.UIObjectType.Text) as UIText;
        if(bfind)
        {
            uiAwardText.SetText(StringManager.GetString("STAR_KEJI_10"));
        }
        else
        {
            uiAwardText.SetText(StringManager.GetString("STAR_KEJI_11"));
        }
 

        // Rewrites the potion icons and each slot's power text for this same line; the currfire
        // text written below comes after it and replaces the one it sets.
        RefreshShowYaoJi();

        UIText fireText = element.m_Collection.GetObject("currfire", UIObject.UIObjectType.Text) as UIText;
        // With an attack potion count above zero the buffed power is fight × 1.15; otherwise the
        // plain fight value.
        if (StarManage.m_starSveverData.atcBuffCount > 0)
        {
            fireText.SetText(StringManager.GetString("SUILUAN_BUFF_ZDL") + ": " + GameCommon.changeWan((uint)(RoleInfo.m_uFight * 1.15f)));
        }
        else
        {
            fireText.SetText(StringManager.GetString("SUILUAN_CUR_ZDL") + ": " + GameCommon.changeWan(RoleInfo.m_uFight));
        }

        // The player's own power line is hidden when they are already one of the slot players.
        if (bfind)
        {
            fireText.SetVisible(false);
        }
        else
        {
            fireText.SetVisible(true);
        }

    }


    /// <summary>
    /// Opens the attack potion window; both potion icons share this handler.
    /// </summary>
    private void OnUseAttckYaoJi()
    {
        IGameUI<UIStarAttckYaoJi>.Instance();
    }


    private void OnPlayerClick(PlayerInfo playerInfo)
    {
        // A click on the player's own head does nothing; any other player's info is shown.
        if (playerInfo != null && playerInfo.playerid != RoleInfo.m_strGuid)
        {
            ChatManage.showPlayerInfo(playerInfo.playerid, TIAOZHAN_TYPE.TIAOZHAN_TYPE_NOMAL);
        }                
    }

    private void OnAddPlayerClick()
    {
        // 是自己
        if (StarManage.m_starSveverData.isMyStar)
        {
            // On the player's own star an empty slot opens the friend invite picker; on another
            // star it asks whether to occupy.
            IGameUI<UIStarKaiCaiFriends>.Instance();
        }
        else
        {
            // Button 0 is the occupy text and button 1 cancel, matching the index checked in
            // MessageBoxZhanLingCallBack.
            string[] arData = new string[]{
            StringManager.GetString("STAR_KEJI_7"),
            StringManager.GetString("CANCEL")};

            IGameUI<UIMessageBox>.Instance().ShowMessageBox(StringManager.GetString("STAR_KEJI_12"),
                                arData,
                                MessageBoxZhanLingCallBack, "", false, false);
        }   
    }

    /// <summary>
    /// Only button index 0 triggers the occupy path; any other index is a cancel.
    /// </summary>
    internal void MessageBoxZhanLingCallBack(int btnIdnex)
    {
        if (btnIdnex == 0)
        {
            OnZhanLingClick();
        }
    }

    /// <summary>
    /// Menu template 0 is the nothing-found line.
    /// </summary>
    private void ShowNothingPanel()
    { 
        //没搜到提示
        UIList.Element element = m_menuList.AddLine(0);
    }


    /// <summary>
    /// Starts a scan: it completes guide step 85 if that guide is active, checks diamonds when no
    /// free scans remain, hides the start controls and asks StarManage for a scan.
    /// </summary>
    internal void OnTanSuoClick()
    {
        if (GuideManager.GetGuideListID() == 85)
        {
            GuideManager.CompleteGuide(85);
            GuideManager.StartGuideList();
        }

        // Paid scans stop here and open the charge box if diamonds are short, and no controls are
        // hidden.
        if (StarManage.m_starSveverData.freeScanCount < 1)
        {
            UInt32 useDiamond = (UInt32)StarManage.m_starSveverData.useUnBind;
            if (RoleInfo.m_uDiamond < useDiamond)
            {
                PayManager.ShowChargeBox();
                return;
            }
        }

        // The explore line is the menu list's first element; hiding its button stops a second
        // click before the result arrives.
        if (m_menuList.m_ListElement.Count > 0)
        {
            UIList.Element ele = m_menuList.m_ListElement[0];
            if (ele != null)
            {
                UIText shop_text = ele.m_Collection.GetObject("tansuotxt", UIObject.UIObjectType.Text) as UIText;
                if (shop_text != null)
                {
                    shop_text.SetText(StringManager.GetString("STAR_KEJI_5"));
                    shop_text.SetVisible(false);
                }

                UIButton start_btn = ele.m_Collection.GetObject("tansuo", UIObject.UIObjectType.Button) as UIButton;
                if (start_btn != null)
                {
                    start_btn.SetState(2);
                    start_btn.SetVisible(false);
                }

                UIText subText = ele.m_Collection.GetObject("cast", UIObject.UIObjectType.Text) as UIText;

                if (subText != null)
                {
                    subText.SetVisible(false);
                }

                UIImage subMoney = ele.m_Collection.GetObject("image_money", UIObject.UIObjectType.Image) as UIImage;
                if (subMoney != null)
                {
                    subMoney.SetVisible(false);
                }
            }
        }
        StarManage.GetTanSuoForSever();
        
    }

    /// <summary>
    /// Starts the scan result lock and the marker path for a result; a null result changes nothing.
    /// </summary>
    internal void RefreshTanSuoPanelBuyResult(SC_JDPU_ScanOnce resultData)
    {
        if (resultData == null)
        {
            return;
        }

        // From here the scan lock blocks tab changes, closing, invites and the shop until
        // ShowTanSuoResult ends it.
        m_leftTanSuoMoveTime = m_leftTanSuoMoveTotalTime;
        m_resultData = resultData;

        // Cleared so that, if the line has no marker image, no old image is moved; the result
        // timer still runs without the path.
        m_tanSuoTips = null;
        if (m_menuList.m_ListElement.Count > 0)
        {
            UIList.Element ele = m_menuList.m_ListElement[0];
            if (ele != null)
            {
                UIImage tsz = ele.m_Collection.GetObject("ts_tsz", UIObject.UIObjectType.Image) as UIImage;

                if (tsz != null)
                {
                    tsz.SetVisible(true);
                    m_tanSuoTips = tsz;

                    // The path starts at the image's initial layout position, so each run begins
                    // from the same spot.
                    UnityEngine.Vector2 firstPos = new UnityEngine.Vector2();
                    firstPos.x = m_tanSuoTips.m_fInitX;
                    firstPos.y = m_tanSuoTips.m_fInitY;
                    m_randPos[0] = firstPos;



                    for (int i = 1; i < 5; i++)
                    {
                        // Integer arguments make Unity's Random.Range return an int from 300 to
                        // 899 for x and 150 to 499 for y.
                        float x = UnityEngine.Random.Range(300, 900);
                        float y = UnityEngine.Random.Range(150, 500);


                        UnityEngine.Vector2 speed1 = new UnityEngine.Vector2(x, y);
                        m_randPos[i] = speed1;
                    }


                    // First movement sound; three more play as the later legs start.
                    AudioManager.Play("audio/yinxiao_yidong.wav.audio", true);

                    m_moveTanSuoTipsLeftTime = m_moveTanSuoTipsTotalTime;

                    m_moveIdx = 0;
                }
            }
        }
    }

    /// <summary>
    /// Updates both countdown texts from the current server data; each part checks on its own
    /// whether its text is on screen.
    /// </summary>
    internal void RefreshTime()
    {
        RefreshStarLeftTime();
        RefreshKaiCaiTime();
    }

    private void RefreshStarLeftTime()
    {
        // The star time text exists only in the harvest tab's menu line, so this runs only when
        // type _2 is shown and the list has a line.
        if (m_menuList != null && m_menuList.m_ListElement.Count > 0 && m_showType == UISTARTANSUOTYPE.UISTARTANSUOTYPE_2)
        {
            UIList.Element ele = m_menuList.m_ListElement[0];
            if (ele != null)
            {
                UIText startimeText = ele.m_Collection.GetObject("starlefttime", UIObject.UIObjectType.Text) as UIText;
                if (startimeText != null)
                {
                    startimeText.SetText(GameCommon.GetTimeStringByNum(StarManage.m_starSveverData.EndCDSec));

                }
            }
        }
    }

    /// <summary>
    /// Fills the own-star tips: total harvest time, and time to the next harvest tick of
    /// info.m_time seconds.
    /// </summary>
    private void RefreshKaiCaiTime()
    {
        // The tips list is cleared on every tab switch, so outside the own-star view this usually
        // returns here, and the rob tips line has no such texts.
        if(m_tipsList.m_ListElement.Count < 1)
        {
            return;
        }

        UIList.Element ele = m_tipsList.m_ListElement[0];
        if(null == ele)
        {
            return;
        }
        string id = "kaicaitime";
        UIText cdTime = ele.m_Collection.GetObject(id, UIObject.UIObjectType.Text) as UIText;
        if(null != cdTime)
        {
            cdTime.SetText(GameCommon.GetTimeStringByNum(StarManage.m_starSveverData.myKaicaiTime));
        }

        id = "nexttime";
        UIText oneCdTime = ele.m_Collection.GetObject(id, UIObject.UIObjectType.Text) as UIText;
        if(null != oneCdTime)
        {
            StarTanSuoInfo info = StarManage.GetTanSuoInfoByIdx((uint)StarManage.m_starSveverData.defineid);
            if(null == info)
            {
                return;
            }
            // Time to the next tick is m_time − (elapsed % m_time); e.g. m_time 600 and
            // myKaicaiTime 1450 gives 1450 % 600 = 250, so 350 is shown.
            int temp = StarManage.m_starSveverData.myKaicaiTime % (int)info.m_time;
            temp = (int)info.m_time - temp;
            oneCdTime.SetText(GameCommon.GetTimeStringByNum(temp));
        }
    }

    /// <summary>
    /// Ignored during the scan lock; otherwise it sets the invite-open flag on StarManage and
    /// requests the invite list.
    /// </summary>
    private void OnYaoQing()
    {
        if(m_leftTanSuoMoveTime > 0)// 动画播放中
        {
            return;
        }
        StarManage.m_openYaoQing = true;

        GetYaoQing();
    }

    /// <summary>
    /// Refreshes the potion icons and power texts on the harvest line; it needs the line built by
    /// ShowPlayerPanel and returns if any of the five widgets is missing.
    /// </summary>
    internal void RefreshShowYaoJi()
    {
        if (m_menuList == null || m_menuList.m_ListElement.Count < 1)
        {
            return;
        }

        UIList.Element ele = m_menuList.m_ListElement[0];

        UIIcon attIcon = ele.m_Collection.GetObject("att", UIObject.UIObjectType.Icon) as UIIcon;
        UIIcon defIcon = ele.m_Collection.GetObject("def", UIObject.UIObjectType.Icon) as UIIcon;
        UIText attText = ele.m_Collection.GetObject("atttips", UIObject.UIObjectType.Text) as UIText;
        UIText defText = ele.m_Collection.GetObject("deftips", UIObject.UIObjectType.Text) as UIText;
        UIText fireText = ele.m_Collection.GetObject("currfire", UIObject.UIObjectType.Text) as UIText;

        if (attIcon == null || defIcon == null || attText == null || defText == null || fireText == null)
        {
            return;
        }

        // Both attack count and defense cooldown show both icons; with only one, that potion is
        // drawn in the att icon and text; with neither, a default icon is shown with no text.
        if(StarManage.m_starSveverData.atcBuffCount > 0 && StarManage.m_starSveverData.defBuffCD > 0)
        {
            attIcon.SetVisible(true);
            defIcon.SetVisible(true);
            attText.SetVisible(true);
            defText.SetVisible(true);

            attIcon.Load(m_gongJiYaoJiData.m_strIcon + "_ts");
            defIcon.Load(m_fangYuYaoJiData.m_strIcon + "_ts");
            attText.SetText(string.Format(StringManager.GetString("USE_ONEKEY_2"), StarManage.m_starSveverData.atcBuffCount));
            defText.SetText(string.Format(StringManager.GetString("STAR_KEJI_21"), GameCommon.GetTimeStringByNum(StarManage.m_starSveverData.defBuffCD)));
        }
        else if (StarManage.m_starSveverData.atcBuffCount > 0)
        {
            attIcon.SetVisible(true);
            defIcon.SetVisible(false);
            attText.SetVisible(true);
            defText.SetVisible(false);

            attIcon.Load(m_gongJiYaoJiData.m_strIcon + "_ts");
            attText.SetText(string.Format(StringManager.GetString("USE_ONEKEY_2"), StarManage.m_starSveverData.atcBuffCount));
        }
        else if (StarManage.m_starSveverData.defBuffCD > 0)
        {
            // Defense alone reuses the att slot, so the defense icon and cooldown appear where the
            // attack potion would be.
            attIcon.SetVisible(true);
            defIcon.SetVisible(false);
            attText.SetVisible(true);
            defText.SetVisible(false);

            attIcon.Load(m_fangYuYaoJiData.m_strIcon + "_ts");
            attText.SetText(string.Format(StringManager.GetString("STAR_KEJI_21"), GameCommon.GetTimeStringByNum(StarManage.m_starSveverData.defBuffCD)));
        }
        else
        {
            attIcon.SetVisible(true);
            defIcon.SetVisible(false);
            attText.SetVisible(false);
            defText.SetVisible(false);

            attIcon.Load("ts_zhandouyj");
        }    

        // Both icons open the attack potion window whatever potion they show.
        attIcon.m_pCallBack = OnUseAttckYaoJi;
        defIcon.m_pCallBack = OnUseAttckYaoJi;

        UIImage[] equipYaoji = new UIImage[3] { null, null, null };
        UIText[] fireTexts = new UIText[3] { null, null, null };

        // Resets and rewrites each slot's power text, stopping at the first slot whose widgets are
        // missing.
        for (int i = 0; i < 3; i++)
        {
            if (i >= 3)
            {
                break;
            }

            equipYaoji[i] = ele.m_Collection.GetObject("yaoji_" + i, UIObject.UIObjectType.Image) as UIImage;
            fireTexts[i] = ele.m_Collection.GetObject("fire" + i, UIObject.UIObjectType.Text) as UIText;

            if (equipYaoji[i] == null || fireTexts[i] == null)
            {
                break;
            }

            equipYaoji[i].SetVisible(false);
            fireTexts[i].SetText("");

            if (i < StarManage.m_starSveverData.playerList.Count)
            {
                fireTexts[i].SetText(GameCommon.changeWan(StarManage.m_starSveverData.playerList[i].power));

                for (int j = 0; j < StarManage.m_starSveverData.YaoList.Count; j++)
                {
                    if (StarManage.m_starSveverData.playerList[i].playerid == StarManage.m_starSveverData.YaoList[j].playerid && StarManage.m_starSveverData.YaoList[j].UseDef)
                    {
                        equipYaoji[i].SetVisible(true);
                        // A slot with a UseDef potion entry shows power × 1.2, e.g. 10000 shows as
                        // the converted 12000.
                        fireTexts[i].SetText(GameCommon.changeWan((uint)(StarManage.m_starSveverData.playerList[i].power * 1.2f)));
                        break;
                    }
                }

            }
        }


        // With attack potions left the player's power is shown as fight × 1.2, otherwise
        // unchanged.
        if (StarManage.m_starSveverData.atcBuffCount > 0)
        {
            fireText.SetText(StringManager.GetString("SUILUAN_BUFF_ZDL") + ": " + GameCommon.changeWan((uint)(RoleInfo.m_uFight * 1.2f)));
        }
        else
        {
            fireText.SetText(StringManager.GetString("SUILUAN_CUR_ZDL") + ": " + GameCommon.changeWan(RoleInfo.m_uFight));
        }
    }

    


    /// <summary>
    /// Ignored during the scan lock; otherwise it leaves the current windows and opens the E_XINGYU
    /// shop.
    /// </summary>
    private void OnShopClick()
    {
        if (m_leftTanSuoMoveTime > 0)// 动画播放中
        {
            return;
        }

        GameUIManager.skipExcludeMain(ESkipType.ESkipType_1);
        IGameUI<UIShopMain>.Instance().ShowShop(E_SHOP_TYPE.E_XINGYU);
    }


    /// <summary>
    /// Sends a request for the player's invite list with no fields set.
    /// </summary>
    internal void GetYaoQing()
    {
        CS_JDPU_GetMyYaoqinglist oCS_StarYaoQingSys = new CS_JDPU_GetMyYaoqinglist();
        Network.Send(oCS_StarYaoQingSys);
    }

    /// <summary>
    /// Shows or hides only the invite red dot; the invite button itself stays visible.
    /// </summary>
    internal void SetYaoQingVisible(bool visible)
    {
        m_yaoQingRed.SetVisible(visible);
    }
}

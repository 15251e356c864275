/*
 * Drives the screen for a tiered challenge mode of consecutive passes: a 2D panel plus 3D boss or
 * chest models placed at named scene dummies. OnCreate builds the panel, binds button callbacks,
 * reads dummy transforms and starts a one-second camera glide that OnUpdate advances each frame.
 * ShowSuiLuan redraws everything from SuiLuanManager's static state. It fills one list line
 * (monster, chest or finished summary), then calls ShowPassProgress, ShowRecentBoxOrBuff, ShowBoss
 * and ShowFirstInfo in that order, because the chest markers read the bar labels the progress step
 * stores. Shop and formation screens hide this one with SetPanelVisible, and ReOpenCallBack
 * restores it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton screen reached through IGameUI&lt;UISuiLuan&gt;; all game data is read from
/// SuiLuanManager statics, and only layout values and cached costs live here.
/// </summary>
class UISuiLuan : IGameUI<UISuiLuan>
{
    private UIPanel m_uiPanel = null;
    private UIList m_listContent = null;

    private UIText m_txtLastStar = null;
    private UIText m_txtHighStar = null;
    /// <summary>
    /// Seven attribute lines; buffs past the seventh are not shown.
    /// </summary>
    private UIText[] m_txtAttrs = new UIText[7];

    /// <summary>
    /// Labels beside the progress bar: index 0 at the bottom, 1 at the split point between the
    /// lower and upper segments, 2 at the top.
    /// </summary>
    private UIText[] m_txtPassNum = new UIText[3];
    private UIImage m_imgProgress = null;
    private UIImage m_imgJianTou = null;
    private UIText m_txtCurPass = null;
    /// <summary>
    /// Up to two chest markers on the progress bar, each paired with the text label at the same
    /// index in m_txtPassState.
    /// </summary>
    private UIImage[] m_imgPassState = new UIImage[2];
    private UIText[] m_txtPassState = new UIText[2];

    //first pass info
    private UIImage m_imgFirstHead = null;
    private UIImage m_imgFirstColor = null;
    private UIText m_txtFirstName = null;
    private UIText m_txtFirstStarNum = null;

    //some values
    private uint m_nResetCost = 0;
    private uint m_nResetTimes = 0;
    private uint m_nOpenBoxCost = 0;

    /// <summary>
    /// Pass for which ShowBoss last built models; the models are rebuilt only when the current pass
    /// differs from it or a rebuild is forced.
    /// </summary>
    private uint m_nPrePass = 0;
    /// <summary>
    /// Values written by ShowPassProgress and read by ShowRecentBoxOrBuff; m_nPass1 of 0 means the
    /// bar is in its single upper-range mode and the middle label is hidden.
    /// </summary>
    private uint m_nPass0 = 0;
    private uint m_nPass1 = 0;
    /// <summary>
    /// Top label is fixed at the maximum pass.
    /// </summary>
    private uint m_nPass2 = SuiLuan.MAX_PASS;

    //scene objects
    private SceneObject m_objBoss0 = null;
    private SceneObject m_objBoss1 = null;
    private IRenderInstance m_objBox = null;

    /// <summary>
    /// Transforms copied from the map's dummies in OnCreate; a dummy missing from the map leaves
    /// the zero vector or identity rotation.
    /// </summary>
    private Vector3 m_vBossPos0 = Vector3.zero;
    private Vector3 m_vBossPos1 = Vector3.zero;
    private Vector3 m_vCameraPos = Vector3.zero;
    private Vector3 m_vCameraPosInit = Vector3.zero;

    private Quaternion m_qBossRot0 = Quaternion.identity;
    private Quaternion m_qBossRot1 = Quaternion.identity;
    private Quaternion m_qCameraRot = Quaternion.identity;

    private const float CAMERA_ANIM_TIME = 1f;

    /// <summary>
    /// While set, OnUpdate moves the main camera from m_vCameraPosInit toward m_vCameraPos, timed
    /// from m_fAnimTime.
    /// </summary>
    private bool m_bStartCameraAnim = false;
    private float m_fAnimTime = 0f;

    /// <summary>
    /// Per-boss game time before which UpdateAnim will not switch clips, and whether the next
    /// switch plays the special idle clip.
    /// </summary>
    private float m_fNextAnimTime0 = 0;
    private float m_fNextAnimTime1 = 0;

    private bool m_bNextSpecial0 = false;
    private bool m_bNextSpecial1 = false;

    /// <summary>
    /// Run once when the screen instance is created; it does not fill in pass data, which waits for
    /// ShowSuiLuan.
    /// </summary>
    protected override void OnCreate()
    {
        //create ui panel
        m_uiPanel = UIManager.CreatePanel("ui/uisuiluan.xml");
        m_uiPanel.SetCallBack("btnclose", OnClickClose);
        m_uiPanel.SetCallBack("btn_reset", OnClickReset);
        m_uiPanel.SetCallBack("btn_reward", OnClickReward);
        m_uiPanel.SetCallBack("btn_onekey", OnClickSaoDang);
        m_uiPanel.SetCallBack("btn_shop", OnClickShop);
        m_uiPanel.SetCallBack("btn_rank", OnClickRank);
        m_uiPanel.SetCallBack("btn_help", OnClickHelp);
        m_uiPanel.SetCallBack("btn_backmain", OnClickBackMain);
        m_uiPanel.SetCallBack("btn_explore", OnClickExplore);
        // Tapping the first-clear player's head opens the same ranking screen as the rank button.
        m_uiPanel.SetCallBack("img_first_head", OnClickRank);

        UpdateShopRed();

        m_listContent = m_uiPanel.GetObject("list_content") as UIList;
        // Rolling is switched off on the content list, which only ever holds the single line
        // ShowSuiLuan adds.
        m_listContent.m_bRollEnable = false;

        m_txtLastStar = m_uiPanel.GetObject("txt_last_star") as UIText;
        m_txtHighStar = m_uiPanel.GetObject("txt_high_star") as UIText;

        m_imgProgress = m_uiPanel.GetObject("img_progress") as UIImage;
        m_imgJianTou = m_uiPanel.GetObject("img_jiantou") as UIImage;
        m_txtCurPass = m_uiPanel.GetObject("txt_cur_level") as UIText;

        //first pass
        m_imgFirstHead = m_uiPanel.GetObject("img_first_head") as UIImage;
        m_imgFirstColor = m_uiPanel.GetObject("img_first_color") as UIImage;
        m_txtFirstName = m_uiPanel.GetObject("txt_first_name") as UIText;
        m_txtFirstStarNum = m_uiPanel.GetObject("txt_star_num") as UIText;

        // One loop fills all three widget arrays: the name suffix i runs 0-6 for attributes, 0-2
        // for bar labels and 0-1 for chest markers.
        for (int i = 0; i < 7; i++)
        {
            m_txtAttrs[i] = m_uiPanel.GetObject("txt_cur_attr" + i) as UIText;

            if (i < 3)
            {
                m_txtPassNum[i] = m_uiPanel.GetObject("txt_pro_" + i) as UIText;
            }

            if (i < 2)
            {
                m_imgPassState[i] = m_uiPanel.GetObject("img_pass_state_" + i) as UIImage;
                m_txtPassState[i] = m_uiPanel.GetObject("txt_pass_state_" + i) as UIText;
            }
        }

        m_uiPanel.SetObjectVisible("btn_explore", OpenLimit.GetOpen(97u));

        // Adds a 500 by 300 image at runtime as a tap area for opening the chest, starting 200
        // units from the panel's left edge.
        UIImage imgBox = m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Image, "img_box", m_uiPanel, 0) as UIImage;
        imgBox.m_Rect.m_fLeft = 200;
        imgBox.m_Rect.m_fRight = imgBox.m_Rect.m_fLeft + 500;
        // Subtracting the panel's own Y offset from the screen-centred top keeps the 300-unit-tall
        // area vertically centred on screen in panel-relative coordinates.
        imgBox.m_Rect.m_fTop = (UIManager.GetUIScreenHeight() - 300) / 2 - m_uiPanel.m_fY;
        imgBox.m_Rect.m_fBottom = imgBox.m_Rect.m_fTop + 300;

        imgBox.m_pCallBack = OnClickOpenBox;

        OpenMoneyList();

        AudioManager.SetMusic("audio/yinyue_xinzhanrukou.wav.audio");

        // Dummy names combine the current map id with a suffix, so each map that hosts this mode
        // carries its own boss and camera markers.
        uint uMapID = SceneManager.m_CurMapConfig.m_uMapID;
        SceneManager.Dummy dummyBoss0 = SceneManager.GetDummy("suiluan_" + uMapID + "_boss0");
        SceneManager.Dummy dummyBoss1 = SceneManager.GetDummy("suiluan_" + uMapID + "_boss1");
        SceneManager.Dummy dummyCamera = SceneManager.GetDummy("suiluan_" + uMapID + "_camera");
        SceneManager.Dummy dummyCameraInit = SceneManager.GetDummy("suiluan_" + uMapID + "_camera_init");

        if (dummyBoss0 != null)
        {
            m_vBossPos0 = dummyBoss0.m_vPos;
            m_qBossRot0 = dummyBoss0.m_qRot;
        }

        if (dummyBoss1 != null)
        {
            m_vBossPos1 = dummyBoss1.m_vPos;
            m_qBossRot1 = dummyBoss1.m_qRot;
        }

        if (dummyCamera != null)
        {
            m_vCameraPos = dummyCamera.m_vPos;
            m_qCameraRot = dummyCamera.m_qRot;
        }

        if (dummyCameraInit != null)
        {
            m_vCameraPosInit = dummyCameraInit.m_vPos;
        }

        // The camera is placed at the named dummy first; then the glide starts from the init
        // dummy, and OnUpdate overwrites the position on the next frame.
        CameraManager.SetPosition("suiluan_" + uMapID + "_camera", 0, 0);
        m_bStartCameraAnim = true;
        m_fAnimTime = GameRoot.m_fTimeSinceGameStart;
    }

    /// <summary>
    /// Releases the three models this screen creates before destroying the panel itself.
    /// </summary>
    protected override void OnDestroy()
    {
        if (m_objBox != null) m_objBox.Destroy();
        if (m_objBoss0 != null) m_objBoss0.Destroy();
        if (m_objBoss1 != null) m_objBoss1.Destroy();

        m_uiPanel.Destroy();
    }

    /// <summary>
    /// Called every frame; advances the camera glide and the idle clip cycle of both bosses.
    /// </summary>
    internal override void OnUpdate()
    {
        if (m_bStartCameraAnim)
        {
            float fDelta = GameRoot.m_fTimeSinceGameStart - m_fAnimTime;

            // Once more than one second has passed, the camera snaps to its final position and
            // boss 0 is armed to play its special clip at once, as its next-time is 0.
            if (fDelta > CAMERA_ANIM_TIME)
            {
                //should end camera anim
                Camera.main.transform.position = m_vCameraPos;
                m_bStartCameraAnim = false;

                m_fNextAnimTime0 = 0;
                m_bNextSpecial0 = true;
            }
            else
            {
                // Linear glide by elapsed fraction: 0.25 seconds in gives 0.25, a quarter of the
                // way from the init position to the final one.
                float fProgress = fDelta / CAMERA_ANIM_TIME;
                Camera.main.transform.position = Vector3.Lerp(m_vCameraPosInit, m_vCameraPos, fProgress);
            }
        }

        UpdateAnim(m_objBoss0, ref m_fNextAnimTime0, ref m_bNextSpecial0);
        UpdateAnim(m_objBoss1, ref m_fNextAnimTime1, ref m_bNextSpecial1);
    }

    // ani
    void UpdateAnim(SceneObject objModel, ref float fNextTime, ref bool bNextSpecial)
    {
        if (objModel == null || objModel.m_ObjectRender == null || objModel.m_ObjectRender.m_RenderInstance == null)
        {
            return;
        }

        IRenderInstance intance = objModel.m_ObjectRender.m_RenderInstance;
        // GetAnimLength of 0 is taken as "clip absent", and such a model never has its idle cycle
        // driven here.
        if (intance.GetAnimLength("daiji_zhanli_teshu") > 0)
        {

            if (fNextTime < GameRoot.m_fTimeSinceGameStart)
            {

                //when is special, next is common
                if (bNextSpecial)
                {
                    intance.PlayAnim("daiji_zhanli_teshu", 0.3f, 0.0f, false);

                    fNextTime = GameRoot.m_fTimeSinceGameStart + intance.GetAnimLength("daiji_zhanli_teshu");
                }
                else
                {
                    intance.PlayAnim("daiji_zhanli", 0.3f, 0.0f, false);

                    // Example: plain idle at game time 100 sets the next switch to somewhere
                    // between 104 and 108, after which the special clip plays.
                    fNextTime = GameRoot.m_fTimeSinceGameStart + UnityEngine.Random.Range(4f, 8f);
                }

                bNextSpecial = !bNextSpecial;

            }
        }
    }

    /** functions  on click call back */

    internal void UpdateShopRed()
    {
        // Shows the shop button's red dot when the shop of this mode has a claimable reward.
        m_uiPanel.SetObjectVisible("image_shop_red", ShopManager.CheckShopReward(UIShopExchange.ShopType.SJZD));
    }

    /// <summary>
    /// Leaves the mode; the closing callback is only hooked when a loading screen instance exists
    /// after leaving, otherwise CloseSuiLuanCallBack never runs.
    /// </summary>
    internal void OnClickClose()
    {
        SuiLuanManager.OnLevelSuiLuan();

        if (IGameUI<UILoading>.Instance(false) != null)
        {
            IGameUI<UILoading>.Instance(false).m_pCloseCallback = CloseSuiLuanCallBack;
        }
    }

    void CloseSuiLuanCallBack()
    {
        // With saved navigation history the UI steps back through it; with none it opens the star
        // menu on this mode's tab.
        if (GameUIManager.m_kipUiData.Count > 0)
        {
            GameUIManager.skipBackExcludeMain();
        }
        else
        {
            IGameUI<UIStarMenu>.Instance().showTypeBtn(UIStarMenu.MenuType.eSuiluan);
        }
    }

    /// <summary>
    /// When the run is not finished, a confirmation showing the reset price is shown first; a
    /// finished run resets straight away.
    /// </summary>
    internal void OnClickReset()
    {
        if (!SuiLuanManager.m_bDone)
        {
            // OK is placed first, so index 0 in ResetNotCallBack means confirmed and any other
            // index cancels.
            string[] strBtn = { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
            string strFormat = string.Format(StringManager.GetString("SUILUAN_RESET_NOT"), SuiLuanManager.m_nResetMoney);
            IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(strFormat, strBtn, ResetNotCallBack, "");
        }
        else ResetSuiLuan();
    }

    void ResetNotCallBack(int btnIdnex)
    {
        if (btnIdnex == 0)
        {
            //not done, reset, so needmoney cant be 0, otherwise just ok
            ResetSuiLuan();
        }
    }

    /// <summary>
    /// Reset priority: free resets first, then paid ones, else a no-times tip.
    /// </summary>
    void ResetSuiLuan()
    {
        if (SuiLuanManager.m_nFreeResetTimes != 0)
        {
            SuiLuanManager.ResetSuiLuan();
        }
        else if (SuiLuanManager.m_nUnFreeResetTimes != 0)
        {
            // The charge box opens only when the paid reset has a positive price and the diamonds
            // fall short; a price of 0 always resets.
            if (SuiLuanManager.m_nResetMoney > 0 && RoleInfo.m_uDiamond < SuiLuanManager.m_nResetMoney)
            {
                GoToPay();
            }
            else
                SuiLuanManager.ResetSuiLuan();
        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("SUILUAN_RESET_NO_TIMES"));
        }
    }

    void GoToPay()
    {
        PayManager.ShowChargeBox();
    }

    void OnClickReward()
    {
        IGameUI<UISuiLuanRewardView>.Instance().ShowRewardList();
    }

    /// <summary>
    /// Bound to the fight button of the monster line; starts the battle for the current pass.
    /// </summary>
    void OnClickFight()
    {
        //fight

        // for guide
        if (GuideManager.GetGuideListID() == 30)
        {
            GuideManager.CompleteGuide(30);
            GuideManager.StartGuideList(0, false);
        }

        // The win flag is cleared when the request is sent, so a result from a previous battle is
        // not read as this one's.
        Network.Send(new CS_SjzdBattle() { id = SuiLuanManager.m_nCurPass });
        BattleManager.m_bWin = false;

        PostInfo.Post(PostInfo.EPostType.SUILUAN_SELECT);
    }

    void OnClickSaoDang()
    {
        // Sweeping is only offered for passes below the highest reached; at or above it a tip is
        // shown instead.
        if (SuiLuanManager.m_nCurPass < SuiLuanManager.m_nHighPass)
            IGameUI<UISuiLuanSaoDangSet>.Instance();
        else
            TipsManage.ShowTips(StringManager.GetString("SUILUAN_CANT_SAODANG"));
    }

    /// <summary>
    /// Shared by the 3D tap area and both open buttons of the chest line; does nothing when the
    /// current pass has no chest.
    /// </summary>
    void OnClickOpenBox()
    {
        //cost and times
        if (SuiLuan.GetSuiLuanBox(SuiLuanManager.m_nCurPass) == null) return;

        // Paid opens with times left compare the price cached by the last ShowSuiLuan against the
        // diamonds; a free open skips both checks and always sends the request.
        if (!SuiLuanManager.m_bFreeOpenBox &&
            SuiLuanManager.m_nOpenBoxTimes > 0 &&
            m_nOpenBoxCost > RoleInfo.m_uDiamond)
        {
            PayManager.RequestItemList();
        }
        else if (!SuiLuanManager.m_bFreeOpenBox &&
                 SuiLuanManager.m_nOpenBoxTimes == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("OPEN_BOX_TIMES_OVER"));
        }
        else Network.Send(new CS_SjzdOpenChest() { times = 1, jump = false });
    }


    /// <summary>
    /// Moves past the chest; the request sets jump and leaves the times field at its default.
    /// </summary>
    void OnClickNext()
    {
        //try next
        Network.Send(new CS_SjzdOpenChest() { jump = true });
    }



    void OnClickShop()
    {
        //shop

        // for guide
        if (GuideManager.GetGuideListID() == 31)
        {
            GuideManager.CompleteGuide(31);
            GuideManager.StartGuideList(0, false);
        }

        // This screen is hidden rather than closed, and the shop's close callback brings it back
        // through ReOpenCallBack.
        SetPanelVisible(false);
        IGameUI<UIShopMain>.Instance(true).ShowShop(E_SHOP_TYPE.E_SUILUAN);
        IGameUI<UIShopMain>.Instance(false).m_pCloseCallback = ReOpenCallBack;
    }

    /// <summary>
    /// Used as the close callback of the shop and formation screens: shows the panel again,
    /// re-enters the mode, and puts the camera straight at its final position without the glide.
    /// </summary>
    internal void ReOpenCallBack()
    {
        SetPanelVisible(true);
        SuiLuanManager.EnterSuiLuan();
        CameraManager.SetPosition("suiluan_" + SceneManager.m_CurMapConfig.m_uMapID + "_camera", 0, 0);
        Camera.main.transform.position = m_vCameraPos;
    }

    /// <summary>
    /// Formation screen; it follows the same hide-and-reopen path as the shop.
    /// </summary>
    void OnClickBuZhen()
    {
        SetPanelVisible(false);
        IGameUI<UIBuZhen>.Instance(true).m_pCloseCallback = ReOpenCallBack;
    }

    void OnClickRank()
    {
        IGameUI<UISuiLuanRank>.Instance();
    }

    void OnClickHelp()
    {
        IGameUI<UIHelp>.Instance().showType(HELP_TYPE.SUILUAN);
    }

    void OnClickExplore()
    {
        IGameUI<UISuiLuanExplore>.Instance();
    }

    /// <summary>
    /// Leaves the mode and, unlike OnClickClose, drops all saved navigation and clears the UI
    /// stack, so there is no step back.
    /// </summary>
    void OnClickBackMain()
    {
        SuiLuanManager.OnLevelSuiLuan();
        GameUIManager.ClearAllSkipData();
        GameUIManager.Clear();
    }

    /*end func*/
    /*start show fucntins, show bg,color,icon*/

    internal void ShowSuiLuan()
    {
        //info
        m_txtLastStar.SetText(SuiLuanManager.m_nLeftStar + "/" + SuiLuanManager.m_nTotalStar);
        m_txtHighStar.SetText(SuiLuanManager.m_nHighStar + "");

        //cur attrs
        for (int i = 0; i < 7; i++)
        {
            // Each line reads like "Attack:+5%": the attribute type is upper-cased to form a
            // string key, wrapped in colour markup, followed by the buff value and a percent sign.
            if (i < SuiLuanManager.m_BuffList.Count)
                m_txtAttrs[i].SetText(
                    "#ce8e4bc" +
                    StringManager.GetString(SuiLuanManager.m_BuffList[i].attrtype.ToUpper()) +
                    "#C" +
                    ":+" +

                    SuiLuanManager.m_BuffList[i].var +
                    "%");
            else
                m_txtAttrs[i].SetText("");
        }

        // With no buffs every line was emptied above, and the first one then carries the
        // no-attribute text.
        if (SuiLuanManager.m_BuffList.Count == 0)
        {
            m_txtAttrs[0].SetText(StringManager.GetString("SUILUAN_NO_ATTR"));
        }

        m_nResetCost = 0;
        m_nResetTimes = 0;

        // The list holds exactly one line after this method: type 2 for a finished run, type 1 for
        // a chest pass, type 0 for a monster pass, or none if the current pass has neither.
        m_listContent.Clear();

        if (SuiLuanManager.m_bDone)
        {
            //create reward box
            UIList.Element elerew = m_listContent.AddLine(2);
            UIText txtCur = elerew.m_Collection.GetObject("txt_cur_pass") as UIText;
            UIText txtHighest = elerew.m_Collection.GetObject("txt_highest_pass") as UIText;
            UIText txtFreeReset = elerew.m_Collection.GetObject("txt_reset_free") as UIText;
            UIText txtCost = elerew.m_Collection.GetObject("txt_cost") as UIText;
            UIText txtOverTip = elerew.m_Collection.GetObject("txt_over_tips") as UIText;
            UIButton btnFreeReset = elerew.m_Collection.GetObject("btn_reset_free") as UIButton;

            //this is correct ,make sure show count valid
            uint uCurPass = System.Math.Min(SuiLuanManager.m_nCurPass - 1, SuiLuan.MAX_PASS);

            elerew.m_Collection.SetCallBack("btn_reset", OnClickReset);
            elerew.m_Collection.SetCallBack("btn_reset_free", OnClickReset);

            elerew.m_Collection.SetObjectVisible("new_record",
                                                 (uCurPass > SuiLuanManager.m_nLastHighPass));

            txtCur.SetText(StringManager.GetString("SUILUAN_CUR_STAR") + ":" + uCurPass);
            txtHighest.SetText(StringManager.GetString("SUILUAN_HIGHTEST_STAR") + ":" + SuiLuanManager.m_nLastHighPass);
            txtOverTip.SetText("");

            // Ten reward slots; entries past the tenth are not shown, and slots whose reward has
            // no item config are hidden.
            for (int i = 0; i < 10; i++)
            {
                UIIcon iconRew = elerew.m_Collection.GetObject("icon_reward_" + i) as UIIcon;
                UIText txtRewCount = elerew.m_Collection.GetObject("txt_reward_num" + i) as UIText;

                if (i < SuiLuanManager.m_TotalReward.Count)
                {
                    OneReward rew = SuiLuanManager.m_TotalReward[i];
                    Item.Config item = RewardManager.GetRewardItem((RewardManager.ERewardType)rew.RewardType, rew.defineid);
                    if (item != null)
                    {
                        iconRew.LoadItem(item);
                        // The lambda captures the loop's own local item, so each icon opens its
                        // own reward.
                        iconRew.m_pCallBack = delegate() { OnClickItem(item); };
                        txtRewCount.SetText("x" + GameCommon.changeWan(rew.count));
                    }
                    else
                    {
                        iconRew.SetVisible(false);
                        txtRewCount.SetVisible(false);
                    }

                }
                else
                {
                    iconRew.SetVisible(false);
                    txtRewCount.SetVisible(false);
                }
            }

            //reset ui
            if (SuiLuanManager.m_nFreeResetTimes != 0)
            {
                m_nResetTimes = SuiLuanManager.m_nFreeResetTimes;
                txtFreeReset.SetText(StringManager.GetString("SUILUAN_RESET_FREE"));
                elerew.m_Collection.SetObjectVisible("btn_reset", false);
                elerew.m_Collection.SetObjectVisible("txt_reset", false);
                elerew.m_Collection.SetObjectVisible("image_diamond", false);
                elerew.m_Collection.SetObjectVisible("txt_cost", false);
                elerew.m_Collection.SetObjectVisible("btn_reset_free", true);
                elerew.m_Collection.SetObjectVisible("txt_reset_free", true);
            }
            else if (SuiLuanManager.m_nUnFreeResetTimes != 0)
            {
                m_nResetTimes = SuiLuanManager.m_nUnFreeResetTimes;
                m_nResetCost = SuiLuanManager.m_nResetMoney;

                string color = m_nResetCost <= RoleInfo.m_uDiamond ? "#c00f02a" : "#cff0000";

                txtCost.SetText(color + m_nResetCost);
                elerew.m_Collection.SetObjectVisible("btn_reset", true);
                elerew.m_Collection.SetObjectVisible("txt_reset", true);
                elerew.m_Collection.SetObjectVisible("image_diamond", true);
                elerew.m_Collection.SetObjectVisible("txt_cost", true);
                elerew.m_Collection.SetObjectVisible("btn_reset_free", false);
                elerew.m_Collection.SetObjectVisible("txt_reset_free", false);
            }
            else
            {
                txtFreeReset.SetText(StringManager.GetString("SUILUAN_RESET"));
                txtOverTip.SetText(StringManager.GetString("SUILUAN_RESET_NO_TIMES"));
                btnFreeReset.SetState(2);
                elerew.m_Collection.SetObjectVisible("btn_reset", false);
                elerew.m_Collection.SetObjectVisible("txt_reset", false);
                elerew.m_Collection.SetObjectVisible("image_diamond", false);
                elerew.m_Collection.SetObjectVisible("txt_cost", false);
                elerew.m_Collection.SetObjectVisible("btn_reset_free", true);
                elerew.m_Collection.SetObjectVisible("txt_reset_free", true);
            }

        }
        else
        {
            //check recent box
            SuiLuan.SuiLuanBox fackBox = SuiLuan.GetSuiLuanBox(SuiLuanManager.m_nCurPass);

            // A chest at the current pass takes precedence over a monster at the same pass.
            if (fackBox != null)
            {
                UIList.Element eleBox = m_listContent.AddLine(1);
                UIButton btnOpen = eleBox.m_Collection.GetObject("btn_open") as UIButton;
                UIText txtOpen = eleBox.m_Collection.GetObject("txt_open") as UIText;
                UIText txtName = eleBox.m_Collection.GetObject("txt_name") as UIText;
                UIText txtCost = eleBox.m_Collection.GetObject("txt_cost") as UIText;
                UIText txtLeftTimes = eleBox.m_Collection.GetObject("txt_left_times") as UIText;

                eleBox.m_Collection.SetCallBack("btn_open", OnClickOpenBox);
                eleBox.m_Collection.SetCallBack("btn_open_free", OnClickOpenBox);
                eleBox.m_Collection.SetCallBack("btn_next", OnClickNext);

                txtName.SetText(string.Format(StringManager.GetString("SUILUAN_PASS_NUM"), fackBox.m_nDefineID) +
                                StringManager.GetString("SUILUAN_REWARD_BOX"));

                //show reward
                for (int i = 0; i < 5; i++)
                {
                    if (i < fackBox.m_strReward.Length)
                    {

                        UIIcon iconIcon = eleBox.m_Collection.GetObject("icon_reward_" + i) as UIIcon;

                        string strReward = fackBox.m_strReward[i];
                        string[] strArray = strReward.Split('-');
                        uint uType = System.Convert.ToUInt32(strArray[0]);
                        uint uDefineId = System.Convert.ToUInt32(strArray[1]);
                        uint uCount = System.Convert.ToUInt32(strArray[2]);

                        Item.Config fackItem = RewardManager.GetRewardItem((RewardManager.ERewardType)uType, uDefineId);

                        if (fackItem != null)
                        {
                            iconIcon.LoadItem(fackItem);
                            iconIcon.m_pCallBack = delegate() { OnClickItem(fackItem); };
                        }
                        else iconIcon.SetVisible(false);
                    }
                    else
                    {
                        eleBox.m_Collection.SetObjectVisible("image_reward_" + i, false);
                    }
                }

                // A free open shows only the free button; the cost, remaining times and next
                // controls are hidden.
                if (SuiLuanManager.m_bFreeOpenBox)
                {
                    eleBox.m_Collection.SetObjectVisible("image_diamond", false);
                    eleBox.m_Collection.SetObjectVisible("txt_cost", false);
                    eleBox.m_Collection.SetObjectVisible("txt_left_times", false);
                    eleBox.m_Collection.SetObjectVisible("btn_next", false);
                    eleBox.m_Collection.SetObjectVisible("txt_next", false);
                    eleBox.m_Collection.SetObjectVisible("btn_open", false);
                    eleBox.m_Collection.SetObjectVisible("txt_open", false);
                    eleBox.m_Collection.SetObjectVisible("btn_open_free", true);
                    eleBox.m_Collection.SetObjectVisible("txt_open_free", true);
                }
                else
                {
                    eleBox.m_Collection.SetObjectVisible("btn_open_free", false);
                    eleBox.m_Collection.SetObjectVisible("txt_open_free", false);
                    txtLeftTimes.SetText(string.Format(StringManager.GetString("LEFT_OPEN_TIMES"), SuiLuanManager.m_nOpenBoxTimes));

                    // The price list is indexed by opens already used: with 5 total opens and 3
                    // left, index 2 picks the third price in m_strCost.
                    if (SuiLuanManager.m_nOpenBoxTimes != 0)
                    {
                        //show cost
                        int iOpenCost = (int)(fackBox.m_nTimes - SuiLuanManager.m_nOpenBoxTimes);
                        string strCost = fackBox.m_strCost;
                        string[] strArray = strCost.Split('-');

                        // When the used count falls outside the price list, the open button is
                        // greyed and the cost hidden, and m_nOpenBoxCost keeps its older value.
                        if (iOpenCost >= 0 && iOpenCost < strArray.Length)
                        {
                            m_nOpenBoxCost = uint.Parse(strArray[iOpenCost]);

                            string color = m_nOpenBoxCost <= RoleInfo.m_uDiamond ? "#c00f02a" : "#cff0000";

                            txtCost.SetText(color + m_nOpenBoxCost);
                        }
                        else
                        {
                            btnOpen.SetState(2);
                            eleBox.m_Collection.SetObjectVisible("image_diamond", false);
                            eleBox.m_Collection.SetObjectVisible("txt_cost", false);
                            eleBox.m_Collection.SetObjectVisible("txt_left_times", false);
                        }
                    }
                    else
                    {
                        //disenble
                        btnOpen.SetState(2);
                        txtOpen.m_fInitX -= 20;
                        txtLeftTimes.SetText(StringManager.GetString("OPEN_BOX_TIMES_OVER"));
                        txtLeftTimes.SetDefaultColor(0xfff4873a);
                        eleBox.m_Collection.SetObjectVisible("image_diamond", false);
                        eleBox.m_Collection.SetObjectVisible("txt_cost", false);
                    }
                }
            }
            else
            {
                //check recent monster
                SuiLuan.SuiLuanMonster fackMonster = SuiLuan.GetSuiLuanMonster(SuiLuanManager.m_nCurPass);

                if (fackMonster != null)
                {
                    UIList.Element eleMonster = m_listContent.AddLine(0);
                    UIText txtName = eleMonster.m_Collection.GetObject("txt_name") as UIText;
                    UIText txtCondition = eleMonster.m_Collection.GetObject("txt_condition") as UIText;
                    UIText txtCurZDL = eleMonster.m_Collection.GetObject("txt_zdl") as UIText;
                    UIText txtSuggestZDL = eleMonster.m_Collection.GetObject("txt_suggest_zdl") as UIText;
                    UIText txtRewNum0 = eleMonster.m_Collection.GetObject("txt_num_0") as UIText;
                    UIText txtRewNum1 = eleMonster.m_Collection.GetObject("txt_num_1") as UIText;
                    UIText txtReset = eleMonster.m_Collection.GetObject("txt_cost") as UIText;
                    UIText txtOverTip = eleMonster.m_Collection.GetObject("txt_over_tips") as UIText;
                    UIImage imgDiamomd = eleMonster.m_Collection.GetObject("image_diamond") as UIImage;
                    UIButton btnReset = eleMonster.m_Collection.GetObject("btn_reset") as UIButton;
                    UIText txtReSet2 = eleMonster.m_Collection.GetObject("txt_reset") as UIText;
                    UIButton btnFight = eleMonster.m_Collection.GetObject("btn_fight") as UIButton;
                    UIText txtFight = eleMonster.m_Collection.GetObject("txt_fight") as UIText;

                    eleMonster.m_Collection.SetCallBack("btn_reset", OnClickReset);
                    eleMonster.m_Collection.SetCallBack("btn_fight", OnClickFight);
                    eleMonster.m_Collection.SetCallBack("btn_saodang", OnClickSaoDang);
                    eleMonster.m_Collection.SetCallBack("btn_buzhen", OnClickBuZhen);

                    // The pass name format takes the pass number and the monster's name.
                    txtName.SetText(string.Format(StringManager.GetString("PASS_NAME"), fackMonster.m_nDefineID, fackMonster.m_strName));

                    for (int i = 0; i < 3; i++)
                    {
                        // Lights one star image per star of the monster, up to three.
                        eleMonster.m_Collection.SetObjectVisible("image_star" + i, fackMonster.m_nStar > i);
                    }

                    // The condition text key is chosen by appending the condition type number to a
                    // fixed prefix, and its parameter fills the format.
                    txtCondition.SetText(string.Format(StringManager.GetString("SUILUAN_CONDITION" + fackMonster.m_nConditionType), fackMonster.m_nConditionParam));

                    // Combat power is labelled as buffed when any buff is active; nothing is shown
                    // when the buffed value is 0.
                    string strZDLLabel = SuiLuanManager.m_BuffList.Count > 0 ? StringManager.GetString("SUILUAN_BUFF_ZDL") : StringManager.GetString("SUILUAN_CUR_ZDL");
                    if (SuiLuanManager.m_nBuffZDL != 0)
                        txtCurZDL.SetText(strZDLLabel + ": #c29e52f" + GameCommon.changeWan(SuiLuanManager.m_nBuffZDL));
                    else
                        txtCurZDL.SetText("");

                    txtSuggestZDL.SetText(StringManager.GetString("SUILUAN_SUGGEST_ZDL") + ": #cfff600" + GameCommon.changeWan(fackMonster.m_nNeedZDL));

                    // Reward counts are only filled when the monster has exactly two reward
                    // entries; each count is the third '-' field.
                    if (fackMonster.m_Rewards.Length == 2)
                    {
                        string[] strArray = fackMonster.m_Rewards[0].Split('-');
                        string[] strArray2 = fackMonster.m_Rewards[1].Split('-');
                        txtRewNum0.SetText("x" + strArray[2]);
                        txtRewNum1.SetText("x" + strArray2[2]);
                    }

                    //reset ui
                    if (SuiLuanManager.m_nFreeResetTimes != 0)
                    {
                        m_nResetTimes = SuiLuanManager.m_nFreeResetTimes;
                        txtReSet2.SetText(StringManager.GetString("SUILUAN_RESET_FREE"));
                        imgDiamomd.SetVisible(false);
                        txtReset.SetVisible(false);
                        txtOverTip.SetVisible(false);
                    }
                    else if (SuiLuanManager.m_nUnFreeResetTimes != 0)
                    {
                        m_nResetTimes = SuiLuanManager.m_nUnFreeResetTimes;
                        m_nResetCost = SuiLuanManager.m_nResetMoney;
                        string color = m_nResetCost <= RoleInfo.m_uDiamond ? "#c00f02a" : "#cff0000";

                        txtReSet2.SetText(StringManager.GetString("SUILUAN_RESET"));
                        txtReset.SetText(color + m_nResetCost);
                        imgDiamomd.SetVisible(true);
                        txtReset.SetVisible(true);
                        txtOverTip.SetVisible(false);
                    }
                    else
                    {
                        btnReset.SetState(2);
                        txtReSet2.SetText(StringManager.GetString("SUILUAN_RESET"));
                        imgDiamomd.SetVisible(false);
                        txtReset.SetVisible(false);
                    }

                    //guide 关了一键扫荡
                    bool bSoaDang = OpenLimit.GetOpen(39u) && GuideManager.GetGuideListID() != 30;
                    eleMonster.m_Collection.SetObjectVisible("btn_saodang", bSoaDang);
                    eleMonster.m_Collection.SetObjectVisible("txt_saodang", bSoaDang);
                    //dai guan
                    if (!bSoaDang)
                    {
                        btnReset.m_fInitX += 40;
                        txtReSet2.m_fInitX += 40;
                        btnFight.m_fInitX += 120;
                        txtFight.m_fInitX += 120;
                        txtOverTip.m_fInitX += 40;
                        txtReset.m_fInitX += 40;
                        imgDiamomd.m_fInitX += 40;
                    }
                }
            }
        }

        //adjust size
        m_listContent.AdjustSize();

        //show Progress
        ShowPassProgress();

        //show recent
        ShowRecentBoxOrBuff();

        //show boss
        ShowBoss(false);

        //show first
        ShowFirstInfo();

        bool bShopRed = ShopManager.CheckShopReward(UIShopExchange.ShopType.SJZD);
        m_uiPanel.SetObjectVisible("image_shop_red", bShopRed);

        // Cleared just before use, so the main red dot ends up showing the shop reward state
        // alone.
        SuiLuanManager.m_bSuiLuanRed = false;

        //update main red
        SuiLuanManager.UpdateMainRedDot(SuiLuanManager.m_bSuiLuanRed ? true : bShopRed);

        
    }

    /// <summary>
    /// Positions the progress bar's labels and current-pass arrow. The bar has a lower segment
    /// covering the current block of ten passes and an upper segment of uOffset passes ending at
    /// MAX_PASS. Screen Y grows downward, so the bar's bottom is m_fInitY plus its height.
    /// </summary>
    void ShowPassProgress()
    {
        float fTotalHeight = m_imgProgress.m_fInitHeight;

        float fDeltaY = 0;

        // Size of the final stretch: the passes past the last full ten plus ten more. A MAX_PASS
        // of 45 gives 15, so the last range is 30 to 45.
        uint uOffset = SuiLuan.MAX_PASS % 10 + 10;
        if (SuiLuanManager.m_nCurPass > SuiLuan.MAX_PASS)
        {
            // Past the maximum, the arrow sits at the bar's top and only the bottom label remains,
            // showing where the final stretch starts.
            m_nPass0 = SuiLuan.MAX_PASS - uOffset;
            m_nPass1 = 0;
            fDeltaY = m_imgProgress.m_fInitY;
        }
        else
        {
            if (SuiLuanManager.m_nCurPass < SuiLuan.MAX_PASS - uOffset)
            {
                // Lower range: labels are the tens around the current pass, and the arrow rises
                // through the lower segment in proportion. With a current pass of 23 the labels
                // are 20 and 30, and the arrow sits 30% up that segment.
                m_nPass0 = SuiLuanManager.m_nCurPass / 10 * 10;
                m_nPass1 = (SuiLuanManager.m_nCurPass / 10 + 1) * 10;

                fDeltaY = m_imgProgress.m_fInitY + m_imgProgress.m_fInitHeight - (SuiLuanManager.m_nCurPass % 10) / 10.0f * fTotalHeight * ((float)(SuiLuan.MAX_PASS - uOffset) / SuiLuan.MAX_PASS);
            }
            else
            {
                // Final stretch: the whole bar spans m_nPass0 to MAX_PASS. With MAX 45, offset 15
                // and a current pass of 39, the arrow is 9/15 = 60% up the bar.
                m_nPass0 = SuiLuan.MAX_PASS - uOffset;
                m_nPass1 = 0;
                fDeltaY = m_imgProgress.m_fInitY + m_imgProgress.m_fInitHeight - (SuiLuanManager.m_nCurPass - m_nPass0) / (float)uOffset * fTotalHeight;
            }
        }

        m_txtPassNum[0].SetPosition(m_txtPassNum[0].m_fInitX, m_imgProgress.m_fInitY + fTotalHeight - m_txtPassNum[0].m_fInitHeight * 0.5f);
        m_txtPassNum[0].SetText(m_nPass0 + "");

        // The middle label sits at the lower segment's top, the fraction (MAX - offset) / MAX of
        // the bar measured from the bottom.
        m_txtPassNum[1].SetPosition(m_txtPassNum[1].m_fInitX, m_imgProgress.m_fInitY + fTotalHeight - (SuiLuan.MAX_PASS - uOffset) / (float)SuiLuan.MAX_PASS * fTotalHeight - m_txtPassNum[1].m_fInitHeight * 0.5f);
        m_txtPassNum[1].SetText(m_nPass1 + "");
        m_txtPassNum[1].SetVisible(m_nPass1 == 0 ? false : true);

        m_txtPassNum[2].SetPosition(m_txtPassNum[2].m_fInitX, m_imgProgress.m_fInitY - m_txtPassNum[2].m_fInitHeight * 0.5f);
        m_txtPassNum[2].SetText(m_nPass2 + "");
        // The top label is hidden once the current pass reaches the maximum.
        m_txtPassNum[2].SetVisible((SuiLuanManager.m_nCurPass < SuiLuan.MAX_PASS));

        uint uCurPass = System.Math.Min(SuiLuan.MAX_PASS, SuiLuanManager.m_nCurPass);
        m_imgJianTou.SetPosition(m_imgProgress.m_fInitX - m_imgJianTou.m_fInitWidth, fDeltaY - m_imgJianTou.m_fInitHeight * 0.5f);
        m_txtCurPass.SetPosition(m_txtCurPass.m_fInitX, fDeltaY - m_txtCurPass.m_fInitHeight * 0.5f);
        m_txtCurPass.SetText(uCurPass + "");
    }

    /// <summary>
    /// Finds up to two upcoming chest passes from the current pass onward and places clickable
    /// markers for them on the progress bar, using m_nPass0 and m_nPass1 from ShowPassProgress.
    /// </summary>
    void ShowRecentBoxOrBuff()
    {
        uint uRewardOffset = SuiLuan.MAX_PASS % 10 + 10;
        //recent box boff
        uint uRecentPass0 = 0;
        uint uRecentPass1 = 0;

        // Pass 0 doubles as "not found", so a chest at pass 0 is never marked. When the current
        // pass is beyond MAX_PASS the loop does not run and both markers are hidden.
        for (uint i = SuiLuanManager.m_nCurPass; i <= SuiLuan.MAX_PASS; i++)
        {

            if (uRecentPass0 > 0 && uRecentPass1 != 0)
            {
                break;
            }

            SuiLuan.SuiLuanBox fackBox = SuiLuan.GetSuiLuanBox(i);

            if (fackBox != null)
            {
                if (uRecentPass0 == 0) uRecentPass0 = i;
                else if (uRecentPass1 == 0)
                {
                    uRecentPass1 = i;
                }

                // Scanning stops once the first chest lies at or past the lower segment's end;
                // with m_nPass1 of 0 this is true as soon as one chest is found, so the final
                // stretch shows at most one marker.
                if (uRecentPass0 >= m_nPass1)
                {
                    break;
                }
            }
        }

        float fTotalHeight = m_imgProgress.m_fInitHeight;
        // Vertical gap between marker and label taken from the initial layout, so each label keeps
        // its spacing after the marker moves.
        float fTxtOffset = m_imgPassState[0].m_fInitY - m_txtPassState[0].m_fInitY;

        // Callbacks are cleared first so that a hidden marker does not keep opening a chest from
        // an earlier refresh.
        m_imgPassState[0].m_pCallBack = null;
        m_imgPassState[1].m_pCallBack = null;
        if (uRecentPass0 != 0)
        {

            m_imgPassState[0].m_pCallBack = delegate()
            {
                IGameUI<UISuiLuanReward>.Instance().ShowRewardBox(uRecentPass0);
            };

            m_txtPassState[0].SetText(uRecentPass0 + "");
            m_imgPassState[0].SetVisible(true);
            m_txtPassState[0].SetVisible(true);

            float fDeltaY = 0;

            // Final-stretch mode: a chest at MAX_PASS goes to the top, and any other is raised by
            // its position within its block of ten across the full bar height.
            if (m_nPass1 == 0)
            {
                if (uRecentPass0 == SuiLuan.MAX_PASS)
                    fDeltaY = m_imgProgress.m_fInitY;
                else
                    fDeltaY = m_imgProgress.m_fInitY + m_imgProgress.m_fInitHeight -
                        uRecentPass0 % 10f / 10f * fTotalHeight;
            }
            else
            {
                // Lower-range mode: a chest at the lower label sits at the bottom, and one before
                // the split point is raised within the lower segment. For one at or past the split
                // point, the last factor is (MAX - MAX) / MAX = 0, which puts it at the bar's top.
                if (uRecentPass0 == m_nPass0)
                    fDeltaY = m_imgProgress.m_fInitY + m_imgProgress.m_fInitHeight;
                else if (uRecentPass0 < m_nPass1)
                    fDeltaY = m_imgProgress.m_fInitY + m_imgProgress.m_fInitHeight -
                        uRecentPass0 % 10f / 10f * fTotalHeight *
                        ((float)(SuiLuan.MAX_PASS - uRewardOffset) / SuiLuan.MAX_PASS);
                else if (uRecentPass0 >= m_nPass1)
                    fDeltaY = m_imgProgress.m_fInitY +
                        (1 - (uRecentPass0 - (float)m_nPass1) / (SuiLuan.MAX_PASS - m_nPass1)) * fTotalHeight *
                        ((float)(SuiLuan.MAX_PASS - SuiLuan.MAX_PASS) / SuiLuan.MAX_PASS);
            }

            m_imgPassState[0].SetPosition(m_imgPassState[0].m_fInitX, fDeltaY - m_imgPassState[0].m_fInitHeight * 0.5f);
            m_txtPassState[0].SetPosition(m_txtPassState[0].m_fInitX, m_imgPassState[0].m_Rect.m_fTop - fTxtOffset);
        }
        else
        {
            m_imgPassState[0].SetVisible(false);
            m_txtPassState[0].SetVisible(false);
        }

        // The second marker uses the same placement rules as the first.
        if (uRecentPass1 != 0)
        {
            m_imgPassState[1].m_pCallBack = delegate()
            {
                IGameUI<UISuiLuanReward>.Instance().ShowRewardBox(uRecentPass1);
            };

            m_txtPassState[1].SetText(uRecentPass1 + "");
            m_imgPassState[1].SetVisible(true);
            m_txtPassState[1].SetVisible(true);

            float fDeltaY = 0;

            if (m_nPass1 == 0)
            {
                if (uRecentPass1 == SuiLuan.MAX_PASS)
                    fDeltaY = m_imgProgress.m_fInitY;
                else
                    fDeltaY = m_imgProgress.m_fInitY + m_imgProgress.m_fInitHeight -
                        uRecentPass1 % 10f / 10f * fTotalHeight;
            }
            else
            {
                if (uRecentPass1 == m_nPass0)
                    fDeltaY = m_imgProgress.m_fInitY + m_imgProgress.m_fInitHeight;
                else if (uRecentPass1 < m_nPass1)
                    fDeltaY = m_imgProgress.m_fInitY + m_imgProgress.m_fInitHeight -
                        uRecentPass1 % 10f / 10f * fTotalHeight *
                        ((float)(SuiLuan.MAX_PASS - uRewardOffset) / SuiLuan.MAX_PASS);
                else if (uRecentPass1 >= m_nPass1)
                    fDeltaY = m_imgProgress.m_fInitY +
                        (1 - (uRecentPass1 - (float)m_nPass1) / (SuiLuan.MAX_PASS - m_nPass1)) * fTotalHeight *
                        ((float)(SuiLuan.MAX_PASS - SuiLuan.MAX_PASS) / SuiLuan.MAX_PASS);
            }

            m_imgPassState[1].SetPosition(m_imgPassState[1].m_fInitX, fDeltaY - m_imgPassState[1].m_fInitHeight * 0.5f);
            m_txtPassState[1].SetPosition(m_txtPassState[1].m_fInitX, m_imgPassState[1].m_Rect.m_fTop - fTxtOffset);
        }
        else
        {
            m_imgPassState[1].SetVisible(false);
            m_txtPassState[1].SetVisible(false);
        }
    }

    /// <summary>
    /// Shows the player holding the first-place record: a head icon, a frame chosen by colour, a
    /// colour-tinted name and the star count; when there is no record, those widgets are hidden.
    /// </summary>
    void ShowFirstInfo()
    {
        if (SuiLuanManager.m_FirstInfo != null)
        {
            m_imgFirstHead.Load(SuiLuanManager.m_FirstInfo.icon + "");
            m_imgFirstColor.Load("zhenrong_headkuang" + SuiLuanManager.m_FirstInfo.color);
            m_txtFirstName.SetText(GameCommon.GetQualityColor(SuiLuanManager.m_FirstInfo.name, SuiLuanManager.m_FirstInfo.color));
            m_txtFirstStarNum.SetText(SuiLuanManager.m_FirstInfo.star + StringManager.GetString("SUILUAN_PASS"));
        }
        else
        {
            m_uiPanel.SetObjectVisible("img_first_bg", false);
            m_uiPanel.SetObjectVisible("icon_first_head", false);
            m_uiPanel.SetObjectVisible("txt_first_name", false);
            m_uiPanel.SetObjectVisible("txt_star_num", false);
        }
    }

    /// <summary>
    /// Rebuilds the 3D models for the current pass. Before the run is finished, position 0 holds
    /// the current monster or a chest, and position 1 holds the next monster or, failing that, a
    /// closed chest. After it is finished, a single fixed model stands at position 0. With bEnforce
    /// false, nothing happens unless the pass has changed.
    /// </summary>
    internal void ShowBoss(bool bEnforce = false)
    {
        if (m_nPrePass != SuiLuanManager.m_nCurPass || bEnforce)
        {

            //if was show box, destroy
            if (m_objBox != null)
            {
                m_objBox.Destroy();
                m_objBox = null;
            }

            if (m_objBoss0 != null)
            {
                m_objBoss0.Destroy();
                m_objBoss0 = null;
            }
            if (m_objBoss1 != null)
            {
                m_objBoss1.Destroy();
                m_objBoss1 = null;
            }

            if (!SuiLuanManager.m_bDone)
            {
                SuiLuan.SuiLuanMonster fackMonster = SuiLuan.GetSuiLuanMonster(SuiLuanManager.m_nCurPass);

                //not done
                if (fackMonster == null)
                {
                    SuiLuan.SuiLuanBox fackBox = SuiLuan.GetSuiLuanBox(SuiLuanManager.m_nCurPass);
                    if (fackBox != null)
                    {
                        // The chest prefab depends on whether a free open is available. The chest
                        // is pushed 1.5 units from boss position 0 along the camera's forward
                        // direction, flattened to the ground plane.
                        string strName = SuiLuanManager.m_bFreeOpenBox ? "prefab/ui/effect_suiluan_baoxiangclose.prefab.fab" : "prefab/ui/effect_suiluan_baoxiangopen.prefab.fab";
                        Vector3 vForward = new Vector3(Camera.main.transform.forward.x, 0, Camera.main.transform.forward.z);
                        m_objBox = ResourceManager.CreateInstance(strName,
                            ResourceManager.EParentType.Effect, false, true, true);
                        m_objBox.SetPosition(m_vBossPos0 + vForward * 1.5f);
                        m_objBox.SetRotation(m_qBossRot0);
                    }

                    fackMonster = SuiLuan.GetSuiLuanMonster(SuiLuanManager.m_nCurPass + 1);
                    if (fackMonster != null) ShowModel(ref m_objBoss1, fackMonster.m_strName, fackMonster.m_nBossID, m_vBossPos1, m_qBossRot1);
                }
                else
                {
                    ShowModel(ref m_objBoss0, fackMonster.m_strName, fackMonster.m_nBossID, m_vBossPos0, m_qBossRot0);
                    fackMonster = SuiLuan.GetSuiLuanMonster(SuiLuanManager.m_nCurPass + 1);
                    if (fackMonster != null) ShowModel(ref m_objBoss1, fackMonster.m_strName, fackMonster.m_nBossID, m_vBossPos1, m_qBossRot1);
                    else
                    {
                        SuiLuan.SuiLuanBox fackBox = SuiLuan.GetSuiLuanBox(SuiLuanManager.m_nCurPass + 1);
                        if (fackBox != null)
                        {
                            m_objBox = ResourceManager.CreateInstance("prefab/ui/effect_suiluan_baoxiangclose.prefab.fab",
                                ResourceManager.EParentType.Effect, false, true, true);
                            m_objBox.SetPosition(m_vBossPos1);
                            m_objBox.SetRotation(m_qBossRot1);
                        }
                    }
                }
            }
            else
            {
                ShowModel(ref m_objBoss0, "", 23021, m_vBossPos0, m_qBossRot0);
            }
        }

        // Updated on every call, even when nothing was rebuilt, so the next unforced call compares
        // against the latest pass.
        m_nPrePass = SuiLuanManager.m_nCurPass;
    }

    /// <summary>
    /// Creates a scene object that renders the given render id at a dummy transform and starts its
    /// plain idle clip; quality comes from the partner config with that id, or 0 if there is none.
    /// The name argument is not applied, as the object name is set to empty.
    /// </summary>
    void ShowModel(ref SceneObject obj, string strName, uint uRenderID, Vector3 vPos, Quaternion qRot)
    {
        uint uQuality = 0;

        Partner.Config fackData = Partner.GetPartnerItem(uRenderID);
        if (fackData != null)
        {
            uQuality = fackData.m_uQuality;
        }

        if (obj != null)
        {
            obj.Destroy();
            obj = null;
        }
        else
        {
            obj = new SceneObject();
        }

        obj.m_Type = ObjectManager.ObjectType.Player;
        obj.m_strObjectName = "";
        obj.m_uQuality = uQuality;
        obj.Init();
        // The forced render id is set after Init and before UpdateRenderInstance, so the instance
        // built is the one for this id.
        obj.m_ObjectRender.m_uForceRenderer = uRenderID;
        obj.m_ObjectRender.UpdateRenderInstance();
        obj.SetRotation(qRot);

        obj.SetPosition(vPos, true);
        obj.SetVisible(true);
        obj.m_ObjectRender.PlayAnim("daiji_zhanli", 0.3f, 0, false);
    }

    void OnClickItem(Item.Config item)
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(item, 0, 0);
    }

    /// <summary>
    /// Hides or shows this screen while another one is on top: panel input and every panel object,
    /// the bosses and chest, and every object in the current scene, then rebuilds the panel mesh.
    /// </summary>
    void SetPanelVisible(bool bVisible)
    {
        if (m_uiPanel != null)
        {
            // Turning off event processing stops the hidden panel from taking taps meant for the
            // screen on top.
            m_uiPanel.m_bProcessEvent = bVisible;

            for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; i++)
            {
                m_uiPanel.m_ObjectCollection.m_ListObject[i].m_bVisible = bVisible;
            }
            
            UIMeshBuilder.AddBuildMesh(m_uiPanel);
        }

        if (m_objBoss0 != null)
        {
            m_objBoss0.SetVisible(bVisible);
            // Bosses restart the plain idle clip on both hide and show, which puts them back at
            // the start of their idle cycle.
            m_objBoss0.m_ObjectRender.PlayAnim("daiji_zhanli", 0.3f, 0, false);
        }
        if (m_objBoss1 != null)
        {
            m_objBoss1.SetVisible(bVisible);
            m_objBoss1.m_ObjectRender.PlayAnim("daiji_zhanli", 0.3f, 0, false);
        }
        if (m_objBox != null)
        {
            m_objBox.SetVisible(bVisible);
        }

        if (SceneManager.m_Scene != null && SceneManager.m_Scene.m_SceneObject != null)
        {
            // Walks the scene object list from its end to its start, setting visibility on each
            // entry.
            for (int i = SceneManager.m_Scene.m_SceneObject.Count - 1; i >= 0; i--)
            {
                SceneManager.m_Scene.m_SceneObject[i].SetVisible(bVisible);
            }
        }

        if (bVisible)
        {
            if (IGameUI<UISuiLuanExplore>.Instance(false) == null) //如果是遨游寻宝界面打开，则不处理
            {
                OpenMoneyList();
            }
        }
        else
        {
            // The money bar is closed while this screen is hidden and reopened by OpenMoneyList
            // when it is shown again.
            IGameUI<UIMoneyInfoList>.Close(false);
        }
    }

    /// <summary>
    /// Opens the shared currency bar with four entries: combat power, prestige, gold and diamonds.
    /// It is attached to this panel so it belongs with this screen.
    /// </summary>
    internal void OpenMoneyList()
    {
        List<UIMoneyInfoList.MoneyType> types = new List<UIMoneyInfoList.MoneyType>();
        types.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        types.Add(UIMoneyInfoList.MoneyType.E_WEIMING);
        types.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        types.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(types, 350, 0f);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
    }
}

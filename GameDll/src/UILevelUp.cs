/*
 * Runs the level-up screen. It shows the old and new level, stamina, energy and a remaining-count
 * figure, previews the next three upcoming functions, then plays a popup for each function
 * unlocked at the new level before closing. OnCreate builds the main panel and a hidden popup
 * panel and hides every animated object. OnUpdate waits out m_fEffectTime, reveals the panel and
 * calls ShowLevelUp, which fills the figures and queues unlocked functions in m_listOpenFun.
 * Clicks or the space key go to OnContinue, which shows the next queued popup through ShowNewFun
 * or tries OnClickClose, and the popup then steps through m_uAnimState in OnUpdate.
 */
using System;
using System.Collections.Generic;

class UILevelUp : IGameUI<UILevelUp>
{
    /// <summary>
    /// One unlocked function, parsed in ShowLevelUp from a "type-icon-name" config string; the type
    /// selects which badge ShowNewFun shows.
    /// </summary>
    internal class OpenFun
    {
        internal uint m_uFunType;
        internal string m_strFunName;
        internal string m_strFunIcon;
    }

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uilevelup.xml");
        // Both the space key and a click on the background advance the screen through OnContinue.
        m_uiPanel.m_SpaceCallBack = OnContinue;
        m_uiPanel.SetCallBack("shengji_bg", new UIManager.UICallBackDelegate(OnContinue),
            UIObject.UIObjectType.TypeMax, null);

        m_uiNewFunPanel = UIManager.CreatePanel("ui/uinew_fun.xml");
        m_uiNewFunPanel.AdjustForRotationCenter();
        // The popup panel stays hidden and ignores input until ShowNewFun makes it visible.
        m_uiNewFunPanel.m_bVisible = false;
        m_uiNewFunPanel.m_bProcessEvent = false;

        m_txtOldLevel = (UIText)m_uiPanel.GetObject("txt_level_old", UIObject.UIObjectType.Text);
        m_txtCurLevel = (UIText)m_uiPanel.GetObject("txt_level_new", UIObject.UIObjectType.Text);
        m_txtOldTiLi = (UIText)m_uiPanel.GetObject("txt_tili_old", UIObject.UIObjectType.Text);
        m_txtCurTiLi = (UIText)m_uiPanel.GetObject("txt_tili_new", UIObject.UIObjectType.Text);
        m_txtOldEnergy = (UIText)m_uiPanel.GetObject("txt_energy_old", UIObject.UIObjectType.Text);
        m_txtCurEnergy = (UIText)m_uiPanel.GetObject("txt_energy_new", UIObject.UIObjectType.Text);
        m_txtOldAnMo = (UIText)m_uiPanel.GetObject("txt_anmo_old", UIObject.UIObjectType.Text);
        m_txtCurAnMo = (UIText)m_uiPanel.GetObject("txt_anmo_new", UIObject.UIObjectType.Text);
        m_txtTips = (UIText)m_uiPanel.GetObject("txt_tips", UIObject.UIObjectType.Text);
        m_effectTitle = (UIObject3D)m_uiPanel.GetObject("state_effect1", UIObject.UIObjectType.Object3D);
        m_effectTitle.LoadUIEffect(187, 0.5f);

        // Sets up three preview slots whose controls are looked up by 1-based name suffixes; they
        // stay hidden until ShowOneFunction fills them.
        for (int i = 0; i < 3; i++)
        {
            m_imageJianTou[i] = (UIImage)m_uiPanel.GetObject("image_jiantou" + (i + 1), UIObject.UIObjectType.Image);

            m_txtOpenLevels[i] = (UIText)m_uiPanel.GetObject("txt_open_level" + (i + 1), UIObject.UIObjectType.Text);
            m_txtNames[i] = (UIText)m_uiPanel.GetObject("txt_name" + (i + 1), UIObject.UIObjectType.Text);
            m_txtDesc[i] = (UIText)m_uiPanel.GetObject("txt_dsc" + (i + 1), UIObject.UIObjectType.Text);
            m_imageFuncs[i] = (UIImage)m_uiPanel.GetObject("image_fun_" + (i + 1), UIObject.UIObjectType.Image);
            m_imageFuncBGs[i] = (UIImage)m_uiPanel.GetObject("level_up_iconbg" + (i + 1), UIObject.UIObjectType.Image);

            m_txtOpenLevels[i].SetVisible(false);
            m_txtNames[i].SetVisible(false);
            m_txtDesc[i].SetVisible(false);
            m_imageFuncs[i].SetVisible(false);
            m_imageFuncBGs[i].SetVisible(false);
        }

        m_imageNewFun = (UIImage)m_uiNewFunPanel.GetObject("image_new_fun", UIObject.UIObjectType.Image);
        m_txtName = (UIText)m_uiNewFunPanel.GetObject("txt_name", UIObject.UIObjectType.Text);
        m_effectStar = (UIObject3D)m_uiNewFunPanel.GetObject("effect_star", UIObject.UIObjectType.Object3D);
        m_effectBG = (UIObject3D)m_uiNewFunPanel.GetObject("effect_bg", UIObject.UIObjectType.Object3D);
        
        // Clears any pending battle-loss choice, which OnClickGoTo may set again.
        BattleManager.m_LoseChooseType = BattleManager.EBattleLoseChoose.LoseChooseNone;

        AudioManager.Play("audio/yinxiao_renwushengji.wav.audio", false);

        // Animated objects are marked finished and hidden, so nothing plays until OnUpdate
        // restarts them after m_fEffectTime runs out.
        m_uiPanel.m_bAnimEnable = false;
        for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; i++)
        {
            UIObject pObject = m_uiPanel.m_ObjectCollection.m_ListObject[i];
            if (pObject.m_fAnimLength > 0)
            {
                pObject.m_bAnimComplete = true;
                pObject.m_bAnimBackComplete = true;
                pObject.SetVisible(false);
            }
        }
        // Stays true until OnClickClose clears it.
        GuideManager.IS_UILVUP_EXIST = true;
        FubenSaodang.m_saodang_ing = true;
        TipsManage.RemoveAllTips();

        RedEnvelopeManage.GetRedEnvelopeDataFormSever();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
        m_uiNewFunPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        // Counts down from 2, and once it goes negative OnClickClose closes whatever state the
        // popup is in.
        m_closeTime -= UnityEngine.Time.deltaTime;

        if (m_fEffectTime > 0)
        {
            m_fEffectTime -= UnityEngine.Time.deltaTime;
            // This block fires once: the countdown crosses zero in only one frame, and ShowNewFun
            // later forces the value to 0 so it cannot become positive again.
            if (m_fEffectTime <= 0)
            {
                // 开始播升级面板
                for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; i++)
                {
                    UIObject pObject = m_uiPanel.m_ObjectCollection.m_ListObject[i];
                    if (pObject.m_fAnimLength > 0)
                    {
                        pObject.m_bAnimComplete = false;
                        pObject.m_bAnimBackComplete = false;

                        // Each animated object is moved to its initial position plus its animation
                        // offset, and the panel animation starts on the next game frame.
                        pObject.SetPosition(pObject.m_fInitX + pObject.m_fAnimX, pObject.m_fInitY + pObject.m_fAnimY);

                        pObject.SetVisible(true);
                    }
                }
                m_uiPanel.m_bAnimEnable = true;
                m_uiPanel.m_bAnimBackEnable = true;
                m_uiPanel.m_uAnimStartFrame = GameRoot.m_uGameFrame + 1;

                ShowLevelUp();
            }
        }

        // m_uAnimState values: 0 idle, 1 popup scaling in, 2 popup shown and waiting for a click,
        // 3 fading out. In state 1 the scale rises linearly to 1.0 by 0.3 s, overshoots to 1.1 at
        // 0.4 s (0.7 + 0.4), and falls back to 1.0 by 0.5 s (1.5 - 0.5). After that the star and
        // background effects start and state 2 waits for OnContinue.
        if (m_uAnimState == 1)
        {
            m_fAnimTime += UnityEngine.Time.deltaTime;
            float fScale = 1.0f;
            if (m_fAnimTime < 0.3f)
                fScale = m_fAnimTime / 0.3f;
            else if (m_fAnimTime < 0.4f)
                fScale = 0.7f + m_fAnimTime;
            else if (m_fAnimTime < 0.5f)
                fScale = 1.5f - m_fAnimTime;
            else
            {
                m_uAnimState = 2;
                m_fAnimTime = 0;

                m_effectStar.LoadUIEffect(137, 0.0f);
                m_effectBG.LoadUIEffect(136, 0.0f);
            }
            m_uiNewFunPanel.m_vScale = UnityEngine.Vector3.one * fScale;
        }
        else if (m_uAnimState == 3)
        {
            // State 3 fades every popup object from alpha 1 to 0 over 0.5 s, so 0.25 s gives 0.5.
            // After that the popup is hidden and either the next queued function is shown or the
            // screen tries to close.
            m_fAnimTime += UnityEngine.Time.deltaTime;
            float fAlpha = UnityEngine.Mathf.Lerp(1.0f, 0.0f, m_fAnimTime / 0.5f);

            for (int i = 0; i < m_uiNewFunPanel.m_ObjectCollection.m_ListObject.Count; i++)
            {
                UIObject pObject = m_uiNewFunPanel.m_ObjectCollection.m_ListObject[i];
                pObject.SetAlpha(fAlpha);
            }
            if (m_fAnimTime > 0.5f)
            {
                m_uAnimState = 0;
                m_fAnimTime = 0;
                m_uiNewFunPanel.m_bVisible = false;
                if (m_listOpenFun.Count > 0)
                {
                    ShowNewFun(m_listOpenFun[0]);
                    m_listOpenFun.RemoveAt(0);
                }
                else
                    OnClickClose();
            }
        }

        if (m_txtTips != null && m_txtTips.m_bVisible)
        {
            m_txtTips.SetFontAlpha(UnityEngine.Mathf.PingPong(UnityEngine.Time.time, 1.0f));
        }
        // PingPong gives a value that rises from 0 to 1 and back every 2 s. For the arrows it
        // becomes the alpha byte of white: a = 0.5 gives 127, so the color is 0x7FFFFFFF.
        float a = UnityEngine.Mathf.PingPong(UnityEngine.Time.time, 1.0f);
        for (int i = 0; i < 3; i++)
        {
            if (m_imageJianTou[i] != null && m_imageJianTou[i].m_bVisible)
            {
                m_imageJianTou[i].SetColor(0xffffff | (uint)(((int)(255 * a)) << 24));
            }
        }
    }

    void OnClickClose()
    {
        // Closes once 2 s have passed since opening, or earlier if all of these hold: the reveal
        // delay was reset to exactly 0 by ShowNewFun, no popup is queued, and no popup animation
        // is running.
        if (m_closeTime < 0
            || ((m_fEffectTime == 0) && (m_listOpenFun.Count == 0)
            && m_uAnimState == 0))
        {
            bool mainCity = false;
            if (SceneManager.m_CurMapConfig.m_uMapID == 120)
            {
                mainCity = true;
            }

            // BACK_MAIN_MARK is set just before CheckGuide tests it, and IS_UILVUP_EXIST, set in
            // OnCreate, is cleared before the window closes.
            GuideManager.BACK_MAIN_MARK = true;
            GuideManager.IS_UILVUP_EXIST = false;
            IGameUI<UILevelUp>.Close(true);
            
            CheckGuide(mainCity);
        }
    }

    /// <summary>
    /// Refreshes the guide list. If the current guide list ID is in GuideSkipConfig.m_BackMainIds,
    /// all open UI and skip data are dropped and the main UI is shown; an ID of 0 leaves the UI as
    /// it is.
    /// </summary>
    void CheckGuide(bool mainCityExist)
    {
        if (GuideManager.BACK_MAIN_MARK)
        {
            RoleDuplicate.UpdateGuideList();
            uint guideListID = GuideManager.GetGuideListID();
            if (guideListID == 0)
            {
                return;
            }
            else
            {
                for (int i = 0; i < GuideSkipConfig.m_BackMainIds.Count; i++)
                {
                    if (GuideSkipConfig.m_BackMainIds[i] == guideListID)
                    {
                        GameUIManager.ClearAllSkipData();
                        GameUIManager.Clear();
                        GameUIManager.ShowMainUI();
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// When m_pCloseCallback is set, the target is recorded in BattleManager.m_LoseChooseType (0
    /// arena, 1 star, 2 UIAnimalsInComing) unless a leave-scene callback is already pending, and
    /// the window just closes. Otherwise all UI is cleared and the target screen opens at once.
    /// </summary>
    void OnClickGoTo(int index)
    {
        if (m_pCloseCallback != null)
        {
            if (BattleManager.m_LeaveSceneCallBack == null)
            {
                if (index == 0)
                    BattleManager.m_LoseChooseType = BattleManager.EBattleLoseChoose.ArenaSkip;
                else if (index == 1)
                    BattleManager.m_LoseChooseType = BattleManager.EBattleLoseChoose.StarSkip;
                else if (index == 2)
                    BattleManager.m_LoseChooseType = BattleManager.EBattleLoseChoose.AnimalsInComingSkip;
            }
            IGameUI<UILevelUp>.Close(true);
        }
        else
        {
            GameUIManager.Clear();
            if (index == 0)
                IGameUI<UIArena>.Instance(true);
            else if (index == 1)
                IGameUI<UIStar>.Instance(true);
            else if (index == 2)
                IGameUI<UIAnimalsInComing>.Instance(true);
        }
    }

    void ShowLevelUp()
    {
        m_txtOldLevel.SetText(RoleInfo.m_uOldLevel.ToString());
        m_txtCurLevel.SetText(RoleInfo.m_uLevel.ToString());

        m_txtOldTiLi.SetText(RoleInfo.m_uOldStrength.ToString());
        m_txtCurTiLi.SetText(RoleInfo.m_uStrength.ToString());

        m_txtOldEnergy.SetText(RoleInfo.m_uOldEnergy.ToString());
        m_txtCurEnergy.SetText(RoleInfo.m_uEnergy.ToString());

        m_txtOldAnMo.SetText(JewelryStoreManage.m_leftAnMoTimesOld.ToString());
        m_txtCurAnMo.SetText(JewelryStoreManage.m_leftAnMoTimes.ToString());

        // The old values are overwritten with the current ones after being displayed, so the next
        // level-up screen compares from this level: going from 10 to 11 leaves the old level at
        // 11.
        RoleInfo.m_uOldLevel = (int)RoleInfo.m_uLevel;
        RoleInfo.m_uOldStrength = (int)RoleInfo.m_uStrength;
        RoleInfo.m_uOldEnergy = (int)RoleInfo.m_uEnergy;
        JewelryStoreManage.m_leftAnMoTimesOld = JewelryStoreManage.m_leftAnMoTimes;

        OpenFunction.NewFuntion openFuncConfig = OpenFunction.GetOpenFuntion(RoleInfo.m_uLevel);
        if (openFuncConfig != null && openFuncConfig.m_strOpenFuntions.Length > 0)
        {
            for (int i = 0; i < openFuncConfig.m_strOpenFuntions.Length; i++)
            {
                // Each entry has the form "type-icon-name", so "1-icon-Name" queues a type 1
                // function. uint.Parse throws on a non-numeric type, and fewer than three parts
                // throw an index error.
                string[] funConfig = openFuncConfig.m_strOpenFuntions[i].Split('-');

                uint funType = uint.Parse(funConfig[0]);
                string funIcon = funConfig[1];
                string funName = funConfig[2];

                // 显示功能开启窗口
                OpenFun openFun = new OpenFun();
                openFun.m_uFunType = funType;
                openFun.m_strFunIcon = funIcon;
                openFun.m_strFunName = funName;
                m_listOpenFun.Add(openFun);
            }
        }

        // 显示即将开放图标
        List<NewFuncConfig.NewFuncData> list = NewFuncConfig.GetNextThree();
        // Slots beyond the returned list are hidden: two upcoming functions leave slot 2 empty.
        for (int i = 0; i < 3; i++)
        {
            if (list.Count > i)
                ShowOneFunction(i, list[i]);
            else
                ShowOneFunction(i, null);
        }
    }

    void ShowOneFunction(int nIndex, NewFuncConfig.NewFuncData newFunc)
    {
        if (newFunc != null)
        {
            // A level already reached shows the open text. Otherwise the level number goes before
            // the OPEN_LEVEL string for CN, CT and any language containing CNN, and after it for
            // every other language.
            if (RoleInfo.m_uLevel >= newFunc.m_openLv)
                m_txtOpenLevels[nIndex].SetText("#c2ae626" + StringManager.GetString("FUNCTION_OPEN"));
            else
            {
                // 中文是"58级开放"
                if (RoleInfo.m_language == "CN" || RoleInfo.m_language == "CT" || RoleInfo.m_language.Contains("CNN"))
                {
                    m_txtOpenLevels[nIndex].SetText("#cff0000" + newFunc.m_openLv + StringManager.GetString("OPEN_LEVEL"));
                }
                // 日文，韩文是"开放等级58
                else
                {
                    m_txtOpenLevels[nIndex].SetText("#cff0000" + StringManager.GetString("OPEN_LEVEL") + newFunc.m_openLv);
                }
            }
            m_txtNames[nIndex].SetText(newFunc.m_title);
            m_txtDesc[nIndex].SetText(newFunc.m_desc2);
            m_imageFuncs[nIndex].Load(newFunc.m_icon, false);

            m_txtOpenLevels[nIndex].SetVisible(true);
            m_txtNames[nIndex].SetVisible(true);
            m_txtDesc[nIndex].SetVisible(true);
            m_imageFuncs[nIndex].SetVisible(true);
            m_imageFuncBGs[nIndex].SetVisible(true);
        }
        else
        {
            m_txtOpenLevels[nIndex].SetVisible(false);
            m_txtNames[nIndex].SetVisible(false);
            m_txtDesc[nIndex].SetVisible(false);
            m_imageFuncs[nIndex].SetVisible(false);
            m_imageFuncBGs[nIndex].SetVisible(false);
        }
    }

    /// <summary>
    /// Opens the route configured for gotoID, and an unknown ID does nothing. If the role level is
    /// below the route's limit, a tip names the required level and the route, and the window stays
    /// open. With a close callback set, navigation is deferred into
    /// BattleManager.m_LeaveSceneCallBack; otherwise it happens immediately, and the window closes
    /// in both cases.
    /// </summary>
    private void GoTo(uint gotoID)
    {
        Getway.Config getway = Getway.GetWay(gotoID);
        if (getway != null)
        {
            // 入口开启等级不足
            if (getway.m_uLevelLimit > RoleInfo.m_uLevel)
            {
                string szMsg = string.Format(StringManager.GetString("LEVEL_LIMIT_NEW"), getway.m_uLevelLimit, getway.m_strName);
                szMsg += StringManager.GetString("LIMIT_OPEN");
                TipsManage.ShowTips(szMsg, 2, false);
                return;
            }

            if (m_pCloseCallback != null)
            {
                UIManager.UICallBackDelegate retCallBack = delegate() { Getway.GoTo(getway, null, true); };
                BattleManager.m_LeaveSceneCallBack = retCallBack;
            }
            else
            {
                Getway.GoTo(getway, null, true);
            }
            IGameUI<UILevelUp>.Close(true);
        }
    }

    void OnContinue()
    {
        // Clicks while the popup scales in (state 1) or fades out (state 3) are ignored. In state
        // 2 the effects are destroyed and the fade begins.
        if (m_uiNewFunPanel.m_bVisible)
        {
            if (m_uAnimState == 2)
            {
                m_effectStar.Destroy();
                m_effectBG.Destroy();
                m_uAnimState = 3;
            }
        }
        else if (m_listOpenFun.Count > 0)
        {
            ShowNewFun(m_listOpenFun[0]);
            m_listOpenFun.RemoveAt(0);
        }
        else
        {
            OnClickClose();
        }
    }

    /// <summary>
    /// Handles each function that unlocks exactly at the current level and has m_distinguish 2. Its
    /// m_desc is parsed as "type-id-num" items separated by ';', skipping items with fewer than
    /// three parts, and one reward window is shown per function with at least one item: "1-2001-5"
    /// gives 5 of item 2001 with type 1. Convert.ToUInt32 throws on non-numeric parts, and the type
    /// is cut to a byte.
    /// </summary>
    private void showLibaoAward()
    {
        List<NewFuncConfig.NewFuncData> list = NewFuncConfig.GetNowShowFuncData();
        for(int i=0;i<list.Count;i++)
        {
            if (list[i].m_distinguish == 2 && list[i].m_openLv == RoleInfo.m_uLevel)
            {
                List<UIGetRewards.RewardInfo> gifts = new List<UIGetRewards.RewardInfo>();

                string[] items = list[i].m_desc.Split(';');
                for(int j=0;j<items.Length;j++)
                {
                    string item = items[j];
                    string[] itemconfig = item.Split('-');
                    if(itemconfig.Length<3)
                    {
                        continue;
                    }

                    System.UInt32 itemtype = Convert.ToUInt32(itemconfig[0]);
                    System.UInt32 itemid = Convert.ToUInt32(itemconfig[1]);
                    System.UInt32 itemnum = Convert.ToUInt32(itemconfig[2]);

                    UIGetRewards.RewardInfo itmp = new UIGetRewards.RewardInfo();
                    itmp.id = itemid;
                    itmp.num = itemnum;
                    itmp.itemtype = (byte)itemtype;

                    gifts.Add(itmp);
                }

                if (gifts.Count > 0)
                {
                    UIGetRewards.ShowResult(gifts);
                }
            }
        }
    }

    internal void ShowNewFun(OpenFun newFun)
    {
        // 因为有特效显示时间，为0表示已经播完了
        for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; i++)
        {
            UIObject pObject = m_uiPanel.m_ObjectCollection.m_ListObject[i];
            // Everything except shengji_bg, which carries the OnContinue click callback, is
            // hidden.
            if (pObject.m_strName != "shengji_bg")
            {
                pObject.SetVisible(false);
            }
        }
        m_fEffectTime = 0;

        m_uiNewFunPanel.m_bVisible = true;
        for (int i = 0; i < m_uiNewFunPanel.m_ObjectCollection.m_ListObject.Count; i++)
        {
            UIObject pObject = m_uiNewFunPanel.m_ObjectCollection.m_ListObject[i];
            // Alpha is reset to 1 because the previous popup's fade left every object at 0.
            pObject.SetAlpha(1.0f);
        }
        // Types 1 and 2 each show their own badge, and any other type shows neither.
        m_uiNewFunPanel.SetObjectVisible("image_open_type0", newFun.m_uFunType == 1);
        m_uiNewFunPanel.SetObjectVisible("image_open_type1", newFun.m_uFunType == 2);
        m_imageNewFun.Load(newFun.m_strFunIcon, false);
        m_txtName.SetText(newFun.m_strFunName);
        AudioManager.Play("audio/yinxiao_tishi2.wav.audio", false);
        // Starts the scale-in that OnUpdate animates.
        m_uAnimState = 1;
    }

    UIPanel m_uiPanel = null;
    UIImage[] m_imageJianTou = new UIImage[3];
    UIText m_txtOldLevel = null;
    UIText m_txtCurLevel = null;
    UIText m_txtOldTiLi = null;
    UIText m_txtCurTiLi = null;
    UIText m_txtOldEnergy = null;
    UIText m_txtCurEnergy = null;
    UIText m_txtOldAnMo = null;
    UIText m_txtCurAnMo = null;
    UIText m_txtTips = null;
    UIObject3D m_effectTitle = null;
    UIImage[] m_imageFuncBGs = new UIImage[3];
    UIImage[] m_imageFuncs = new UIImage[3];
    UIText[] m_txtOpenLevels = new UIText[3];
    UIText[] m_txtNames = new UIText[3];
    UIText[] m_txtDesc = new UIText[3];
    UIPanel m_uiNewFunPanel = null;
    UIImage m_imageNewFun = null;
    UIText m_txtName = null;
    UIObject3D m_effectStar = null;
    UIObject3D m_effectBG = null;
    /// <summary>
    /// Seconds after opening before OnClickClose closes unconditionally.
    /// </summary>
    float m_closeTime = 2;
    /// <summary>
    /// Seconds before the level panel is revealed; ShowNewFun sets it to 0.
    /// </summary>
    float m_fEffectTime = 0.8f;
    float m_fAnimTime = 0;
    uint m_uAnimState = 0;
    /// <summary>
    /// Functions unlocked at this level that are still waiting for their popup, shown in order from
    /// index 0.
    /// </summary>
    List<OpenFun> m_listOpenFun = new List<OpenFun>();
}

/*
 * Runs a partner level-up panel. It shows the selected partner's model and name, its level, four
 * attributes at the current and next level, experience progress and upcoming unlocks, and lets the
 * player spend stones one or ten at a time or open an automatic level-up window. ShowPartner, or a
 * server result, calls ShowBaseInfo. That method reloads the partner record into m_pData and
 * rebuilds the single list page, whose template depends on whether the partner is at max level.
 * The button handlers check the level cap, stones and money before SendLevelUpMsg saves the old
 * level and experience, sends an upgrade request and raises a hold flag. OnGetLevelUpResult
 * compares the reply with those saved values, shows tips, redraws and clears the flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class UIPartnerLevelUp : IGameUI<UIPartnerLevelUp>
{
    UIPanel m_uiPanel = null;

    UIList m_listContent = null;
    UIText m_txtName = null;
    UIButton m_btnOneKey = null;
    UIButton m_btnUseOne = null;
    UIButton m_btnUseTen = null;

    UIObject3D m_effectLevelUp = null;
    UIObject3D m_objPartner = null;

    /// <summary>
    /// Raised by SendLevelUpMsg and lowered by OnGetLevelUpResult; while it is raised, new upgrade
    /// requests are dropped, so only one request is outstanding at a time.
    /// </summary>
    bool m_bHoldMessage = false;

    /// <summary>
    /// UUID of the partner on screen. It stays empty until ShowBaseInfo finds a record, and the
    /// use-one and use-ten handlers treat an empty value as nothing selected.
    /// </summary>
    string m_strCurPartnerUUID = "";
    /// <summary>
    /// UUID that was current at the end of the previous ShowBaseInfo. When it equals the current
    /// UUID, the page is being redrawn for the same partner, and attribute-gain tips are allowed.
    /// </summary>
    string m_strPrePartnerUUID = "";
    /// <summary>
    /// Level and experience captured just before a request is sent, so the reply can be compared
    /// against them to tell a level-up from a plain experience gain.
    /// </summary>
    uint m_uPreLevel = 0;
    uint m_uPreExp = 0;
    /// <summary>
    /// HP, attack, defence and magic defence as last drawn, in the same index order as uOriAttr in
    /// ShowBaseInfo; the next redraw subtracts these to compute gain tips.
    /// </summary>
    uint[] m_uPreAttr = new uint[4];
    /// <summary>
    /// Partner record being displayed, loaded by ShowBaseInfo; every handler and unlock builder
    /// reads level, experience and config from it.
    /// </summary>
    RolePartner.PartnerItem m_pData = null;
    /// <summary>
    /// Item id of the level-up stone, used for every stone count, get-way lookup and cost check in
    /// this class.
    /// </summary>
    private const uint STONE_ID = 40067;
    /// <summary>
    /// Experience given by one stone. It converts both ways, for example 7 stones give 700
    /// experience and 250 experience needs 3 stones, and it is also the money cost of a single use.
    /// </summary>
    private const uint STONE_TO_EXP = 100;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uipartnerlevelup.xml");
        m_uiPanel.m_bEventInRect = false;

        // The left arrow passes true, which OnTurnParter turns into UIPartnerMain.TurnLeft; the
        // right arrow passes false for TurnRight.
        m_uiPanel.SetCallBack("arrow_left", () => { OnTurnParter(true); });
        m_uiPanel.SetCallBack("arrow_right", () => { OnTurnParter(false);});

        m_listContent = (UIList)m_uiPanel.GetObject("list_content", UIObject.UIObjectType.List);
        // Scrolling is turned off because AddPage keeps only one element in this list.
        m_listContent.m_bRollEnable = false;
        m_txtName = (UIText)m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text);
        m_effectLevelUp = (UIObject3D)m_uiPanel.GetObject("effect_level_up", UIObject.UIObjectType.Object3D);
        m_objPartner = (UIObject3D)m_uiPanel.GetObject("partner3d", UIObject.UIObjectType.Object3D);
        // Dragging the 3D model uses the same partner switching as the arrow buttons.
        m_objPartner.m_pMoveCallBack = OnTurnParter;
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate()
    {
    }

    /// <summary>
    /// Spends ten stones at a fixed money cost of 1000. A stone shortage is checked before a money
    /// shortage, so when both are short only the stone get-way window opens. When both are enough,
    /// the stone count may be reduced so the request does not exceed the experience left before the
    /// role's level.
    /// </summary>
    void OnButtonUseTen()
    {
        if(m_strCurPartnerUUID == "") return;
        // A partner may not be raised above the role's own level; the same cap is checked by all
        // three buttons.
        if (m_pData.m_nLevel >= RoleInfo.m_uLevel)
        {
            TipsManage.ShowTips(StringManager.GetString("LEVEL_UP_LIMIT"), 2);
            return;
        }
        uint needMoney = 1000;
        uint needStoneCount = 10;
        if (needStoneCount > Item.GetItemCount(STONE_ID) || needStoneCount==0)
        {
            Item.Config item = Item.GetItem(STONE_ID);
            if (item != null)
            {
                IGameUI<ItemGetWay>.Instance(true).ShowGetway(item);
            }
        }
        else if (needMoney > RoleInfo.m_uMoney || needMoney==0 )
        {
            // A money shortage opens the get-way window for item 50001 instead of the stone.
            Item.Config item = Item.GetItem(50001);
            if (item != null)
            {
                IGameUI<ItemGetWay>.Instance(true).ShowGetway(item);
            }
        }
        else
        {
            // Total experience from the partner's current level up to the role's level, which is
            // the most it can still absorb.
            uint zhenQi = GetLevelUpCost(m_pData,RoleInfo.m_uLevel);
            // 1000 is also the experience of ten stones, so when less than that remains, the count
            // is cut to the stones actually needed, rounded up. For example, 250 remaining gives
            // 250 % 100 = 50, so 250 / 100 + 1 = 3 stones.
            if (needMoney > zhenQi)
            {
                needStoneCount = zhenQi%STONE_TO_EXP==0? zhenQi/STONE_TO_EXP : zhenQi/STONE_TO_EXP +1;
            }

            SendLevelUpMsg(needStoneCount);
        }
    }

    /// <summary>
    /// Spends one stone. Its money cost equals STONE_TO_EXP, and shortages are checked stones
    /// first, then money.
    /// </summary>
    void OnButtonUseOne()
    {
        if (m_strCurPartnerUUID == "" || m_pData==null) return;
        if (m_pData.m_nLevel >= RoleInfo.m_uLevel)
        {
            TipsManage.ShowTips(StringManager.GetString("LEVEL_UP_LIMIT"), 2);
            return;
        }
        uint needMoney = STONE_TO_EXP;
        uint needStoneCount = 1;
        if (needStoneCount > Item.GetItemCount(STONE_ID))
        {
            Item.Config item = Item.GetItem(STONE_ID);
            if (item != null)
            {
                IGameUI<ItemGetWay>.Instance(true).ShowGetway(item);
            }
        }
        else if (needMoney > RoleInfo.m_uMoney)
        {
            Item.Config item = Item.GetItem(50001);
            if (item != null)
            {
                IGameUI<ItemGetWay>.Instance(true).ShowGetway(item);
            }
        }
        else
            SendLevelUpMsg(needStoneCount);
    }

    /// <summary>
    /// Checks whether the stones and the money can cover the rest of the next level before opening
    /// the automatic level-up window. Money is compared one to one against experience. For example,
    /// if the next level needs 450 experience and the partner has 120, needExp is 330, so at least
    /// 4 stones (400 experience) and 330 money are required.
    /// </summary>
    void OnButtonOneKey()
    {
        if (m_pData.m_nLevel >= RoleInfo.m_uLevel)
        {
            TipsManage.ShowTips(StringManager.GetString("LEVEL_UP_LIMIT"), 2);
            return;
        }
        // Experience still missing for the next level, taken from the quality-dependent level
        // table minus current experience.
        uint needExp = (uint)LevelExp.GetLevelExp((int)(m_pData.m_nLevel+1),(int)m_pData.m_Config.m_uQuality)- m_pData.curexp;
        uint stoneCount = Item.GetItemCount(STONE_ID);
        if (stoneCount * STONE_TO_EXP < needExp)
        {
            Item.Config item = Item.GetItem(STONE_ID);
            if (item != null)
                IGameUI<ItemGetWay>.Instance(true).ShowGetway(item);


            // The limit tip is shown in addition to the get-way window, in both shortage branches.
            TipsManage.ShowTips(StringManager.GetString("LEVEL_UP_LIMIT_ONE"), 2);
        }
        else if (needExp > RoleInfo.m_uMoney)
        {
            Item.Config item = Item.GetItem(50001);
            if (item != null)
                IGameUI<ItemGetWay>.Instance(true).ShowGetway(item);


            TipsManage.ShowTips(StringManager.GetString("LEVEL_UP_LIMIT_ONE"), 2);
        }
        else
            IGameUI<UIPartnerAutoLevelUp>.Instance(true).ShowAutoLevelUp(m_strCurPartnerUUID);
    }

    /// <summary>
    /// uCost is a stone count and goes into the request's num field. The level and experience
    /// snapshot must come before the send, because OnGetLevelUpResult measures its tips against it.
    /// Calls made while the hold flag is raised are ignored.
    /// </summary>
    internal void SendLevelUpMsg(uint uCost)
    {
        if (m_pData == null || m_bHoldMessage) return;
        m_uPreLevel = m_pData.m_nLevel;
        m_uPreExp = m_pData.curexp;
        Network.Send(new CS_PartnerUpgrade() {uuid = m_strCurPartnerUUID, num = uCost });
        AudioManager.Play("audio/yinxiao_uitexiao1.wav.audio");

        // Raised only after a successful send; OnGetLevelUpResult is the one place that lowers it.
        m_bHoldMessage = true;
    }

    /// <summary>
    /// Maps true to TurnLeft and false to TurnRight on UIPartnerMain, and does nothing when
    /// Instance(false) returns null.
    /// </summary>
    void OnTurnParter(bool bRight)
    {
        if (IGameUI<UIPartnerMain>.Instance(false) != null)
        {
            if(bRight)
                IGameUI<UIPartnerMain>.Instance(false).TurnLeft();
            else
                IGameUI<UIPartnerMain>.Instance(false).TurnRight();
        }

    }

    /// <summary>
    /// Handles the server reply to an upgrade request. A higher level than the snapshot shows a
    /// level tip, one tip per function unlocked at exactly that level, and an effect, then
    /// refreshes the main window's tabs and red dots. Otherwise, any experience gain is shown as a
    /// difference; for example, 120 rising to 320 shows 200.
    /// </summary>
    internal void OnGetLevelUpResult(RolePartner.PartnerItem pdata)
    {
        if (pdata != null)
        {
            if (pdata.m_nLevel > m_uPreLevel)
            {
                TipsManage.ShowTips("#c66cd00" +String.Format(StringManager.GetString("LEVEL_UP_TO"), pdata.m_nLevel),2);
                List<string> cur = GetCurOpenFunction();
                for (int i = 0; i < cur.Count; i++)
                {
                    TipsManage.ShowTips("#c66cd00" + cur[i],2);
                }
                m_effectLevelUp.LoadUIEffect(68);
                if (IGameUI<UIPartnerMain>.Instance(false) != null)
                {
                    IGameUI<UIPartnerMain>.Instance(false).UpdateTabState();
                    IGameUI<UIPartnerMain>.Instance(false).UpdateRedPoint();
                }
            }
            else if (pdata.curexp > m_uPreExp)
            {
                TipsManage.ShowTips(String.Format(StringManager.GetString("LEVEL_UP_ADD_EXP"), pdata.curexp - m_uPreExp),2);
            }
            // The redraw keeps the same UUID, so ShowBaseInfo also emits attribute-gain tips for
            // any attribute that rose.
            ShowBaseInfo(m_strCurPartnerUUID);
            RoleDuplicate.UpdateGuideList();
        }
        // Lowered even when pdata is null, so a failed reply does not block later requests.
        m_bHoldMessage = false;
    }

    void OnClickGuideCallBack1(GuideManager.GuideStepData guide)
    {
        GuideManager.CompleteGuide(57);
        GuideManager.StartGuideList(0);
    }

    /// <summary>
    /// The caller decides which arrows are visible, so arrow visibility is not derived from the
    /// partner list here.
    /// </summary>
    internal void ShowPartner(string uuid,bool bTutnLeft,bool bTutnRight)
    {
        m_uiPanel.SetObjectVisible("arrow_left", bTutnLeft);
        m_uiPanel.SetObjectVisible("arrow_right", bTutnRight);
        ShowBaseInfo(uuid);
    }

    /// <summary>
    /// Called before m_strCurPartnerUUID is updated, so this compares against the previously shown
    /// partner and reloads the model only when switching partners.
    /// </summary>
    void ShowPartnerModel(RolePartner.PartnerItem pData)
    {
        if(pData.uuid == m_strCurPartnerUUID) return;
        m_objPartner.Load(pData.m_Config.m_uModelID);

        m_objPartner.UpdateEquipEffect(Partner.GetChengHaoEffectLevel(pData.tplevel, pData.m_Config.m_uID));
    }

    /// <summary>
    /// Rebuilds the whole page for a partner. An empty or unknown UUID returns early and leaves the
    /// previous partner's state and page untouched. The non-max branch shows current and next-level
    /// attributes, experience, the next unlocks, cost colours and button states; the max branch
    /// shows only current attributes.
    /// </summary>
    void ShowBaseInfo(string uuid)
    {
       
        if (uuid == "") return;

        m_pData = RolePartner.GetPlayerPartner(uuid);
        if(m_pData==null) return;
        ShowPartnerModel(m_pData);
        m_strCurPartnerUUID = uuid;
        m_txtName.SetText(GameCommon.GetQualityColor(m_pData.GetName(), m_pData.m_Config.m_uQuality));

        
        bool bMaxLevel = m_pData.m_nLevel >= LevelExp.m_nMaxLevel;
        // Partners that FormationManager reports as able to level up are added to its red-dot set.
        if (FormationManager.CheckCanLevelUp(m_strCurPartnerUUID))
        {
            FormationManager.m_InitRedLevelUp.Add(m_strCurPartnerUUID);
        }
        // AddPage swaps the template only when the max-level state changes, otherwise it reuses
        // the existing page.
        UIList.Element showPage = AddPage(bMaxLevel);
        if (!bMaxLevel)
        {            
            UIText txtLv = (UIText)showPage.m_Collection.GetObject("txt_level", UIObject.UIObjectType.Text);
            UIText txtNextLv = (UIText)showPage.m_Collection.GetObject("txt_level_next", UIObject.UIObjectType.Text);
            UIText[] txtAttr = new UIText[4];
            UIText[] txtAttrNext = new UIText[4];
            UIText[] txtAttrNextAdd = new UIText[4];
            for (int i = 0; i < 4; i++)
            {
                txtAttr[i] = (UIText)showPage.m_Collection.GetObject( "txt_attr"+ i, UIObject.UIObjectType.Text);
                txtAttrNext[i] = (UIText)showPage.m_Collection.GetObject("txt_attr_next" + i, UIObject.UIObjectType.Text);
                txtAttrNextAdd[i] = (UIText)showPage.m_Collection.GetObject("txt_attr_next_add" + i, UIObject.UIObjectType.Text);
            }





            UIProgress pgExp = (UIProgress)showPage.m_Collection.GetObject("exp_progress", UIObject.UIObjectType.Progress);
            UIText txtExp = (UIText)showPage.m_Collection.GetObject("txt_exp", UIObject.UIObjectType.Text);
            UIText txtOpenFun0 = (UIText)showPage.m_Collection.GetObject("txt_open_fun0", UIObject.UIObjectType.Text);
            UIText txtOpenFun1 = (UIText)showPage.m_Collection.GetObject("txt_open_fun1", UIObject.UIObjectType.Text);


            UIText txtHasStone = (UIText)showPage.m_Collection.GetObject("txt_has_stone", UIObject.UIObjectType.Text);
            UIText txtStone = (UIText)showPage.m_Collection.GetObject("txt_stone", UIObject.UIObjectType.Text);
            UIText txtMoney = (UIText)showPage.m_Collection.GetObject("txt_money", UIObject.UIObjectType.Text);
            UIText txtStoneTen = (UIText)showPage.m_Collection.GetObject("txt_stone_ten", UIObject.UIObjectType.Text);
            UIText txtMoneyTen = (UIText)showPage.m_Collection.GetObject("txt_money_ten", UIObject.UIObjectType.Text);
            // Buttons are fetched and rebound on every draw, because AddPage may have created a
            // new page whose buttons have no callbacks yet.
            m_btnOneKey = (UIButton)showPage.m_Collection.GetObject("btn_onekey", UIObject.UIObjectType.Button);
            m_btnUseOne = (UIButton)showPage.m_Collection.GetObject("btn_use_one", UIObject.UIObjectType.Button);
            m_btnUseTen = (UIButton)showPage.m_Collection.GetObject("btn_use_ten", UIObject.UIObjectType.Button);
            m_btnOneKey.m_pCallBack = OnButtonOneKey;
            m_btnUseOne.m_pCallBack = OnButtonUseOne;
            m_btnUseTen.m_pCallBack = OnButtonUseTen;



            txtLv.SetText(m_pData.m_nLevel.ToString());
            txtNextLv.SetText((m_pData.m_nLevel + 1).ToString());

            // 下一级属性
            int tpHid = (int)m_pData.m_Config.m_uGrowthType * 10 + 1 + m_pData.tplevel;

            // Growth row key is growth type × 10 + 1 + tplevel; for example, growth type 3 and
            // tplevel 2 give row 33.
            PartnerGrowth.GrowthParameter pGp = PartnerGrowth.GetPartnerGrowth(tpHid);



            if (pGp != null)
            {
                uint[] uOriAttr = new uint[4];

                // Attribute at the current level is per-level × (level − 1) + base. For example,
                // per-level HP 20, base 100 and level 5 give 180; at the next level it is 200, so
                // the add text shows +20.
                uOriAttr[0] = (uint)(pGp.m_nHpLevel * (m_pData.m_nLevel-1) + pGp.m_nHpBase);
                uOriAttr[1] = (uint)(pGp.m_nAtkLevel * (m_pData.m_nLevel - 1) + pGp.m_nAtkBase);
                uOriAttr[2] = (uint)(pGp.m_nDefLevel * (m_pData.m_nLevel - 1) + pGp.m_nDefBase);
                uOriAttr[3] = (uint)(pGp.m_nMDefLevel * (m_pData.m_nLevel - 1) + pGp.m_nMDefBase);



                uint[] uUpAttr = new uint[4];
                uUpAttr[0] = (uint)(pGp.m_nHpLevel * m_pData.m_nLevel + pGp.m_nHpBase);
                uUpAttr[1] = (uint)(pGp.m_nAtkLevel * m_pData.m_nLevel + pGp.m_nAtkBase);
                uUpAttr[2] = (uint)(pGp.m_nDefLevel * m_pData.m_nLevel + pGp.m_nDefBase);
                uUpAttr[3] = (uint)(pGp.m_nMDefLevel * m_pData.m_nLevel + pGp.m_nMDefBase);

                //只在自动升级返回结果时显示
                if (m_strPrePartnerUUID == m_strCurPartnerUUID)
                {
                    // Each attribute that grew since the last draw of this same partner gets its
                    // own tip; a drop or no change shows nothing.
                    if (m_uPreAttr[0] < uOriAttr[0])
                        TipsManage.ShowTips("#c66cd00" +StringManager.GetString("MAXHP") + "+" + (uOriAttr[0] - m_uPreAttr[0]),2);
                    if (m_uPreAttr[1] < uOriAttr[1])
                        TipsManage.ShowTips("#c66cd00" +StringManager.GetString("ATK") + "+" + (uOriAttr[1] - m_uPreAttr[1]),2);
                    if (m_uPreAttr[2] < uOriAttr[2])
                        TipsManage.ShowTips("#c66cd00" +StringManager.GetString("DEF") + "+" + (uOriAttr[2] - m_uPreAttr[2]),2);
                    if (m_uPreAttr[3] < uOriAttr[3])
                        TipsManage.ShowTips("#c66cd00" +StringManager.GetString("MDEF") + "+" + (uOriAttr[3] - m_uPreAttr[3]),2);
                }

                for (int i = 0; i < 4; i++)
                {
                    // Stored so the next redraw of this partner can compute gains.
                    m_uPreAttr[i] = uOriAttr[i];
                    txtAttr[i].SetText(GameCommon.changeWan(uOriAttr[i],100));
                    txtAttrNext[i].SetText(GameCommon.changeWan(uUpAttr[i],100));
                    txtAttrNextAdd[i].SetText("+" + GameCommon.changeWan(uUpAttr[i] - uOriAttr[i],100));
                }

            }



            // 经验值
            int nExp = LevelExp.GetLevelExp((int)m_pData.m_nLevel + 1, (int)m_pData.m_Config.m_uQuality);
            // Fraction of the next level already filled; for example, 120 of 450 gives about 0.27.
            float value = (float)m_pData.curexp / nExp;
            pgExp.SetValue(value);
            txtExp.SetText(m_pData.curexp + "/" + nExp);


            // At most two upcoming unlocks are shown; when both are empty, the first line
            // announces that everything is open.
            string[] nextDisplay = GetNextOpenFunction();
            txtOpenFun0.SetText(nextDisplay[0]);
            txtOpenFun1.SetText(nextDisplay[1]);

            if (nextDisplay[0] == "" && nextDisplay[1] == "")
            {
                txtOpenFun0.SetText(StringManager.GetString("ALL_OPEN_FUNCTION"));

            }

            uint hasStoneCount = Item.GetItemCount(STONE_ID);
            txtHasStone.SetText(GameCommon.changeWan(hasStoneCount,100));

            // Each threshold matches a button cost: 1 stone and 100 money for a single use, 10
            // stones and 1000 money for ten. The first colour is picked when the player has less
            // than that cost.
            long stoneColor = 1 > hasStoneCount ? 0xffcdc4242 : 0xff66cd00;
            long moneyColor = STONE_TO_EXP > RoleInfo.m_uMoney ? 0xffcdc4242 : 0xff66cd00;
            long stone10Color = 10 > hasStoneCount ? 0xffcdc4242 : 0xff66cd00;
            long mony10Color = 1000 > RoleInfo.m_uMoney ? 0xffcdc4242 : 0xff66cd00;

            txtStone.SetDefaultColor((uint)stoneColor);
            txtMoney.SetDefaultColor((uint)moneyColor);

            txtStoneTen.SetDefaultColor((uint)stone10Color);
            txtMoneyTen.SetDefaultColor((uint)mony10Color);

            // 术法开放
            bool bFunOpen = m_pData.m_Config.m_nOpenUse[1] == 1;
            // Flag 1 of the partner config's m_nOpenUse enables or disables all three level-up
            // buttons together.
            m_btnUseOne.SetState(bFunOpen ? UIButton.BUTTON_STATE.STATE_NORMAL: UIButton.BUTTON_STATE.STATE_DISABLE);
            m_btnUseTen.SetState(bFunOpen ? UIButton.BUTTON_STATE.STATE_NORMAL : UIButton.BUTTON_STATE.STATE_DISABLE);
            m_btnOneKey.SetState(bFunOpen ? UIButton.BUTTON_STATE.STATE_NORMAL : UIButton.BUTTON_STATE.STATE_DISABLE);

            // 等级限制
            bool bShowOneKey = RoleInfo.m_uLevel >= 5;
            // From role level 5, the one-key button replaces the single-use button and its cost
            // display; below 5 it is the reverse.
            showPage.m_Collection.SetObjectVisible("btn_onekey" , bShowOneKey  );
            showPage.m_Collection.SetObjectVisible("txt_onekey", bShowOneKey );
            showPage.m_Collection.SetObjectVisible("image_stone", !bShowOneKey );
            showPage.m_Collection.SetObjectVisible("txt_stone", !bShowOneKey );
            showPage.m_Collection.SetObjectVisible("image_money", !bShowOneKey );
            showPage.m_Collection.SetObjectVisible("txt_money", !bShowOneKey );
            showPage.m_Collection.SetObjectVisible("btn_use_one", !bShowOneKey);
            showPage.m_Collection.SetObjectVisible("txt_use_one", !bShowOneKey);
            showPage.m_Collection.SetObjectVisible("txt_use_one_tips", !bShowOneKey);
        }
        else
        {
            // Max-level template: it uses the same attribute formula without a next-level preview,
            // and its numbers are shown through plain ToString instead of changeWan.
            UIText txtLv = (UIText)showPage.m_Collection.GetObject("txt_level_max", UIObject.UIObjectType.Text);
            UIText[] txtAttr = new UIText[4];
            for (int i = 0; i < 4; i++)
            {
                txtAttr[i] = (UIText)showPage.m_Collection.GetObject("txt_attr_max" + i, UIObject.UIObjectType.Text);
            }

            txtLv.SetText(m_pData.m_nLevel.ToString() + "#s00.60#c84ff29(" + StringManager.GetString("TO_MAX_LEVEL") + ")#C#S");

            // 下一级属性
            int tpHid = (int)m_pData.m_Config.m_uGrowthType * 10 + 1 + m_pData.tplevel;

            PartnerGrowth.GrowthParameter pGp = PartnerGrowth.GetPartnerGrowth(tpHid);



            if (pGp != null)
            {
                uint[] uOriAttr = new uint[4];

                uOriAttr[0] = (uint)(pGp.m_nHpLevel * (m_pData.m_nLevel - 1) + pGp.m_nHpBase);
                uOriAttr[1] = (uint)(pGp.m_nAtkLevel * (m_pData.m_nLevel - 1) + pGp.m_nAtkBase);
                uOriAttr[2] = (uint)(pGp.m_nDefLevel * (m_pData.m_nLevel - 1) + pGp.m_nDefBase);
                uOriAttr[3] = (uint)(pGp.m_nMDefLevel * (m_pData.m_nLevel - 1) + pGp.m_nMDefBase);


                //只在自动升级返回结果时显示
                if (m_strPrePartnerUUID == m_strCurPartnerUUID)
                {
                    if (m_uPreAttr[0] < uOriAttr[0])
                        TipsManage.ShowTips("#c66cd00" +StringManager.GetString("MAXHP") + "+" + (uOriAttr[0] - m_uPreAttr[0]),2);
                    if (m_uPreAttr[1] < uOriAttr[1])
                        TipsManage.ShowTips("#c66cd00" +StringManager.GetString("ATK") + "+" + (uOriAttr[1] - m_uPreAttr[1]),2);
                    if (m_uPreAttr[2] < uOriAttr[2])
                        TipsManage.ShowTips("#c66cd00" +StringManager.GetString("DEF") + "+" + (uOriAttr[2] - m_uPreAttr[2]),2);
                    if (m_uPreAttr[3] < uOriAttr[3])
                        TipsManage.ShowTips("#c66cd00" +StringManager.GetString("MDEF") + "+" + (uOriAttr[3] - m_uPreAttr[3]),2);
                }

                for (int i = 0; i < 4; i++)
                {
                    m_uPreAttr[i] = uOriAttr[i];
                    txtAttr[i].SetText(uOriAttr[i].ToString());
                }

            }
        }

        // Reached only when a partner record was found, so a failed lookup does not enable gain
        // tips for the next call.
        m_strPrePartnerUUID = m_strCurPartnerUUID;

    }

    /// <summary>
    /// Keeps exactly one list element. Template index 0 is the levelling page and 1 is the
    /// max-level page, and the element's m_UserData stores the max-level flag it was built for. A
    /// mismatch clears the list and adds a new line; otherwise the existing element is returned.
    /// </summary>
    UIList.Element AddPage(bool bMaxLevel)
    {
        UIList.Element showPage = null;
        if (m_listContent.m_ListElement.Count > 0)
        {
            showPage = m_listContent.m_ListElement[0];
            bool bUseMax = (bool)showPage.m_UserData;
            if (bUseMax != bMaxLevel)
            {
                m_listContent.Clear();
                int tmp = bMaxLevel ? 1 : 0;
                showPage = m_listContent.AddLine(tmp );
                showPage.m_UserData = bMaxLevel;
            }
        }
        else
        {
            int tmp = bMaxLevel ? 1 : 0;
            showPage = m_listContent.AddLine(tmp);
            showPage.m_UserData = bMaxLevel;
        }
        return showPage;
    }
    /// 计算升级到满级需要的经验
    uint GetLevelUpCost(RolePartner.PartnerItem pData ,uint nLevel)
    {
        // Sums the experience of each level from current + 1 up to nLevel, or up to the table
        // maximum. For example, at level 3 with nLevel 5, i = 3 adds exp(4), i = 4 adds exp(5) and
        // i = 5 breaks.
        uint uCost = 0;
        for (int i = (int)pData.m_nLevel; i < LevelExp.m_nMaxLevel; i++)
        {
            if(i == nLevel)
                break;
            uCost +=(uint) LevelExp.GetLevelExp(i + 1, (int)pData.m_Config.m_uQuality);
        }
        return uCost;
    }

    /// <summary>
    /// Cumulative experience of the levels that both money and stones can pay for, stopping before
    /// the first level that would exceed either, or at nLevel. For example, with 5 stones, plenty
    /// of money and level costs 200, 250, 300, the sums 200 and 450 fit (2 and 4 stones), 750 needs
    /// 7, so the result is 450.
    /// </summary>
    uint GetCanLevelUpCost(RolePartner.PartnerItem pData, uint nLevel)
    {
        uint uCost = 0;
        uint uLastCost = 0;

        uint stoneCount = Item.GetItemCount(STONE_ID);
        for (int i = (int)pData.m_nLevel; i < LevelExp.m_nMaxLevel; i++)
        {
            uLastCost += (uint)LevelExp.GetLevelExp(i + 1, (int)pData.m_Config.m_uQuality);
            if (i == nLevel || uLastCost > RoleInfo.m_uMoney || uLastCost / 100 > stoneCount)
                break;
            uCost = uLastCost;
        }
        return uCost;
    }

    /// <summary>
    /// Collects future unlocks above the current level from three sources, sorts them by level and
    /// then by type, and formats the first two with how many levels remain. Unused slots stay empty
    /// strings.
    /// </summary>
    string[] GetNextOpenFunction()
    {
        string[] strDisplay = new string[2]  {
            "",
            "",
        };

        List<COpenFun> arrNextOpen = new List<COpenFun>();

        // 羁绊升级
        if (m_pData != null)
        {
            if (m_pData.m_Config.m_uQuality >= 4 && m_pData.m_Config.m_strJiBan!="none")
            {
                // The bond field is a dash-separated list of numeric ids; uint.Parse throws if a
                // piece is not a number.
                string[] arrParam = m_pData.m_Config.m_strJiBan.Split(new char[] { '-' });
                for (int i = 0; i < arrParam.Length; i++)
                {
                    uint id = uint.Parse(arrParam[i]);
                    JiBan.JiBanItem csJiBan = JiBan.GetPartnerJiBan(id);
                    if (csJiBan.m_uLevelLimit > m_pData.m_nLevel)
                    {
                        COpenFun cOpen = new COpenFun();
                        cOpen._Type = 1;
                        cOpen._Level = csJiBan.m_uLevelLimit;
                        cOpen._Para = csJiBan.m_uDefineID;
                        arrNextOpen.Add(cOpen);
                    }

                }
            }



            // 进化
            for (int i = 1; i <= 10; i++)
            {
                // Looks at the next ten advancement tiers; for example, tplevel 2 checks tiers 3
                // to 12 and keeps those whose minimum level is still ahead.
                Advanced.AdvancedCondition adCon = Advanced.GetPartnerAdvanced(m_pData.tplevel + i);
                if (null != adCon && adCon.m_nMinLevel > m_pData.m_nLevel)
                {
                    COpenFun cOpen = new COpenFun();
                    cOpen._Type = 2;
                    cOpen._Level = (uint)adCon.m_nMinLevel;
                    cOpen._Para = (uint)(m_pData.tplevel + i);
                    arrNextOpen.Add(cOpen);
                }
            }


            //术法
            int maxNum = m_pData.jxlevel / 10;
            OpenLimit.LimitItem csLimit = OpenLimit.GetOpenLimit((int)OpenLimitType.OPENLIMIT_SHU_FA);
            if (csLimit != null)
            {
                // 模块未开启则不显示
                if (m_pData.m_Config.m_nOpenUse[5] == 1)
                {
                    // Skill tiers run from jxlevel / 10 up to 5, and each opens 10 levels later
                    // than the previous one. For example, open level 30 and jxlevel 25 give tiers
                    // 2 to 5 at 50, 60, 70 and 80.
                    for (int i = maxNum; i <= 5; i++)
                    {
                        uint uOpenLevel = csLimit.m_nOpenLevel + (uint)(i * 10);
                        if (uOpenLevel > m_pData.m_nLevel)
                        {
                            COpenFun cOpen = new COpenFun();
                            cOpen._Type = 3;
                            cOpen._Level = uOpenLevel;
                            cOpen._Para = (uint)i;
                            arrNextOpen.Add(cOpen);
                        }
                    }
                }
            }






        }

        // 排序
        arrNextOpen.Sort(delegate(COpenFun a, COpenFun b)
        {
            // Earlier unlock level comes first; on a tie, bond sorts before advancement, and
            // advancement before skill.
            int iRet = a._Level.CompareTo(b._Level);
            if (iRet == 0)
            {
                iRet = a._Type.CompareTo(b._Type);
            }
            return iRet;
        }
        );

        // The loop runs over the two display slots, so extra unlocks beyond the second are
        // dropped.
        for (int i = 0; i < strDisplay.Length; i++)
        {
            if (i < arrNextOpen.Count)
            {
                string strCur = "";
                if (arrNextOpen[i]._Type == 1)
                {
                    JiBan.JiBanItem csJiBan = JiBan.GetPartnerJiBan(arrNextOpen[i]._Para);
                    if (csJiBan != null)
                    {

                        // Levels still to go; for example, level 18 against an unlock at 20 gives
                        // 2, shown alongside an 18/20 progress.
                        uint cha = arrNextOpen[i]._Level - m_pData.m_nLevel;

                        string curShow = "#c2ae626" + StringManager.GetString("JIBAN") + "【" + csJiBan.m_strName
                            + "】#C(" + m_pData.m_nLevel + "/" + arrNextOpen[i]._Level + ")";


                        strCur = String.Format(StringManager.GetString("WILL_OPEN_FUNCTION"), "#c2ae626" + cha + "#C", curShow);
                    }
                }
                else if (arrNextOpen[i]._Type == 2)
                {
                    uint cha = arrNextOpen[i]._Level - m_pData.m_nLevel;
                    string curShow = "#c2ae626" + StringManager.GetString("YINENG") + "+" + arrNextOpen[i]._Para
                        + "#C(" + m_pData.m_nLevel + "/" + arrNextOpen[i]._Level + ")";

                    strCur = String.Format(StringManager.GetString("WILL_OPEN_FUNCTION"), "#c2ae626" + cha + "#C", curShow);

                }
                else if (arrNextOpen[i]._Type == 3)
                {
                    uint cha = arrNextOpen[i]._Level - m_pData.m_nLevel;
                    string curShow = "#c2ae626" + StringManager.GetString("GUWU_WORD") + string.Format(StringManager.GetString("GUWU_LEVEL"), arrNextOpen[i]._Para,0)
                        + "#C(" + m_pData.m_nLevel + "/" + arrNextOpen[i]._Level + ")";

                    strCur = String.Format(StringManager.GetString("WILL_OPEN_FUNCTION"), "#c2ae626" + cha + "#C", curShow);

                }

                strDisplay[i] = strCur;
            }
            

        }


        return strDisplay;
    }

    /// <summary>
    /// Uses the same three sources as GetNextOpenFunction but keeps only unlocks whose level equals
    /// the current level. It returns every match, without level progress, for the level-up tips in
    /// OnGetLevelUpResult.
    /// </summary>
    List<string> GetCurOpenFunction()
    {
        List<string> strDisplay = new List<string>();

        List<COpenFun> arrNextOpen = new List<COpenFun>();

        // 羁绊升级
        if (m_pData != null)
        {
            if (m_pData.m_Config.m_uQuality >= 4 && m_pData.m_Config.m_strJiBan!="none")
            {
                string[] arrParam = m_pData.m_Config.m_strJiBan.Split(new char[] { '-' });
                for (int i = 0; i < arrParam.Length; i++)
                {
                    uint id = uint.Parse(arrParam[i]);
                    JiBan.JiBanItem csJiBan = JiBan.GetPartnerJiBan(id);
                    if (csJiBan.m_uLevelLimit == m_pData.m_nLevel)
                    {
                        COpenFun cOpen = new COpenFun();
                        cOpen._Type = 1;
                        cOpen._Level = csJiBan.m_uLevelLimit;
                        cOpen._Para = csJiBan.m_uDefineID;
                        arrNextOpen.Add(cOpen);
                    }

                }
            }



            // 进化
            for (int i = 1; i <= 10; i++)
            {
                Advanced.AdvancedCondition adCon = Advanced.GetPartnerAdvanced(m_pData.tplevel + i);
                if (null != adCon && adCon.m_nMinLevel == m_pData.m_nLevel)
                {
                    COpenFun cOpen = new COpenFun();
                    cOpen._Type = 2;
                    cOpen._Level = (uint)adCon.m_nMinLevel;
                    cOpen._Para = (uint)(m_pData.tplevel + i);
                    arrNextOpen.Add(cOpen);
                }
            }

            //术法
            int maxNum = m_pData.jxlevel / 10;
            OpenLimit.LimitItem csLimit = OpenLimit.GetOpenLimit((int)OpenLimitType.OPENLIMIT_SHU_FA);
            if (csLimit != null)
            {
                // 模块未开启则不显示
                if (m_pData.m_Config.m_nOpenUse[5] == 1)
                {
                    for (int i = maxNum; i <= 5; i++)
                    {
                        uint uOpenLevel = csLimit.m_nOpenLevel + (uint)(i * 10);
                        // Exact match only: a tier counts as just opened when its open level
                        // equals the partner's level.
                        if (uOpenLevel ==m_pData.m_nLevel)
                        {
                            COpenFun cOpen = new COpenFun();
                            cOpen._Type = 3;
                            cOpen._Level = uOpenLevel;
                            cOpen._Para = (uint)i;
                            arrNextOpen.Add(cOpen);
                        }
                    }
                }
            }
        }

        // 排序
        arrNextOpen.Sort(delegate(COpenFun a, COpenFun b)
        {
            int iRet = a._Level.CompareTo(b._Level);
            if (iRet == 0)
            {
                iRet = a._Type.CompareTo(b._Type);
            }
            return iRet;
        }
        );

        for (int i = 0; i < arrNextOpen.Count; i++)
        {
            string strCur = "";
            if (arrNextOpen[i]._Type == 1)
            {
                JiBan.JiBanItem csJiBan = JiBan.GetPartnerJiBan(arrNextOpen[i]._Para);
                if (csJiBan != null)
                {

                    string curShow = StringManager.GetString("JIBAN") + csJiBan.m_strName;

                    strCur = String.Format(StringManager.GetString("NOW_OPEN_FUNCTION"), curShow);
                }
            }
            else if (arrNextOpen[i]._Type == 2)
            {
                string curShow = StringManager.GetString("YINENG") + "+" + arrNextOpen[i]._Para;
                strCur = String.Format(StringManager.GetString("NOW_OPEN_FUNCTION"), curShow);
            }
            else if (arrNextOpen[i]._Type == 3)
            {
                string curShow = StringManager.GetString("GUWU_WORD") + string.Format(StringManager.GetString("GUWU_LEVEL"), arrNextOpen[i]._Para, 0);
                strCur = String.Format(StringManager.GetString("NOW_OPEN_FUNCTION"), curShow);
            }

            strDisplay.Add(strCur);

        }


        return strDisplay;
    }

    /// <summary>
    /// _Type is 1 for a bond, 2 for an advancement tier and 3 for a skill tier. _Level is the level
    /// that unlocks it, and _Para is the bond's define id, the target tplevel or the skill tier
    /// index respectively.
    /// </summary>
    class COpenFun
    {
        internal uint _Type;
        internal uint _Level;
        internal uint _Para;
    }
}

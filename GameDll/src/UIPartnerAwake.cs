/*
 * Drives the companion awakening screen. OnCreate caches the panel's widgets and binds its buttons
 * once. ShowPartner stores the chosen uuid and calls ShowAwakeInfo, which redraws everything from
 * the partner and AwakeConfig data and records in the need fields what the player is short of.
 * OnClickAwake reads those fields to pick between a tip, a get-way window and sending
 * CS_UpColorLevel. OnAwake, called by other code, starts a timed effect sequence that OnUpdate
 * advances each frame; when the sequence ends, the screen is redrawn and a result window may open.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Screen for awakening one companion, picked by uuid; it shows current and next stage, stat gains,
/// six seal lines and costs, sends the upgrade and plays a staged effect afterwards.
/// </summary>
class UIPartnerAwake : IGameUI<UIPartnerAwake>
{
    //唤醒动画总时常
    private const float AWAKE_TIME = 1f;
    /// <summary>
    /// Second effect phase, played only after an awakening that raised quality or completed a
    /// stage.
    /// </summary>
    private const float ADVANCE_TIME = 1.5f;
    //控件
    private UIPanel m_uiPanel = null;
    private UIText m_txtName = null;
    private UIText m_txtLevelCur = null;
    private UIText m_txtLevelNext = null;
    /// <summary>
    /// Shown only at max stage, in place of the current and next level texts, which are hidden
    /// then.
    /// </summary>
    private UIText m_txtLevelMax = null;
    private UIText m_txtAwakeLevel = null;
    /// <summary>
    /// Shows the AWAKE_CONDITION text when tplevel is under 7 and is emptied otherwise; it is
    /// hidden at max stage.
    /// </summary>
    private UIText m_txtCondition = null;
    private UIImage m_imageCostMoney = null;
    private UIText m_txtCostMoney = null;
    private UIIcon m_iconCostItem0 = null;
    private UIText m_txtCostItemName0 = null;
    private UIText m_txtCostItemCount0 = null;
    private UIIcon m_iconCostItem1 = null;
    private UIText m_txtCostItemName1 = null;
    private UIText m_txtCostItemCount1 = null;
    /// <summary>
    /// Stat rows use a fixed order matching strCurAttrArray in ShowAwakeInfo: ATK, MAXHP, DEF,
    /// MDEF. The Cur and Next rows are visible before max stage and the Max rows only at max stage.
    /// </summary>
    private UIText[] m_txtAttrCur = new UIText[4];
    private UIText[] m_txtAttrNext = new UIText[4];
    private UIText[] m_txtAttrMax = new UIText[4];
    /// <summary>
    /// Filled from GetStageSeal. OnAwake also uses these widgets' initial positions to place the
    /// seal effect, picking one by a 1-based index.
    /// </summary>
    private UIText[] m_txtSeal = new UIText[6];
    private UIText m_txtAwake = null;
    /// <summary>
    /// Gets text only for the main character and is emptied for every other companion.
    /// </summary>
    private UIText m_txtRoleTips = null;
    private UIImage m_imgLevelBG = null;
    /// <summary>
    /// ShowAwakeInfo reloads the model only when its render id differs from the config's model id,
    /// so a companion with the same model keeps the loaded one.
    /// </summary>
    private UIObject3D m_objPartner = null;
    /// <summary>
    /// m_effectAwake plays the phase-1 effect, this one plays the phase-2 effect, and m_effectSeal
    /// plays on one seal line.
    /// </summary>
    private UIObject3D m_effectPartner = null;
    private UIObject3D m_effectAwake = null;
    private UIObject3D m_effectSeal = null;
    //当前武将
    private string m_strCurPartnerUUID = "";
    //需要道具
    private uint m_nNeedItemID = 0;
    /// <summary>
    /// Set when fewer copies of the required companion are counted than the row asks for;
    /// OnClickAwake then looks up a shop commodity for it.
    /// </summary>
    private uint m_nNeedPartnerID = 0;
    /// <summary>
    /// Item id of the currency cost. OnClickAwake reads it only when m_bMoneyEnough is false.
    /// </summary>
    private uint m_nNeedMoneyID = 0;
    private bool m_bMoneyEnough = true;
	/// <summary>
	/// Cleared when tplevel is below 7 or the companion is the main character; the awaken click
	/// then stops at a tip.
	/// </summary>
	private bool m_bCondition = true;
    /// <summary>
    /// Set by OnAwake when the new awaken level is a multiple of 6. Together with m_bUpColor it
    /// decides whether phase 2 plays and which result view opens.
    /// </summary>
    private bool m_bAdvance = false;
    private bool m_bUpColor = false;
    //动画时间
    private float m_fEffectTime = 0f;
    /// <summary>
    /// 0 means idle, 1 the first awaken effect, 2 the follow-up advance effect; OnUpdate steps
    /// through them.
    /// </summary>
    private uint m_nAwakeState = 0;

    /// <summary>
    /// Fetches every widget by its layout name once, so later methods work through the cached
    /// references. A renamed widget in the layout file must be renamed here and in the
    /// SetObjectVisible calls too.
    /// </summary>
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uipartner_awake.xml");
        // Clicks outside the panel's rectangle still reach this panel.
        m_uiPanel.m_bEventInRect = false;
        // The arrow buttons only ask UIPartnerMain to turn. This screen learns about the new
        // companion only when ShowPartner sets m_strCurPartnerUUID.
        m_uiPanel.SetCallBack("btn_awake", OnClickAwake);
        m_uiPanel.SetCallBack("arrow_left", OnButtonLeft);
        m_uiPanel.SetCallBack("arrow_right", OnButtonRight);
        m_uiPanel.SetCallBack("btn_seal_view", OnClickView);
        m_uiPanel.SetCallBack("btn_attr_view", OnClickAttrView);
        m_txtName = (UIText)m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text);
        m_txtLevelCur = (UIText)m_uiPanel.GetObject("txt_level_cur", UIObject.UIObjectType.Text);
        m_txtLevelNext = (UIText)m_uiPanel.GetObject("txt_level_next", UIObject.UIObjectType.Text);
        m_txtLevelMax = (UIText)m_uiPanel.GetObject("txt_level_max", UIObject.UIObjectType.Text);
        m_txtAwakeLevel = (UIText)m_uiPanel.GetObject("txt_awake_level", UIObject.UIObjectType.Text);
        m_txtCondition = (UIText)m_uiPanel.GetObject("txt_condition", UIObject.UIObjectType.Text);
        m_imageCostMoney = (UIImage)m_uiPanel.GetObject("image_cost_money", UIObject.UIObjectType.Image);
        m_txtCostMoney = (UIText)m_uiPanel.GetObject("txt_cost_money", UIObject.UIObjectType.Text);
        m_iconCostItem0 = (UIIcon)m_uiPanel.GetObject("icon_cost0", UIObject.UIObjectType.Icon);
        m_txtCostItemName0 = (UIText)m_uiPanel.GetObject("txt_cost_name0", UIObject.UIObjectType.Text);
        m_txtCostItemCount0 = (UIText)m_uiPanel.GetObject("txt_cost_count0", UIObject.UIObjectType.Text);
        m_iconCostItem1 = (UIIcon)m_uiPanel.GetObject("icon_cost1", UIObject.UIObjectType.Icon);
        m_txtCostItemName1 = (UIText)m_uiPanel.GetObject("txt_cost_name1", UIObject.UIObjectType.Text);
        m_txtCostItemCount1 = (UIText)m_uiPanel.GetObject("txt_cost_count1", UIObject.UIObjectType.Text);
        m_txtAwake = (UIText)m_uiPanel.GetObject("txt_awake", UIObject.UIObjectType.Text);

        m_txtRoleTips = (UIText)m_uiPanel.GetObject("txt_role_tips", UIObject.UIObjectType.Text);

        m_imgLevelBG = (UIImage)m_uiPanel.GetObject("img_level_bg", UIObject.UIObjectType.Image);

        // Six seal lines but only four stat rows, so stat widgets are fetched only for the first
        // four indices.
        for (int i = 0; i < 6; ++i)
        {
            // Seal widgets use the suffixes 0 to 5 and stat widgets 0 to 3; ShowAwakeInfo builds
            // the same names when it sets visibility.
            m_txtSeal[i] = (UIText)m_uiPanel.GetObject("txt_seal_" + i, UIObject.UIObjectType.Text);
            if (i < 4)
            {
                m_txtAttrCur[i] = (UIText)m_uiPanel.GetObject("txt_attr_cur_" + i, UIObject.UIObjectType.Text);
                m_txtAttrNext[i] = (UIText)m_uiPanel.GetObject("txt_attr_next_" + i, UIObject.UIObjectType.Text);
                m_txtAttrMax[i] = (UIText)m_uiPanel.GetObject("txt_attr_max_" + i, UIObject.UIObjectType.Text);
            }
        }
        m_objPartner = (UIObject3D)m_uiPanel.GetObject("obj_partner", UIObject.UIObjectType.Object3D);
        m_effectPartner = (UIObject3D)m_uiPanel.GetObject("effect_partner", UIObject.UIObjectType.Object3D);

        m_effectAwake = (UIObject3D)m_uiPanel.GetObject("effect_awake", UIObject.UIObjectType.Object3D);
        m_effectSeal = (UIObject3D)m_uiPanel.GetObject("effect_seal", UIObject.UIObjectType.Object3D);
    }

    protected override void OnDestroy()
    {
        // Releases the panel created in OnCreate.
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// Runs the effect timer. After phase 1 it may chain into phase 2, then redraws the screen and
    /// opens the result window.
    /// </summary>
    internal override void OnUpdate()
    {
        // The timer only counts while it is positive. When the sequence ends, the else branch sets
        // it to 0, so this block stays idle until OnAwake sets it again.
        if (m_fEffectTime > 0f)
        {
            // With AWAKE_TIME at 1 and frames of about 0.016 seconds, phase 1 crosses zero on
            // roughly the 63rd frame.
            m_fEffectTime -= GameRoot.m_fTimeSinceLastFrame;
            // Fires on the frame the timer crosses zero; state 0 means no awakening is in
            // progress.
            if (m_fEffectTime < 0f && m_nAwakeState != 0u)
            {
                // Quality change has priority over a stage advance when picking the follow-up
                // effect.
                if (m_nAwakeState == 1u && m_bUpColor)
                {
                    // Quality-up branch: plays its own sound and effect, moves to state 2 and
                    // restarts the timer. The whole sequence then lasts 1 + 1.5 = 2.5 seconds.
                    AudioManager.Play("audio/yinxiao_ui_2.wav.audio", false);

                    m_effectPartner.LoadUIEffect(243u, 0f);
                    m_nAwakeState = 2u;
                    m_fEffectTime = ADVANCE_TIME;
                }
                else if (m_nAwakeState == 1u && m_bAdvance)
                {
                    // Stage-advance branch. It is reached only when quality did not change and
                    // uses the same 1.5 second phase 2.
                    AudioManager.Play("audio/yinxiao_uitexiao1.wav.audio", false);
                    m_effectPartner.LoadUIEffect(244u, 0f);
                    m_nAwakeState = 2u;
                    m_fEffectTime = ADVANCE_TIME;
                }
                else
                {
                    // Reached after phase 2, or directly after phase 1 when both flags are false.
                    // In that case no result window opens. The screen is redrawn from the current
                    // partner data before any result window is shown.
                    m_nAwakeState = 0u;
                    m_fEffectTime = 0f;
                    //播完了
                    ShowAwakeInfo();
                    if (m_bUpColor)
                        IGameUI<UIPartnerAwakeResult>.Instance().ShowResult(m_strCurPartnerUUID, true);
                    else if (m_bAdvance)
                        IGameUI<UIPartnerAwakeResult>.Instance().ShowResult(m_strCurPartnerUUID, false);
                }
            }
        }
        // UI clicks stay disabled while an effect is playing, so a second awaken can't be sent
        // mid-animation.
        UIManager.m_bUIClickEnable = m_fEffectTime <= 0f;
    }

    private void OnButtonLeft()
    {
        IGameUI<UIPartnerMain>.Instance().TurnLeft();
    }

    private void OnButtonRight()
    {
        IGameUI<UIPartnerMain>.Instance().TurnRight();
    }

    private void OnClickView()
    {
        // The seal view needs the definition id and awake level, so nothing opens if the uuid no
        // longer matches a player partner.
        RolePartner.PartnerItem item = RolePartner.GetPlayerPartner(m_strCurPartnerUUID);
        if(item != null)
        {
            IGameUI<UIPartnerAwakeSealView>.Instance().ShowSeal(item.m_Config.m_uID, item.awake_level);
        }
    }

    private void OnClickAttrView()
    {
        IGameUI<UIPartnerAwakeResult>.Instance().ViewResult(m_strCurPartnerUUID);
    }

    /// <summary>
    /// Sends the upgrade only when every check passes. Otherwise it shows a tip or opens the
    /// get-way window for the first thing that is short.
    /// </summary>
    private void OnClickAwake()
    {
        // No companion has been chosen yet; the field keeps its initial value until ShowPartner
        // sets it.
        if (m_strCurPartnerUUID == "")
            return;

        RolePartner.PartnerItem partnerItem = RolePartner.GetPlayerPartner(m_strCurPartnerUUID);
        // The main character is not awakened here; the click jumps to another screen and closes
        // the companion screens.
        if (partnerItem != null && partnerItem.m_Config.m_strPos == "first")
        {
            IGameUI<UIJewelryXiuLian>.Instance();
            IGameUI<UIPartnerMain>.Close(false);
            return;
        }
        //判断消耗道具是否足够
        if (!m_bCondition)
        {
            TipsManage.ShowTips(StringManager.GetString("AWAKE_CONDITION"), 2f);
            return;
        }
        // The checks run in a fixed order: stage condition, money, item, then companion. Only the
        // first failing check is reported. A player short of both money and an item therefore sees
        // the money get-way first and must click again for the item.
        if (!m_bMoneyEnough)
        {
            Item.Config item = Item.GetItem(m_nNeedMoneyID);
            if (item != null)
                IGameUI<ItemGetWay>.Instance().ShowGetway(item);
            return;
        }
        // A non-zero id means ShowAwakeInfo found too few of that item; zero means enough or none
        // needed.
        if (m_nNeedItemID != 0u)
        {
            // If the shortage id does not resolve to an item config, the click returns without
            // sending and without showing anything.
            Item.Config item = Item.GetItem(m_nNeedItemID);
            if (item != null)
                IGameUI<ItemGetWay>.Instance().ShowGetway(item);
            return;
        }
        if (m_nNeedPartnerID != 0u)
        {
            // A companion shortage is looked up as a shop commodity by target id rather than as an
            // item. If no commodity matches, the click does nothing.
            ItemCommodity.Config item = ItemCommodity.GetCommoditySpByTarget(m_nNeedPartnerID);
            if (item != null)
                IGameUI<ItemGetWay>.Instance().ShowGetway(item);
            return;
        }

        // Only the uuid is sent. No effect starts here; the effect sequence begins when OnAwake is
        // called.
        CS_UpColorLevel upColor = new CS_UpColorLevel();
        upColor.uuid = m_strCurPartnerUUID;
        Network.Send(upColor);
    }

    /// <summary>
    /// Shared by both cost icons. The companion icon passes a Partner.Config, which compiles only
    /// because that type converts to Item.Config.
    /// </summary>
    private void OnClickItem(Item.Config itemData)
    {
        if (itemData != null)
        {
            IGameUI<UIItemInfo>.Instance().showItemInfoLayer(itemData);
        }
    }

    /// <summary>
    /// The two flags set whether the turn arrows are visible; then the whole screen is rebuilt for
    /// the new uuid.
    /// </summary>
    internal void ShowPartner(string strUUID, bool bTutnLeft, bool bTutnRight)
    {
        m_strCurPartnerUUID = strUUID;
        m_uiPanel.SetObjectVisible("arrow_left", bTutnLeft);
        m_uiPanel.SetObjectVisible("arrow_right", bTutnRight);
        ShowAwakeInfo();
    }

    /// <summary>
    /// Rebuilds every widget from the current partner data and resets the shortage flags first, so
    /// stale results from another partner never block a click.
    /// </summary>
    private void ShowAwakeInfo()
    {
        // These resets must come before the partner lookup, because the cost loops below only ever
        // set a shortage and never clear one.
        m_nNeedItemID = 0u;
        m_nNeedPartnerID = 0u;
        m_bMoneyEnough = true;
		m_bCondition = true;

        // If the uuid matches no partner, nothing below runs and every widget keeps its previous
        // content.
        RolePartner.PartnerItem pPartner = RolePartner.GetPlayerPartner(m_strCurPartnerUUID);
        if (pPartner != null)
        {
            if (FormationManager.CheckCanAwake(m_strCurPartnerUUID))
            {
                // Records this uuid in FormationManager.m_InitRedAwake when it can be awakened.
                FormationManager.m_InitRedAwake.Add(m_strCurPartnerUUID);
            }

            //模型
			if(m_objPartner != null && m_objPartner.m_uRenderID != pPartner.m_Config.m_uModelID)
            {
                // The equip effect is refreshed only together with a model reload, so a tplevel
                // change on the same companion does not update it here.
                m_objPartner.Load(pPartner.m_Config.m_uModelID);
				m_objPartner.UpdateEquipEffect(Partner.GetChengHaoEffectLevel(pPartner.tplevel, pPartner.m_Config.m_uID));
			}

            //是否已突破到最大等级
            bool isMaxStage = false;
            //是否显示消耗道具、武将、铜钱
            bool bAwakeItem = false;
            bool bAwakePartner = false;
            bool bAwakeMoney = false;

            //名字
            m_imgLevelBG.Load(pPartner.m_Config.m_uQuality == 5 ? "plp_pinzhi0" : "plp_pinzhi1");
            // The name is colored by quality; the background loaded above uses one image for
            // quality 5 and another for every other quality.
            m_txtName.SetText(GameCommon.GetQualityColor(pPartner.GetName(), pPartner.m_Config.m_uQuality));

            //当前阶级
            uint nStage = pPartner.awake_level / 6u;
            uint nLv = pPartner.awake_level % 6u;
            string strLevelCur = string.Format(StringManager.GetString("STAGE_AND_LEVEL"), nStage, nLv);
            // The quality prefix key is built by appending the number, so quality 3 reads
            // PARTNER_QUALITY3.
            strLevelCur = StringManager.GetString("PARTNER_QUALITY" + pPartner.m_Config.m_uQuality) + strLevelCur;
            m_txtLevelCur.SetText(strLevelCur);
            m_txtLevelCur.SetDefaultColor(GameCommon.GetColor(pPartner.m_Config.m_uQuality));

            m_txtAwakeLevel.SetText(strLevelCur);
            //根据唤醒计数获取唤醒信息
            uint nAwakeLevel = pPartner.awake_level;
            // The current row is looked up by definition id and awake count. A missing row sends
            // control to the else branch at the end, which hides the whole awakening area.
            AwakeConfig.AwakeParam pCurAwakeParam = AwakeConfig.GetAwakeParam(pPartner.m_Config.m_uID, nAwakeLevel);
            if (pCurAwakeParam != null)
            {
                //判断是否已经满级
                //显示下阶数据
                AwakeConfig.AwakeParam pNextAwakeParam = AwakeConfig.GetAwakeParamByID(pCurAwakeParam.m_nID + 1);
                // The next step is the row whose id is one above the current row's, so rows must
                // be numbered consecutively. An awake count of 18 or more is treated as max stage
                // even if such a row exists; for example, 18 (stage 3, level 0) shows the max
                // layout.
                if (pNextAwakeParam != null && nAwakeLevel < 18u)
                {
                    //下级
                    nStage = pNextAwakeParam.m_nLevel / 6u;
                    nLv = pNextAwakeParam.m_nLevel % 6u;
                    string strLevelNext = string.Format(StringManager.GetString("STAGE_AND_LEVEL"), nStage, nLv);
                    Partner.Config pConfigNext = Partner.GetPartnerItem(pNextAwakeParam.m_nDefinID);
                    if (pConfigNext != null)
                    {
                        strLevelNext = StringManager.GetString("PARTNER_QUALITY" + pConfigNext.m_uQuality) + strLevelNext;
                    }
                    m_txtLevelNext.SetText(strLevelNext);
                    if (pConfigNext != null)
                        m_txtLevelNext.SetDefaultColor(GameCommon.GetColor(pConfigNext.m_uQuality));

                    //属性增加
                    string[] strCurAttrArray = new string[4];
                    strCurAttrArray[0] = StringManager.GetString("ATK") + ":#cffffff" + GameCommon.changeWan(pPartner.atk);
                    strCurAttrArray[1] = StringManager.GetString("MAXHP") + ":#cffffff" + GameCommon.changeWan(pPartner.maxhp);
                    strCurAttrArray[2] = StringManager.GetString("DEF") + ":#cffffff" + GameCommon.changeWan(pPartner.def);
                    strCurAttrArray[3] = StringManager.GetString("MDEF") + ":#cffffff" + GameCommon.changeWan(pPartner.mdef);

                    // m_strAttrBase is a ';' list whose entries look like "name+value"; the gain
                    // shown is next value minus current value.
                    string[] strAttrBaseCur = Regex.Split(pCurAwakeParam.m_strAttrBase, ";");
                    string[] strAttrBaseNext = Regex.Split(pNextAwakeParam.m_strAttrBase, ";");
                    for (int i = 0; i < 4; ++i)
                    {
                        // A stat row is blanked when either table lacks an entry at that position.
                        // For example, a current AttrBase with only two entries blanks rows 2 and
                        // 3.
                        if (strAttrBaseCur.Length > i && strAttrBaseCur[i] != "" && strAttrBaseNext.Length > i && strAttrBaseNext[i] != "")
                        {
                            string strAddValue = "";
                            string[] strAttrCur = Regex.Split(strAttrBaseCur[i], "\\+");
                            string[] strAttrNext = Regex.Split(strAttrBaseNext[i], "\\+");
                            // An entry that isn't exactly one "name+value" pair still shows the
                            // stat, just without a gain.
                            if (strAttrCur.Length == 2 && strAttrNext.Length == 2)
                            {
                                // int.Parse throws on a non-numeric value, so a malformed table
                                // entry stops the redraw at this point.
                                int nNumCur = int.Parse(strAttrCur[1]);
                                int nNumNext = int.Parse(strAttrNext[1]);
                                // Example: current "atk+120" and next "atk+150" produce " +30" in
                                // the gain color.
                                strAddValue = " #c7ef44c+" + (nNumNext - nNumCur);
                            }
                            m_txtAttrCur[i].SetText(strCurAttrArray[i]);
                            // The next row shows the current total followed by the gain; it does
                            // not show a recomputed total.
                            m_txtAttrNext[i].SetText(strCurAttrArray[i] + strAddValue);
                        }
                        else
                        {
                            m_txtAttrCur[i].SetText("");
                            m_txtAttrNext[i].SetText("");
                        }
                    }

                    //显示突破/升品道具
                    //武将
                    if (pPartner.m_Config.m_strPos != "first")
                    {
                        // Non-main companions get the awaken title, their costs and the tplevel
                        // check.
                        m_txtRoleTips.SetText("");
                        m_txtAwake.SetText(StringManager.GetString("AWAKE_TITLE"));
                        //道具
                        string[] strUseItemArray = Regex.Split(pCurAwakeParam.m_strUseItems, ";");
                        // m_strUseItems holds ';'-separated "type-id-count" triples, and entries
                        // with fewer than three parts are skipped. For example, "3-1001-2" means
                        // type 3, id 1001, count 2.
                        for (int i = 0; i < strUseItemArray.Length; ++i)
                        {
                            string[] strUseItem = Regex.Split(strUseItemArray[i], "-");
                            if (strUseItem.Length < 3)
                                continue;

                            // uint.Parse throws on a negative or non-numeric part, which aborts
                            // the rest of the redraw.
                            uint nUseItemType = uint.Parse(strUseItem[0]);
                            uint nUseItemID = uint.Parse(strUseItem[1]);
                            uint nUseItemCount = uint.Parse(strUseItem[2]);
                            Item.Config pItem = RewardManager.GetRewardItem((RewardManager.ERewardType)nUseItemType, nUseItemID);
                            // Zero counts and items that don't resolve are ignored, so they
                            // neither show a slot nor block the click.
                            if (pItem != null && nUseItemCount != 0u)
                            {
                                // Reward type 52 is treated as currency and shown in the money
                                // slot. Other types go to item slot 0, so with several items the
                                // last one wins.
                                if (nUseItemType == 52u)
                                {
                                    m_nNeedMoneyID = pItem.m_uID;
                                    m_imageCostMoney.Load(Item.GetMoneyIcon(pItem));
                                    // Example: a cost of 5000 with 4200 owned makes this false, so
                                    // the text turns to the shortage color and the click opens the
                                    // get-way for this currency.
                                    m_bMoneyEnough = nUseItemCount <= Item.GetItemCount(pItem);
                                    string strColor = (m_bMoneyEnough ? "#c66cd00" : "#cdc4242");
                                    m_txtCostMoney.SetText(strColor + GameCommon.changeWan(nUseItemCount));
                                    bAwakeMoney = true;
                                }
                                else
                                {
                                    uint nCount = Item.GetItemCount(pItem);
                                    string strColor = (nUseItemCount <= nCount ? "#c66cd00" : "#cdc4242");
                                    if (nUseItemCount > nCount)
                                        m_nNeedItemID = nUseItemID;

                                    m_iconCostItem0.LoadItem(pItem);
                                    m_iconCostItem0.m_pCallBack = delegate { OnClickItem(pItem); };
                                    m_txtCostItemName0.SetText(GameCommon.GetQualityColor(pItem.m_strName, pItem.m_uQuality));
                                    // The count reads owned/required, for example 3/5 in the
                                    // shortage color, and in that case m_nNeedItemID was set to
                                    // this id above.
                                    m_txtCostItemCount0.SetText(strColor + GameCommon.changeWan(nCount) + "/" + GameCommon.changeWan(nUseItemCount));
                                    bAwakeItem = true;
                                }
                            }
                        }
                        //武将
                        string[] strUsePartnerArray = Regex.Split(pCurAwakeParam.m_strUsePartner, "-");
                        // m_strUsePartner is a single "id-count" pair; any other shape shows no
                        // companion cost and records no shortage.
                        if (strUsePartnerArray.Length == 2)
                        {
                            Partner.Config pConfig = null;
                            uint nUseItemID = uint.Parse(strUsePartnerArray[0]);
                            uint nUseItemCount = uint.Parse(strUsePartnerArray[1]);
                            pConfig = Partner.GetPartnerItem(nUseItemID);
                            if (pConfig != null && nUseItemCount != 0u)
                            {
                                // The current uuid is passed along with the definition id when
                                // counting the copies that are owned.
                                uint nCount = FormationManager.GetOtherPartnerCount(nUseItemID, m_strCurPartnerUUID);
                                string strColor = (nUseItemCount <= nCount ? "#c66cd00" : "#cdc4242");
                                if (nUseItemCount > nCount)
                                    m_nNeedPartnerID = nUseItemID;

                                m_iconCostItem1.LoadItem(pConfig);
                                m_iconCostItem1.m_pCallBack = delegate { OnClickItem(pConfig); };
                                m_txtCostItemName1.SetText(GameCommon.GetQualityColor(pConfig.m_strName, pConfig.m_uQuality));
                                m_txtCostItemCount1.SetText(strColor + GameCommon.changeWan(nCount) + "/" + GameCommon.changeWan(nUseItemCount));
                                bAwakePartner = true;
                            }
                        }

                        //升限提升条件不足文字提示
                        if (pPartner.tplevel < 7)
                        {
                            // For example, tplevel 6 shows the condition text and blocks the click
                            // with a tip, while tplevel 7 passes.
                            m_txtCondition.SetText(StringManager.GetString("AWAKE_CONDITION"));
							m_bCondition = false;
                        }
                        else
                        {
                            m_txtCondition.SetText("");
							m_bCondition = true;
                        }
                    }
                    //主角
                    else
                    {
                        // For the main character the button label changes and m_bCondition is
                        // cleared. OnClickAwake sends the main character to another screen before
                        // it reads that flag.
                        m_txtRoleTips.SetText(StringManager.GetString("PARTNER_ZHUJUE_JUEXING"));
                        m_txtAwake.SetText(StringManager.GetString("ZUANJI_QIANWANG"));
                        m_txtCondition.SetText("");
						m_bCondition = false;
                    }
                }
                else
                {
                    // Max stage: only the Max stat rows are filled. The Cur and Next rows keep any
                    // older text but are hidden further down.
                    isMaxStage = true;
                    m_txtLevelMax.SetText(StringManager.GetString("LV_ALREADYMAX"));
                    //属性增加
                    string[] strCurAttrArray = new string[4];
                    strCurAttrArray[0] = StringManager.GetString("ATK") + ":#cffffff" + GameCommon.changeWan(pPartner.atk);
                    strCurAttrArray[1] = StringManager.GetString("MAXHP") + ":#cffffff" + GameCommon.changeWan(pPartner.maxhp);
                    strCurAttrArray[2] = StringManager.GetString("DEF") + ":#cffffff" + GameCommon.changeWan(pPartner.def);
                    strCurAttrArray[3] = StringManager.GetString("MDEF") + ":#cffffff" + GameCommon.changeWan(pPartner.mdef);

                    string[] strAttrBaseCur = Regex.Split(pCurAwakeParam.m_strAttrBase, ";");
                    for (int i = 0; i < 4; ++i)
                    {
                        // A stat gets a Max row only when the current AttrBase has a non-empty
                        // entry at its position.
                        if (strAttrBaseCur.Length > i && strAttrBaseCur[i] != "")
                            m_txtAttrMax[i].SetText(strCurAttrArray[i]);
                        else
                            m_txtAttrMax[i].SetText("");
                    }
                }

                //印记
                string[] strText = GetStageSeal(pPartner.m_Config.m_uID, nAwakeLevel);
                // GetStageSeal always returns six slots; slots it could not fill stay null.
                for (int i = 0; i < 6; ++i)
                {
                    m_txtSeal[i].SetText(strText[i]);
                }


                //统一设置有效性
                m_uiPanel.SetObjectVisible("txt_level_cur", !isMaxStage);
                // Visibility is applied only after all texts are set. At max stage the level texts
                // swap for the max text, and the cost title and tips are hidden.
                m_uiPanel.SetObjectVisible("txt_level_next", !isMaxStage);
                m_uiPanel.SetObjectVisible("txt_level_max", isMaxStage);
                m_uiPanel.SetObjectVisible("txt_awake_tips", !isMaxStage);
                m_uiPanel.SetObjectVisible("txt_cost_title", !isMaxStage);

                // A cost slot appears only when the loops above found that kind of cost. A row
                // with no items therefore hides slot 0 even before max stage.
                m_uiPanel.SetObjectVisible("icon_cost0", isMaxStage ? false : bAwakeItem);
                m_uiPanel.SetObjectVisible("txt_cost_name0", isMaxStage ? false : bAwakeItem);
                m_uiPanel.SetObjectVisible("txt_cost_count0", isMaxStage ? false : bAwakeItem);
                //是否显示武将道具
                if (isMaxStage)
                {
                    //武将道具
                    m_uiPanel.SetObjectVisible("icon_cost1", false);
                    m_uiPanel.SetObjectVisible("txt_cost_name1", false);
                    m_uiPanel.SetObjectVisible("txt_cost_count1", false);
                    //铜钱道具
                    m_uiPanel.SetObjectVisible("image_cost_money", false);
                    m_uiPanel.SetObjectVisible("txt_cost_money", false);
                }
                else
                {
                    //武将道具
                    m_uiPanel.SetObjectVisible("icon_cost1", isMaxStage ? false : bAwakePartner);
                    m_uiPanel.SetObjectVisible("txt_cost_name1", isMaxStage ? false : bAwakePartner);
                    m_uiPanel.SetObjectVisible("txt_cost_count1", isMaxStage ? false : bAwakePartner);
                    //铜钱道具
                    m_uiPanel.SetObjectVisible("image_cost_money", isMaxStage ? false : bAwakeMoney);
                    m_uiPanel.SetObjectVisible("txt_cost_money", isMaxStage ? false : bAwakeMoney);
                }

				//等级条件不足
				m_uiPanel.SetObjectVisible("txt_condition", !isMaxStage);
				// Hiding the button at max stage is what stops further requests; OnClickAwake
				// itself does not check for max stage.
				m_uiPanel.SetObjectVisible("btn_awake", !isMaxStage);
				m_uiPanel.SetObjectVisible("txt_awake", !isMaxStage);

                m_uiPanel.SetObjectVisible("img_jiantou", !isMaxStage);
                m_uiPanel.SetObjectVisible("level_jiantou", !isMaxStage);

                    // Seal widgets stay visible at max stage too, which is why this block is
                    // outside the isMaxStage checks.
                    m_uiPanel.SetObjectVisible("txt_seal_title", true);
                    m_uiPanel.SetObjectVisible("btn_seal_view", true);
                    m_uiPanel.SetObjectVisible("txt_seal_view", true);
                    m_uiPanel.SetObjectVisible("btn_attr_view", true);
                    for (int i = 0; i < 6; ++i)
                    {
                        m_uiPanel.SetObjectVisible("txt_seal_" + i, true);
                        if (i < 4)
                        {
                            m_uiPanel.SetObjectVisible("txt_attr_cur_" + i, isMaxStage?false:true);
                            m_uiPanel.SetObjectVisible("txt_attr_next_" + i, isMaxStage ? false : true);
                            m_uiPanel.SetObjectVisible("txt_attr_max_" + i, isMaxStage ? true : false);
                        }
                    }
            }
            //没有唤醒设置成默认都不显示
            else
            {
                // No config row exists for the current level, so the whole awakening area is
                // hidden, including seals, view buttons and stat rows.
                m_uiPanel.SetObjectVisible("txt_level_cur", false);
                m_uiPanel.SetObjectVisible("txt_level_next", false);
                m_uiPanel.SetObjectVisible("txt_level_max", false);
                m_uiPanel.SetObjectVisible("txt_awake_tips", false);
                m_uiPanel.SetObjectVisible("txt_cost_title", false);

                m_uiPanel.SetObjectVisible("icon_cost0", false);
                m_uiPanel.SetObjectVisible("txt_cost_name0", false);
                m_uiPanel.SetObjectVisible("txt_cost_count0", false);

                m_uiPanel.SetObjectVisible("icon_cost1", false);
                m_uiPanel.SetObjectVisible("txt_cost_name1", false);
                m_uiPanel.SetObjectVisible("txt_cost_count1", false);

                m_uiPanel.SetObjectVisible("image_cost_money", false);
                m_uiPanel.SetObjectVisible("txt_cost_money", false);

                m_uiPanel.SetObjectVisible("txt_condition", false);
                m_uiPanel.SetObjectVisible("btn_awake", false);
                m_uiPanel.SetObjectVisible("txt_awake", false);

                m_uiPanel.SetObjectVisible("txt_seal_title", false);
                m_uiPanel.SetObjectVisible("btn_seal_view", false);
                m_uiPanel.SetObjectVisible("txt_seal_view", false);
                m_uiPanel.SetObjectVisible("btn_attr_view", false);

                m_uiPanel.SetObjectVisible("img_jiantou", false);
                m_uiPanel.SetObjectVisible("level_jiantou", false);

                for (int i = 0; i < 6; ++i)
                {
                    m_uiPanel.SetObjectVisible("txt_seal_" + i, false);
                    if (i < 4)
                    {
                        m_uiPanel.SetObjectVisible("txt_attr_cur_" + i, false);
                        m_uiPanel.SetObjectVisible("txt_attr_next_" + i, false);
                        m_uiPanel.SetObjectVisible("txt_attr_max_" + i, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 获得印记表
    /// </summary>
    /// <param name="nDefindID"></param>
    /// <param name="nLevel"></param>
    /// <returns></returns>
    private string[] GetStageSeal(uint nDefindID, uint nLevel)
    {
        // Walks all rows in ascending key order and keeps the first six that belong to the
        // previous, current or next definition id. Previous-id rows and reached current rows share
        // one color, while unreached current rows and next-id rows share the other. Example: for
        // id 1002 at level 3, rows of 1001 and rows of 1002 up to level 3 use the first color, and
        // the remaining rows of 1002 and 1003 use the second.
        string[] strText = new string[6];
        uint index = 0u;

        // Sorting the copied keys makes seal numbering follow ascending key order rather than the
        // table's enumeration order.
        ArrayList awakeKeys = new ArrayList(AwakeConfig.m_AwakeParamList.Keys);
        awakeKeys.Sort();
        foreach (uint key in awakeKeys)
        {
            AwakeConfig.AwakeParam config = (AwakeConfig.AwakeParam)AwakeConfig.m_AwakeParamList[key];
            // Rows whose m_strAttrOther is "maxhp+0" are skipped, following the comment's note
            // that they are breakthrough data.
            if (config.m_strAttrOther == "maxhp+0")
                continue;   //过滤掉突破用的数据

            // An empty color marks a row outside the three definition ids, and that row is not
            // counted.
            string strColor = "";
            if (config.m_nDefinID == nDefindID)
                strColor = (config.m_nLevel <= nLevel ? "#c7ef44c" : "#ccfcfcf");
            else if (config.m_nDefinID == nDefindID - 1)
                strColor = "#c7ef44c";
            else if (config.m_nDefinID == nDefindID + 1)
                strColor = "#ccfcfcf";

            if (strColor != "")
            {
                // The seal number is index + 1, so labels run from 1 to 6 in the order rows were
                // accepted.
                strText[index] = strColor + StringManager.GetString("AWAKE_SEAL") + (index + 1) + ":" + config.m_strAttrOtherDesc;
                ++index;
            }
            if (index >= 6)
                break;
        }
        return strText;
    }

    /// <summary>
    /// 外部调用特效
    /// </summary>
    /// <param name="nDefindID">武将定义ID</param>
    /// <param name="nAwakeLevel">唤醒等阶</param>
    /// <param name="bUpColor">是否升品</param>
    internal void OnAwake(uint nDefindID, uint nAwakeLevel, bool bUpColor)
    {
        // Plays immediately; the phase-1 effect starts at the end of the setup below.
        AudioManager.Play("audio/yinxiao_ui_4.wav.audio", false);

        m_bUpColor = bUpColor;
        // A level that is a multiple of 6 starts a new stage, for example 12 gives stage 2, level
        // 0.
        if (nAwakeLevel % 6 == 0u)
        {
            // For example, a new awake level of 12 sets this flag and 13 clears it.
            m_bAdvance = true;
        }
        else
        {
            m_bAdvance = false;
        }
		m_bUpColor = bUpColor;
        //播放动画
        m_nAwakeState = 1u;
        // From here on, OnUpdate drives the sequence and keeps UI clicks disabled until the timer
        // ends.
        m_fEffectTime = AWAKE_TIME;
        m_effectAwake.LoadUIEffect(241u, 0f);

        //印记表
        ArrayList awakeKeys = new ArrayList(AwakeConfig.m_AwakeParamList.Keys);
        awakeKeys.Sort();
        // Counts the unfiltered rows in key order whose definition id gives the same quotient by
        // 10 as nDefindID, up to and including the row for the new level. For example, ids 1001 to
        // 1003 all give 100.
        uint index = 0u;
		bool find = false;
        foreach (uint key in awakeKeys)
        {
            AwakeConfig.AwakeParam config = (AwakeConfig.AwakeParam)AwakeConfig.m_AwakeParamList[key];
            if (config.m_strAttrOther == "maxhp+0")
                continue;   //过滤掉突破用的数据

            //字段为10开头的是一个句式，从10取整，获得句式开始值
            if (config.m_nDefinID / 10u == nDefindID / 10u)
            {
                // The match itself is counted too, so if the first row in the series is the match,
                // index is 1.
                ++index;
                if (config.m_nDefinID == nDefindID && config.m_nLevel == nAwakeLevel)
                {
					find = true;
					break;
                }
            }
        }
        // The index is 1-based and must map to one of the six seal widgets, so values outside 1..6
        // play no seal effect.
        if (find && index > 0u && index < 7u)
        {
            // index - 1 turns the 1-based count into a widget slot, and the seal effect is moved
            // to that text's initial position before it loads.
            UIText txt = m_txtSeal[index - 1];
            m_effectSeal.SetPosition(txt.m_fInitX, txt.m_fInitY);
            m_effectSeal.LoadUIEffect(242u, 0f);
        }
    }
}

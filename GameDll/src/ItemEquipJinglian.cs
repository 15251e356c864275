/*
 * Drives the equipment refinement screen: it shows the chosen item's refinement level, experience
 * bar, current and next-level attributes, the four refining stones (commodity ids 40008 to 40011)
 * and the formation slots the item sits in, and sends a CS_EquipJinglian request when a stone is
 * used. OnCreate builds the panel and registers the PartnerChange, RefreshEquip and MoneyChange
 * events; setData, SetEquip, showEmptyItemInfo and the navigation handlers choose m_Item and then
 * redraw through showEuipInfo or the empty layout. JingLianRet records the stone id and the level
 * before the request, and OnRefreshEquip compares that level with the updated item to play
 * effects, queue floating gain messages and lock further requests. The last floating message calls
 * ShuXingMoveOver, which starts the count-up that ShuXingScale runs. OnUpdate advances every timer
 * each frame: camera slide, request lock, held-click repeat, icon bobbing, stone effects and
 * attribute scaling.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

class ItemEquipJinglian : IGameUI<ItemEquipJinglian>
{
    /// <summary>
    /// Created in OnCreate and destroyed in OnDestroy; every widget lookup in this class goes
    /// through it, so no method may run before OnCreate or after OnDestroy.
    /// </summary>
    internal UIPanel m_uiPanel = null;
    /// <summary>
    /// The item being refined; null means the empty layout from showEmptyItemInfo is shown.
    /// showEuipInfo dereferences it without a check, so it must be non-null before that method
    /// runs.
    /// </summary>
    internal RoleItem.EquipItem m_Item = null;

    UIButton m_qianHua = null;
    UIButton m_jiangLian = null;
    UIButton m_shengXing = null;
    UIButton m_shuXing = null;
    UIButton m_daiDing = null;

    UIText m_qianHuaText = null;
    UIText m_jiangLianText = null;
    UIText m_shengXingText = null;
    UIText m_shuXingText = null;
    UIText m_daiDingText = null;

    bool isPress = false;
    /// <summary>
    /// Time accumulated toward the next 0.2 s repeat step in isPressJingLian; it is reset to zero
    /// whenever no click is reported.
    /// </summary>
    float m_addTime1 = 0;

    /// <summary>
    /// Owned stone icons and their background buttons, hit-tested by isPressJingLian for
    /// press-and-hold refining; entries are appended in showEuipInfo and showEmptyItemInfo only for
    /// stones the player owns.
    /// </summary>
    List<UIIcon> m_jingLianIcon = new List<UIIcon>();
    List<UIButton> m_jingLianButton = new List<UIButton>();

    /// <summary>
    /// One effect slot and one countdown per stone, indexed by stone id minus 40008; OnRefreshEquip
    /// sets a countdown to m_teXiaoPlayTime (1 s) and removeTeXiao destroys the effect when it
    /// reaches zero.
    /// </summary>
    UIObject3D[] m_teXiao = new UIObject3D[4];
    float[] m_teXiaoLeftTime = new float[4];
    float m_teXiaoPlayTime = 1.0f;

    /// <summary>
    /// Set when the polled click in isPressJingLian already sent a request, so OnClickIcon, fired
    /// by the same click through the icon callback, does not send a second one; cleared when the
    /// click ends.
    /// </summary>
    bool isJiang = false;
    bool m_bTableSound = false;

    /// <summary>
    /// Icon bobbing state: m_moveIcon is the big item icon, m_rectIcon its resting rectangle copied
    /// in OnCreate, and the offset is always computed from that copy so errors never accumulate.
    /// </summary>
    UIIcon m_moveIcon = null;
    UIRect m_rectIcon = null;
    /// <summary>
    /// Travel distance of the bob: the icon's top and bottom move by up to 15 units from the
    /// resting rectangle.
    /// </summary>
    float m_moveDIr = 15.0f;
    float m_addTime = 0;
    /// <summary>
    /// Length of one half-cycle in seconds; a full up-and-back cycle therefore takes 5 s. m_isUp
    /// says which half is playing.
    /// </summary>
    float m_TotalTime = 2.5f;
    bool m_isUp = true;

    /// <summary>
    /// Stone id and refinement level saved by JingLianRet just before sending; OnRefreshEquip uses
    /// the id to pick the effect slot and compares the level with the updated item to detect a
    /// level-up.
    /// </summary>
    uint m_equipJiLianID = 0;
    uint m_item_uJLlevel = 0;
    /// <summary>
    /// The add icon and the two guide effects exist only in the empty layout; showEuipInfo destroys
    /// the effects and hides the icon again.
    /// </summary>
    UIIcon m_addIcon = null;
    UIObject3D m_yinDao_1 = null;
    UIObject3D m_yinDao_2 = null;

    /// <summary>
    /// Request lock: OnRefreshEquip clears m_canJingLian and sets m_waittingTime after a level-up,
    /// judgeJingLian counts it down and reopens requests, and JingLianRet returns at once while it
    /// is false.
    /// </summary>
    float m_waittingTime = 0;
    bool m_canJingLian = true;

    UIText m_yongYouGold = null;
    UIButton m_zouQie = null;
    UIButton m_youQie = null;
    UIImage m_nameBackImage1 = null;
    UIImage m_nameBackImage2 = null;
    UIText m_equipShuXing = null;
    UIImage m_shuXingBackImage = null;

    /// <summary>
    /// Camera slide state: m_vec is the camera position the slide starts from, m_objVec the
    /// background object's position, m_moveDir the camera's z travel (0.8) and m_objMove the
    /// object's vertical travel (15).
    /// </summary>
    UIObject3D m_item_back_Obj = null;
    Vector3 m_vec;
    Vector2 m_objVec;
    float m_moveDir = 0.8f;
    float m_moveCamera_time = 0;
    /// <summary>
    /// Delay before the slide starts; MoveCameraTime counts it down and then starts the 0.4 s slide
    /// held in m_startMoveTotalCameraTime.
    /// </summary>
    float m_moveTotalCamera_time = 0.01f;
    float m_startMoveCameraTime = 0;
    float m_startMoveTotalCameraTime = 0.4f;
    float m_objMove = 15.0f;

    /// <summary>
    /// Equipment order used by the left and right arrows, rebuilt by SortEquip: items on a
    /// formation first, then the rest, each group sorted by GameCommon.SortFunction.
    /// </summary>
    List<RoleItem.EquipItem> m_equiplist = new List<RoleItem.EquipItem>();

    UIButton m_jlSkill = null;
    UIText m_jlSkillText = null;

    UIButton m_oneKeyJingLian = null;
    UIText m_oneKeyJingLianText = null;

    UIObject3D m_success = null;

    /// <summary>
    /// Single-line list showing the four equipment slots of the formation that holds the item;
    /// rolling is turned off in OnCreate.
    /// </summary>
    UIList m_chuanDaiList = null;
    /// <summary>
    /// Zero-based formation index shown in the slot list, -1 when none is shown; ShowPartnerEquip
    /// sets it to the formation's m_nIndex minus one.
    /// </summary>
    public int m_nIndex = -1;
    /// <summary>
    /// Slot type of the current item, set when ShowPartnerEquip finds the item in a slot; it is
    /// kept after m_Item becomes null, so the empty layout still highlights the last slot type.
    /// </summary>
    FormationManager.FormationPosType m_item_posType = FormationManager.FormationPosType.NULL;
    /// <summary>
    /// Slot picked through an empty-slot click; OnPartnerChange prefers this type over
    /// m_item_posType, and ShowPartnerEquip resets it to NULL on every redraw.
    /// </summary>
    FormationManager.FormationPosData m_posdata = new FormationManager.FormationPosData();
    /// <summary>
    /// Star images per slot: [slot][star], with five entries for the five-star row and only the
    /// first three filled for the three-star row.
    /// </summary>
    UIImage[][] m_starWuImage = new UIImage[4][];
    UIImage[][] m_starSanImage = new UIImage[4][];
    UIImage m_GaiZaoRed = null;
    /// <summary>
    /// When false, judgeShowBtn hides the label of m_jiangLian and loads its greyed-out images in
    /// state 2.
    /// </summary>
    bool m_can_showQHJL = true;
    /// <summary>
    /// Anchors for the floating gain messages, derived from the next-level attribute texts in
    /// showEuipInfo and showItemShuXing and read later by OnRefreshEquip; the first pair is for the
    /// first attribute, the second pair for the others.
    /// </summary>
    float xPos = 0;
    float yPos = 0;
    float xPos1 = 0;
    float yPos1 = 0;


    /// <summary>
    /// True from a level-up in OnRefreshEquip until the next showEuipInfo finishes; while set,
    /// showEuipInfo leaves the old attribute values and next-level texts in place so ShuXingScale
    /// can count them up.
    /// </summary>
    bool m_chargeItemShuXing = false;
    /// <summary>
    /// Countdown of the attribute count-up: ShuXingMoveOver sets it to 0.5 s for the item whose
    /// uuid is stored in m_uuidSuoFan, and showEuipInfo resets it to zero.
    /// </summary>
    float m_SuoFangTime = 0f;
    string m_uuidSuoFan = "";

    /// <summary>
    /// Attribute name labels. The user data of m_name0 also holds, as a boxed uint, the refinement
    /// level that ShuXingScale animates to; 0 means no count-up is pending.
    /// </summary>
    UIText m_name0 = null;
    UIText m_name1 = null;

	/// <summary>
	/// Builds the panel, binds the buttons, registers the three events, captures the resting
	/// positions the animations start from and sets initial visibility; the item itself is supplied
	/// later by setData, SetEquip or showEmptyItemInfo.
	/// </summary>
	protected override void OnCreate()
	{
        GameUIManager.skipByEquipAndEnergyExcludeMain(ESkipType.ESkipType_2);

        // Allocates the star image rows that ShowPartnerEquip fills for each of the four slots.
        for (int i = 0; i < 4; i++)
        {
            m_starWuImage[i] = new UIImage[5];
            m_starSanImage[i] = new UIImage[5];
        }
        // 读取prefab
        m_uiPanel = UIManager.CreatePanel("ui/uiequipjinglian.xml");

        // 关闭
        UIButton pBtnClose = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        if (pBtnClose != null)
        {
            pBtnClose.m_pCallBack = OnClickClose;
        }



        //强化界面
        m_qianHua = (UIButton)m_uiPanel.SetCallBack("btnpartnerlist", OnButtonQianghuaUi, UIObject.UIObjectType.Button);
        //精炼界面 
        m_jiangLian = (UIButton)m_uiPanel.SetCallBack("btnpartnerchips", OnButtonJingLianUi, UIObject.UIObjectType.Button);
        //升星界面
        m_shengXing = (UIButton)m_uiPanel.SetCallBack("btnpartnershengxing", OnButtonAdvance, UIObject.UIObjectType.Button);
        //属性
        m_shuXing = (UIButton)m_uiPanel.SetCallBack("btn_shuxing", OnButtonShuXing, UIObject.UIObjectType.Button);
        m_daiDing = (UIButton)m_uiPanel.SetCallBack("btn_daiding0", OnButtonDaiDing, UIObject.UIObjectType.Button);

        m_qianHuaText = (UIText)m_uiPanel.GetObject("txtpartnergz", UIObject.UIObjectType.Text);
        m_jiangLianText = (UIText)m_uiPanel.GetObject("txtpartnerhbjl", UIObject.UIObjectType.Text);
        m_shengXingText = (UIText)m_uiPanel.GetObject("txtpartnerhbsx", UIObject.UIObjectType.Text);
        m_shuXingText = (UIText)m_uiPanel.GetObject("txtpartnersx", UIObject.UIObjectType.Text);
        m_daiDingText = (UIText)m_uiPanel.GetObject("txtpartnerhbdd0", UIObject.UIObjectType.Text);

        m_addIcon = (UIIcon)m_uiPanel.GetObject("icon_additem", UIObject.UIObjectType.Icon);
        m_addIcon.SetVisible(false);

        m_yongYouGold = (UIText)m_uiPanel.GetObject("txtusemoney1", UIObject.UIObjectType.Text);
        //一键精炼
        m_oneKeyJingLian = (UIButton)m_uiPanel.SetCallBack("onekeyjinglian", OnButtonJingLianUi, UIObject.UIObjectType.Button);
        m_oneKeyJingLian.m_pCallBack = OneKeyJingLianOnClick;
        m_oneKeyJingLianText = (UIText)m_uiPanel.GetObject("txtonekeyjinglian", UIObject.UIObjectType.Text);

        m_chuanDaiList = m_uiPanel.GetObject("chuanDai", UIObject.UIObjectType.List) as UIList;
        m_chuanDaiList.m_bRollEnable = false;


        m_name0 = m_uiPanel.GetObject("txtattrname0", UIObject.UIObjectType.Text) as UIText;
        m_name1 = m_uiPanel.GetObject("txtattrname1", UIObject.UIObjectType.Text) as UIText;
        // Stored as a uint because showItemShuXing and ShuXingScale unbox it with a uint cast; a
        // boxed int would make that cast throw InvalidCastException.
        m_name0.m_UserData = 0u;

        // Sets only the initial visibility; showEuipInfo shows the button again for any item and
        // showEmptyItemInfo hides it.
        bool open = OpenLimit.GetOpen((uint)OpenLimit.OPEN_TYPE.BAG_AUTO_JINGLIAN_SKILL);
        if (open)
        {
            m_oneKeyJingLian.SetVisible(true);
            m_oneKeyJingLianText.SetVisible(true);
        }
        else
        {
            m_oneKeyJingLian.SetVisible(false);
            m_oneKeyJingLianText.SetVisible(false);
        }

        UIButton btnMain = m_uiPanel.SetCallBack("btn_backmain", OnButtonMain, UIObject.UIObjectType.TypeMax) as UIButton;
        RegEvent(EventManager.EventType.PartnerChange, OnPartnerChange);
        RegEvent(EventManager.EventType.RefreshEquip, OnRefreshEquip);
        RegEvent(EventManager.EventType.MoneyChange, OnRefreshMoney);
        m_yongYouGold.SetText(GameCommon.changeWan(RoleInfo.m_uMoney, 100));
        // Creating this tips UI matters: OnRefreshEquip plays the stone effect and sound only
        // while an instance exists.
        IGameUI<UIItemEquipJinglianMessageTips>.Instance(true);




        // The big icon stays hidden until showEuipInfo loads an item into it.
        UIIcon icon = (UIIcon)m_uiPanel.GetObject("iconitem", UIObject.UIObjectType.Icon);
        if (icon != null)
        {
            icon.SetVisible(false);

            // Copied field by field into a separate rectangle, so SetRect calls on the icon later
            // do not move the baseline that iconMoveScale and setData offset from.
            m_rectIcon = new UIRect();
            m_rectIcon.m_fLeft = icon.m_Rect.m_fLeft;
            m_rectIcon.m_fRight = icon.m_Rect.m_fRight;
            m_rectIcon.m_fTop = icon.m_Rect.m_fTop;
            m_rectIcon.m_fBottom = icon.m_Rect.m_fBottom;
        }

        m_zouQie = (UIButton)m_uiPanel.GetObject("btn_zuojiantou", UIObject.UIObjectType.Button);
        m_youQie = (UIButton)m_uiPanel.GetObject("btn_youjiantou", UIObject.UIObjectType.Button);

        m_nameBackImage1 = (UIImage)m_uiPanel.GetObject("intensify_itemnamebg0", UIObject.UIObjectType.Image);
        m_nameBackImage2 = (UIImage)m_uiPanel.GetObject("intensify_itemnamebg1", UIObject.UIObjectType.Image);
        m_equipShuXing = (UIText)m_uiPanel.GetObject("shuxing", UIObject.UIObjectType.Text);
        m_shuXingBackImage = (UIImage)m_uiPanel.GetObject("intensify_typebg", UIObject.UIObjectType.Image);

        m_zouQie.m_pCallBack = zouButtonOnclick;
        m_youQie.m_pCallBack = youButtonOnclick;

        for (int i = 0; i < 4; i++)
        {
            m_teXiaoLeftTime[i] = 0;
            m_teXiao[i] = (UIObject3D)m_uiPanel.GetObject("texiao" + i.ToString(), UIObject.UIObjectType.Object3D);
        }

        // The background effect object moves with the camera slide; its starting world position is
        // read into m_objVec as the slide's base.
        m_item_back_Obj = (UIObject3D)m_uiPanel.GetObject("item_back_obj", UIObject.UIObjectType.Object3D);
        m_item_back_Obj.LoadUIEffect(94, 0.0f);
        m_item_back_Obj.GetWorldPosition(out m_objVec.x, out m_objVec.y);

        // Sorted here so the arrow buttons have a list before any item change triggers a sort.
        SortEquip();

        m_jlSkill = (UIButton)m_uiPanel.GetObject("btn_jlskill", UIObject.UIObjectType.Button);
        m_jlSkill.m_pCallBack = JlSkillOnClick;
        m_jlSkill.SetVisible(false);

        m_jlSkillText = (UIText)m_uiPanel.GetObject("text_jlskill", UIObject.UIObjectType.Text);
        m_jlSkillText.SetVisible(false);
        m_GaiZaoRed = (UIImage)m_uiPanel.GetObject("reddot", UIObject.UIObjectType.Image);
        m_GaiZaoRed.SetVisible(false);
        List<UIMoneyInfoList.MoneyType> eList = new List<UIMoneyInfoList.MoneyType>();
        eList.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
        eList.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        eList.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        eList.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        // Shows the level, power, money and diamond bar and attaches it to this panel.
        IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(eList, 250f, -5f, true);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);

        // Loads the same image for all three states and sets state 2, leaving this button shown in
        // its disabled look with no label; its handler has an empty body.
        m_daiDing.Load("new_hs_youcebutton2", "new_hs_youcebutton2", "new_hs_youcebutton2");
        m_daiDing.SetState(2);
        m_daiDingText.SetVisible(false);
        
	}

    /// <summary>
    /// Destroys the panel and the tips UI created in OnCreate; the tips instance is checked for
    /// null first.
    /// </summary>
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
        if (IGameUI<UIItemEquipJinglianMessageTips>.Instance(false) != null)
        {
            IGameUI<UIItemEquipJinglianMessageTips>.Instance(false).DestroyController();
        }
    }

    /// <summary>
    /// MoneyChange handler; uses the same formatting call as OnCreate for the gold shown on the
    /// panel.
    /// </summary>
    internal void OnRefreshMoney()
    {
        m_yongYouGold.SetText(GameCommon.changeWan(RoleInfo.m_uMoney, 100));
    }

    /// <summary>
    /// RefreshEquip handler, run after the server updates equipment. It closes the one-key dialog
    /// if open, otherwise plays the stone effect; then, if the level rose above the value saved in
    /// JingLianRet, it plays the success effect, queues floating messages and locks requests, and
    /// finally redraws.
    /// </summary>
    void OnRefreshEquip()
    {
        // After a one-key refine only the dialog is closed; the stone effect and sound below are
        // skipped for that update.
        if (IGameUI<UiEquipOneKeyJingLian>.Instance(false) != null)
        {
            IGameUI<UiEquipOneKeyJingLian>.Instance(false).DestroyController();
        }
        else if (IGameUI<UIItemEquipJinglianMessageTips>.Instance(false) != null)
        {

            // Runs only while the tips instance from OnCreate exists, which is also what lets the
            // effect below play.
            UIEquipJingLianAnimation.ShowResult(m_equipJiLianID);
            // Maps the stone id to its effect slot, e.g. 40010 % 40008 = 2, the third slot.
            int nIndex = (int)m_equipJiLianID % 40008;
            // A still-running effect is not reloaded, but its countdown is reset below, so
            // repeated requests keep one effect alive instead of restarting it.
            if (m_teXiaoLeftTime[nIndex] <= 0)
            {
                m_teXiao[nIndex].LoadUIEffect(84, 0.0f);
                AudioManager.Play("audio/yinxiao_zhuangbeijinglian.wav.audio",false);
            }
            m_teXiaoLeftTime[nIndex] = m_teXiaoPlayTime;
        }

        // Without an item there is nothing to compare or redraw.
        if (m_Item == null)
        {
            return;
        }

        // A level-up happened. Example: JingLianRet saved level 3 and the item is now at level 5,
        // so the messages report a gain of 2.
        if (m_item_uJLlevel < m_Item.m_uJLlevel)
        {
            // Destroyed before reloading, so a second level-up while the effect plays does not
            // leave two effects.
            if (m_success != null)
            {
                m_success.Destroy();
                m_success = null;
            }

            AudioManager.Play("audio/yinxiao_uitexiao1.wav.audio",false);
            m_success = (UIObject3D)m_uiPanel.GetObject("success", UIObject.UIObjectType.Object3D);
            m_success.LoadUIEffect(75, 0.0f);

            List<string> list = new List<string>();
            List<UnityEngine.Vector2> vecList = new List<Vector2>();

            // If the new level equals one of the skill-unlock levels at index i, the i-th
            // refinement skill from the item's config is shown, name in orange and description in
            // white; only an exact match counts, so jumping past an unlock level shows no skill
            // line.
            for (int i = 0; i < ItemAllUpManage.m_jingLianLevel.Length; i++)
            {
                if (ItemAllUpManage.m_jingLianLevel[i] == m_Item.m_uJLlevel)
                {
                    ItemEquipJingLianSkillInfo data = null;
                    // Guards against a config with fewer skills than unlock levels; data stays
                    // null and no skill line is added, but the loop still stops.
                    if (i < m_Item.m_Config.m_jlskills.Count)
                    {
                        data = ItemAllUpManage.getDataFormConfig(m_Item.m_Config.m_jlskills[i]);
                    }
                    if (data != null)
                    {
                        list.Add(GameCommon.GetQualityColor((uint)(Item.QualityType.Quality_Orange)) + data.m_JingLianSkillInfoName);
                        vecList.Add(Vector2.zero);
                        list.Add(GameCommon.GetQualityColor((uint)(Item.QualityType.Quality_White)) + data.m_JingLianSkillInfoDes);
                        vecList.Add(Vector2.zero);
                    }
                    break;
                }
            }

            // Level gain line, e.g. saved level 3 and new level 5 give a gain of 2.
            list.Add(StringManager.GetString("JINGLIAN") + StringManager.GetString("LEVEL") + StringManager.GetString("UPGRADE") + ((m_Item.m_uJLlevel - m_item_uJLlevel).ToString()));
            vecList.Add(Vector2.zero);
            // Attributes at the saved level and at the new level; each new attribute is matched
            // with the old one by name and only the difference is shown.
            List<Item.AttrTemp> AttrJLListStar = Item.GetAttributeListDesc(m_Item.m_Config.m_AttrBase, m_Item.m_Config.m_AttrJL, m_item_uJLlevel, null, 0);
            List<Item.AttrTemp> AttrJLList = Item.GetAttributeListDesc(m_Item.m_Config.m_AttrBase, m_Item.m_Config.m_AttrJL, m_Item.m_uJLlevel, null, 0);
            for (int i = 0; i < AttrJLList.Count; i++)
            {
                bool bFind = false;
                for (int j = 0; j < AttrJLListStar.Count; ++j)
                {
                    // Example: an attribute going from 100 to 130 produces a green line with 30
                    // formatted by changeShuXin, anchored at xPos, yPos for the first attribute or
                    // xPos1, yPos1 for later ones.
                    if (AttrJLListStar[j].m_strAttrName == AttrJLList[i].m_strAttrName)
                    {
                        list.Add(GameCommon.GetQualityColor((uint)(Item.QualityType.Quality_Green)) + StringManager.GetString(AttrJLList[i].m_strAttrName.ToUpper())
                                + GameCommon.changeShuXin(AttrJLList[i].m_fValue - AttrJLListStar[j].m_fValue));
                        if (i < 1)
                        {
                            Vector2 v1 = new Vector2(xPos, yPos);
                            vecList.Add(v1);
                        }
                        else
                        {
                            Vector2 v1 = new Vector2(xPos1, yPos1);
                            vecList.Add(v1);
                        }

                        bFind = true;
                        break;
                    }
                }
                // An attribute absent at the old level is shown with its full value and always
                // uses the first anchor.
                if (!bFind)
                {
                    list.Add(GameCommon.GetQualityColor((uint)(Item.QualityType.Quality_Green)) + StringManager.GetString(AttrJLList[i].m_strAttrName.ToUpper())
                            + GameCommon.changeShuXin(AttrJLList[i].m_fValue));
                    Vector2 v1 = new Vector2(xPos, yPos);
                    vecList.Add(v1);
                }
            }

            // One entry per message line; only the last line gets a callback, so the count-up
            // starts once the whole list has played.
            List<UIManager.UICallBackDelegate> callbackList = new List<UIManager.UICallBackDelegate>();
            for (int i = 0; i < list.Count; i++)
            {
                if (i == list.Count - 1)
                {
                    // The uuid is copied into a local so ShuXingMoveOver can tell whether the same
                    // item is still shown when the last message finishes.
                    string uuid = m_Item.m_uuid;
                    callbackList.Add(delegate
                    {
                        ShuXingMoveOver(uuid);
                    });
                }
                else
                {
                    callbackList.Add(null);
                }
            }

            IGameUI<UIMessageList>.Instance(true).ShowList(list, vecList, callbackList);
            // Requests stay locked until the messages have played: 6 lines give 6 * 0.2 + 1 = 2.2
            // s, released by judgeJingLian.
            m_waittingTime = list.Count*0.2f + 1.0f;
            m_canJingLian = false;
            // Tells the following showEuipInfo to keep the old values on screen for the count-up.
            m_chargeItemShuXing = true;
        }

        showEuipInfo();
    }

	void OnClickClose()
	{
        GameUIManager.skipBackExcludeMain();
        IGameUI<ItemEquipJinglian>.Close();
    }

    /// <summary>
    /// The timers run in a fixed order; MoveCameraTime comes before StartMoveCameraTime so the
    /// slide starts in the same frame as the delay expires.
    /// </summary>
    internal override void OnUpdate()
    {
        MoveCameraTime();
        StartMoveCameraTime();
        judgeJingLian();
        isPressJingLian();
        iconMoveScale();
        removeTeXiao();
        ShuXingScale();
    }

    /// <summary>
    /// Counts down the short pre-slide delay; once it reaches zero it starts the 0.4 s slide that
    /// StartMoveCameraTime plays.
    /// </summary>
    void MoveCameraTime()
    {
        if (m_moveCamera_time > 0)
        {
            m_moveCamera_time -= GameRoot.m_fTimeSinceLastFrame;
            if (m_moveCamera_time <= 0)
            {
                m_moveCamera_time = 0;
                m_startMoveCameraTime = m_startMoveTotalCameraTime;
            }
        }
    }
    /// <summary>
    /// Moves the camera and the background object linearly over the slide. Example: with 0.1 s of
    /// 0.4 s left the fraction is (0.4 - 0.1) / 0.4 = 0.75, so the camera z is m_vec.z + 0.6 and
    /// the object y is m_objVec.y - 11.25.
    /// </summary>
    void StartMoveCameraTime()
    {
        if (m_startMoveCameraTime > 0)
        {
            m_startMoveCameraTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_startMoveCameraTime <= 0)
            {
                m_startMoveCameraTime = 0;
            }
            // setData and showEmptyItemInfo first moved the camera back by m_moveDir and the
            // object up by m_objMove and stored those positions, so at fraction 1 both are back
            // where they were before the call.
            float moveHight = (m_startMoveTotalCameraTime - m_startMoveCameraTime) / m_startMoveTotalCameraTime * m_moveDir;
            Vector3 v = new Vector3(m_vec.x, m_vec.y, m_vec.z + moveHight);
            UnityEngine.Camera.mainCamera.transform.position = v;

            moveHight = (m_startMoveTotalCameraTime - m_startMoveCameraTime) / m_startMoveTotalCameraTime * m_objMove;
            m_item_back_Obj.SetPosition(m_objVec.x, m_objVec.y - moveHight);
        }
    }

    /// <summary>
    /// Counts down each running stone effect and destroys it when its time runs out; slots at zero
    /// are left alone.
    /// </summary>
    void removeTeXiao()
    {
        for (int i = 0; i < 4; i++)
        {
            if (m_teXiaoLeftTime[i] > 0)
            {
                m_teXiaoLeftTime[i] -= GameRoot.m_fTimeSinceLastFrame;
                if (m_teXiaoLeftTime[i] <= 0)
                {
                    m_teXiao[i].Destroy();
                }
            }
        }
    }

    /// <summary>
    /// Releases the request lock set by OnRefreshEquip once the wait has elapsed.
    /// </summary>
    void judgeJingLian()
    {
        if (m_waittingTime > 0)
        {
            m_waittingTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_waittingTime <= 0)
            {
                m_waittingTime = 0;
                m_canJingLian = true;
            }
        }
    }

    /// <summary>
    /// Bobs the big item icon with cosine easing. width = 15 * 0.5 * (1 - cos(pi * t / 2.5)), which
    /// is 0 at t = 0, 7.5 at t = 1.25 and 15 at t = 2.5, so the icon eases away from the resting
    /// rectangle and back.
    /// </summary>
    void iconMoveScale()
    {
        if (m_moveIcon == null)
        {
            return;
        }
        // Clamping to the half-cycle length makes the last frame land exactly on the end position
        // before the direction flips.
        m_addTime += GameRoot.m_fTimeSinceLastFrame;
        if (m_addTime >= m_TotalTime)
        {
            m_addTime = m_TotalTime;
        }

        float width = m_moveDIr * -0.5f * ((float)Math.Cos(Math.PI * m_addTime / m_TotalTime) - 1);
        UIRect ret = new UIRect();
        // First half: top and bottom shift by -width, from the resting rectangle to 15 units off
        // it.
        if (m_isUp)
        {
            ret.m_fLeft = m_rectIcon.m_fLeft;
            ret.m_fRight = m_rectIcon.m_fRight;
            ret.m_fTop = m_rectIcon.m_fTop - width;
            ret.m_fBottom = m_rectIcon.m_fBottom - width;
        }
        else
        {
            // Second half: top and bottom start 15 units off and return as width grows, reaching
            // the resting rectangle at t = 2.5.
            ret.m_fLeft = m_rectIcon.m_fLeft;
            ret.m_fRight = m_rectIcon.m_fRight;
            ret.m_fTop = m_rectIcon.m_fTop + width - m_moveDIr;
            ret.m_fBottom = m_rectIcon.m_fBottom + width - m_moveDIr;
        }

        // At the end of a half-cycle the direction flips and time restarts from zero.
        if (m_addTime >= m_TotalTime)
        {
            if (m_isUp)
            {
                m_isUp = false;
            }
            else
            {
                m_isUp = true;
            }
            m_addTime = 0;
        }

        // The rectangle change becomes visible only after the panel mesh is rebuilt.
        m_moveIcon.m_Rect.SetRect(ret);
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    /// <summary>
    /// Press-and-hold refining: while the first input reports a click, each 0.2 s a stone under the
    /// pointer sends one request through JingLianRet.
    /// </summary>
    void isPressJingLian()
    {
        // Ignored while another panel is active or one of the dialogs below is open, so clicks on
        // those do not refine through this panel.
        if (UIManager.m_ActivePanel != null && UIManager.m_ActivePanel != m_uiPanel)
        {
            return;
		}

		//如果打开界面有上述情况的就不能点击icon
		if (IGameUI<ItemGetWay>.Instance(false) != null || IGameUI<ItemEquiQianghua>.Instance(false) != null || 
			IGameUI<uiGaizaoQiangHuaCheck>.Instance(false) != null || IGameUI<ItemEquipJingLianSkill>.Instance(false) != null ||
			IGameUI<UiEquipOneKeyJingLian>.Instance(false) != null || IGameUI<UIChangeEquip>.Instance(false) != null)
		{
			return;
		}

        // Subtracting 0.2 instead of resetting keeps the remainder, e.g. 0.25 s leaves 0.05 s
        // toward the next step.
        m_addTime1 += GameRoot.m_fTimeSinceLastFrame;
        // 每0.2s触发一次按钮
        if (m_addTime1 < 0.2)
        {
            return;
        }
        m_addTime1 -= 0.2f;

        // Without a click the timer and isJiang are cleared below, so the next click waits a full
        // 0.2 s before its first repeat.
        if (InputManager.m_InputState[0].m_bClicked)
        {
            bool bStop = false;
            float nX, nY;
            foreach (UIIcon icon in m_jingLianIcon)
            {
                // Input is converted to panel-local coordinates before the hit test.
                nX = InputManager.m_InputState[0].m_fX - m_uiPanel.m_fX;
                nY = InputManager.m_InputState[0].m_fY - m_uiPanel.m_fY;

                if (icon.PointInObject(nX, nY))
                {
                    // Only stones with a callback send a request; either way the search stops at
                    // the first widget hit.
                    if (icon.m_pCallBack != null)
                    {
                        // Marks the click as handled so OnClickIcon, called by the icon callback
                        // for the same click, does not send it again.
                        isJiang = true;
                        JingLianRet((uint)icon.m_UserData);
                    }
                    bStop = true;
                    break;
                }
            }

            // Background buttons are tested only when no icon was hit, so one press never sends
            // two requests.
            if (!bStop)
            {
                foreach (UIButton button in m_jingLianButton)
                {
                    nX = InputManager.m_InputState[0].m_fX - m_uiPanel.m_fX;
                    nY = InputManager.m_InputState[0].m_fY - m_uiPanel.m_fY;

                    if (button.PointInObject(nX, nY))
                    {
                        if (button.m_pCallBack != null)
                        {
                            isJiang = true;
                            JingLianRet((uint)button.m_UserData);
                        }
                        bStop = true;
                        break;
                    }
                }
            }
        }
        else
        {
            m_addTime1 = 0;
            isJiang = false;
        }
    }

    /// <summary>
    /// Opens the strengthen screen with the current item and the bobbing state, so the icon
    /// continues at the same phase there, then closes this screen; without an item that screen
    /// opens in its empty state.
    /// </summary>
    void OnButtonQianghuaUi()
    {
        if (m_bTableSound)
        {
        }
        m_qianHua.SetState(UIButton.BtnState.BS_CHECK);
        m_jiangLian.SetState(UIButton.BtnState.BS_NORMAL);
        m_shengXing.SetState(UIButton.BtnState.BS_NORMAL);
        m_shuXing.SetState(UIButton.BtnState.BS_NORMAL);

        if (m_Item != null)
        {
            IGameUI<ItemEquiQianghua>.Instance(true).setData(m_Item, m_addTime, m_isUp, true);
        }
        else
        {
            IGameUI<ItemEquiQianghua>.Instance(true).showEmptyItemInfo(true);
        }

        IGameUI<ItemEquipJinglian>.Close();
    }

    /// <summary>
    /// Marks the refinement tab and redraws; does nothing when no item is selected.
    /// </summary>
    void OnButtonJingLianUi()
    {
        if (m_bTableSound)
        {
        }

        if (m_Item != null)
        {
            m_qianHua.SetState(UIButton.BtnState.BS_NORMAL);
            m_jiangLian.SetState(UIButton.BtnState.BS_CHECK);
            m_shengXing.SetState(UIButton.BtnState.BS_NORMAL);
            m_shuXing.SetState(UIButton.BtnState.BS_NORMAL);

            showEuipInfo();
        }
    }

    /// <summary>
    /// Passes the item and the bobbing state to the advance screen and closes this one; m_Item may
    /// be null here.
    /// </summary>
    void OnButtonAdvance()
    {
        IGameUI<UIEquipAdvance>.Instance(true).setData(m_Item, m_addTime, m_isUp);
        IGameUI<ItemEquipJinglian>.Close();
    }

    /// <summary>
    /// Proceeds only when OpenLimit.TipsLevelOrVipInsufficient returns true for the star-up type,
    /// then hands the item and bobbing state to the star-up screen and closes this one.
    /// </summary>
    void OnButtonShengXingUi()
    {
        if (m_bTableSound)
        {
        }

        if (OpenLimit.TipsLevelOrVipInsufficient((uint)OpenLimit.OPEN_TYPE.BAG_AUTO_UPSTAR_SKILL))
        {
            m_qianHua.SetState(UIButton.BtnState.BS_NORMAL);
            m_jiangLian.SetState(UIButton.BtnState.BS_NORMAL);
            m_shengXing.SetState(UIButton.BtnState.BS_CHECK);

            if (m_Item != null)
            {
                IGameUI<ItemEquipShengXing>.Instance(true).setData(m_Item, m_addTime, m_isUp, true);
            }
            else
            {
                IGameUI<ItemEquipShengXing>.Instance(true).showEmptyItemInfo(true);
            }
            IGameUI<ItemEquipJinglian>.Close();
        }
    }

    /// <summary>
    /// Sends one refine request with a single stone. Checks run in order: request lock, no item,
    /// level already at maximum, stone not owned (the get-way dialog opens instead); only then is
    /// the request sent.
    /// </summary>
    void JingLianRet(uint uID)
    {
        if (!m_canJingLian)
        {
            return;
        }

        if (m_Item == null)
        {
            TipsManage.ShowTips(StringManager.GetString("JINGLIAN_EMPTY_TIPS_1"));
            return;
        }

        // At or above the maximum level a tip shows the limit and nothing is sent.
        if (m_Item.m_uJLlevel >= ItemEquipJLExp.GetJLMaxLevel())
        {
            TipsManage.ShowTips(StringManager.GetString("JINGLIANLEVEL") + StringManager.GetString("NOMORETHAN") + ItemEquipJLExp.GetJLMaxLevel());
            return;
        }

        // The player's stack is looked up again here, so a stale count captured in a click
        // callback cannot send a request for a stone that is gone.
        RoleItem.CommodityItem partItem = RoleItem.GetPlayerCommodity(uID);
        if (partItem == null)
        {
            ItemCommodity.Config conf = ItemCommodity.GetCommodity(uID);
            if (conf != null)
            {
                IGameUI<ItemGetWay>.Instance(true).ShowGetway(conf);
            }
            return;
        }



        // Saved before sending; OnRefreshEquip compares these with the updated item.
        m_equipJiLianID = uID;
        m_item_uJLlevel = m_Item.m_uJLlevel;

        // Exactly one of the four flags is set, matching the stone: 40009, for example, sends jls2
        // = 1. Any other id sends all four flags as zero.
        CS_EquipJinglian kMsg = new CS_EquipJinglian();
        kMsg.uuid = m_Item.m_uuid;
        kMsg.jls1 = 0;
        kMsg.jls2 = 0;
        kMsg.jls3 = 0;
        kMsg.jls4 = 0;

        switch (uID)
        {
            case 40008: kMsg.jls1 = 1; break;
            case 40009: kMsg.jls2 = 1; break;
            case 40010: kMsg.jls3 = 1; break;
            case 40011: kMsg.jls4 = 1;break;
            default: break;
        }
        Network.Send(kMsg);
        AudioManager.Play("audio/yinxiao_zhuangbeijingliang.wav.audio");
    }

	/// <summary>
	/// Shows the empty-item tip when no item is selected and otherwise does nothing.
	/// </summary>
	void OnClickIcon1(uint id, uint count)
	{
		if (m_Item == null) {
				TipsManage.ShowTips (StringManager.GetString ("JINGLIAN_EMPTY_TIPS_1"));
				return;
		}
	}

    //单次免费
    void OnClickIcon(uint id, uint count)
    {
        // Completing guide 33 on a stone click and starting guide list 0 lets a tutorial advance
        // when the player uses a stone.
        if (GuideManager.GetGuideListID() == 33)
        {
            GuideManager.CompleteGuide(33);
            GuideManager.StartGuideList(0);
        }

        // The count was captured when the callback was built; zero opens the get-way dialog for
        // that stone instead of refining.
        if (count == 0)
        {
            ItemCommodity.Config conf = ItemCommodity.GetCommodity(id);
            if (conf != null)
            {
                IGameUI<ItemGetWay>.Instance(true).ShowGetway(conf);
            }
            return;
        }
        else if (!isJiang)
        {
            // Skipped when isPressJingLian already sent a request for this click.
            JingLianRet(id);
        }
    }

    /// <summary>
    /// Redraws the whole refinement view for m_Item, which must be non-null. It shows the item
    /// panels, name, icon, level, current attributes and, below the maximum level, next-level
    /// values and the experience bar; it then rebuilds the stone slots, the red dot, the formation
    /// list and the tab buttons.
    /// </summary>
    void showEuipInfo()
    {
        // The guide effects belong only to the empty layout and are removed once an item is shown.
        if (m_yinDao_1 != null)
        {
            m_yinDao_1.Destroy();
            m_yinDao_1 = null;
        }
        if (m_yinDao_2 != null)
        {
            m_yinDao_2.Destroy();
            m_yinDao_2 = null;
        }


        m_zouQie.SetVisible(true);
        m_nameBackImage1.SetVisible(true);
        m_nameBackImage2.SetVisible(true);

        m_youQie.SetVisible(true);
        m_shuXingBackImage.SetVisible(true);

        m_addIcon.SetVisible(false);

        // Shown for any item; at the maximum level the button is later set to state 2.
        m_oneKeyJingLian.SetVisible(true);
        m_oneKeyJingLianText.SetVisible(true);
        UIProgress prgExp = (UIProgress)m_uiPanel.GetObject("prgjinglian", UIObject.UIObjectType.Progress);
        prgExp.SetVisible(true);

        UIImage imgProg = (UIImage)m_uiPanel.GetObject("intensify_jindubg", UIObject.UIObjectType.Image);
        imgProg.SetVisible(true);

        UIImage img = (UIImage)m_uiPanel.GetObject("new_hs_xinxibg0", UIObject.UIObjectType.Image);
        img.SetVisible(true);

        UIImage img1 = (UIImage)m_uiPanel.GetObject("new_hs_xinxibg1", UIObject.UIObjectType.Image);
        img1.SetVisible(true);

        UIImage img2 = (UIImage)m_uiPanel.GetObject("new_hs_xinxibg2", UIObject.UIObjectType.Image);
        img2.SetVisible(true);

        UIImage img3 = (UIImage)m_uiPanel.GetObject("new_hs_xinxibgzs", UIObject.UIObjectType.Image);
        img3.SetVisible(true);

        //箭头
        UIObject3D arrow0 = (UIObject3D)m_uiPanel.GetObject("intensify_shengjijiantou0", UIObject.UIObjectType.Object3D);
        UIObject3D arrow1 = (UIObject3D)m_uiPanel.GetObject("intensify_shengjijiantou1", UIObject.UIObjectType.Object3D);
        UIObject3D arrow2 = (UIObject3D)m_uiPanel.GetObject("intensify_shengjijiantou2", UIObject.UIObjectType.Object3D);
        UIImage arrowImage0 = (UIImage)m_uiPanel.GetObject("intensify_shengjijiantouimage0", UIObject.UIObjectType.Image);
        UIImage arrowImage1 = (UIImage)m_uiPanel.GetObject("intensify_shengjijiantouimage1", UIObject.UIObjectType.Image);
        UIImage arrowImage2 = (UIImage)m_uiPanel.GetObject("intensify_shengjijiantouimage2", UIObject.UIObjectType.Image);

        string strKey = "";
        switch (m_Item.m_Config.m_strEquipPos)
        {
            case "weapon":
                strKey = StringManager.GetString("BAG_SHUXING1");
                break;
            case "body":
                strKey = StringManager.GetString("BAG_SHUXING2");
                break;
            case "head":
                strKey = StringManager.GetString("BAG_SHUXING3");
                break;
            case "gridle":
                strKey = StringManager.GetString("BAG_SHUXING4");
                break;
        }

        // Quality is used as a 1-based index into Item.m_nZiZhi; the text built just above is
        // replaced by this line.
        strKey = GameCommon.GetQualityColor(m_Item.m_Config.m_uQuality) + StringManager.GetString("ZIZHI") + ":" + Item.m_nZiZhi[m_Item.m_Config.m_uQuality - 1];
        m_equipShuXing.SetText(strKey);

        m_uiPanel.SetText("txttitle", GameCommon.GetQualityColor(m_Item.m_Config.m_uQuality) + m_Item.m_Config.m_strName);
        UIIcon icon = (UIIcon)m_uiPanel.GetObject("iconitem", UIObject.UIObjectType.Icon);
        // The big icon becomes the bobbing icon, and clicking it opens equipment selection through
        // iconOnClick.
        if (icon != null)
        {
            string strIcon = m_Item.m_Config.m_strIcon + "_Big";
            icon.Load(strIcon);
            m_moveIcon = icon;
            icon.SetVisible(true);
            icon.m_pCallBack = iconOnClick;
        }

        UIText labelLevel = (UIText)m_uiPanel.GetObject("txtjinglian_jie", UIObject.UIObjectType.Text);
        if (labelLevel != null)
        {
            labelLevel.SetText("#cffd700" + m_Item.m_uJLlevel + StringManager.GetString("JINGLIANJIE"));
        }

        int index = 0;

        // Current-level attributes; only the first two are displayed, and index records how many
        // exist for the next-level step.
        List<Item.AttrTemp> attrList = Item.GetAttributeListDesc(m_Item.m_Config.m_AttrBase, m_Item.m_Config.m_AttrJL, m_Item.m_uJLlevel, null, 0);
        if (attrList.Count >= 2)
        {
            m_name0.SetText("#ce9e6bb" + StringManager.GetString(attrList[0].m_strAttrName.ToUpper()) + ":");
            m_name1.SetText("#ce9e6bb" + StringManager.GetString(attrList[1].m_strAttrName.ToUpper()) + ":");
            index = 2;
            // Skipped right after a level-up so the old values stay visible for the count-up; the
            // font scale goes back to 1 in case a count-up had enlarged it.
            if (!m_chargeItemShuXing)
            {
                strKey = "txtattr0";
                UIText attrText0 = m_uiPanel.SetText(strKey, GameCommon.changeShuXin(attrList[0].m_fValue));
                strKey = "txtattr1";
                UIText attrText1 = m_uiPanel.SetText(strKey, GameCommon.changeShuXin(attrList[1].m_fValue));
                // Storing 0u here clears a pending count-up target; it stays a uint for the
                // unboxing in showItemShuXing.
                m_name0.m_UserData = 0u; attrText0.SetFontScale(1f);
                attrText1.SetFontScale(1f);
            }
        }
        else if (attrList.Count >= 1)
        {
            m_name0.SetText("#ce9e6bb" + StringManager.GetString(attrList[0].m_strAttrName.ToUpper()) + ":");
            index = 1;
            if (!m_chargeItemShuXing)
            {
                strKey = "txtattr0";
                UIText attrText0 = m_uiPanel.SetText(strKey, GameCommon.changeShuXin(attrList[0].m_fValue));
                m_name0.m_UserData = 0u; attrText0.SetFontScale(1f);
            }
        }
        // Both tip texts are cleared first so only one of the two branches below fills them.
        m_uiPanel.SetText("attrlvTips2MAX", "");
        m_uiPanel.SetText("attrlvTips2", "");
        // At the maximum level the bar is shown full, next-level fields and arrows are hidden and
        // the one-key button is put in state 2.
        if (m_Item.m_uJLlevel >= ItemEquipJLExp.GetJLMaxLevel())
        {
            m_uiPanel.SetText("attrlvTips2MAX", StringManager.GetString("JINGLIAN_MAX"));

            uint uExp = ItemEquipJLExp.GetExp(m_Item.m_uJLlevel, m_Item.m_Config.m_uQuality);
            m_uiPanel.SetText("txtjinglian", StringManager.GetString("REDENVELOPE_7"));
            UIProgress prg = (UIProgress)m_uiPanel.GetObject("prgjinglian", UIObject.UIObjectType.Progress);
            prg.SetValue(1f);
            prg.SetVisible(true);

            UIImage imgProgress = (UIImage)m_uiPanel.GetObject("intensify_jindubg", UIObject.UIObjectType.Image);
            imgProgress.SetVisible(true);

            strKey = "shuxing_right0";
            m_uiPanel.SetText(strKey,"");

            strKey = "txtattradd0";
            m_uiPanel.SetText(strKey, "");

            strKey = "shuxing_right1";
            m_uiPanel.SetText(strKey,"");

            strKey = "txtattradd1";
            m_uiPanel.SetText(strKey, "");

            m_uiPanel.SetText("attrlvTips2", "");
            m_oneKeyJingLian.SetState(2);
            arrow0.SetVisible(false);
            arrow1.SetVisible(false);
            arrow2.SetVisible(false);
            arrowImage0.SetVisible(false);
            arrowImage1.SetVisible(false);
            arrowImage2.SetVisible(false);
        }
        else
        {
            // Below the maximum level the one-key button is enabled, and next-level values are
            // shown unless a count-up is pending.
            m_oneKeyJingLian.SetState(0);

            if (!m_chargeItemShuXing)
            {
                UIText nextLevelText = m_uiPanel.SetText("attrlvTips2", "#cffd700" + (m_Item.m_uJLlevel + 1).ToString() + StringManager.GetString("JINGLIANJIE"));

                arrow0.SetVisible(true);
                arrow1.SetVisible(true);
                arrow2.SetVisible(true);
                arrowImage0.SetVisible(true);
                arrowImage1.SetVisible(true);
                arrowImage2.SetVisible(true);

                // Next-level attributes; their text positions also give the floating message
                // anchors, offset by +30 and -27 (or +140 and -27 when only one attribute exists).
                attrList = Item.GetAttributeListDesc(m_Item.m_Config.m_AttrBase, m_Item.m_Config.m_AttrJL, m_Item.m_uJLlevel + 1, null, 0);
                if (attrList.Count >= 2)
                {
                    strKey = "txtattradd0";
                    UIText nextAttrText0 = m_uiPanel.SetText(strKey, GameCommon.changeShuXin(attrList[0].m_fValue));

                    xPos = nextAttrText0.m_fInitX + 30;
                    yPos = nextAttrText0.m_fInitY - 27;

                    strKey = "txtattradd1";
                    UIText nextAttrText1 = m_uiPanel.SetText(strKey, GameCommon.changeShuXin(attrList[1].m_fValue));

                    xPos1 = nextAttrText1.m_fInitX + 30;
                    yPos1 = nextAttrText1.m_fInitY - 27;

                    // The current level has one attribute but the next level adds a second: the
                    // second row is filled with zero, as 0% when the formatted next value is a
                    // percentage, and labelled with the new attribute's name.
                    if (index == 1)
                    {
                        strKey = "txtattr1";
                        string attrValue = GameCommon.changeShuXin(attrList[1].m_fValue);
                        if (attrValue.Contains("%"))
                        {
                            attrValue = "0%";
                        }
                        else
                        {
                            attrValue = "0";
                        }
                        m_uiPanel.SetText(strKey, attrValue);

                        strKey = "txtattrname1";
                        m_uiPanel.SetText(strKey, "#ce9e6bb" + StringManager.GetString(attrList[1].m_strAttrName.ToUpper()) + ":");
                    }

                    strKey = "txtattr1";
                }
                else if (attrList.Count >= 1)
                {
                    strKey = "txtattradd0";
                    UIText nextAttrText0 = m_uiPanel.SetText(strKey, GameCommon.changeShuXin(attrList[0].m_fValue));

                    xPos = nextAttrText0.m_fInitX + 140;
                    yPos = nextAttrText0.m_fInitY - 27;
                }
            }
            else
            {
                strKey = "txtattradd0";
                UIText nextAttrText0 = m_uiPanel.SetText(strKey, "");
                strKey = "txtattradd1";
                UIText nextAttrText1 = m_uiPanel.SetText(strKey, "");
            }

            // Progress toward the next level. Example: 30 experience with 120 needed shows
            // "30/120" and a bar value of 0.25.
            uint uExp = ItemEquipJLExp.GetExp(m_Item.m_uJLlevel + 1, m_Item.m_Config.m_uQuality);
            m_uiPanel.SetText("txtjinglian", m_Item.m_uJLexp.ToString() + "/" + uExp);
            UIProgress prg = (UIProgress)m_uiPanel.GetObject("prgjinglian", UIObject.UIObjectType.Progress);
            prg.SetValue((float)m_Item.m_uJLexp / uExp);
        }

        // Zeroing the scale timer cancels any count-up still running for the previous state.
        m_SuoFangTime = 0;
        // After a level-up: if the message list is open, showItemShuXing runs for any target still
        // pending in m_name0; then arrows are hidden and the new level is stored as the count-up
        // target that ShuXingScale animates from level minus one to level.
        if (m_chargeItemShuXing)
        {
            if (IGameUI<UIMessageList>.Instance(false) != null)
            {
                showItemShuXing();
            }

            arrow0.SetVisible(false);
            arrow1.SetVisible(false);
            arrow2.SetVisible(false);
            arrowImage0.SetVisible(false);
            arrowImage1.SetVisible(false);
            arrowImage2.SetVisible(false);
            m_name0.m_UserData = m_Item.m_uJLlevel;
        }
        // Cleared so only the first redraw after a level-up keeps the old values.
        m_chargeItemShuXing = false;

        // Rebuilds the four stone slots, stone id 40008 + i. Owned stones get their artwork, count
        // and a refining callback and join the hit-test lists; stones not owned but with a config
        // get a disabled icon whose callback opens the get-way dialog with count 0.
        for (uint i = 0; i < 4; ++i)
        {
            // partItem and config are declared inside the loop, so each delegate captures the
            // stone of its own iteration.
            ItemEquipJinglian outer = this;
            RoleItem.CommodityItem partItem = RoleItem.GetPlayerCommodity(40008 + i);
            UIIcon icon1 = (UIIcon)m_uiPanel.GetObject("iconitem" + i, UIObject.UIObjectType.Icon);
            if (partItem != null)
            {
                UIImage iconbg = (UIImage)m_uiPanel.GetObject("iconbg" + i, UIObject.UIObjectType.Image);
                if (iconbg != null)
                {
                    iconbg.Load("new_hs_jingyanshibg" + i,false);
                }

                icon1.Load("icon_jinglianshi" + i);
                icon1.m_pCallBack = delegate()
                {
                    outer.OnClickIcon(partItem.m_Config.m_uID, partItem.m_uCount);
                };
                // isPressJingLian casts this user data to uint to get the stone id.
                icon1.m_UserData = partItem.m_Config.m_uID;

                string countKey = "txtjingliannum" + i;
                UIText countText = (UIText)m_uiPanel.GetObject(countKey, UIObject.UIObjectType.Text);
                // The parse callback resizes the count's background after the text is laid out; it
                // clears itself after one run, so it is set again before each SetText.
                countText.m_pParseCallBack = calculateCharAreaContentHight;
                // Boxed as uint because calculateCharAreaContentHight unboxes it with a uint cast.
                uint m_index = i;
                countText.m_UserData = m_index;
                countText.SetText(partItem.m_uCount.ToString());

                UIButton iconItem = (UIButton)m_uiPanel.GetObject("iconitembg" + i, UIObject.UIObjectType.Button);
                if (iconItem != null)
                {
                    iconItem.m_pCallBack = delegate()
                    {
                        outer.OnClickIcon(partItem.m_Config.m_uID, partItem.m_uCount);
                    };
                    iconItem.m_UserData = partItem.m_Config.m_uID;
                    m_jingLianButton.Add(iconItem);
                }
                m_jingLianIcon.Add(icon1);
            }
            else
            {
                ItemCommodity.Config config = ItemCommodity.GetCommodity(40008 + i);
                if (config != null)
                {
                    icon1.Load("icon_jinglianshi" + i);
                    icon1.SetEnable(false);
                    icon1.m_pCallBack = delegate()
                    {
                        outer.OnClickIcon(config.m_uID, 0);
                    };

                    UIImage iconbg = (UIImage)m_uiPanel.GetObject("iconbg" + i, UIObject.UIObjectType.Image);
                    if (iconbg != null)
                    {
                        iconbg.Load("new_hs_jingyanshibg4",false);
                    }

                    UIButton iconItem = (UIButton)m_uiPanel.GetObject("iconitembg" + i, UIObject.UIObjectType.Button);
                    if (iconItem != null)
                    {
                        iconItem.m_pCallBack = delegate()
                        {
                            outer.OnClickIcon(config.m_uID, 0);
                        };
                    }
                }

                string countKey = "txtjingliannum" + i;
                UIText countText = (UIText)m_uiPanel.GetObject(countKey, UIObject.UIObjectType.Text);
                countText.m_pParseCallBack = calculateCharAreaContentHight;
                uint m_index = i;
                countText.m_UserData = m_index;
                countText.SetText("0");
            }
            string addKey = "txtjinglianadd" + i;

            // Each stone's label comes from the string key JINGLIAN_COLOR followed by the slot
            // number.
            m_uiPanel.SetText(addKey, StringManager.GetString("JINGLIAN_COLOR" + i));
        }

        if (m_Item.m_Config.m_uQuality >= 6)
        {
            m_jlSkill.SetVisible(true);
            m_jlSkillText.SetVisible(true);
        }
        else
        {
            m_jlSkill.SetVisible(false);
            m_jlSkillText.SetVisible(false);
        }
        m_jlSkill.SetVisible(false);
        m_jlSkillText.SetVisible(false);

        // Red dot on the strengthen tab when RoleItem.CheckEquipQiangHua reports true for this
        // item.
        if (RoleItem.CheckEquipQiangHua(m_Item.m_uuid))
        {
            m_GaiZaoRed.SetVisible(true);
        }
        else
        {
            m_GaiZaoRed.SetVisible(false);
        }

        // ShowPartnerEquip runs before judgeShowBtn, and it sets m_item_posType and m_nIndex used
        // by the navigation handlers.
        ShowPartnerEquip();
        judgeShowBtn();
    }

    /// <summary>
    /// Stretches a stone count's two background pieces to the laid-out text. Example: bg1 left at
    /// 10 and text width 24 put its right edge at 34; bg2, 8 units wide, is moved to 34..42.
    /// </summary>
    void calculateCharAreaContentHight(UIText pSender)
    {
        if (pSender == null)
        {
            return;
        }

        // The slot number stored in the text's user data picks which backgrounds to adjust.
        uint m_index = (uint)pSender.m_UserData;
        string str = "shuliangbg" + m_index+"_1";
        UIImage bg1 = (UIImage)m_uiPanel.GetObject(str, UIObject.UIObjectType.Image);
        if (bg1 != null)
        {
            bg1.m_Rect.m_fRight = bg1.m_Rect.m_fLeft + pSender.m_fRenderWidth;
            bg1.InitPosition();
        }

        str = "shuliangbg" + m_index + "_2";
        UIImage bg2 = (UIImage)m_uiPanel.GetObject(str, UIObject.UIObjectType.Image);
        if (bg2 != null)
        {
            // bg2 keeps its own width and is only shifted to start where bg1 now ends.
            float width = bg2.m_Rect.m_fRight - bg2.m_Rect.m_fLeft;
            bg2.m_Rect.m_fLeft = bg1.m_Rect.m_fRight;
            bg2.m_Rect.m_fRight = bg2.m_Rect.m_fLeft + width;
            bg2.InitPosition();
        }
        UIMeshBuilder.AddBuildMesh(m_uiPanel);

        // Cleared so the resize runs once per assignment instead of on every later parse.
        pSender.m_pParseCallBack = null;
    }

    /// <summary>
    /// Switches to another item and redraws in the refinement tab; the same uuid is ignored. Unlike
    /// setData there is no camera slide and the bobbing keeps its current phase.
    /// </summary>
    internal void SetEquip(RoleItem.EquipItem item)
    {
        if (m_Item != null && item.m_uuid == m_Item.m_uuid)
        {
            return;
        }
        m_Item = item;

        if (m_Item == null)
        {
            return;
        }
		
        // The flag is false only while the redraw runs on behalf of this call.
        m_bTableSound = false;
        OnButtonJingLianUi();
        m_bTableSound = true;
    }

    /// <summary>
    /// Entry point used when another screen switches to this one: sets the item, optionally plays
    /// the camera slide, redraws, then continues the icon bobbing from the given phase. Requires
    /// m_rectIcon from OnCreate and m_moveIcon from the redraw.
    /// </summary>
    internal void setData(RoleItem.EquipItem item, float addTime, bool isUp, bool isMoveCamera = false)
    {
        m_Item = item;
        if (m_Item == null)
        {
            return;
        }

        // The camera is pushed back by m_moveDir at once and the background object raised by
        // m_objMove; those displaced positions become the slide's base, so StartMoveCameraTime
        // brings both back to where they were.
        if (isMoveCamera)
        {
            m_moveCamera_time = m_moveTotalCamera_time;

            m_vec = UnityEngine.Camera.mainCamera.transform.position;
            Vector3 v = new Vector3(m_vec.x, m_vec.y, m_vec.z - m_moveDir);
            UnityEngine.Camera.mainCamera.transform.position = v;

            m_vec = new Vector3(m_vec.x, m_vec.y, m_vec.z - m_moveDir);
            m_item_back_Obj.SetPosition(m_objVec.x, m_objVec.y + m_objMove);
            m_objVec.y += m_objMove;
        }

        m_bTableSound = false;
        OnButtonJingLianUi();
        m_bTableSound = true;

        // Carries the caller's bobbing phase over so the icon does not jump between screens; the
        // computation below is one step of iconMoveScale applied immediately.
        m_addTime = addTime;
        m_isUp = isUp;
        // Example: addTime 3.0 with a 2.5 s half-cycle is clamped to 2.5, so the icon sits at the
        // far end and the direction flips with time reset to 0.
        if (m_addTime >= m_TotalTime)
        {
            m_addTime = m_TotalTime;
        }

        float width = m_moveDIr * -0.5f * ((float)Math.Cos(Math.PI * m_addTime / m_TotalTime) - 1);
        UIRect ret = new UIRect();
        if (m_isUp)
        {
            ret.m_fLeft = m_rectIcon.m_fLeft;
            ret.m_fRight = m_rectIcon.m_fRight;
            ret.m_fTop = m_rectIcon.m_fTop - width;
            ret.m_fBottom = m_rectIcon.m_fBottom - width;
        }
        else
        {
            ret.m_fLeft = m_rectIcon.m_fLeft;
            ret.m_fRight = m_rectIcon.m_fRight;
            ret.m_fTop = m_rectIcon.m_fTop + width - m_moveDIr;
            ret.m_fBottom = m_rectIcon.m_fBottom + width - m_moveDIr;
        }

        if (m_addTime >= m_TotalTime)
        {
            if (m_isUp)
            {
                m_isUp = false;
            }
            else
            {
                m_isUp = true;
            }
            m_addTime = 0;
        }

        m_moveIcon.m_Rect.SetRect(ret);
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    /// <summary>
    /// Chooses how to pick a new item: with the formation list shown, the slot of the current type
    /// in formation m_nIndex decides between filling an empty slot and opening the equipment list;
    /// without the list the equipment list opens directly.
    /// </summary>
    void iconOnClick()
    {
        // Re-sorted so the arrow order includes items that changed formation since the last sort.
        SortEquip();
        if (m_chuanDaiList.m_ListElement.Count > 0)
        {
            FormationManager.PlayerFormationData data = FormationManager.GetFormationPosData(m_nIndex);
            if (data != null)
            {
                for (int i = 0; i < data.m_PosDataList.Count; i++)
                {
                    if (data.m_PosDataList[i].m_type == m_item_posType)
                    {
                        // An empty uuid marks an unoccupied slot.
                        if (data.m_PosDataList[i].m_uuid.Length < 1)
                        {
                            ListOnIconEmptyClick(data.m_PosDataList[i], data.m_nIndex);
                        }
                        else
                        {
                            IGameUI<uiGaizaoQiangHuaCheck>.Instance(true).ShowEquipList();
                        }
                        break;
                    }
                }
            }
        }
        else
        {
            IGameUI<uiGaizaoQiangHuaCheck>.Instance(true).ShowEquipList();
        }
        
    }

    /// <summary>
    /// Switches to the empty layout: clears m_Item and every item text, hides the item panels, bar
    /// and one-key button, shows the add icon with its two guide effects, and still rebuilds the
    /// stone slots and the formation list.
    /// </summary>
    internal void showEmptyItemInfo(bool isMoveCamera = false)
    {
        m_Item = null;
        UIIcon icon = (UIIcon)m_uiPanel.GetObject("iconitem", UIObject.UIObjectType.Icon);
        if (icon != null)
        {
            icon.UnLoad();
        }

        UIText labelLevel = (UIText)m_uiPanel.GetObject("txtjinglian_jie", UIObject.UIObjectType.Text);
        if (labelLevel != null)
        {
            labelLevel.SetText("");
        }

        UIImage img1 = (UIImage)m_uiPanel.GetObject("intensify_shuxing", UIObject.UIObjectType.Image);
        img1.Load("");
        m_uiPanel.SetText("txtattr0", "");
        img1 = (UIImage)m_uiPanel.GetObject("intensify_shuxing1", UIObject.UIObjectType.Image);
        img1.Load("");

        UIImage img = (UIImage)m_uiPanel.GetObject("new_hs_xinxibg0", UIObject.UIObjectType.Image);
        img.SetVisible(false);

        UIImage img1new = (UIImage)m_uiPanel.GetObject("new_hs_xinxibg1", UIObject.UIObjectType.Image);
        img1new.SetVisible(false);

        UIImage img2 = (UIImage)m_uiPanel.GetObject("new_hs_xinxibg2", UIObject.UIObjectType.Image);
        img2.SetVisible(false);

        UIImage img3 = (UIImage)m_uiPanel.GetObject("new_hs_xinxibgzs", UIObject.UIObjectType.Image);
        img3.SetVisible(false);

        m_uiPanel.SetText("txtattr1", "");
        m_uiPanel.SetText("txtjinglian", "");

        string strKey = "shuxing_right0";
        m_uiPanel.SetText(strKey, "");

        strKey = "txtattradd0";
        m_uiPanel.SetText(strKey, "");

        strKey = "shuxing_right1";
        m_uiPanel.SetText(strKey, "");

        strKey = "txtattradd1";
        m_uiPanel.SetText(strKey, "");

        m_uiPanel.SetText("attrlvTips2", "");
        m_uiPanel.SetText("txttitle", "");
        m_uiPanel.SetText("attrlvTips2MAX", "");
        m_equipShuXing.SetText("");
        m_name0.SetText("");
        m_name1.SetText("");

        UIProgress prg1 = (UIProgress)m_uiPanel.GetObject("prgjinglian", UIObject.UIObjectType.Progress);
        prg1.SetVisible(false);

        UIImage imgProg = (UIImage)m_uiPanel.GetObject("intensify_jindubg", UIObject.UIObjectType.Image);
        imgProg.SetVisible(false);

        m_oneKeyJingLian.SetVisible(false);
        m_oneKeyJingLianText.SetVisible(false);

        // Same camera slide setup as in setData.
        if (isMoveCamera)
        {
            m_moveCamera_time = m_moveTotalCamera_time;

            m_vec = UnityEngine.Camera.mainCamera.transform.position;
            Vector3 v = new Vector3(m_vec.x, m_vec.y, m_vec.z - m_moveDir);
            UnityEngine.Camera.mainCamera.transform.position = v;

            m_vec = new Vector3(m_vec.x, m_vec.y, m_vec.z - m_moveDir);
            m_item_back_Obj.SetPosition(m_objVec.x, m_objVec.y + m_objMove);
            m_objVec.y += m_objMove;
        }


        // The add icon opens selection through iconOnClick, like the big icon does when an item is
        // shown.
        m_addIcon.SetVisible(true);
        m_yinDao_1 = (UIObject3D)m_uiPanel.GetObject("yindao_1", UIObject.UIObjectType.Object3D);
        m_yinDao_2 = (UIObject3D)m_uiPanel.GetObject("yindao_2", UIObject.UIObjectType.Object3D);
        m_yinDao_2.LoadUIEffect(37, 0.0f);
        m_yinDao_1.LoadUIEffect(36, 0.0f);
        m_addIcon.m_pCallBack = iconOnClick;

        m_qianHua.SetState(UIButton.BtnState.BS_NORMAL);
        m_jiangLian.SetState(UIButton.BtnState.BS_CHECK);
        m_shengXing.SetState(UIButton.BtnState.BS_NORMAL);
        m_shuXing.SetState(UIButton.BtnState.BS_NORMAL);

        m_zouQie.SetVisible(false);
        m_nameBackImage1.SetVisible(false);
        m_nameBackImage2.SetVisible(false);

        m_youQie.SetVisible(false);
        m_shuXingBackImage.SetVisible(false);

        UIObject3D arrow0 = (UIObject3D)m_uiPanel.GetObject("intensify_shengjijiantou0", UIObject.UIObjectType.Object3D);
        UIObject3D arrow1 = (UIObject3D)m_uiPanel.GetObject("intensify_shengjijiantou1", UIObject.UIObjectType.Object3D);
        UIObject3D arrow2 = (UIObject3D)m_uiPanel.GetObject("intensify_shengjijiantou2", UIObject.UIObjectType.Object3D);
        arrow0.SetVisible(false); arrow1.SetVisible(false); arrow2.SetVisible(false);
        UIImage arrowImage0 = (UIImage)m_uiPanel.GetObject("intensify_shengjijiantouimage0", UIObject.UIObjectType.Image);
        UIImage arrowImage1 = (UIImage)m_uiPanel.GetObject("intensify_shengjijiantouimage1", UIObject.UIObjectType.Image);
        UIImage arrowImage2 = (UIImage)m_uiPanel.GetObject("intensify_shengjijiantouimage2", UIObject.UIObjectType.Image);
        arrowImage0.SetVisible(false);
        arrowImage1.SetVisible(false);
        arrowImage2.SetVisible(false);

        // Same stone slot rebuild as in showEuipInfo, so stone counts and get-way callbacks work
        // without an item.
        for (uint i = 0; i < 4; ++i)
        {
            ItemEquipJinglian outer = this;
            RoleItem.CommodityItem partItem = RoleItem.GetPlayerCommodity(40008 + i);
            UIIcon icon1 = (UIIcon)m_uiPanel.GetObject("iconitem" + i, UIObject.UIObjectType.Icon);
            if (partItem != null)
            {
                UIImage iconbg = (UIImage)m_uiPanel.GetObject("iconbg" + i, UIObject.UIObjectType.Image);
                if (iconbg != null)
                {
                    iconbg.Load("new_hs_jingyanshibg" + i,false);
                }

                icon1.Load("icon_jinglianshi" + i);
                icon1.m_pCallBack = delegate ()
                {
                    outer.OnClickIcon(partItem.m_Config.m_uID, partItem.m_uCount);
                };
                icon1.m_UserData = partItem.m_Config.m_uID;

                string countKey = "txtjingliannum" + i;
                UIText countText = (UIText)m_uiPanel.GetObject(countKey, UIObject.UIObjectType.Text);
                countText.m_pParseCallBack = calculateCharAreaContentHight;
                uint m_index = i;
                countText.m_UserData = m_index;
                countText.SetText(partItem.m_uCount.ToString());

                UIButton iconItem = (UIButton)m_uiPanel.GetObject("iconitembg" + i, UIObject.UIObjectType.Button);
                if (iconItem != null)
                {
                    iconItem.m_pCallBack = delegate ()
                    {
                        outer.OnClickIcon(partItem.m_Config.m_uID, partItem.m_uCount);
                    };
                    iconItem.m_UserData = partItem.m_Config.m_uID;
                    m_jingLianButton.Add(iconItem);
                }
                m_jingLianIcon.Add(icon1);
            }
            else
            {
                ItemCommodity.Config config = ItemCommodity.GetCommodity(40008 + i);
                if (config != null)
                {
                    icon1.Load("icon_jinglianshi" + i);
                    icon1.SetEnable(false);
                    icon1.m_pCallBack = delegate ()
                    {
                        outer.OnClickIcon(config.m_uID, 0);
                    };

                    UIImage iconbg = (UIImage)m_uiPanel.GetObject("iconbg" + i, UIObject.UIObjectType.Image);
                    if (iconbg != null)
                    {
                        iconbg.Load("new_hs_jingyanshibg4",false);
                    }

                    UIButton iconItem = (UIButton)m_uiPanel.GetObject("iconitembg" + i, UIObject.UIObjectType.Button);
                    if (iconItem != null)
                    {
                        iconItem.m_pCallBack = delegate ()
                        {
                            outer.OnClickIcon(config.m_uID, 0);
                        };
                    }
                }

                string countKey = "txtjingliannum" + i;
                UIText countText = (UIText)m_uiPanel.GetObject(countKey, UIObject.UIObjectType.Text);
                countText.m_pParseCallBack = calculateCharAreaContentHight;
                uint m_index = i;
                countText.m_UserData = m_index;
                countText.SetText("0");
            }
            string addKey = "txtjinglianadd" + i;

            m_uiPanel.SetText(addKey, StringManager.GetString("JINGLIAN_COLOR" + i));
        }

        // With m_Item null, ShowPartnerEquip falls back to the formation at m_nIndex.
        ShowPartnerEquip();
        judgeShowBtn();
    }

    /// <summary>
    /// Clears the navigation history, closes this screen and closes the other screens except the
    /// main one.
    /// </summary>
    void OnButtonMain()
    {
        GameUIManager.ClearAllSkipData();
        IGameUI<ItemEquipJinglian>.Close();
        GameUIManager.ClearExcludeMain();
    }

    /// <summary>
    /// Rebuilds m_equiplist from all player equipment: items on a formation first, then the others,
    /// each group sorted by GameCommon.SortFunction.
    /// </summary>
    private void SortEquip()
    {
        m_equiplist.Clear();
        List<RoleItem.EquipItem> unwornEquips = new List<RoleItem.EquipItem>();
        List<RoleItem.EquipItem> wornEquips = new List<RoleItem.EquipItem>();
        foreach (RoleItem.EquipItem equip in RoleItem.m_ListEquipItem)
        {
            if (!FormationManager.IfEquipOnFormation(equip.m_uuid))
            {
                unwornEquips.Add(equip);
            }
            else wornEquips.Add(equip);
        }

        unwornEquips.Sort(GameCommon.SortFunction);
        wornEquips.Sort(GameCommon.SortFunction);

        m_equiplist.AddRange(wornEquips);
        m_equiplist.AddRange(unwornEquips);
    }

    /// <summary>
    /// Left arrow: selects the previous entry of m_equiplist, wrapping to the last entry that is a
    /// different item. Example: with [A, B, C] and A shown, C is selected. Nothing happens if the
    /// current item is not in the list; m_Item must be non-null.
    /// </summary>
    void zouButtonOnclick()
    {
        for (int i = 0; i < m_equiplist.Count; i++)
        {
            if (m_equiplist[i].m_uuid == m_Item.m_uuid)
            {
                if (i - 1 >= 0)
                {
                    SetEquip(m_equiplist[i - 1]);
                }
                else
                {
                    // Walks from the end so the wrap lands on the last other item.
                    for (int j = m_equiplist.Count - 1; j >= 0; j--)
                    {
                        if (m_equiplist[j].m_uuid != m_Item.m_uuid)
                        {
                            SetEquip(m_equiplist[j]);
                            break;
                        }
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Right arrow: selects the next entry, wrapping to the first entry that is a different item.
    /// Example: with [A, B, C] and C shown, A is selected.
    /// </summary>
    void youButtonOnclick()
    {
        for (int i = 0; i < m_equiplist.Count; i++)
        {
            if (m_equiplist[i].m_uuid == m_Item.m_uuid)
            {
                if (i + 1 < m_equiplist.Count)
                {
                    SetEquip(m_equiplist[i + 1]);
                }
                else
                {
                    for (int j = 0; j < m_equiplist.Count; j++)
                    {
                        if (m_equiplist[j].m_uuid != m_Item.m_uuid)
                        {
                            SetEquip(m_equiplist[j]);
                            break;
                        }
                    }
                }
                break;
            }
        }
    }
    /// <summary>
    /// Opens the refinement skill dialog for the current item.
    /// </summary>
    void JlSkillOnClick()
    {
        IGameUI<ItemEquipJingLianSkill>.Instance(true).showItemInfo(m_Item);
    }

   //自动精炼点击事件
    void OneKeyJingLianOnClick()
    {
        // Works out how many levels the owned stones can buy and which stones to spend, then shows
        // the result in the one-key dialog; nothing is sent from here.
        uint max = ItemEquipJLExp.GetJLMaxLevel();


        if (m_Item.m_uJLlevel >= max)
        {
            TipsManage.ShowTips(StringManager.GetString("JINGLIAN_MAX"));
            return;
        }

        // jinglian holds the stones to spend per slot, count the stones owned, part the stacks
        // (null when not owned) and ExpNum each slot's total experience.
        uint[] jinglian = new uint[4] { 0, 0, 0, 0 };
        uint[] count = new uint[4] { 0, 0, 0, 0 };
        RoleItem.CommodityItem[] part = new RoleItem.CommodityItem[]
        {
            RoleItem.GetPlayerCommodity(40008), RoleItem.GetPlayerCommodity(40009),
            RoleItem.GetPlayerCommodity(40010), RoleItem.GetPlayerCommodity(40011)
        };
        uint totalExp = 0;
        // Exp per stone: 5, 10, 25 and 50 for ids 40008–40011. totalExp is the total exp of all owned
        // stones.
        uint[] ExpNum = new uint[4] { 0, 0, 0, 0 };
        // Example: 2 stones of 40008 and 5 of 40009 give ExpNum [10, 50, 0, 0] and totalExp 60.
        for (uint i = 0; i < 4; ++i)
        {
            if (part[i] != null)
            {
                count[i] = part[i].m_uCount;
                switch ((40008 + i))
                {
                    case 40008: totalExp += part[i].m_uCount * 5; ExpNum[i] = part[i].m_uCount * 5; break;
                    case 40009: totalExp += part[i].m_uCount * 10; ExpNum[i] = part[i].m_uCount * 10; break;
                    case 40010: totalExp += part[i].m_uCount * 25; ExpNum[i] = part[i].m_uCount * 25; break;
                    case 40011: totalExp += part[i].m_uCount * 50; ExpNum[i] = part[i].m_uCount * 50; break;
                    default: break;
                }
            }
            else
            {
                ExpNum[i] = 0;
                count[i] = 0;
            }
        }

        // max1 becomes the highest level reachable and use the stone experience needed for it.
        uint max1 = 0;
        uint use = 0;

        uint tempNum = 0;

        // Levels are walked one by one. temp is the experience for level i, tempNum the sum for
        // the levels already passed, and the item's current experience counts toward the first
        // one. Example: level 2 with 10 exp, 60 from stones, 30 needed for level 3 and 60 for
        // level 4: level 3 passes (30 <= 70), then 60 > 70 - 30, so max1 = 3 and use = 30 - 10 =
        // 20.
        for (int i = (int)m_Item.m_uJLlevel + 1; i <= max; ++i)
        {
            uint temp = ItemEquipJLExp.GetExp((uint)i, m_Item.m_Config.m_uQuality);
            // If even the first level fails, max1 equals the current level, and the return below
            // runs before the wrapped value of use is read.
            if ((temp > totalExp + m_Item.m_uJLexp - tempNum))
            {
                max1 = (uint)(i - 1);
                use = tempNum - m_Item.m_uJLexp;
                break;
            }
            else if (i == max && temp <= totalExp + m_Item.m_uJLexp - tempNum)
            {
                // Every level up to the maximum is affordable: the cost includes the last level's
                // own experience.
                max1 = (uint)i;
                use = tempNum + temp - m_Item.m_uJLexp;
                break;
            }
            else
            {
                tempNum += temp;
            }
        }

        // No level can be gained with the stones owned.
        if (max1 == m_Item.m_uJLlevel)
        {
            TipsManage.ShowTips(StringManager.GetString("JINGLIANSHIBUZU"));
            return;
        }

        {
            int val = 0;
            int temp2 = 0;
            // Spends the cheapest stones first. Whole slots are taken while their total stays
            // below use; the slot that reaches use gives a rounded-up count. With ExpNum [10, 50,
            // 0, 0] and use 20: both 40008 stones (10 exp), then 10 more from 40009, i.e. 1 stone,
            // giving [2, 1, 0, 0].
            for (int i = 0; i < 4; ++i)
            {
                if (val + ExpNum[i] >= use)
                {
                    temp2 = (int)use - val;
                    switch ((40008 + i))
                    {
                        // Rounding up may spend a little more experience than use, never less; use
                        // never exceeds totalExp, so some slot always reaches it.
                        case 40008: jinglian[i] = (temp2 % 5 == 0) ? (uint)temp2 / 5 : (uint)temp2 / 5 + 1; break;
                        case 40009: jinglian[i] = (temp2 % 10 == 0) ? (uint)temp2 / 10 : (uint)temp2 / 10 + 1; break;
                        case 40010: jinglian[i] = (temp2 % 25 == 0) ? (uint)temp2 / 25 : (uint)temp2 / 25 + 1; break;
                        case 40011: jinglian[i] = (temp2 % 50 == 0) ? (uint)temp2 / 50 : (uint)temp2 / 50 + 1; break;
                        default: break;
                    }
                    break;
                }
                else
                {
                    val += (int)ExpNum[i];
                    jinglian[i] = count[i];
                }
            }
        }

        // Shows the spend plan, the stones owned, the level gain max1 minus current level, the
        // stacks and the experience totals in the one-key dialog.
        IGameUI<UiEquipOneKeyJingLian>.Instance(true).ShowNumInfo(m_Item, jinglian, count, max1 - m_Item.m_uJLlevel,
            part, totalExp, ExpNum);
    }

    /// <summary>
    /// Up button: moves to the next formation and selects the equipment in the slot of the current
    /// type there, or the empty layout if that slot holds nothing. Does nothing when no formation
    /// is shown or the index is already 5.
    /// </summary>
    void UpOnclick()
    {
        if (m_nIndex >= 0)
        {
            if (m_nIndex >= 5)
            {
                return;
            }
            FormationManager.PlayerFormationData data = FormationManager.GetFormationPosData(m_nIndex + 1);
            if (data != null)
            {
                bool bSetPartner = false;
                // The index changes before the slot search, because showEmptyItemInfo draws the
                // formation list from m_nIndex when no item is selected.
                m_nIndex ++;
                for (int i = 0; i < data.m_PosDataList.Count; i++)
                {
                    if (data.m_PosDataList[i].m_type == m_item_posType)
                    {
                        RoleItem.EquipItem equip = RoleItem.GetPlayerEquip(data.m_PosDataList[i].m_uuid);
                        if (equip != null)
                        {
                            SetEquip(equip);
                            bSetPartner = true;
                        }
                        break;
                    }
                }

                if (!bSetPartner)
                {
                    showEmptyItemInfo();
                }
            }
        }
    }
    /// <summary>
    /// Down button: same as UpOnclick toward the previous formation; does nothing at index 0 or
    /// when no formation is shown.
    /// </summary>
    void DownOnclick()
    {
        if (m_nIndex >= 0)
        {
            if (m_nIndex <= 0)
            {
                return;
            }
            FormationManager.PlayerFormationData data = FormationManager.GetFormationPosData(m_nIndex - 1);
            if (data != null)
            {
                bool bSetPartner = false;
                m_nIndex --;
                for (int i = 0; i < data.m_PosDataList.Count; i++)
                {
                    if (data.m_PosDataList[i].m_type == m_item_posType)
                    {
                        RoleItem.EquipItem equip = RoleItem.GetPlayerEquip(data.m_PosDataList[i].m_uuid);
                        if (equip != null)
                        {
                            SetEquip(equip);
                            bSetPartner = true;
                        }
                        break;
                    }
                }

                if (!bSetPartner)
                {
                    showEmptyItemInfo();
                }
            }
        }
    }

    /// <summary>
    /// Slot icon click in the formation list: the icon's user data holds the EquipItem set in
    /// ShowPartnerEquip; clicking the item already shown does nothing.
    /// </summary>
    void ListOnIconClick()
    {
        RoleItem.EquipItem item = (RoleItem.EquipItem)UIManager.m_pSender.m_UserData;
        if (item != null)
        {
            if (m_Item != null && item.m_uuid == m_Item.m_uuid)
            {
                return;
            }
            SetEquip(item);
        }
    }

    /// <summary>
    /// Empty slot click: blocks slot types whose feature level is not reached, opens the get-way
    /// dialog for a fixed item id per type when RoleItem.HasHighQuality reports no candidate, and
    /// otherwise opens the equipment change list.
    /// </summary>
    void ListOnIconEmptyClick(FormationManager.FormationPosData posdata, uint index)
    {
        // Numeric slot types 2 to 5 need the equipment open level and 6 to 7 the other open level;
        // the tip shows the required level and description.
        if ((int)posdata.m_type >= 2 && (int)posdata.m_type <= 5 && !OpenLimit.GetOpen((uint)OpenLimit.OPEN_TYPE.BAG_EQUIPEN_LEVEL))
        {
            OpenLimit.LimitItem limit = OpenLimit.GetOpenLimit((uint)OpenLimit.OPEN_TYPE.BAG_EQUIPEN_LEVEL);

            TipsManage.ShowTips(string.Format(
                StringManager.GetString("OPEN_FUN_LEVEL"),
                limit.m_nOpenLevel, limit.m_strDesc));
        }
        else if ((int)posdata.m_type >= 6 && (int)posdata.m_type <= 7 && !OpenLimit.GetOpen((uint)OpenLimit.OPEN_TYPE.BAG_FABAO_LEVEL))
        {
            OpenLimit.LimitItem limit = OpenLimit.GetOpenLimit((uint)OpenLimit.OPEN_TYPE.BAG_FABAO_LEVEL);

            TipsManage.ShowTips(string.Format(
                StringManager.GetString("OPEN_FUN_LEVEL"),
                limit.m_nOpenLevel, limit.m_strDesc));
        }
        else if (!RoleItem.HasHighQuality(posdata.m_type, 0, ""))
        {
            uint iD = 0;
            switch (posdata.m_type)
            {
                case FormationManager.FormationPosType.weapon: iD = 10001; break;
                case FormationManager.FormationPosType.body: iD = 10002; break;
                case FormationManager.FormationPosType.head: iD = 10003; break;
                case FormationManager.FormationPosType.gridle: iD = 10004; break;
                case FormationManager.FormationPosType.atkfabao: iD = 11005; break;
                case FormationManager.FormationPosType.deffabao: iD = 11006; break;
            }

            Item.Config config = Item.GetItem(iD);
            if (config != null)
            {
                IGameUI<ItemGetWay>.Instance(true).ShowGetway(config);
            }
            else
            {
				// Without a config, fabao slot types get one tip and the other types another.
				if(posdata.m_type.ToString () == "atkfabao"||posdata.m_type.ToString() == "deffabao")
				{
					TipsManage.ShowTips (StringManager.GetString ("NoHaveEnergy"));
				}
				else
				{
                TipsManage.ShowTips(StringManager.GetString("NoHaveEquip"));
				}
            }
        }
        else
        {
            IGameUI<UIChangeEquip>.Instance(true);
            IGameUI<UIChangeEquip>.Instance(false).ShowEquipList(posdata, index, "up", 2);
            // Remembering the slot lets OnPartnerChange select whatever gets equipped into it.
            m_posdata.m_type = posdata.m_type;
            m_posdata.m_uuid = posdata.m_uuid;
        }
    }

    /// <summary>
    /// PartnerChange handler: looks in formation m_nIndex for the slot chosen through an empty-slot
    /// click, or else for the current item's slot type, and shows the equipment found there or the
    /// empty layout.
    /// </summary>
    void OnPartnerChange()
    {
        FormationManager.PlayerFormationData data = FormationManager.GetFormationPosData(m_nIndex);
        if (data != null)
        {
            bool bSetPartner = false;
            for (int i = 0; i < data.m_PosDataList.Count; i++)
            {
                // m_posdata set means the player came through ListOnIconEmptyClick, so the slot
                // they picked wins over the current item's type.
                if (m_posdata.m_type != FormationManager.FormationPosType.NULL)
                {
                    if (data.m_PosDataList[i].m_type == m_posdata.m_type)
                    {
                        RoleItem.EquipItem equip = RoleItem.GetPlayerEquip(data.m_PosDataList[i].m_uuid);
                        if (equip != null)
                        {
                            equip = RoleItem.GetPlayerEquip(data.m_PosDataList[i].m_uuid);
                            if (equip != null)
                            {
                                SetEquip(equip);
                                bSetPartner = true;
                            }
                            break;
                        }
                    }
                }
                else
                {
                    if (data.m_PosDataList[i].m_type == m_item_posType)
                    {
                        RoleItem.EquipItem equip = RoleItem.GetPlayerEquip(data.m_PosDataList[i].m_uuid);
                        if (equip != null)
                        {
                            SetEquip(equip);
                            bSetPartner = true;
                        }
                        break;
                    }
                }
            }

            if (!bSetPartner)
            {
                showEmptyItemInfo();
            }
        }
    }

    /// <summary>
    /// Rebuilds the four-slot formation list. The formation is the one holding m_Item, or formation
    /// m_nIndex when there is no item; each slot is reset, then filled from the formation's slot
    /// data with icon, name, level, stars, selection mark and click callback. With no formation the
    /// list is hidden and m_nIndex becomes -1.
    /// </summary>
    void ShowPartnerEquip()
    {
        string strVal = "";
        
        m_chuanDaiList.Clear();

        // Cleared on every redraw so an earlier empty-slot choice does not steer a later
        // PartnerChange event.
        m_posdata.m_type = FormationManager.FormationPosType.NULL;
        m_posdata.m_uuid = "";

        FormationManager.PlayerFormationData data = null;
        if (m_Item != null)
        {
            data = FormationManager.GetEquipPlayerFormationData(m_Item.m_uuid);
        }
        else if (m_nIndex != -1)
        {
            data = FormationManager.GetFormationPosData(m_nIndex);
        }

        if (data != null)
        {
            // Exposes the selected formation to other screens through UIPartnerConfig.
            UIPartnerConfig.m_uCurSelPartnerIndex = (int)data.m_nIndex - 1;
            ShowOrHideList(true);
            UIList.Element element = null;
            // The single list line is created only once and reused on later redraws.
            if (m_chuanDaiList.m_ListElement.Count < 1)
            {
                element = m_chuanDaiList.AddLine(0, false, true, -1);
            }
            else
            {
                element = m_chuanDaiList.m_ListElement[0];
            }
            UIIcon[] icons = new UIIcon[4];
            UIImage[] selectImages = new UIImage[4];
            UIObject3D[] effects = new UIObject3D[4];
            UIText[] levelTexts = new UIText[4];
            UIText[] nameTexts = new UIText[4];
            UIImage[] hongDians = new UIImage[4];
            for (int i = 0; i < 4; i++)
            {
                strVal = "sp_" + i.ToString();
                icons[i] = (UIIcon)element.m_Collection.GetObject(strVal, UIObject.UIObjectType.Icon);
                strVal = "select_sp_" + i.ToString();
                selectImages[i] = (UIImage)element.m_Collection.GetObject(strVal, UIObject.UIObjectType.Image);
                strVal = "state_effect" + i.ToString();
                effects[i] = (UIObject3D)element.m_Collection.GetObject(strVal, UIObject.UIObjectType.Object3D);
                strVal = "itemlevel" + i.ToString();
                levelTexts[i] = (UIText)element.m_Collection.GetObject(strVal, UIObject.UIObjectType.Text);
                strVal = "item_name_" + i.ToString();
                nameTexts[i] = (UIText)element.m_Collection.GetObject(strVal, UIObject.UIObjectType.Text);
                strVal = "reddot_" + i.ToString();
                hongDians[i] = (UIImage)element.m_Collection.GetObject(strVal, UIObject.UIObjectType.Image);
                // Star images are looked up and hidden every redraw; only the first three star
                // positions have a three-star image.
                for (int j = 0; j < 5; j++)
                {
                    strVal = "starbgwu" + i.ToString() + j.ToString();
                    m_starWuImage[i][j] = (UIImage)element.m_Collection.GetObject(strVal, UIObject.UIObjectType.Image);
                    m_starWuImage[i][j].SetVisible(false);
                    if (j < 3)
                    {
                        strVal = "starbgsan" + i.ToString() + j.ToString();
                        m_starSanImage[i][j] = (UIImage)element.m_Collection.GetObject(strVal, UIObject.UIObjectType.Image);
                        m_starSanImage[i][j].SetVisible(false);
                    }
                }

                // Every slot is wiped first, so a slot whose data is missing below stays empty.
                effects[i].Destroy();
                selectImages[i].SetVisible(false);
                icons[i].UnLoad();
                levelTexts[i].SetText("");
                hongDians[i].SetVisible(false);
            }

            // The partner portrait and its quality frame come from the slot of type partner.
            UIImage imgPartner = (UIImage)element.m_Collection.GetObject("role_0", UIObject.UIObjectType.Image);
            UIImage imgPartnerColor = (UIImage)element.m_Collection.GetObject("select_role_0", UIObject.UIObjectType.Image);
            for (int i = 0; i < data.m_PosDataList.Count; ++i)
            {
                ItemEquipJinglian outer = this;
                // Declared inside the loop, so each slot position gets fresh delegates; the
                // filled-slot ones call ListOnIconClick, which reads the item from the clicked
                // icon's user data.
                UIManager.UICallBackDelegate delegate1 = null;
                UIManager.UICallBackDelegate delegate2 = null;
                UIManager.UICallBackDelegate delegate3 = null;
                UIManager.UICallBackDelegate delegate4 = null;
                // Copied to locals so the empty-slot delegates capture this slot's data and
                // formation index.
                FormationManager.FormationPosData DataNew = data.m_PosDataList[i];
                uint nIndex = data.m_nIndex;
                switch (DataNew.m_type)
                {
                    case FormationManager.FormationPosType.partner:
                        RolePartner.PartnerItem partner = RolePartner.GetPlayerPartner(DataNew.m_uuid);
                        if (partner != null)
                        {
                            imgPartner.Load(partner.m_Config.m_strIcon);
                            imgPartnerColor.Load("zhenrong_headkuang" + partner.m_Config.m_uQuality);
                        }
                        break;
                    case FormationManager.FormationPosType.weapon:
                        RoleItem.EquipItem weapon = RoleItem.GetPlayerEquip(DataNew.m_uuid);
                        if (weapon != null)
                        {
                            icons[0].LoadItem(weapon.m_Config, true);
                            icons[0].m_UserData = weapon;
                            UIIcon icon = icons[0];
                            if (delegate1 == null)
                            {
                                delegate1 = delegate ()
                                {
                                    outer.ListOnIconClick();
                                };
                            }
                            icon.m_pCallBack = delegate1;
                            nameTexts[0].SetText(GameCommon.GetQualityColor(weapon.m_Config.m_uQuality) + weapon.m_Config.m_strName);
                            // The star level is read from the first extra data entry and stays 0
                            // when there is none.
                            uint upstarLevel = 0;
                            if (weapon.m_exdata.Count > 0)
                            {
                                upstarLevel = weapon.m_exdata[0].upstarlevel;
                            }

                            uint maxStarLevel = ItemAllUpManage.getEeuipMaxShengXingLevel(weapon.m_Config.m_uID);
                            levelTexts[0].SetText(weapon.m_uLevel.ToString());

                            // Marks the slot holding the refined item and records its type for
                            // navigation and iconOnClick.
                            if (m_Item != null && weapon.m_uuid == m_Item.m_uuid)
                            {
                                selectImages[0].SetVisible(true);
                                m_item_posType = FormationManager.FormationPosType.weapon;
                            }

                            // Equipment with at least five possible stars uses the five-star row,
                            // three or four the three-star row, and fewer shows no stars. Example:
                            // max 5 with star level 2 lights the first two stars of the five-star
                            // row.
                            if (maxStarLevel >= 5)
                            {
                                for (int z = 0; z < maxStarLevel; z++)
                                {
                                    if (z < 5)
                                    {
                                        if (z < upstarLevel)
                                        {
                                            m_starWuImage[0][z].SetVisible(true);
                                            m_starWuImage[0][z].Load("uibattlearray_guwustar0");
                                        }
                                    }
                                }
                            }
                            else if (maxStarLevel >= 3)
                            {
                                for (int z = 0; z < maxStarLevel; z++)
                                {
                                    if (z < 3)
                                    {
                                        if (z < upstarLevel)
                                        {
                                            m_starSanImage[0][z].SetVisible(true);
                                            m_starSanImage[0][z].Load("uibattlearray_guwustar0");
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            nameTexts[0].SetText("");
                            UIIcon icon = icons[0];
                            if (delegate2 == null)
                            {
                                delegate2 = delegate ()
                                {
                                    outer.ListOnIconEmptyClick(DataNew, nIndex);
                                };
                            }
                            icon.m_pCallBack = delegate2;
                            // A red dot on an empty slot when RoleItem.HasHighQuality reports an
                            // item for that slot type.
                            hongDians[0].SetVisible(RoleItem.HasHighQuality(FormationManager.FormationPosType.weapon, 0, ""));
                        }

                        break;
                    case FormationManager.FormationPosType.body:
                        RoleItem.EquipItem body = RoleItem.GetPlayerEquip(DataNew.m_uuid);
                        if (body != null)
                        {
                            icons[1].LoadItem(body.m_Config, true);
                            icons[1].m_UserData = body;
                            UIIcon icon = icons[1];
                            if (delegate3 == null)
                            {
                                delegate3 = delegate ()
                                {
                                    outer.ListOnIconClick();
                                };
                            }
                            icon.m_pCallBack = delegate3;
                            nameTexts[1].SetText(GameCommon.GetQualityColor(body.m_Config.m_uQuality) + body.m_Config.m_strName);

                            uint upstarLevel = 0;
                            if (body.m_exdata.Count > 0)
                            {
                                upstarLevel = body.m_exdata[0].upstarlevel;
                            }

                            uint maxStarLevel = ItemAllUpManage.getEeuipMaxShengXingLevel(body.m_Config.m_uID);
                            levelTexts[1].SetText(body.m_uLevel.ToString());

                            if (m_Item != null && body.m_uuid == m_Item.m_uuid)
                            {
                                selectImages[1].SetVisible(true);
                                m_item_posType = FormationManager.FormationPosType.body;
                            }

                            if (maxStarLevel >= 5)
                            {
                                for (int z = 0; z < maxStarLevel; z++)
                                {
                                    if (z < 5)
                                    {
                                        if (z < upstarLevel)
                                        {
                                            m_starWuImage[1][z].SetVisible(true);
                                            m_starWuImage[1][z].Load("uibattlearray_guwustar0");
                                        }
                                    }
                                }
                            }
                            else if (maxStarLevel >= 3)
                            {
                                for (int z = 0; z < maxStarLevel; z++)
                                {
                                    if (z < 3)
                                    {
                                        if (z < upstarLevel)
                                        {
                                            m_starSanImage[1][z].SetVisible(true);
                                            m_starSanImage[1][z].Load("uibattlearray_guwustar0");
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            nameTexts[1].SetText("");
                            UIIcon icon = icons[1];
                            if (delegate4 == null)
                            {
                                delegate4 = delegate ()
                                {
                                    outer.ListOnIconEmptyClick(DataNew, nIndex);
                                };
                            }
                            icon.m_pCallBack = delegate4;
                            hongDians[1].SetVisible(RoleItem.HasHighQuality(FormationManager.FormationPosType.body, 0, ""));
                        }
                        break;
                    case FormationManager.FormationPosType.head:
                        RoleItem.EquipItem head = RoleItem.GetPlayerEquip(DataNew.m_uuid);
                        if (head != null)
                        {
                            icons[2].LoadItem(head.m_Config, true);
                            icons[2].m_UserData = head;
                            UIIcon icon = icons[2];
                            if (delegate1 == null)
                            {
                                delegate1 = delegate ()
                                {
                                    outer.ListOnIconClick();
                                };
                            }
                            icon.m_pCallBack = delegate1;
                            nameTexts[2].SetText(GameCommon.GetQualityColor(head.m_Config.m_uQuality) + head.m_Config.m_strName);
                            uint upstarLevel = 0;
                            if (head.m_exdata.Count > 0)
                            {
                                upstarLevel = head.m_exdata[0].upstarlevel;
                            }

                            uint maxStarLevel = ItemAllUpManage.getEeuipMaxShengXingLevel(head.m_Config.m_uID);
                            levelTexts[2].SetText(head.m_uLevel.ToString());

                            if (m_Item != null && head.m_uuid == m_Item.m_uuid)
                            {
                                selectImages[2].SetVisible(true);
                                m_item_posType = FormationManager.FormationPosType.head;
                            }

                            if (maxStarLevel >= 5)
                            {
                                for (int z = 0; z < maxStarLevel; z++)
                                {
                                    if (z < 5)
                                    {
                                        if (z < upstarLevel)
                                        {
                                            m_starWuImage[2][z].SetVisible(true);
                                            m_starWuImage[2][z].Load("uibattlearray_guwustar0");
                                        }
                                    }
                                }
                            }
                            else if (maxStarLevel >= 3)
                            {
                                for (int z = 0; z < maxStarLevel; z++)
                                {
                                    if (z < 3)
                                    {
                                        if (z < upstarLevel)
                                        {
                                            m_starSanImage[2][z].SetVisible(true);
                                            m_starSanImage[2][z].Load("uibattlearray_guwustar0");
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            nameTexts[2].SetText("");
                            UIIcon icon = icons[2];
                            if (delegate2 == null)
                            {
                                delegate2 = delegate ()
                                {
                                    outer.ListOnIconEmptyClick(DataNew, nIndex);
                                };
                            }
                            icon.m_pCallBack = delegate2;
                            hongDians[2].SetVisible(RoleItem.HasHighQuality(FormationManager.FormationPosType.head, 0, ""));
                        }
                        break;
                    case FormationManager.FormationPosType.gridle:
                        RoleItem.EquipItem gridle = RoleItem.GetPlayerEquip(DataNew.m_uuid);
                        if (gridle != null)
                        {
                            icons[3].LoadItem(gridle.m_Config, true);
                            icons[3].m_UserData = gridle;
                            UIIcon icon = icons[3];
                            if (delegate3 == null)
                            {
                                delegate3 = delegate ()
                                {
                                    outer.ListOnIconClick();
                                };
                            }
                            icon.m_pCallBack = delegate3;
                            nameTexts[3].SetText(GameCommon.GetQualityColor(gridle.m_Config.m_uQuality) + gridle.m_Config.m_strName);
                            uint upstarLevel = 0;
                            if (gridle.m_exdata.Count > 0)
                            {
                                upstarLevel = gridle.m_exdata[0].upstarlevel;
                            }

                            uint maxStarLevel = ItemAllUpManage.getEeuipMaxShengXingLevel(gridle.m_Config.m_uID);
                            levelTexts[3].SetText(gridle.m_uLevel.ToString());

                            if (m_Item != null && gridle.m_uuid == m_Item.m_uuid)
                            {
                                selectImages[3].SetVisible(true);
                                m_item_posType = FormationManager.FormationPosType.gridle;
                            }

                            if (maxStarLevel >= 5)
                            {
                                for (int z = 0; z < maxStarLevel; z++)
                                {
                                    if (z < 5)
                                    {
                                        if (z < upstarLevel)
                                        {
                                            m_starWuImage[3][z].SetVisible(true);
                                            m_starWuImage[3][z].Load("uibattlearray_guwustar0");
                                        }
                                    }
                                }
                            }
                            else if (maxStarLevel >= 3)
                            {
                                for (int z = 0; z < maxStarLevel; z++)
                                {
                                    if (z < 3)
                                    {
                                        if (z < upstarLevel)
                                        {
                                            m_starSanImage[3][z].SetVisible(true);
                                            m_starSanImage[3][z].Load("uibattlearray_guwustar0");
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            nameTexts[3].SetText("");
                            UIIcon icon = icons[3];
                            if (delegate4 == null)
                            {
                                delegate4 = delegate ()
                                {
                                    outer.ListOnIconEmptyClick(DataNew, nIndex);
                                };
                            }
                            icon.m_pCallBack = delegate4;
                            hongDians[3].SetVisible(RoleItem.HasHighQuality(FormationManager.FormationPosType.gridle, 0, ""));
                        }
                        break;
                }
            }

            // Re-marks the selected slot from m_item_posType, which also covers the empty layout
            // where no item matched above; subtracting 2 maps the weapon to gridle range onto slot
            // indices.
            if (m_item_posType >= FormationManager.FormationPosType.weapon && m_item_posType <= FormationManager.FormationPosType.gridle)
            {
                selectImages[(int)m_item_posType - 2].SetVisible(true);
            }
            // Stored zero-based; Up and Down add or subtract one from it.
            m_nIndex = (int)data.m_nIndex - 1;
        }
        else
        {
            ShowOrHideList(false);
            m_nIndex = -1;
        }

        // checkLastOrFirst runs after the list is shown, because ShowOrHideList makes both buttons
        // visible again.
        m_chuanDaiList.AdjustSize();

        checkLastOrFirst();
    }

    /// <summary>
    /// Shows or hides the list backgrounds and the Up and Down buttons; when showing, it also
    /// rebinds the buttons to UpOnclick and DownOnclick.
    /// </summary>
    internal void ShowOrHideList(bool visible)
    {
        UIImage pImage;
        pImage = (UIImage)m_uiPanel.GetObject("youcelist_bg", UIObject.UIObjectType.Image);
        UIImage pImageBG;
        pImageBG = (UIImage)m_uiPanel.GetObject("youcelist_bg1", UIObject.UIObjectType.Image);
        UIButton btnUp = (UIButton)m_uiPanel.GetObject("btnUp", UIObject.UIObjectType.Button);
        UIButton btnDown = (UIButton)m_uiPanel.GetObject("btnDown", UIObject.UIObjectType.Button);

        pImage.SetVisible(visible);
        pImageBG.SetVisible(visible);
        btnUp.SetVisible(visible);
        btnDown.SetVisible(visible);

        if (visible)
        {
            ItemEquipJinglian outer = this;
            btnUp.m_pCallBack = delegate ()
            {
                outer.UpOnclick();
            };
            btnDown.m_pCallBack = delegate ()
            {
                outer.DownOnclick();
            };
        }
    }

    /// <summary>
    /// Hides Up when no formation exists at m_nIndex + 1 and Down when none exists at m_nIndex - 1.
    /// </summary>
    void checkLastOrFirst()
    {
        UIButton btnUp = (UIButton)m_uiPanel.GetObject("btnUp", UIObject.UIObjectType.Button);
        UIButton btnDown = (UIButton)m_uiPanel.GetObject("btnDown", UIObject.UIObjectType.Button);

        FormationManager.PlayerFormationData data = FormationManager.GetFormationPosData(m_nIndex + 1);
        if (data == null)
        {
            btnUp.SetVisible(false);
        }

        data = FormationManager.GetFormationPosData(m_nIndex - 1);
        if (data == null)
        {
            btnDown.SetVisible(false);
        }
    }

    /// <summary>
    /// Opens the detail screen for the current item and closes this screen with false passed to
    /// Close; nothing happens without an item.
    /// </summary>
    void OnButtonShuXing()
    {
        if (m_Item != null)
        {
            IGameUI<ItemEquipDetail>.Instance(true).SetEquip(m_Item);
            IGameUI<ItemEquipJinglian>.Close(false);
        }
    }

    void OnButtonDaiDing()
    {
       
    }


    /// <summary>
    /// Sets the tab buttons: the attribute tab is disabled without an item, the refinement tab
    /// follows its open limit, and the star-up tab needs open limit 95 and the equipred module.
    /// </summary>
    internal void judgeShowBtn()
    {
        if (m_Item == null)
        {
            m_shuXing.Load("new_hs_youcebutton2", "new_hs_youcebutton2", "new_hs_youcebutton2");
            m_shuXing.SetState(2);
        }
        else
        {
            m_shuXing.Load("new_hs_youcebutton0", "new_hs_youcebutton1", "new_hs_youcebutton1");
            m_shuXing.SetState(0);
        }

        m_jiangLianText.SetVisible(true);
        // Opened: normal images and white label; not opened: greyed images and grey label, but the
        // button keeps its state.
        if (m_can_showQHJL)
        {
            if (OpenLimit.GetOpen((uint)OpenLimit.OPEN_TYPE.BAG_EQUIPEN_JINGLIAN))
            {
                m_jiangLian.Load("new_hs_youcebutton0", "new_hs_youcebutton1", "new_hs_youcebutton1");
                m_jiangLianText.SetDefaultColor(0xffffffff);
            }
            else
            {
                m_jiangLian.Load("new_hs_youcebutton3", "new_hs_youcebutton3", "new_hs_youcebutton3");
                m_jiangLianText.SetDefaultColor(0xff979797);
            }
        }
        else
        {
            m_jiangLian.Load("new_hs_youcebutton2", "new_hs_youcebutton2", "new_hs_youcebutton2");
            m_jiangLian.SetState(2);
            m_jiangLianText.SetVisible(false);
        }

        if (OpenLimit.GetOpen(95) && ModuleManager.GetModuleState(EModule.equipred))
        {
            m_shengXingText.SetVisible(true);
            m_shengXing.SetState(0);
        }
        else
        {
            m_shengXingText.SetVisible(false);
            m_shengXing.SetState(2);
        }
    }

    /// <summary>
    /// Redraws the attribute area with final values after a count-up, much like showEuipInfo, and
    /// then clears the pending target in m_name0; it does nothing when no target is pending.
    /// </summary>
    private void showItemShuXing()
    {
        uint fromIndex = 0;
        // The count-up target level; 0 means nothing is pending.
        uint userID = (uint)m_name0.m_UserData;
        if (userID == 0)
        {
            return;
        }

        UIObject3D arrow0 = (UIObject3D)m_uiPanel.GetObject("intensify_shengjijiantou0", UIObject.UIObjectType.Object3D);
        UIObject3D arrow1 = (UIObject3D)m_uiPanel.GetObject("intensify_shengjijiantou1", UIObject.UIObjectType.Object3D);
        UIObject3D arrow2 = (UIObject3D)m_uiPanel.GetObject("intensify_shengjijiantou2", UIObject.UIObjectType.Object3D);
        UIImage arrowImage0 = (UIImage)m_uiPanel.GetObject("intensify_shengjijiantouimage0", UIObject.UIObjectType.Image);
        UIImage arrowImage1 = (UIImage)m_uiPanel.GetObject("intensify_shengjijiantouimage1", UIObject.UIObjectType.Image);
        UIImage arrowImage2 = (UIImage)m_uiPanel.GetObject("intensify_shengjijiantouimage2", UIObject.UIObjectType.Image);

        string strKey = "";
        List<Item.AttrTemp> attrList = Item.GetAttributeListDesc(m_Item.m_Config.m_AttrBase, m_Item.m_Config.m_AttrJL, m_Item.m_uJLlevel, null, 0);
        if (attrList.Count >= 2)
        {
            m_name0.SetText("#ce9e6bb" + StringManager.GetString(attrList[0].m_strAttrName.ToUpper()));
            m_name1.SetText("#ce9e6bb" + StringManager.GetString(attrList[1].m_strAttrName.ToUpper()));
            fromIndex = 2;
            strKey = "txtattr0";
            UIText attrText0 = m_uiPanel.SetText(strKey, GameCommon.changeShuXin(attrList[0].m_fValue));
            strKey = "txtattr1";
            UIText attrText1 = m_uiPanel.SetText(strKey, GameCommon.changeShuXin(attrList[1].m_fValue));
            // Resets the user data of the value texts and undoes any enlarged font scale left by
            // ShuXingScale.
            attrText0.m_UserData = 0; attrText1.m_UserData = 0;
            attrText0.SetFontScale(1f);
            attrText1.SetFontScale(1f);
        }
        else if (attrList.Count >= 1)
        {
            m_name0.SetText("#ce9e6bb" + StringManager.GetString(attrList[0].m_strAttrName.ToUpper()));
            fromIndex = 1;
            strKey = "txtattr0";
            UIText attrText0 = m_uiPanel.SetText(strKey, GameCommon.changeShuXin(attrList[0].m_fValue));
            attrText0.m_UserData = 0;
            attrText0.SetFontScale(1f);
        }

        // Same maximum-level layout as in showEuipInfo.
        if (m_Item.m_uJLlevel >= ItemEquipJLExp.GetJLMaxLevel())
        {
            m_uiPanel.SetText("attrlvTips2MAX", StringManager.GetString("JINGLIAN_MAX"));

            uint uExp = ItemEquipJLExp.GetExp(m_Item.m_uJLlevel, m_Item.m_Config.m_uQuality);
            m_uiPanel.SetText("txtjinglian", StringManager.GetString("REDENVELOPE_7"));
            UIProgress prg = (UIProgress)m_uiPanel.GetObject("prgjinglian", UIObject.UIObjectType.Progress);
            prg.SetValue(1f);
            prg.SetVisible(true);

            UIImage imgProgress = (UIImage)m_uiPanel.GetObject("intensify_jindubg", UIObject.UIObjectType.Image);
            imgProgress.SetVisible(true);

            strKey = "shuxing_right0";
            m_uiPanel.SetText(strKey, "");

            strKey = "txtattradd0";
            m_uiPanel.SetText(strKey, "");

            strKey = "shuxing_right1";
            m_uiPanel.SetText(strKey, "");

            strKey = "txtattradd1";
            m_uiPanel.SetText(strKey, "");

            m_uiPanel.SetText("attrlvTips2", "");
            m_oneKeyJingLian.SetState(2);
            arrow0.SetVisible(false);
            arrow1.SetVisible(false);
            arrow2.SetVisible(false);
            arrowImage0.SetVisible(false);
            arrowImage1.SetVisible(false);
            arrowImage2.SetVisible(false);
        }
        else
        {
            arrow0.SetVisible(true);
            arrow1.SetVisible(true);
            arrow2.SetVisible(true);
            arrowImage0.SetVisible(true);
            arrowImage1.SetVisible(true);
            arrowImage2.SetVisible(true);
            m_oneKeyJingLian.SetState(0);

            UIText nextLevelText = m_uiPanel.SetText("attrlvTips2", "#cffd700" + (m_Item.m_uJLlevel + 1).ToString() + StringManager.GetString("JINGLIANJIE"));

            attrList = Item.GetAttributeListDesc(m_Item.m_Config.m_AttrBase, m_Item.m_Config.m_AttrJL, m_Item.m_uJLlevel + 1, null, 0);
            if (attrList.Count >= 2)
            {   
                strKey = "txtattradd0";
                UIText nextAttrText0 = m_uiPanel.SetText(strKey, GameCommon.changeShuXin(attrList[0].m_fValue));
                xPos = nextAttrText0.m_fInitX + 30;
                yPos = nextAttrText0.m_fInitY - 27;

                strKey = "txtattradd1";
                UIText nextAttrText1 = m_uiPanel.SetText(strKey, GameCommon.changeShuXin(attrList[1].m_fValue));
                xPos1 = nextAttrText1.m_fInitX + 30;
                yPos1 = nextAttrText1.m_fInitY - 27;

                if (fromIndex == 1)
                {
                    strKey = "txtattr1";
                    string str = GameCommon.changeShuXin(attrList[1].m_fValue);
                    if (str.Contains("%"))
                    {
                        // The zero placeholder carries the same colour prefix as the name labels.
                        str = "#ce9e6bb0%";
                    }
                    else
                    {
                        str = "#ce9e6bb0";
                    }
                    m_uiPanel.SetText(strKey, str);
                }
            }
            else if (attrList.Count >= 1)
            {
                strKey = "txtattradd0";
                UIText nextAttrText0 = m_uiPanel.SetText(strKey, GameCommon.changeShuXin(attrList[0].m_fValue));
                xPos = nextAttrText0.m_fInitX + 140;
                yPos = nextAttrText0.m_fInitY - 27;
            }

            uint uExp = ItemEquipJLExp.GetExp(m_Item.m_uJLlevel + 1, m_Item.m_Config.m_uQuality);
            m_uiPanel.SetText("txtjinglian", m_Item.m_uJLexp.ToString() + "/" + uExp);
            UIProgress prg = (UIProgress)m_uiPanel.GetObject("prgjinglian", UIObject.UIObjectType.Progress);
            prg.SetValue((float)m_Item.m_uJLexp / uExp);
        }

        // Clearing the target makes later calls return early until a new level-up sets it.
        m_name0.m_UserData = 0u;
    }

    /// <summary>
    /// Counts the first two attribute values up from level - 1 to level with a pulse. The 0.5 s
    /// timer does nothing for the first 0.2 s; from 0.3 s to 0.15 s left the font grows from 1 to
    /// 1.5, then shrinks back to 1; at zero showItemShuXing draws the final values. Runs only while
    /// the same item is shown.
    /// </summary>
    private void ShuXingScale()
    {
        if (m_SuoFangTime > 0 && m_Item != null && m_Item.m_uuid == m_uuidSuoFan)
        {
            // Uses Unity's frame delta, not GameRoot.m_fTimeSinceLastFrame like the other timers.
            m_SuoFangTime -= Time.deltaTime;
            if (m_SuoFangTime < 0)
            {
                m_SuoFangTime = 0.0f;
            }

            float temp = 1.0f;
            string str = "";
            if (m_SuoFangTime < 0.3f && m_SuoFangTime > 0.15f)
            {
                temp = 1.0f + ((0.3f - m_SuoFangTime) / 0.15f) * 0.5f;
            }
            else if (m_SuoFangTime < 0.15f && m_SuoFangTime > 0.0f)
            {
                // Example: 0.075 s left gives a scale of 1 + 0.5 * 0.5 = 1.25.
                temp = 1.0f + ((m_SuoFangTime) / 0.15f) * 0.5f;
            }
            else if (m_SuoFangTime <= 0)
            {
                // At zero the final values are drawn once and the uuid is cleared so the method
                // stops running.
                m_uuidSuoFan = "";
                showItemShuXing();
            }

            // Only the pulse phase updates the numbers; the leading 0.2 s leaves the old values
            // untouched.
            if(temp > 1.0f)
            {
                float add0 = 0;
                int fromIndex = 0;
                uint userID = (uint)m_name0.m_UserData;

                if (userID == 0)
                {
                    return;
                }

                float item_old0 = 0; float item_new0 = 0;
                UIText attrText0 = null;
                float item_old1 = 0; float item_new1 = 0;
                UIText attrText1 = null;
                str = "txtattr0";
                attrText0 = (UIText)m_uiPanel.GetObject(str, UIObject.UIObjectType.Text);
                str = "txtattr1";
                attrText1 = (UIText)m_uiPanel.GetObject(str, UIObject.UIObjectType.Text);

                // The target level is at least 1 here, so level minus one cannot wrap.
                List<Item.AttrTemp> attrList = Item.GetAttributeListDesc(m_Item.m_Config.m_AttrBase, m_Item.m_Config.m_AttrJL, userID - 1, null, 0);
                if (attrList.Count >= 2)
                {
                    fromIndex = 2;
                    item_old0 = attrList[0].m_fValue;
                    item_old1 = attrList[1].m_fValue;
                }
                else if (attrList.Count >= 1)
                {
                    fromIndex = 1;
                    item_old0 = attrList[0].m_fValue;
                }

                attrList = Item.GetAttributeListDesc(m_Item.m_Config.m_AttrBase, m_Item.m_Config.m_AttrJL, userID, null, 0);
                if (attrList.Count >= 2)
                {
                    item_new0 = attrList[0].m_fValue;
                    item_new1 = attrList[1].m_fValue;
                }
                else if (attrList.Count >= 1)
                {
                    item_new0 = attrList[0].m_fValue;
                }

                // Only attributes that increased are animated; the second attribute's old and new
                // values stay 0 when it does not exist.
                add0 = item_new0 - item_old0;
                if (add0 > 0)
                {
                    // Interpolated over the 0.3 s pulse. Example: 100 to 130 with 0.15 s left
                    // shows 100 + 0.5 * 30 = 115.
                    float value = (float)(item_old0 + (1.0f - (m_SuoFangTime / 0.3f)) * add0);
                    attrText0.SetFontScale(temp);
                    str = GameCommon.changeShuXin(item_new0);
                    // Percentage values are shown at their final value at once, because the
                    // count-up passes whole numbers to changeShuXin.
                    if (str.Contains("%"))
                    {
                        attrText0.SetText(GameCommon.changeShuXin(item_new0));
                    }
                    else
                    {
                        attrText0.SetText(GameCommon.changeShuXin((uint)value));
                    }
                }

                float add1 = item_new1 - item_old1;
                if (add1 > 0)
                {
                    float value = (float)(item_old1 + (1.0f - (m_SuoFangTime / 0.3f)) * add1);
                    attrText1.SetFontScale(temp);
                    str = GameCommon.changeShuXin(item_new1);
                    if (str.Contains("%"))
                    {
                        attrText1.SetText(GameCommon.changeShuXin(item_new1));
                    }
                    else
                    {
                        attrText1.SetText(GameCommon.changeShuXin((uint)value));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Callback of the last floating message: starts the count-up only if the item that levelled up
    /// is still the one shown.
    /// </summary>
    void ShuXingMoveOver(string uuid)
    {
        if (m_Item != null && uuid == m_Item.m_uuid)
        {
            m_uuidSuoFan = uuid;
            // 0.2 s of waiting plus the 0.3 s pulse that ShuXingScale plays.
            m_SuoFangTime = 0.3f + 0.2f;
        }
    }
}

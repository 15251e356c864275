/*
 * Drives a treasure evolution screen: it shows a chosen treasure, the treasure it would become
 * with a predicted strengthen level and attributes, and, after a successful evolution, the newly
 * created treasure. Evolution targets come from a string table parsed once in OnCreate into
 * m_jingHuaTable, and the evolve button carries its diamond cost in its user data. setData leads
 * to showEuipInfo, which fills the first two widget columns and binds the up/down buttons to
 * neighbours in the sorted list. OnClickJingHua sends CS_FabaoUpColor, and the reply handler
 * registered for message 5391 switches the screen to the third column. The tab buttons hand the
 * current or new item to the strengthen, refine or detail screens and close this one.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 
/// 精华法宝界面，玩家的装备精华，企使用次界面
/// 
/// </summary>
class ItemFaoBaoJingHua : IGameUI<ItemFaoBaoJingHua>
{
    /// <summary>
    /// Root panel built in OnCreate; every widget lookup below goes through it, so it must exist
    /// before any other method runs.
    /// </summary>
    internal UIPanel m_uiPanel = null;
    /// <summary>
    /// Treasure shown in column 0 and sent in the evolve request; null means nothing is selected,
    /// and the success handler clears it after an evolution.
    /// </summary>
    internal RoleItem.FabaoItem m_Item = null;
    private UIButton m_qianHua = null;//强化
    private UIButton m_jiangLian = null;//精炼
    private UIButton m_jingHua = null;//进化
    private UIButton m_shuXing = null;//属性
    private UIButton m_daiDing = null;//待定

    private UIText m_qianHuaText = null;
    private UIText m_jiangLianText = null;//精炼
    private UIText m_jingHuaText = null;//进化
    private UIText m_shuXingText = null;//属性
    private UIText m_daiDingText = null;//待定

    /// <summary>
    /// Placeholder icon shown only by showEmptyItemInfo; clicking it opens the same picker as
    /// clicking an item icon.
    /// </summary>
    private UIIcon m_addIcon = null;

    /// <summary>
    /// Guide effects looked up and loaded only in showEmptyItemInfo; showEuipInfo destroys them and
    /// sets them back to null once a real item is shown.
    /// </summary>
    private UIObject3D m_yinDao_1 = null;
    private UIObject3D m_yinDao_2 = null;

    /// <summary>
    /// Red dot on the refine tab, shown when RoleItem.CheckEnergyJingLian reports true for the
    /// current item.
    /// </summary>
    private UIImage m_jingLianRed = null;

    private UIObject3D m_item_back_Obj = null;

    /// <summary>
    /// Each widget array below has one slot per column: slot 0 is the current item, slot 1 the
    /// predicted evolution result, and slot 2 the item created by a successful evolution.
    /// </summary>
    private UIIcon[] m_itemIcon = new UIIcon[3];
    private UIText[] m_itemGaiZaoTips = new UIText[3];
    private UIText[] m_itemGaiZaoShuXing0 = new UIText[3];
    private UIText[] m_itemGaiZaoShuXingText0 = new UIText[3];
    private UIText[] m_itemGaiZaoShuXing1 = new UIText[3];
    private UIText[] m_itemGaiZaoShuXingText1 = new UIText[3];
    private UIText[] m_itemJingLianTips = new UIText[3];
    private UIText[] m_itemJingLianShuXing0 = new UIText[3];
    private UIText[] m_itemJingLianShuXingText0 = new UIText[3];
    private UIText[] m_itemJingLianShuXing1 = new UIText[3];
    private UIText[] m_itemJingLianShuXingText1 = new UIText[3];
    private UIText[] m_itemName = new UIText[3];

    /// <summary>
    /// Maps a source treasure config id (boxed int) to the config id it evolves into (boxed uint),
    /// filled from the FABAO_JINHUA_0 string.
    /// </summary>
    private Hashtable m_jingHuaTable = new Hashtable();

    /// <summary>
    /// Evolve button; its m_UserData holds the diamond cost as a boxed uint, set in showEuipInfo
    /// and read back by OnClickJingHua.
    /// </summary>
    private UIButton m_jinHuaBtn = null;
    private UIText m_castText = null;
    private UIText m_jinHuaBtnText = null;
    private UIImage m_castImage = null;
    /// <summary>
    /// Paging buttons for the two-column layout; their user data holds the neighbouring treasure,
    /// set by bindFaBaoUpOrDown.
    /// </summary>
    private UIButton m_up = null;
    private UIButton m_down = null;
    /// <summary>
    /// Paging buttons for the single new-item layout, bound to the same neighbours as m_up and
    /// m_down.
    /// </summary>
    private UIButton m_up1 = null;
    private UIButton m_down1 = null;
    /// <summary>
    /// Treasures offered for paging and for the picker, rebuilt by SortEquip: items in a formation
    /// first, then the rest.
    /// </summary>
    private List<RoleItem.FabaoItem> m_fabaolist = new List<RoleItem.FabaoItem>();

    /// <summary>
    /// 记录当前应该显示的lcell的个数
    /// </summary>
    private ItemFaoBaoJingHua_UiType m_showUi_type = ItemFaoBaoJingHua_UiType.ItemFaoBaoJingHua_UiType_0;
    /// <summary>
    /// Set by ShowNewFaBaoUI to the treasure returned by the server and cleared by showEuipInfo;
    /// while set, the strengthen and refine tabs open this item instead of m_Item.
    /// </summary>
    internal RoleItem.FabaoItem m_ItemNew = null;//新法宝
    /// <summary>
    /// Success effect object; the previous one is destroyed before a new one is loaded, so at most
    /// one is held at a time.
    /// </summary>
    private UIObject3D m_success = null;

    /// <summary>
    /// Cleared by judgeShowBtn when the current item's equip position is "expfabao"; nothing in
    /// this class sets it back to true.
    /// </summary>
    private bool m_can_showQHJL = true;//可以显示强化精炼按钮
    #region 基本功能

    /// <summary>
    /// Builds the panel, wires the buttons, registers the server reply handler, parses the
    /// evolution table and builds the paging list; no item is shown until setData or
    /// showEmptyItemInfo is called.
    /// </summary>
    protected override void OnCreate()
    {
        // 预加载
        m_uiPanel = UIManager.CreatePanel("ui/itemfaobaojinghua.xml"); 

        //returned btn
        UIButton pCloseBtn = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        // The close button is optional in the layout, so the callback is attached only when it is
        // found.
        if (pCloseBtn != null)
        {
            pCloseBtn.m_pCallBack = OnClickClose;
        }

        //强化
        m_qianHua = m_uiPanel.SetCallBack("btnpartnerlist", OnButtonQianghuaUi, UIObject.UIObjectType.Button) as UIButton;
        m_jiangLian = m_uiPanel.SetCallBack("btnpartnerchips", OnButtonJingLianUi, UIObject.UIObjectType.Button) as UIButton;
        m_jingHua = m_uiPanel.SetCallBack("btnpartnerjinghua", OnButtonJingHua, UIObject.UIObjectType.Button) as UIButton;
        m_shuXing = m_uiPanel.SetCallBack("btn_shuxing", OnButtonShuXing, UIObject.UIObjectType.Button) as UIButton;
        m_daiDing = m_uiPanel.SetCallBack("btn_daiding0", OnButtonDaiDing, UIObject.UIObjectType.Button) as UIButton;
        m_qianHuaText = m_uiPanel.GetObject("txtpartnergz", UIObject.UIObjectType.Text) as UIText;
        m_jiangLianText = m_uiPanel.GetObject("txtpartnerhbjl", UIObject.UIObjectType.Text) as UIText;
        m_jingHuaText = m_uiPanel.GetObject("txtpartnerhbjh", UIObject.UIObjectType.Text) as UIText;
        m_shuXingText = m_uiPanel.GetObject("txtpartnersx", UIObject.UIObjectType.Text) as UIText;
        m_daiDingText = m_uiPanel.GetObject("txtpartnerhbdd0", UIObject.UIObjectType.Text) as UIText;
        m_jingLianRed = m_uiPanel.GetObject("reddot", UIObject.UIObjectType.Image) as UIImage;
        // The red dot starts hidden and is shown later only by showEuipInfo or judgeShowBtn.
        m_jingLianRed.SetVisible(false);


        //精华
        m_jinHuaBtn = m_uiPanel.SetCallBack("jinhua", OnClickJingHua, UIObject.UIObjectType.Button) as UIButton;
        m_castText = m_uiPanel.GetObject("yuanbaotext", UIObject.UIObjectType.Text) as UIText;
        m_jinHuaBtnText = m_uiPanel.GetObject("txtjinhua", UIObject.UIObjectType.Text) as UIText;
        m_castImage = m_uiPanel.GetObject("yuanbao", UIObject.UIObjectType.Image) as UIImage;
       
        m_up = m_uiPanel.SetCallBack("btnUp", OnClickJingHua, UIObject.UIObjectType.Button) as UIButton;
        m_down = m_uiPanel.SetCallBack("btnDown", OnClickJingHua, UIObject.UIObjectType.Button) as UIButton;

        // SetCallBack attached OnClickJingHua to these buttons, but assigning m_pCallBack here
        // replaces it, so the arrows page through m_fabaolist instead of evolving.
        m_up.m_pCallBack = UpOnclick;
        m_down.m_pCallBack = DownOnclick;
      
        m_up1 = m_uiPanel.SetCallBack("btnUp1", OnClickJingHua, UIObject.UIObjectType.Button) as UIButton;
        m_down1 = m_uiPanel.SetCallBack("btnDown1", OnClickJingHua, UIObject.UIObjectType.Button) as UIButton;

        // Same replacement for the second pair of arrows used in the new-item layout.
        m_up1.m_pCallBack = UpOnclick;
        m_down1.m_pCallBack = DownOnclick;

        m_uiPanel.SetCallBack("btn_backmain", OnButtonMain, UIObject.UIObjectType.TypeMax);
        RegEvent(EventManager.EventType.MoneyChange, OnRefreshMoney);

        // Replies to the evolve request arrive here; the handler reads the error code and the uuid
        // of the resulting treasure.
        Network.Register(5391, OnUpdateFabaoUpColorRetUpdateResult);

        m_item_back_Obj = m_uiPanel.GetObject("item_back_obj", UIObject.UIObjectType.Object3D) as UIObject3D;
        m_item_back_Obj.LoadUIEffect(95, 0);

        m_addIcon = m_uiPanel.GetObject("icon_additem", UIObject.UIObjectType.Icon) as UIIcon;
        m_addIcon.SetVisible(false);

        m_uiPanel.SetCallBack("btn_backmain", OnButtonMain, UIObject.UIObjectType.TypeMax);

        string str = "";
        // Binds the three columns by suffixing the index to each widget name, for example
        // "itemicon0" to "itemicon2"; every name must exist in the layout, because later code
        // calls methods on these entries without null checks.
        for (int i = 0; i < 3; i++)
        {
            str = "itemicon" + i.ToString();
            m_itemIcon[i] = m_uiPanel.GetObject(str, UIObject.UIObjectType.Icon) as UIIcon;
            str = "itemGaiZao" + i.ToString();
            m_itemGaiZaoTips[i] = m_uiPanel.GetObject(str, UIObject.UIObjectType.Text) as UIText;
            str = "itemGaiZao_fshuxing" + i.ToString();
            m_itemGaiZaoShuXing0[i] = m_uiPanel.GetObject(str, UIObject.UIObjectType.Text) as UIText;
            str = "itemGaiZao_fshuxingText" + i.ToString();
            m_itemGaiZaoShuXingText0[i] = m_uiPanel.GetObject(str, UIObject.UIObjectType.Text) as UIText;
            str = "itemGaiZao_sshuxing" + i.ToString();
            m_itemGaiZaoShuXing1[i] = m_uiPanel.GetObject(str, UIObject.UIObjectType.Text) as UIText;
            str = "itemGaiZao_sshuxingText" + i.ToString();
            m_itemGaiZaoShuXingText1[i] = m_uiPanel.GetObject(str, UIObject.UIObjectType.Text) as UIText;

            str = "itemJingLian" + i.ToString();
            m_itemJingLianTips[i] = m_uiPanel.GetObject(str, UIObject.UIObjectType.Text) as UIText;
            str = "itemJingLian_fshuxing" + i.ToString();
            m_itemJingLianShuXing0[i] = m_uiPanel.GetObject(str, UIObject.UIObjectType.Text) as UIText;
            str = "itemJingLian_fshuxingText" + i.ToString();
            m_itemJingLianShuXingText0[i] = m_uiPanel.GetObject(str, UIObject.UIObjectType.Text) as UIText;
            str = "itemJingLian_sshuxing" + i.ToString();
            m_itemJingLianShuXing1[i] = m_uiPanel.GetObject(str, UIObject.UIObjectType.Text) as UIText;
            str = "itemJingLian_sshuxingText" + i.ToString();
            m_itemJingLianShuXingText1[i] = m_uiPanel.GetObject(str, UIObject.UIObjectType.Text) as UIText;

            str = "itemName" + i.ToString();
            m_itemName[i] = m_uiPanel.GetObject(str, UIObject.UIObjectType.Text) as UIText;
        }

        // The table is cleared before parsing, so entries cannot pile up from earlier runs of this
        // method.
        m_jingHuaTable.Clear();
        string config =StringManager.GetString("FABAO_JINHUA_0");
        // An empty config string leaves the table empty, and then showEuipInfo never draws column
        // 1.
        if (config.Length > 0)
        {
            // Expected format is semicolon-separated pairs, each written as key-value with a
            // single dash; a pair without a dash throws IndexOutOfRangeException, a non-numeric
            // part throws FormatException, and a repeated key makes Hashtable.Add throw
            // ArgumentException.
            string[] allConfig = config.Split(';');
            for (int i = 0; i < allConfig.Length; i++)
            {
                string[] keyValue = allConfig[i].Split('-');
                m_jingHuaTable.Add(Convert.ToInt32(keyValue[0]), Convert.ToUInt32(keyValue[1]));
            }
        }


        // The list is built here so that the picker opened from an item icon already has content.
        SortEquip();

        List<UIMoneyInfoList.MoneyType> typeList = new List<UIMoneyInfoList.MoneyType>();
        typeList.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
        typeList.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        typeList.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        typeList.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);

        // Shows level, ZDL, money and diamond counters at the given offset, then attaches that bar
        // to this panel.
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(typeList, 250.0f, -5.0f);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
    }
   
    /// <summary>
    /// Destroys the panel and with it the widgets the fields point to.
    /// </summary>
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// Goes back through the skip history, excluding the main screen, and then closes this UI.
    /// </summary>
    private void OnClickClose()
    {
        GameUIManager.skipBackExcludeMain();
        IGameUI<ItemFaoBaoJingHua>.Close();
    }

    internal void OnRefreshMoney()
    {

    }
    /// <summary>
    /// Clears all skip data, closes this UI and then the other non-main screens, ending at the main
    /// screen.
    /// </summary>
    void OnButtonMain()
    {
        GameUIManager.ClearAllSkipData();
        IGameUI<ItemFaoBaoJingHua>.Close();
        GameUIManager.ClearExcludeMain();
    }
    #endregion

    /// <summary>
    /// Empty state: plays the two guide effects, shows the add icon, hides all three columns and
    /// the arrows, and marks the evolve tab as the active one.
    /// </summary>
    internal void showEmptyItemInfo()
    {
        m_yinDao_1 = m_uiPanel.GetObject("yindao_1", UIObject.UIObjectType.Object3D) as UIObject3D;
        m_yinDao_2 = m_uiPanel.GetObject("yindao_2", UIObject.UIObjectType.Object3D) as UIObject3D;

        m_yinDao_2.LoadUIEffect(37, 0);
        m_yinDao_1.LoadUIEffect(36, 0);
        m_addIcon.SetVisible(true);
        m_addIcon.m_pCallBack = iconOnClick;
        m_qianHua.SetState(UIButton.STATE.ENABLE);
        m_jiangLian.SetState(UIButton.STATE.ENABLE);
        m_jingHua.SetState(UIButton.STATE.DISABLE);
        // Hiding column 1 sets the layout state to 0 and hides the evolve button and its cost.
        ShowOrHideItemAllObject(0, false);
        ShowOrHideItemAllObject(1, false);
        ShowOrHideItemAllObject(2, false); 
        m_up.SetVisible(false);
        m_down.SetVisible(false);
        m_up1.SetVisible(false);
        m_down1.SetVisible(false);

        // Runs with m_Item possibly null, in which case the attribute tab is greyed out and
        // disabled.
        judgeShowBtn();
    }


    /// <summary>
    /// Entry point for showing a treasure; a null item is stored and nothing is redrawn, otherwise
    /// the screen is rebuilt through OnButtonJingHua.
    /// </summary>
    internal void setData(RoleItem.FabaoItem item)
    {
        m_Item = item;
        if (m_Item == null)
        {
            return;
        }

        else
        {
            OnButtonJingHua();
        }
    }
   
    /// <summary>
    /// 强化
    /// </summary>
    void OnButtonQianghuaUi()
    {      
        m_qianHua.SetState(UIButton.STATE.DISABLE);
        m_jiangLian.SetState(UIButton.STATE.ENABLE);
        m_jingHua.SetState(UIButton.STATE.ENABLE);

        // After an evolution the new item replaces m_Item; if m_ItemNew is null while the state is
        // 2, m_Item becomes null and the strengthen screen opens empty.
        if (m_showUi_type == ItemFaoBaoJingHua_UiType.ItemFaoBaoJingHua_UiType_2 ||
            m_ItemNew!=null)
        {
            m_Item = m_ItemNew;
        }
        
        if (m_Item != null)
        {
            IGameUI<ItemFabaoQianghua>.Instance().setData(m_Item, 0f, true);
        }
        else
        {
            IGameUI<ItemFabaoQianghua>.Instance().showEmptyItemInfo();
        }
        IGameUI<ItemFaoBaoJingHua>.Close();
    }

  

    /// <summary>
    /// Redraws the evolve view only when an item is set; otherwise the tabs stay as they were.
    /// </summary>
    private void OnButtonJingHua()
    {
        if (m_Item != null)
        {
            m_qianHua.SetState(UIButton.STATE.ENABLE);
            m_jiangLian.SetState(UIButton.STATE.ENABLE);
            m_jingHua.SetState(UIButton.STATE.DISABLE);
            showEuipInfo();
        }
    }

    //精炼
    private void OnButtonJingLianUi()
    {
        // When the level or VIP check for feature 33 returns false, this method returns before
        // changing any tab or closing.
        if (OpenLimit.TipsLevelOrVipInsufficient(33) == false)
        {
            return;
        }

        m_qianHua.SetState(UIButton.STATE.ENABLE);
        m_jiangLian.SetState(UIButton.STATE.DISABLE);
        m_jingHua.SetState(UIButton.STATE.ENABLE);


        // Same rule as the strengthen tab: the newly created item takes over from m_Item when one
        // exists or the layout is in state 2.
        if (m_showUi_type == ItemFaoBaoJingHua_UiType.ItemFaoBaoJingHua_UiType_2 ||
            m_ItemNew != null)
        {
            m_Item = m_ItemNew;
        }
        
        if (m_Item != null)
        {
            IGameUI<ItemFabaoJinglian>.Instance().setData(m_Item, 0f, true);
        }
        else
        {
            IGameUI<ItemFabaoJinglian>.Instance().showEmptyItemInfo();
        }
        IGameUI<ItemFaoBaoJingHua>.Close();
    }

    /// <summary>
    /// Fills column 0 from m_Item and column 1 from its evolution target, computes the diamond
    /// cost, and rebinds the paging arrows; m_Item must be non-null.
    /// </summary>
    void showEuipInfo()
    {
        // Clearing the new item here means the tabs go back to using m_Item after any redraw.
        m_ItemNew = null;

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

        m_addIcon.SetVisible(false);

        if (RoleItem.CheckEnergyJingLian(m_Item.m_uuid) == true)
        {
            m_jingLianRed.SetVisible(true);
        }
        else
        {
            m_jingLianRed.SetVisible(false);

        }


        // Order matters: column 1 shown last among the visible ones sets state 1 and shows the
        // evolve button; hiding column 2 does not change the state.
        ShowOrHideItemAllObject(0, true);
        ShowOrHideItemAllObject(1, true);
        ShowOrHideItemAllObject(2, false);

        m_up.SetVisible(true);
        m_down.SetVisible(true);
        m_up1.SetVisible(false);
        m_down1.SetVisible(false);
      
        m_itemIcon[0].LoadItem(m_Item.m_Config, true);
        m_itemIcon[0].m_pCallBack = ItemIconClick;
        m_itemName[0].SetText(GameCommon.GetQualityColor(m_Item.m_Config.m_uQuality) + m_Item.m_Config.m_strName);
        m_itemGaiZaoTips[0].SetText(StringManager.GetString("DAZAOLEVEL") + ":" + string.Format(StringManager.GetString("LEVEL_JI"), m_Item.m_uLevel));

        // Strengthen attributes are requested for level minus one; with two or more entries the
        // first two fill both rows, with one the second row is hidden, and with none the rows keep
        // their earlier text.
        List<Item.AttrTemp> attributList = Item.GetAttributeListDesc(m_Item.m_Config.m_AttrBase, m_Item.m_Config.m_AttrQH, (m_Item.m_uLevel - 1), null, 0);
        if (attributList.Count >= 2) //两个属性
        {
            m_itemGaiZaoShuXing0[0].SetText(StringManager.GetString(attributList[0].m_strAttrName.ToUpper()));
            m_itemGaiZaoShuXingText0[0].SetText("+" + GameCommon.changeShuXin(attributList[0].m_fValue));
            m_itemGaiZaoShuXing1[0].SetText(StringManager.GetString(attributList[1].m_strAttrName.ToUpper()));
            m_itemGaiZaoShuXingText1[0].SetText("+" + GameCommon.changeShuXin(attributList[1].m_fValue));
        }
        else if (attributList.Count >= 1) //一个属性
        {
            m_itemGaiZaoShuXing0[0].SetText(StringManager.GetString(attributList[0].m_strAttrName.ToUpper()));
            m_itemGaiZaoShuXingText0[0].SetText("+" + GameCommon.changeShuXin(attributList[0].m_fValue));
            m_itemGaiZaoShuXing1[0].SetVisible(false);
            m_itemGaiZaoShuXingText1[0].SetVisible(false);
        }
       
        m_itemJingLianTips[0].SetText(StringManager.GetString("JINGLIANLEVEL") + ":" + m_Item.m_uJLlevel + StringManager.GetString("JINGLIANJIE"));
        // Refine attributes use the refine level directly; when that yields no entries, the names
        // from level plus one are shown with +0 values, which needs at least two entries at that
        // level.
        attributList = Item.GetAttributeListDesc(null, m_Item.m_Config.m_AttrJL, m_Item.m_uJLlevel, null, 0);
        if (attributList.Count >= 2) //两个属性
        {
            m_itemJingLianShuXing0[0].SetText(StringManager.GetString(attributList[0].m_strAttrName.ToUpper()));
            m_itemJingLianShuXingText0[0].SetText("+" + GameCommon.changeShuXin(attributList[0].m_fValue));
            m_itemJingLianShuXing1[0].SetText(StringManager.GetString(attributList[1].m_strAttrName.ToUpper()));
            m_itemJingLianShuXingText1[0].SetText("+" + GameCommon.changeShuXin(attributList[1].m_fValue));
        }
        else if (attributList.Count >= 1) //一个属性
        {
            m_itemJingLianShuXing0[0].SetText(StringManager.GetString(attributList[0].m_strAttrName.ToUpper()));
            m_itemJingLianShuXingText0[0].SetText("+" + GameCommon.changeShuXin(attributList[0].m_fValue));
            m_itemJingLianShuXing1[0].SetVisible(false);
            m_itemJingLianShuXingText1[0].SetVisible(false);
        }
        else
        {
            attributList = Item.GetAttributeListDesc(null, m_Item.m_Config.m_AttrJL, m_Item.m_uJLlevel + 1, null, 0);
            m_itemJingLianShuXing0[0].SetText(StringManager.GetString(attributList[0].m_strAttrName.ToUpper()));
            m_itemJingLianShuXingText0[0].SetText("+0");
            m_itemJingLianShuXing1[0].SetText(StringManager.GetString(attributList[1].m_strAttrName.ToUpper()));
            m_itemJingLianShuXingText1[0].SetText("+0");
        }

        // The current treasure's config id is looked up in the evolution table, and without an
        // entry the result column is not drawn. The value is
        // stored boxed as uint, so it is unboxed as uint and the key is looked up as int, matching
        // how the pairs were added.
        object idValue = m_jingHuaTable[(int)m_Item.m_Config.m_uID];
        if (idValue == null)
        {
            return;
        }
        uint id = (uint)idValue;
        ItemFabao.Config itemConfig = ItemFabao.GetFabao(id);
        if (itemConfig == null)
        {
            return;
        }

        // Column 1 shows the target config with a predicted strengthen level, while the refine
        // level is carried over unchanged from the current item.
        m_itemIcon[1].LoadItem(itemConfig, true);
        m_itemName[1].SetText(GameCommon.GetQualityColor(itemConfig.m_uQuality) + itemConfig.m_strName);
        // If the total experience covers every level up to the maximum, the loop below never
        // breaks and the predicted level stays at the maximum.
        uint maxLevel = ItemFabaoQHExp.GetQHMaxLevel();
        uint newLevel = maxLevel;

        // Total experience is the current partial experience plus the cost of each level reached
        // at the old quality; for example level 2 with 30 spare, 100 for level 1 and 200 for level
        // 2 gives 330.
        uint exp = m_Item.m_uExp;
        for (uint i = 1; i <= m_Item.m_uLevel; i++)
        {
            exp += ItemFabaoQHExp.GetExp(i, m_Item.m_Config.m_uQuality);
        }

        uint newExp = 0;
        // Adds the new quality's per-level cost until it exceeds the total; with 150 and 300 the
        // sum is 150 at level 1 and 450 at level 2, which exceeds 330, so the predicted level is
        // 1.
        for (uint i = 1; i <= maxLevel; i++)
        {
            newExp += ItemFabaoQHExp.GetExp(i, itemConfig.m_uQuality);
            if (newExp > exp)
            {
                newLevel = i - 1;
                break;
            }
        }
        m_itemGaiZaoTips[1].SetText(StringManager.GetString("DAZAOLEVEL") + ":" + string.Format(StringManager.GetString("LEVEL_JI"), newLevel));

     
        attributList = Item.GetAttributeListDesc(itemConfig.m_AttrBase, itemConfig.m_AttrQH, (newLevel - 1), null, 0);
        if (attributList.Count >= 2) //两个属性
        {
            m_itemGaiZaoShuXing0[1].SetText(StringManager.GetString(attributList[0].m_strAttrName.ToUpper()));
            m_itemGaiZaoShuXingText0[1].SetText("+" + GameCommon.changeShuXin(attributList[0].m_fValue));
            m_itemGaiZaoShuXing1[1].SetText(StringManager.GetString(attributList[1].m_strAttrName.ToUpper()));
            m_itemGaiZaoShuXingText1[1].SetText("+" + GameCommon.changeShuXin(attributList[1].m_fValue));
        }
        else if (attributList.Count >= 1) //一个属性
        {
            m_itemGaiZaoShuXing0[1].SetText(StringManager.GetString(attributList[0].m_strAttrName.ToUpper()));
            m_itemGaiZaoShuXingText0[1].SetText("+" + GameCommon.changeShuXin(attributList[0].m_fValue));
            m_itemGaiZaoShuXing1[1].SetVisible(false);
            m_itemGaiZaoShuXingText1[1].SetVisible(false);
        }
        

        // The refine tip repeats the current refine level, while the attributes come from the
        // target config's refine table at that level.
        m_itemJingLianTips[1].SetText(StringManager.GetString("JINGLIANLEVEL") + ":" + m_Item.m_uJLlevel + StringManager.GetString("JINGLIANJIE"));
        attributList = Item.GetAttributeListDesc(null, itemConfig.m_AttrJL, m_Item.m_uJLlevel, null, 0);
        if (attributList.Count >= 2) //两个属性
        {
            m_itemJingLianShuXing0[1].SetText(StringManager.GetString(attributList[0].m_strAttrName.ToUpper()));
            m_itemJingLianShuXingText0[1].SetText("+" + GameCommon.changeShuXin(attributList[0].m_fValue));
            m_itemJingLianShuXing1[1].SetText(StringManager.GetString(attributList[1].m_strAttrName.ToUpper()));
            m_itemJingLianShuXingText1[1].SetText("+" + GameCommon.changeShuXin(attributList[1].m_fValue));
        }
        else if (attributList.Count >= 1) //一个属性
        {
            m_itemJingLianShuXing0[1].SetText(StringManager.GetString(attributList[0].m_strAttrName.ToUpper()));
            m_itemJingLianShuXingText0[1].SetText("+" + GameCommon.changeShuXin(attributList[0].m_fValue));
            m_itemJingLianShuXing1[1].SetVisible(false);
            m_itemJingLianShuXingText1[1].SetVisible(false);
        }
        else
        {
            attributList = Item.GetAttributeListDesc(null, itemConfig.m_AttrJL, m_Item.m_uJLlevel + 1, null, 0);
            m_itemJingLianShuXing0[1].SetText(StringManager.GetString(attributList[0].m_strAttrName.ToUpper()));
            m_itemJingLianShuXingText0[1].SetText("+0");
            m_itemJingLianShuXing1[1].SetText(StringManager.GetString(attributList[1].m_strAttrName.ToUpper()));
            m_itemJingLianShuXingText1[1].SetText("+0");
        }

        uint JingHuaCostCount = 0;
        uint JingHuaFaBaoChipCount = 1;
        // The chip count starts at 1 and adds the quality-indexed entry for each refine level
        // below the current one; a refine level of 0 or 1 skips the loop.
        for (uint i = 1; i < m_Item.m_uJLlevel; i++)
        {
            ItemFabaoJLExp.Config config = ItemFabaoJLExp.GetExp(i);
            if (config != null)
            {
                JingHuaFaBaoChipCount += config.m_Fabao[m_Item.m_Config.m_uQuality - 2];

            }
        }
        // Cost is 550 per chip; for example refine level 3 with entries 2 and 4 gives 7 chips and
        // a cost of 3850, and with no entries the cost is 550.
        JingHuaCostCount = 550 * JingHuaFaBaoChipCount;

        m_castText.SetText("X" + JingHuaCostCount.ToString());
        // Stored as a boxed uint, which OnClickJingHua unboxes as uint, so the type must stay
        // uint.
        m_jinHuaBtn.m_UserData = JingHuaCostCount;

        // Needs m_Item to be in m_fabaolist; if it is not, the arrows keep whatever neighbours
        // they had before.
        bindFaBaoUpOrDown(false);

        // judgeShowBtn may enable the evolve tab, so it is disabled again afterwards to keep the
        // current tab shown as selected.
        judgeShowBtn();
        m_jingHua.SetState(UIButton.STATE.DISABLE);
    }

    /// <summary>
    /// Rebuilds m_fabaolist from the role's treasures, keeping only quality 5 and skipping the
    /// "expfabao" equip position.
    /// </summary>
    void SortEquip()
    {
        m_fabaolist.Clear();
        List<RoleItem.FabaoItem> fabaoFormation = new List<RoleItem.FabaoItem>();
        List<RoleItem.FabaoItem> fabaoNoFormation = new List<RoleItem.FabaoItem>();



        foreach (RoleItem.FabaoItem item in RoleItem.m_ListFabaoItem)
        {
            if (item.m_Config.m_strEquipPos == "expfabao" || item.m_Config.m_uQuality != 5)
            {
                continue;
            }
            if (FormationManager.IfFaBaoOnFormation(item.m_uuid) == false)
            {
                fabaoNoFormation.Add(item);
            }
            else
            {
                fabaoFormation.Add(item);
            }
        }
        // The two groups are sorted separately and appended formation-first, so formation items
        // always come before the others.
        fabaoNoFormation.Sort(GameCommon.SortFunction);
        fabaoFormation.Sort(GameCommon.SortFunction);
        m_fabaolist.AddRange(fabaoFormation);
        m_fabaolist.AddRange(fabaoNoFormation);
    }
    private void iconOnClick()
    {
        ItemIconClick();
    }

    /// <summary>
    /// Toggles every widget of one column and, as a side effect, updates the layout state and the
    /// evolve button: column 2 shown gives state 2, column 1 shown gives state 1, column 1 hidden
    /// gives state 0, and other calls leave the state alone.
    /// </summary>
    private void ShowOrHideItemAllObject(int idx, bool visible)
    {
        m_itemIcon[idx].SetVisible(visible);
        m_itemGaiZaoTips[idx].SetVisible(visible);
        m_itemGaiZaoShuXing0[idx].SetVisible(visible);
        m_itemGaiZaoShuXingText0[idx].SetVisible(visible);
        m_itemGaiZaoShuXing1[idx].SetVisible(visible);
        m_itemGaiZaoShuXingText1[idx].SetVisible(visible);

        m_itemJingLianTips[idx].SetVisible(visible);
        m_itemJingLianShuXing0[idx].SetVisible(visible);
        m_itemJingLianShuXingText0[idx].SetVisible(visible);
        m_itemJingLianShuXing1[idx].SetVisible(visible);
        m_itemJingLianShuXingText1[idx].SetVisible(visible);

        m_itemName[idx].SetVisible(visible);

        if (idx == 2 && visible == true)
        {
            setJingHuaBtnVisible(false);
            m_showUi_type = ItemFaoBaoJingHua_UiType.ItemFaoBaoJingHua_UiType_2;
        }
        else if(idx == 1 && visible == true)
        {
            setJingHuaBtnVisible(true);
            m_showUi_type = ItemFaoBaoJingHua_UiType.ItemFaoBaoJingHua_UiType_1;
        }
        else if (idx == 1 && visible == false)
        {
            setJingHuaBtnVisible(false);
            m_showUi_type = ItemFaoBaoJingHua_UiType.ItemFaoBaoJingHua_UiType_0;
        }
    }

    private void setJingHuaBtnVisible(bool visible)
    {
        m_jinHuaBtn.SetVisible(visible);//精华按钮
        m_castText.SetVisible(visible);//数值
        m_jinHuaBtnText.SetVisible(visible);//文字 精华法宝(前)
        m_castImage.SetVisible(visible);//元宝
    }
    /// <summary>
    /// The cost comes from the clicked button's user data, so this only works for a sender whose
    /// m_UserData holds a boxed uint.
    /// </summary>
    private void OnClickJingHua()
    {
        uint cost = (uint)UIManager.m_pSender.m_UserData;

        // When the cost is higher than the diamond balance, the charge box opens and no request is
        // sent.
        if (cost > RoleInfo.m_uDiamond)
        {
            PayManager.ShowChargeBox();
            return;
        }

        bool isHave = FormationManager.IfFaBaoOnFormation(m_Item.m_uuid);

        //当前是否带在身上
        if (isHave)
        {
            string[] buttonText = new string[2]
                       { StringManager.GetString("OK"),
                         StringManager.GetString("CANCEL")
                        };
            IGameUI<UIMessageBox>.Instance().ShowMessageBox(StringManager.GetString("FABAO_JINHUA_1"), buttonText, JinHuaCallBack);
        }
        else
        {
            SeverJinHua();
        }                          
    }

    /// <summary>
    /// Index 0 is the first button, OK, in the array built above; any other index cancels.
    /// </summary>
    void JinHuaCallBack(int btnIdnex)
    {
        if (btnIdnex == 0)
        {
            SeverJinHua();
        }
    }

    /// <summary>
    /// Sends only the treasure uuid; the result arrives in OnUpdateFabaoUpColorRetUpdateResult.
    /// </summary>
    private void SeverJinHua()
    {
        CS_FabaoUpColor kPacket = new CS_FabaoUpColor();
        kPacket.fabaouuid = m_Item.m_uuid;
        Network.Send(kPacket);
    }

    private void OnUpdateFabaoUpColorRetUpdateResult(GaldevioPacket p)
    {
        SC_FabaoUpColorRet ret = new SC_FabaoUpColorRet(p);
        if (ret != null)
        {
            // On success the arrows are rebound before SortEquip and before m_Item is cleared, so
            // neighbours are found in the list that still holds the evolved treasure.
            if (ret.errorcode == 0)
            {
                bindFaBaoUpOrDown(true);
                SortEquip();
                ShowNewFaBaoUI(ret.fabaouuid);
                m_Item = null;
                TipsManage.ShowTips(StringManager.GetString("EQUIP_SHENGXING_11"));

                if (m_success != null)
                {
                    m_success.Destroy();
                    m_success = null;
                }

                AudioManager.Play("audio/yinxiao_wupinshengji.wav.audio");

                // The success effect is looked up again each time because the earlier object was
                // destroyed above.
                m_success = m_uiPanel.GetObject("success", UIObject.UIObjectType.Object3D) as UIObject3D;
                m_success.LoadUIEffect(75, 0);
            }
            else
            {
                // A code-specific text is looked up first; a result equal to the key itself is
                // treated as missing and replaced by the generic FABAO_JINHUA_ERROR text.
                string  ErrorInfo = StringManager.GetString("FABAO_JINHUA_ERROR_" +ret.errorcode);
                if (ErrorInfo == ("FABAO_JINHUA_ERROR_" + ret.errorcode))
                {
                    //先未知的错误码
                    ErrorInfo = StringManager.GetString("FABAO_JINHUA_ERROR");
                }
                TipsManage.ShowTips(ErrorInfo);
            }
        }
    }

    

    /// <summary>
    /// Switches to the single-column layout: hiding column 1 sets state 0, then showing column 2
    /// sets state 2 and hides the evolve button.
    /// </summary>
    void ShowNewFaBaoUI(string fabaouuid)
    {
        ShowOrHideItemAllObject(0, false);
        ShowOrHideItemAllObject(1, false);
        ShowOrHideItemAllObject(2, true);
        m_up.SetVisible(false);
        m_down.SetVisible(false);
        m_up1.SetVisible(true);
        m_down1.SetVisible(true);

        // If the uuid is not found, the layout switches anyway but column 2 keeps its earlier
        // content and m_ItemNew stays unchanged.
        RoleItem.FabaoItem item = RoleItem.GetPlayerFaBao(fabaouuid);

        if (item != null)
        {
            m_ItemNew = item;
            m_itemIcon[2].LoadItem(item.m_Config, true);
            m_itemIcon[2].m_pCallBack = ItemIconClick;
            m_itemName[2].SetText(GameCommon.GetQualityColor(item.m_Config.m_uQuality) + item.m_Config.m_strName);
            m_itemGaiZaoTips[2].SetText(StringManager.GetString("DAZAOLEVEL") + ":" + string.Format(StringManager.GetString("LEVEL_JI"), item.m_uLevel));

            // Column 2 follows the same attribute rules as column 0: one entry hides the second
            // row, no refine entries show the next level's names with +0.
            List<Item.AttrTemp> attributList = Item.GetAttributeListDesc(item.m_Config.m_AttrBase, item.m_Config.m_AttrQH, (item.m_uLevel - 1), null, 0);
            if (attributList.Count >= 2) //两个属性
            {
                m_itemGaiZaoShuXing0[2].SetText(StringManager.GetString(attributList[0].m_strAttrName.ToUpper()));
                m_itemGaiZaoShuXingText0[2].SetText("+" + GameCommon.changeShuXin(attributList[0].m_fValue));
                m_itemGaiZaoShuXing1[2].SetText(StringManager.GetString(attributList[1].m_strAttrName.ToUpper()));
                m_itemGaiZaoShuXingText1[2].SetText("+" + GameCommon.changeShuXin(attributList[1].m_fValue));
            }
            else if (attributList.Count >= 1) //一个属性
            {
                m_itemGaiZaoShuXing0[2].SetText(StringManager.GetString(attributList[0].m_strAttrName.ToUpper()));
                m_itemGaiZaoShuXingText0[2].SetText("+" + GameCommon.changeShuXin(attributList[0].m_fValue));
                m_itemGaiZaoShuXing1[2].SetVisible(false);
                m_itemGaiZaoShuXingText1[2].SetVisible(false);
            }          

            m_itemJingLianTips[2].SetText(StringManager.GetString("JINGLIANLEVEL") + ":" + item.m_uJLlevel + StringManager.GetString("JINGLIANJIE"));
            attributList = Item.GetAttributeListDesc(null, item.m_Config.m_AttrJL, item.m_uJLlevel, null, 0);
            if (attributList.Count >= 2) //两个属性
            {
                m_itemJingLianShuXing0[2].SetText(StringManager.GetString(attributList[0].m_strAttrName.ToUpper()));
                m_itemJingLianShuXingText0[2].SetText("+" + GameCommon.changeShuXin(attributList[0].m_fValue));
                m_itemJingLianShuXing1[2].SetText(StringManager.GetString(attributList[1].m_strAttrName.ToUpper()));
                m_itemJingLianShuXingText1[2].SetText("+" + GameCommon.changeShuXin(attributList[1].m_fValue));
            }
            else if (attributList.Count >= 1) //一个属性
            {
                m_itemJingLianShuXing0[2].SetText(StringManager.GetString(attributList[0].m_strAttrName.ToUpper()));
                m_itemJingLianShuXingText0[2].SetText("+" + GameCommon.changeShuXin(attributList[0].m_fValue));
                m_itemJingLianShuXing1[2].SetVisible(false);
                m_itemJingLianShuXingText1[2].SetVisible(false);
            }
            else
            {
                attributList = Item.GetAttributeListDesc(null, item.m_Config.m_AttrJL, item.m_uJLlevel + 1, null, 0);
                m_itemJingLianShuXing0[2].SetText(StringManager.GetString(attributList[0].m_strAttrName.ToUpper()));
                m_itemJingLianShuXingText0[2].SetText("+0");
                m_itemJingLianShuXing1[2].SetText(StringManager.GetString(attributList[1].m_strAttrName.ToUpper()));
                m_itemJingLianShuXingText1[2].SetText("+0");
            }
        }
    }

    /// <summary>
    /// Hands the sorted treasure list to the picker screen; addEnergy accepts a chosen item and
    /// shows it through setData.
    /// </summary>
    private void ItemIconClick()
    {
        IGameUI<UICheckEnergy>.Instance().setMyEnergyData(m_fabaolist);
    }

    internal void addEnergy(RoleItem.FabaoItem data)
    {
        if (data != null)
        {
            setData(data);
        }
    }

    /// <summary>
    /// The neighbour comes from the button's user data, set by bindFaBaoUpOrDown; a null value
    /// leaves the screen unchanged.
    /// </summary>
    void UpOnclick()
    {
        RoleItem.FabaoItem data = (RoleItem.FabaoItem)UIManager.m_pSender.m_UserData;
        if (data != null)
        {
            setData(data);
        }
    }

    void DownOnclick()
    {
        RoleItem.FabaoItem data = (RoleItem.FabaoItem)UIManager.m_pSender.m_UserData;
        if (data != null)
        {
            setData(data);
        }
    }

    /// <summary>
    /// Binds up to the next treasure and down to the previous one around m_Item; for a list A, B, C
    /// with C current, up wraps to A and down gets B, and with A current, up gets B and down wraps
    /// to C. When m_Item is the only entry, the wrap loops find nothing and the old bindings stay.
    /// </summary>
    void bindFaBaoUpOrDown(bool isJinHuaSuccess)
    {
        for (int i = 0; i < m_fabaolist.Count; i++)
        {
            // Matching is by uuid, so m_Item must be non-null when this runs.
            if (m_fabaolist[i].m_uuid == m_Item.m_uuid)
            {
                if (i + 1 < m_fabaolist.Count)
                {
                    m_up.m_UserData = m_fabaolist[i + 1];
                    m_up1.m_UserData = m_fabaolist[i + 1];
                }
                else//在下一项溢出时，从第一项开始绑定
                {
                    for (int k = 0; k < m_fabaolist.Count; k++)
                    {
                        if (m_fabaolist[k].m_uuid != m_Item.m_uuid)
                        {
                            m_up.m_UserData = m_fabaolist[k];
                            m_up1.m_UserData = m_fabaolist[k];
                            break;
                        }
                    }
                }
                break;
            }
        }

        for (int i = 0; i < m_fabaolist.Count; i++)
        {
            if (m_fabaolist[i].m_uuid == m_Item.m_uuid)
            {
                if (i - 1 >= 0)
                {
                    m_down.m_UserData = m_fabaolist[i - 1];
                    m_down1.m_UserData = m_fabaolist[i - 1];
                }
                else//在上一项溢出时，从最后一项开始绑定
                {
                    for (int k = m_fabaolist.Count - 1; k >= 0; k--)
                    {
                        if (m_fabaolist[k].m_uuid != m_Item.m_uuid)
                        {
                            m_down.m_UserData = m_fabaolist[k];
                            m_down1.m_UserData = m_fabaolist[k];
                            break;
                        }
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Sets skin and state of the attribute, strengthen, refine and evolve tabs from m_Item, the
    /// "expfabao" flag and the open checks for features 33 and 53.
    /// </summary>
    internal void judgeShowBtn()
    {
        if (m_Item != null && m_Item.m_Config.m_strEquipPos == "expfabao") 
        {
            m_can_showQHJL = false;
        }

        // Without an item the attribute tab is greyed out and disabled, because OnButtonShuXing
        // needs an item.
        if (m_Item == null)
        {
            m_shuXing.Load("new_hs_youcebutton2", "new_hs_youcebutton2", "new_hs_youcebutton2");
            m_shuXing.SetState(UIButton.STATE.DISABLE);
        }
        else
        {
            m_shuXing.Load("new_hs_youcebutton0", "new_hs_youcebutton1", "new_hs_youcebutton1");
            m_shuXing.SetState(UIButton.STATE.ENABLE);
        }

        if (m_can_showQHJL)
        { m_qianHua.SetVisible(true);
            m_qianHuaText.SetVisible(true);
        }
        else
        {
            m_qianHua.Load("new_hs_youcebutton2", "new_hs_youcebutton2", "new_hs_youcebutton2");
            m_qianHua.SetState(UIButton.STATE.DISABLE);
            m_qianHuaText.SetVisible(false);
        }
        m_jiangLianText.SetVisible(true);
        if (m_can_showQHJL)
        {
            // Refine uses the same feature id 33 that OnButtonJingLianUi checks before opening;
            // when it is closed the tab gets the grey-text skin but stays clickable.
            if (OpenLimit.GetOpen(33))
            {
                m_jiangLian.Load("new_hs_youcebutton0", "new_hs_youcebutton1", "new_hs_youcebutton1");
                m_jiangLianText.SetDefaultColor(uint.MaxValue);//(255<<24)+(255<<16)+(255<<8)+255
                if (m_Item != null && RoleItem.CheckEnergyJingLian(m_Item.m_uuid) == true)
                {
                    m_jingLianRed.SetVisible(true);
                }
            }
            else
            {
                m_jiangLian.Load("new_hs_youcebutton3", "new_hs_youcebutton3", "new_hs_youcebutton3");
                m_jiangLianText.SetDefaultColor(0xFF979797);
            }
        }
        else
        { 
               m_jiangLian.Load("new_hs_youcebutton2", "new_hs_youcebutton2", "new_hs_youcebutton2");
                 m_jiangLian.SetState(UIButton.STATE.DISABLE);
            m_jiangLianText.SetVisible(false);
        }

        if (m_can_showQHJL)
        {
            if (OpenLimit.GetOpen(53))
            {
                m_jingHua.Load("new_hs_youcebutton0", "new_hs_youcebutton1", "new_hs_youcebutton1");
                m_jingHuaText.SetVisible(true);
                m_jingHua.SetState(UIButton.STATE.ENABLE);
                // Only a quality 5 item keeps the normal evolve skin; any other item or no item
                // gets the greyed skin while the button stays enabled.
                if (m_Item != null && m_Item.m_Config.m_uQuality == 5)
                {
                }
                else
                {
                    m_jingHua.Load("new_hs_youcebutton2", "new_hs_youcebutton2", "new_hs_youcebutton2");
                }

            }
            else
            {
                m_jingHua.Load("new_hs_youcebutton2", "new_hs_youcebutton2", "new_hs_youcebutton2");
                m_jingHuaText.SetVisible(false);
            }
        }
        else
        {
            m_jingHua.Load("new_hs_youcebutton2", "new_hs_youcebutton2", "new_hs_youcebutton2");
            m_jingHuaText.SetVisible(false);
            m_jingHua.SetState(UIButton.STATE.DISABLE);
        }
    }

    /// <summary>
    /// Opens the detail screen for the current item and closes this one; does nothing when no item
    /// is set.
    /// </summary>
    private void OnButtonShuXing()
    {
        if (m_Item != null)
        {
            IGameUI<ItemFabaoDetail>.Instance().SetFabao(m_Item);
            IGameUI<ItemFaoBaoJingHua>.Close();
        }
    }

    private void OnButtonDaiDing()
    {

    }
}

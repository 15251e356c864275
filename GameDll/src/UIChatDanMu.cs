using UnityEngine;
using System;

internal class UIChatDanMu : IGameUI<UIChatDanMu>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uichatdanmu.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uichatdanmu.xml is error");
            // The same log-and-return is used when the panel itself fails to load, so both
            // failures look alike in the log.
            return;
        }
		m_close = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
		m_list0 = (UIList)m_uiPanel.GetObject("list0", UIObject.UIObjectType.List);
		m_list1 = (UIList)m_uiPanel.GetObject("list1", UIObject.UIObjectType.List);
		m_btn0 = (UIButton)m_uiPanel.GetObject("richang", UIObject.UIObjectType.Button);
		m_btn1 = (UIButton)m_uiPanel.GetObject("biaoqing", UIObject.UIObjectType.Button);

        m_text0 = (UIImage)m_uiPanel.GetObject("danmu_A", UIObject.UIObjectType.Image);
        m_text00 = (UIButton)m_uiPanel.GetObject("img_xuanzbgA", UIObject.UIObjectType.Button);

        m_text1 = (UIImage)m_uiPanel.GetObject("danmu_C", UIObject.UIObjectType.Image);
        m_text11 = (UIButton)m_uiPanel.GetObject("img_xuanzbgC", UIObject.UIObjectType.Button);

        m_send = (UIButton)m_uiPanel.GetObject("send", UIObject.UIObjectType.Button);
		m_edit = (UIEdit)m_uiPanel.GetObject("editChat", UIObject.UIObjectType.Edit);
        m_closeDaMu = (UIButton)m_uiPanel.GetObject("closeDanMu", UIObject.UIObjectType.Button);
        m_sendText = (UIText)m_uiPanel.GetObject("sendtext", UIObject.UIObjectType.Text);

        m_firstTipsImage = (UIImage)m_uiPanel.GetObject("firsttipsbackimage", UIObject.UIObjectType.Image);
        m_firstTipsText = (UIText)m_uiPanel.GetObject("firsttipstext", UIObject.UIObjectType.Text);

		// Only these controls are checked; m_text00, m_text11, m_sendText and the two first-use
		// tip controls are used later without a null check, so the layout file must define them.
		if (m_close == null || m_list0 == null || m_list1 == null ||m_btn0 == null || m_btn1 == null || m_text0 == null ||m_text1 ==null
		    || m_send == null || m_edit == null || m_closeDaMu == null)
		{
			Debug.Log("ui/uichatdanmu.xml is error");
			return;
		}
		// Each button is bound to its handler here; clickable text and face entries get their
		// handlers later, when the lists are filled.
		m_close.m_pCallBack = new UIManager.UICallBackDelegate(OnClickClose);
		m_btn0.m_pCallBack = new UIManager.UICallBackDelegate(OnRiChangBtnClick);
		m_btn1.m_pCallBack = new UIManager.UICallBackDelegate(OnChatImageBtnClick);
        m_text00.m_pCallBack = new UIManager.UICallBackDelegate(OnSizeBtnClick);
        m_text11.m_pCallBack = new UIManager.UICallBackDelegate(OnColorBtnClick);
		m_send.m_pCallBack = new UIManager.UICallBackDelegate(OnSendClick);
		m_closeDaMu.m_pCallBack = new UIManager.UICallBackDelegate(OnCloseDaMuClick);
		// Opening on the phrase tab clears and fills list0 and marks m_btn0 as selected, so the
		// panel never starts with both lists empty.
		OnRiChangBtnClick();

        // These four calls bring the size icon, colour icon, on/off icon and send-button label in
        // line with the stored settings and any running cooldown.
        setChatDanMuSize();
        setChatDanMuColor();
        showCloseTips();
        setLeftTime();

        // The tips start visible. On the first open the flag is still false, so they stay shown
        // and the flag is saved; on every later open the flag is true and they are hidden.
        if (ConfigManager.m_UserData.m_firstUseChatDanMu)
        {
            m_firstTipsImage.SetVisible(false);
            m_firstTipsText.SetVisible(false);
        }
        else
        {
            ConfigManager.m_UserData.m_firstUseChatDanMu = true;
            ConfigManager.WriteUserData();
        }

    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        if (m_leftTime > 0f)
        {
            m_addTime += GameRoot.m_fTimeSinceLastFrame;
            if (m_addTime >= 1f)
            {
                m_leftTime--;
                setLeftTime();
                // Subtracting 1 rather than zeroing keeps the leftover fraction, so frame timing
                // does not stretch the countdown.
                m_addTime--;
            }
        }
    }

    void OnClickClose()
    {
        Close();
    }

    void OnRiChangBtnClick()
    {
        m_btn0.SetState(2);
        m_btn1.SetState(0);

        m_list0.Clear();
        m_list1.Clear();

        m_list0.SetVisible(true);
        m_list1.SetVisible(false);
        CreatRiChangList();
    }

    void OnChatImageBtnClick()
    {
        m_btn0.SetState(0);
        m_btn1.SetState(2);

        m_list0.Clear();
        m_list1.Clear();

        m_list0.SetVisible(false);
        m_list1.SetVisible(true);

        CreatChatImageList();
    }

    void OnSizeBtnClick()
    {
        if (IGameUI<UIChatDanMuSetSize>.Instance(false) != null)
        {
            IGameUI<UIChatDanMuSetSize>.Instance(false).openUi();
        }
        else
        {
            IGameUI<UIChatDanMuSetSize>.Instance(true);
        }
    }

    void OnColorBtnClick()
    {
        if (IGameUI<UIChatDanMuSetColor>.Instance(false) != null)
        {
            IGameUI<UIChatDanMuSetColor>.Instance(false).openUi();
        }
        else
        {
            IGameUI<UIChatDanMuSetColor>.Instance(true);
        }
    }

    void OnCloseDaMuClick()
    {
        ChatManage.SetChatDanMuVisible();
        showCloseTips();
    }

    void showCloseTips()
    {
        if (ConfigManager.m_UserData.m_chatDanMu == true)
        {
            m_closeDaMu.Load("danmu_open","danmu_open","danmu_open");
        }
        else
        {
            m_closeDaMu.Load("danmu_close", "danmu_close", "danmu_close");
        }
    }

    void OnSendClick()
	{
        if (m_edit.m_strInput == null || m_edit.m_strInput.Trim().Length < 1)
        {
            TipsManage.ShowTips(StringManager.GetString("DANMU_TIPS0"), 2f, false);
            return;
        }

		// A trimmed, non-empty input whose rendered width is under 3 gets the CHAT_FEIFAZIFU tip
		// instead of being sent.
		if (m_edit.m_Text.m_fRenderWidth < 3 && m_edit.m_strInput.Trim().Length > 0)
		{
            TipsManage.ShowTips(StringManager.GetString("CHAT_FEIFAZIFU"), 2f, false);
            return;
		}

        // The cost comes from the colour currently chosen in ChatManage. If no colour data is
        // found, the send is dropped silently with no tip.
        ChatDanMuColorData data = ChatManage.GetDanMuColorData(ChatManage.m_colorDanMu);
        if (data == null)
        {
            return;
        }

        // Too few diamonds opens the charge box rather than a tip, and nothing is sent.
        if (RoleInfo.m_uDiamond < data.m_cost)
        {
            PayManager.ShowChargeBox();
            return;
        }

        // Builds the message as quality colour, 【name】, then size id, colour id and trimmed text
        // joined by '&'. For example, size 2, colour 1 and input " hi " give "…【Name】 &2&1&hi".
        string str = GameCommon.GetQualityColor(RoleInfo.m_uQuality) + "【" + RoleInfo.m_strName + "】 &" + ConfigManager.m_UserData.m_danMuSizeId.ToString() + "&" + ConfigManager.m_UserData.m_danMuColorId.ToString()
            + "&" + m_edit.m_strInput.Trim();
        // The panel does not check the cooldown here; it only shows it through setLeftTime's
        // button state. The reply arrives later through ShendChatInfoResult.
        Network.Send(new CS_ChatRequest() { channeltype = 13u, chatstring = str, colorid = ChatManage.m_colorDanMu });
    }

    internal void ShendChatInfoResult(ChatInfo info)
    {
        TipsManage.ShowTips(StringManager.GetString("DANMU_SENDSUCCESS"), 2f, false);
        m_edit.SetText("");

        m_leftTime = 3f;
        m_addTime = 0f;
        setLeftTime();
    }

    void CreatRiChangList()
    {
        // Adds one line from template 0 and wires every object in it as a UIText, so every object
        // in that template must be a UIText phrase.
        UIList.Element ele = m_list0.AddLine(0, false, true, -1);
        if (ele != null)
        {
            for (int i = 0;i < ele.m_Collection.m_ListObject.Count;i++)
            {
                UIText phraseText = (UIText)ele.m_Collection.m_ListObject[i];
                if (phraseText != null)
                {
                    phraseText.m_pCallBack = new UIManager.UICallBackDelegate(RiChangTextOnClick);
                }
            }
        }
        m_list0.AdjustSize();
        // Scrolling is turned off after AdjustSize because the phrase list is a single fixed line.
        m_list0.m_bRollEnable = false;
    }

    void RiChangTextOnClick()
    {
        UIText senderText = (UIText)UIManager.m_pSender;
        if (senderText == null || m_edit == null )
        {
            return;
        }

        m_edit.SetText(senderText.m_strText);
    }

    void CreatChatImageList()
    {
        // Makes ceil(count / 10) lines of ten slots. For example, 23 faces give 3 lines; on the
        // last line slots 0–2 hold faces 20–22 and slots 3–9 stay untouched.
        int animCount = FaceAnim.m_FaceAnim.Length;
        for (int lineIndex = 0; lineIndex < (animCount % 10 == 0 ? animCount / 10 : animCount / 10 + 1); lineIndex++)
        {
            UIList.Element ele = m_list1.AddLine(0, false, true, -1);
            for (int i = 0; i < 10; i++)
            {
                uint animIndex = (uint)(lineIndex * 10 + i);
                UIText faceText = (UIText)ele.m_Collection.GetObject("image" + i, UIObject.UIObjectType.Text);
                // The index check skips the unused slots on the last line; slots with no "image"
                // object, or with no face config, are also skipped.
                if (faceText != null && animIndex <= (animCount - 1) )
                {
                    FaceAnim.Config config = FaceAnim.GetAnim(animIndex);
                    if (config == null)
                    {
                        continue;
                    }
                    faceText.m_UserData = animIndex;
                    // config is declared inside the loop body, so each delegate captures its own
                    // face rather than the last one.
                    faceText.m_pCallBack = delegate() { iconOnClick(config); };
                    faceText.SetText("#" + config.m_uID);
                }
            }
        }
        m_list1.AdjustSize();
    }

    void iconOnClick(FaceAnim.Config config)
    {
        if (config == null)
        {
            return;
        }

        // Appends the face code "#id" to the current input. If the result reaches m_uLength, the
        // click is ignored without a tip.
        string str = m_edit.m_strInput + "#" + config.m_uID;
        if (str.Length < m_edit.m_uLength)
        {
            m_edit.SetText(str);
        }
    }

    internal void setChatDanMuSize()
    {
        m_edit.m_Text.SetFontSize((uint)(int)ChatManage.m_sizeDanMuType);
        
        string str = "danmu_A" + ConfigManager.m_UserData.m_danMuSizeId;
        m_text0.Load(str, false);
        // The panel is registered with UIMeshBuilder after the image change, as setChatDanMuColor
        // does too.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    internal void setChatDanMuColor()
    {
        string str = "danmu_C" + ConfigManager.m_UserData.m_danMuColorId;
        m_text1.Load(str, false);
        m_edit.m_Text.SetDefaultColor(ChatManage.GetDanMuColor(ChatManage.m_colorDanMu));
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    internal void setLeftTime()
    {
        if (m_leftTime < 1f)
        {
            m_sendText.SetText(StringManager.GetString("MAINBOTTOM_SEND"));
            m_send.SetState(0);
            return;
        }

        string str = m_leftTime.ToString();
        m_sendText.SetText(str + "s");
        m_send.SetState(2);
    }

    internal UIPanel m_uiPanel = null;
	UIButton m_close = null;
	UIList m_list0 = null;
	UIList m_list1 = null;
	UIButton m_btn0 = null;
	UIButton m_btn1 = null;
	UIImage m_text0 = null;
    UIButton m_text00 = null;
	UIImage m_text1 = null;
    UIButton m_text11 = null;
	UIButton m_send = null;
	UIEdit m_edit = null;
    UIButton m_closeDaMu = null;
    UIText m_sendText = null;
    UIImage m_firstTipsImage = null;
    UIText m_firstTipsText = null;

    // 弹幕延迟时间
    private float m_leftTime = 0f;
    private float m_addTime = 0f;
}

internal class ItemFabaoConfigDetailMain : IGameUI<ItemFabaoConfigDetailMain>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/ItemFabaoConfigDetailMain.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/ItemFabaoConfigDetailMain.xml is error");
            return;
        }
        m_btnFabao = (UIButton)m_uiPanel.GetObject("fabao", UIObject.UIObjectType.Button);
        m_btnFabaoSp = (UIButton)m_uiPanel.GetObject("btnfabaoSp", UIObject.UIObjectType.Button);
        m_btnFabaoText = (UIText)m_uiPanel.GetObject("fabaoText", UIObject.UIObjectType.Text);
        m_btnFabaoSpText = (UIText)m_uiPanel.GetObject("btnfabaoSpText", UIObject.UIObjectType.Text);
        m_close = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);

        if (m_btnFabao == null || m_btnFabaoSp == null || m_btnFabaoText == null || m_btnFabaoSpText == null || m_close == null)
        {
            Debug.Log("ui/ItemFabaoConfigDetailMain.xml is error");
            return;
        }
        // Anonymous delegates let both tab buttons share onBtnOnClick with a fixed tab type.
        m_btnFabao.m_pCallBack = delegate() { onBtnOnClick(EFabaoType.EFabaoType_ALL); };
        m_btnFabaoSp.m_pCallBack = delegate() { onBtnOnClick(EFabaoType.EFabaoType_SP); };
        m_close.m_pCallBack = new UIManager.UICallBackDelegate(OnClickClose);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal void OnClickClose()
    {
        removeOtherDetailUI();
        Close();
    }

    internal override void OnUpdate()
    {
        if (m_scaleLeftTime > 0f)
        {
            m_scaleLeftTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_scaleLeftTime <= 0f)
            {
                m_scaleLeftTime = 0f;
                m_uiPanel.m_vScale = new Vector3(1f, 1f, 1f);
            }
        }
    }

    internal void SetFabao(ItemFabao.Config item, float time = 0f)
    {
        m_itemFabao = item;
        m_itemFabaoSp = ItemCommodity.GetCommoditySpByTarget(m_itemFabao.m_uID);
        m_scaleLeftTime = time;
        m_totaleTime = time;
        if (m_totaleTime > 0f)
        {
            m_uiPanel.m_vScale = new Vector3(0f, 0f, 0f);
        }
        onBtnOnClick(EFabaoType.EFabaoType_ALL);
    }

    internal void ShowGetway(ItemCommodity.Config itemSp)
    {
        m_itemFabaoSp = itemSp;
        m_itemFabao = ItemFabao.GetFabao(m_itemFabaoSp.m_uComposeTarget);
        onBtnOnClick(EFabaoType.EFabaoType_ALL);
    }

    private void onBtnOnClick(EFabaoType type)
    {
        switch (type)
        {
            case EFabaoType.EFabaoType_ALL:
                {
                    // Instance(true) creates the child if needed. The delay goes to the child only
                    // once; zeroing m_totaleTime means later tab switches show the child without a
                    // delay.
                    IGameUIController pUI = IGameUI<ItemFabaoConfigDetail>.Instance(true);
                    if (pUI != null)
                    {
                        ItemFabaoConfigDetail pDetailUI = (ItemFabaoConfigDetail)pUI;
                        if (pDetailUI != null)
                        {
                            pDetailUI.SetFabao(m_itemFabao, m_totaleTime);
                            m_totaleTime = 0f;
                        }
                    }
                    addDetailUI(type, pUI);
                    // The selected tab gets state 2, font scale 1.2 and the first colour constant;
                    // the other gets state 0, scale 1 and the second constant. The SP branch swaps
                    // them.
                    m_btnFabao.SetState(2);
                    m_btnFabaoSp.SetState(0);
                    m_btnFabaoText.SetFontScale(1.2f);
                    m_btnFabaoText.SetDefaultColor(0xFFFFF5DBu);
                    m_btnFabaoSpText.SetFontScale(1f);
                    m_btnFabaoSpText.SetDefaultColor(0xFFD6D1CBu);
                }
                break;
            case EFabaoType.EFabaoType_SP:
                {
                    IGameUIController pUI = IGameUI<ItemFabaoSpConfigDetail>.Instance(true);
                    if (pUI != null)
                    {
                        ItemFabaoSpConfigDetail pDetailUI = (ItemFabaoSpConfigDetail)pUI;
                        if (pDetailUI != null)
                        {
                            pDetailUI.ShowGetway(m_itemFabaoSp);
                        }
                    }
                    addDetailUI(type, pUI);
                    m_btnFabao.SetState(0);
                    m_btnFabaoSp.SetState(2);
                    m_btnFabaoText.SetFontScale(1.0f);
                    m_btnFabaoText.SetDefaultColor(0xFFD6D1CBu);
                    m_btnFabaoSpText.SetFontScale(1.2f);
                    m_btnFabaoSpText.SetDefaultColor(0xFFFFF5DBu);
                }
                break;
            default:
                // Unknown types return before m_showType is set, so the stored tab only ever holds
                // a type that was shown.
                return;
        }
        m_showType = type;
    }

    internal void addDetailUI(EFabaoType type, IGameUIController pUI)
    {
        if (m_ListGameUI[type] == pUI)
        {
            m_ListGameUI.Remove(type);
        }
        removeOtherDetailUI();
        m_ListGameUI.Add(type, pUI);
    }

    internal void removeOtherDetailUI()
    {
        // The keys are copied first because entries are removed inside the loop. Entries with a
        // null controller are left in the table.
        System.Collections.ArrayList ListType = new System.Collections.ArrayList(m_ListGameUI.Keys);
        if (ListType.Count <= 0)
        {
            return;
        }
        foreach (EFabaoType type in ListType)
        {
            IGameUIController pUI = (IGameUIController)m_ListGameUI[type];
			if(pUI!=null)
			{
	            pUI.DestroyController();
	            m_ListGameUI.Remove(type);
			}
        }
    }

    UIPanel m_uiPanel = null;
    UIButton m_btnFabao = null;
    UIText m_btnFabaoText = null;
    UIButton m_btnFabaoSp = null;
    UIText m_btnFabaoSpText = null;
    UIButton m_close = null;
    EFabaoType m_showType = EFabaoType.EFabaoType_Nomal;
    internal System.Collections.Hashtable m_ListGameUI = new System.Collections.Hashtable();
    ItemFabao.Config m_itemFabao = null;
    ItemCommodity.Config m_itemFabaoSp = null;

    private float m_scaleLeftTime = 0f;
    private float m_totaleTime = 0f;
}

internal class BagProcessFabao : IBagProcess
{
    internal override void OnRefreshList(ISerializePacket msg1, bool delete = false)
    {
        BagMain pBagMain = IGameUI<BagMain>.Instance(false);
        if (pBagMain == null)
        {
            return;
        }

        if (delete == true)
        {
            SC_InvertoryItemDel msg = (SC_InvertoryItemDel)msg1;
            if (msg != null)
            {
                RoleItem.FabaoItem fabaoItem = RoleItem.GetPlayerFaBao(msg.itemuuid);
                // Proceeds only when the item has really left RoleItem and was shown in the grid;
                // its cell data is read before OnCreateIconList clears m_ListElement.
                if (fabaoItem == null)
                {
                    ListElementData pEleData = (ListElementData)m_ListElement[msg.itemuuid];
                    if (pEleData != null)
                    {
                        int nElemIndex = pEleData.m_x;
                        int nEleX = pEleData.m_y;
                        RoleItem.FabaoItem nextSkill = pEleData.m_nextItem;
                        float fElemSize = pEleData.m_element.m_fSize;
                        if (nextSkill != null)
                        {
                            OnCreateIconList();
                        }
                        else
                        {
                            OnCreateIconList();
                            // When the removed item was the last one and sat in column 0, its row
                            // no longer exists after the rebuild, so the slider is pulled back by
                            // that row's size. For example, 9 items lose item 9 at row 3, column
                            // 0, leaving 2 rows.
                            if (nEleX < 1)
                            {
                                pBagMain.m_faBaoSlider = (pBagMain.m_faBaoSlider - fElemSize);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            SC_InventoryFabaoList msg = (SC_InventoryFabaoList)msg1;
            // updateone rebuilds only if the item is still owned; updateall resets scrolling to
            // the top.
            if (msg.operate == "updateone")
            {
                InventoryFabao changedFabao = msg.items[0];
                RoleItem.FabaoItem fabaoItem = RoleItem.GetPlayerFaBao(changedFabao.uuid);
                if (fabaoItem != null)
                {
                    OnCreateIconList();
                }
            }
            else if (msg.operate == "updateall")
            {
                pBagMain.m_faBaoSlider = 0f;
                OnCreateIconList();
            }
            else if (msg.operate == "remove")
            {
                int removedCount = msg.items.Count;
                // Several removals reset scrolling to the top. A single removal follows the same
                // row-loss check as the delete path, and an empty list changes nothing.
                if (removedCount > 1)
                {
                    pBagMain.m_faBaoSlider = 0f;
                    OnCreateIconList();
                }
                else if (removedCount > 0)
                {
                    InventoryFabao changedFabao = msg.items[0];
                    RoleItem.FabaoItem fabaoItem = RoleItem.GetPlayerFaBao(changedFabao.uuid);
                    if (fabaoItem == null)
                    {
                        ListElementData pEleData = (ListElementData)m_ListElement[changedFabao.uuid];
                        if (pEleData != null)
                        {
                            int nElemIndex = pEleData.m_x;
                            int nEleX = pEleData.m_y;
                            RoleItem.FabaoItem nextSkill = pEleData.m_nextItem;
                            float fElemSize = pEleData.m_element.m_fSize;
                            if (nextSkill != null)
                            {
                                OnCreateIconList();
                            }
                            else
                            {
                                OnCreateIconList();
                                if (nEleX < 1)
                                {
                                    pBagMain.m_faBaoSlider = (pBagMain.m_faBaoSlider - fElemSize);
                                }
                            }
                        }
                    }
                }
            }
            else if (msg.operate == "qianghua" || msg.operate == "jinglian")
            {
                OnCreateIconList();
            }
        }
    }

    internal override void OnCreateIconList()
    {
        m_bSellable = true;
        m_ListFabaoItem.Clear();
        m_ListElement.Clear();
        BagMain bagMain = IGameUI<BagMain>.Instance(false);
        bagMain.m_List.Clear();
        
        System.Collections.Generic.List<RoleItem.FabaoItem> List0 = new System.Collections.Generic.List<RoleItem.FabaoItem>();
        System.Collections.Generic.List<RoleItem.FabaoItem> List1 = new System.Collections.Generic.List<RoleItem.FabaoItem>();
        int fabaoCount = RoleItem.m_ListFabaoItem.Count;
        for (int j = 0; j < fabaoCount; j++)
        {
            // List0 holds Fabao-type items that sit on the formation and List1 holds the rest.
            // Only List1 is shown while selling, sorted and then reversed, so formation items can
            // never be offered for sale.
            if (RoleItem.m_ListFabaoItem[j].m_Config.m_Type == Item.ItemType.Fabao && FormationManager.IfFaBaoOnFormation(RoleItem.m_ListFabaoItem[j].m_uuid))
            {
                List0.Add(RoleItem.m_ListFabaoItem[j]);
            }
            else
            {
                List1.Add(RoleItem.m_ListFabaoItem[j]);
            }
        }
        if (bagMain.m_bSelling == false)
        {
            List0.Sort(GameCommon.SortFunction);
            m_ListFabaoItem.AddRange(List0);
            List1.Sort(GameCommon.SortFunction);
            m_ListFabaoItem.AddRange(List1);
        }
        else
        {
            List1.Sort(GameCommon.SortFunction);
            List1.Reverse();
            m_ListFabaoItem.AddRange(List1);
        }

        m_nColCount = 4;
        m_nItemCount = m_ListFabaoItem.Count;

        int p = 0;
        UIList.Element ele = null;
        for (int i = 0; i < m_nItemCount; i++)
        {
            // Four columns per row, and a new line starts at each multiple of four. Template 1 is
            // used while selling and template 2 otherwise. p counts rows from 1, so item index 8
            // gets m_x 3 and m_y 0.
            int nX = i % m_nColCount;
            if (nX == 0)
            {
                ele = bagMain.m_List.AddLine(bagMain.m_bSelling ? 1 : 2, false, true, -1);
                p++;
            }

            RoleItem.FabaoItem item = m_ListFabaoItem[i];
            ListElementData pEleData = new ListElementData();
            pEleData.m_x = p;
            pEleData.m_y = nX;
            pEleData.m_item = item;
            pEleData.m_element = ele;
            // The last item gets no next item; OnRefreshList uses this to tell whether the removed
            // item ended the list.
            if (i + 1 >= m_nItemCount)
            {
                pEleData.m_nextItem = null;
            }
            else
            {
                pEleData.m_nextItem = m_ListFabaoItem[i + 1];
            }
            // Hashtable.Add throws on a duplicate key, so every uuid in the list must be unique.
            m_ListElement.Add(item.m_uuid, pEleData);

            SetTitle(ele, nX, item.m_Config, item.m_Config.m_strName);
            SetIconBG(ele, nX, item.m_Config);
            SetIcon(ele, nX, item.m_Config, OnClickIcon, item);
            SetLevel(ele, nX, item.m_Config, item.m_uLevel);
            if (bagMain.m_bSelling)
            {
                SetSellPrice(ele, nX, item.m_Config, item.m_uTotalExp);
                ele.m_Collection.SetCallBack("btnsell" + nX, OnClickSell, UIObject.UIObjectType.Button, item);
            }
            else
            {
                SetUsing(ele, nX, item.m_Config, item.m_uuid);
                // Attributes are worked out for level minus one steps of strengthening on top of
                // the base values.
                SetAttr(ele, nX, item.m_Config, Item.GetAttributeDesc(item.m_Config.m_AttrBase, item.m_Config.m_AttrQH, item.m_uLevel - 1, null, 0, -1));
                ShowJinglianAndJiban(ele, nX, item);
            }
            SetShuXingImage(ele, nX, item.m_Config, true);
            SetSuiPianImage(ele, nX, false);
            SetBackSelectTips(ele, nX, item.m_uuid);
        }
    }

    private void ShowJinglianAndJiban(UIList.Element e, int index, RoleItem.FabaoItem cfg)
    {
        string strAttr;
        // A nonzero refine level is always shown as a yellow label. At level 0, expfabao items
        // show nothing, and other items show the level-0 label only once OpenLimit 33 is open.
        if (cfg.m_uJLlevel != 0)
        {
            strAttr = string.Format(StringManager.GetString("BAG_JINGLIAN_LEVEL"), cfg.m_uJLlevel);
            strAttr = "#cffff00" + strAttr;
            SetAttrExt(e, index, strAttr);
        }
        else
        {
            if (cfg.m_Config.m_strEquipPos == "expfabao")
            {
                SetAttrExt(e, index, "");
            }
            else
            {
                if (OpenLimit.GetOpen(33u) == true)
                {
                    strAttr = string.Format(StringManager.GetString("BAG_JINGLIAN_LEVEL"), cfg.m_uJLlevel);
                    strAttr = "#cffff00" + strAttr;
                    SetAttrExt(e, index, strAttr);
                }
                else
                {
                    SetAttrExt(e, index, "");
                }
            }
        }
    }

    private int GetFabaoJiBanNum(uint defindID)
    {
        int jibanCount = 0;
        for (int i = 0; i < 5; i++)
        {
            FormationManager.PlayerFormationData fomdata = FormationManager.GetFormationPosData(i);
            if (fomdata != null)
            {
                RolePartner.PartnerItem partner = RolePartner.GetPlayerPartner(fomdata.GetPosData(FormationManager.FormationPosType.partner));                
                string[] res = partner.m_Config.m_strJiBan.Split('-');
                for (int j = 0; j < res.Length; j++)
                {
                    if (res[j] == "none")
                    {
                        return 0;
                    }
                    uint jibanid = Convert.ToUInt32(res[j]);
                    JiBan.JiBanItem item = JiBan.GetPartnerJiBan(jibanid);
                    if (item.m_strType == "equip")
                    {
                        if (item.m_strIdList.Contains(defindID.ToString()))
                        {
                            jibanCount++;
                        }
                    }
                }
                if (jibanCount != 0)
                {
                    return jibanCount;
                }
            }
        }
        return jibanCount;
    }

    void OnClickIcon()
    {
        // m_UserData on the icon holds the FabaoItem passed to SetIcon, so the detail panel gets
        // that exact item.
        IGameUI<ItemFabaoDetail>.Instance(true).SetFabao((RoleItem.FabaoItem)UIManager.m_pSender.m_UserData);
    }

    void OnClickSell()
    {
        RoleItem.FabaoItem item = (RoleItem.FabaoItem)UIManager.m_pSender.m_UserData;
        // Quality above 4 asks for confirmation and sends only when button 0, the yes button, is
        // chosen; lower qualities are sold at once. Sold type 3 is used for all item sales here.
        if (item.m_Config.m_uQuality > 4)
        {
            string strMessage = StringManager.GetString("GAOJIPINZHISHOUCHUXUNWEN");
            string[] strBtn = new string[] { StringManager.GetString("YES"), StringManager.GetString("NO") };
            IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(strMessage, strBtn, delegate(int buttonIndex)
            {
                if (buttonIndex == 0)
                {
                    CS_SoldItems msg = new CS_SoldItems();
                    msg.soldtype = 3;
                    msg.soldlist.Add(item.m_uuid);
                    Network.Send(msg);
                }
            }, "");
            return;
        }

        CS_SoldItems msg0 = new CS_SoldItems();
        msg0.soldtype = 3;
        msg0.soldlist.Add(item.m_uuid);
        Network.Send(msg0);
    }

    internal override void SellAll()
    {
        CS_SoldItems msg = new CS_SoldItems();
        msg.soldtype = 3;
        int max = m_ListFabaoItem.Count;
        for (int i = 0; i < max; i++)
        {
            RoleItem.FabaoItem item = m_ListFabaoItem[i];
            if (item.m_Config.m_uQuality <=3 && item.m_uLevel == 1u && item.m_uJLlevel == 0)
            {
                msg.soldlist.Add(item.m_uuid);
            }
        }
        if (msg.soldlist.Count == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("NOTFINDCHUSHOU"), 2.0f, false);
            return;
        }
        Network.Send(msg);
    }

    internal System.Collections.Generic.List<RoleItem.FabaoItem> m_ListFabaoItem = new System.Collections.Generic.List<RoleItem.FabaoItem>();
    /// <summary>
    /// Maps each item uuid to its ListElementData so removal messages can find the row and column
    /// the item was drawn in.
    /// </summary>
    System.Collections.Hashtable m_ListElement = new System.Collections.Hashtable();

    /// <summary>
    /// m_x is the row number counted from 1, m_y is the column from 0 to 3, and m_element is the
    /// line the cell belongs to.
    /// </summary>
    internal class ListElementData
    {
        internal int m_x;
        internal int m_y;
        internal RoleItem.FabaoItem m_item;
        internal UIList.Element m_element;
        internal RoleItem.FabaoItem m_nextItem;
    }
}

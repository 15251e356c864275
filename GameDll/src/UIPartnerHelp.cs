/*
 * Drives the partner help panel, which shows either six helper slots with their formation
 * partners' bond counts or a text list of every formation partner's bond descriptions. OnCreate
 * binds the widgets, then ShowHelpInfo and UpdatePartnerList fill them, and the tab buttons switch
 * views through m_bShowInfo. Baseline attributes and active bond IDs per formation slot live in
 * static fields, so they outlive the panel between openings. When the panel opens again,
 * ShowPartnerJiBan and OnPartnerChange compare new values with those baselines and raise floating
 * tips. OnUpdate then plays the text-scale pulse that the bond tips queue through AddChangeTips.
 * The close button resets the baselines; opening a partner's details from a slot keeps them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


class UIPartnerHelp : IGameUI<UIPartnerHelp>
{
    private UIPanel m_uiPanel = null;

    /// <summary>
    /// Per helper slot head icon; UpdatePartnerList fills it and gives it the click callback, and
    /// it shows a locked image when the slot's level is not reached.
    /// </summary>
    private UIImage[] m_imageHead = new UIImage[6];
    private UIImage[] m_imageColor = new UIImage[6];
    /// <summary>
    /// Red dot that only shows on an unlocked helper slot with no partner assigned.
    /// </summary>
    private UIImage[] m_imageRedPoint = new UIImage[6];
    /// <summary>
    /// Clickable effect on empty unlocked helper slots; it is destroyed and rebuilt on every
    /// UpdatePartnerList pass.
    /// </summary>
    private UIObject3D[] m_effectAdd = new UIObject3D[6];

    /// <summary>
    /// Widgets for formation positions 0 to 5, indexed the same way as m_listPreJiBan and
    /// m_listPreAttr.
    /// </summary>
    private FormationPartner[] m_FormPartners = new FormationPartner[6];

    /// <summary>
    /// Static, so the bond IDs last seen active in each formation slot survive between openings and
    /// can be diffed when the panel opens again.
    /// </summary>
    private static List<uint>[] m_listPreJiBan = new List<uint>[6];
    /// <summary>
    /// Last seen attributes per slot in the order maxhp, atk, def, mdef; ShowMessageTips uses index
    /// 0 to 3 to pick the label.
    /// </summary>
    private static uint[][] m_listPreAttr = new uint[6][];
    /// <summary>
    /// True means there is no baseline yet: no diff tips are raised and bond counts show directly;
    /// ShowPartnerJiBan clears it and ClearChange sets it again.
    /// </summary>
    private static bool m_bInitOpen = true;

    /// <summary>
    /// Set while m_listJiBanChange has pending pulses; when it drops to false, OnUpdate starts the
    /// total count pulse.
    /// </summary>
    private bool m_bJiBanChange = false;
    private bool m_bAllJiBanChange = false;
    /// <summary>
    /// Total of currently active bonds across slots, which the total pulse shows once the per slot
    /// pulses finish.
    /// </summary>
    private int m_nCurAllJiBan = 0;
    private float m_fShowAllJiBanTime = 0.0f;
    /// <summary>
    /// Pending per slot pulse timers queued by bond tip callbacks.
    /// </summary>
    private List<ChangeTips> m_listJiBanChange = new List<ChangeTips>();

    private UIImage m_imageTitle = null;
    private UIButton m_btnTurnHead = null;
    private UIButton m_btnTurnInfo = null;
    private UIButton m_btnHelpInfo = null;
    private UIText m_txtAllJiBan = null;
    private UIList m_listHelpInfo = null;
    /// <summary>
    /// False shows the slot and partner view, true shows the bond description list.
    /// </summary>
    bool m_bShowInfo = false;

    /// <summary>
    /// Groups the widgets of one formation slot so they can be shown or hidden together.
    /// </summary>
    private class FormationPartner
    {
        public UIObject3D m_3dPartner = null;
        public UIImage m_imagePartnerBg = null;
        public UIImage m_imageInfoBg = null;
        public UIText m_txtName = null;
        public UIText m_txtJiBan = null;

        public void SetVisible(bool visible)
        {
            // The 3D model is destroyed even when visible is true, so callers must Load a model
            // afterwards; this also clears the previous partner's model.
            if (m_3dPartner != null) m_3dPartner.Destroy();
            if (m_txtName != null) m_txtName.SetVisible(visible);
            if (m_txtJiBan != null) m_txtJiBan.SetVisible(visible);
            if (m_imagePartnerBg != null) m_imagePartnerBg.SetVisible(visible);
            if (m_imageInfoBg != null) m_imageInfoBg.SetVisible(visible);
        }
    }

    /// <summary>
    /// One pending scale pulse: m_fTime counts down from 0.5 seconds for the slot m_nIndex.
    /// </summary>
    class ChangeTips
    {
        public float m_fTime = 0.0f;
        public int m_nIndex = 0;
    }

    /// <summary>
    /// Binds the panel widgets and fills both views; the static baselines must be allocated before
    /// ShowHelpInfo, because ShowPartnerJiBan reads and writes them.
    /// </summary>
    protected override void OnCreate()
    {

        // Registered before the panel exists, so OnPartnerChange relies on the static baselines
        // and not on panel widgets.
        RegEvent(EventManager.EventType.PartnerChange, OnPartnerChange);

        m_uiPanel = UIManager.CreatePanel("ui/uipartnerhelp.xml");

        UIButton btnClose = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        if (btnClose != null)
        {
            btnClose.m_pCallBack = OnButtonClose;
        }

        for(int i = 0;i < 6;i++)
        {
            m_FormPartners[i] = new FormationPartner();
            m_FormPartners[i].m_3dPartner = (UIObject3D)m_uiPanel.GetObject("formpartner" + i, UIObject.UIObjectType.Object3D);
            m_FormPartners[i].m_txtName = (UIText)m_uiPanel.GetObject("txtpname" + i, UIObject.UIObjectType.Text);
            m_FormPartners[i].m_txtJiBan = (UIText)m_uiPanel.GetObject("txtpjiban" + i, UIObject.UIObjectType.Text);
            m_FormPartners[i].m_imagePartnerBg = (UIImage)m_uiPanel.GetObject("partner_bg" + i, UIObject.UIObjectType.Image);
            m_FormPartners[i].m_imageInfoBg = (UIImage)m_uiPanel.GetObject("xiangqing_bg" + i, UIObject.UIObjectType.Image);

            m_imageHead[i] = (UIImage)m_uiPanel.GetObject("image_head" + i, UIObject.UIObjectType.Image);
            m_imageColor[i] = (UIImage)m_uiPanel.GetObject("image_color" + i, UIObject.UIObjectType.Image);
            m_imageRedPoint[i] = (UIImage)m_uiPanel.GetObject("image_reddot" + i, UIObject.UIObjectType.Image);
            // Red dots start hidden; UpdatePartnerList shows them only for empty unlocked slots.
            m_imageRedPoint[i].SetVisible(false);
            m_effectAdd[i] = (UIObject3D)m_uiPanel.GetObject("effect_add" + i, UIObject.UIObjectType.Object3D);

            // Baseline arrays are allocated only on a first opening or after ClearChange nulled
            // them; on other reopenings the old values are kept so changes can be diffed.
            if(m_bInitOpen)
            {
                m_listPreJiBan[i] = new List<uint>();

                m_listPreAttr[i] = new uint[4];
            }
        }

        m_btnTurnInfo = (UIButton)m_uiPanel.GetObject("btnturninfo", UIObject.UIObjectType.Button);
        m_btnTurnInfo.m_pCallBack = OnButtonTurnInfo;

        m_btnTurnHead = (UIButton)m_uiPanel.GetObject("btnturnhead", UIObject.UIObjectType.Button);
        m_btnTurnHead.m_pCallBack = OnButtonTurnHead;

        m_btnHelpInfo = (UIButton)m_uiPanel.GetObject("btn_help_info", UIObject.UIObjectType.Button);
        m_btnHelpInfo.m_pCallBack = OnClickHelpInfo;
        // The help info button and its label only show when the role level is at least 75.
        m_uiPanel.SetObjectVisible("btn_help_info", RoleInfo.m_uLevel >= 75);
        m_uiPanel.SetObjectVisible("txt_help_info", RoleInfo.m_uLevel >= 75);
        m_imageTitle = (UIImage)m_uiPanel.GetObject("image_title", UIObject.UIObjectType.Image);

        m_txtAllJiBan = (UIText)m_uiPanel.GetObject("txtalljiban", UIObject.UIObjectType.Text);
        m_listHelpInfo = (UIList)m_uiPanel.GetObject("listhelpinfo", UIObject.UIObjectType.List);

        ShowHelpInfo();

        // The helper slots are filled after the view toggle so their heads and effects get their
        // click callbacks.
        UpdatePartnerList(); 
        
		List<UIMoneyInfoList.MoneyType> listMonney = new List<UIMoneyInfoList.MoneyType>()
        {
            UIMoneyInfoList.MoneyType.E_LEVEL,
            UIMoneyInfoList.MoneyType.E_ZDL,
            UIMoneyInfoList.MoneyType.E_MONEY,
            UIMoneyInfoList.MoneyType.E_DIAMOND
        };
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(listMonney, 200.0f, 0.0f);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
	}

	protected override void OnDestroy()
	{
        m_uiPanel.Destroy();
	}

    /// <summary>
    /// Counts down the queued per slot pulses and, once all have finished, the pulse on the total
    /// bond count.
    /// </summary>
    internal override void OnUpdate()
    {
        if (m_bJiBanChange)
        {
            // The loop runs backwards so RemoveAt does not shift entries that are still to be
            // visited.
            for (int i = m_listJiBanChange.Count - 1; i >= 0; i--)
            {
                ChangeTips ct = m_listJiBanChange[i];

                ct.m_fTime -= Time.deltaTime;

                // The pulse sets the slot text to the current count in m_listPreJiBan, which
                // ShowPartnerJiBan has already replaced with the newly active set.
                ScaleTips(ct.m_fTime, m_FormPartners[ct.m_nIndex].m_txtJiBan, StringManager.GetString("JIBAN_JIHUO") + ":#c3cea1a" +  m_listPreJiBan[ct.m_nIndex].Count.ToString());

                if (ct.m_fTime < 0)
                {
                    m_listJiBanChange.RemoveAt(i);
                }
            }

            m_bJiBanChange = !(m_listJiBanChange.Count == 0);;

            // The total pulse starts only after the last per slot pulse ends, so the total updates
            // after the slot counts.
            if (!m_bJiBanChange)
            {
                m_bAllJiBanChange = true;
                m_fShowAllJiBanTime = 0.5f;
            }
        }

        // m_fShowAllJiBanTime keeps going below zero after the pulse, and ScaleTips then returns
        // scale 1.0 and leaves the text as it is.
        if(m_bAllJiBanChange)
        {
            m_fShowAllJiBanTime -= Time.deltaTime;
            ScaleTips(m_fShowAllJiBanTime, m_txtAllJiBan, string.Format(StringManager.GetString("JIBAN_ALL"), m_nCurAllJiBan));
        }

    }

    /// <summary>
    /// Applies a 0.5 second pulse: the scale grows from 1.0 at fTime 0.5 to about 1.25 near 0.25,
    /// then falls back to 1.0 at 0. For example, fTime 0.4 gives 1.1 and fTime 0.1 gives 1.1.
    /// </summary>
    void ScaleTips(float fTime,UIText txtTips,string strLastShow)
    {
        float fScale  = 1.0f;

        // At exactly 0.25, or outside 0 to 0.5, neither branch applies and the scale stays 1.0.
        if (fTime < 0.5f && fTime > 0.25f)
        {
            fScale = 1.5f - fTime;
        }
        else if (fTime < 0.25f && fTime > 0)
        {
            fScale = 1.0f + fTime;;
        }

        txtTips.SetFontScale(fScale);

        // The new text is written only while the scale is above 1.0, so the number changes in the
        // middle of the pulse.
        if (fScale > 1.0f)
        {
            txtTips.SetText(strLastShow);
        }
    }

    /// <summary>
    /// Opens the configuration panel and resets the static baselines before closing, so the next
    /// opening raises no change tips.
    /// </summary>
    void OnButtonClose()
    {
        IGameUI<UIPartnerConfig>.Instance();
        ClearChange();
        IGameUI<UIPartnerHelp>.Close();
    }

    /// <summary>
    /// Puts the static state back to a first opening; OnCreate then reallocates m_listPreAttr,
    /// because its entries are set to null here.
    /// </summary>
    void ClearChange()
    {
        m_bInitOpen = true;
        m_bJiBanChange = false;

       for(int i = 0;i < 6;i++)
       {
           m_listPreJiBan[i].Clear();
           m_listPreAttr[i] = null;
       }
    }


    void OnClickHelpInfo()
    {
        IGameUI<UIPartnerYuanJun>.Instance();
    }



    /// <summary>
    /// Handles a click on a helper slot: an empty slot opens partner selection, and a filled slot
    /// opens that partner's detail page.
    /// </summary>
    void OnButtonHelpsPos(string partnerUUID,int posIndex)
    {
        // 引导
        if (GuideManager.IsCurrentGuide("yuanzhu05"))
        {
            // When the current tutorial guide matches, this click completes it and starts the next
            // guide list.
            GuideManager.CompleteGuide(40);
            GuideManager.StartGuideList(0);
        }

        if (partnerUUID == "")
        {
            // Selection opens only when some owned partner is not in use; otherwise a tip is
            // shown.
            if (IfHasOtherPartner())
            {
                IGameUI<UIChangePartner>.Instance();
                // The position handed to UIChangePartner is the slot index plus 7.
                IGameUI<UIChangePartner>.Instance(false).m_curChangePartnerPos = (uint)(posIndex+7);
                IGameUI<UIChangePartner>.Instance(false).m_strOperation = "up";
                IGameUI<UIChangePartner>.Instance(false).OpenUI(1, "", null);
                PostInfo.Post(PostInfo.EPostType.HUOBAN_SHANGZHEN);
            }
            else
            {
                TipsManage.ShowTips(StringManager.GetString("HAVE_NO_PARTNER"), 2, false);
            }
        }
        else
        {
            // Collects the helper partners that still resolve, so the detail page can page through
            // them.
            List<RolePartner.PartnerItem> partnerList = new List<RolePartner.PartnerItem>();
            foreach (string partnerID in FormationManager.m_PartnerHelperUUID)
            {
                RolePartner.PartnerItem item = RolePartner.GetPlayerPartner(partnerID);
                if (item != null)
                {
                    partnerList.Add(item);
                }
            }

            IGameUI<UIPartnerMain>.Instance().ShowPartner(partnerList, partnerUUID, UIPartnerMain.PageType.E_INFO);
            // When the detail page closes, it reopens this panel.
            IGameUI<UIPartnerMain>.Instance(false).m_pCloseCallback = delegate()
            {
                IGameUI<UIPartnerHelp>.Instance();
            };

            // Closing here skips ClearChange, so the reopened panel diffs the partner's stats
            // against the stored baselines.
            IGameUI<UIPartnerHelp>.Close();
        }
    }

    /// <summary>
    /// Shows one view and hides the other, depending on m_bShowInfo, and updates the title image
    /// and the two tab button states to match.
    /// </summary>
    internal  void ShowHelpInfo()
    {
        ShowPartnerJiBan(!m_bShowInfo);
        ShowPartnerJiBanInfo(m_bShowInfo);

        m_imageTitle.Load(m_bShowInfo?"yuanzhu_jibanxinxizi":"yuanzhu_shangzhenhuobanzi", false);
        m_btnTurnHead.SetState(m_bShowInfo ? 0 : 2);
        m_btnTurnInfo.SetState(m_bShowInfo ? 2 : 0);
    }

    void OnButtonTurnInfo()
    {
        m_bShowInfo = true;
        ShowHelpInfo();
    }

    void OnButtonTurnHead()
    {
        m_bShowInfo = false;
        ShowHelpInfo();
    }

    /// <summary>
    /// Fills each helper slot, up to 6 or the number of helper UUIDs, whichever is smaller, by its
    /// unlock state.
    /// </summary>
    internal void UpdatePartnerList()
    {
        // Name, frame, red dot and add effect are reset first, so each branch only turns on what
        // applies.
        for (int i = 0; i < FormationManager.m_PartnerHelperUUID.Count && i < 6; i++)
        {
            m_uiPanel.SetObjectVisible("image_name" + i, false);
            m_uiPanel.SetObjectVisible("txtname" + i, false);
            m_uiPanel.SetObjectVisible("image_color" + i, false);
            m_imageRedPoint[i].SetVisible(false);
            m_effectAdd[i].Destroy();

            // m_uOpenHelpLevel gives the role level that unlocks each slot.
            if (RoleInfo.m_uLevel >= FormationManager.m_uOpenHelpLevel[i])
            {
                string partnerUUID = FormationManager.m_PartnerHelperUUID[i];
                if (partnerUUID != "")
                {
                    RolePartner.PartnerItem partnerItem = RolePartner.GetPlayerPartner(partnerUUID);
                    // If the UUID no longer resolves to a partner, the slot keeps its reset hidden
                    // state.
                    if (partnerItem != null)
                    {
                        m_uiPanel.SetObjectVisible("image_name" + i, true);
                        m_uiPanel.SetObjectVisible("txtname" + i, true);
                        m_uiPanel.SetObjectVisible("image_color" + i, true);
                        m_imageHead[i].SetVisible(true);
                        m_imageHead[i].Load(partnerItem.m_Config.m_strIcon, false);
                        // C# shares one for loop variable across iterations, so each delegate
                        // captures its own copy; otherwise every click would see the final i.
                        int iIndex = i;
                        m_imageHead[i].m_pCallBack = delegate()
                        {
                            OnButtonHelpsPos(partnerUUID, iIndex);
                        };

                        m_imageColor[i].Load("zhenrong_headkuang" + partnerItem.m_Config.m_uQuality, false);

                        UIText txtName = (UIText)m_uiPanel.GetObject("txtname" + i, UIObject.UIObjectType.Text);
                        txtName.SetText(GameCommon.GetQualityColor(partnerItem.m_Config.m_strName, partnerItem.m_Config.m_uQuality));
                    }
                }
                else
                {                    
                    // An empty unlocked slot hides the head and shows the red dot and a clickable
                    // add effect; its callback passes an empty UUID into OnButtonHelpsPos.
                    m_imageHead[i].SetVisible(false);
                    m_imageRedPoint[i].SetVisible(true);
                    m_effectAdd[i].LoadUIEffect(11, 0.0f);
                    int iIndex = i;
                    m_effectAdd[i].m_pCallBack = delegate()
                    {
                        OnButtonHelpsPos(partnerUUID, iIndex);
                    }; 

                    UIText txtName = (UIText)m_uiPanel.GetObject("txtname" + i, UIObject.UIObjectType.Text);
                    txtName.SetText("");
                }
            }
            else
            {
                // A locked slot shows a locked head and the unlocking level.
                m_imageHead[i].Load("zhenrong_weikaiqi", false);
                UIText txtLevel = (UIText)m_uiPanel.GetObject("txtlevel" + i, UIObject.UIObjectType.Text);
                txtLevel.SetText("#cd4cebe" + FormationManager.m_uOpenHelpLevel[i] + StringManager.GetString("OPEN_LEVEL")) ;
            }
        }
    }

    /// <summary>
    /// With bVisible true, it loads each formation slot's partner, diffs the stats and bonds
    /// against the static baselines to raise tips, and stores the new baselines. With bVisible
    /// false, it hides the slots and clears the total.
    /// </summary>
    void ShowPartnerJiBan(bool bVisible)
    {
        int nAllJiBan = 0;
        m_nCurAllJiBan = 0;
        for (int i = 0; i < 6; i++)
        {
            if (bVisible)
            {
                FormationManager.PlayerFormationData formData = FormationManager.GetFormationPosData(i);
                if (formData != null)
                {
                    string partnerUUID = formData.GetPosData(FormationManager.FormationPosType.partner);
                    if (partnerUUID != "")
                    {
                        RolePartner.PartnerItem partnerItem = RolePartner.GetPlayerPartner(partnerUUID);
                        if (partnerItem != null)
                        {
                            // SetVisible destroys the old model, so the Load call right after it
                            // is needed.
                            m_FormPartners[i].SetVisible(true);
                            m_FormPartners[i].m_3dPartner.Load(partnerItem.m_Config.m_uModelID, false);
                            m_FormPartners[i].m_3dPartner.UpdateEquipEffect(Partner.GetChengHaoEffectLevel(partnerItem.tplevel, partnerItem.m_Config.m_uID));
                            m_FormPartners[i].m_txtName.SetText(GameCommon.GetQualityColor(partnerItem.GetName(), partnerItem.m_Config.m_uQuality));
                            // On a first opening the baselines are empty, so no stat tips are
                            // raised.
                            if (!m_bInitOpen)
                            {
                                if (m_listPreAttr[i][0] != partnerItem.maxhp) ShowMessageTips(partnerItem.maxhp, m_listPreAttr[i][0], 0, i);
                                if (m_listPreAttr[i][1] != partnerItem.atk) ShowMessageTips(partnerItem.atk, m_listPreAttr[i][1], 1, i);
                                if (m_listPreAttr[i][2] != partnerItem.def) ShowMessageTips(partnerItem.def, m_listPreAttr[i][2], 2, i);
                                if (m_listPreAttr[i][3] != partnerItem.mdef) ShowMessageTips(partnerItem.mdef, m_listPreAttr[i][3], 3, i);
                            }

                            m_listPreAttr[i][0] = partnerItem.maxhp;
                            m_listPreAttr[i][1] = partnerItem.atk;
                            m_listPreAttr[i][2] = partnerItem.def;
                            m_listPreAttr[i][3] = partnerItem.mdef;
                            

                            List<uint> listJiBan = new List<uint>();

                            // m_strJiBan is a list of bond IDs joined by '-', and "none" ends it;
                            // a non-numeric entry makes Convert.ToUInt32 throw.
                            string[] arraryJiBan = partnerItem.m_Config.m_strJiBan.Split('-');
                            for (int t = 0; t < arraryJiBan.Length; t++)
                            {
                                if (arraryJiBan[t] == "none") break;
                                uint jibanID = System.Convert.ToUInt32(arraryJiBan[t]);

                                if (GetOneJiBanState(partnerUUID, jibanID))
                                {
                                    listJiBan.Add(jibanID);

                                    // A tip is raised only for bonds that were not active before;
                                    // on a first opening the baseline is empty, so every active
                                    // bond raises one.
                                    if (!m_listPreJiBan[i].Contains(jibanID))
                                    {
                                        JiBan.JiBanItem jiBanItem = JiBan.GetPartnerJiBan(jibanID);
                                        if (jiBanItem != null)
                                        {
                                            ShowMessageTips(jiBanItem.m_strName, partnerItem, i);
                                            AudioManager.Play("audio/yinxiao_tishi1.wav.audio", false);
                                        }
                                    }
                                }
                                else if (m_listPreJiBan[i].Contains(jibanID))
                                {
                                    // Bonds that are no longer active leave the baseline, so the
                                    // old count below only covers bonds that are still active.
                                    m_listPreJiBan[i].Remove(jibanID);
                                }
                            }

                            // Later openings first show the old count, and the tip callback's
                            // pulse then shows the new one. For example, with baseline {3,5} and
                            // now {3,7}: 5 is removed, so 1 shows at once, and the pulse later
                            // shows 2.
                            int nJiBanCount = 0;
                            if (m_bInitOpen) nJiBanCount = listJiBan.Count;
                            else nJiBanCount = m_listPreJiBan[i].Count;

                            // The baseline becomes the current active set, which the OnUpdate
                            // pulse reads.
                            m_listPreJiBan[i].Clear();
                            m_listPreJiBan[i].AddRange(listJiBan);
                            
                            // nAllJiBan adds up the counts shown now, and m_nCurAllJiBan adds up
                            // the real current counts for the total pulse that follows.
                            nAllJiBan  += nJiBanCount;
                            m_nCurAllJiBan += listJiBan.Count;

                            m_FormPartners[i].m_txtJiBan.SetText(StringManager.GetString("JIBAN_JIHUO") + ":#c3cea1a" + nJiBanCount.ToString());
                        }
                    }
                }
                else m_FormPartners[i].SetVisible(false);
            }
            else m_FormPartners[i].SetVisible(false);
        }

        if(bVisible)
            m_txtAllJiBan.SetText(string.Format(StringManager.GetString("JIBAN_ALL"), nAllJiBan));
        else 
            m_txtAllJiBan.SetText("");

        // This runs even when bVisible is false, so later calls treat the stored baselines as
        // valid.
        m_bInitOpen = false;
    }

    /// <summary>
    /// Shows a floating tip for one stat change at the centre of the slot's 3D model; uType 0 to 3
    /// picks the stat label.
    /// </summary>
    void ShowMessageTips(uint uCurValue, uint uPreVAlue, uint uType, int nIndex)
    {
        string strMessageColor = "";

        string strMessageAdd = "";

        string strMessageType = "";
        
        List<string> listMessageInfo = new List<string>();
        List<Vector2> listMessagePos = new List<Vector2>();

        Vector2 posShow = Vector2.zero; ;
        // Without a model, the tip appears at the zero position.
        if(m_FormPartners[nIndex].m_3dPartner != null)
        {
            posShow.x = m_FormPartners[nIndex].m_3dPartner.m_Rect.m_fLeft + m_FormPartners[nIndex].m_3dPartner.m_Rect.GetWidth() / 2;
            posShow.y = m_FormPartners[nIndex].m_3dPartner.m_Rect.m_fTop + m_FormPartners[nIndex].m_3dPartner.m_Rect.GetHeight() / 2;
        }


        listMessagePos.Add(posShow);
        switch (uType)
        {
            case 0:
                strMessageType = StringManager.GetString("MAXHP");
                break;
            case 1:
                strMessageType = StringManager.GetString("ATK");
                break;
            case 2:
                strMessageType = StringManager.GetString("DEF");
                break;
            case 3:
                strMessageType = StringManager.GetString("MDEF");
                break;
        }

        // The unsigned subtraction wraps around, and the int cast turns a drop back into a
        // negative number: for example, 90 minus 100 gives -10.
        int nHandleValue = (int)(uCurValue - uPreVAlue);

        if (nHandleValue != 0)
        {
            // A rise gets a "+" sign and one colour code; a drop already carries its minus sign
            // and gets another colour code.
            strMessageColor = nHandleValue > 0 ? "#c66cd00" : "#cff0000";
            strMessageAdd = nHandleValue > 0 ? "+" : "";
            listMessageInfo.Add(string.Format("{0}"+strMessageType+"{1}"+nHandleValue, strMessageColor, strMessageAdd));
        }
        // If the difference is zero, the message list is empty, yet ShowList is still called.
        IGameUI<UIMessageList>.Instance().ShowList(listMessageInfo, listMessagePos, null);
    }

    /// <summary>
    /// Shows a tip that a bond became active, placed at the slot's bond count text.
    /// </summary>
    void ShowMessageTips(string strNewJiBan, RolePartner.PartnerItem partnerdata, int nIndex)
    {
        List<string> listMessageInfo = new List<string>();
        List<Vector2> listMessagePos = new List<Vector2>();
        List<UIManager.UICallBackDelegate> listMessageCallBack = new List<UIManager.UICallBackDelegate>();

        string strPartnerName = GameCommon.GetQualityColor(partnerdata.GetName(), partnerdata.m_Config.m_uQuality);

        listMessageInfo.Add(string.Format(StringManager.GetString("JIBAN_SUCCESED"), strPartnerName, strNewJiBan));


        listMessagePos.Add(GameCommon.GetTextPos(m_FormPartners[nIndex].m_txtJiBan));
        // The callback queues the scale pulse that updates this slot's count to its new value.
        listMessageCallBack.Add(delegate()
        {
            AddChangeTips(nIndex);
        }); 
        IGameUI<UIMessageList>.Instance().ShowList(listMessageInfo, listMessagePos, listMessageCallBack);
    }

    /// <summary>
    /// Queues a 0.5 second pulse for slot nIndex; the same slot can be queued more than once.
    /// </summary>
    void AddChangeTips(int nIndex)
    {
        ChangeTips ct = new ChangeTips();
        ct.m_nIndex = nIndex;
        ct.m_fTime = 0.5f;

        m_listJiBanChange.Add(ct);

        m_bJiBanChange = true;
    }

    /// <summary>
    /// Rebuilds the bond description list from every formation entry, and only does so when
    /// bVisible is true and the list widget exists.
    /// </summary>
    void ShowPartnerJiBanInfo(bool bVisible)
    {
        if (m_listHelpInfo != null)
        {
            m_listHelpInfo.SetVisible(bVisible);
            if (!bVisible) return;
        }
        else return;

        m_listHelpInfo.Clear();
        UIList.Element e = null;
        UIText txt = null;
        for (int i = 0; i < FormationManager.m_FormationDataList.Count; i++)
        {
            string strPartnerUUID = FormationManager.m_FormationDataList[i].GetPosData(FormationManager.FormationPosType.partner);
            if (strPartnerUUID != "")
            {
                RolePartner.PartnerItem partnerItem = RolePartner.GetPlayerPartner(strPartnerUUID);
                // Partners whose bond list is exactly "none" get no line.
                if (partnerItem != null && partnerItem.m_Config.m_strJiBan != "none")
                {
                    e = m_listHelpInfo.AddLine(0, false, true);
                    txt = (UIText)e.m_Collection.GetObject("txtpartnername", UIObject.UIObjectType.Text);
                    txt.SetText(GameCommon.GetQualityColor(partnerItem.GetName(), partnerItem.m_Config.m_uQuality));
                    txt = (UIText)e.m_Collection.GetObject("txthelpinfo", UIObject.UIObjectType.Text);
                    string strTextInfo = GetJiBanDes(strPartnerUUID, partnerItem.m_Config.m_strJiBan);
                    txt.SetText(strTextInfo);
                    // The element is stored on the text so TextRenderCallBack can adjust its line
                    // height once the text is rendered.
                    txt.m_pParseCallBack = TextRenderCallBack;
                    txt.m_UserData = e;
                }
            }
        }
        m_listHelpInfo.AdjustSize();
    }

    /// <summary>
    /// Makes a list line fit wrapped description text. For example, with font size 20 and a
    /// rendered height of 60, both bottom lines move down by 40 and the element grows by 40.
    /// </summary>
    void TextRenderCallBack(UIText txtInfo)
    {
        UIList.Element e = (UIList.Element)txtInfo.m_UserData;

        float fHeightChange = txtInfo.m_fRenderHeight - txtInfo.m_uFontSize;

        // Both bottom line images, with suffixes 0 and 1, are moved, including their starting Y,
        // so later layout keeps the offset.
        for (int i = 0; i < 2;i++ )
        {
            UIImage imageBottomLine = (UIImage)e.m_Collection.GetObject("image_bottom_line" + i, UIObject.UIObjectType.Image);
            imageBottomLine.m_Rect.m_fTop += fHeightChange;
            imageBottomLine.m_Rect.m_fBottom += fHeightChange;
            imageBottomLine.m_fInitY += fHeightChange;
        }
        e.m_fSize += fHeightChange;
        m_listHelpInfo.AdjustSize();
    }

    /// <summary>
    /// Returns true if any owned partner's config ID is not in use, and false for an empty partner
    /// list.
    /// </summary>
    bool IfHasOtherPartner()
    {
        foreach (RolePartner.PartnerItem item in RolePartner.m_ListPartners)
        {
            if (!FormationManager.IfPartnerOnUse(item.m_Config.m_uID))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// When the event fires while the slot view shows, it diffs the stats of each formation slot
    /// against the baselines and shows tips; bonds are not checked here.
    /// </summary>
    void OnPartnerChange()
    {
        // While the description list shows, the event is ignored and the baselines stay as they
        // are.
        if (m_bShowInfo)
        {
        }
        else
        {

            for (int i = 0; i < 6; i++)
            {
                FormationManager.PlayerFormationData formData = FormationManager.GetFormationPosData(i);
                if (formData != null)
                {
                    string partnerUUID = formData.GetPosData(FormationManager.FormationPosType.partner);
                    if (partnerUUID != "")
                    {
                        RolePartner.PartnerItem item = RolePartner.GetPlayerPartner(partnerUUID);
                        if (item != null)
                        {
                            if (!m_bInitOpen)
                            {
                                if (m_listPreAttr[i][0] != item.maxhp) ShowMessageTips(item.maxhp, m_listPreAttr[i][0], 0, i);
                                if (m_listPreAttr[i][1] != item.atk) ShowMessageTips(item.atk, m_listPreAttr[i][1], 1, i);
                                if (m_listPreAttr[i][2] != item.def) ShowMessageTips(item.def, m_listPreAttr[i][2], 2, i);
                                if (m_listPreAttr[i][3] != item.mdef) ShowMessageTips(item.mdef, m_listPreAttr[i][3], 3, i);
                            }

                            m_listPreAttr[i][0] = item.maxhp;
                            m_listPreAttr[i][1] = item.atk;
                            m_listPreAttr[i][2] = item.def;
                            m_listPreAttr[i][3] = item.mdef;
                        }
                    }
                }
            }
        }

    }


    /// <summary>
    /// Joins the description lines of each bond ID in the '-' separated list, with a newline after
    /// each non-empty line.
    /// </summary>
    string GetJiBanDes(string uuid, string idList)
    {
        string strjibandes = "";
        string[] array = idList.Split('-');
        for (int i = 0; i < array.Length; i++)
        {
            // A "none" entry returns an empty string, even if lines were built before it.
            if (array[i] == "none")
            {
                return "";
            }
            uint id = Convert.ToUInt32(array[i]);

            string strJibanOneDes = GetOneJiBanDes(uuid, id);

            if (strJibanOneDes != "")
                strjibandes += strJibanOneDes + "\n";
        }
        return strjibandes;
    }

    /// <summary>
    /// Returns whether a bond is active for the partner: for an equipment bond, every listed item
    /// must exist and be equipped on the partner; for a partner bond, every listed partner must be
    /// in use. Other types count as active.
    /// </summary>
    bool GetOneJiBanState(string uuid,uint jibanID)
    {
        JiBan.JiBanItem jibanitem = JiBan.GetPartnerJiBan(jibanID);
        if (jibanitem != null)
        {
            // 特殊情况，装备系列羁绊
            if (jibanitem.m_strType == "equip")
            {
                string[] arrayCoupleEquip = jibanitem.m_strIdList.Split('-');
                for (int i = 0; i < arrayCoupleEquip.Length; i++)
                {
                    // Entries are split on '-' and parsed as unsigned IDs; a non-numeric entry
                    // throws.
                    uint equipID = Convert.ToUInt32(arrayCoupleEquip[i]);
                    Item.Config itemConfig = Item.GetItem(equipID);
                    if (itemConfig != null)
                    {
                        if (!FormationManager.IfEquipOnPartner(uuid, equipID))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else if (jibanitem.m_strType == "partner")
            {
                string[] arrayCouplePartner = jibanitem.m_strIdList.Split('-');
                for (int i = 0; i < arrayCouplePartner.Length; i++)
                {
                    uint partnerID = Convert.ToUInt32(arrayCouplePartner[i]);
                    if (!FormationManager.IfPartnerOnUse(partnerID))
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Builds one bond's description line, with a colour prefix for active or inactive bonds, or
    /// returns an empty string when the bond is unknown or hidden.
    /// </summary>
    string GetOneJiBanDes(string uuid, uint jibanID)
    {
        JiBan.JiBanItem jibanitem = JiBan.GetPartnerJiBan(jibanID);
        if (jibanitem != null)
        {
            bool bJiBanSucceed = false;
            // 特殊情况，装备系列羁绊
            if (jibanitem.m_strType == "equip")
            {
                bJiBanSucceed = true;
                string[] arrayCoupleEquip = jibanitem.m_strIdList.Split('-');
                for (int i = 0; i < arrayCoupleEquip.Length; i++)
                {
                    uint equipID = Convert.ToUInt32(arrayCoupleEquip[i]);
                    Item.Config itemConfig = Item.GetItem(equipID);
                    // Any listed item of quality 6 or more hides the whole line, but only if the
                    // loop reaches it. With items A (not equipped) and then B (quality 6), the
                    // loop stops at A and returns the inactive line.
                    if (itemConfig != null && itemConfig.m_uQuality >= 6)
                    {
                        return "";
                    }
                    // Unlike GetOneJiBanState, an item without a config does not fail the bond
                    // here; only whether it is equipped counts.
                    if (!FormationManager.IfEquipOnPartner(uuid, equipID))
                    {
                        bJiBanSucceed = false;
                        break;
                    }
                }

                if (bJiBanSucceed)
                {
                    return GameCommon.GetJiHuoColor(true) + "[" + jibanitem.m_strName + "] " + jibanitem.m_strDesc;
                }
            }
            else if (jibanitem.m_strType == "partner")
            {
                bJiBanSucceed = true;
                string[] arrayCouplePartner = jibanitem.m_strIdList.Split('-');
                for (int i = 0; i < arrayCouplePartner.Length; i++)
                {
                    uint partnerID = Convert.ToUInt32(arrayCouplePartner[i]);
                    if (!FormationManager.IfPartnerOnUse(partnerID))
                    {
                        bJiBanSucceed = false;
                        break;
                    }
                }

                if (bJiBanSucceed)
                {
                    return GameCommon.GetJiHuoColor(true) + "[" + jibanitem.m_strName + "] " + jibanitem.m_strDesc;
                }
            }
            // Bonds that are inactive, or of another type, fall through to the inactive colour.
            return GameCommon.GetJiHuoColor(false) + "[" + jibanitem.m_strName + "] " + jibanitem.m_strDesc;
        }
        return "";
    }

}

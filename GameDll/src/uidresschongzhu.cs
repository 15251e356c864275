/*
 * Drives a panel for resetting fashion dresses. The panel lists every configured dress with owned
 * ones first, shows the selected dress on a model, and labels the action button by ownership.
 * Selection flows through OnChooseDress, which stores m_curDressIdx and m_QHDressId.
 * OnClickChongzhu then uses m_QHDressId to open a get-way panel, show a refusal tip, or send a
 * reset request with operate 2. Replies arrive on message 1806 in OnGetCZInfo. Operate 2 shows the
 * detail panel. Operate 1 sets the dress back to level 1, shows the three rewards, and rebuilds
 * the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
class UIDressChongZhu : IGameUI<UIDressChongZhu>
{
    private UIPanel m_uiPanel = null;
    private UIButton m_leftArrow = null;
    private UIButton m_rightArrow = null;
    private UIList m_dressList = null;
    private UIObject3D m_dressModel = null;
    private UIButton m_qianghuaBtn = null;
    private uint m_QHDressId = 0;
    private UIText m_jinghua = null;
    private UIObject3D m_diPan = null;
    private UIText m_czTip = null;
    private UIImage m_bindIcon = null;
    private UIText m_bindTxt = null;
    private UIText m_czBtnTxt = null;

    /// <summary>
    /// Dress configs in display order; each index matches the same index in m_dressListBtn and the
    /// list lines.
    /// </summary>
    private List<FashionDress.DressConfig> m_dressConfig = null;
    private List<DressListBtn> m_dressListBtn = new List<DressListBtn>();
    /// <summary>
    /// Index of the selected dress; -1 before the first selection so OnChooseDress never returns
    /// early on its first call.
    /// </summary>
    internal int m_curDressIdx = -1;
    /// <summary>
    /// Widgets of one list line, held so OnChooseDress can move the selection ring.
    /// </summary>
    struct DressListBtn
    {
        internal UIImage bgRing;
        internal UIIcon dressIcon;
        internal UIText level;
        internal UIText name;
        internal UIText inEquip;
    }
    private float dressCellSize = 0f;

    protected override void OnCreate()
    {
        // Registered before the panel exists, so replies are handled even while the panel is being
        // built.
        Network.Register(1806, OnGetCZInfo);
        m_uiPanel = UIManager.CreatePanel("ui/fashiondress_chongzhu.xml");

        m_diPan = (UIObject3D)m_uiPanel.GetObject("renwudipan", UIObject.UIObjectType.Object3D);
        m_dressList = (UIList)m_uiPanel.GetObject("dress_list", UIObject.UIObjectType.List);
        m_leftArrow = (UIButton)m_uiPanel.GetObject("left_btn", UIObject.UIObjectType.Button);
        m_rightArrow = (UIButton)m_uiPanel.GetObject("right_btn", UIObject.UIObjectType.Button);
        m_dressModel = (UIObject3D)m_uiPanel.GetObject("dress_model", UIObject.UIObjectType.Object3D);
        m_jinghua = (UIText)m_uiPanel.GetObject("cailiao_text", UIObject.UIObjectType.Text);
        m_qianghuaBtn = (UIButton)m_uiPanel.GetObject("qianghua_btn", UIObject.UIObjectType.Button);
        m_czTip = (UIText)m_uiPanel.GetObject("cur_lvtxt", UIObject.UIObjectType.Text);
        m_czBtnTxt = (UIText)m_uiPanel.GetObject("qianghua_text", UIObject.UIObjectType.Text);
        m_bindIcon = (UIImage)m_uiPanel.GetObject("eimage", UIObject.UIObjectType.Image);
        m_bindTxt = (UIText)m_uiPanel.GetObject("qian_txt", UIObject.UIObjectType.Text);

        m_qianghuaBtn.m_pCallBack = OnClickChongzhu;

        m_dressConfig = new List<FashionDress.DressConfig>();
        // Holds the FashionDress list itself. sortDressConfig later assigns a new list, so the
        // shared list is never reordered.
        m_dressConfig = FashionDress.m_dressConfig;

        m_leftArrow.m_pCallBack = OnLeftBtn;
        m_rightArrow.m_pCallBack = OnRightBtn;

        // Must run after the arrow and button callbacks are set, because it calls OnChooseDress.
        OnRefreshDressUI();

        m_diPan.LoadUIEffect(49);

    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    /// <summary>
    /// Stable partition into owned dresses first and then unowned ones, keeping their original
    /// relative order. For example, A (unowned), B (owned), C (unowned), D (owned) becomes B, D, A,
    /// C.
    /// </summary>
    void sortDressConfig()
    {
        List<FashionDress.DressConfig> isHvae = new List<FashionDress.DressConfig>();
        List<FashionDress.DressConfig> noHave = new List<FashionDress.DressConfig>();
        //sort
        for (int i = 0; i < m_dressConfig.Count; i++)
        {
            bool isHaveDress = CheckIsHaveDress(m_dressConfig[i]);
            if (isHaveDress == true)
            {
                isHvae.Add(m_dressConfig[i]);
            }
            else
            {
                noHave.Add(m_dressConfig[i]);
            }
        }

        List<FashionDress.DressConfig> newConfigs = new List<FashionDress.DressConfig>();
        for (int i = 0; i < isHvae.Count; i++)
        {
            newConfigs.Add(isHvae[i]);
        }
        for (int i = 0; i < noHave.Count; i++)
        {
            newConfigs.Add(noHave[i]);
        }
        m_dressConfig = newConfigs;
        //end sort
    }
    /// <summary>
    /// Rebuilds every line from m_dressConfig. Owned dresses get an enabled icon and a level label.
    /// chosenIdx ends as the last dress whose model ID matches the role's render ID, which is
    /// modelId1 when the job is 1 and modelId0 otherwise. With no match it stays -1, which
    /// OnChooseDress clamps to 0.
    /// </summary>
    void showDressList()
    {
        m_dressList.Clear();
        m_dressListBtn.Clear();

        UIObjectCollection curCollection = null;
        int chosenIdx = -1;
        for (int i = 0; i < m_dressConfig.Count; i++)
        {
            {
                curCollection = m_dressList.AddLine(0).m_Collection;
                DressListBtn cellbtn = new DressListBtn();

                UIImage bgRing = (UIImage)curCollection.GetObject("chosenRing", UIObject.UIObjectType.Image);
                UIIcon dressIcon = (UIIcon)curCollection.GetObject("dress_icon", UIObject.UIObjectType.Icon);
                UIText level = (UIText)curCollection.GetObject("dress_level", UIObject.UIObjectType.Text);
                UIText name = (UIText)curCollection.GetObject("dressName_text", UIObject.UIObjectType.Text);
                UIText inEquip = (UIText)curCollection.GetObject("inEquip_text", UIObject.UIObjectType.Text);
                UIImage chosen = (UIImage)curCollection.GetObject("uisz_yishangzhen", UIObject.UIObjectType.Image);
                UIImage nolv = (UIImage)curCollection.GetObject("uisz_dengjikuang", UIObject.UIObjectType.Image);

                name.SetText(GameCommon.GetQualityColor(m_dressConfig[i].m_color) + m_dressConfig[i].m_name);

                ItemCommodity.Config itemCom = ItemCommodity.GetCommodity(m_dressConfig[i].m_comid);
                dressIcon.Load(itemCom.m_strIcon);

                if (!CheckIsHaveDress(m_dressConfig[i]))
                {
                    dressIcon.SetEnable(false);
                    level.SetVisible(false);
                    nolv.SetVisible(false);
                }
                else
                {
                    RoleItem.ShizhuangItem curItem = GetShizhuangItem(m_dressConfig[i]);
                    dressIcon.SetEnable(true);
                    level.SetVisible(true);
                    level.SetText("lv:" + curItem.m_level);
                    nolv.SetVisible(true);
                }

                bool isInEquip = false;
                if (RoleInfo.m_uJob == 1)
                {
                    isInEquip = RoleInfo.m_uRenderID == m_dressConfig[i].m_modelId1;
                }
                else
                {
                    isInEquip = RoleInfo.m_uRenderID == m_dressConfig[i].m_modelId0;
                }
                if (isInEquip == true)
                {
                    chosenIdx = i;
                    chosen.SetVisible(true);
                }
                else
                {
                    chosen.SetVisible(false);
                }
                // A C# for-loop variable is shared by all closures, so each icon callback needs
                // this per-iteration copy to keep its own index.
                int idx = i;
                dressIcon.m_pCallBack = () => { OnChooseDress(idx); };
                cellbtn.bgRing = bgRing;
                cellbtn.dressIcon = dressIcon;
                cellbtn.level = level;
                cellbtn.name = name;
                cellbtn.inEquip = inEquip;

                m_dressListBtn.Add(cellbtn);
            }
        }
        
        // Computed in float because m_fSize is multiplied first. For example, with size 100 and 10
        // dresses, 100 * 5 / 9 gives about 55.6. With fewer than 5 dresses the result is negative
        // and is clamped to 0.
        dressCellSize = (m_dressList.m_ListElement[0].m_fSize) * (m_dressConfig.Count - 5) / (m_dressConfig.Count - 1);
        if(dressCellSize<0)
            dressCellSize = 0;
        m_dressList.AdjustSize(); 
        OnChooseDress(chosenIdx);
    }

    /// <summary>
    /// Clamps idx into the valid line range, so the arrows stop at either end. The ring is updated
    /// on every call, but the tip, button text and model are only refreshed when the index changes.
    /// </summary>
    internal void OnChooseDress(int idx)
    {
        if(idx > m_dressListBtn.Count-1) 
        {
            idx = m_dressListBtn.Count-1;
        }
        else if(idx < 0) 
        {
            idx = 0;
        }
        for (int i = 0; i < m_dressListBtn.Count; i++)
        {
            if (idx == i)
            {
                m_dressListBtn[i].bgRing.SetVisible(true);
            }
            else
            {
                m_dressListBtn[i].bgRing.SetVisible(false);
            }
        }

        if(m_curDressIdx == idx)
        {
            return;
        }
        m_curDressIdx = idx;

        if(CheckIsHaveDress(m_dressConfig[m_curDressIdx]))
        {
            
            // A nonzero m_QHDressId marks the selection as owned. OnClickChongzhu reads it to
            // decide between sending a reset request and opening the get-way panel.
            m_QHDressId = m_dressConfig[m_curDressIdx].m_defineid;
            RoleItem.ShizhuangItem curDress = GetShizhuangItem(m_dressConfig[m_curDressIdx]);

            bool isin = false;
            if (RoleInfo.m_uJob == 1)
            {
                isin = RoleInfo.m_uRenderID == m_dressConfig[m_curDressIdx].m_modelId1;
            }
            else
            {
                isin = RoleInfo.m_uRenderID == m_dressConfig[m_curDressIdx].m_modelId0;
            }
            // A worn dress and a level-1 dress both show the same DRESS_NOTCZ0 tip. Other owned
            // dresses show no tip.
            m_czTip.SetVisible(false);
            if (isin)
            {
                m_czTip.SetVisible(true);
                m_czTip.SetText(StringManager.GetString("DRESS_NOTCZ0"));
            }
            else if (curDress.m_level == 1)
            {
                m_czTip.SetVisible(true);
                m_czTip.SetText(StringManager.GetString("DRESS_NOTCZ0"));
            }
            m_bindIcon.SetVisible(true);
            m_bindTxt.SetVisible(true);
            m_czBtnTxt.SetText(StringManager.GetString("DRESS_CHONGZHU"));
        }
        else
        {
            m_QHDressId = 0;
            m_czTip.SetVisible(true);
            m_czTip.SetText(StringManager.GetString("DRESS_NOTCZ3"));
            m_bindIcon.SetVisible(false);
            m_bindTxt.SetVisible(false);
            m_czBtnTxt.SetText(StringManager.GetString("DRESSUI_HUOQU"));
        }
        // The model is always destroyed first; it is reloaded only for sex 0 or 1, so any other
        // value leaves it empty.
        m_dressModel.Destroy();
        if (RoleInfo.m_uSex == 0)
        {
            m_dressModel.Load(m_dressConfig[m_curDressIdx].m_modelId0);
        }
        else if (RoleInfo.m_uSex == 1)
        {
            m_dressModel.Load(m_dressConfig[m_curDressIdx].m_modelId1);
        }
    }
    /// <summary>
    /// Sort must precede the rebuild, because showDressList and the line callbacks use indices into
    /// the sorted list.
    /// </summary>
    internal void OnRefreshDressUI()
    {
        sortDressConfig();
        showDressList();
        
        
    }
    private void OnLeftBtn()
    {
        int targetidx = m_curDressIdx;
        targetidx -= 1;
        OnChooseDress(targetidx);
    }
    private void OnRightBtn()
    {
        int targetidx = m_curDressIdx;
        targetidx += 1;
        OnChooseDress(targetidx);   
    }
    /// <summary>
    /// Linear match on m_defineid against the role's owned dress items.
    /// </summary>
    private bool CheckIsHaveDress(FashionDress.DressConfig dress)
    {
        for (int i = 0; i < RoleItem.m_ListShizhuangItem.Count; i++)
        {
            if (RoleItem.m_ListShizhuangItem[i].m_Config.m_defineid == dress.m_defineid)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns null for unowned dresses; callers only use it after an ownership check.
    /// </summary>
    RoleItem.ShizhuangItem GetShizhuangItem(FashionDress.DressConfig dress)
    {
        for (int i = 0; i < RoleItem.m_ListShizhuangItem.Count; i++)
        {
            if (RoleItem.m_ListShizhuangItem[i].m_Config.m_defineid == dress.m_defineid)
            {
                return RoleItem.m_ListShizhuangItem[i];
            }
        }
        return null;
    }
    /// <summary>
    /// An unowned selection opens the get-way panel for its commodity. An owned one is refused with
    /// a tip while worn or at level 1, and otherwise sends a reset request with operate 2 for
    /// m_QHDressId.
    /// </summary>
    void OnClickChongzhu()
    {
        if(m_QHDressId == 0)
        {
            ItemCommodity.Config curCommodity = ItemCommodity.GetCommodity(m_dressConfig[m_curDressIdx].m_comid);
            IGameUI<ItemGetWay>.Instance().ShowGetway(curCommodity);
        }
        else
        {
            RoleItem.ShizhuangItem curDress = GetShizhuangItem(m_dressConfig[m_curDressIdx]);

            bool isin = false;
            if(RoleInfo.m_uJob == 1)
            {
                isin = RoleInfo.m_uRenderID == m_dressConfig[m_curDressIdx].m_modelId1;
            }
            else
            {
                isin = RoleInfo.m_uRenderID == m_dressConfig[m_curDressIdx].m_modelId0;
            }
            if(isin)
            {
                TipsManage.ShowTips(StringManager.GetString("DRESS_NOTCZ1"));   
            }
            else if(curDress.m_level == 1)
            {
                TipsManage.ShowTips(StringManager.GetString("DRESS_NOTCZ2"));   
            }
            else
            {
                CS_FormationHyDress curReq = new CS_FormationHyDress();
                curReq.dressid = m_QHDressId;
                curReq.operate = 2;
                Network.Send(curReq);
            }
        }
        
    }
    /// <summary>
    /// Replies with a nonzero error are ignored. Operate 2 forwards the packet to the reset detail
    /// panel. Operate 1 closes that panel, marks the dress as level 1, and refreshes this one.
    /// </summary>
    private void OnGetCZInfo(GaldevioPacket p)
    {
        
        SC_FormationHyDressRet curPacket = new SC_FormationHyDressRet(p);
        if(curPacket != null && curPacket.error == 0)
        {
            if(curPacket.operate == 2)
            {
                IGameUI<UIDressCZJL>.Instance().ShowInfo(curPacket);
            }
            else if (curPacket.operate == 1)
            {
                IGameUI<UIDressCZJL>.Close();
                FashionDress.DressConfig curDress = FashionDress.GetDressData(curPacket.dressid);
                RoleItem.ShizhuangItem curShizhuang = GetShizhuangItem(curDress);
                curShizhuang.m_level = 1; //更新对应时装的跟新对应时装的对应层次

                //顯示 宝箱来的奖励
                List<UIGetRewards.RewardInfo> rewards = new List<UIGetRewards.RewardInfo>();
                // Builds three ';'-separated entries with no trailing separator, so the split
                // yields exactly the three parts read below. For example, comid 300, getitem 5 and
                // getbind 20 give "4-300-1;4-40063-5;52-0-20", which parses to type 4 id 300 count
                // 1, type 4 id 40063 count 5, and type 52 id 0 count 20.
                string chuanshizhuang = "4-"+curDress.m_comid+"-1;";
                string shenzhufu = "4-40063-"+curPacket.getitem+";";
                string bdzs = "52-0-"+curPacket.getbind;
                string curcontent = chuanshizhuang + shenzhufu + bdzs;
                string[] cellSplited = curcontent.Split(';');
                for (int j = 0; j < 3; ++j)
                {
                    //item_type-id-num;-item_type - id - num; - item_type - id - num;
                    UIGetRewards.RewardInfo rwdCell = new UIGetRewards.RewardInfo();

                    string[] curSplitInfo = cellSplited[j].Split('-');
                    rwdCell.itemtype = (byte)Convert.ToUInt32(curSplitInfo[0]);
                    rwdCell.id = Convert.ToUInt32(curSplitInfo[1]);
                    rwdCell.num = Convert.ToUInt32(curSplitInfo[2]);
                    rewards.Add(rwdCell);
                }
                UIGetRewards.ShowResult(rewards);
                // Re-sorts and rebuilds, because the reset may change which dress is shown as
                // chosen.
                OnRefreshDressUI();
            }
        }
    }

    private void OnClickClose()
    {
        IGameUI<UIDressChongZhu>.Close();
    }
}

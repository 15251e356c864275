/*
 * Shows a list of energy rewards, one slot per reward type, and lets the player claim any whose
 * progress has reached the required amount. OnCreate collects each slot's controls into arrays by
 * slot index. ShowUI then orders the types so claimable ones come first, unreached ones next and
 * claimed ones last, and ShowUiByType fills the slots in that order. An overall bar shows claims
 * made against claims allowed. All claim buttons share one handler, which reads the reward from
 * the clicked button's user data.
 */
using UnityEngine;

//*******能量奖励列表界面**************
class UIEnergyAwards : IGameUI<UIEnergyAwards>
{
    private UIPanel m_uiPanel = null;

    //*******界面控件相关********
    private UIText[] m_title = new UIText[(int)UIEnergyAwardsType.UIEnergyAwards_Type_Max];
    /// <summary>
    /// These arrays hold controls by display slot, not by reward type; which type appears in a slot
    /// is decided by ShowUI's ordering.
    /// </summary>
    private UIText[] m_jinDu = new UIText[(int)UIEnergyAwardsType.UIEnergyAwards_Type_Max];
    private UIText[] m_des = new UIText[(int)UIEnergyAwardsType.UIEnergyAwards_Type_Max];
    private UIIcon[] m_awardsIcon = new UIIcon[(int)UIEnergyAwardsType.UIEnergyAwards_Type_Max];   
    private UIButton[] m_lingQu = new UIButton[(int)UIEnergyAwardsType.UIEnergyAwards_Type_Max];
    private UIText[] m_lingQu_text = new UIText[(int)UIEnergyAwardsType.UIEnergyAwards_Type_Max];

    private UIProgress m_progress = null;
    private UIText m_progressText = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uienergyawards.xml");

        // If the layout fails to load, the method returns before any lookups, leaving every array
        // entry null.
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uienergyawards.xml is error");
            return;
        }

        //关闭按钮
        UIButton button = (UIButton)m_uiPanel.GetObject("button_Close");
        button.m_pCallBack = () => { OnClickClose(); };

        string name = "";

        // Control names carry the slot index as a suffix, so slot 2 uses icon_Award_2, button_OK_2
        // and so on.
        for (int i = 0; i < (int)UIEnergyAwardsType.UIEnergyAwards_Type_Max; ++i)
        {
            name = "icon_Award_" + i.ToString();
            m_awardsIcon[i] = (UIIcon)m_uiPanel.GetObject(name);

            name = "text_Award_Name_" + i.ToString();
            m_title[i] = (UIText)m_uiPanel.GetObject(name);

            name = "button_OK_" + i.ToString();
            m_lingQu[i] = (UIButton)m_uiPanel.GetObject(name);

            name = "txt_OK_" + i.ToString();
            m_lingQu_text[i] = (UIText)m_uiPanel.GetObject(name);
            
            name = "text_Award_des_" + i.ToString();
            m_des[i] = (UIText)m_uiPanel.GetObject(name);

            name = "text_Award_press_" + i.ToString();
            m_jinDu[i] = (UIText)m_uiPanel.GetObject(name);

        }   
        m_progress = (UIProgress)m_uiPanel.GetObject("renwujindu");
        m_progressText = (UIText)m_uiPanel.GetObject("text_jingdushu");
        
        ShowUI();       
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }
    
    void OnClickClose()
    {
        // Instance(false) is checked for null, so the energy window's red marker is refreshed only
        // when that window exists.
        if (IGameUI<UIEnergy>.Instance(false) != null)
        {
            IGameUI<UIEnergy>.Instance(false).showAwardsRedImage();
        }          
            IGameUI<UIEnergyAwards>.Close(false);           
    }

    internal void ShowUI()
    {
        System.Collections.Generic.List<int> listType = new System.Collections.Generic.List<int>();
        System.Collections.Generic.List<int> listType2 = new System.Collections.Generic.List<int>();
        System.Collections.Generic.List<int> listType3 = new System.Collections.Generic.List<int>();

        // Types with no award data are skipped, so fewer slots than the array size may be filled.
        for (int i = 0; i < (int)UIEnergyAwardsType.UIEnergyAwards_Type_Max; ++ i)
        {
            EnergyAwardInfo data = EnergyManage.getEnergyAwardsByType((UIEnergyAwardsType)i);
            
            if (data != null)
            {
                uint limit = data.m_tiaoJian;
                uint value = EnergyManage.getJingDuByColor(data.m_color);
                bool isGot = EnergyManage.getEnergyAwardsOverByType((UIEnergyAwardsType)i);
                
                //已领取放最后
                if (isGot)
                {
                    listType2.Add(i);
                }
                else
                {
                    //未领取成功参数 放第一

                    if (value >= limit)
                    {
                        listType.Add(i);
                    }
                    //未成功参数 放中间
                    else
                    {
                        listType3.Add(i);
                    }
                }
            }
        }
        // Appending gives the final order: reached but unclaimed, then not reached, then claimed,
        // each group in ascending type order. If type 0 is claimed, type 1 reached and type 2 not
        // reached, the order is 1, 2, 0, so type 1 fills slot 0.
        listType.AddRange(listType3);
        listType.AddRange(listType2);
        for (int i = 0; i < listType.Count;++i)
        {
            ShowUiByType((UIEnergyAwardsType)listType[i],i);
        }
      
        int getTimes = EnergyManage.GetCurrGetTimes();
        int canGetTimes = EnergyManage.GetCanGetTimes();
        // The ratio is clamped to 1: with 5 claims against 4 allowed, the bar is full while the
        // text still reads "5/4".
        float process = (float)getTimes / canGetTimes;
        if (process > 1f)
        {
            process = 1f;
        }
        m_progress.SetValue(process);
        m_progressText.SetText(getTimes.ToString() + "/" + canGetTimes.ToString());
    }

    internal void ShowUiByType(UIEnergyAwardsType awardType,int idxawArdType)
    {
        EnergyAwardInfo data = EnergyManage.getEnergyAwardsByType(awardType);
            
        if (data != null)
        {
            int i = idxawArdType;
            // The award string is split on '-' as type-id-count, so "1-2001-5" yields type 1, item
            // 2001 and count 5. Convert.ToUInt32 throws on a non-numeric part. A string with fewer
            // than three parts leaves the icon, title and description unchanged.
            string[] rewardStr = data.m_award.Split('-');
            if (rewardStr.Length >= 3)
            {
                uint id = System.Convert.ToUInt32(rewardStr[1]);
                uint count = System.Convert.ToUInt32(rewardStr[2]);
                uint type = System.Convert.ToUInt32(rewardStr[0]);
                Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);

                if (rewardItem != null)
                {
                    // The lambda captures this slot's rewardItem, so each icon opens its own item.
                    m_awardsIcon[i].m_pCallBack = () => { showAwardsIcon(rewardItem); };
                    m_awardsIcon[i].LoadItem(rewardItem);
                    m_des[i].SetText(data.m_des);
                    m_title[i].SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName + " #Cx" + count.ToString());
                }
            }
            // Progress text is set even when the reward item lookup failed.
            uint limit = data.m_tiaoJian;
            uint value = EnergyManage.getJingDuByColor(data.m_color);
            m_jinDu[i].SetText(StringManager.GetString("MISSION_PROGRESS") + ":" + value + "/" + limit);

            bool isGot = EnergyManage.getEnergyAwardsOverByType(awardType);

            // A claimed reward hides its progress text and locks its button. Unclaimed rewards
            // show the same label whether enabled or not, but only an enabled one gets the click
            // handler and data.
            if (isGot)
            {
                m_jinDu[i].SetVisible(false);
                m_lingQu[i].SetState((int)UIStateType.DISABLE);
                m_lingQu_text[i].SetText(StringManager.GetString("MISSION_STATE3"));

            }
            else
            {
                if (value >= limit)
                {
                    m_lingQu[i].SetState((int)UIStateType.ENABLE);
                    m_lingQu_text[i].SetText(StringManager.GetString("MISSION_GET2"));
                    // Storing the award data on the button lets one LingQuOnClick serve every
                    // slot.
                    m_lingQu[i].m_UserData = data;
                    m_lingQu[i].m_pCallBack = LingQuOnClick;
                }
                else
                {
                    m_lingQu[i].SetState((int)UIStateType.DISABLE);
                    m_lingQu_text[i].SetText(StringManager.GetString("MISSION_GET2"));
                }
            }
        }
        // The panel mesh is rebuilt after each slot is filled.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }
    //展开界面
    void showAwardsIcon(Item.Config rewardItem)
    {
        UIItemInfo itemInfo = IGameUI<UIItemInfo>.Instance();
        itemInfo.showItemInfoLayer(rewardItem, 0, 0);
    }

    void LingQuOnClick()
    {
        // UIManager.m_pSender is the clicked button, so this cast reads the EnergyAwardInfo stored
        // on it in ShowUiByType.
        EnergyAwardInfo energyInfo = (EnergyAwardInfo)UIManager.m_pSender.m_UserData;

        if (energyInfo != null)
        {
            EnergyManage.getEnergyAward(energyInfo.m_id, energyInfo.m_type);
        }
    }
}

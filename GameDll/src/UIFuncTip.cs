/*
 * A side panel listing functions that open at coming levels, which slides horizontally between a
 * shown position (x 1080) and a hidden one (x 1200). OnCreate places the panel and builds the
 * list. OnUpdate rebuilds the list when the role's level rises, moves the panel 30 units per frame
 * toward the state set in m_stretchMark, and toggles a scroll hint arrow. Clicking an entry shows
 * level rewards, opens a detail window or shows a text tip. The static m_IsFirstOpen is shared by
 * every instance, so the panel opens already expanded until OnButtonFold clears it.
 */
using UnityEngine;
using System.Collections.Generic;

class UIFuncTip : IGameUI<UIFuncTip>
{
    private UIPanel m_uiPanel = null;

    /// <summary>
    /// Being static, this flag survives closing and reopening the panel; only OnButtonFold sets it
    /// to false.
    /// </summary>
    private static bool m_IsFirstOpen = true;
    private bool m_isAlreadyShow = false;
    /// <summary>
    /// m_stretchMark is the requested state (true means expanded), and m_isAlreadyShow says whether
    /// the panel has arrived there; OnUpdate moves the panel while the two disagree.
    /// </summary>
    private bool m_stretchMark = false;
    private bool m_isShowObj = false;
    private const float m_maxPosx = 1200;
    private const float m_minPosx = 1080;
    private const float m_addPosx = 30;
    private const float m_Posy = 0;
    private float m_curPosx = m_maxPosx;
    private UIList m_list;
    /// <summary>
    /// The last role level seen; OnUpdate compares against it so the list is rebuilt only after a
    /// level rise.
    /// </summary>
    private uint m_level = 0;
    /// <summary>
    /// Holds the open level of the last distinguish-2 entry from ShowUI, which is passed on to the
    /// reward window.
    /// </summary>
    private uint m_levelLimit = 0;
    private UIObject3D m_tipArrowObj;

    protected override void OnCreate()
    {
        m_level = RoleInfo.m_uLevel;
        m_uiPanel = UIManager.CreatePanel("ui/ui_newopen.xml");
        m_uiPanel.m_bEventInRect = false;
        // When a FubenStage or FubenChapter window exists, the panel starts at y -110, otherwise
        // at 0. Both flags are set true, so no slide runs on the first frames.
        if (m_IsFirstOpen)
        {
            if (IGameUI<FubenStage>.Instance(false) != null)
            {
                m_uiPanel.SetPosition(m_minPosx, -110);
            }
            else if (IGameUI<FubenChapter>.Instance(false) != null)
            {
                m_uiPanel.SetPosition(m_minPosx, -110);
            }
            else
            {
                m_uiPanel.SetPosition(m_minPosx, m_Posy);
            }           
            m_isAlreadyShow = true;
            m_stretchMark = true;
            m_curPosx = m_minPosx;
        }
        else
        {
            m_uiPanel.SetPosition(m_maxPosx, m_Posy);
        }
        
        m_list = (UIList)m_uiPanel.GetObject("elist");
        m_list.m_bRollEnable = false;
        m_tipArrowObj = (UIObject3D)m_uiPanel.GetObject("effect_right");
        this.ShowUI();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        if (m_level < RoleInfo.m_uLevel)
        {
            m_level = RoleInfo.m_uLevel;
            ShowUI();
        }
        // Sliding in from 1200 takes four frames (1170, 1140, 1110, 1080), after which
        // m_isAlreadyShow becomes true. Each step writes y as m_Posy, so a -110 starting height is
        // replaced once the panel moves.
        if (m_stretchMark && !m_isAlreadyShow)
        {
            m_curPosx -= m_addPosx;
            if (m_curPosx <= m_minPosx)
            {
                m_curPosx = m_minPosx;
                m_isAlreadyShow = true;
            }
            m_uiPanel.SetPosition(m_curPosx, m_Posy);
        }
        else if (!m_stretchMark && m_isAlreadyShow)
        {
            m_curPosx += m_addPosx;
            if (m_curPosx >= m_maxPosx)
            {
                m_curPosx = m_maxPosx;
                m_isAlreadyShow = false;
            }
            m_uiPanel.SetPosition(m_curPosx, m_Posy);
        }

        if (m_isShowObj)
        {
            // The arrow hides once the slider value reaches the element size minus the list size.
            // For example, sizes 400 and 250 give 150.
            float frameSize = m_list.m_fElementSize - m_list.m_fListSize;

            if (frameSize <= m_list.m_Scroll.m_fSlider)
            {
                m_tipArrowObj.SetVisible(false);
            }
            else
            {
                m_tipArrowObj.SetVisible(true);               
            }
        }
    }
    void ShowUI()
    {
        m_list.Clear();
        List<NewFuncConfig.NewFuncData> funcDataList = NewFuncConfig.GetNextShowFuncData();
        // The arrow and its per-frame check are enabled only when more than two entries are
        // listed.
        m_tipArrowObj.SetVisible(funcDataList.Count > 2);
        m_isShowObj = (funcDataList.Count > 2);
        for (int i = 0; i < funcDataList.Count; i++)
        {
            // Copying i gives each lambda its own index; capturing the loop variable would leave
            // every button reading its final value, which is past the end of the list.
            int idx = i;
            UIList.Element elem = m_list.AddLine(0);
            UIImage button = (UIImage)elem.m_Collection.GetObject("ebutton");
            UIImage backFlagImg = (UIImage)elem.m_Collection.GetObject("flag");
            UIText name = (UIText)elem.m_Collection.GetObject("etext");
            UIText lv = (UIText)elem.m_Collection.GetObject("lucktext");
            button.Load(funcDataList[i].m_icon);
            // Flag values 1 to 3 pick an image; any other nonzero value shows the flag with
            // whatever image it already had.
            backFlagImg.SetVisible(funcDataList[i].m_backFlag != 0);
            if (funcDataList[i].m_backFlag != 0)
            {
                switch (funcDataList[i].m_backFlag)
                {                   
                    case 1:
                        backFlagImg.Load("open_bianjie0");
                        break;
                    case 2:
                        backFlagImg.Load("open_tisheng0");
                        break;
                    case 3:
                        backFlagImg.Load("open_hexin0");
                        break;
                    default:
                        break;
                }
            }          
            name.SetText(funcDataList[i].m_title);
            lv.SetText(funcDataList[i].m_openLv.ToString() + StringManager.GetString("FUNCOPENTIP"));
            UIText prompt = (UIText)elem.m_Collection.GetObject("infoText");
            if (funcDataList[i].m_distinguish == 1)
            {
                prompt.SetText(string.Format(StringManager.GetString("FUNCOPENTIP5"), funcDataList[i].m_openLv));               
            }
            else if (funcDataList[i].m_distinguish == 2)
            {
                // If several entries have distinguish 2, the last one's level is kept.
                m_levelLimit = funcDataList[i].m_openLv;
                prompt.SetText(string.Format(StringManager.GetString("FUNCOPENTIP6"), funcDataList[i].m_openLv));              
            }
           
            
            button.m_pCallBack = () => { OnClickFuncBtn(funcDataList[idx]); };
        }
        m_list.AdjustSize();
    }

    void OnClickFuncBtn(NewFuncConfig.NewFuncData data)
    {
        // The guide step is completed before the click is handled, so it advances whichever branch
        // follows.
        if (GuideManager.IsCurrentGuide("shuijing06"))
        {
            GuideManager.CompleteGuide(162u);
            GuideManager.StartGuideList(0u, false);
        }
        // distinguish 2 takes precedence over m_recommend, and its reward list comes from m_desc.
        if (data.m_distinguish == 2)
        {
            ShowAwardInfo(data.m_desc);
        }
        else if (data.m_recommend == 1)
        {
           IGameUI<UINewFunc>.Instance().ShowUIInfo(data);
        }
        else
        {
            TipsManage.ShowTips(data.m_title + StringManager.GetString("FUNCOPENTIP2") + data.m_openLv.ToString() + StringManager.GetString("FUNCOPENTIP4"));
        }
    }
    void OnButtonFold()
    {
        if (m_IsFirstOpen)
        {
            m_IsFirstOpen = false;
        }  
        // This toggles the requested state; expanding also rebuilds the list so it matches the
        // current level.
        if (m_isAlreadyShow)
        {
            m_stretchMark = false;
        }
        else
        {
            m_stretchMark = true;
            this.ShowUI();
        }
    }
    //显示等级奖励
    void ShowAwardInfo(string awardInfoTmp)
    {
        List<UIGetRewards.RewardInfo> rewardList = new List<UIGetRewards.RewardInfo>();
        List<Item.Config> rewardItem_List = new List<Item.Config>();
        List<int> count_List = new List<int>();
        // Entries are separated by ';' and each is type-id-count, so "1-100-2;3-5-10" gives two
        // items with counts 2 and 10. Entries with fewer than three parts are skipped.
        string[] awards = awardInfoTmp.Split(';');
        for (int i = 0; i < awards.Length; i++)
        {
            string[] rewardStr = awards[i].Split('-');
            if (rewardStr.Length < 3)
            {
                continue;
            }
            uint id = System.Convert.ToUInt32(rewardStr[1]);
            uint count = System.Convert.ToUInt32(rewardStr[2]);
            uint type = System.Convert.ToUInt32(rewardStr[0]);
            Item.Config reward = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);
            // A null lookup result is still added, keeping the item list aligned with count_List.
            rewardItem_List.Add(reward);
            count_List.Add((int)count);
        }
        showAwardsInfo(rewardItem_List, count_List);
        if (rewardList.Count > 0)
        {
            UIGetRewards.ShowResult(rewardList);
        }
    }
    //展开界面
    void showAwardsInfo(List<Item.Config> rewardItem_List, List<int> count_List)
    {
        // The reward window gets both parallel lists and m_levelLimit, the level set by the last
        // ShowUI.
        IGameUI<UIRewardListNextLibao>.Instance().showItemInfoLayer(rewardItem_List, count_List, m_levelLimit);
    }
}

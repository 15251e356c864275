/*
 * Fills the service-war stage panel. OnCreate loads the panel and caches six per-stage score
 * texts, six reward lists and six current-stage markers, plus eight frame pieces, all starting
 * hidden. ShowStage then writes the player's score and stage and fills each stage slot's reward
 * rows from ServiceWarConfig. It also wraps the player's stage image in the eight-piece frame.
 * Each reward icon keeps its "type-id-num" code in m_UserData, and OnClickItem parses that code
 * back to open the item info window.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;

class UIServiceWarStage : IGameUI<UIServiceWarStage>
{
    UIPanel m_uiPanel = null;
    UIText m_txtMyScore = null;
    UIText m_txtMyStage = null;
    /// <summary>
    /// Indexed by stage slot 0..5, in the ascending key order that ShowStage walks.
    /// </summary>
    UIText[] m_txtScore = new UIText[6];
    UIList[] m_listStageReward = new UIList[6];
    UIImage[] m_imgCurState = new UIImage[6];
    /// <summary>
    /// Frame pieces around the current stage image. OnCreate and ShowStage use only slots 0..7,
    /// ordered top-left, top, top-right, left, right, bottom-left, bottom, bottom-right.
    /// </summary>
    UIImage[] m_imgSelect = new UIImage[9];

    // Create
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiservice_war_stage.xml");

        m_uiPanel.SetCallBack("btn_close", OnButtonClose, UIObject.UIObjectType.TypeMax, null);
        m_txtMyScore = (UIText)m_uiPanel.GetObject("txt_score", UIObject.UIObjectType.Text);
        m_txtMyStage = (UIText)m_uiPanel.GetObject("txt_stage", UIObject.UIObjectType.Text);

        // One loop fetches both groups: slots 0..5 also get their stage widgets, while all eight
        // get a frame piece. Everything starts hidden, so ShowStage alone decides what appears.
        for (int i = 0; i < 8; i++)
        {
            if (i < 6)
            {
                m_txtScore[i] = (UIText)m_uiPanel.GetObject("txt_stage_score_" + i, UIObject.UIObjectType.Text);
                m_listStageReward[i] = (UIList)m_uiPanel.GetObject("list_reward_" + i, UIObject.UIObjectType.List);
                m_listStageReward[i].m_bRollEnable = false;
                m_imgCurState[i] = (UIImage)m_uiPanel.GetObject("img_cur_state_" + i, UIObject.UIObjectType.Image);
                m_imgCurState[i].SetVisible(false);
            }
            
            m_imgSelect[i] = (UIImage)m_uiPanel.GetObject("img_select_" + i, UIObject.UIObjectType.Image);
            m_imgSelect[i].SetVisible(false);
        }

        // Must stay last, because ShowStage writes to every widget fetched above.
        ShowStage();
    }

    // Destroy
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }

    void OnButtonClose()
    {
        Close();
    }

    // 显示段位数据
    void ShowStage()
    {
        // The stage is derived from the current score. uStageID is later compared with each
        // entry's m_uDefineID and with the Stage enum range.
        uint uStageID = ServiceWarConfig.GetStage(ServiceWarManager.m_uScore);        
        m_txtMyScore.SetText(StringManager.GetString("SERVICE_WAR_CUR_SCORE") + ": " + ServiceWarManager.m_uScore);
        m_txtMyStage.SetText(StringManager.GetString("SERVICE_WAR_CUR_STAGE") + ": " +
            StringManager.GetString("NUMBER_" + uStageID) + StringManager.GetString("SERVICE_WAR_STAGE"));

        // Stage entries are shown in ascending key order, and only the first six keys get a slot.
        // Slots past the key count keep the hidden marker and the untouched texts from OnCreate.
        ArrayList numKeys = new ArrayList(ServiceWarConfig.m_ListStagekEnc.Keys);
        numKeys.Sort();
        for (int i = 0; i < 6; i++)
        {
            if(i < numKeys.Count)
            {
                ServiceWarConfig.StageEnc stageEnc = ServiceWarConfig.GetStageEnc((uint)numKeys[i]);            
                if(null != stageEnc)
                {
                    m_txtScore[i].SetText(StringManager.GetString("SERVICE_WAR_SCORE") + ":" + stageEnc.m_uMinScore);
                    m_imgCurState[i].SetVisible(uStageID == stageEnc.m_uDefineID);

                    // m_strEnc is a ';'-separated list of rewards, each written as type-id-num.
                    string[] gifts = stageEnc.m_strEnc.Split(';');

                    UIList.Element ele = null;
                    // Rewards go two per list line, so the line count rounds up. For example, 3
                    // rewards give nCount 2, so j runs 0..3 and lines are added at j 0 and 2. The
                    // j = 3 cell has no reward and is hidden.
                    int nCount = (gifts.Length % 2 == 0 ? gifts.Length / 2 : gifts.Length / 2 + 1);
                    for (int j = 0; j < nCount * 2; j++)
                    {
                        if((j % 2) == 0)
                        {
                            ele = m_listStageReward[i].AddLine(0, false, true, -1);
                        }

                        // Column 0 or 1 of the current line is picked by the parity of j. ele is
                        // always set here, because an even j comes first on each line.
                        UIIcon icon = (UIIcon)ele.m_Collection.GetObject("icon_item_" + (j % 2), UIObject.UIObjectType.Icon);
                        UIText txt = (UIText)ele.m_Collection.GetObject("txt_count_" + (j % 2), UIObject.UIObjectType.Text);

                        if (j < gifts.Length)
                        {
                            string[] codes = gifts[j].Split('-');
                            uint type = uint.Parse(codes[0]);
                            uint id = uint.Parse(codes[1]);
                            uint num = uint.Parse(codes[2]);
                            // load item code is like:type + '-' + itemID + '-' + itemNum
                            Item.Config config = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);
                            if (null != config)
                            {
                                icon.LoadItem(config, true);
                                // The raw code is stored on the icon so that OnClickItem can
                                // rebuild the config from the click sender.
                                icon.m_UserData = gifts[j];
                                icon.m_pCallBack = OnClickItem;
                                txt.SetText("x" + ServiceWarManager.ChangeNumberToString(num));
                                // continue skips the hiding below. A reward whose config is not
                                // found falls through and hides its cell like an empty one.
                                continue;
                            }
                        }
                        
                        icon.SetVisible(false);      
                        txt.SetVisible(false);
                    }

                    m_listStageReward[i].AdjustSize();
                }
            }            
        }

        // Only stages from E_GRAND_MASTER to E_MASTER, inclusive, get a frame. The image name
        // index is the offset from E_GRAND_MASTER, so E_GRAND_MASTER itself maps to img_stage_0.
        if (uStageID >= (uint)UIServiceWarMain.Stage.E_GRAND_MASTER
            && uStageID <= (uint)UIServiceWarMain.Stage.E_MASTER)
        {
            UIImage imgStage = (UIImage)m_uiPanel.GetObject("img_stage_" + (uStageID - (uint)UIServiceWarMain.Stage.E_GRAND_MASTER), UIObject.UIObjectType.Image);
            if (null != imgStage)
            {               
                // The frame rect is the image's initial bounds grown by 7 on each side
                // horizontally and by 6 vertically. For example, an image at (100, 50) sized 80x40
                // gives left 93, top 44, width 94 and height 52.
                UIRect rect = new UIRect();
                rect.m_fLeft = imgStage.m_fInitX - 7;
                rect.m_fTop = imgStage.m_fInitY - 6;
                rect.m_fRight = rect.m_fLeft + imgStage.m_fInitWidth + 14;
                rect.m_fBottom = rect.m_fTop + imgStage.m_fInitHeight + 12;

                // 上左
                m_imgSelect[0].m_Rect.SetSize(rect.m_fLeft, rect.m_fTop,
                    m_imgSelect[0].m_Render.GetUVWidth(), m_imgSelect[0].m_Render.GetUVHeight());
                // 上中
                m_imgSelect[1].m_Rect.SetSize(m_imgSelect[0].m_Rect.m_fRight, rect.m_fTop,
                    rect.GetWidth() - m_imgSelect[0].m_Rect.GetWidth() - m_imgSelect[2].m_Render.GetUVWidth(), m_imgSelect[0].m_Render.GetUVHeight());
                // 上右
                m_imgSelect[2].m_Rect.SetSize(m_imgSelect[1].m_Rect.m_fRight, rect.m_fTop,
                    m_imgSelect[2].m_Render.GetUVWidth(), m_imgSelect[2].m_Render.GetUVHeight());
                // 中左
                m_imgSelect[3].m_Rect.SetSize(rect.m_fLeft, m_imgSelect[0].m_Rect.m_fBottom,
                    m_imgSelect[3].m_Render.GetUVWidth(), rect.GetHeight() - m_imgSelect[0].m_Rect.GetHeight() - m_imgSelect[5].m_Render.GetUVHeight());
                // 中右
                m_imgSelect[4].m_Rect.SetSize(m_imgSelect[2].m_Rect.m_fRight - m_imgSelect[4].m_Render.GetUVWidth(), m_imgSelect[2].m_Rect.m_fBottom,
                    m_imgSelect[4].m_Render.GetUVWidth(), rect.GetHeight() - m_imgSelect[2].m_Rect.GetHeight() - m_imgSelect[7].m_Render.GetUVHeight());
                // 下左
                m_imgSelect[5].m_Rect.SetSize(rect.m_fLeft, m_imgSelect[4].m_Rect.m_fBottom,
                    m_imgSelect[5].m_Render.GetUVWidth(), m_imgSelect[6].m_Render.GetUVHeight());
                // 下中
                m_imgSelect[6].m_Rect.SetSize(m_imgSelect[5].m_Rect.m_fRight, m_imgSelect[4].m_Rect.m_fBottom,
                    rect.GetWidth() - m_imgSelect[5].m_Rect.GetWidth() - m_imgSelect[7].m_Render.GetUVWidth(), m_imgSelect[6].m_Render.GetUVHeight());
                // 下右
                m_imgSelect[7].m_Rect.SetSize(m_imgSelect[6].m_Rect.m_fRight, m_imgSelect[4].m_Rect.m_fBottom,
                    m_imgSelect[7].m_Render.GetUVWidth(), m_imgSelect[7].m_Render.GetUVHeight());

                // The pieces above are sized in order, because each one reads the rects of earlier
                // pieces. Corners keep their texture UV size, the top and bottom middles stretch
                // to fill the width left between their corners, and the side pieces stretch to
                // fill the height. With 10x10 corners and the 94-wide rect, the top middle is 74
                // wide. The frame is shown only after every piece is sized.
                for (int i = 0; i < 8; i++)
                {
                    m_imgSelect[i].SetVisible(true);
                }
            }
        }
    }

    /// <summary>
    /// Reads the type-id-num code that ShowStage stored on the sender icon and needs at least three
    /// parts. It opens the item info window with the config and count, but only when the reward
    /// config is found.
    /// </summary>
    void OnClickItem()
    {
        if (null != UIManager.m_pSender)
        {
            string code = (string)UIManager.m_pSender.m_UserData;
            string[] codes = code.Split('-');
            if (codes.Length >= 3)
            {
                uint type = uint.Parse(codes[0]);
                uint id = uint.Parse(codes[1]);
                uint num = uint.Parse(codes[2]);
                // load item code is like:type + '-' + itemID + '-' + itemNum
                Item.Config config = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);
                if (null != config)
                    IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(config, (int)num, 0);
            }
        }
    }
}

/*
 * Runs a dice-travel board. Cells are read from config/xinjixunhang.csv and laid out as clickable
 * icons along a zigzag row, and a hero image walks along them as roll replies arrive. A roll
 * button records the expected DiceType and sends CS_XunHang. The reply on message 8965 sets
 * m_lastPoint and raises m_moveHeroBool, which OnUpdate checks every frame through moveHero. A
 * single roll moves the hero cell by cell and then grants the landing cell's rewards; a ten-roll
 * reply jumps the hero straight to the last cell and opens a second panel listing each rolled
 * cell's reward.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

class ActivityXJxunhang : IGameUI<ActivityXJxunhang>
{
    /// <summary>
    /// Kind of roll last requested. Values start at 1, so NomalTenDice is 2 and RemoteDice is 3.
    /// </summary>
    internal enum DiceType
    {
        NomalDice = 1,   //普通骰子
        NomalTenDice,    //十次骰子
        RemoteDice,      //远程骰子
    }
    UIPanel m_uiPanel = null;
    /// <summary>
    /// Ten-roll result panel. It is created for each ten-index reply and destroyed by its own OK
    /// button.
    /// </summary>
    UIPanel m_uiAwardPanel = null;
    UIList m_list_Map = null;
    CSVReader m_csv = null;
    UIButton m_button_Xunhang = null;
    UIButton m_button_Xunhang10 = null;
    UIButton m_button_Paihang = null;
    UIImage m_image_Hero = null;
    /// <summary>
    /// Hero position at the start of the current one-cell step. moveHero derives its per-frame
    /// increment from the distance between this point and the next cell.
    /// </summary>
    float m_Record_Hero_X = 0;
    float m_Record_Hero_Y = 0;

    /// <summary>
    /// Set by OnUpdateXunhang and cleared by moveHero once the hero has reached m_lastPoint.
    /// </summary>
    bool m_moveHeroBool = false;
    int m_goNum = 0;
    float m_startX = 0;
    List<UIIcon> m_iconList = null;
    /// <summary>
    /// Index of the cell the hero stands on. The value -1 means the hero is before the first cell,
    /// so the first single roll walks to cell 0 first.
    /// </summary>
    int m_placeNow = -1;
    /// <summary>
    /// Cell index the hero must end on, taken from the last entry of the reply's IndexList. It is
    /// also used directly as an index into m_iconList and m_listXunhangConfig.
    /// </summary>
    uint m_lastPoint = 0;
    /// <summary>
    /// Ten-roll cell indices in reply order. showDice10TimesAward reads them to fill the award
    /// slots.
    /// </summary>
    List<uint> m_list_Points = null;
    /// <summary>
    /// Set by the roll button before sending, so the matching reply is handled by the right branch
    /// of moveHero. A one-index reply does not change it.
    /// </summary>
    DiceType m_recieveType = DiceType.NomalDice;

    List<XunhangConfig> m_listXunhangConfig = null;
    List<UIIcon> m_list_IconDice10Award = null;
    List<UIText> m_list_TextDice10Award = null;

    /// <summary>
    /// One CSV row, read as defineid, cell type, then the reward string. The reward string holds
    /// ';'-separated type-id-count entries. A row's position in the list, not its defineid, is the
    /// board cell index used everywhere.
    /// </summary>
    internal class XunhangConfig
    {
        internal uint m_defineid;
        internal uint m_type;
        internal string m_reward;
    }

    protected override void OnCreate()
    {
        // The reply handler is registered before the panel is built.
        Network.Register(8965, OnUpdateXunhang);
        
        m_uiPanel = UIManager.CreatePanel("ui/uiActivityXJxunhang.xml");
        UIButton button_Close = (UIButton)m_uiPanel.GetObject("button_Close", UIObject.UIObjectType.Button);
        button_Close.m_pCallBack = OnClickClose;


        // The config must be fully read before buildListView runs, because that method creates one
        // icon per row.
        m_csv = new CSVReader("config/xinjixunhang.csv");
        m_listXunhangConfig = new List<XunhangConfig>();
        while (m_csv.NextLine())
        {
            XunhangConfig item = new XunhangConfig();
            item.m_defineid = m_csv.NextUInt();
            item.m_type = m_csv.NextUInt();
            item.m_reward = m_csv.NextString();
            m_listXunhangConfig.Add(item);
        }
        
        buildListView();
        refreshPage();
        
    }
  
    /// <summary>
    /// Builds the board inside the first line of list_Map. The hidden icon_0 serves as a template
    /// that is cloned once per config row, and each clone is placed by its index and given an image
    /// and a click handler according to its cell type. The method also records the hero image and
    /// its starting position.
    /// </summary>
    void buildListView()
    {
        m_iconList = new List<UIIcon>();
        if (m_list_Map != null)
        {
            m_list_Map = null;
        }
        m_list_Map = (UIList)m_uiPanel.GetObject("list_Map", UIObject.UIObjectType.List);
        UIList.Element line1 = null;
        line1 = m_list_Map.AddLine(0);
        UIIcon modelIcon = (UIIcon)(line1.m_Collection.GetObject("icon_0", UIObject.UIObjectType.Icon));
        modelIcon.SetVisible(false);
        for (int i = 0; i < m_listXunhangConfig.Count; i++)
        {
            // Cell positions repeat every 8 cells. x grows by 100 per cell, and y follows 195,
            // 145, 95, 145, 195, 245, 295, 245. For example, cell 10 has mod 2 and sits at (1100,
            // 95).
            int mod = i % 8;
            UIIcon icon = (UIIcon)(line1.m_Collection.CloneObject(modelIcon, "icon_" + i));
          
            float sx = 0;
            float sy = 195;
            switch (mod)
            {
                case 0:
                    {
                        sx = i * 100 + 100;
                        sy = sy;

                        icon.m_fInitX = sx;
                        icon.m_fInitY = sy;  
                        break; ;
                    }

                case 1:
                   {
                       sx = i * 100 + 100;
                       sy = sy - 50;


                       icon.m_fInitX = sx;
                        icon.m_fInitY = sy; 
                       break; ;
                   }

                case 2:
                   {
                       sx = i * 100 + 100;
                       sy = sy - 100;

                       icon.m_fInitX = sx;
                        icon.m_fInitY = sy; 
                       break; ;
                   }

                case 3:
                   {
                       sx = i * 100 + 100;
                       sy = sy - 50;

                       icon.m_fInitX = sx;
                        icon.m_fInitY = sy;  
                       break; ;
                   }

                case 4:
                   {
                       sx = i * 100 + 100;
                       sy = sy;

                       icon.m_fInitX = sx;
                        icon.m_fInitY = sy; 
                       break; ;
                   }

                case 5:
                   {
                       sx = i * 100 + 100;
                       sy = sy + 50;

                       icon.m_fInitX = sx;
                        icon.m_fInitY = sy;  
                       break; ;
                   }

                case 6:
                   {
                       sx = i * 100 + 100;
                       sy = sy + 100;

                       icon.m_fInitX = sx;
                        icon.m_fInitY = sy;  
                       break; ;
                   }

                case 7:
                   {
                       sx = i * 100 + 100;
                       sy = sy + 50;

                       icon.m_fInitX = sx;
                        icon.m_fInitY = sy;  
                       break; ;
                   }


                default: break; ;
            }
          
            // A per-iteration copy is needed because a for loop shares one variable across
            // iterations. Without it, every click lambda would see the final value of i.
            int curI=i;
            // Type 1 loads the reward image, type 2 the shop image and type 3 the investment
            // image. Any other type leaves the clone's template image.
            if (m_listXunhangConfig[curI].m_type == 1)
            {
                icon.Load("ys_jiangli");                
            }
            else if (m_listXunhangConfig[curI].m_type == 2)
            {
                icon.Load("ys_shangdian");
            }
            else if (m_listXunhangConfig[curI].m_type == 3)
            {
                icon.Load("new_touzianniu");
            }
            // Clicking a cell previews its rewards without granting them, because getBool is
            // false.
            icon.m_pCallBack = () => { showAwardsInfo(curI, false); };
            m_iconList.Add(icon);
            
        }

        // The hero image lives in the same list line as the cells. Its starting position seeds the
        // step records that moveHero relies on.
        m_image_Hero = (UIImage)line1.m_Collection.GetObject("image_Hero", UIObject.UIObjectType.Image);
        m_list_Map.AdjustSize();

        m_startX = m_image_Hero.m_Rect.m_fLeft;
        m_Record_Hero_X = m_image_Hero.m_fInitX;
        m_Record_Hero_Y = m_image_Hero.m_fInitY;
    }
    /// <summary>
    /// Wires the single-roll and ten-roll buttons to their send handlers.
    /// </summary>
    void refreshPage()
    {
        m_button_Xunhang = (UIButton)m_uiPanel.GetObject("button_Xunhang", UIObject.UIObjectType.Button);
        m_button_Xunhang.m_pCallBack = OnClickXunhang;

        m_button_Xunhang10 = (UIButton)m_uiPanel.GetObject("button_Xunhang10", UIObject.UIObjectType.Button);
        m_button_Xunhang10.m_pCallBack = OnClickXunhang10;

        m_button_Paihang = (UIButton)m_uiPanel.GetObject("button_Paihang", UIObject.UIObjectType.Button);
    }

    /// <summary>
    /// Only a reward cell (type 1) shows anything. Its reward string is parsed into two parallel
    /// lists, which are shown as obtained through UIGetRewards when getBool is true, or as a
    /// preview otherwise. For example, the entry "1-1001-5" yields type 1, id 1001 and count 5.
    /// </summary>
    void showAwardsInfo(int index, bool getBool=false) 
    {
        if (m_listXunhangConfig[index].m_type == 1)//奖励格
        {
            List<UIGetRewardsForShow.RewardInfo> m_ForShowInfo = new List<UIGetRewardsForShow.RewardInfo>();
            List<UIGetRewards.RewardInfo> m_GetRewardInfo = new List<UIGetRewards.RewardInfo>();
            string s = m_listXunhangConfig[index].m_reward;
            string[] list = s.Split(';');
            for (int i = 0; i < list.Length; i++)
            {
                string r = list[i];
                string[] listValue = r.Split('-');
                // Entries with fewer than three '-' separated parts are skipped. Convert.ToUInt32
                // throws on a part that is not a number.
                if (listValue.Length >= 3)
                {
                    uint id = Convert.ToUInt32(listValue[1]);
                    uint num = Convert.ToUInt32(listValue[2]);
                    uint type = Convert.ToUInt32(listValue[0]);
                    Item.Config _config = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);
                    UIGetRewardsForShow.RewardInfo getShowInfo = new UIGetRewardsForShow.RewardInfo();
                    getShowInfo.id = id;
                    getShowInfo.num = num;
                    getShowInfo.itemtype = (byte)type;
                    m_ForShowInfo.Add(getShowInfo);

                    UIGetRewards.RewardInfo getInfo = new UIGetRewards.RewardInfo();
                    getInfo.id = id;
                    getInfo.num = num;
                    getInfo.itemtype = (byte)type;
                    m_GetRewardInfo.Add(getInfo);
                }
            }
            if (getBool)
            {
                UIGetRewards.ShowResult(m_GetRewardInfo);
            }
            else
            {
                IGameUI<UIGetRewardsForShow>.Instance().ShowResult(m_ForShowInfo);
            }
        }
        else if (m_listXunhangConfig[index].m_type == 2)//绿色商店格
        {
            return;
        }
        else if (m_listXunhangConfig[index].m_type == 3)//黄色投资格
        {
            return;
        }
    }
    /// <summary>
    /// An empty IndexList is ignored. One index starts the walk under the DiceType set by the
    /// click. Ten indices are kept, the target becomes the last of them, and the ten-roll panel
    /// opens. Any other count is ignored.
    /// </summary>
    void OnUpdateXunhang(GaldevioPacket p)
    {
        Debug.Log("OnUpdateXunhang");
        SC_XunHang updateInfo = new SC_XunHang(p);
        if (updateInfo != null)
        {
            if (updateInfo.IndexList.Count == 0)
            {
                return;
            }
            if (updateInfo.IndexList.Count == 1)
            {
                m_lastPoint = updateInfo.IndexList[0];
                m_moveHeroBool = true;
            }
            else if (updateInfo.IndexList.Count == 10)//摇十次
            {
                if (m_list_Points != null)
                {
                    m_list_Points.Clear();
                    m_list_Points = null;
                }
                m_list_Points = updateInfo.IndexList;
                m_lastPoint = updateInfo.IndexList[updateInfo.IndexList.Count-1];
                m_recieveType = DiceType.NomalTenDice;
                m_moveHeroBool = true;

                // The panel must exist before showDice10TimesAward runs, because that method looks
                // up its widgets.
                m_uiAwardPanel = UIManager.CreatePanel("ui/uiActivityXJXHdice10.xml");
                showDice10TimesAward();
            }
        }
    }
    /// <summary>
    /// The type is set before sending, so moveHero treats the one-index reply as an animated walk.
    /// </summary>
    void OnClickXunhang()
    {
        m_recieveType = DiceType.NomalDice;
        Network.Send(new CS_XunHang() { num = 1, useDice = false });
    }
    /// <summary>
    /// The type is set before sending, so the ten-index reply places the hero directly instead of
    /// walking it.
    /// </summary>
    void OnClickXunhang10()
    {
        m_recieveType = DiceType.NomalTenDice;
        Network.Send(new CS_XunHang() { num = 10, useDice = false });
    }
    /// <summary>
    /// For each rolled cell, fills the slot pair icon_Award_N and text_Award_N, where N is 1-based,
    /// using only the first ';' entry of that cell's reward string. The slot shows the item icon
    /// and "X" plus the count, so a count of 5 shows X5. Each rolled cell's reward string must
    /// begin with a full type-id-count entry, because parts 1 and 2 are read directly.
    /// </summary>
    void showDice10TimesAward()
    {
        UIButton button_OK = (UIButton)m_uiAwardPanel.GetObject("button_OK", UIObject.UIObjectType.Button);
        button_OK.m_pCallBack = OnClickCloseAwardPanel;

        for (int i = 0; i < m_list_Points.Count; i++)
        {
            UIIcon icon_Award = (UIIcon)m_uiAwardPanel.GetObject("icon_Award_" + (i + 1), UIObject.UIObjectType.Icon);
            UIText text_Award = (UIText)m_uiAwardPanel.GetObject("text_Award_" + (i + 1), UIObject.UIObjectType.Text);

            string s = m_listXunhangConfig[(int)m_list_Points[i]].m_reward;
            string[] item = s.Split(';');
            string[] listValue = item[0].Split('-');
            uint id = Convert.ToUInt32(listValue[1]);
            uint num = Convert.ToUInt32(listValue[2]);
            uint type = Convert.ToUInt32(listValue[0]);
            Item.Config _config = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);

            icon_Award.LoadItem(_config, true);
            text_Award.SetText("X" + num);

            if (m_list_IconDice10Award != null)
            {
                m_list_IconDice10Award.Clear();
                m_list_IconDice10Award = null;
            }
            if (m_list_TextDice10Award != null)
            {
                m_list_TextDice10Award.Clear();
                m_list_TextDice10Award = null;
            }

            m_list_IconDice10Award = new List<UIIcon>();
            m_list_TextDice10Award = new List<UIText>();

            m_list_IconDice10Award.Add(icon_Award);
            m_list_TextDice10Award.Add(text_Award);
        }
    }
    /// <summary>
    /// Destroys only the ten-roll panel; the board stays open.
    /// </summary>
    void OnClickCloseAwardPanel()
    {
        m_uiAwardPanel.Destroy();
    }
    /// <summary>
    /// Runs when the walk ends. Only a single roll grants the landing cell's rewards here, since
    /// ten-roll rewards are listed in their own panel.
    /// </summary>
    void showMoveResult()
    {
        if (m_recieveType == DiceType.NomalDice)
        {
            showAwardsInfo((int)m_lastPoint,true);
        } 
    }
    void OnClickAwardShow()
    {
        IGameUI<ActivityXJTBshowAward>.Instance();
    }
    internal  void setActivityId(uint activityId)
    {
    }
    internal void setRedImg(UIImage red_Img)
    {
    }
    void OnClickClose()
    {
        IGameUI<ActivityXJxunhang>.Close();
    }
    /// <summary>
    /// Advances or finishes the hero movement once per frame.
    /// </summary>
    internal override void OnUpdate()
    {
        moveHero();
    }

    /// <summary>
    /// For a single roll, each frame moves the hero one tenth of the distance from the step's start
    /// point to the next cell. For example, going from x 100 to a cell at x 200 moves 10 per frame.
    /// When the hero's x equals that cell's x, m_placeNow advances and the start point is
    /// re-recorded. Once m_placeNow reaches m_lastPoint, the walk stops and showMoveResult runs.
    /// </summary>
    void moveHero()
    {
        if (m_moveHeroBool)
        {
            if (m_recieveType == DiceType.NomalDice)
            {
                if (m_placeNow < m_lastPoint)
                {
                    // Arrival is judged by x alone. y moves by the same one-tenth fraction, so
                    // both coordinates reach the cell together.
                    if (m_image_Hero.m_fInitX != m_iconList[m_placeNow + 1].m_fInitX)
                    {
                        m_image_Hero.m_fInitX = m_image_Hero.m_fInitX + (m_iconList[m_placeNow + 1].m_fInitX - m_Record_Hero_X) / 10;
                        m_image_Hero.m_fInitY = m_image_Hero.m_fInitY + (m_iconList[m_placeNow + 1].m_fInitY - m_Record_Hero_Y) / 10;

                        float r = m_list_Map.m_Rect.m_fRight - m_list_Map.m_Rect.m_fLeft;
                        // Once the hero passes x 500, the list scrolls to keep it about 500 units
                        // from the left edge. At x 700, for example, the slider is set to 200.
                        if (m_image_Hero.m_fInitX > 500)
                        {
                            m_list_Map.m_Scroll.SetSlider(m_image_Hero.m_fInitX - 500, 0, false);
                        }
                        UIMeshBuilder.AddBuildMesh(m_uiPanel);
                        m_list_Map.AdjustSize();
                    }
                    else
                    {
                        m_placeNow++;

                        m_Record_Hero_X = m_image_Hero.m_fInitX;
                        m_Record_Hero_Y = m_image_Hero.m_fInitY;
                    } 
                }
                else
                {
                    m_Record_Hero_X = m_image_Hero.m_fInitX;
                    m_Record_Hero_Y = m_image_Hero.m_fInitY;
                    m_moveHeroBool = false;
                    showMoveResult();
                }
            }
            else if(m_recieveType == DiceType.NomalTenDice)
            {
                // lastPoint is used here directly as a list index, as in the single-roll path.
                m_image_Hero.m_fInitX = m_iconList[(int)m_lastPoint].m_fInitX;
                m_image_Hero.m_fInitY = m_iconList[(int)m_lastPoint].m_fInitY;
                // m_placeNow is set to the landing cell so that a later single roll walks on from
                // there.
                m_placeNow = (int)m_lastPoint;

                float r = m_list_Map.m_Rect.m_fRight - m_list_Map.m_Rect.m_fLeft;

                if (m_image_Hero.m_fInitX > 500)
                {
                    m_list_Map.m_Scroll.SetSlider(m_image_Hero.m_fInitX - 500, 0, false);
                }
                UIMeshBuilder.AddBuildMesh(m_uiPanel);
                m_list_Map.AdjustSize();

                m_moveHeroBool = false;
            }
        }
        else
        {
            // While idle, the step start point follows the hero, so the next walk measures its
            // first step from where the hero stands.
            m_Record_Hero_X = m_image_Hero.m_fInitX;
            m_Record_Hero_Y = m_image_Hero.m_fInitY;
        }
    }

    /// <summary>
    /// Shifts all four edges of the object's rect by x and y, which keeps its size unchanged.
    /// </summary>
    void movePosition(UIObject obj, float x = 0, float y = 0)
    {
        obj.m_Rect.m_fLeft = obj.m_Rect.m_fLeft + x;
        obj.m_Rect.m_fRight = obj.m_Rect.m_fRight + x;
        obj.m_Rect.m_fTop = obj.m_Rect.m_fTop + y;
        obj.m_Rect.m_fBottom = obj.m_Rect.m_fBottom + y;
    }
    protected override void OnDestroy()
    {
        // Destroys the main panel only; m_uiAwardPanel is destroyed by its own OK button.
        m_uiPanel.Destroy();
    }
}

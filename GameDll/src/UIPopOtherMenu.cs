/*
 * Runs a pop-up menu of feature buttons that fly out from a parent control into a grid and fly
 * back into it when the menu closes. OnCreate finds up to fifteen buttons in a panel layout and
 * keeps only those that MenuVisiable allows. PlayAnimation has to be called next, because it
 * stores the parent and sets m_bInited, and both OnUpdate and PlayCloseAnimation rely on that
 * state. BeforeAnimation writes a two-key track for each button; OnAnimation, registered on the
 * Update event, samples those tracks every frame, sizes the background and arrow, and fades them
 * until Shut unregisters it. Red-dot state lives in a static bitmask that is shared with
 * MainBottom.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class UIPopOtherMenu : IGameUI<UIPopOtherMenu>
{
    /// <summary>
    /// Each value's number is used twice: as the suffix of the panel object names looked up in
    /// OnCreate ("pop_other_" + i), and as the bit index in m_ReddotShowFlag. eCount is 15, which
    /// matches the loop count in OnCreate.
    /// </summary>
    internal enum MenuType
    {
        ePartnerTujian,
        eCryStal,
        eVip,
        eStrong,
        eRecycling,
        eShenBing,
        eFriend,
        eChenhao,
        eEmail,
        eGonglue,
        eSetting,
        eGeneGaiZhao,
        eLianJinShu,
        eTuiJianZhenRong,
        eZhenFa,
        eCount,
    };

    /// <summary>
    /// Links one visible menu entry to its button, title image and red dot, so OnMenuItemVisiable
    /// can show and place them together once the open animation ends.
    /// </summary>
    internal class MenuItem
    {
        internal UIPopOtherMenu.MenuType m_type;
        internal UIButton m_Button = null;
        internal UIImage m_TitleImg = null;
        internal UIImage m_Reddot = null;
    };


    /// <summary>
    /// Sets or clears the red-dot bit for one menu type and then asks MainBottom to refresh, if it
    /// exists. A bit is only set while the menu is visible, but it is always cleared; for example,
    /// eFriend (6) sets bit 1 &lt;&lt; 6 = 64.
    /// </summary>
    internal static void ShowRedDot(UIPopOtherMenu.MenuType type,bool bShow)
    {
        if( bShow )
        {                        
            if(MenuVisiable(type))
            {
                m_ReddotShowFlag |= ( 1 << (int)type);
            }
        }
        else
        {
            m_ReddotShowFlag &= ~( 1 << (int) type);
        }
        
        // Instance(false) is checked before the call, so no MainBottom is created just to refresh
        // it.
        if (IGameUI<MainBottom>.Instance(false) != null)
        {
            IGameUI<MainBottom>.Instance(false).OnRefreshState();
        }      


    }

    /// <summary>
    /// The highest bit used is 1 &lt;&lt; 14, so the sign bit is never involved and the "&gt; 0"
    /// test works for every menu type.
    /// </summary>
    private static bool isRedDotShow(UIPopOtherMenu.MenuType type)
    {
        return (m_ReddotShowFlag & (1<< (int)type)) > 0;
    }

    /// <summary>
    /// Pairs an animated button with its keyframe track and optional title; the track is rebuilt by
    /// BeforeAnimation before each open or close.
    /// </summary>
    private class AnimationData
    {
        internal UIObject m_AnimationObj = null;
        internal KeyFrameConverter m_Keys = new KeyFrameConverter();
        internal UIImage m_title = null;
    };

    private UIPanel m_uiPanel = null;
    /// <summary>
    /// Filled once in OnCreate with only the visible buttons; it drives hit testing and the
    /// keyframe setup.
    /// </summary>
    private List<AnimationData> m_flowObj = new List<AnimationData>();  //需要飞行的对象
    private UIObject m_BackObj = null;
    private UIImage m_backObjJianTou = null;
    private Vector2 m_EndPos = new Vector2();       //最终停留的坐标
    private Vector2 m_StartPos = new Vector2();     //起始坐标
    private Vector2 m_StartSize = new Vector2();    //开始大小
    private Vector2 m_EndSize = new Vector2();      //结束大小
    /// <summary>
    /// When true, buttons end at grid slots computed by Flow; PlayCloseAnimation sets it false, so
    /// buttons start from where they are and end at m_EndPos.
    /// </summary>
    internal bool m_bEndVariable = true;            //人物是否按间距停留
    /// <summary>
    /// Overwritten for each button found in OnCreate, so the last button's size is the one used for
    /// the grid spacing.
    /// </summary>
    internal float m_Width = 0.0f;                  //人物宽,高，间距
    internal float m_Height = 0.0f;
    internal float m_Space = 0.0f;
    /// <summary>
    /// Multiplies the column step in Flow; with -1, each later column gets a smaller x.
    /// </summary>
    internal int m_DirX = -1;                       //人物排序方向
    internal int m_DirY = 0;
    private UIObject m_Parent = null;               //父对象
    private uint m_dirParent = 1;                   //用来决定展开方向
    private bool m_bInited = false;                 //是否已初始化
    internal static bool m_bClose = false;
    private bool m_finishClose = false;
    /// <summary>
    /// Elapsed animation time. It is accumulated per frame in OnAnimation, clamped to m_Speed, and
    /// reset to 0 by Shut and OnClickMenu.
    /// </summary>
    private float m_fTime = 0.0f;                   //计算背景位置
    private UIRect m_bkRect = new UIRect();         //背景矩形
    private UIRect m_bkJianTouRect = new UIRect();  //箭头矩形
    private float m_bkMargin = 10;                 //背景边距
    /// <summary>
    /// Duration of both the open and the close animation, in the same units as
    /// GameRoot.m_fTimeSinceLastFrame; it is the time of the second keyframe.
    /// </summary>
    private float m_Speed = 0.25f;                  //闪烁时间
    private int m_Col = 4;                          //列数
    /// <summary>
    /// Rebuilt by BeforeAnimation from the buttons of m_flowObj that are currently visible;
    /// OnAnimation only moves and fades these.
    /// </summary>
    private List<AnimationData> m_ShowList = new List<AnimationData>(); //可能在显示的对象

    private List<MenuItem> m_MenuList = new List<MenuItem>();
    /// <summary>
    /// Static, so the red-dot bits survive the menu being closed and created again.
    /// </summary>
    internal static int m_ReddotShowFlag = 0;
    protected override void  OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uipopmenuother.xml");
        m_uiPanel.m_bEventInRect = false;
        // Each index is cast to MenuType, so index i must match the enum value and the layout
        // names that end in i.
        int count = 15;
        for (int i = 0; i < count; i++)
        {
            //button
            UIButton bt = m_uiPanel.GetObject("pop_other_" + i, UIObject.UIObjectType.Button) as UIButton;
            if (bt == null)
            {
                // A missing button is skipped, and its title and red dot are never looked up.
                continue;
            }
            // t is declared inside the loop, so each callback captures its own menu type rather
            // than the last one.
            MenuType t = (MenuType)i;
            bt.m_pCallBack = delegate { OnClickMenu(t); };
            m_Width = bt.m_Rect.GetWidth();
            m_Height = bt.m_Rect.GetHeight();
            AnimationData item = new AnimationData();
            item.m_AnimationObj = bt;
            //title
            UIImage title = (UIImage)m_uiPanel.GetObject("pop_other_title_" + i, UIObject.UIObjectType.Image);
            if (title != null)
            {
                title.m_pCallBack = delegate { OnClickMenu(t); };
                title.SetVisible(false);
                item.m_title = title;
            }
            //reddot
            UIImage red = (UIImage)m_uiPanel.GetObject("pop_other_reddot_" + i, UIObject.UIObjectType.Image);
            if( red != null)
            {
                red.SetVisible(false);
            }

            //set data
            if (MenuVisiable(t))
            {
                //记录标题标志
                MenuItem menuItem = new MenuItem();
                menuItem.m_Button = bt;
                menuItem.m_TitleImg = title;
                menuItem.m_Reddot = red;
                menuItem.m_type = t;
                m_MenuList.Add(menuItem);

                if (menuItem.m_TitleImg != null)
                {
                    menuItem.m_TitleImg.m_bVisible = false;
                }
                if (menuItem.m_Reddot != null)
                {
                    menuItem.m_Reddot.m_bVisible = false;
                }

                m_flowObj.Add(item);
            }
        }

        // The arrow and background must exist in the layout, because their fields are dereferenced
        // directly below.
        m_backObjJianTou = m_uiPanel.GetObject("jiantou", UIObject.UIObjectType.Image) as UIImage;
        m_BackObj = m_uiPanel.GetObject("bk", UIObject.UIObjectType.Image) as UIImage;
        // Keeps the arrow's size from the layout so OnAnimation can scale it by fAlpha without the
        // scaled size piling up from frame to frame.
        m_bkJianTouRect.m_fLeft = m_backObjJianTou.m_Rect.m_fLeft;
        m_bkJianTouRect.m_fRight = m_backObjJianTou.m_Rect.m_fRight;
        m_bkJianTouRect.m_fTop = m_backObjJianTou.m_Rect.m_fTop;
        m_bkJianTouRect.m_fBottom = m_backObjJianTou.m_Rect.m_fBottom;
    }

    // 判定是否显示菜单
    internal static bool MenuVisiable(MenuType type)
    {
        // Types with no branch below, including eLianJinShu, stay visible.
        bool visiable = true;
        if (type == MenuType.eGeneGaiZhao)
        {
            visiable = OpenLimit.GetOpen(COM_PLAYERDATA_FRESH.COM_PD_GENE_REFRESH);
        }
        else if (type == MenuType.eShenBing)
        {
            visiable = OpenLimit.GetOpen(COM_PLAYERDATA_FRESH.COM_PD_WARRIOR_WALL);
        }
        else if (type == MenuType.eChenhao)
        {

            visiable = OpenLimit.GetOpen(COM_PLAYERDATA_FRESH.COM_PD_CHENHAO) && ModuleManager.GetModuleState(EModule.Title);
        }
        else if (type == MenuType.eCryStal)
        {
            visiable = false;
        }
        else if (type == MenuType.eGonglue)
        {
            visiable = false;
        }
        else if (type == MenuType.eLianJinShu)
        {
        }
        else if (type == MenuType.eTuiJianZhenRong)
        {
            visiable = RoleInfo.m_uLevel >= 45;
        }
        else if (type == MenuType.eZhenFa)
        {
            visiable = ModuleManager.GetModuleState(EModule.ZhenFa) && OpenLimit.GetOpen(COM_PLAYERDATA_FRESH.COM_PD_MANUAL);
        }
        else if (type == MenuType.eStrong)
        {
            // eStrong needs the language string to contain "CNN" and eVip needs it not to, so at
            // most one of the two is shown.
            visiable = OpenLimit.GetOpen(COM_PLAYERDATA_FRESH.COM_PD_STRONG) && ModuleManager.GetModuleState(EModule.Strong) && RoleInfo.m_language.Contains("CNN");
        }
        else if (type == MenuType.eVip)
        {
            visiable = !RoleInfo.m_language.Contains("CNN");
        }

        return visiable;
    }

    /// <summary>
    /// Shows or hides titles and red dots and places them against their buttons in world space. For
    /// example, a title 40 wide on a button at x 100 that is 80 wide gets x = 100 + 40 - 20 = 120,
    /// which centres it.
    /// </summary>
    void OnMenuItemVisiable(bool visiable)
    {
        UIImage img = null;
        UIButton bt = null;
        float worldX = 0, worldY = 0;
        foreach (MenuItem it in m_MenuList)
        {
            if (it.m_TitleImg != null)
            {
                img = it.m_TitleImg;
                img.SetVisible(visiable);
                if (visiable)
                { //设置位置
                    bt = it.m_Button;
                    worldX = 0; worldY = 0;
                    bt.GetWorldPosition(out worldX, out worldY);
                    float x1 = 0, y1 = 0;
                    x1 = worldX + bt.m_fWidth / 2 - img.m_fWidth / 2;
                    y1 = worldY + bt.m_fHeight / 2 - img.m_fHeight / 2;
                    img.SetWorldPosition(x1, y1);
                }
            }
            if (it.m_Reddot != null)
            {
                img = it.m_Reddot;
                // A red dot only appears if it is being shown and its type's bit is set in
                // m_ReddotShowFlag.
                img.m_bVisible = visiable && isRedDotShow(it.m_type);
                if (img.m_bVisible)
                { //设置位置
                    bt = it.m_Button;
                    worldX = 0; worldY = 0;
                    bt.GetWorldPosition(out worldX, out worldY);   
                    // Puts the dot 15 right of the button's horizontal centre and 2 up on the y
                    // axis from the button's position.
                    img.SetWorldPosition(worldX+bt.m_fWidth/2+15, worldY-2);
                }
            }
        }
    }

    /// <summary>
    /// Opens the screen for the chosen type, then closes this menu at once, without the close
    /// animation.
    /// </summary>
    void OnClickMenu(MenuType type)
    {
        switch (type)
        {
            case MenuType.eVip:
                {
                    //VIP
                    IGameUI<UIVip>.Instance();
                    break;
                }
            case MenuType.eShenBing:
                {
                    //神兵
                    IGameUI<UIHallOfFame>.Instance();
                    break;
                }
            case MenuType.eRecycling:
                {
                    //回收
                    IGameUI<UIRecycle>.Instance().ShowRecycle(ERecycleType.E_RECYCLE_PARTNER);
                    break;
                }
            case MenuType.ePartnerTujian:
                {
                    //图鉴
                    IGameUI<UIPartnerTuJian>.Instance();
                    break;
                }
            case MenuType.eEmail:
                {
                    //邮件
                    IGameUI<UIMail>.Instance();
                    break;
                }
            case MenuType.eFriend:
                {
                    //好友
                    IGameUI<UIFriend>.Instance().ShowFriendList();
                    break;
                }
            case MenuType.eSetting:
                {
                    //设置
                    IGameUI<SystemSet>.Instance();
                    break;
                }
            case MenuType.eGonglue:
                {
                    //攻略
                    IGameUI<UIStrategyMain>.Instance();
                    break;
                }
            case MenuType.eGeneGaiZhao:
                {
                    //基因改造
                    IGameUI<UIPartnerRedefine>.Instance();
                    break;
                }
            case MenuType.eChenhao:
                {
                    //称号
                    IGameUI<UITitle>.Instance();
                    break;
                }
            // Clicking this type opens nothing, but the menu still closes.
            case MenuType.eCryStal:
                {
                    //晶魄
                    break;
                }
            case MenuType.eLianJinShu:
                {//练金术
                    IGameUI<uiLianJinShu>.Instance();
                    break;
                }
            case MenuType.eTuiJianZhenRong:
                {//推荐
                    IGameUI<UITuijianZr>.Instance();
                    break;
                }
            case MenuType.eZhenFa:
                {
                    IGameUI<UIBuZhen>.Instance();
                    break;
                }
            case MenuType.eStrong:
                {
                    IGameUI<UIBeStrong>.Instance().OnClickLeftBtn();
                    break;
                }
            // Only eCount can reach this branch, since every other type has a case.
            default:
                {
                    TipsManage.ShowTips(StringManager.GetString("BATTLEDAILY_NOTOPEN"), 2);
                    break;
                }
        }
        Debug.Log(type.ToString());
        m_fTime = 0;
        // Stops the frame handler before closing, so no animation step runs on a closed menu.
        EventManager.UnregisterEvent(EventManager.EventType.Update, OnAnimation);

        if( m_Parent is UIButton )
        {
            ((UIButton)m_Parent).SetState(0);
        }
        
        IGameUI<UIPopOtherMenu>.Close();

    }

    /// <summary>
    /// Closes the menu on a left click that lands outside every button, every title and the parent
    /// control. Nothing is checked until PlayAnimation has set m_bInited.
    /// </summary>
    internal override void OnUpdate()
    {
        if (m_bInited)
        {
            if (InputManager.m_InputState[(int)InputManager.MouseOption.MouseOption_LeftButton].m_bClicked)
            {
                // While the guide list ID is 26, clicks outside never close the menu.
                if (GuideManager.GetGuideListID() != 26)//for guide
                {
                    bool bBtnContain = false;
                    foreach (AnimationData it in m_flowObj)
                    {
                        // Button hit tests take panel-relative coordinates, while the parent test
                        // below converts through GetLocalPosition.
                        float px = InputManager.m_InputState[0].m_fX - m_uiPanel.m_fX;
                        float py = InputManager.m_InputState[0].m_fY - m_uiPanel.m_fY;
                        if (it.m_AnimationObj.PointInObject(px, py))
                        {
                            bBtnContain = true;
                            break;
                        }
                        if (it.m_title != null && it.m_title.PointInObject(px, py))
                        {
                            bBtnContain = true;
                            break;
                        }
                    }
                    float x = 0.0f;
                    float y = 0.0f;
                    m_Parent.GetLocalPosition(InputManager.m_InputState[0].m_fX, InputManager.m_InputState[0].m_fY, out x, out y);
                    if (!m_Parent.PointInObject(x, y))
                    {
                        if (!bBtnContain)
                        {
                            PlayCloseAnimation();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Advances the shared clock by one frame and then applies the sampled position and size to
    /// each shown button. It also stretches the background around the buttons, fades the buttons,
    /// and scales the arrow. It calls Shut when every track has reached its last key.
    /// </summary>
    private void OnAnimation()
    {
        m_fTime += GameRoot.m_fTimeSinceLastFrame;
        if (m_fTime <= 0.0f)
        {
            return;
        }
        if (m_fTime > m_Speed)
        {
            m_fTime = m_Speed;  //最大结束时间
        }
        bool bFinish = true; //是否已播放完毕
        float fAlpha = 0.0f;
        UIObject rightBottom = null;    //右下角
        int iShowCount = m_ShowList.Count; //记录当前有几个选项能显示
        // Nothing is visible, so the handler is shut down at once instead of indexing an empty
        // list.
        if (iShowCount == 0)
        {
            Shut();
            return;
        }

        for (int i = 0; i < iShowCount; ++i)
        {
            AnimationData data = m_ShowList[i];
            UIObject obj = data.m_AnimationObj;
            float fM = 0.0f;
            float fX = 0.0f;
            float fY = 0.0f;
            float fW = 0.0f;
            float fH = 0.0f;
            float fR = 0.0f;
            bool bValid = false;
            // Tracks that have already ended are held at their last key; any track still running
            // keeps bFinish false.
            if (data.m_Keys.GetMaxTime() <= m_fTime)//最后一点时间小于当前时间,取最后一点时间
            {
                bValid = data.m_Keys.GetFrame(data.m_Keys.GetMaxTime(), ref fM, ref fX, ref fY, ref fW, ref fH, ref fR);
            }
            else
            {
                bFinish = false;
                bValid = data.m_Keys.GetFrame(m_fTime, ref fM, ref fX, ref fY, ref fW, ref fH, ref fR);
            }
            UIRect rect = new UIRect();
            // Only position and size from the frame are applied to the button rectangle.
            rect.SetSize(fX, fY, fW, fH); //按顺序排
            obj.m_Rect.SetRect(rect);
        }

        UIObject topLeft = m_ShowList[0].m_AnimationObj;        //左上角
        // The right edge of the background comes from the last button of the first row. If there
        // are fewer buttons than m_Col, m_Col is set to the shown count, so the last shown button
        // becomes that edge.
        if (iShowCount >= m_Col)    //不够一行，少了
        {
            rightBottom = m_ShowList[m_Col - 1].m_AnimationObj;
        }
        else
        {
            m_Col = iShowCount;   //不够一行这算列
            rightBottom = m_ShowList[m_Col - 1].m_AnimationObj;
        }
        UIObject rightTop = m_ShowList[iShowCount-1].m_AnimationObj;     //右上角
        m_bkRect.m_fRight = rightBottom.m_Rect.m_fRight - m_bkMargin * fAlpha + 20;  //往右延伸一点
        m_bkRect.m_fTop = topLeft.m_Rect.m_fTop - m_bkMargin * fAlpha-30;              //往上延伸一点        
        m_bkRect.m_fLeft = topLeft.m_Rect.m_fLeft + m_bkMargin * fAlpha-20;    //往左延伸一点
        // The integer division adds 15 for each full row; with 7 shown and m_Col 4, 7 / 4 = 1
        // gives 15.
        m_bkRect.m_fBottom = rightTop.m_Rect.m_fBottom + m_bkMargin * fAlpha + m_ShowList.Count / m_Col*15;//往下延伸一点
        m_BackObj.m_Rect.SetRect(m_bkRect);

        // Opacity follows progress: halfway through m_Speed it is 0.5. A finished run forces 1,
        // and closing inverts it so the menu fades out.
        fAlpha = m_fTime / m_Speed;   //计算透明度

        if (fAlpha >= 1.0f || bFinish)
        {
            fAlpha = 1.0f;
        }
        if (m_finishClose)
        {
            fAlpha = 1 - fAlpha;
        }

        for (int i = 0; i < iShowCount; ++i)    //设置透明度
        {
            AnimationData data = m_ShowList[i];
            UIObject obj = data.m_AnimationObj;
            obj.SetAlpha(fAlpha);
        }
        m_backObjJianTou.SetAlpha(fAlpha);
        m_BackObj.SetAlpha(fAlpha);

        //计算箭头坐标
        UIRect jianTouRect = new UIRect();
        // The arrow is centred on the parent's vertical middle, and its right edge touches the
        // background's left edge. Its width and height grow with fAlpha from the layout size saved
        // in OnCreate.
        float fJianTouPosY = m_Parent.m_Rect.m_fTop + (m_Parent.m_Rect.m_fBottom - m_Parent.m_Rect.m_fTop) / 2f;
        jianTouRect.m_fRight = m_bkRect.m_fLeft ;
        jianTouRect.m_fLeft = jianTouRect.m_fRight - (m_bkJianTouRect.m_fRight - m_bkJianTouRect.m_fLeft) * fAlpha;
        jianTouRect.m_fTop = fJianTouPosY - (m_bkJianTouRect.m_fBottom - m_bkJianTouRect.m_fTop) * fAlpha / 2;
        jianTouRect.m_fBottom = fJianTouPosY + (m_bkJianTouRect.m_fBottom - m_bkJianTouRect.m_fTop) * fAlpha / 2;
        m_backObjJianTou.m_Rect.SetRect(jianTouRect);

        // Queues the panel mesh to be rebuilt so the new rectangles and opacity are drawn.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
        if (bFinish)
        {
            // Titles and dots are placed only after the buttons have settled, since their
            // positions are read from the final button positions.
            OnMenuItemVisiable(true);
            Shut();
        }
    }

    /// <summary>
    /// Ends an animation run. After a close run it also closes the menu and returns the parent
    /// button to state 0.
    /// </summary>
    private void Shut()
    {
        m_fTime = 0.0f;
        EventManager.UnregisterEvent(EventManager.EventType.Update, OnAnimation);
        if (m_finishClose)
        {
            m_finishClose = false;
            IGameUI<UIPopOtherMenu>.Close();
            if (m_Parent is UIButton)
            {
                ((UIButton)m_Parent).SetState(0);
            }
        }
    }

    /// <summary>
    /// Maps a grid index to a position: row = index / m_Col and column = index % m_Col. With m_Col
    /// 4, index 5 is row 1, column 1; with m_Width 80, m_Space 0, m_DirX -1 and m_StartPos.x 500, x
    /// = -80 + 150 + 26 - 80 = 16.
    /// </summary>
    private void Flow(int index, ref float x, ref float y)  //飞行
    {
        int iRow = index / m_Col;
        int iCol = index % m_Col;

        x = m_Width * m_DirX + 0.3f * m_StartPos.x + 26 + (m_Width * m_DirX + m_Space * m_DirX) * iCol;
        // With the default m_DirY of 0, every row gets the parent's top as y.
        y = m_Parent.m_Rect.m_fTop + (m_Height * m_DirY + m_Space * m_DirY) * iRow;
    }

    /// <summary>
    /// Collects the visible buttons into m_ShowList and gives every button in m_flowObj a track
    /// from the start key at time 0 to the end key at m_Speed. It returns false and closes the menu
    /// when nothing is visible.
    /// </summary>
    private bool BeforeAnimation(bool bClose = false)
    {
        m_ShowList.Clear();
        foreach (AnimationData obj in m_flowObj)
        {
            AnimationData data = obj;
            if (data.m_AnimationObj.m_bVisible)
            {
                m_ShowList.Add(data);
            }
        }
        if (m_ShowList.Count == 0)//当前选项没有能开启的功能，直接关闭确认界面
        {
            EventManager.UnregisterEvent(EventManager.EventType.Update, OnAnimation);
            IGameUI<UIPopOtherMenu>.Close();
            return false;
        }

        float fStartX = 0.0f;
        float fEndX = 0.0f;
        float fStartY = 0.0f;
        float fEndY = 0.0f;
        Flow(0, ref fStartX, ref fStartY);
        Flow(1, ref fEndX, ref fEndY);
        // The distance between two adjacent slots gives one grid step, which is button width plus
        // spacing.
        float fStepWidth = fEndX - fStartX;//宽为 + Space

        Flow(0, ref fStartX, ref fStartY);
        // Index m_Col + 1 is one row and one column from index 0; only its y difference is used,
        // as the row step.
        Flow(m_Col + 1, ref fEndX, ref fEndY);
        float fStepHeight = fEndY - fStartY;//高为 + Space

        AnimationData topLeft = null;//第一张图底部位置
        int iNumber = m_flowObj.Count;
        for (int i = 0; i < iNumber; i++)
        {
            AnimationData data = m_flowObj[i];
            if (topLeft == null)
            {
                topLeft = data;
            }
            //更改Object
            float fStartObjWidth = data.m_AnimationObj.m_fWidth;
            float fStartObjHeight = data.m_AnimationObj.m_fHeight;
            //设置开始及结束点
            float fStartPosX = m_StartPos.x;
            float fStartPosY = m_StartPos.y;
            float fEndPosX = m_EndPos.x;
            float fEndPosY = m_EndPos.y;

            if (m_bEndVariable)
            {
                Flow(i, ref fEndPosX, ref fEndPosY);
                // Centres each button within its horizontal step and shifts it by the row step
                // less the button's height. With m_DirY 0 the step is 0, so the button ends at the
                // parent's top minus its height.
                fEndPosX += (fStepWidth - fStartObjWidth) / 2.0f;
                fEndPosY += fStepHeight - fStartObjHeight;
            }
            else
            {
                // During a close, each button starts from its current top-left and flies to the
                // parent's centre held in m_EndPos.
                fStartPosX = data.m_AnimationObj.m_Rect.m_fLeft;
                fStartPosY = data.m_AnimationObj.m_Rect.m_fTop;
            }
            // The old keys are cleared so each run has exactly the two keys set below.
            data.m_Keys.m_FrameList.Clear();
            data.m_Keys.SetKeyFrame(0.0f, 0.0f, fStartPosX, fStartPosY, m_StartSize.x, m_StartSize.y, 0.0f);
            // Opening ends at each button's own size; closing ends at m_EndSize.
            if (!bClose)
            {
                data.m_Keys.SetKeyFrame(m_Speed, 0.0f, fEndPosX, fEndPosY, fStartObjWidth, fStartObjHeight, 0.0f);
            }
            else
            {
                data.m_Keys.SetKeyFrame(m_Speed, 0.0f, fEndPosX, fEndPosY, m_EndSize.x, m_EndSize.y, 0.0f);
            }
        }
        return true;
    }

    /// <summary>
    /// Starts the open animation from the parent's centre and stores the parent, sizes and close
    /// flag that later calls read. m_StartPos.x ends up as the parent's horizontal centre and y as
    /// its vertical centre, despite the local variable names.
    /// </summary>
    internal void PlayAnimation(UIObject parent,Vector2 startSize,Vector2 endSize,bool finshClose,uint dirParent)
    {
        m_dirParent = dirParent;
        m_Parent = parent;
        m_bInited = true;
        m_finishClose = finshClose;
        float fStartPosX = m_Parent.m_Rect.m_fTop + (m_Parent.m_Rect.m_fBottom - m_Parent.m_Rect.m_fTop) / 2.0f;
        float fStartPosY = m_Parent.m_Rect.m_fLeft + (m_Parent.m_Rect.m_fRight - m_Parent.m_Rect.m_fLeft) / 2.0f;
        m_StartPos = new Vector2(fStartPosY, fStartPosX);
        m_EndPos = new Vector2(fStartPosY, fStartPosX);
        m_StartSize = startSize;
        m_EndSize = endSize;
        // Unregistering first keeps OnAnimation from being registered twice when this is called
        // again.
        EventManager.UnregisterEvent(EventManager.EventType.Update, OnAnimation);
        BeforeAnimation();
        EventManager.RegisterEvent(EventManager.EventType.Update, OnAnimation);
    }

    /// <summary>
    /// Plays the animation in reverse: titles and dots are hidden first, each button shrinks from
    /// the first button's size to 1 by 1 at the parent's centre, and Shut closes the menu when it
    /// ends. It needs a parent from PlayAnimation and at least one entry in m_flowObj.
    /// </summary>
    internal void PlayCloseAnimation()
    {
        m_finishClose = true;
        float fStartPosX = m_Parent.m_Rect.m_fTop + (m_Parent.m_Rect.m_fBottom - m_Parent.m_Rect.m_fTop) / 2.0f;
        float fStartPosY = m_Parent.m_Rect.m_fLeft + (m_Parent.m_Rect.m_fRight - m_Parent.m_Rect.m_fLeft) / 2.0f;
        m_StartPos = new Vector2(fStartPosY, fStartPosX);
        m_EndPos = new Vector2(fStartPosY, fStartPosX);
        float x = 0;
        float y = 0;
        m_Parent.GetWorldPosition(out x, out y);
        m_StartSize = new Vector2(m_flowObj[0].m_AnimationObj.m_Rect.GetWidth(), m_flowObj[0].m_AnimationObj.m_Rect.GetHeight());
        m_EndSize = new Vector2(1, 1);
        // From here on, BeforeAnimation starts buttons from their current rectangles instead of
        // grid slots; this call does not set the flag back to true.
        m_bEndVariable = false;
        EventManager.UnregisterEvent(EventManager.EventType.Update, OnAnimation);
        OnMenuItemVisiable(false);
        BeforeAnimation(true);
        EventManager.RegisterEvent(EventManager.EventType.Update, OnAnimation);
    }

    protected override void OnDestroy()
    {
        // Releases the panel created in OnCreate, together with the buttons and images taken from
        // it.
        m_uiPanel.Destroy();
    }
}

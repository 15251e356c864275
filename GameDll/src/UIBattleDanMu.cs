/*
 * Scrolls queued chat lines as moving text across a battle panel, and animates a single icon after
 * an equipment result. UIBattleDanMu fills its queue once in OnCreate from the ChatManage lists.
 * Each OnUpdate then starts at most one new line through AddDanMuInfo and advances every running
 * line along its keyframe track through CheckTextMove. A newly started line stays still until its
 * parse callback sets the text's user data to true. UIEquipJingLianAnimation keeps a static list
 * of icon moves that Update eases over m_totalTime seconds before destroying each panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class UIBattleDanMu : IGameUI<UIBattleDanMu>
{
    internal UIPanel m_uiPanel = null;
    /// <summary>
    /// Pending raw entries in the form "name&amp;size&amp;color&amp;text", always consumed from
    /// index 0.
    /// </summary>
    private List<string> m_showDanMuData = new List<string>();
    private int m_showTextId = 0;
    /// <summary>
    /// With eight text slots in the pool, at most six lines move at once.
    /// </summary>
    private int m_showMaxCount = 6;
    /// <summary>
    /// Running lines; each entry holds one pooled text object until its keyframe track ends.
    /// </summary>
    private List<ShowBattleDanMuData> m_showTextData = new List<ShowBattleDanMuData>();

    /// <summary>
    /// Fixed pool filled in OnCreate from the panel objects damu0 to damu7.
    /// </summary>
    private UIText[] m_danMuText = new UIText[8] ;
    /// <summary>
    /// Clears ChatManage.m_DanMuFrameHight before the queue is built, and counts this showing in
    /// ChatManage.m_showDanMuCount.
    /// </summary>
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uibattledanmu.xml");
        m_uiPanel.m_bProcessEvent = false;
        for (int i=0;i<8;i++)
        {
            m_danMuText[i] = (UIText)m_uiPanel.GetObject("damu" + i.ToString(), UIObject.UIObjectType.Text);
        }
        ChatManage.m_DanMuFrameHight.Clear();
        getAllData();
        ChatManage.m_showDanMuCount++;
    }

  

    protected override void OnDestroy()
    {       
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        // A line started here has user data false, so CheckTextMove skips it until
        // calculateCharAreaContentHight marks it ready.
        AddDanMuInfo();       
        CheckTextMove();
        
    }
    /// <summary>
    /// Walks the list backward so that RemoveAt(i) does not shift entries still to be visited. Once
    /// elapsed time exceeds the track length, the line's row is released through
    /// ChatManage.DeleteOneHightWay and its text slot becomes free again.
    /// </summary>
    internal void CheckTextMove()
    {
        if (m_showTextData.Count < 1)
        {
            return;
        }
        float tMin = 1f;
        float l = 0f;
        float t = 0f;
        float scalex = 1f;
        float alpha = 1f;
        float rotation = 0f;
        for (int i=m_showTextData.Count - 1; i >= 0; i--)
        {
            ShowBattleDanMuData tData = m_showTextData[i];
            if (tData == null)
            {
                continue;
            }
            bool tVisible = (bool)tData.m_obj.m_UserData;
            if (!tVisible)
            {
                continue;
            }

            tData.m_addTime += GameRoot.m_fTimeSinceLastFrame;
            if (tData.m_addTime > tData.m_obj.m_KeyFrame.GetLength())
            {

                ChatManage.DeleteOneHightWay(tData.m_posy);
                m_showTextData.RemoveAt(i);
            }
            else
            {
               
                tData.m_obj.m_KeyFrame.GetFrame(tData.m_addTime, ref tMin, ref l, ref t, ref scalex, ref alpha, ref rotation);
                // The frame's vertical value is overridden by the row stored when the line
                // started, so each line keeps one row for its whole run.
                t = tData.m_posy;
                tData.m_obj.SetMatrix(rotation, scalex, alpha, l, t, 0f, 0f);
                if (!tData.m_obj.m_bVisible)
                {
                    tData.m_obj.SetVisible(true);
                   
                }
            }
        }
        // Rebuilds the panel mesh once, after all lines have moved this frame.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }
    /// <summary>
    /// Starts at most one line per call, and only while the queue has entries and fewer than
    /// m_showMaxCount lines are running. An entry with fewer than four fields, or with a size or
    /// colour that is not a number, is dropped. An entry that finds no free slot stays at the front
    /// and is tried again next frame.
    /// </summary>
    internal void AddDanMuInfo()
    {

        if (m_showDanMuData.Count < 1)
        {            
            return;
        }
        if (m_showTextData.Count >= m_showMaxCount)
        {
            return;
        }
        string tShowContent = m_showDanMuData[0];
        // For example, "A&1&3&hi" gives name A, size code 1, colour 3 and text "hi"; any fields
        // after the fourth are ignored.
        string[] tContent = tShowContent.Split('&');
        if (tContent.Length < 4)
        {
            m_showDanMuData.RemoveAt(0);
            return;
        }
         
        string name = Convert.ToString(tContent[0]);//昵称
        // A name containing "#N" is replaced entirely by a random name.
        if (name.Contains("#N"))
        {
            name = ChatManage.GetRandomName();
        }
        uint size;
        uint color;
        if (!uint.TryParse(tContent[1].Trim(), out size) || !uint.TryParse(tContent[2].Trim(), out color))
        {
            m_showDanMuData.RemoveAt(0);
            return;
        }
        string content = Convert.ToString(tContent[3]).Trim();
        content = name + "#C" + content;
        // Codes 0, 1 and 2 map to 24, 22 and 20, and any other value is kept as given; 4 is added
        // later, so code 1 becomes font size 26.
        switch(size)
        {
            case 0:
                size = 24;
                break;
            case 1:
                size = 22;
                break;
            case 2:
                size = 20;
                break;
        }
        List<UIText> tTextlist = new List<UIText>();
        // A slot counts as free when no running entry's text has the same m_strName.
        for (int i=0;i<8;i++)
        {
            bool isInUse = false;
            for(int j=0;j<m_showTextData.Count;j++)
            {
                //检测当前要用的显示文本是否再使用中,
                if (m_danMuText[i].m_strName == m_showTextData[j].m_obj.m_strName)
                {
                    isInUse = true;
                    break;
                }
            }
            if(isInUse==false)
            {
                tTextlist.Add(m_danMuText[i]);
            }
        }
       
        // The int overload of Random.Range excludes its maximum, so three free slots give an index
        // from 0 to 2; with no free slot it returns 0 and the check below skips the start.
        int textsIndex = UnityEngine.Random.Range(0, tTextlist.Count);
         if (textsIndex < tTextlist.Count)
        {
            UIText ttext = tTextlist[textsIndex];
            UIRect tRect = new UIRect();
            // The rect begins one screen width to the right and is 80 units tall.
            tRect.m_fLeft = UIManager.m_fScreenWidth;
            tRect.m_fRight = 2 * UIManager.m_fScreenWidth;
            tRect.m_fTop = 0f;
            tRect.m_fBottom = 80f;
            ttext.m_Rect.SetRect(tRect);
            ttext.SetFontSize(size + 4);
            // False holds the line still in CheckTextMove until the callback below sets it to
            // true.
            ttext.m_UserData = false;
            
            ttext.SetDefaultColor(ChatManage.GetDanMuColor(color));
          
            ttext.m_KeyFrame = ChatManage.GetRandomConfig();
            // The callback is installed before SetText so that the size-based fix-up can apply to
            // this text.
            ttext.m_pParseCallBack = calculateCharAreaContentHight;
            ttext.SetText(content);
            ttext.InitPosition();
            ttext.m_nMatrixAlignX = 0;
            ttext.m_nMatrixAlignY = 0;
            m_uiPanel.m_ObjectCollection.Initialize();
            ttext.SetVisible(false);
            ShowBattleDanMuData sInfo = new ShowBattleDanMuData();
            sInfo.m_addTime = 0;
            sInfo.m_obj = tTextlist[textsIndex];
            if (sInfo.m_obj.m_KeyFrame.m_FrameList.Count>0)
            {
                // The row comes from the first frame's Y; if the track has no frames, m_posy keeps
                // its default value.
                sInfo.m_posy = (int)(sInfo.m_obj.m_KeyFrame.m_FrameList[0].m_fPosY);
            }
            
            m_showTextData.Add(sInfo);
            m_showTextId += 1;
            m_showDanMuData.RemoveAt(0);
            UIMeshBuilder.AddBuildMesh(m_uiPanel);

        }
    }
    /// <summary>
    /// Sizes the rect to the rendered text plus 50 units of padding. It then moves the last
    /// keyframe's X left by that same width, so the end position allows for the text's own length.
    /// For example, a rendered width of 300 and a last X of 0 give a last X of -350. Finally it
    /// marks the text ready and clears the callback, so the fix-up runs once per line.
    /// </summary>
    void calculateCharAreaContentHight(UIText pSender)
    {
       
        UIRect r = new UIRect();
        r.m_fLeft = 0;
        r.m_fRight = pSender.m_fRenderWidth + 50;
        r.m_fTop = 0;
        r.m_fBottom = pSender.m_fRenderHeight;
        pSender.m_Rect.SetRect(r);
        pSender.m_fWidth = pSender.m_fRenderWidth + 50;
        pSender.m_fHeight = pSender.m_fRenderHeight;
        pSender.m_pParseCallBack = null;
        if (pSender.m_KeyFrame.m_FrameList.Count >0)
        {
            //唯一正确办法将最后一帧的位移改正
            pSender.m_KeyFrame.m_FrameList[pSender.m_KeyFrame.m_FrameList.Count - 1].m_fPosX =
                pSender.m_KeyFrame.m_FrameList[pSender.m_KeyFrame.m_FrameList.Count - 1].m_fPosX - pSender.m_fRenderWidth - 50;
        }
       
        pSender.m_UserData = true;
        pSender.m_pParseCallBack = null;
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }
    /// <summary>
    /// Queues new online entries first, in their original order. A shuffled mix of old chat, random
    /// public entries and current chapter entries follows them. The old chat snapshot is copied
    /// before the online entries are moved into the old store and cleared, so those online entries
    /// are queued only once.
    /// </summary>
    internal void getAllData()
    {
        if (ChatManage.m_onLineChatDanMuContentData.Count > 0)
        {
            m_showDanMuData.AddRange(ChatManage.m_onLineChatDanMuContentData);
        }
       
        List<string> m_tempOldChatDanMuData = new List<string>();
        m_tempOldChatDanMuData.AddRange(ChatManage.m_danMuOldChatContentData);
        if (ChatManage.m_onLineChatDanMuContentData.Count>0)
        {
            for(int q=0;q< ChatManage.m_onLineChatDanMuContentData.Count;q++)
            {
                ChatManage.AddOldChatDanMuInfo(ChatManage.m_onLineChatDanMuContentData[q]);
            }
            ChatManage.m_onLineChatDanMuContentData.Clear();
        }       
        List<string> m_tempGongGongDanMuData = new List<string>();
        m_tempGongGongDanMuData.AddRange(ChatManage.m_danMuGongGongContentData);
        // Public entries top up old chat to m_maxContentLength; for example, a maximum of 20 with
        // 15 old entries adds 5 random picks. Picks stop adding once the public copy is empty, and
        // the loop does not run when old chat already meets the maximum.
        int leftTemp = ChatManage.m_maxContentLength - m_tempOldChatDanMuData.Count;
        for(int i=0;i< leftTemp;i++)
        {
            int tindex = UnityEngine.Random.Range(0, m_tempGongGongDanMuData.Count);
            if (tindex<m_tempGongGongDanMuData.Count)
            {
                string tStr = m_tempGongGongDanMuData[tindex];
                m_tempOldChatDanMuData.Add(tStr);
                m_tempGongGongDanMuData.RemoveAt(tindex);
            }
        }
        if (BattleManager.m_stateDefineID!=0)
        {
            List<string> tChanpterData = (List<string>)ChatManage.m_danMuChapterContentData[BattleManager.m_stateDefineID];
            if (tChanpterData!=null)
            {
                if(tChanpterData.Count > 0)
                {
                    m_tempOldChatDanMuData.AddRange(tChanpterData);
                }
            }
        }
     
        if (m_tempOldChatDanMuData.Count > 0)
        {
            // Draws without replacement until the copy is empty, which shuffles it; the Count
            // check above keeps this loop from starting on an empty list.
            while (true)
            {
                int tindex = UnityEngine.Random.Range(0, m_tempOldChatDanMuData.Count);
                if (tindex < m_tempOldChatDanMuData.Count)
                {
                    string tStr = m_tempOldChatDanMuData[tindex];
                    m_showDanMuData.Add(tStr);
                    m_tempOldChatDanMuData.RemoveAt(tindex);
                }
                if (m_tempOldChatDanMuData.Count < 1)
                {
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Puts the player's new content ahead of every queued entry, so it is the next line
    /// AddDanMuInfo tries to start.
    /// </summary>
    internal void RefreshListData(ChatInfo info)
    {
        List<string> tTemp = new List<string>();
        tTemp.Add(info.m_playerContent);
        tTemp.AddRange(m_showDanMuData);
        m_showDanMuData = tTemp;
    }
}
/// <summary>
/// State of one icon animation: remaining time, its panel and icon, two endpoints, tip text, and
/// the icon's original rect and size.
/// </summary>
class ShowIconMoveData
{
    internal float m_leftTime;
    internal UIPanel m_showPanel;
    internal UIIcon m_moveIcon;
    internal Vector2 m_start;
    internal Vector2 m_end;
    internal string m_tips;
    internal UIRect m_rect;
    internal float m_width;
    internal float m_hight;
}
class UIEquipJingLianAnimation
{
    /// <summary>
    /// Moves in progress; Update must run each frame for them to advance and be removed.
    /// </summary>
    internal static List<ShowIconMoveData> m_showPanelList = new List<ShowIconMoveData>();
    internal static float m_totalTime = 0.5f;
    internal static void Init()
    {
        
    }
    /// <summary>
    /// Shows only the icon whose index equals id % 40008 and hides the rest. For example, id 40010
    /// selects icon 2 and the tip "+25" in quality colour 4. m_end takes the chosen icon's initial
    /// position, and m_start is a fixed point.
    /// </summary>
    internal static void ShowResult(uint id)
    {
        
        UIPanel panel = UIManager.CreatePanel("ui/uiequipJingLianAnimation.xml");
        panel.m_bProcessEvent = false;
        UIManager.AddPanel(panel);
        uint tItemid = id % 40008u;
        ShowIconMoveData info = new ShowIconMoveData();
        info.m_showPanel = panel;
        info.m_leftTime = m_totalTime;
        for(int i=0;i<4;i++)
        {
            UIIcon tIcon = (UIIcon)panel.GetObject("iconitem" + i.ToString(), UIObject.UIObjectType.Icon);
            if (tIcon!=null)
            {
                if (tItemid == i)
                {
                    info.m_moveIcon = tIcon;
                    Vector2 positiontemp = new Vector2(tIcon.m_fInitX, tIcon.m_fInitY);
                    info.m_end = positiontemp;
                    ItemCommodity.Config tConfig = ItemCommodity.GetCommodity(id);
                    if (tConfig != null)
                    {
                        tIcon.Load(tConfig.m_strIcon + "_small");
                    }
                }
                else
                {
                    tIcon.SetVisible(false);
                }
                
            }
        }

        string content = "";
        switch (id)
        {
            case 40008:
                content = GameCommon.GetQualityColor(2) + "+5";
                break;
            case 40009:
                content= GameCommon.GetQualityColor(3) + "+10";
                break;
            case 40010:
                content = GameCommon.GetQualityColor(4) + "+25";
                break;
            case 40011:
                content = GameCommon.GetQualityColor(5) + "+50";
                break;

        }
        info.m_tips = content;
        // With an icon width of 60, x is 370 - 30 + 15 = 355.
        Vector2 start = new Vector2(370-info.m_moveIcon.m_fWidth/2+15,200);
        info.m_start = start;
        info.m_rect = new UIRect();
        info.m_rect.m_fLeft = info.m_moveIcon.m_Rect.m_fLeft;
        info.m_rect.m_fBottom = info.m_moveIcon.m_Rect.m_fBottom;
        info.m_rect.m_fTop = info.m_moveIcon.m_Rect.m_fTop;
        info.m_rect.m_fRight = info.m_moveIcon.m_Rect.m_fRight;
        // The full size is stored so that move can scale the icon between full and half size.
        info.m_width = info.m_rect.m_fRight - info.m_rect.m_fLeft;
        info.m_hight = info.m_rect.m_fBottom - info.m_rect.m_fTop;
        m_showPanelList.Add(info);
    }
    internal static void Update()
    {
        checkState();
    }
    /// <summary>
    /// Walks backward so removals are safe. When a move's time runs out, its tip is shown through
    /// UIItemEquipJinglianMessageTips if that UI exists, and the panel is then destroyed.
    /// </summary>
    internal static void checkState()
    {
        for(int i=m_showPanelList.Count-1;i>=0;i--)
        {
            if (m_showPanelList[i].m_leftTime <= 0)
            {
               //需要加上提示信息
                if (m_showPanelList[i].m_tips.Length>0 &&IGameUI<UIItemEquipJinglianMessageTips>.Instance(false) != null)
                {
                    IGameUI<UIItemEquipJinglianMessageTips>.Instance(false).ShowTips(m_showPanelList[i].m_tips);
                }
                m_showPanelList[i].m_showPanel.Destroy();
                m_showPanelList.RemoveAt(i);
            }
            else
            {
                move(m_showPanelList[i]); 
            }
        }
    }
    internal static void move(ShowIconMoveData data)
    {
        data.m_leftTime -= GameRoot.m_fTimeSinceLastFrame;
        // tTime equals (1 - cos(pi * left / total)) / 2, which runs from 1 when left equals total
        // down to 0 when left reaches 0. At left 0.25 it is 0.5. The icon therefore starts at
        // m_end at full size and eases to m_start at half size; at the midpoint it is 75% of full
        // size.
        float tTime = -0.5f * ((float)Math.Cos((float)Math.PI * data.m_leftTime / m_totalTime) - 1);

        data.m_moveIcon.m_fWidth = data.m_width - (1 - tTime) * 0.5f * data.m_width;
        data.m_moveIcon.m_fHeight = data.m_hight - (1 - tTime) * 0.5f * data.m_hight;
        Vector2 vct = new Vector2();
        // Both branches give start + (end - start) * tTime.
        if (data.m_start.x >= data.m_end.x)
        {
            vct.x = data.m_start.x - (data.m_start.x - data.m_end.x) * tTime;
        }
        else
        {
            vct.x = data.m_start.x + (data.m_end.x - data.m_start.x) * tTime;
        }
        if (data.m_start.y >= data.m_end.y)
        {
            vct.y = data.m_start.y - (data.m_start.y - data.m_end.y) * tTime;
        }
        else
        {
            vct.y = data.m_start.y + (data.m_end.y - data.m_start.y) * tTime;
        }
        data.m_moveIcon.SetPosition(vct.x, vct.y);
    }

}


class ItemEquiQianghuaShuXing
{
    internal byte m_bjtimes;
    internal byte m_uplevel;
    internal List<AttrShuXing> m_AttrTemp;
}
class AttrShuXing
{
    internal string m_strAttrName;
    internal float m_fValue;
}

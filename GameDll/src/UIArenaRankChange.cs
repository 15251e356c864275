/*
 * Shows an arena rank change: the player and the target side by side with portrait, power, level,
 * name and rank digits, followed by a timed effect. OnCreate snaps every animated object to its
 * end position and hides the arrows and win images. ShowResult fills in the data, re-arms those
 * animations and starts the win effect. OnUpdate drives everything from m_fTime, which counts from
 * panel creation: the arrows appear after 0.4 s, the win images scale between 0.6 and 1 s, and the
 * panel closes itself after 3 s.
 */
using Protocol;
using System;
using UnityEngine;

class UIArenaRankChange : IGameUI<UIArenaRankChange> 
{
    //UI 相关 begin
    //UI 相关 begin
    private UIPanel m_uiPanel = null;
       
    private UIImage m_imageHeadLeft = null;
    private UIImage m_imageJianTouLeft = null;
    private UIImage m_imageRankLeft = null;
    private UIText m_txtZDLLeft = null;
    private UIText m_txtLvLeft = null;
    private UIText m_txtNameLeft = null;

    private UIImage m_imageHeadRight = null;
    private UIImage m_imageJianTouRight = null;
    private UIImage m_imageRankRight = null;
    private UIText m_txtZDLRight = null;
    private UIText m_txtLvRight = null;
    private UIText m_txtNameRight = null;

    private UIImage m_imageWinBG = null;
    private UIImage m_imageWin = null;

    const float m_fCloseTime = 3f;

    /// <summary>
    /// Seconds since OnCreate, summed from frame deltas and never reset, so the win-effect timings
    /// count from creation rather than from ShowResult.
    /// </summary>
    float m_fTime = 0f;

    /// <summary>
    /// Set by ShowResult and cleared when the scaling ends; the panel's space callback is installed
    /// only at that point.
    /// </summary>
    bool m_bStartAnim = false;


    protected override void OnCreate()
    {
            // 创建UI
            m_uiPanel = UIManager.CreatePanel("ui/uiarena_rank_change.xml");
            m_imageHeadLeft = (UIImage)m_uiPanel.GetObject("image_left_head", UIObject.UIObjectType.Image);
            m_imageJianTouLeft = (UIImage)m_uiPanel.GetObject("image_left_jiantou", UIObject.UIObjectType.Image);
            m_imageRankLeft = (UIImage)m_uiPanel.GetObject("image_left_rank_num", UIObject.UIObjectType.Image);
            m_txtZDLLeft = (UIText)m_uiPanel.GetObject("txt_left_zdl", UIObject.UIObjectType.Text);
            m_txtLvLeft = (UIText)m_uiPanel.GetObject("txt_left_lv", UIObject.UIObjectType.Text);
            m_txtNameLeft = (UIText)m_uiPanel.GetObject("txt_left_name", UIObject.UIObjectType.Text);
              

            m_imageHeadRight = (UIImage)m_uiPanel.GetObject("image_right_head", UIObject.UIObjectType.Image);
            m_imageJianTouRight = (UIImage)m_uiPanel.GetObject("image_right_jiantou", UIObject.UIObjectType.Image);
            m_imageRankRight = (UIImage)m_uiPanel.GetObject("image_right_rank_num", UIObject.UIObjectType.Image);
            m_txtZDLRight = (UIText)m_uiPanel.GetObject("txt_right_zdl", UIObject.UIObjectType.Text);
            m_txtLvRight = (UIText)m_uiPanel.GetObject("txt_right_lv", UIObject.UIObjectType.Text);
            m_txtNameRight = (UIText)m_uiPanel.GetObject("txt_right_name", UIObject.UIObjectType.Text);

            m_imageWinBG = (UIImage)m_uiPanel.GetObject("image_win_bg", UIObject.UIObjectType.Image);
            m_imageWin = (UIImage)m_uiPanel.GetObject("image_win", UIObject.UIObjectType.Image);

            m_imageWinBG.SetVisible(false);
            m_imageWin.SetVisible(false);

            m_imageJianTouLeft.SetVisible(false);
            m_imageJianTouRight.SetVisible(false);

        // Puts each animated object at its initial position plus its animation offset and marks it
        // complete, so the panel first appears in its end layout.
        for (int i = m_uiPanel.m_ObjectCollection.m_ListObject.Count - 1; i >= 0 ; --i )
        {
            UIObject pObj = m_uiPanel.m_ObjectCollection.m_ListObject[i];

            if (pObj.m_fAnimLength > 0)
            {
                pObj.SetPosition(pObj.m_fInitX + pObj.m_fAnimX, pObj.m_fInitY + pObj.m_fAnimY);
                pObj.m_bAnimComplete = true;
            }
        }

        AudioManager.Play("audio/yinxiao_renwushengji.wav.audio", false);
     }


    protected override void OnDestroy()
    {
        RoleDuplicate.UpdateGuideList();
        m_uiPanel.Destroy();
    }


    internal override void OnUpdate()
    {
        m_fTime += GameRoot.m_fTimeSinceLastFrame;

        // The scale shrinks from 6 to 1 between 0.6 and 0.8 s (at 0.7 s it is 1 + 5 × 0.1 / 0.2 =
        // 3.5), dips to 0.9 by 0.9 s, then returns to 1 by 1 s.
        if (m_bStartAnim && m_fTime > 0.6f)
        {
            float fScale = 1f;
            if (m_fTime > 0.6f && m_fTime < 0.8f)
            {
                fScale = 1f + 5f * (0.8f - m_fTime) / 0.2f;
            }
            else if (m_fTime > 0.8f && m_fTime < 0.9f)
            {
                fScale = 1f + (0.8f - m_fTime);

            }
            else if (m_fTime > 0.9f && m_fTime < 1f)
            {
                fScale = 1f + (m_fTime - 1f);
            }
            else
            {
                // Reached at 1 s or later and also at exactly 0.8 or 0.9 s. The scale goes back to
                // 1, tapping begins to close the panel, and the effect stops.
                m_uiPanel.m_SpaceCallBack = OnClickClose;

                m_bStartAnim = false;
            }

            m_imageWinBG.m_bVisible = true;
            m_imageWin.m_bVisible = true;

            m_imageWinBG.SetScale(fScale);
            m_imageWin.SetScale(fScale);
        }

        if (m_fTime > 0.4f)
        {
            m_imageJianTouLeft.m_bVisible = true;
            m_imageJianTouRight.m_bVisible = true;

            // The offset swings between 0 and 30 over two seconds. It is subtracted on the left
            // and added on the right, so the arrows move in opposite directions from their initial
            // Y while keeping their current X.
            float fPlus = UnityEngine.Mathf.PingPong(UnityEngine.Time.time, 1.0f) * 30f;

            m_imageJianTouLeft.SetPosition(m_imageJianTouLeft.m_Rect.m_fLeft, m_imageJianTouLeft.m_fInitY - fPlus);
            m_imageJianTouRight.SetPosition(m_imageJianTouRight.m_Rect.m_fLeft, m_imageJianTouRight.m_fInitY + fPlus);
        }

        if (m_fTime > m_fCloseTime)
        {
            UIArenaRankChange.Close(false);
        }
    }

    private void OnClickClose()
    {
        UIArenaRankChange.Close(false);
    }

    internal void ShowResult(ArenaPlayerInfo selfInfo, ArenaPlayerInfo targetInfo)
    {
        // The portrait name depends on whether Model is above 20100, with suffix 1 for the player
        // and 0 for the target.
        m_imageHeadLeft.Load((selfInfo.Model > 20100) ? "pmts_nv1" : "pmts_nan1");
        m_txtZDLLeft.SetText(selfInfo.Power.ToString());
        m_txtLvLeft.SetText(selfInfo.Level.ToString());
        m_txtNameLeft.SetText(GameCommon.GetQualityColor(selfInfo.Name, selfInfo.Color));

        m_imageHeadRight.Load((targetInfo.Model > 20100) ? "pmts_nv0" : "pmts_nan0");
        m_txtZDLRight.SetText(targetInfo.Power.ToString());
        m_txtLvRight.SetText(targetInfo.Level.ToString());
        m_txtNameRight.SetText(GameCommon.GetQualityColor(targetInfo.Name, targetInfo.Color));

        ShowRank(m_imageRankLeft, selfInfo.Rank);
        ShowRank(m_imageRankRight, targetInfo.Rank);
 

        m_bStartAnim = true;

        // Reverses OnCreate's snapping: animated objects are marked incomplete, and the panel
        // animation restarts from time 0 on the next game frame. This runs after ShowRank, so it
        // sees the collection as ShowRank left it.
        for (int i = m_uiPanel.m_ObjectCollection.m_ListObject.Count - 1; i >= 0; --i)
        {
            UIObject pObj = m_uiPanel.m_ObjectCollection.m_ListObject[i];

            if (pObj.m_fAnimLength > 0)
            {
                pObj.m_bAnimComplete = false;
            }
        }
        m_uiPanel.m_fAnimStartTime = 0;
        m_uiPanel.m_bAnimEnable = true;
        m_uiPanel.m_uAnimStartFrame = GameRoot.m_uGameFrame + 1;
    }

    /// <summary>
    /// Draws the rank with one image per decimal digit. The given image shows the first digit, and
    /// each further digit is a clone placed right after the previous image. Rank 123 loads pmts_1
    /// into the given image, then pmts_2 and pmts_3 into two clones; rank 0 uses only the given
    /// image.
    /// </summary>
    void ShowRank(UIImage imageInitNum, UInt32 uRank)
    {
        string strRank = uRank.ToString();

        UIImage pPreNum = imageInitNum;

        for (int i = 0; i < strRank.Length; ++i )
        {
            if (i != 0)
            {
                // Clone names start from image_left_rank_num on both sides, with the digit index
                // appended.
                UIImage pNowNum = (UIImage)m_uiPanel.m_ObjectCollection.CloneObject(imageInitNum, "image_left_rank_num" + i);
                pNowNum.m_Rect.m_fLeft = pPreNum.m_fInitX + pPreNum.m_fInitWidth;
                pNowNum.m_Rect.m_fRight = pNowNum.m_Rect.m_fLeft + pNowNum.m_fInitWidth;

                // Copies the previous digit's animation settings so that all digits slide
                // together.
                pNowNum.m_fAnimAccel = pPreNum.m_fAnimAccel;
                pNowNum.m_fAnimBackLength = pPreNum.m_fAnimBackLength;
                pNowNum.m_fAnimBackStartTime = pPreNum.m_fAnimBackStartTime;
                pNowNum.m_fAnimBackTime = pPreNum.m_fAnimBackTime;
                pNowNum.m_fAnimLength = pPreNum.m_fAnimLength;
                pNowNum.m_fAnimX = pPreNum.m_fAnimX;
                pNowNum.m_fAnimY = pPreNum.m_fAnimY;
           
                pNowNum.m_bAnimComplete = pPreNum.m_bAnimComplete;
                pNowNum.m_bAnimBackComplete = pPreNum.m_bAnimBackComplete;

                pNowNum.InitPosition();

                pPreNum = pNowNum;
            }
            pPreNum.Load("pmts_" + strRank[i]);
        }
    }

      //UI 相关 end
    //UI 相关 end

}

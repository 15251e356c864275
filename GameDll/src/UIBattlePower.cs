/*
 * Shows a floating combat-power change. It draws the old value's digits followed by a signed
 * difference, one sprite image per character, then flies them toward a target point and closes.
 * ShowPowerChange stores the two values and the target, picks the effect and the sprite prefixes
 * by whether power rose, and calls SetNum. SetNum grows the image list by cloning the first image
 * and, through AddNum, lays each character to the right of the one before it. ShowPowerChange then
 * sets the start flag, after which OnUpdate counts down 2.5 seconds. In the last 0.5 seconds
 * SetImageNumPos moves and shrinks every digit, and the panel closes when the timer runs out;
 * ShowPowerChange must follow OnCreate, which supplies the panel, template image and effect.
 */
using UnityEngine;
using System.Collections.Generic;

class UIBattlePower : IGameUI<UIBattlePower>
{
    private UIPanel m_uiPanel = null;
    private UIObject3D m_effectChange = null;
    /// <summary>
    /// Index 0 is the template image from the panel layout. Later entries are clones of it that
    /// stay in the list for reuse and are hidden when a shorter number is shown.
    /// </summary>
    private List<UIImage> m_listImageNum = new List<UIImage>();

    private uint m_uPrePower = 0;
    private uint m_uCurPower = 0;

    /// <summary>
    /// Seconds left before closing. It only counts down once m_bStart is set, and ShowPowerChange
    /// does not reset it.
    /// </summary>
    private float m_fDelayTime = 2.5f;
    private bool m_bStart = false;

    /// <summary>
    /// Sprite name prefixes: m_strNum for the old value's digits and m_strNumChange for the signed
    /// difference. Each displayed character is appended to one of them to form the resource name
    /// passed to AddNum.
    /// </summary>
    private string m_strNum = "main_zlts_";
    private string m_strNumChange = "main_zllv_";

    /// <summary>
    /// Point the digits fly to during the final 0.5 seconds, supplied by ShowPowerChange.
    /// </summary>
    private Vector2 m_vTargetPos = Vector2.zero;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uibattle_power.xml");
        m_uiPanel.m_bProcessEvent = false;

        m_listImageNum.Add((UIImage)m_uiPanel.GetObject("image_num", UIObject.UIObjectType.Image));
        m_effectChange = (UIObject3D)m_uiPanel.GetObject("effect_change", UIObject.UIObjectType.Object3D);
        AudioManager.Play("audio/yinxiao_zhandouli.wav.audio");
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        if (m_bStart)
        {
            m_fDelayTime -= Time.deltaTime;
            if (m_fDelayTime < 0.5f)
            {
                // If the MainHead UI is not open when the flight phase starts, the panel closes at
                // once and the digits never move.
                if (IGameUI<MainHead>.Instance(false) == null)
                {
                    IGameUI<UIBattlePower>.Close();
                    return;
                }
                m_effectChange.SetVisible(false);

                for (int i = 0; i < m_listImageNum.Count; i++)
                {
                    // fTimeScale falls from 1 to 0 over the last 0.5 seconds. At m_fDelayTime 0.25
                    // it is 0.5, so each digit sits halfway to the target at half scale.
                    SetImageNumPos(m_listImageNum[i], m_fDelayTime / 0.5f);
                }
            }

            // On the frame the timer goes negative, the loop above has already run with a negative
            // scale. Vector2.Lerp clamps that to the target, and SetImageNumPos clamps the scale
            // to 0.2.
            if (m_fDelayTime < 0)
                IGameUI<UIBattlePower>.Close();
        }
    }

    internal void ShowPowerChange(uint uPrePower, uint uCurPower,Vector2 vPos)
    {
        m_uPrePower = uPrePower;
        m_uCurPower = uCurPower;
        m_vTargetPos = vPos;

        // Equal values count as a drop, so they get the second effect and the "main_zlxj_" and
        // "main_zlhong_" prefixes.
        bool bTS = m_uCurPower > m_uPrePower;
        uint uEffectID = (uint)(bTS ? UIManager.eUIEffectLabel.Effect_zlts : UIManager.eUIEffectLabel.Effect_zlxj);
        m_effectChange.LoadUIEffect(uEffectID, 0.0f);

        m_strNum = bTS ? "main_zlts_" : "main_zlxj_";
        m_strNumChange = bTS ? "main_zllv_" : "main_zlhong_";

        SetNum();

        m_bStart = true;
    }

    private void SetNum()
    {
        string strPre = GameCommon.ToZDLString(m_uPrePower);

        // The uint subtraction wraps when power fell, and the int cast turns it back into a
        // negative number before Abs. Example: 1200 to 1000 wraps to 4294967096, becomes -200 as
        // int, then 200.
        uint uChange = (uint)Mathf.Abs((int)(m_uCurPower - m_uPrePower));
        string strChange = GameCommon.ToZDLString(uChange);
        // The sign uses the same strict comparison as ShowPowerChange, so an unchanged value is
        // shown with "-".
        strChange = m_uCurPower > m_uPrePower ? "+" + strChange : "-" + strChange;

        for (int i = 0; i < strPre.Length; i++)
        {
            if (i >= m_listImageNum.Count)
            {
                // A new image copies the template's type, owner, depth, animation, alpha and rect,
                // so it behaves like the layout's own digit until AddNum repositions it.
                UIImage imageNew = (UIImage)m_uiPanel.m_ObjectCollection.AddObject(m_listImageNum[0].m_eType, "image_num" + i,
                    m_listImageNum[0].m_pOwner, m_listImageNum[0].m_fDepth);
                imageNew.m_fAnimLength = m_listImageNum[0].m_fAnimLength;
                imageNew.m_fAnimAccel = m_listImageNum[0].m_fAnimAccel;
                imageNew.m_fAnimX = m_listImageNum[0].m_fAnimX;
                imageNew.m_fAnimY = m_listImageNum[0].m_fAnimY;
                imageNew.m_fAnimBackTime = m_listImageNum[0].m_fAnimBackTime;
                imageNew.m_fAnimBackLength = m_listImageNum[0].m_fAnimBackLength;
                imageNew.m_fAlphaStart = m_listImageNum[0].m_fAlphaStart;
                imageNew.m_fAlphaEnd = m_listImageNum[0].m_fAlphaEnd;
                imageNew.m_fAlphaTime = m_listImageNum[0].m_fAlphaTime;
                imageNew.m_Rect.SetRect(m_listImageNum[0].m_Rect);
                m_listImageNum.Add(imageNew);
            }

            // The first digit keeps the template's layout position, and each later digit is placed
            // after its predecessor.
            UIImage imageLast = i > 0 ? m_listImageNum[i - 1] : null;
            string strResName = m_strNum + strPre[i];
            AddNum(m_listImageNum[i], imageLast, strResName);
        }

        // The difference digits start directly after strPre.Length, reusing any earlier images
        // left in the list.
        int startCount = strPre.Length;
        for (int i = 0; i < strChange.Length; i++)
        {
            if (startCount + i >= m_listImageNum.Count)
            {
                UIImage imageNew = (UIImage)m_uiPanel.m_ObjectCollection.AddObject(m_listImageNum[0].m_eType, "image_num" + i,
                    m_listImageNum[0].m_pOwner, m_listImageNum[0].m_fDepth);
                imageNew.m_fAnimLength = m_listImageNum[0].m_fAnimLength;
                imageNew.m_fAnimAccel = m_listImageNum[0].m_fAnimAccel;
                imageNew.m_fAnimX = m_listImageNum[0].m_fAnimX;
                imageNew.m_fAnimY = m_listImageNum[0].m_fAnimY;
                imageNew.m_fAnimBackTime = m_listImageNum[0].m_fAnimBackTime;
                imageNew.m_fAnimBackLength = m_listImageNum[0].m_fAnimBackLength;
                imageNew.m_fAlphaStart = m_listImageNum[0].m_fAlphaStart;
                imageNew.m_fAlphaEnd = m_listImageNum[0].m_fAlphaEnd;
                imageNew.m_fAlphaTime = m_listImageNum[0].m_fAlphaTime;
                imageNew.m_Rect.SetRect(m_listImageNum[0].m_Rect);
                m_listImageNum.Add(imageNew);
            }

            // After the growth step above, the list always holds more than startCount images, so
            // the previous image is the one at startCount + i - 1. For i = 0 that is the old
            // value's last digit, so the difference continues the same line.
            UIImage imageLast = m_listImageNum.Count > startCount ? m_listImageNum[startCount + i - 1] : null;
            string strResName = m_strNumChange + strChange[i];
            AddNum(m_listImageNum[startCount + i], imageLast, strResName);
        }

        // Images beyond the characters now shown are hidden, walking down from the end of the list
        // until the first index still in use.
        if (m_listImageNum.Count > strPre.Length + strChange.Length)
        {
            for (int i = m_listImageNum.Count - 1; i >= 0; i--)
            {
                if (i < strPre.Length + strChange.Length)
                    break;
                m_listImageNum[i].SetVisible(false);
            }
        }
    }

    private void AddNum(UIImage imageCurNum, UIImage imageLastNum, string strResName)
    {
        if (imageLastNum != null)
        {
            UIRender render = UIManager.GetRenderConfig(strResName);
            if (render != null)
            {
                // The new digit shares the previous digit's bottom edge and starts at its right
                // edge. Width and height are the sprite's UV size times its texture size, and top
                // is bottom minus height. Example: a UV width of 0.05 on a 512-wide texture gives
                // 25.6.
                imageCurNum.m_Rect.m_fLeft = imageLastNum.m_Rect.m_fRight;
                imageCurNum.m_Rect.m_fBottom = imageLastNum.m_Rect.m_fBottom;
                imageCurNum.m_Rect.m_fRight = imageCurNum.m_Rect.m_fLeft + (render.m_rcUV.GetWidth() * render.m_pOwner.m_nWidth);
                imageCurNum.m_Rect.m_fTop = imageCurNum.m_Rect.m_fBottom - (render.m_rcUV.GetHeight() * render.m_pOwner.m_nHeight);
                // m_fInitX and m_fInitY are the positions SetImageNumPos starts the flight from,
                // so they advance by the previous image's width in step with the rect.
                imageCurNum.m_fInitX = imageLastNum.m_fInitX + (imageLastNum.m_Rect.GetWidth());
                imageCurNum.m_fInitY = imageLastNum.m_fInitY;
                imageCurNum.m_fWidth = imageCurNum.m_Rect.GetWidth();
                imageCurNum.m_fHeight = imageCurNum.m_Rect.GetHeight();
                imageCurNum.SetAlpha(imageCurNum.m_fAlphaStart);
            }
        }
        // With no predecessor or no render config the rect is left as it was, but the image is
        // still made visible and loaded.
        imageCurNum.m_bVisible = true;
        imageCurNum.Load(strResName);
    }

    private void SetImageNumPos(UIImage imageNum,float fTimeScale)
    {
        // The start is the layout position plus the owner's offset, so the Lerp runs in the same
        // space SetWorldPosition uses.
        float fx = imageNum.m_fInitX + imageNum.m_pOwner.m_fX;
        float fy = imageNum.m_fInitY + imageNum.m_pOwner.m_fY;

        Vector2 vStart = new Vector2(fx, fy);
        Vector2 vPos = Vector2.Lerp(vStart, m_vTargetPos, 1 - fTimeScale);

        imageNum.SetWorldPosition(vPos.x, vPos.y);
        // Scale follows fTimeScale but never drops below 0.2.
        imageNum.SetScale(Mathf.Max(fTimeScale, 0.2f));
    }
}

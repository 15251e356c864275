/*
 * Plays a timed battle-start sequence with two parts: a panel whose three images run keyframe
 * animations, and rows of level-number images placed above the names of up to six fighters.
 * OnCreate builds the panel and the first number row at zero alpha. OnUpdate then walks a chain of
 * move and wait timers, where each timer arms the next one when it reaches zero. Each move phase
 * samples every keyframed image with an eased progress value and fades the current number row in
 * or out, destroying the row when its alpha reaches zero. Midway, setTuPoLevelShuXing builds a
 * second row, scaled by 2.5 when UIAnimalsBattleManager.m_isQuanLiYiJi is set, and the final wait
 * closes the UI.
 */
using UnityEngine;

internal class BattleAnimalsStart
		: IGameUI<BattleAnimalsStart> {
	UIPanel m_uiPanel = null;  //面板
    /// <summary>
    /// Only m_moveTime0 starts above zero, so phase 0 begins on the first OnUpdate. Every other
    /// timer stays 0 until the phase before it arms it. Each of the four move phases lasts 0.38 s,
    /// and all the timers add up to 3.27 s.
    /// </summary>
    private float m_moveTime0 = 0.38f;       // 运动时间
    private float m_waitTime0 = 0f;          // 静止时间

    private float m_moveTime1 = 0f;        // 运动时间
    private float m_waitTime1 = 0f;          // 静止时间

    private float m_moveTime2 = 0f;       // 运动时间
    private float m_waitTime2 = 0f;          // 静止时间

    private float m_moveTime3 = 0f;         // 运动时间
    private float m_waitTime3 = 0f;          // 静止时间

    /// <summary>
    /// OnCreate fills this from the panel objects tips0 to tips5.
    /// </summary>
    private UIImage[] tips1 = new UIImage[6];
    /// <summary>
    /// Horizontal step for each character image in a level row. The prefix image advances X by this
    /// plus 10, and a '.' advances it by this minus 18.
    /// </summary>
    private int m_imageWight = 33;

    private UIImage m_backImageTips0 = null;
    private UIImage m_backImageTips1 = null;
    private UIImage m_ImageTips = null;

    /// <summary>
    /// The three panel images whose m_KeyFrame tracks are sampled in every move phase. OnUpdate
    /// walks the list from the last entry to the first.
    /// </summary>
    private System.Collections.Generic.List<UIObject> m_ListKeyFrame = new System.Collections.Generic.List<UIObject>();
	protected override void OnCreate() {
		m_uiPanel = UIManager.CreatePanel("ui/battle_animalsStart.xml");
        m_backImageTips0 = (UIImage)m_uiPanel.GetObject("imgback0", UIObject.UIObjectType.Image);
        m_backImageTips1 = (UIImage)m_uiPanel.GetObject("imgback1", UIObject.UIObjectType.Image);
        m_ImageTips = (UIImage)m_uiPanel.GetObject("imageUpTips", UIObject.UIObjectType.Image);

        // All three images start invisible, so nothing shows until OnUpdate applies keyframe
        // alpha.
        m_backImageTips0.SetAlpha(0f);
        m_backImageTips1.SetAlpha(0f);
        m_ImageTips.SetAlpha(0f);

        m_ListKeyFrame.Add(m_backImageTips0);
        m_ListKeyFrame.Add(m_backImageTips1);
        m_ListKeyFrame.Add(m_ImageTips);

        for (int i = 0; i < 6; i++)
        {
            tips1[i] = (UIImage)m_uiPanel.GetObject("tips"+i, UIObject.UIObjectType.Image);
        }

        // Builds the first level row on each fighter's name panel at alpha 0. Phase 0 then fades
        // it in.
        setTuPoLevel();

        AudioManager.Play("audio/yinxiao_xuemai.wav.audio", false);
        UIMeshBuilder.AddBuildMesh( m_uiPanel );
    }

    protected override void OnDestroy() {
		m_uiPanel.Destroy();
	}

    internal override void OnUpdate()
    {
        // These locals are passed by ref to GetFrame for every image in every phase of a frame.
        // Each call therefore starts from whatever the previous call left in them, not from these
        // defaults.
        float alpha = 1.0f;		// Alpha 透明度
        float rotation = 0.0f;		// 旋转方向（角度）
        float centerX = 0.0f;		// 中心点
        float scaleX = 1.0f;		// 缩放 1 则为 100%
        float scaleY = 1.0f;		// 缩放 1 则为 100%
        float skewX = 0.0f;		// 翻转(似乎只能是 0、180、360)

        // s is the eased progress of the current move phase. The raw value -0.5*(cos(pi*t/0.38)-1)
        // is 1 when the remaining time t is 0.38, 0.5 at t = 0.19, and 0 once t is clamped to 0.
        float s ;
        // 第一阶段开始
        if (m_moveTime0 > 0)
        {
            m_moveTime0 -= GameRoot.m_fTimeSinceLastFrame;

            // On the frame the timer crosses zero, it is clamped to 0 so that this frame samples
            // the exact end of the curve, and the wait is armed. The wait block below runs in the
            // same frame and already subtracts this frame's time.
            if (m_moveTime0 <= 0f)
            {
                m_moveTime0 = 0f;
                m_waitTime0 = 0.75f;
            }
            s = -0.5f * ((float)System.Math.Cos((float)System.Math.PI * m_moveTime0 / 0.38f) - 1);
            // Inverting s makes phase 0 run forward: s rises to exactly 1 on the clamped last
            // frame, so the keyframes play forwards and the first number row fades in fully.
            s = 1f - s;
            // Samples each image's keyframes at s, then applies the resulting alpha and transform.
            // Every move phase repeats this loop.
            for (int i = m_ListKeyFrame.Count - 1; i >= 0; i--)
            {
                UIObject uio = m_ListKeyFrame[i];
                uio.m_KeyFrame.GetFrame(s, ref alpha, ref rotation, ref centerX, ref scaleX, ref scaleY, ref skewX);
                uio.SetAlpha(alpha);
                uio.SetMatrix(skewX, scaleX, scaleY, rotation, centerX, 0, 0);
            }
            UIMeshBuilder.AddBuildMesh(m_uiPanel);
            setTuPoLevelAlpha(s);
        }

        if (m_waitTime0 > 0)
        {
            m_waitTime0 -= GameRoot.m_fTimeSinceLastFrame;
            if (m_waitTime0 <= 0f)
            {
                m_waitTime0 = 0f;
                // Phase 1 is armed only after the 0.75 s hold, so the faded-in numbers stay fully
                // visible that long.
                m_moveTime1 = 0.38f;
            }
        }

        if (m_moveTime1 > 0)
        {
            m_moveTime1 -= GameRoot.m_fTimeSinceLastFrame;

            if (m_moveTime1 <= 0f)
            {
                m_moveTime1 = 0f;
                m_waitTime1 = 0.15f;
            }
            // Without inversion, s falls from 1 to 0, so phase 1 plays the keyframes backwards.
            s = -0.5f * ((float)System.Math.Cos((float)System.Math.PI * m_moveTime1 / 0.38f) - 1);

            for (int i = m_ListKeyFrame.Count - 1; i >= 0; i--)
            {
                UIObject uio = m_ListKeyFrame[i];
                uio.m_KeyFrame.GetFrame(s, ref alpha, ref rotation, ref centerX, ref scaleX, ref scaleY, ref skewX);
                uio.SetAlpha(alpha);
                uio.SetMatrix(skewX, scaleX, scaleY, rotation, centerX, 0, 0);
            }

            UIMeshBuilder.AddBuildMesh(m_uiPanel);
            // The two inversions cancel, so setTuPoLevelAlpha still receives the falling s. On the
            // clamped last frame, cos(0) gives s = 0, and setTuPoLevelAlpha removes and destroys
            // the first row.
            s = 1f - s;
            setTuPoLevelAlpha(1f - s);
        }

        if (m_waitTime1 > 0)
        {
            m_waitTime1 -= GameRoot.m_fTimeSinceLastFrame;
            if (m_waitTime1 <= 0f)
            {
                m_waitTime1 = 0f;

                // The first row is gone by now, so the second row built here appears at the same
                // positions under different object names.
                setTuPoLevelShuXing();

                // Uses the same flag that setTuPoLevelShuXing used to decide whether to scale the
                // numbers.
                if (UIAnimalsBattleManager.m_isQuanLiYiJi)
                {
                    //权力一击
                    m_ImageTips.Load("ba_wz_quanliyiji", false);
                }
                else
                {
                    //普通攻击
                    m_ImageTips.Load("ba_wz_putonggongji", false);
                }

                // Phase 2 starts right after the 0.15 s pause that follows phase 1.
                m_moveTime2 = 0.38f;
            }
        }

        // 第二阶段开始
        if (m_moveTime2 > 0)
        {
            m_moveTime2 -= GameRoot.m_fTimeSinceLastFrame;

            if (m_moveTime2 <= 0f)
            {
                m_moveTime2 = 0f;
                m_waitTime2 = 0.75f;
            }
            s = -0.5f * ((float)System.Math.Cos((float)System.Math.PI * m_moveTime2 / 0.38f) - 1);
            // Phase 2 runs forward like phase 0, fading the second row in while the keyframes play
            // forwards.
            s = 1f - s;

            setTuPoLevelShuXingAlpha(s);

            for (int i = m_ListKeyFrame.Count - 1; i >= 0; i--)
            {
                UIObject uio = m_ListKeyFrame[i];
                uio.m_KeyFrame.GetFrame(s, ref alpha, ref rotation, ref centerX, ref scaleX, ref scaleY, ref skewX);
                uio.SetAlpha(alpha);
                uio.SetMatrix(skewX, scaleX, scaleY, rotation, centerX, 0, 0);
            }

            UIMeshBuilder.AddBuildMesh(m_uiPanel);
        }

        if (m_waitTime2 > 0)
        {
            m_waitTime2 -= GameRoot.m_fTimeSinceLastFrame;
            if (m_waitTime2 <= 0f)
            {
                m_waitTime2 = 0f;
                // The second row stays fully visible for 0.75 s before the final fade.
                m_moveTime3 = 0.38f;
            }
        }

        if (m_moveTime3 > 0)
        {
            m_moveTime3 -= GameRoot.m_fTimeSinceLastFrame;

            if (m_moveTime3 <= 0f)
            {
                m_moveTime3 = 0f;
                m_waitTime3 = 0.1f;
            }
            // Phase 3 runs backwards like phase 1. Its clamped last frame passes 0 to
            // setTuPoLevelShuXingAlpha, which destroys the second row.
            s = -0.5f * ((float)System.Math.Cos((float)System.Math.PI * m_moveTime3 / 0.38f) - 1);

            setTuPoLevelShuXingAlpha(s);

            for (int i = m_ListKeyFrame.Count - 1; i >= 0; i--)
            {
                UIObject uio = m_ListKeyFrame[i];
                uio.m_KeyFrame.GetFrame(s, ref alpha, ref rotation, ref centerX, ref scaleX, ref scaleY, ref skewX);
                uio.SetAlpha(alpha);
                uio.SetMatrix(skewX, scaleX, scaleY, rotation, centerX, 0, 0);
            }

            UIMeshBuilder.AddBuildMesh(m_uiPanel);
        }

        if (m_waitTime3 > 0)
        {
            m_waitTime3 -= GameRoot.m_fTimeSinceLastFrame;
            if (m_waitTime3 <= 0f)
            {
                m_waitTime3 = 0f;
                // The UI closes 0.1 s after the last fade ends.
                OnClickClose();
            }
        }
    }

    /// <summary>
    /// Places the image at the point a fraction dir of the way from start to end. On each axis,
    /// both branches reduce to start + (end - start) * dir. Example: start (0,0), end (100,-50),
    /// dir 0.5 gives (50,-25). Also queues this panel with UIMeshBuilder.
    /// </summary>
    private void SetImagePosition(float dir, Vector2 start, Vector2 end, UIImage image)
    {
        Vector2 pos=new Vector2();
        if (start.x >= end.x)
            pos.x = start.x - (start.x - end.x) * dir;
        else
            pos.x = start.x + (end.x - start.x) * dir;
        if (start.y >= end.y)
            pos.y = start.y - (start.y - end.y) * dir;
        else
            pos.y = start.y + (end.y - start.y) * dir;
        image.SetPosition(pos.x, pos.y);
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    // 关闭
    void OnClickClose()
    {
        Close(true);
    }

    /// <summary>
    /// Checks each of the six AIManager.m_FightObject slots. For every fighter that has an object
    /// and an objectname text on its name panel, adds a tpLevelX prefix image followed by one image
    /// per character of the level. A level of 0 or less is shown as 1. The starting X depends on
    /// the character count: -35, -55, -60 or -80 for 1 to 4 characters, and 0 for any other length.
    /// Every image sits at y = -renderHeight - 70 with alpha 0.
    /// </summary>
    private void setTuPoLevel()
    {
        for (int i = 0; i < 6; i++)
        {
            AIFightObject fightObject = AIManager.m_FightObject[i];
            if (fightObject != null)
            {
                if (fightObject.m_Object != null)
                {
                    //显示头顶图谱
                    long tempLevel = fightObject.m_nTPLevel;
                    if(!(tempLevel>0))
                        tempLevel=1;
                    string level=tempLevel.ToString();
                    UIText t = (UIText)fightObject.m_Object.m_NameRender.m_uiPanel.GetObject("objectname", UIObject.UIObjectType.Text);
                    if (t != null)
                    {
                        float X = 0f;
                        switch (level.Length)
                        {
                            case 1:
                                X = -35f;
                                break;
                            case 2:
                                X = -55f;
                                break;
                            case 3:
                                X = -60f;
                                break;
                            case 4:
                                X = -80f;
                                break;
                        }

                        
                        UIImage ImgP = (UIImage)fightObject.m_Object.m_NameRender.m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Image, "tpLevelX", fightObject.m_Object.m_NameRender.m_uiPanel, 0.0f, -1);
                        ImgP.m_fWidth = 43;
                        ImgP.m_fHeight = 50;
                        ImgP.Load("ba_wz_chenghao", false);

                        ImgP.SetAlpha(0f);
                        ImgP.SetPosition(X, -t.m_fRenderHeight - 70);
                        // Example for level 12: the prefix sits at -55, then X becomes -12 for '1'
                        // and 21 for '2'.
                        X += m_imageWight + 10;
                        for (int j = 0; j < level.Length; j++)
                        {
                            
                            string imageName = "";
                            bool isPoint=false;
                            // A '.' is drawn 10 units left of X and advances only 15, so it sits
                            // close to the digits around it.
                            if (level[j] == '.')
                            {
                                imageName = "ba_wz_dian";
                                isPoint = true;
                            }
                            else
                            {
                                imageName = "ba_wz_" + level[j];
                            }

                            // Each character image is named ba_wz_ plus its index, and
                            // setTuPoLevelAlpha finds it again by that name.
                            ImgP = (UIImage)fightObject.m_Object.m_NameRender.m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Image, "ba_wz_" + j, fightObject.m_Object.m_NameRender.m_uiPanel, 0.0f, -1);
                            ImgP.m_fWidth = 43;
                            ImgP.m_fHeight = 50;
                            ImgP.Load(imageName, false);

                            ImgP.SetAlpha(0f);
                            int fix = isPoint ? -10 : 0;
                             ImgP.SetPosition(X+fix, -t.m_fRenderHeight - 70);
                             X += isPoint ? m_imageWight - 18 : m_imageWight;
                        }
                        UIMeshBuilder.AddBuildMesh(fightObject.m_Object.m_NameRender.m_uiPanel);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets alpha on each fighter's tpLevelX prefix and on the character images ba_wz_0 to ba_wz_3,
    /// the four indices the 1-to-4 character placement covers. At alpha 0 or below, each image
    /// found is removed from its panel's object list and destroyed. The null checks skip any name
    /// that GetObject does not return.
    /// </summary>
    private void setTuPoLevelAlpha(float alpha)
    {
        for (int i = 0; i < 6; i++)
        {
            AIFightObject fightObject = AIManager.m_FightObject[i];
            if (fightObject != null)
            {
                if (fightObject.m_Object != null)
                {
                    UIImage ImgP = (UIImage)fightObject.m_Object.m_NameRender.m_uiPanel.GetObject("tpLevelX", UIObject.UIObjectType.Image);
                    if (ImgP != null)
                    {
                        ImgP.SetAlpha(alpha);
                        if (alpha <= 0)
                        {
                            fightObject.m_Object.m_NameRender.m_uiPanel.m_ObjectCollection.m_ListObject.Remove(ImgP);
                            ImgP.Destroy();
                        }
                    }

                    for (int j = 0; j < 4; j++)
                    {
                        ImgP = (UIImage)fightObject.m_Object.m_NameRender.m_uiPanel.GetObject(("ba_wz_" + j), UIObject.UIObjectType.Image);
                        if (ImgP != null)
                        {
                            ImgP.SetAlpha(alpha);
                            if (alpha <= 0)
                            {
                                fightObject.m_Object.m_NameRender.m_uiPanel.m_ObjectCollection.m_ListObject.Remove(ImgP);
                                ImgP.Destroy();
                            }
                        }
                    }

                    UIMeshBuilder.AddBuildMesh(fightObject.m_Object.m_NameRender.m_uiPanel);
                }
            }
        }
    }

    /// <summary>
    /// Builds the second level row the same way as setTuPoLevel, with two differences. It uses its
    /// own names (tpLevelXShuXing and ba_wz_ShuXing plus index) so it does not clash with the first
    /// row. It also multiplies the level by 2.5 when m_isQuanLiYiJi is set.
    /// </summary>
    private void setTuPoLevelShuXing()
    {
        for (int i = 0; i < 6; i++)
        {
            AIFightObject fightObject = AIManager.m_FightObject[i];
            if (fightObject != null)
            {
                if (fightObject.m_Object != null)
                {
                    //显示头顶图谱
                    long tempLevel = fightObject.m_nTPLevel;
                    if (!(tempLevel > 0))
                        tempLevel = 1;

                    string level = "";
                    if (UIAnimalsBattleManager.m_isQuanLiYiJi)
                    {
                        //权力一击 2.5倍
                        level = (tempLevel * 2.5).ToString();
                    }
                    else
                    {
                        level = tempLevel.ToString();
                    }
                    
                    UIText t = (UIText)fightObject.m_Object.m_NameRender.m_uiPanel.GetObject("objectname", UIObject.UIObjectType.Text);
                    if (t != null)
                    {
                        float X = 0f;
                        switch (level.Length)
                        {
                            case 1:
                                X = -35f;
                                break;
                            case 2:
                                X = -55f;
                                break;
                            case 3:
                                X = -60f;
                                break;
                            case 4:
                                X = -80f;
                                break;
                        }

                        
                        UIImage ImgP = (UIImage)fightObject.m_Object.m_NameRender.m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Image, "tpLevelXShuXing", fightObject.m_Object.m_NameRender.m_uiPanel, 0.0f, -1);
                        ImgP.m_fWidth = 43;
                        ImgP.m_fHeight = 50;
                        ImgP.Load("ba_wz_chenghao", false);

                        ImgP.SetAlpha(0f);
                        ImgP.SetPosition(X, -t.m_fRenderHeight - 70);
                        X += m_imageWight + 10;
                        for (int j = 0; j < level.Length; j++)
                        {

                            string imageName = "";
                            bool isPoint = false;
                            if (level[j] == '.')
                            {
                                imageName = "ba_wz_dian";
                                isPoint = true;
                            }
                            else
                            {
                                imageName = "ba_wz_" + level[j];
                            }

                            ImgP = (UIImage)fightObject.m_Object.m_NameRender.m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Image, "ba_wz_ShuXing" + j, fightObject.m_Object.m_NameRender.m_uiPanel, 0.0f, -1);
                            ImgP.m_fWidth = 43;
                            ImgP.m_fHeight = 50;
                            ImgP.Load(imageName, false);

                            ImgP.SetAlpha(0f);
                            int fix = isPoint ? -10 : 0;
                            // For 7.5: '7' sits at -17, then '.' at 6 (16 minus its 10 offset),
                            // then '5' at 31.
                            ImgP.SetPosition(X + fix, -t.m_fRenderHeight - 70);
                            X += isPoint ? m_imageWight - 18 : m_imageWight;
                        }
                        UIMeshBuilder.AddBuildMesh(fightObject.m_Object.m_NameRender.m_uiPanel);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies the same fade-and-destroy rule as setTuPoLevelAlpha to the second row's names.
    /// </summary>
    private void setTuPoLevelShuXingAlpha(float alpha)
    {
        for (int i = 0; i < 6; i++)
        {
            AIFightObject fightObject = AIManager.m_FightObject[i];
            if (fightObject != null)
            {
                if (fightObject.m_Object != null)
                {
                    UIImage ImgP = (UIImage)fightObject.m_Object.m_NameRender.m_uiPanel.GetObject("tpLevelXShuXing", UIObject.UIObjectType.Image);
                    if (ImgP != null)
                    {
                        ImgP.SetAlpha(alpha);
                        if (alpha <= 0)
                        {
                            fightObject.m_Object.m_NameRender.m_uiPanel.m_ObjectCollection.m_ListObject.Remove(ImgP);
                            ImgP.Destroy();
                        }
                    }

                    for (int j = 0; j < 4; j++)
                    {
                        ImgP = (UIImage)fightObject.m_Object.m_NameRender.m_uiPanel.GetObject(("ba_wz_ShuXing" + j), UIObject.UIObjectType.Image);
                        if (ImgP != null)
                        {
                            ImgP.SetAlpha(alpha);
                            if (alpha <= 0)
                            {
                                fightObject.m_Object.m_NameRender.m_uiPanel.m_ObjectCollection.m_ListObject.Remove(ImgP);
                                ImgP.Destroy();
                            }
                        }
                    }

                    UIMeshBuilder.AddBuildMesh(fightObject.m_Object.m_NameRender.m_uiPanel);
                }
            }
        }
    }
}

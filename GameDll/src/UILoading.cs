/*
 * Runs the loading screen. OnCreate blanks the main camera's culling mask, makes the panel the
 * only one UIManager uses, picks a background and starts the progress marker and a random tip.
 * OnDestroy undoes the camera, panel and frame-rate changes and marks the first load as done. Each
 * OnUpdate first delivers any message held back by SetMessage, then closes the screen once nothing
 * is loading, scene textures are finished and GameFile's thread init is complete. Until then it
 * moves the bar using the count given to SetRequestCount, and on the first load it also spawns
 * clickable bubbles and counts the clicks.
 */
using UnityEngine;
using System.Collections.Generic;

internal class UILoading : IGameUI<UILoading>
{
    internal UIPanel m_uiPanel = null;

    private UIText m_txtPopTalk = null;
    private UIText m_txtPopNum = null;
    private UIObject3D m_effectLoading = null;
    private UIObject3D m_effectPop = null;
    private IRenderInstance m_objSound = null;

    private UIImage m_Image;
    private ISerializePacket m_Message;
    /// <summary>
    /// The held message and its handler are set by SetMessage and delivered by OnUpdate no sooner
    /// than the next game frame.
    /// </summary>
    private LoadingDelayMessage m_MessageCallBack;
    private int m_nImageIndex;
    private uint m_uMessageFrame;
    private float m_fNextImageTime;

    /// <summary>
    /// This flag is static, so it spans every loading screen and stays true until the first one is
    /// destroyed. m_bSecondLoad is also static and lets the first later load show a day-specific
    /// image only once.
    /// </summary>
    internal static bool m_bFirstLoad = true;
    private static bool m_bSecondLoad = true;
    private bool m_bStartLoad = true;
    /// <summary>
    /// Countdown before each new bubble while no bubble has expired yet; AddPop resets it to 0.3
    /// seconds.
    /// </summary>
    private float m_fDelayTime = 0.3f;
    /// <summary>
    /// Horizontal band for new bubbles, which RandPopPos slides to the right after each one.
    /// </summary>
    private float m_fXLeft = 0f;
    private float m_fXRight = 300f;

    private int m_nRequestCount = 0;
    /// <summary>
    /// One clickable bubble: _fTime counts down to its removal, and _uIndex matches the user data
    /// that OnClickPop reads back.
    /// </summary>
    private class PopItem
    {
        internal UIObject3D _obj = null;
        internal float _fTime = 0f;
        internal bool _bCamp = true;
        internal uint _uIndex = 0;
    }
    private uint m_uIndex = 0;
    private uint m_uPopCount = 0;
    private List<PopItem> m_listPop = new List<PopItem>();

    protected override void OnCreate()
    {
        Camera.main.cullingMask = 0;
        m_nRequestCount = 0;
        m_uiPanel = UIManager.CreatePanel("ui/loading.xml");
        m_uiPanel.m_bRenderInScene = false;
        m_uiPanel.m_bExcluive = true;
        UIManager.m_OnlyUsePanel = m_uiPanel;
        // The first load shows the fixed image loading000 in bg1 and hides bg. Later loads fill bg
        // instead and hide bg1 along with the bubble game's talk, count and decoration objects.
        if(m_bFirstLoad)
        {
            UIImage pResImage = (UIImage)m_uiPanel.GetObject("bg1", UIObject.UIObjectType.Image);
            pResImage.Load("loading000", false);
            pResImage.SetWorldPosition(0, (UIManager.m_fScreenHeight - UIManager.m_fScreenWidth) / 2);

            m_uiPanel.SetObjectVisible("bg", false);
        }
        else
        {
            string strImage = null;
            // In this branch m_bFirstLoad is already false, so each day test below depends only on
            // m_bSecondLoad. For example, on day 2 the first later load shows loading005 and
            // clears m_bSecondLoad; after that Random.Range(0, 5) picks an index from 0 to 4,
            // giving one of loading001 to loading005.
            if(ActivityManage.m_curday == 0)
            {
                int[] nImageRandom = { 1, 2, 3 };
                strImage = "loading00" + nImageRandom[Random.Range(0, 3)];
            }
            else if(ActivityManage.m_curday == 1)
            {
                if(!m_bFirstLoad && m_bSecondLoad)
                {
                    strImage = "loading004";
                    m_bSecondLoad = false;
                }
                else
                {
                    int[] nImageRandom = { 1, 2, 3, 4 };
                    strImage = "loading00" + nImageRandom[Random.Range(0, 4)];
                }
            }
            else if(ActivityManage.m_curday == 2)
            {
                if (!m_bFirstLoad && m_bSecondLoad)
                {
                    strImage = "loading005";
                    m_bSecondLoad = false;
                }
                else
                {
                    int[] nImageRandom = { 1, 2, 3, 4, 5 };
                    strImage = "loading00" + nImageRandom[Random.Range(0, 5)];
                }
            }
            else if(ActivityManage.m_curday == 3)
            {
                if (!m_bFirstLoad && m_bSecondLoad)
                {
                    strImage = "loading006";
                    m_bSecondLoad = false;
                }
                else
                {
                    int[] nImageRandom = { 1, 2, 3, 5, 6 };
                    strImage = "loading00" + nImageRandom[Random.Range(0, 5)];
                }
            }
            else if(ActivityManage.m_curday == 4)
            {
                if (!m_bFirstLoad && m_bSecondLoad)
                {
                    strImage = "loading006";
                    m_bSecondLoad = false;
                }
                else
                {
                    int[] nImageRandom = { 1, 2, 3, 6, 7 };
                    strImage = "loading00" + nImageRandom[Random.Range(0, 5)];
                }
            }
            else if(ActivityManage.m_curday == 5)
            {
                if (!m_bFirstLoad && m_bSecondLoad)
                {
                    strImage = "loading007";
                    m_bSecondLoad = false;
                }
                else
                {
                    int[] nImageRandom = { 1, 2, 3, 6, 7 };
                    strImage = "loading00" + nImageRandom[Random.Range(0, 5)];
                }
            }
            else if(ActivityManage.m_curday <= 7 && (int)ActivityManage.m_endtime > 0)
            {
                if (!m_bFirstLoad && m_bSecondLoad)
                {
                    strImage = "loading007";
                    m_bSecondLoad = false;
                }
                else
                {
                    int[] nImageRandom = { 1, 2, 3, 7 };
                    strImage = "loading00" + nImageRandom[Random.Range(0, 4)];
                }
            }
            else
            {
                int[] nImageRandom = { 1, 2, 3 };
                strImage = "loading00" + nImageRandom[Random.Range(0, 3)];
            }

            UIImage pResImage = (UIImage)m_uiPanel.GetObject("bg", UIObject.UIObjectType.Image);
            pResImage.Load(strImage, false);
            pResImage.SetWorldPosition(0, (UIManager.m_fScreenHeight - UIManager.m_fScreenWidth) / 2);

            m_uiPanel.SetObjectVisible("bg1", false);
            m_uiPanel.SetObjectVisible("loading_hua0", false);
            m_uiPanel.SetObjectVisible("loading_hua1", false);
            m_uiPanel.SetObjectVisible("loading_hua2", false);
            m_uiPanel.SetObjectVisible("linguoguo", false);
            m_uiPanel.SetObjectVisible("loading_kuang", false);
            m_uiPanel.SetObjectVisible("txt_talk", false);
            m_uiPanel.SetObjectVisible("txt_pop_num", false);
        }
       
        m_Image = (UIImage)m_uiPanel.GetObject("loading_zs0", UIObject.UIObjectType.Image);
        m_nImageIndex = 0;
        m_fNextImageTime = GameRoot.m_fTimeSinceGameStart + 0.2f;

        m_effectLoading = (UIObject3D)m_uiPanel.GetObject("effect_loading", UIObject.UIObjectType.Object3D);
        m_effectLoading.LoadUIEffect(66, 0f);

        m_effectPop = (UIObject3D)m_uiPanel.GetObject("effect_pop", UIObject.UIObjectType.Object3D);

        m_txtPopTalk = (UIText)m_uiPanel.GetObject("txt_talk", UIObject.UIObjectType.Text);
        m_txtPopNum = (UIText)m_uiPanel.GetObject("txt_pop_num", UIObject.UIObjectType.Text);

        //tips
        UIText pTips = (UIText)m_uiPanel.GetObject("tips", UIObject.UIObjectType.Text);
        if(pTips != null)
        {
            // Counts consecutive LOADING_TIPS keys, stopping at the first one that StringManager
            // returns unchanged, which the loop treats as missing. With tips 1 to 3 defined, index
            // ends at 3 and Random.Range(1, 4) picks tip 1, 2 or 3.
            int index = 0;
            while (true)
            {
                string strIndex = "LOADING_TIPS" + (index + 1).ToString();
                if (StringManager.GetString(strIndex) == strIndex)
                    break;
                ++index;
            }
            pTips.SetText(StringManager.GetString("LOADING_TIPS" + Random.Range(1, index + 1)));
        }

        UIProgress pProgress = (UIProgress)m_uiPanel.GetObject("loadingprogress", UIObject.UIObjectType.Progress);
        pProgress.SetValue(0.0f);

        m_Message = null;
        SetPercent(0.0f);

        // These frame settings last only while loading; OnDestroy reapplies the configured rate
        // through ConfigManager.ApplyFrameRate.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 0;
    }
    protected override void OnDestroy()
    {
        UIManager.m_OnlyUsePanel = null;
        // Restores the camera layers blanked in OnCreate. Clearing m_bFirstLoad here means only
        // the first loading screen runs the bubble game.
        Camera.main.cullingMask = CameraManager.GetCameraDefaultLayer();
        IGameUI<UITalkTips>.Close(false);
        m_bFirstLoad = false;

        m_uiPanel.Destroy();

        ConfigManager.ApplyFrameRate();
    }
    /// <summary>
    /// The bar only moves forward, so a lower fPercent is ignored. The marker image is centred on
    /// the filled end: a bar from 100 to 500 at 0.5 puts that end at x 300. The loading effect sits
    /// 20 units right of the image's left edge.
    /// </summary>
    void SetPercent(float fPercent)
    {
        UIProgress pProgress = (UIProgress)m_uiPanel.GetObject("loadingprogress", UIObject.UIObjectType.Progress);
        if (pProgress != null)
        {
            if(fPercent > pProgress.m_fValue)
                pProgress.SetValue(fPercent);
            float fFullWidth = pProgress.m_Rect.m_fRight - pProgress.m_Rect.m_fLeft;
            float fX = pProgress.m_Rect.m_fLeft + fFullWidth * pProgress.m_fValue;
            m_Image.SetPosition(fX - m_Image.m_fWidth / 2, m_Image.m_fInitY);
            m_effectLoading.SetPosition(fX - m_Image.m_fWidth / 2 + 20, m_Image.m_fInitY);
        }
        // Every 0.2 seconds the marker switches to the next loading_zs frame, wrapping to
        // loading_zs0 at the first index with no render config. Frames advance only while
        // SetPercent is being called.
        if(m_fNextImageTime < GameRoot.m_fTimeSinceGameStart)
        {
            ++m_nImageIndex;
            m_fNextImageTime = GameRoot.m_fTimeSinceGameStart + 0.2f;
            m_Image.m_Render = UIManager.GetRenderConfig("loading_zs" + m_nImageIndex);
            if(m_Image.m_Render == null)
            {
                m_nImageIndex = 0;
                m_Image.m_Render = UIManager.GetRenderConfig("loading_zs" + m_nImageIndex);
            }
        }
    }
    internal override void OnUpdate()
    {
        IGameUI<UIMessageList>.Close(false);
        // While a held message waits, nothing else runs. The frame after SetMessage delivers it
        // and returns, and loading progress is checked from the following frame on.
        if (m_Message != null)
        {
            if (m_uMessageFrame > GameRoot.m_uGameFrame)
                return;
            m_MessageCallBack(m_Message);
            m_Message = null;
            return;
        }
        // Loading is done when the resource queue is empty and LoadSceneTexture returns false. If
        // the file thread is not ready yet, the screen stays open and checks again next frame
        // without updating the bar.
        if(ResourceManager.GetLoadingCount() == 0 && !SceneManager.LoadSceneTexture())
        {                    
            if (GameFile.m_bThreadInitComplete)
            {
                SceneManager.OnSceneChanged();
                IGameUI<UILoading>.Close(true);
            }
            return;
        }

        // Progress is shown only after SetRequestCount has been given at least 1, which also keeps
        // the division below from using 0.
        if(m_nRequestCount < 1)
            return;
        // One loading entry is left out of the count. For example, with 10 requested and 5 still
        // loading, 4 / 10 remain and the bar is set to 0.6.
        int nLoadingCount = ResourceManager.GetLoadingCount() - 1;
        if (nLoadingCount < 0)
            nLoadingCount = 0;
        float fDownload = nLoadingCount / (float)m_nRequestCount;
        SetPercent(1f - fDownload);
    
        // At most 5 bubbles are alive at once. Until the first bubble expires, a new one appears
        // every 0.3 seconds; after that, a free slot is refilled on the next frame.
        if(m_bFirstLoad)
        {
            if(m_listPop.Count < 5)
            {
                if(m_bStartLoad)
                {
                    m_fDelayTime -= Time.deltaTime;
                    if (m_fDelayTime < 0)
                    {
                        AddPop();
                    }
                }
                else
                    AddPop();
            }

            // The list is walked backwards so that RemoveAt does not skip the next item. Camp
            // bubbles live 3 seconds and the others 2.
            for (int i = m_listPop.Count - 1; i >= 0; --i)
            {
                PopItem _item = m_listPop[i];
                _item._fTime -= Time.deltaTime;
                if (_item._fTime < 0)
                {
                    _item._obj.Destroy();
                    m_listPop.RemoveAt(i);
                    m_bStartLoad = false;
                }
            }
        }
    }
    internal void SetRequestCount(int nCount)
    {
        m_nRequestCount = nCount;
    }
    internal delegate void LoadingDelayMessage(ISerializePacket msg);
    internal void SetMessage(ISerializePacket p, LoadingDelayMessage callBack)
    {
        m_Message = p;
        m_uMessageFrame = GameRoot.m_uGameFrame + 1;
        m_MessageCallBack = callBack;
    }
    /// <summary>
    /// About one bubble in five is a camp bubble, since 0 to 19 of 0 to 99 pass, and uses effect
    /// 105; the rest use 107. Each is a clone of effect_pop named with a running index, which also
    /// goes into m_UserData for OnClickPop.
    /// </summary>
    void AddPop()
    {
        bool bCamp = Random.Range(0, 100) < 20;
        Vector2 vPos = RandPopPos();
        uint uEffectID = bCamp ? 105u : 107u;
        PopItem _item = new PopItem();
        _item._obj = (UIObject3D)m_uiPanel.m_ObjectCollection.CloneObject(m_effectPop, "loading_pop_" + m_uIndex);
        _item._obj.SetPosition(vPos.x, vPos.y);
        _item._obj.LoadUIEffect(uEffectID, 0);
        _item._obj.m_pCallBack = OnClickPop;
        _item._obj.m_UserData = m_uIndex;
        _item._bCamp = bCamp;
        _item._fTime = bCamp ? 3 : 2;
        _item._uIndex = m_uIndex;
        m_listPop.Add(_item);
        ++m_uIndex;
        m_fDelayTime = 0.3f;
    }
    /// <summary>
    /// Picks a point in the current band, with y from 50 to 80% of screen height, and draws again
    /// by recursion while the point lies within 100 units of an existing bubble's top-left corner.
    /// On success the band moves 50 to the right. On a screen 800 wide it runs from 0–300 up to
    /// 400–700 and then returns to 0–300.
    /// </summary>
    Vector2 RandPopPos()
    {
        Vector2 vPos = new Vector2();
        vPos.x = Random.Range(m_fXLeft, m_fXRight);
        vPos.y = Random.Range(50f, UIManager.m_fScreenHeight * 0.8f);
        for (int i = 0; i < m_listPop.Count; ++i)
        {
            Vector2 v2 = new Vector2(m_listPop[i]._obj.m_Rect.m_fLeft, m_listPop[i]._obj.m_Rect.m_fTop);
            if(Vector2.Distance(vPos, v2) < 100)
            {
                return RandPopPos();
            }
        }
        m_fXLeft += 50;
        m_fXRight += 50;
        if(m_fXRight >= UIManager.m_fScreenWidth - 50)
        {
            m_fXLeft = 0;
            m_fXRight = 300;
        }
        return vPos;
    }
    /// <summary>
    /// Finds the clicked bubble by the sender's user data, plays effect 106 at its centre and
    /// removes it. Camp bubbles show LOADING_POP_TIPS_0 and leave the count alone; others show
    /// LOADING_POP_TIPS_1 and add one to the count shown through the LOADING_POP_TIPS format.
    /// </summary>
    void OnClickPop()
    {
        uint uIndex = (uint)UIManager.m_pSender.m_UserData;
        bool bCamp = false;
        // The screen centre is used as the effect position when no bubble matches the index.
        float fX = UIManager.m_fScreenWidth * 0.5f;
        float fY = UIManager.m_fScreenHeight * 0.5f;
        for(int i = m_listPop.Count - 1; i >= 0; --i)
        {
            PopItem _item = m_listPop[i];
            if (_item._uIndex == uIndex)
            {
                bCamp = _item._bCamp;
                _item._obj.GetWorldPosition(out fX, out fY);
                fX += _item._obj.m_fWidth / 2;
                fY += _item._obj.m_fHeight / 2;
                _item._obj.Destroy();
                m_listPop.RemoveAt(i);
            }
        }
        string strTips = (bCamp ? 0 : 1).ToString();
        UIEffectManager.AddEffect(106, fX, fY, fX, fY);
        m_txtPopTalk.SetText(StringManager.GetString("LOADING_POP_TIPS_" + strTips));
        if(!bCamp)
        {
            ++m_uPopCount;
        }
        m_txtPopNum.SetText(string.Format(StringManager.GetString("LOADING_POP_TIPS"), m_uPopCount));
    }
}

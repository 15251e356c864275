/*
 * Runs the tutorial guide overlay. LoadConfig parses guide steps from an XML config into
 * GuideStepData records, and the packet handler registered in Init drops steps the server reports
 * as completed. StartGuideList picks every pending step with one guide ID, and StartGuide builds a
 * dedicated overlay panel for one step: images, text, 3D objects, audio, and a darkened mask with
 * a hole over the click area. Clicks on the overlay reach OnClickCover, which completes hard-coded
 * IDs, moves to the next step bound to the same UI file, opens the skip flow, or calls a caller
 * callback. Panel create and close notifications re-run UpdateTopPanelGuide so the shown step
 * follows the open panels, while OnUpdate animates the mask, sets texts and runs timed effects
 * each frame. LoadConfig must run before any lookup or the server packet, since it creates the
 * lists they read.
 */
using UnityEngine;
using System.Security;
using System.Collections.Generic;

static class GuideManager
{
    /// <summary>
    /// Receives the step that was clicked. StartGuide stores it, and OnClickCover calls it only for
    /// steps that are neither anykeyclose nor one of the IDs it handles directly.
    /// </summary>
    internal delegate void GuideCallBackDelegate(GuideStepData guide);
    /// <summary>
    /// Signature of the skip handler; StartGuide sets it to SkipCurrentGuide only when the step
    /// contains the skip button image.
    /// </summary>
    internal delegate void GuildSkipDelegate();
    /// <summary>
    /// Kinds of render entry. LoadConfig maps the XML child tags image, text, object3d, audio and
    /// masknum to these values, and StartGuide switches on them to create UI objects.
    /// </summary>
    internal enum GuideRenderType
    {
        Image = 0,
        Text,
        Object3D,
        Audio,
        MaskNum
    }
    /// <summary>
    /// Base render entry. MaskNum entries use this class directly, with m_maskNum holding the alpha
    /// of the panel's black mask.
    /// </summary>
    internal class GuideRender
    {
        internal GuideRenderType m_RenderType;
        internal float m_maskNum;
    }
    /// <summary>
    /// Image entry: m_strRender is a render config name resolved through UIManager.GetRenderConfig.
    /// The m_maskNum declared here is the one LoadConfig fills and StartGuide uses as image alpha
    /// (default 1).
    /// </summary>
    internal class GuideImage : GuideRender
    {
        internal string m_strRender;
        internal UIRect m_Rect;
        internal float m_maskNum;
    }
    /// <summary>
    /// Text entry: m_strText is a string table key resolved when the step is shown, and the two
    /// alignment ints are passed to UIText.SetAlign.
    /// </summary>
    internal class GuideText : GuideRender
    {
        internal string m_strText;
        internal UIRect m_Rect;
        internal uint m_uFontSize;
        internal int m_nAlignX;
        internal int m_nAlignY;
    }
    /// <summary>
    /// 3D model entry: m_vPos is a 2D UI position whose y gets the align offset, m_vRotate holds
    /// Euler angles for the initial rotation, and the two animation names come from one
    /// comma-separated attribute.
    /// </summary>
    internal class GuideObject3D : GuideRender
    {
        internal string m_strFileName;
		internal string m_strSpecialAnim;
		internal string m_strIdleAnim;
        internal Vector2 m_vPos;
        internal Vector3 m_vRotate;
        internal Vector3 m_vScale;
    }
    /// <summary>
    /// Audio entry. Its path is played at most once if it is listed in m_AudioPlayDatas, and every
    /// time otherwise.
    /// </summary>
    internal class GuideAudio : GuideRender
    {
        internal string m_strFileName;
    }
    /// <summary>
    /// One parsed guide step. Several steps can share m_uGuideID; that ID groups them into one list
    /// for StartGuideList, and the server tracks completion per ID.
    /// </summary>
    internal class GuideStepData
    {
        /// <summary>
        /// When set, CloseGuide reports this step's ID to MissionManager.CompleteGuide.
        /// </summary>
        internal bool                   m_bIDFinal;
        /// <summary>
        /// When set, PointInValid rejects input outside m_rcClick, and StartGuide darkens the
        /// screen around that rect.
        /// </summary>
        internal bool                   m_bCover;
        /// <summary>
        /// When set, any click on the overlay moves to the next step in the current list bound to
        /// the same UI file, and the screen is darkened as for m_bCover.
        /// </summary>
        internal bool                   m_bAnykeyClose;
        internal string                 m_strCoverImage;
        internal uint                   m_uGuideID;
        /// <summary>
        /// Matched by GetTriggerGuide.
        /// </summary>
        internal uint                   m_uTriggerID;
        internal string                 m_strName;
        /// <summary>
        /// UI file name matched against UIPanel.m_strFileName. StartGuide refuses the step when it
        /// is non-empty and no panel with that name is open.
        /// </summary>
        internal string                 m_strBindUIFileName;
        /// <summary>
        /// Click hole in UI coordinates, including the align offset. It is null when the configured
        /// rect has no positive width or height.
        /// </summary>
        internal UIRect                 m_rcClick;
        /// <summary>
        /// One slot per XML child, filled in child order for the recognized tags.
        /// </summary>
        internal GuideRender[]          m_Render;
        /// <summary>
        /// Alpha of the cover image drawn over the click hole (default 1).
        /// </summary>
        internal float                  m_coverMask;
    }

    /// <summary>
    /// Every parsed step in config order. It is never filtered, so OnInitGuideData can rebuild the
    /// pending list from it.
    /// </summary>
    internal static List<GuideStepData> m_ListGuideInitData; 
    /// <summary>
    /// Steps not yet completed. Most lookups search here, and CompleteGuide, CompleteAllGuide and
    /// RemoveGuide remove entries from it.
    /// </summary>
    internal static List<GuideStepData> m_ListGuideStepData;
    /// <summary>
    /// Steps of the guide ID passed to the last StartGuideList, in config order.
    /// UpdateTopPanelGuide and anykeyclose navigation choose among these.
    /// </summary>
    internal static List<GuideStepData> m_ListCurrentList;
    /// <summary>
    /// Set on every StartGuideList call, including ones that return early. When true, an
    /// anykeyclose click with no further step bound to the same UI clears the list and closes the
    /// overlay.
    /// </summary>
    internal static bool                m_bAutoComplete;
    /// <summary>
    /// Step currently displayed, or null. Most methods treat null as no guide active.
    /// </summary>
    internal static GuideStepData       m_Guide;
    /// <summary>
    /// Replaced on every StartGuide(step) call, so a callback from an earlier step never fires for
    /// a later one.
    /// </summary>
    internal static GuideCallBackDelegate m_ClickCallBack;
    /// <summary>
    /// Name of the step most recently closed; CloseGuide uses it for name-specific follow-up
    /// completions.
    /// </summary>
    internal static string m_LastGuideName;

    /// <summary>
    /// Set by CompleteAllGuide and not cleared anywhere in this class.
    /// </summary>
    internal static bool IS_SKIPALLGUIDE = false;
    internal static bool IS_UILVUP_EXIST = false;
    internal static bool BACK_MAIN_MARK = false;
    /// <summary>
    /// Non-null only while the current step has the skip button image; OnClickCover calls it when a
    /// click lands on the visible button.
    /// </summary>
    static GuildSkipDelegate m_SkipDelegate = null;
    /// <summary>
    /// Last audio path a step started. It is stopped before the next audio entry is handled, and by
    /// UpdateTopPanelGuide when it closes the guide.
    /// </summary>
    internal static string m_strAudio = null;
    /// <summary>
    /// True while OnUpdate moves the camera for guide 51. It also makes further clicks on that step
    /// return early, so OnUpdate is registered only once.
    /// </summary>
    static bool ISMOVE_CAMERAGUIDE = false;
    /// <summary>
    /// Camera slider value advanced by OnUpdate during the guide 51 camera move.
    /// </summary>
    static float m_cameraSlider = 0f;
    //手动跳过按钮，跳过按钮及文字的显隐控制
    static string TIAOGUO_BTN = "talk_tiaoguo00";
    /// <summary>
    /// This and TIAOGUO_KUANG are render names of the two images shown together with the skip
    /// button; StartGuide finds them by comparing each image's m_strRender.
    /// </summary>
    static string TIAOGUO_JIANTOU = "talk_tgjiantou";
    static string TIAOGUO_KUANG = "talk_tgqipao";
    /// <summary>
    /// String key of the skip hint text, compared with each text entry's m_strText.
    /// </summary>
    static string TIAOGUO_TEXT = "GUIDE_BUGTIP";
    /// <summary>
    /// Config entry of the skip button; its rect is hit-tested in OnClickCover.
    /// </summary>
    static GuideImage m_SkipBtn = null;
    static UIImage m_SkipBtnImage = null;
    static UIImage m_SkipBtnJianTou = null;
    static UIImage m_SkipBtnQipao = null;
    static UIText m_SkipText = null;
    /// <summary>
    /// Counts clicks on the overlay and is reset to 0 by each StartGuide. The first click only
    /// increments it; every later click calls ShowSkipBtnImg.
    /// </summary>
    internal static int m_ShowSkipCount = 0;
    //资源表
    class AudioPlayData
    {
        internal string m_audio;
        internal bool m_isPlayed = false;
    }
    /// <summary>
    /// Filled by AddOnceGuideAudio, which LoadConfig calls; IsAudioPlayed uses the first entry that
    /// matches.
    /// </summary>
    static List<AudioPlayData> m_AudioPlayDatas = new List<AudioPlayData>();

    /// <summary>
    /// Set together with m_strAudio whenever a step actually starts an audio entry.
    /// </summary>
    internal static string M_GUIDE_AUDIO = "";

    /// <summary>
    /// Rebuilds both step lists from the XML. If the file is missing, both lists are left empty.
    /// Vertical align 1 adds half the screen height to the top and bottom of every rect, and align
    /// 2 adds the full height. For example, with a screen height of 720 and align 1, a click top of
    /// 100 becomes 460.
    /// </summary>
    internal static void LoadConfig()
    {
        AddOnceGuideAudio();
        m_ListGuideInitData = new List<GuideStepData>();
        m_ListGuideStepData = new List<GuideStepData>();
        SecurityElement xml = GameFile.GetXML("config/guide.xml");
        if (xml == null)
            return;

        foreach (SecurityElement guideXML in xml.Children)
        {
            // The render array is sized from the child count, so a step without children is logged
            // and dropped rather than stored.
            if (guideXML.Children == null || guideXML.Children.Count == 0)
            {
                MainLoop.LogError("invalid guide step:" + GameFile.GetXMLString(guideXML, "name"));
                continue;
            }

            GuideStepData guide = new GuideStepData();
            // The same object goes into both lists. The pending list can therefore be rebuilt by
            // reference, and removing it from one list leaves it in the other.
            m_ListGuideInitData.Add(guide);
            m_ListGuideStepData.Add(guide);

            guide.m_strName = GameFile.GetXMLString(guideXML, "name");
            guide.m_uGuideID = GameFile.GetXMLUIntValue(guideXML, "id");
            guide.m_bIDFinal = GameFile.GetXMLUIntValue(guideXML, "final") != 0;
            guide.m_strBindUIFileName = GameFile.GetXMLString(guideXML, "ui");
            uint uAlign = GameFile.GetXMLUIntValue(guideXML, "align");
            float fAlign = 0;
            if (uAlign == 1)
                fAlign = UIManager.m_fScreenHeight / 2;
            else if (uAlign == 2)
                fAlign = UIManager.m_fScreenHeight;

            guide.m_rcClick = new UIRect();
            GameFile.GetXMLRectRegion(guideXML, "click", guide.m_rcClick);
            guide.m_rcClick.m_fTop += fAlign;
            guide.m_rcClick.m_fBottom += fAlign;
            // Rects with zero or negative width or height become null, meaning no hole. For
            // example, left 10 and right 10 gives null. A cover step with a null rect rejects all
            // input in PointInValid.
            if (guide.m_rcClick.m_fRight <= guide.m_rcClick.m_fLeft || guide.m_rcClick.m_fBottom <= guide.m_rcClick.m_fTop)
                guide.m_rcClick = null;
            guide.m_bCover = GameFile.GetXMLUIntValue(guideXML, "cover") != 0;
            guide.m_bAnykeyClose = GameFile.GetXMLUIntValue(guideXML, "anykeyclose") != 0;
            // Cover image name and alpha default to "cg_yuan" and 1 when the attributes are
            // absent.
            guide.m_strCoverImage = GameFile.GetXMLString(guideXML, "coverimage", "cg_yuan");
            guide.m_coverMask = GameFile.GetXMLFloatValue(guideXML, "covermask", 1f);
            guide.m_Render = new GuideRender[guideXML.Children.Count];
            int nChildIndex = 0;
            guide.m_uTriggerID = GameFile.GetXMLUIntValue(guideXML, "trigger");
            foreach (SecurityElement imageXML in guideXML.Children)
            {
                float fAlign2 = fAlign;
                // A child's own align of 1 or 2 overrides the step's offset; the default -1, or
                // any other value, keeps the step's offset.
                int nAlign = GameFile.GetXMLIntValue(imageXML, "align", -1);
                if (nAlign == 1)
                    fAlign2 = UIManager.m_fScreenHeight / 2;
                else if (nAlign == 2)
                    fAlign2 = UIManager.m_fScreenHeight;

                // Children with any other tag create nothing and do not advance nChildIndex.
                switch (imageXML.Tag)
                {
                    case "image":
                        {
                            GuideImage image = new GuideImage();
                            image.m_RenderType = GuideRenderType.Image;
                            image.m_strRender = GameFile.GetXMLString(imageXML, "render");
                            image.m_maskNum = GameFile.GetXMLFloatValue(imageXML, "mask", 1);
                            image.m_Rect = new UIRect();
                            GameFile.GetXMLRectRegion(imageXML, "rc", image.m_Rect);
                            image.m_Rect.m_fTop += fAlign2;
                            image.m_Rect.m_fBottom += fAlign2;
                            guide.m_Render[nChildIndex++] = image;
                        }
                        break;

                    case "text":
                        {
                            GuideText text = new GuideText();
                            text.m_RenderType = GuideRenderType.Text;
                            text.m_strText = GameFile.GetXMLString(imageXML, "text");
                            text.m_uFontSize = GameFile.GetXMLUIntValue(imageXML, "size");
                            text.m_Rect = new UIRect();
                            GameFile.GetXMLRectRegion(imageXML, "rc", text.m_Rect);
                            text.m_Rect.m_fTop += fAlign2;
                            text.m_Rect.m_fBottom += fAlign2;
                            text.m_nAlignX = GameFile.GetXMLIntValue(imageXML, "alignx");
                            text.m_nAlignY = GameFile.GetXMLIntValue(imageXML, "aligny");
                            guide.m_Render[nChildIndex++] = text;
                        }
                        break;

                    case "object3d":
                        {
                            GuideObject3D object3d = new GuideObject3D();
                            object3d.m_RenderType = GuideRenderType.Object3D;
                            object3d.m_strFileName = GameFile.GetXMLString(imageXML, "filename");
                            object3d.m_vPos = GameFile.GetXMLVector2(imageXML, "pos");
                            object3d.m_vRotate = GameFile.GetXMLVector3(imageXML, "rot");
                            object3d.m_vScale = GameFile.GetXMLVector3(imageXML, "scale");
                            // The anim attribute must hold exactly two comma-separated names,
                            // special then idle. For example, "a,b" gives special "a" and idle
                            // "b"; one name or three names leaves both unset.
                            string[] strAnims = GameFile.GetXMLString(imageXML, "anim").Split(new char[] { ',' });
                            if (strAnims != null && strAnims.Length == 2)
                            {
                                object3d.m_strSpecialAnim = strAnims[0];
                                object3d.m_strIdleAnim = strAnims[1];
                            }
                            // Only y is shifted, because the object is placed by a single point.
                            object3d.m_vPos.y += fAlign2;
                            guide.m_Render[nChildIndex++] = object3d;
                        }
                        break;
                    case "audio":
                        {
                            GuideAudio audio = new GuideAudio();
                            audio.m_RenderType = GuideRenderType.Audio;
                            audio.m_strFileName = GameFile.GetXMLString(imageXML, "filename");
                            guide.m_Render[nChildIndex++] = audio;
                        }
                        break;
                    case "masknum":
                        {
                            string maskNum = GameFile.GetXMLString(imageXML, "num");
                            GuideRender render = new GuideRender();
                            render.m_RenderType = GuideRenderType.MaskNum;
                            render.m_maskNum = (float)System.Convert.ToDouble(maskNum);
                            guide.m_Render[nChildIndex++] = render;
                        }
                        break;
                }
            }

        }
    }
    /// <summary>
    /// Clears the current step and registers OnInitGuideData as the handler for server message 807.
    /// </summary>
    internal static void Init()
    {
        m_Guide = null;
        Network.Register(807, OnInitGuideData);
    }
    //在此加入该场景中应该受剧情控制的音效，场景退出时亦可直接通过该表调用到音效
    internal static void AddOnceGuideAudio()
    {
        AudioPlayData v1 = new AudioPlayData();
        v1.m_audio = "audio/peiyin_yd_lingyujn.wav.audio";
        m_AudioPlayDatas.Add(v1);
        AudioPlayData v2 = new AudioPlayData();
        v2.m_audio = "audio/peiyin_yd_zhuangbei.wav.audio";
        m_AudioPlayDatas.Add(v2);
        AudioPlayData v3 = new AudioPlayData();
        v3.m_audio = "audio/peiyin_yd_kaicaiyb.wav.audio";
        m_AudioPlayDatas.Add(v3);
        AudioPlayData v4 = new AudioPlayData();
        v4.m_audio = "audio/peiyin_yd_yishoulx.wav.audio";
        m_AudioPlayDatas.Add(v4);
        AudioPlayData v5 = new AudioPlayData();
        v5.m_audio = "audio/peiyin_yd_chouqiling.wav.audio";
        m_AudioPlayDatas.Add(v5);
        AudioPlayData v6 = new AudioPlayData();
        v6.m_audio = "audio/peiyin_yd_xiulian.wav.audio";
        m_AudioPlayDatas.Add(v6);
    }
    /// <summary>
    /// Test-and-set on the once-only audio list. The first call for a listed path marks it and
    /// returns false; later calls return true. A path not in the list always returns false, so it
    /// plays every time.
    /// </summary>
    internal static bool IsAudioPlayed(string name)
    {
        for (int i = 0;i < m_AudioPlayDatas.Count; i++)
        {
            if (m_AudioPlayDatas[i].m_audio == name)
            {
                if (m_AudioPlayDatas[i].m_isPlayed == true)
                {
                    return true;
                }
                m_AudioPlayDatas[i].m_isPlayed = true;
                return false;
            }
        }
        return false;
    }
    /// <summary>
    /// Completion flags are a bitset of 32 IDs per uint, with ID n stored at word (n-1)/32, bit
    /// (n-1)%32. For example, ID 1 is word 0 bit 0, ID 33 is word 1 bit 0, and ID 70 is word 2 bit
    /// 5. ID 0 is never complete, and IDs beyond the received words count as complete.
    /// </summary>
    static bool GuideDataCompleted(List<uint> listData, uint id)
    {
        if (id == 0)
            return false;

        uint uFrame = (id - 1) / 32;
        if (uFrame >= listData.Count)
            return true;

        uint uBits = listData[(int)uFrame];
        uFrame = (id - 1) % 32;
        uint uMask = (uint)1 << (int)uFrame;
        return (uBits & uMask) != 0;
    }
    /// <summary>
    /// Replaces the pending list with the configured steps whose ID bit is clear, keeping config
    /// order. It needs LoadConfig to have run first.
    /// </summary>
    static void OnInitGuideData(GaldevioPacket p)
    {
        SC_InitGuideData packet = new SC_InitGuideData(p);
        m_ListGuideStepData.Clear();
        int count = m_ListGuideInitData.Count;
        for (int i = 0; i < count; i++)
        {
            GuideStepData guide = m_ListGuideInitData[i];
            if (GuideDataCompleted(packet.list, guide.m_uGuideID) == false)
                m_ListGuideStepData.Add(guide);
        }
    }
    /// <summary>
    /// Space callback of the overlay panel. Steps run in order: show the effect object, hit-test
    /// the skip button (returning only if a skip handler exists), count the click, then exactly one
    /// of the ID branches, the anykeyclose navigation or the caller callback.
    /// </summary>
    static void OnClickCover()
    {
        if (m_Guide != null)
        {
            if (m_bowenObj != null)
            {
                // Duration comes from the string table and counts down in OnUpdate against
                // GameRoot.m_fTimeSinceLastFrame.
                m_bowenShowTime = (float)System.Convert.ToDouble(StringManager.GetString("GUIDE_BOWENEFC_SHOWTIME"));
                m_bowenObj.SetVisible(true);
                EventManager.RegisterEvent(EventManager.EventType.Update, OnUpdate);
            }
            //手动跳过
            if (m_SkipBtn!=null)
            {
                // Converts the first input point into panel-local coordinates by subtracting the
                // overlay panel's origin, which is the space the skip rect was configured in.
                float fUIX = InputManager.m_InputState[0].m_fX - m_uiPanel.m_fX;
                float fUIY = InputManager.m_InputState[0].m_fY - m_uiPanel.m_fY;
                if (PointInObject(fUIX, fUIY, m_SkipBtn.m_Rect))
                {
                    if(m_SkipDelegate != null)
                    {
                        m_SkipDelegate();
                        return;
                    }
                }
            }
            //增加点击跳过按钮的隐藏逻辑
            if (m_ShowSkipCount < 1)
            {
                m_ShowSkipCount++;
            }else{ 
                ShowSkipBtnImg();
            }
            // Each ID branch below reports completion through CompleteGuide and then calls
            // StartGuideList(0). That call, when a list is active, replaces the list with an empty
            // one and closes the overlay.
            if (m_Guide.m_uGuideID == 53)//当玩家完成10章10关的闯关后会有提示点击返回首页，此时手动完成引导并显示下一个子引导
            {
                CompleteGuide(53);
                GuideManager.StartGuideList(0);
            }
            else if (m_Guide.m_uGuideID == 59)//第一次进入竞技场,引导点击返回首页,手动完成引导并显示下一个子引导
            {
                CompleteGuide(59);
                GuideManager.StartGuideList(0);
            }
            else if (m_Guide.m_uGuideID == 88)//签到步骤一
            {
                CompleteGuide(88);
                GuideManager.StartGuideList(0);
            }
            else if (m_Guide.m_uGuideID == 89)//签到步骤二
            {
                CompleteGuide(89);
                GuideManager.StartGuideList(0);
            }
            else if (m_Guide.m_uGuideID == 92)//东海区域进入界面
            {
                CompleteGuide(92);
                GuideManager.StartGuideList(0);
            }
            else if (m_Guide.m_uGuideID == 93)//东海区域进入界面
            {
                CompleteGuide(93);
                GuideManager.StartGuideList(0);
            }
            else if (GuideManager.IsCurrentGuide("shibai02_04"))//西域界面开启
            {
                CompleteGuide(680);
                GuideManager.StartGuideList(0);
            }
            else if (m_Guide.m_uGuideID == 68)//玩家收到等级礼包
            {
                CompleteGuide(68);//完成引导，注意：引导首先应完成服务端的记录，再关闭子引导，而顺序不可反！
                GuideManager.StartGuideList(0);//关闭子引导
            }
            else if (m_Guide.m_uGuideID == 37)//对召唤进行点击，完成37号引导
            {
                CompleteGuide(37);//完成指定引导
                GuideManager.StartGuideList(0);
            }
            else if (m_Guide.m_uGuideID == 51)
            {
                // Only the first click on guide 51 starts the camera move; OnUpdate ends it and
                // clears the flag.
                if (ISMOVE_CAMERAGUIDE) return;
                ISMOVE_CAMERAGUIDE = true;
                EventManager.RegisterEvent(EventManager.EventType.Update, OnUpdate);
            }
            else if (m_Guide.m_bAnykeyClose)
            {
                // Finds the current step in the list, then the next later entry bound to the same
                // UI file. For example, with the list [A(ui x), B(ui y), C(ui x)] and A showing, C
                // starts. If none is found, the overlay stays unless m_bAutoComplete is set.
                GuideStepData guideNew = null;
                int count = m_ListCurrentList.Count;
                for (int i = 0; i < count; i++)
                {
                    if (m_ListCurrentList[i] == m_Guide)
                    {
                        for (int j = i + 1; j < count; j++)
                        {
                            if (m_ListCurrentList[j].m_strBindUIFileName == m_Guide.m_strBindUIFileName)
                            {
                                guideNew = m_ListCurrentList[j];
                                break;
                            }
                        }
                        break;
                    }

                }
                if (guideNew != null)
                {
                    StartGuide(guideNew);
                }
                else if (m_bAutoComplete)
                {
                    m_ListCurrentList.Clear();
                    CloseGuide(null);
                }
            }
            else if (m_ClickCallBack != null)
            {
                m_ClickCallBack(m_Guide);
            }
        }
    }

    /// <summary>
    /// Adds the cover image named "cover", which OnUpdate and OnUpdateCover look up by that name.
    /// Nothing is added when the render config is missing, or when both width and height are
    /// non-positive.
    /// </summary>
    static void AddCover(float fLeft, float fTop, float fRight, float fBottom, float fDepth, float fCoverMask, string strCoverImage)
    {
        if (fRight <= fLeft && fBottom <= fTop)
            return;
        UIRender config = UIManager.GetRenderConfig(strCoverImage);
        if (config == null)
            return;
        UIImage cover = (UIImage)m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Image, "cover", m_uiPanel, fDepth);
        cover.m_Render = config;
        cover.m_fWidth = fRight - fLeft;
        cover.m_fHeight = fBottom - fTop;
        cover.SetWorldPosition(fLeft, fTop);
        cover.SetAlpha(fCoverMask);
    }

    /// <summary>
    /// Looks only in the pending list, so completed or removed IDs return false.
    /// </summary>
    internal static bool GuideExist(uint uID)
    {
        int count = m_ListGuideStepData.Count;
        for (int i = 0; i < count; i++)
        {
            if (m_ListGuideStepData[i].m_uGuideID == uID)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the first pending step in config order with this trigger ID, or null.
    /// </summary>
    internal static GuideStepData GetTriggerGuide(uint uID)
    {
        int count = m_ListGuideStepData.Count;
        for (int i = 0; i < count; i++)
        {
            if (m_ListGuideStepData[i].m_uTriggerID == uID)
                return m_ListGuideStepData[i];
        }
        return null;
    }

    //用于获取当前引导显示
    internal static uint GetGuideListID()
    {
        if (m_ListCurrentList != null && m_ListCurrentList.Count>0)
        {
            return m_ListCurrentList[0].m_uGuideID;
        }
        return 0;
    }
    /// <summary>
    /// Returns true at once when the requested ID is already the active list; this includes uID 0
    /// with no list. For a nonzero ID it collects every pending step with that ID, closes the
    /// current step, removes obstructing panels and lets UpdateTopPanelGuide choose a step,
    /// returning whether any were found. uID 0 clears the list, closes the guide and returns false.
    /// </summary>
    internal static bool StartGuideList(uint uID = 0, bool bAutoComplete = false)
    {
        m_bAutoComplete = bAutoComplete;
        if (GetGuideListID() == uID)
            return true;
        // A fresh list object, so a list that other code holds from before is left unchanged.
        m_ListCurrentList = new List<GuideStepData>();
        if (uID != 0)
        {
            int count = m_ListGuideStepData.Count;
            for (int i = 0; i < count; i++)
            {
                if (m_ListGuideStepData[i].m_uGuideID == uID)
                    m_ListCurrentList.Add(m_ListGuideStepData[i]);
            }
            CloseGuide(null);

            //引导执行时，关闭由于引导图片过大，遮住黑框的面板
            StartGuideNeedClosePanel();
            // Runs after the list is built, because it picks the step for the open panels from
            // m_ListCurrentList.
            UpdateTopPanelGuide();
            return m_ListCurrentList.Count > 0;
        }
        CloseGuide(null);
        return false;
    }
    /// <summary>
    /// Returns true if the named step is already showing; otherwise starts the first pending step
    /// with that name, or returns false.
    /// </summary>
    internal static bool StartGuide(string strName, GuideCallBackDelegate clickCallBack = null)
    {
        if (m_Guide != null && m_Guide.m_strName == strName)
            return true;
        int count = m_ListGuideStepData.Count;
        for (int i = 0; i < count; i++)
        {
            if (m_ListGuideStepData[i].m_strName == strName)
                return StartGuide(m_ListGuideStepData[i], clickCallBack);
        }
        return false;
    }
    /// <summary>
    /// Returns 0 both when no pending step has the name and when the named step is the one
    /// displayed.
    /// </summary>
    internal static uint GetGuideId(string strName)
    {
        if (m_Guide != null && m_Guide.m_strName == strName)
        {
            return 0;
        }
        int count = m_ListGuideStepData.Count;
        for (int i = 0; i < count; i++)
        {
            if (m_ListGuideStepData[i].m_strName == strName)
                return m_ListGuideStepData[i].m_uGuideID;
        }
        return 0;
    }
    /// <summary>
    /// Searches pending steps by name whether or not the step is displayed, and returns null when
    /// none matches.
    /// </summary>
    internal static GuideStepData GetGuideStep(string strName)
    {
        int count = m_ListGuideStepData.Count;
        for (int i = 0; i < count; i++)
        {
            if (m_ListGuideStepData[i].m_strName == strName)
                return m_ListGuideStepData[i];
        }
        return null;
    }
    /// <summary>
    /// Closes the previous step first. That close stores the old mask rect and close time in
    /// m_vLastRect and m_fLastFrame, which are read further down to animate the hole. m_Guide is
    /// assigned before the bound-panel check, so after a false return it still names the step while
    /// no overlay panel exists.
    /// </summary>
    internal static bool StartGuide(GuideStepData guide, GuideCallBackDelegate clickCallBack = null)
    {
        if (m_Guide == guide)
            return true;

        CloseGuide(null);
        m_Guide = guide;
        if (m_Guide == null)
            return false;
        if (m_Guide.m_strBindUIFileName != null
            && m_Guide.m_strBindUIFileName.Length > 0
            && UIManager.GetPanel(m_Guide.m_strBindUIFileName) == null)
        {
            return false;
        }

        // The overlay receives events outside its rect (m_bEventInRect false), routes space events
        // to OnClickCover and uses layer 19 depth. It is drawn through Render.
        m_uiPanel = new UIPanel();

        m_uiPanel.m_bEventInRect = false;
        m_uiPanel.m_strFileName = "guiderender";
        m_uiPanel.m_SpaceCallBack = OnClickCover;
        m_ClickCallBack = clickCallBack;

        m_uiPanel.SetPosition(0, 0);
        m_uiPanel.m_fDepth = UIManager.GetLayerDepth(19);
        m_uiPanel.m_bVisible = false;
        m_ListText = null;
        UIManager.AddPanel(m_uiPanel);
        if (m_Guide != null)
        {
            // For every step ID other than the six listed, the Getway jump state is cleared.
            if (m_Guide.m_uGuideID != 66 && m_Guide.m_uGuideID != 35 && m_Guide.m_uGuideID != 52 && m_Guide.m_uGuideID !=36 && m_Guide.m_uGuideID != 58 &&
                m_Guide.m_uGuideID != 37)
            {
                Getway.showJumpBool = false;
                Getway.m_JumpStage = null;
            }
        }
        // 3D objects use a camera depth computed from the panel depth minus 500, separate from the
        // depth used by the 2D elements.
        float fObject3dDepth = UIObjectRender.GetUICameraDepth(m_uiPanel.m_fDepth - 500);
        float fDepth = UIObjectRender.GetUICameraDepth(m_uiPanel.m_fDepth);

        // Cover and anykeyclose steps get a black mask at alpha 0.3 with a hole at the click rect
        // and the cover image on top. A later masknum entry replaces only the alpha.
        if (m_Guide.m_bCover || m_Guide.m_bAnykeyClose)
        {
            

            m_uiPanel.m_MaskColor = new Color(0, 0, 0, 0.3f);
            if (m_Guide.m_rcClick != null)
            {
                UIRect rect = m_Guide.m_rcClick;
                m_uiPanel.SetMask(rect.m_fLeft, rect.m_fTop, rect.GetWidth(), rect.GetHeight());
                AddCover(rect.m_fLeft, rect.m_fTop, rect.m_fRight, rect.m_fBottom, fDepth, m_Guide.m_coverMask, m_Guide.m_strCoverImage);
            }
        }
        // Skip and effect references belong to the previous overlay, so they are reset before this
        // step's entries may set them again.
        m_SkipDelegate = null;
        m_SkipBtn = null;
        m_SkipBtnImage = null;
        m_ShowSkipCount = 0;
        m_SkipBtnJianTou = null;
        m_SkipBtnQipao = null;
        m_SkipText = null;
        if (m_bowenObj != null)
        {
            m_bowenObj.Destroy();
        }
        m_bowenObj = null;
        m_bowenShowTime = 0;

        // Builds the UI objects in config order. Image and 3D names carry the index i to stay
        // distinct, while every text object is named "guidetext".
        for (int i = 0; i < m_Guide.m_Render.Length; i++)
        {
            GuideRender render = m_Guide.m_Render[i];
            switch (render.m_RenderType)
            {
                case GuideRenderType.Image:
                    {
                        GuideImage image = (GuideImage)render;
                        UIImage UIImage = (UIImage)m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Image, "guideimage" + i, m_uiPanel, fDepth);
                        UIImage.m_fWidth = image.m_Rect.GetWidth();
                        UIImage.m_fHeight = image.m_Rect.GetHeight();
                        UIImage.m_Render = UIManager.GetRenderConfig(image.m_strRender);
                        UIImage.SetPosition(image.m_Rect.m_fLeft, image.m_Rect.m_fTop);
                        UIImage.SetAlpha(image.m_maskNum);
                        // The skip button and its two companion images start hidden;
                        // ShowSkipBtnImg reveals them from the second overlay click on.
                        if (image.m_strRender == TIAOGUO_BTN)
                        {
                            m_SkipDelegate = SkipCurrentGuide;
                            m_SkipBtn = image;
                            m_SkipBtnImage = UIImage;
                            m_SkipBtnImage.SetVisible(false);
                        }
                        if (image.m_strRender == TIAOGUO_JIANTOU)
                        {
                            m_SkipBtnJianTou = UIImage;
                            m_SkipBtnJianTou.SetVisible(false);
                        }
                        if (image.m_strRender == TIAOGUO_KUANG)
                        {
                            m_SkipBtnQipao = UIImage;
                            m_SkipBtnQipao.SetVisible(false);
                        }
                            
                        break;
                    }

                case GuideRenderType.Text:
                    {
                        GuideText text = (GuideText)render;
                        UIText UIText = (UIText)m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Text, "guidetext", m_uiPanel, fDepth);
                        // The configured size assigned a few lines below is the value the text
                        // keeps.
                        UIText.m_uFontSize = UITextGenerator.m_uFontSize;
                        UIText.SetAlign(text.m_nAlignX, text.m_nAlignY, false);
                        UIText.m_fWidth = text.m_Rect.GetWidth();
                        UIText.m_fHeight = text.m_Rect.GetHeight();
                        UIText.SetPosition(text.m_Rect.m_fLeft, text.m_Rect.m_fTop);
                        UIText.m_uFontSize = text.m_uFontSize;
                        UIText.SetDefaultColor(0xffeeb3);

                        // Texts are queued rather than set here; OnUpdate sets one queued text per
                        // frame.
                        if (m_ListText == null)
                            m_ListText = new List<StepTextData>();
                        StepTextData stepInfo = new StepTextData();
                        stepInfo.m_uiText = UIText;
                        // The string key is resolved when the step is built, not when the text is
                        // set.
                        stepInfo.m_strString = StringManager.GetString(text.m_strText);
                        stepInfo.m_fStartTime = 0;
                        m_ListText.Add(stepInfo);
                        //手动跳过提示name
                        if (text.m_strText == TIAOGUO_TEXT)
                        {
                            m_SkipText = UIText;
                            m_SkipText.SetVisible(false);
                        }
                        
                        break;
                    }

                case GuideRenderType.Object3D:
                    {
                        GuideObject3D object3d = (GuideObject3D)render;
                        UIObject3D UIObject3d = (UIObject3D)m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Object3D, "object3d" + i, m_uiPanel, fDepth);
                        UIObject3d.SetPosition(object3d.m_vPos.x, object3d.m_vPos.y);
                        UIObject3d.m_fObjectDepth = fObject3dDepth;
                        UIObject3d.m_strSpecialAnimName = object3d.m_strSpecialAnim;
                        UIObject3d.m_strAnimName = object3d.m_strIdleAnim;
                        UIObject3d.m_nForceLayer = 5;
                        UIObject3d.Load(object3d.m_strFileName);
                        UIObject3d.m_initRotation = Quaternion.Euler(object3d.m_vRotate);
                        UIObject3d.m_RenderInstance.SetScale(object3d.m_vScale);

                        // The 3D object whose path equals the GUIDE_BOWENEFC_PATH string becomes
                        // m_bowenObj, hidden until OnClickCover shows it.
                        if (object3d.m_strFileName == StringManager.GetString("GUIDE_BOWENEFC_PATH"))
                        {
                            m_bowenObj = UIObject3d;
                            UIObject3d.SetVisible(false);
                        }
                            
                        break;
                    }
                case GuideRenderType.Audio:
                    {
                        GuideAudio audio = (GuideAudio)render;
                        if(m_strAudio!=null)
                        {
                            AudioManager.Stop(m_strAudio);
                        }
                       
                        // Any previously started audio is stopped first. A new one is played only
                        // when MainTop is absent or the current task flag is not 1, and only if
                        // IsAudioPlayed allows it.
                        if (IGameUI<MainTop>.Instance(false)!=null && MissionManager.m_curTaskConfig != null && MissionManager.m_curTaskConfig.m_uFlag == 1)
                        {
                            
                        }
                        else
                        {
                            if (!IsAudioPlayed(audio.m_strFileName))
                            {
                                m_strAudio = audio.m_strFileName;
                                AudioManager.Play(audio.m_strFileName);
                                M_GUIDE_AUDIO = audio.m_strFileName; //在MusicManger中判断，如果场景退出，则检查该值，释放该音效内存
                            }
                        }
                    }
                    break;
                case GuideRenderType.MaskNum://背景黑色透明度可通过此种调整
                    {
                        float renderMaskNum = render.m_maskNum;
                        
                        // Overrides the 0.3 mask alpha set for cover steps.
                        m_uiPanel.m_MaskColor = new Color(0, 0, 0, renderMaskNum);
                    }
                    break;

            }

        }
        // When the previous guide closed in this same frame and this step has a hole, the mask
        // starts at the old hole so OnUpdate can slide it. Otherwise the transition state is
        // cleared.
        if (m_fLastFrame == GameRoot.m_fTimeSinceGameStart && m_Guide.m_rcClick != null)
            m_uiPanel.SetMask(m_vLastRect);
        else
        {
            m_fLastFrame = 0;
            m_vLastRect = new Vector4(0, 0, 0, 0);
        }

        // OnUpdate is needed only when texts are queued or a mask transition started in this
        // frame.
        if ((m_ListText != null && m_ListText.Count > 0) || m_fLastFrame == GameRoot.m_fTimeSinceGameStart)
            EventManager.RegisterEvent(EventManager.EventType.Update, OnUpdate);
        // Called once every object has been added to the collection.
        m_uiPanel.m_ObjectCollection.Initialize();
        return true;
    }

    /// <summary>
    /// Moves the cover alpha back and forth between minMask (0.1) and 1 in steps of 0.05, reversing
    /// direction at each end. From 1 it takes about 18 calls to reach 0.1.
    /// </summary>
    static void OnUpdateCover()
    {
        if (m_uiPanel == null)
            return;
        UIImage cover = (UIImage)m_uiPanel.GetObject("cover", UIObject.UIObjectType.Image);
        if (cover != null)
        {
            float speed = 0.05f;
            if (isAdd == false)
            {
                if (cover.m_fAlpha <= minMask)
                {
                    isAdd = true;
                }
                else
                {
                    cover.SetAlpha(cover.m_fAlpha - speed);
                }
            }
            else
            {
                if (cover.m_fAlpha >= 1f)
                {
                    isAdd = false;
                }
                else
                {
                    cover.SetAlpha(cover.m_fAlpha + speed);
                }

            }

        }
    }

    /// <summary>
    /// Per-frame handler that unregisters itself once nothing remains to animate. With no current
    /// step it clears the text queue and the transition, then unregisters.
    /// </summary>
    static void OnUpdate()
    {
        if (m_Guide == null)
        {
            m_ListText = null;
            m_vLastRect = new Vector4(0, 0, 0, 0);
            EventManager.UnregisterEvent(EventManager.EventType.Update, OnUpdate);
            return;
        }
        if(ISMOVE_CAMERAGUIDE)
        {
            // Adds 0.0167 per frame. Starting from 0 it reaches 0.31 after 19 frames, then clears
            // the list, ends the move and unregisters.
            m_cameraSlider += 0.0167f;
            CameraManager.SetSlider(m_cameraSlider);
            if(m_cameraSlider >=0.31f)
            {
                StartGuideList(0);
                ISMOVE_CAMERAGUIDE = false;
                EventManager.UnregisterEvent(EventManager.EventType.Update, OnUpdate);
            }
            return;
        }
        // Sets one queued text per frame, in build order, and drops the queue once it is empty.
        if (m_ListText != null && m_ListText.Count > 0)
        {
            StepTextData stepInfo = m_ListText[0];

            if (stepInfo.m_fStartTime == 0)
            {
                stepInfo.m_fStartTime = GameRoot.m_fTimeSinceGameStart;
            }
            float fTime = GameRoot.m_fTimeSinceGameStart - stepInfo.m_fStartTime;
            int iLen = (int)(fTime / 0.05f);
            stepInfo.m_uiText.SetText(stepInfo.m_strString);
            m_ListText.RemoveAt(0);
            if (m_ListText.Count == 0)
                m_ListText = null;
        }
        if (m_uiPanel != null)
        {
            m_uiPanel.m_bExcluive = false;
            // Slides the hole from the previous step's mask rect to this step's click rect. Both
            // are held as center x, center y, width, height. With t = 2 × the time since the
            // close, the move takes 0.5 time units; after 0.25, t is 0.5 and the hole is halfway.
            // Once t passes 1 it clamps and zeroes m_vLastRect to stop.
            if (m_vLastRect.x > 0 && m_vLastRect.w > 0)
            {
                UIRect rect = m_Guide.m_rcClick;
                Vector4 v = new Vector4(rect.m_fLeft + rect.GetWidth() / 2, rect.m_fTop + rect.GetHeight() / 2, rect.GetWidth(), rect.GetHeight());
                float t = (GameRoot.m_fTimeSinceGameStart - m_fLastFrame) * 2;
                if (t > 1)
                {
                    t = 1;
                    m_vLastRect = new Vector4(0, 0, 0, 0);
                }
                else
                {
                    m_uiPanel.m_bExcluive = true;
                }

                v = m_vLastRect + (v - m_vLastRect) * t;


                m_uiPanel.SetMask(v);
                UIImage cover = (UIImage)m_uiPanel.GetObject("cover", UIObject.UIObjectType.Image);
                if (cover != null)
                {
                    cover.m_fWidth = v.z;
                    cover.m_fHeight = v.w;
                    // Places the cover's top-left corner from the interpolated center and size,
                    // keeping it over the moving hole.
                    cover.SetWorldPosition(v.x - v.z / 2, v.y - v.w / 2);
                }
            }
        }

        //大招引导表现
        if (m_bowenObj != null)
        {
            // Counts down the effect's display time; once it goes negative the effect is hidden
            // and OnUpdate unregisters.
            if (m_bowenShowTime >= 0)
            {
                m_bowenShowTime -= GameRoot.m_fTimeSinceLastFrame;
            }
            else
            {
                m_bowenObj.SetVisible(false);
                EventManager.UnregisterEvent(EventManager.EventType.Update, OnUpdate);
            }
        }
        else
        {
            // Once no text is queued and no transition is running, the final hole is applied and
            // OnUpdate unregisters.
            if (m_ListText == null && m_vLastRect.z == 0 && m_vLastRect.w == 0)
            {
                if (m_Guide.m_rcClick != null)
                {
                    m_uiPanel.SetMask(m_Guide.m_rcClick.m_fLeft, m_Guide.m_rcClick.m_fTop, m_Guide.m_rcClick.GetWidth(), m_Guide.m_rcClick.GetHeight());
                }
                EventManager.UnregisterEvent(EventManager.EventType.Update, OnUpdate);
                return;
            }
        }
    }

    /// <summary>
    /// Sends the completion to the server, then removes every pending step with the ID, scanning
    /// backwards so removals do not skip entries. It does not touch m_ListCurrentList or the
    /// displayed step.
    /// </summary>
    internal static void CompleteGuide(uint uID)
    {
        CS_ChangeGuideData packet = new CS_ChangeGuideData();
        packet.pos = uID;
        Network.Send(packet);
        for (int i = m_ListGuideStepData.Count - 1; i >= 0; i--)
        {
            if (m_ListGuideStepData[i].m_uGuideID == uID)
                m_ListGuideStepData.RemoveAt(i);
        }

       
        //设置了强制引导的话，用于记录此引导为当前引导
        MissionManager.CompleteGuide(uID);
    }
    //用于一键跳过全部引导
    internal static void CompleteAllGuide()
    {
        // Sends one skip-all request, then removes each pending step whose ID is in
        // GuideSkipConfig.m_SkipAllConfig, closes any active list and sets IS_SKIPALLGUIDE.
        CS_SkipAllGuid pct = new CS_SkipAllGuid();
        Network.Send(pct);
        for(int n= 0;n < GuideSkipConfig.m_SkipAllConfig.Count;n++)
        {
            for (int i = m_ListGuideStepData.Count - 1; i >= 0; i--)
            {
                if (m_ListGuideStepData[i].m_uGuideID == GuideSkipConfig.m_SkipAllConfig[n].m_defineid)
                {
                    m_ListGuideStepData.RemoveAt(i);
                }
            }

        }
        GuideManager.StartGuideList(0);
        IS_SKIPALLGUIDE = true;
    }
    /// <summary>
    /// Closes the current step, or only the step with the given name. It records the name and the
    /// panel's mask rect and close time for the next StartGuide transition, destroys the overlay,
    /// then completes a fixed ID for four step names.
    /// </summary>
    internal static void CloseGuide(string strName = null)
    {
        if (m_Guide == null)
            return;
        if (strName != null && m_Guide.m_strName != strName)
            return;
        m_LastGuideName = m_Guide.m_strName;
        if (m_Guide.m_bIDFinal)
            MissionManager.CompleteGuide(m_Guide.m_uGuideID);
        m_Guide = null;
        // Zero means no transition, in case no panel exists; the values from the panel replace it
        // below.
        m_vLastRect = new Vector4(0, 0, 0, 0);
        if (m_uiPanel != null)
        {
            m_vLastRect = m_uiPanel.m_vMaskRect;
            m_fLastFrame = GameRoot.m_fTimeSinceGameStart;
            m_uiPanel.Destroy();
            m_uiPanel = null;
        }
        if (m_LastGuideName == "getbox1_03")
        {
            CompleteGuide(2);
        }
        else if (m_LastGuideName == "newshangzhen06")
        {
            CompleteGuide(7);
        }
        else if (m_LastGuideName == "getbox2_05")
        {
            CompleteGuide(12);
        }
        else if (m_LastGuideName == "jinjie05")
        {
            CompleteGuide(13);
        }
    }
    /// <summary>
    /// Removes every pending step with the ID, iterating backwards so indices stay valid.
    /// </summary>
    internal static void RemoveGuide(uint uID)
    {
        int count = m_ListGuideStepData.Count;
        for (int i = count - 1; i >= 0; i--)
        {
            if (m_ListGuideStepData[i].m_uGuideID == uID)
                m_ListGuideStepData.RemoveAt(i);
        }
    }

    /// <summary>
    /// Removes only the first pending step with the name; the break keeps the loop off shifted
    /// indices.
    /// </summary>
    internal static void RemoveGuide(string strName)
    {
        int count = m_ListGuideStepData.Count;
        for (int i = 0; i < count; i++)
        {
            if (m_ListGuideStepData[i].m_strName != strName)
                continue;
            m_ListGuideStepData.RemoveAt(i);
            break;
        }
    }
    /// <summary>
    /// Input filter for cover steps: pixel coordinates are divided by UIManager.m_fUIToPixel into
    /// UI units before testing the hole. Without a current cover step every point passes, and with
    /// a cover step but no hole every point is rejected.
    /// </summary>
    internal static bool PointInValid(float x, float y)
    {
        if (m_Guide == null || !m_Guide.m_bCover)
            return true;
        if (m_Guide.m_rcClick != null)
            return m_Guide.m_rcClick.PointInRect(x / UIManager.m_fUIToPixel, y / UIManager.m_fUIToPixel);
        return false;
    }
    /// <summary>
    /// Mask rect of the last closed overlay (center x, center y, width, height), or zero when no
    /// transition is pending.
    /// </summary>
    static Vector4 m_vLastRect = new Vector4(0, 0, 0, 0);
    /// <summary>
    /// Time of the last CloseGuide that destroyed a panel; StartGuide compares it with the current
    /// time to detect a close in the same frame.
    /// </summary>
    static float m_fLastFrame = 0;
    /// <summary>
    /// Texts waiting for OnUpdate to set them, or null when none.
    /// </summary>
    static List<StepTextData> m_ListText = null;
    /// <summary>
    /// The overlay panel, or null. ExistGuide and Render depend on it rather than on m_Guide.
    /// </summary>
    internal static UIPanel m_uiPanel = null;
    internal class StepTextData
    {
        internal UIText m_uiText;
        internal float m_fStartTime;
        internal string m_strString;
    }

    /// <summary>
    /// This and m_CurGuideId hold the skipped step, because CloseGuide clears m_Guide before the
    /// message box answer arrives.
    /// </summary>
    static string m_CurGuideName;
    static uint m_CurGuideId;

    /// <summary>
    /// The effect object revealed on click and hidden after m_bowenShowTime runs out.
    /// </summary>
    static UIObject3D m_bowenObj;
    static float m_bowenShowTime = 0.0f;
    /// <summary>
    /// Direction flag and lower alpha bound for OnUpdateCover.
    /// </summary>
    static bool isAdd = false;
    static float minMask = 0.1f;

    /// <summary>
    /// Scans UIManager.m_ListPanel from the start, skipping the overlay, for the first panel bound
    /// by any step in the current list, and stops after the first exclusive panel. A step is
    /// started only when its bound UI differs from the current step's. When no match is found, the
    /// current step is closed.
    /// </summary>
    static void UpdateTopPanelGuide()
    {
        if (m_ListCurrentList == null)//（由于新增的几个子引导，当前引导列表为空时，之前的引导已经结束了！）
            return;
        GuideStepData guideNew = null;
        int count = UIManager.m_ListPanel.Count;
        if (count > 0)
        {
            int guideCount = m_ListCurrentList.Count;
            for (int i = 0; i < count && guideNew == null; i++)
            {
                UIPanel panel = UIManager.m_ListPanel[i];
                if (panel == m_uiPanel)
                    continue;
                for (int j = 0; j < guideCount; j++)
                {
                    if (m_ListCurrentList[j].m_strBindUIFileName == panel.m_strFileName)
                    {
                        guideNew = m_ListCurrentList[j];
                        break;
                    }
                }
                if (panel.m_bExcluive)
                    break;
            }
        }
        if (guideNew != null)
        {
            if (m_Guide == null || m_Guide.m_strBindUIFileName != guideNew.m_strBindUIFileName)
            {       
                        // Under the same MainTop and task-flag condition that blocks guide audio,
                        // the guide is closed and its audio stopped instead of starting the new
                        // step.
                        if (IGameUI<MainTop>.Instance(false)!=null && MissionManager.m_curTaskConfig != null && MissionManager.m_curTaskConfig.m_uFlag == 1)
                        {
                            CloseGuide(null);
                            AudioManager.Stop(m_strAudio);
                        }
                    else StartGuide(guideNew);
            }
        }
        else
        {
            CloseGuide(null);
        }
    }


    /// <summary>
    /// The overlay itself and panels rendered in the scene do not trigger step selection.
    /// </summary>
    internal static void OnPanelCreate(UIPanel uiPanel)
    {
        if (uiPanel != m_uiPanel && !uiPanel.m_bRenderInScene)
            UpdateTopPanelGuide();
    }

    internal static void OnPanelClose(UIPanel uiPanel)
    {
        if (uiPanel != m_uiPanel && !uiPanel.m_bRenderInScene)
            UpdateTopPanelGuide();
    }

    internal static bool IsCurrentGuide(string str)
    {
        return m_Guide != null && m_Guide.m_strName == str;
    }

    /// <summary>
    /// Tests the panel, not m_Guide, so a step whose bound panel was missing counts as no guide.
    /// </summary>
    internal static bool ExistGuide()
    {
        return m_uiPanel != null;
    }

    internal static void Render()
    {
        if (m_uiPanel != null)
            UIObjectRender.RenderPanel(m_uiPanel);
    }

    //收到点击事件后，检查该点击位置是否落在跳过引导范围内
    static bool PointInObject(float fX, float fY, UIRect rect)
    {
        if(m_SkipBtnImage!=null && m_SkipBtnImage.m_bVisible)
        {
            return rect.PointInRect(fX, fY);
        }
        return false;

    }
    /// <summary>
    /// Reached only from OnClickCover while m_Guide is set. It saves the step, asks for
    /// confirmation and closes the overlay while the message box is open.
    /// </summary>
    static void SkipCurrentGuide()
    {
        
        m_CurGuideId = m_Guide.m_uGuideID;
        m_CurGuideName = m_Guide.m_strName;
        string[] strOKCancel = new string[] { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
        IGameUI<UIMessageBox>.Instance().ShowMessageBox(StringManager.GetString("GUIDE_SKIPTIP"), strOKCancel, OnClickSkip);
        GuideManager.CloseGuide(null);
    }
    //index为0是点击的ok
    static void OnClickSkip(int index)
    {
        // OK completes the skipped ID and every ID GuideSkipConfig links to it, then clears the
        // list. Cancel passes the same ID back to StartGuideList.
        if(index == 0)
        {
            CompleteGuide(m_CurGuideId);
            List<uint> skipIds = GuideSkipConfig.GetSkipId(m_CurGuideId);
            if(skipIds.Count>0)
            {
                for(int n =0;n< skipIds.Count;n++)
                {
                    CompleteGuide(skipIds[n]);
                }
            }
            GuideManager.StartGuideList(0);
        }
        else
        {
            GuideManager.StartGuideList(m_CurGuideId);
        }
    }
    /// <summary>
    /// 用于在手动跳过引导中，仅显示可点击的引导
    /// </summary>
    internal static void ShowSkipBtnImg()
    {
        if(m_SkipBtnImage != null)
        {
            m_SkipBtnImage.SetVisible(true);
            if(m_SkipBtnJianTou!=null)
            {
                m_SkipBtnJianTou.SetVisible(true);
            }
            if(m_SkipBtnQipao != null)
            {
                m_SkipBtnQipao.SetVisible(true);
            }
            if(m_SkipText !=null)
            {
                m_SkipText.SetVisible(true);
            }
        }
    }
    /// <summary>
    /// 引导开始执行是，要关闭可能会挡都的引导用面板
    /// </summary>
    static void StartGuideNeedClosePanel()
    {
        if (m_ListCurrentList.Count > 0)
        {
            //中止聊天界面开启
            if (IGameUI<UIRedEnvelope>.Instance(false) != null && !IsPanelBoundByStep(IGameUI<UIRedEnvelope>.Instance(false).m_uiPanel.m_strFileName))
            {
                IGameUI<UIRedEnvelope>.Instance(false).DestroyController();
            }
            if (IGameUI<UINewChat>.Instance(false) != null && !IsPanelBoundByStep(IGameUI<UINewChat>.Instance(false).m_uiPanel.m_strFileName))
            {
                IGameUI<UINewChat>.Instance(false).DestroyController();
            }
            if (IGameUI<UIChatPlayerInfo>.Instance(false) != null && !IsPanelBoundByStep(IGameUI<UIChatPlayerInfo>.Instance(false).m_uiPanel.m_strFileName))
            {
                IGameUI<UIChatPlayerInfo>.Instance(false).DestroyController();
            }
            if (IGameUI<UIPlayerFormation>.Instance(false) != null && !IsPanelBoundByStep(IGameUI<UIPlayerFormation>.Instance(false).m_uiPanel.m_strFileName))
            {
                IGameUI<UIPlayerFormation>.Instance(false).DestroyController();
            }
            if (IGameUI<UIChatPlayerEmail>.Instance(false) != null && !IsPanelBoundByStep(IGameUI<UIChatPlayerEmail>.Instance(false).m_uiPanel.m_strFileName))
            {
                IGameUI<UIChatPlayerEmail>.Instance(false).DestroyController();
            }
            if (IGameUI<UIChatDanMu>.Instance(false) != null && !IsPanelBoundByStep(IGameUI<UIChatDanMu>.Instance(false).m_uiPanel.m_strFileName))
            {
                IGameUI<UIChatDanMu>.Instance(false).DestroyController();
            }
            if (IGameUI<UIChatDanMuSetSize>.Instance(false) != null && !IsPanelBoundByStep(IGameUI<UIChatDanMuSetSize>.Instance(false).m_uiPanel.m_strFileName))
            {
                IGameUI<UIChatDanMuSetSize>.Instance(false).DestroyController();
            }
            if (IGameUI<UIChatDanMuSetColor>.Instance(false) != null && !IsPanelBoundByStep(IGameUI<UIChatDanMuSetColor>.Instance(false).m_uiPanel.m_strFileName))
            {
                IGameUI<UIChatDanMuSetColor>.Instance(false).DestroyController();
            }
            if (IGameUI<UIOpenRedEnvelope>.Instance(false) != null && !IsPanelBoundByStep(IGameUI<UIOpenRedEnvelope>.Instance(false).m_uiPanel.m_strFileName))
            {
                IGameUI<UIOpenRedEnvelope>.Instance(false).DestroyController();
            }
            if (IGameUI<UIValentineDayItemGiving>.Instance(false) != null && !IsPanelBoundByStep(IGameUI<UIValentineDayItemGiving>.Instance(false).m_uiPanel.m_strFileName))
            {
                IGameUI<UIValentineDayItemGiving>.Instance(false).DestroyController();
            }
        }
    }

    /// <summary>
    /// True when any step in the current list names this UI file.
    /// </summary>
    private static bool IsPanelBoundByStep(string strFileName)
    {
        for (int i = 0; i < m_ListCurrentList.Count; i++)
        {
            if (m_ListCurrentList[i].m_strBindUIFileName == strFileName)
                return true;
        }
        return false;
    }

    /// <summary>
    /// 当通过点击UI某按钮其内部默认为点击完成某引导时，及时将此条引导剔除避免造成错误的循环
    /// </summary>
    internal static void RemoveStep(string name)
    {
        if (m_ListCurrentList == null || m_ListCurrentList.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < m_ListCurrentList.Count; i++)
        {
            if (m_ListCurrentList[i].m_strName == name)
            {
                m_ListCurrentList.RemoveAt(i);
                break;
            }
        }
    }
}

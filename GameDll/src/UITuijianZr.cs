/// <summary>
/// Opens the recommendation screen with four cards. Each card slides on open from the spot of a
/// hidden placeholder button to its own layout position over half a second, and clicking a card
/// opens the matching detail page. OnCreate records start and end points, hides the placeholders
/// and starts the timer. OnUpdate then calls MoveToCenter each frame until the timer reaches zero.
/// OnCreate also sets two static flags from the activity end times and switches the music unless
/// the current map is 120.
/// </summary>
internal class UITuijianZr : IGameUI<UITuijianZr>
{
    /// <summary>
    /// Set on each OnCreate from ActivityManage.m_encendtime and read by other code as a static.
    /// Both flags stay false until this screen has been created once.
    /// </summary>
    internal static bool IS_7DAY_OPEN = false;
    internal static bool IS_NEW7DAY_OPEN = false;
    private UIPanel m_uiPanel = null;
    private UIButton m_btnBei = null;
    private UIButton m_btnXi = null;
    private UIButton m_btnHua = null;
    private UIButton m_btnSan = null;
    private UIButton m_btnBei1 = null;
    private UIButton m_btnXi1 = null;
    private UIButton m_btnHua1 = null;
    private UIButton m_btnSan1 = null;
    /// <summary>
    /// Move duration and horizontal target used only by MoveBy. m_endPoint is the world position of
    /// the first card, taken before that card is moved.
    /// </summary>
    private float m_moveTime = 1f;
    private UnityEngine.Vector2 m_endPoint = default(UnityEngine.Vector2);
    /// <summary>
    /// m_btn holds the visible cards, m_btn1 their hidden placeholders whose initial positions are
    /// the start points, and m_Vector the cards' own initial positions, which are the end points.
    /// The same index refers to the same card in all three arrays.
    /// </summary>
    private UIButton[] m_btn = new UIButton[4];
    private UnityEngine.Vector2[] m_Vector = new UnityEngine.Vector2[4];
    private UIButton[] m_btn1 = new UIButton[4];
    /// <summary>
    /// Time left in the slide, counting down from m_moveCardTotalTime. At zero, MoveToCenter does
    /// nothing.
    /// </summary>
    private float m_moveCardTime = 0f;
    private float m_moveCardTotalTime = 0.5f;

    protected override void OnCreate()
    {
        this.m_uiPanel = UIManager.CreatePanel("ui/uitjzr_main.xml");
        this.m_uiPanel.SetCallBack("btnclose", new UIManager.UICallBackDelegate(this.OnClickClose), UIObject.UIObjectType.TypeMax, null);
        this.m_btnBei = (UIButton)this.m_uiPanel.GetObject("btnbei", UIObject.UIObjectType.Button);
        this.m_btnXi = (UIButton)this.m_uiPanel.GetObject("btnxi", UIObject.UIObjectType.Button);
        this.m_btnHua = (UIButton)this.m_uiPanel.GetObject("btnhua", UIObject.UIObjectType.Button);
        this.m_btnSan = (UIButton)this.m_uiPanel.GetObject("btnsan", UIObject.UIObjectType.Button);
        this.m_btnBei1 = (UIButton)this.m_uiPanel.GetObject("btnbei1", UIObject.UIObjectType.Button);
        this.m_btnXi1 = (UIButton)this.m_uiPanel.GetObject("btnxi1", UIObject.UIObjectType.Button);
        this.m_btnHua1 = (UIButton)this.m_uiPanel.GetObject("btnhua1", UIObject.UIObjectType.Button);
        this.m_btnSan1 = (UIButton)this.m_uiPanel.GetObject("btnsan1", UIObject.UIObjectType.Button);

        // Each card passes a fixed index from 0 to 3 to OnClickZr, and that index selects the
        // detail page.
        this.m_btnBei.m_pCallBack = delegate ()
        {
            this.OnClickZr(0);
        };
        this.m_btnXi.m_pCallBack = delegate ()
        {
            this.OnClickZr(1);
        };
        this.m_btnHua.m_pCallBack = delegate ()
        {
            this.OnClickZr(2);
        };
        this.m_btnSan.m_pCallBack = delegate ()
        {
            this.OnClickZr(3);
        };
        // Records the first card's world position, then moves that card. The loop below then
        // places all four cards, including this one, at their placeholders' initial positions.
        float posX, posY;
        this.m_btnBei.GetWorldPosition(out posX, out posY);
        this.m_endPoint.x = posX;
        this.m_endPoint.y = posY;
        this.m_btnBei.SetWorldPosition(0f, 200f);
        this.m_btn[0] = this.m_btnBei;
        this.m_btn[1] = this.m_btnXi;
        this.m_btn[2] = this.m_btnHua;
        this.m_btn[3] = this.m_btnSan;
        this.m_btn1[0] = this.m_btnBei1;
        this.m_btn1[1] = this.m_btnXi1;
        this.m_btn1[2] = this.m_btnHua1;
        this.m_btn1[3] = this.m_btnSan1;

        // Hides each placeholder, stores the card's own initial position as its end point and
        // moves the card to the placeholder's spot. This gives the first frame of the slide.
        for (int i = 0; i < 4; i++)
        {
            this.m_btn1[i].SetVisible(false);
            this.m_Vector[i] = new UnityEngine.Vector2(this.m_btn[i].m_fInitX, this.m_btn[i].m_fInitY);
            this.m_btn[i].SetPosition(this.m_btn1[i].m_fInitX, this.m_btn1[i].m_fInitY);
        }
        // Rebuilds the panel mesh so the moved cards are drawn at their start spots, then arms the
        // timer so the slide begins on the next update.
        UIMeshBuilder.AddBuildMesh(this.m_uiPanel);
        this.m_moveCardTime = this.m_moveCardTotalTime;

        //7日活动
        if (ActivityManage.m_encendtime == 0 || ActivityManage.m_encendtime > 4294800000u)
        {
            UITuijianZr.IS_7DAY_OPEN = false;
        }
        else
        {
            UITuijianZr.IS_7DAY_OPEN = true;
        }
        if (ActivityManage.m_7_2encendtime == 0 || ActivityManage.m_7_2encendtime > 4294800000u)
        {
            UITuijianZr.IS_NEW7DAY_OPEN = false;
        }
        else
        {
            UITuijianZr.IS_NEW7DAY_OPEN = true;
        }

        // The music is set on every open except on map 120.
        if (SceneManager.m_CurMapConfig.m_uMapID != 120u)
            AudioManager.SetMusic("audio/yinyue_zhucheng.wav.audio");
    }

    protected override void OnDestroy()
    {
        this.m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        this.MoveToCenter();
    }

    private void MoveToCenter()
    {
        // Stops once the timer has run out, so later updates leave the cards where they are.
        if (this.m_moveCardTime <= 0f)
        {
            return;
        }
        else 
        {
            this.m_moveCardTime -= GameRoot.m_fTimeSinceLastFrame;
            if (this.m_moveCardTime <= 0f)
            {
                // Clamping to 0 makes the last frame land exactly on the end points even if the
                // frame time overshoots.
                this.m_moveCardTime = 0f;
            }
            // The two lines reduce to temp = cos(pi/2 * remaining / total). temp is 0 when the
            // slide starts, about 0.707 with 0.25 of 0.5 seconds left, and 1 at the end. The cards
            // therefore move quickly at first and slow down as they arrive.
            float temp = -1f * (float)System.Math.Cos((double)(1.5707964f * this.m_moveCardTime / this.m_moveCardTotalTime)) + 1f;
            temp = 1 - temp;
            for (int i = 0; i < 4; i++)
            {
                UnityEngine.Vector2 currentPos = new UnityEngine.Vector2(this.m_btn1[i].m_fInitX, this.m_btn1[i].m_fInitY);
                UnityEngine.Vector2 endPos = this.m_Vector[i];
                UnityEngine.Vector2 pos = new UnityEngine.Vector2();
                // Both branches of each axis test give the same value, start + (end - start) *
                // temp.
                if (currentPos.x >= endPos.x)
                {
                    pos.x = currentPos.x - (currentPos.x - endPos.x) * temp;
                }
                else 
                {
                    pos.x = currentPos.x + (endPos.x - currentPos.x) * temp;
                }
                if (currentPos.y >= endPos.y)
                {
                    pos.y = currentPos.y - (currentPos.y - endPos.y) * temp;
                }
                else 
                {
                    pos.y = currentPos.y + (endPos.y - currentPos.y) * temp;
                }
                this.m_btn[i].SetPosition(pos.x, pos.y);
                // The mesh is rebuilt after each card moves, four times per frame while the slide
                // runs.
                UIMeshBuilder.AddBuildMesh(this.m_uiPanel);
            }
        }		
    }

    /// <summary>
    /// Moves only the first card, along x. The speed is the horizontal distance to m_endPoint
    /// divided by moveTime, the per-frame step is that speed times the last frame time, and the
    /// Lerp at 0.5 moves half that step. For example, a distance of 100, moveTime 1 and a 0.02 s
    /// frame give a step of 2, so the card moves 1.
    /// </summary>
    private void MoveBy(UIObject obj, UnityEngine.Vector2 startPoint, float moveTime, UIManager.UICallBackDelegate callBack)
    {
        float t_distance = this.m_endPoint.x - startPoint.x;
        float v = t_distance / moveTime;
        float t_GameFPS = 1.0f / GameRoot.m_fTimeSinceLastFrame;
        float dis_click = v / t_GameFPS;
        float posX, posY;
        this.m_btnBei.GetWorldPosition(out posX, out posY);
        float cx = posX + dis_click;
        posX = UnityEngine.Mathf.Lerp(posX, cx, 0.5f);
        this.m_btnBei.SetWorldPosition(posX, posY);
    }

    /// <summary>
    /// Opens the detail page for the chosen card and then closes this screen.
    /// </summary>
    private void OnClickZr(int idx)
    {
        IGameUI<UITuijianZrDetail>.Instance(true).ShowPage(idx, 0);
        IGameUI<UITuijianZr>.Close(false);
    }

    private void OnClickClose()
    {
        IGameUI<UITuijianZr>.Close(false);
    }
}

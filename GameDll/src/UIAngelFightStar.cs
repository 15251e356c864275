/*
 * Builds the panel for this fight screen, looks up its buttons, texts and five role slots by name,
 * wires each button to a handler and fills the slots once at creation. Every slot shows the same
 * data read from RoleInfo, so nothing shown changes after OnCreate. The handlers open other
 * IGameUI windows, close this one, or clear all UI and show the main UI.
 */
using UnityEngine;

class UIAngelFightStar : IGameUI<UIAngelFightStar>
{
    UIPanel m_uiPanel = null;
    //title
    UIButton m_closeUi = null;
    //quick select
    UIButton m_help = null;
    UIButton m_yaoQingHan = null;
    UIButton m_paiHang = null;
    UIButton m_buZhen = null;

    UIText m_jifen_num = null;
    UIText m_rongyuzhi_num = null;
    UIText m_zuduijiacheng_num = null;
    //duijiang card
    UIObject3D[] m_jueseDipan = new UIObject3D[5];
    UIObject3D[] m_juese = new UIObject3D[5];
    UIText[] m_juese_name = new UIText[5];
    UIText[] m_juese_vip = new UIText[5];
    UIText[] m_juese_rongyu = new UIText[5];
    UIText[] m_juese_zhanlizhi = new UIText[5];
    //zhunbei
    UIButton m_zhunbei = null;
    UIText m_leftTime = null;
    UIButton m_addTimes = null;

    //--------------------------------------------------------------
    protected override void OnCreate() {
        m_uiPanel = UIManager.CreatePanel("ui/uiangerFightStar.xml");
        // If the layout fails to load, the method returns before any control is fetched or any
        // callback is wired, so every field stays null.
        if(null == m_uiPanel) {
            Debug.Log("ui/uiangerFightStar.xml is error");
            return;
        }

        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose");
        m_help = (UIButton)m_uiPanel.GetObject("help");
        m_yaoQingHan = (UIButton)m_uiPanel.GetObject("yaoqinghan");
        m_paiHang = (UIButton)m_uiPanel.GetObject("paihang");
        m_buZhen = (UIButton)m_uiPanel.GetObject("buZhen");

        m_jifen_num = (UIText)m_uiPanel.GetObject("jifen_num");
        m_rongyuzhi_num = (UIText)m_uiPanel.GetObject("rongyuzhi_num");
        m_zuduijiacheng_num = (UIText)m_uiPanel.GetObject("zuduijiacheng_num");

        //load player info;
        string ename = "";
        // Slot names are a prefix plus the index, so slot 3 reads juese_name_3 and
        // juese_zhanlizhi_3. The layout must define all six names for each index from 0 to 4, and
        // the direct casts throw InvalidCastException if a name resolves to another control type.
        for (int i = 0; i < 5; i++) {
            ename = "juese_dipan_" + i;
            m_jueseDipan[i] = (UIObject3D)m_uiPanel.GetObject(ename);

            ename = "juese_object3d_" + i;
            m_juese[i] = (UIObject3D)m_uiPanel.GetObject(ename);
            ename = "juese_name_" + i;
            m_juese_name[i] = (UIText)m_uiPanel.GetObject(ename);

            ename = "juese_vip_" + i;
            m_juese_vip[i] = (UIText)m_uiPanel.GetObject(ename); ;

            ename = "juese_rongyu_" + i;
            m_juese_rongyu[i] = (UIText)m_uiPanel.GetObject(ename);

            ename = "juese_zhanlizhi_" + i;
            m_juese_zhanlizhi[i] = (UIText)m_uiPanel.GetObject(ename);
        }
        //zhunbei
        m_zhunbei = (UIButton)m_uiPanel.GetObject("zhunbei");
        m_leftTime = (UIText)m_uiPanel.GetObject("lefttimes");
        m_addTimes = (UIButton)m_uiPanel.GetObject("addtimes");

        m_closeUi.m_pCallBack = OnClickClose;
        m_help.m_pCallBack = helpOnClick;
        m_yaoQingHan.m_pCallBack = yaoQingHanOnClick;
        m_paiHang.m_pCallBack = paiHangOnClick;
        m_buZhen.m_pCallBack = buZhenOnClick;
        m_zhunbei.m_pCallBack = zhunbeiOnClick;
        m_addTimes.m_pCallBack = addTimesOnClick;

        m_uiPanel.SetCallBack("btn_backmain", OnButtonMain);

        // Called last, once every slot has been fetched, because it writes to all five slots
        // without null checks.
        showPlayerInfo();
    }

    //-------------------------------------------------------
    protected override void OnDestroy() {
        m_uiPanel.Destroy();
    }

    //-------------------------------------------------------
    internal override void OnUpdate() {
    }
    //button event
    //close
    private void OnClickClose() {
        IGameUI<UIAngelStar>.Instance(true);
        IGameUI<UIAngelFightStar>.Close();
    }
    //help
    private void helpOnClick() {
        IGameUI<UIAngelStarHelp>.Instance(true);
    }
    //yaoqinghan
    private void yaoQingHanOnClick() {
        IGameUI<UIAngelStarInvitation>.Instance(true);
    }
    private void buZhenOnClick() {
    }
    //paihang
    private void paiHangOnClick() {
        IGameUI<UIAngelStarPaiHang>.Instance(true);
    }
    private void OnButtonMain() {
        GameUIManager.ClearAllSkipData();
        GameUIManager.Clear();
        GameUIManager.ShowMainUI();
    }
    private void showPlayerInfo() {
        for (int i = 0; i < 5; i++) {
            // Each slot gets the same RoleInfo values. For example, a VIP level of 3 shows VIP3,
            // and the name text is the quality color prefix followed by the name. The rongyu text
            // is fixed, and the left-times text is the fixed value 2.
            m_jueseDipan[i].LoadUIEffect(49, 0);
            m_juese[i].Load(RoleInfo.m_uRenderID);
            m_juese_name[i].SetText(GameCommon.GetQualityColor(RoleInfo.m_uQuality) + RoleInfo.m_strName);
            m_juese_vip[i].SetText("VIP" + RoleInfo.m_uVipLevel);
            m_juese_zhanlizhi[i].SetText(GameCommon.changeWan(RoleInfo.m_uFight));
            m_juese_rongyu[i].SetText("一介武夫");
        }
        m_leftTime.SetText("2");
    }
    private void zhunbeiOnClick() {
    }
    private void addTimesOnClick() {
        // Opens the shared purchase window and selects BUYATTCKTIMES_TYPE_1 as the kind of
        // purchase.
        IGameUI<UIAllBuyAttckTimes>.Instance(true).ShowBuyType(BUYATTCKTIMES_TYPE.BUYATTCKTIMES_TYPE_1);
    }
}

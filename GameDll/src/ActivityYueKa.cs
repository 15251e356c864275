/*
 * Shows two card offers side by side from ActivityManage.m_list_Yueka: entries with enctype 2
 * drive the left card and enctype 3 the right one. dealYueKaData resets both cards to a buy
 * layout, switches each card to a claim, claimed or buy layout from an entry's left and get
 * fields, then toggles an outside red dot. Buy buttons open the payment item list; claim buttons
 * send CS_ActivityYueKaGetEnc, and the reply on message 5656 becomes a one-item reward popup.
 * OnCreate hands the instance to ActivityManage.setYueKaUi.
 */
using UnityEngine;
using System.Collections.Generic;

class ActivityYueKa : IGameUI<ActivityYueKa>
{
    private UIPanel m_uiPanel = null;
    private UIButton m_button_Left_Buy = null;
    /// <summary>
    /// The four m_text_*_Buy/Get fields are requested with the Image type; the same names are also
    /// requested with the Text type in buyBool_Left, buyBool_Right and dealYueKaData, and both sets
    /// are toggled.
    /// </summary>
    private UIImage m_text_Left_Buy = null;
    private UIButton m_button_Right_Buy = null;
    private UIImage m_text_Right_Buy = null;
    private UIButton m_button_Left_Get = null;
    private UIImage m_text_Left_Get = null;
    private UIButton m_button_Right_Get = null;
    private UIImage m_text_Right_Get = null;
    private UIText  m_text_Left_Over = null;
    private UIText  m_text_Right_Over = null;
    private UIImage m_image_Left_Over = null;
    private UIImage m_image_Right_Over = null;
    private UIImage m_image_Left_shijian0 = null;
    private UIImage m_image_Left_shijian1 = null;
    private UIImage m_image_Right_shijian0 = null;
    private UIImage m_image_Right_shijian1 = null;
    private UIImage m_image_Right_shijian1Over = null;
    private UIText  m_text_Left_Info_3 = null;
    private UIText  m_text_Right_Info_3 = null;

    private UIImage m_image_Right_Jihuo = null;

    /// <summary>
    /// True when at least one card has a reward waiting to be claimed; recomputed from false on
    /// every dealYueKaData call.
    /// </summary>
    private bool m_red_bool = false;
    /// <summary>
    /// Set from outside through setRedImg; while it is null, judgeRed does nothing.
    /// </summary>
    private UIImage m_red_Img = null;

    private uint m_nShowWordIndex = 1;
    private float m_fActionTime = 0;
    private bool m_bNextSpecial = false;
    //////////////////////////////////

    protected override void OnCreate()
    {
        // Message 5656 is parsed as SC_ActivityYueKaGetEnc in OnUpdateGetYueka, the reply side of
        // the claim sent by OnBtnYueKaGet.
        Network.Register(5656, new Network.NetworkMessageCallBack(OnUpdateGetYueka));

        //打开界面
        m_uiPanel = UIManager.CreatePanel("ui/uiActivityYueKa.xml");

        UIObject3D title_Effect = (UIObject3D)m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D);
        title_Effect.LoadUIEffect(71, 0);

        #region 控件赋值
        m_image_Right_Jihuo      = (UIImage)     m_uiPanel.GetObject("image_Right_Jihuo", UIObject.UIObjectType.Image);
        // Hidden here and again at the start of every dealYueKaData; only the right card's left ==
        // 1 layout shows it.
        m_image_Right_Jihuo.SetVisible(false);
        m_button_Left_Buy       = (UIButton)     m_uiPanel.GetObject("button_Left_Buy", UIObject.UIObjectType.Button);
        m_button_Right_Buy      = (UIButton)     m_uiPanel.GetObject("button_Right_Buy", UIObject.UIObjectType.Button);
        m_button_Left_Get       = (UIButton)     m_uiPanel.GetObject("button_Left_Get", UIObject.UIObjectType.Button);
        m_button_Right_Get      = (UIButton)     m_uiPanel.GetObject("button_Right_Get", UIObject.UIObjectType.Button);
        m_text_Left_Over        = (UIText)       m_uiPanel.GetObject("text_Left_Over", UIObject.UIObjectType.Text);
        m_text_Right_Over       = (UIText)       m_uiPanel.GetObject("text_Right_Over", UIObject.UIObjectType.Text);
        m_image_Left_Over       = (UIImage)      m_uiPanel.GetObject("image_Left_Over", UIObject.UIObjectType.Image);
        m_image_Right_Over      = (UIImage)      m_uiPanel.GetObject("image_Right_Over", UIObject.UIObjectType.Image);
        m_text_Left_Buy         = (UIImage)      m_uiPanel.GetObject("text_Left_Buy", UIObject.UIObjectType.Image);
        m_text_Right_Buy        = (UIImage)      m_uiPanel.GetObject("text_Right_Buy", UIObject.UIObjectType.Image);
        m_text_Left_Get         = (UIImage)      m_uiPanel.GetObject("text_Left_Get", UIObject.UIObjectType.Image);
        m_text_Right_Get        = (UIImage)      m_uiPanel.GetObject("text_Right_Get", UIObject.UIObjectType.Image);

        //button的回调设定
        m_button_Left_Buy.m_pCallBack  = ()=>{OnBtnYueKaGo();};
        // Both buy buttons lead to the same payment request. The claim buttons pass 2 for the left
        // card and 1 for the right card, which OnBtnYueKaGet turns into enctype 2 and 3.
        m_button_Right_Buy.m_pCallBack = ()=>{OnBtnYueKaGo();};
        m_button_Left_Get.m_pCallBack  = ()=>{OnBtnYueKaGet(2);};
        m_button_Right_Get.m_pCallBack = ()=>{OnBtnYueKaGet(1);};

        m_image_Left_shijian0           = (UIImage)      m_uiPanel.GetObject("image_Left_shijian0", UIObject.UIObjectType.Image);
        m_image_Left_shijian1           = (UIImage)      m_uiPanel.GetObject("image_Left_shijian1", UIObject.UIObjectType.Image);
        m_image_Right_shijian0          = (UIImage)      m_uiPanel.GetObject("image_Right_shijian0", UIObject.UIObjectType.Image);
        m_image_Right_shijian1          = (UIImage)      m_uiPanel.GetObject("image_Right_shijian1", UIObject.UIObjectType.Image);
        m_image_Right_shijian1Over = (UIImage)m_uiPanel.GetObject("image_Right_shijian1Over", UIObject.UIObjectType.Image);
        // Stays hidden until a right-card claim or claimed layout shows it in place of
        // m_image_Right_shijian1.
        m_image_Right_shijian1Over.SetVisible(false);
        m_text_Left_Info_3              = (UIText)       m_uiPanel.GetObject("text_Left_Info_3", UIObject.UIObjectType.Text);
        m_text_Right_Info_3             = (UIText)       m_uiPanel.GetObject("text_Right_Info_3", UIObject.UIObjectType.Text);
        #endregion

        #region
        // Hides the Text widgets that share names with the image fields above, plus the right
        // card's text_Right_jicheng word, before the first data pass; dealYueKaData and the
        // buyBool methods set them again.
        UIText overGetWord   = (UIText)m_uiPanel.GetObject("text_Left_Get",UIObject.UIObjectType.Text);
        UIText overBuyWord = (UIText)m_uiPanel.GetObject("text_Left_Buy",UIObject.UIObjectType.Text);
        UIText overGetWord_right = (UIText)m_uiPanel.GetObject("text_Right_Get", UIObject.UIObjectType.Text);
        UIText overBuyWord_right = (UIText)m_uiPanel.GetObject("text_Right_Buy",UIObject.UIObjectType.Text);
        UIText contiueWord = (UIText)m_uiPanel.GetObject("text_Right_jicheng",UIObject.UIObjectType.Text);
        overGetWord.SetVisible(false);
        overBuyWord.SetVisible(false);
        overGetWord_right.SetVisible(false);
        overBuyWord_right.SetVisible(false);
        contiueWord.SetVisible(false);

        // Hidden once here; the right card's left == 1 layout shows it, and dealYueKaData does not
        // hide it again on later passes.
        UIImage jiCheng = (UIImage)m_uiPanel.GetObject("image_Right_Info_6",UIObject.UIObjectType.Image);
        jiCheng.SetVisible(false);
        #endregion

        //刷新
        dealYueKaData(ActivityManage.m_list_Yueka);

        //缓存ui
        ActivityManage.setYueKaUi(this);



    }
    /// <summary>
    /// Stores an image supplied by the caller; judgeRed toggles it at the end of each dealYueKaData
    /// pass.
    /// </summary>
    internal void setRedImg(UIImage red_Img)
    {
        m_red_Img = red_Img;
    }

    internal void judgeRed(bool red_bool)
    {
        // No red-dot image has been given yet, so there is nothing to update.
        if (m_red_Img == null)
            return;

        m_red_Img.SetVisible(red_bool);
    }

    /// <summary>
    /// Restores the base layout for both cards: buy buttons and buy labels shown, claim buttons,
    /// claimed marks and digit images hidden, then buyBool_Left(true) and buyBool_Right(true).
    /// dealYueKaData runs it first so each pass starts from the same state whatever the previous
    /// data was.
    /// </summary>
    private void setAllBtnFalse()
    {
        m_button_Left_Buy.SetVisible(true);
        m_button_Right_Buy.SetVisible(true);
        m_button_Left_Get.SetVisible(false);
        m_button_Right_Get.SetVisible(false);
        m_text_Left_Over.SetVisible(false);
        m_text_Right_Over.SetVisible(false);
        m_image_Left_Over.SetVisible(false);
        m_image_Right_Over.SetVisible(false);
        m_text_Left_Buy.SetVisible(true);
        m_text_Right_Buy.SetVisible(true);
        m_text_Left_Get.SetVisible(false);
        m_text_Right_Get.SetVisible(false);
        m_image_Left_shijian0.SetVisible(false);
        m_image_Left_shijian1.SetVisible(false);
        m_image_Right_shijian0.SetVisible(false);
        m_image_Right_shijian1.SetVisible(false);
        buyBool_Left(true);
        buyBool_Right(true);
    }

    /// <summary>
    /// beforeBool true gives the left card's before-purchase look: info images 1, 4 and 5 shown;
    /// info 6, both digit images and the time caption hidden; and the buy word shown instead of the
    /// get word. false flips each of these.
    /// </summary>
    private void buyBool_Left(bool beforeBool)
    {
        UIImage image_Left_Info_1 = (UIImage)m_uiPanel.GetObject("image_Left_Info_1", UIObject.UIObjectType.Image);
        UIImage image_Left_Info_4 = (UIImage)m_uiPanel.GetObject("image_Left_Info_4", UIObject.UIObjectType.Image);
        UIImage image_Left_Info_5 = (UIImage)m_uiPanel.GetObject("image_Left_Info_5", UIObject.UIObjectType.Image);
        image_Left_Info_1.SetVisible(beforeBool);
        image_Left_Info_4.SetVisible(beforeBool);
        image_Left_Info_5.SetVisible(beforeBool);

        UIImage image_Left_Info_6 = (UIImage)m_uiPanel.GetObject("image_Left_Info_6", UIObject.UIObjectType.Image);
        UIImage image_Left_shijian0 = (UIImage)m_uiPanel.GetObject("image_Left_shijian0", UIObject.UIObjectType.Image);
        UIImage image_Left_shijian1 = (UIImage)m_uiPanel.GetObject("image_Left_shijian1", UIObject.UIObjectType.Image);
        UIImage text_Left_shijian = (UIImage)m_uiPanel.GetObject("image_Left_Info_t", UIObject.UIObjectType.Image);
        image_Left_Info_6.SetVisible(!beforeBool);
        image_Left_shijian0.SetVisible(!beforeBool);
        image_Left_shijian1.SetVisible(!beforeBool);
        text_Left_shijian.SetVisible(!beforeBool);

        UIText overGetWord = (UIText)m_uiPanel.GetObject("text_Left_Get", UIObject.UIObjectType.Text);
        UIText overBuyWord = (UIText)m_uiPanel.GetObject("text_Left_Buy", UIObject.UIObjectType.Text);
        UIText overGetWord_right = (UIText)m_uiPanel.GetObject("text_Right_Get", UIObject.UIObjectType.Text);
        UIText overBuyWord_right = (UIText)m_uiPanel.GetObject("text_Right_Buy", UIObject.UIObjectType.Text);
        UIText contiueWord = (UIText)m_uiPanel.GetObject("text_Right_jicheng", UIObject.UIObjectType.Text);
        if (beforeBool)
        {
            overGetWord.SetVisible(false);
            overBuyWord.SetVisible(true);
        }
        else
        {
            overGetWord.SetVisible(true);
            overBuyWord.SetVisible(false);
        }
    }
    /// <summary>
    /// Right-card counterpart of buyBool_Left, without an info 6 toggle; callers that need another
    /// look adjust images after calling it.
    /// </summary>
    private void buyBool_Right(bool beforeBool)
    {
        UIImage image_Right_Info_1 = (UIImage)m_uiPanel.GetObject("image_Right_Info_1", UIObject.UIObjectType.Image);
        UIImage image_Right_Info_4 = (UIImage)m_uiPanel.GetObject("image_Right_Info_4", UIObject.UIObjectType.Image);
        UIImage image_Right_Info_5 = (UIImage)m_uiPanel.GetObject("image_Right_Info_5", UIObject.UIObjectType.Image);
        image_Right_Info_1.SetVisible(beforeBool);
        image_Right_Info_4.SetVisible(beforeBool);
        image_Right_Info_5.SetVisible(beforeBool);

        UIImage image_Right_shijian0 = (UIImage)m_uiPanel.GetObject("image_Right_shijian0", UIObject.UIObjectType.Image);
        UIImage image_Right_shijian1 = (UIImage)m_uiPanel.GetObject("image_Right_shijian1", UIObject.UIObjectType.Image);
        UIImage text_Right_shijian = (UIImage)m_uiPanel.GetObject("image_Right_Info_t", UIObject.UIObjectType.Image);
        image_Right_shijian0.SetVisible(!beforeBool);
        image_Right_shijian1.SetVisible(!beforeBool);
        text_Right_shijian.SetVisible(!beforeBool);

        UIText overGetWord = (UIText)m_uiPanel.GetObject("text_Left_Get", UIObject.UIObjectType.Text);
        UIText overBuyWord = (UIText)m_uiPanel.GetObject("text_Left_Buy", UIObject.UIObjectType.Text);
        UIText overGetWord_right = (UIText)m_uiPanel.GetObject("text_Right_Get", UIObject.UIObjectType.Text);
        UIText overBuyWord_right = (UIText)m_uiPanel.GetObject("text_Right_Buy", UIObject.UIObjectType.Text);
        UIText contiueWord = (UIText)m_uiPanel.GetObject("text_Right_jicheng", UIObject.UIObjectType.Text);
        if (beforeBool)
        {
            overGetWord_right.SetVisible(false);
            overBuyWord_right.SetVisible(true);
        }
        else
        {
            overGetWord_right.SetVisible(true);
            overBuyWord_right.SetVisible(false);
        }
    }

    /// <summary>
    /// Rebuilds both cards from a non-null list of card entries. An empty list leaves both cards in
    /// the buy layout from setAllBtnFalse and hides the red dot.
    /// </summary>
    internal void dealYueKaData(List<YueKaZhouKa> list_Yueka)
    {
        // Cleared first so only this pass's entries decide the red dot.
        m_red_bool = false;

        m_image_Right_Jihuo.SetVisible(false);
        UIText overGetWord = (UIText)m_uiPanel.GetObject("text_Left_Get", UIObject.UIObjectType.Text);
        UIText overBuyWord = (UIText)m_uiPanel.GetObject("text_Left_Buy", UIObject.UIObjectType.Text);
        UIText overGetWord_right = (UIText)m_uiPanel.GetObject("text_Right_Get", UIObject.UIObjectType.Text);
        UIText overBuyWord_right = (UIText)m_uiPanel.GetObject("text_Right_Buy", UIObject.UIObjectType.Text);
        UIText contiueWord = (UIText)m_uiPanel.GetObject("text_Right_jicheng", UIObject.UIObjectType.Text);
        // These four words are shown first. setAllBtnFalse then hides the two get words again
        // through buyBool_Left and buyBool_Right, leaving only the buy words visible.
        overGetWord.SetVisible(true);
        overBuyWord.SetVisible(true);
        overGetWord_right.SetVisible(true);
        overBuyWord_right.SetVisible(true);
        contiueWord.SetVisible(false);
        setAllBtnFalse();
        // Every entry passes through both the left chain and the right chain. The left chain
        // matches only enctype 2, so an enctype 3 entry ends in the left else and logs; the
        // reverse holds on the right. If two entries share an enctype, the later one decides the
        // card.
        for (int i = 0; i < list_Yueka.Count; i++)
        {
            // Left card, first match wins: left > 0 with get 0 is claimable, get 1 is claimed
            // whatever left is, and left 0 is not bought. A left above 0 with any other get value
            // reaches the final else.
            if ((list_Yueka[i].enctype == 2) && (list_Yueka[i].left > 0) && (list_Yueka[i].get == 0))//没领取
            {
                m_red_bool = true;

                m_button_Left_Get.SetVisible(true);
                m_button_Left_Buy.SetVisible(false);
                m_text_Left_Buy.SetVisible(false);
                m_text_Left_Get.SetVisible(true);

                int i_left = list_Yueka[i].left;
                //赋值
                m_text_Left_Info_3.SetText(string.Format(StringManager.GetString("YUEKA_2"), i_left));
                // Two digit images show left: left 15 gives tens 1 and units 5, loading
                // "yueka_shuzi1" and "yueka_shuzi5". A value of 100 or more gives a tens value
                // above 9, for example 123 loads "yueka_shuzi12".
                int i_left_shijichu = i_left / 10;
                int i_left_shijiyu = i_left % 10;
                //载入资源
                m_image_Left_shijian0.Load("yueka_shuzi" + i_left_shijichu);
                m_image_Left_shijian1.Load("yueka_shuzi" + i_left_shijiyu);
                m_image_Left_shijian0.SetVisible(true);
                m_image_Left_shijian1.SetVisible(true);
                // buyBool_Left(false) runs after the digits are loaded and keeps them visible,
                // along with the get word and info 6.
                buyBool_Left(false);
            }
            else if ((list_Yueka[i].enctype == 2) && (list_Yueka[i].get == 1))//已领取
            {
                // Claimed: the claimed marks are shown and the buy button hidden; the claim button
                // stays hidden from setAllBtnFalse.
                m_text_Left_Over.SetVisible(true);
                m_image_Left_Over.SetVisible(true);

                m_button_Left_Buy.SetVisible(false);
                m_text_Left_Buy.SetVisible(false);
                m_text_Left_Get.SetVisible(false);

                int i_left = list_Yueka[i].left;
                //赋值
                m_text_Left_Info_3.SetText(string.Format(StringManager.GetString("YUEKA_2"), i_left));
                int i_left_shijichu = i_left / 10;
                int i_left_shijiyu = i_left % 10;
                //载入资源
                m_image_Left_shijian0.Load("yueka_shuzi" + i_left_shijichu);
                m_image_Left_shijian1.Load("yueka_shuzi" + i_left_shijiyu);
                m_image_Left_shijian0.SetVisible(true);
                m_image_Left_shijian1.SetVisible(true);
                buyBool_Left(false);

                // The claimed layout then hides both left words, so neither the buy label nor the
                // get label is shown.
                overGetWord.SetVisible(false);
                overBuyWord.SetVisible(false);
            }
            else if ((list_Yueka[i].enctype == 2) && (list_Yueka[i].left == 0))//未购买
            {
                // Not bought: keeps the buy layout, puts YUEKA_1 in place of the day count and
                // hides the digit images.
                m_button_Left_Buy.SetVisible(true);
                m_text_Left_Buy.SetVisible(true);
                m_text_Left_Get.SetVisible(false);

                //赋值
                m_text_Left_Info_3.SetText(StringManager.GetString("YUEKA_1"));
                m_image_Left_shijian0.SetVisible(false);
                m_image_Left_shijian1.SetVisible(false);

                //载入资源
                buyBool_Left(true);
            }
            else
            {
                Debug.Log("Left error");
            }

            // Right card: left 2 with get 0 is claimable, left 2 with get 1 is claimed, and left 1
            // and left 0 are two different buy layouts. Any other left value, or left 2 with
            // another get value, reaches the final else.
            if ((list_Yueka[i].enctype == 3) && (list_Yueka[i].left == 2) && (list_Yueka[i].get == 0))//没领取
            {
                m_red_bool = true;

                m_button_Right_Get.SetVisible(true);
                m_button_Right_Buy.SetVisible(false);
                m_text_Right_Buy.SetVisible(false);
                m_text_Right_Get.SetVisible(true);

                int i_left = list_Yueka[i].left;
                //赋值
                m_text_Right_Info_3.SetText(string.Format(StringManager.GetString("YUEKA_2"), i_left));
                int i_left_shijichu = i_left / 10;
                int i_left_shijiyu = i_left % 10;
                //载入资源
                m_image_Right_shijian0.Load("yueka_chixu");
                // The right card loads fixed images instead of digits; the count only goes into
                // the YUEKA_2 text.
                m_image_Right_shijian1.Load("yk_yongjiu");
                m_image_Right_shijian0.SetVisible(true);
                buyBool_Right(false);
                // m_image_Right_shijian1 is hidden after buyBool_Right(false) made it visible, and
                // m_image_Right_shijian1Over takes its place.
                m_image_Right_shijian1.SetVisible(false);
                m_image_Right_shijian1Over.SetVisible(true);
            }
            else if ((list_Yueka[i].enctype == 3) && (list_Yueka[i].left == 2) && (list_Yueka[i].get == 1))//已领取
            {
                // Claimed: the claimed marks are shown and the buy button hidden; the same image
                // swap as the claimable case follows.
                m_text_Right_Over.SetVisible(true);
                m_image_Right_Over.SetVisible(true);

                m_button_Right_Buy.SetVisible(false);
                m_text_Right_Buy.SetVisible(false);
                m_text_Right_Get.SetVisible(false);

                int i_left = list_Yueka[i].left;
                //赋值
                m_text_Right_Info_3.SetText(string.Format(StringManager.GetString("YUEKA_2"), i_left));
                int i_left_shijichu = i_left / 10;
                int i_left_shijiyu = i_left % 10;
                //载入资源
                m_image_Right_shijian0.Load("yueka_chixu");
                m_image_Right_shijian1.Load("yk_yongjiu");
                m_image_Right_shijian0.SetVisible(true);
                m_image_Right_shijian1.SetVisible(true);
                buyBool_Right(false);
                m_image_Right_shijian1.SetVisible(false);
                m_image_Right_shijian1Over.SetVisible(true);

                // As on the left, the claimed layout hides both right words and the
                // text_Right_jicheng word.
                overGetWord_right.SetVisible(false);
                overBuyWord_right.SetVisible(false);
                contiueWord.SetVisible(false);

            }
            else if ((list_Yueka[i].enctype == 3) && (list_Yueka[i].left == 1))//未购买
            {
                m_button_Right_Buy.SetVisible(true);
                m_text_Right_Buy.SetVisible(true);
                m_text_Right_Get.SetVisible(false);

                //赋值
                m_text_Right_Info_3.SetText(StringManager.GetString("YUEKA_1"));

                //载入资源
                m_image_Right_shijian0.Load("yk_yongjiuyueka");
                m_image_Right_shijian0.SetVisible(true);
                m_image_Right_shijian1.SetVisible(false);
                // Info 4 and 5 are hidden and also moved to 100000,100000, because
                // buyBool_Right(true) below sets them visible again; off-screen they stay out of
                // view. The position is kept across later dealYueKaData passes.
                UIImage image_Right_Info_4 = (UIImage)m_uiPanel.GetObject("image_Right_Info_4", UIObject.UIObjectType.Image);
                UIImage image_Right_Info_5 = (UIImage)m_uiPanel.GetObject("image_Right_Info_5", UIObject.UIObjectType.Image);
                image_Right_Info_4.SetVisible(false);
                image_Right_Info_5.SetVisible(false);
                image_Right_Info_4.SetPosition(100000,100000);
                image_Right_Info_5.SetPosition(100000, 100000);
                m_image_Right_Jihuo.SetVisible(true);
                buyBool_Right(true);
                // After buyBool_Right(true) shows the buy word, it is hidden again and the
                // text_Right_jicheng word is shown in its place.
                overBuyWord_right.SetVisible(false);
                contiueWord.SetVisible(true);

                UIImage text_Right_Jihutiyan = (UIImage)m_uiPanel.GetObject("image_Right_Info_6",UIObject.UIObjectType.Image);
                text_Right_Jihutiyan.SetVisible(true);
                UIImage image_Right_Info_2 = (UIImage)m_uiPanel.GetObject("image_Right_Info_2",UIObject.UIObjectType.Image);
                // Info 2 is hidden and info 1 is reloaded with another picture. buyBool_Right
                // toggles only visibility and never touches info 2, so both changes remain on
                // later passes.
                image_Right_Info_2.SetVisible(false);
                UIImage image_Right_Info_1 = (UIImage)m_uiPanel.GetObject("image_Right_Info_1",UIObject.UIObjectType.Image);
                image_Right_Info_1.Load("yueka_lijihuode280");
            }
            else if ((list_Yueka[i].enctype == 3) && (list_Yueka[i].left == 0))//未购买
            {
                // Plain buy layout for the right card, the same shape as the left card's left == 0
                // case.
                m_button_Right_Buy.SetVisible(true);
                m_text_Right_Buy.SetVisible(true);
                m_text_Right_Get.SetVisible(false);

                //赋值
                m_text_Right_Info_3.SetText(StringManager.GetString("YUEKA_1"));
                m_image_Right_shijian0.SetVisible(false);
                m_image_Right_shijian1.SetVisible(false);

                //载入资源
                buyBool_Right(true);
            }
            else
            {
                Debug.Log("Right error");
            }

        }


        // Shows the outside red dot when any card was claimable in this pass and hides it
        // otherwise.
        judgeRed(m_red_bool);
    }



    private void OnBtnYueKaGo()
    {
        // Both cards use the same purchase path; nothing here says which card is being bought.
        PayManager.RequestItemList();
    }

    private void OnBtnYueKaGet(byte type_Enc)
    {
        // Maps the button code to the server's card type: 2 sends enctype 2 and 1 sends enctype 3;
        // any other value sends nothing.
        if (type_Enc == 2)
        {
            CS_ActivityYueKaGetEnc cs_yuekaGetEnc = new CS_ActivityYueKaGetEnc();
            cs_yuekaGetEnc.enctype = 2;
            Network.Send(cs_yuekaGetEnc);
        }
        else if (type_Enc == 1)
        {
            CS_ActivityYueKaGetEnc cs_yueKaGetBao = new CS_ActivityYueKaGetEnc();
            cs_yueKaGetBao.enctype = 3;
            Network.Send(cs_yueKaGetBao);
        }
    }

    private void OnUpdateGetYueka(GaldevioPacket p)
    {
        Debug.Log("OnUpdateActivityData");
        SC_ActivityYueKaGetEnc cs_yuekaGet = new SC_ActivityYueKaGetEnc(p);
        if (cs_yuekaGet == null)
        {
            Debug.Log("SC_ActivityYueKaGetEnc data == null");
            return;
        }

        byte get_type = cs_yuekaGet.enctype;
        uint num  = cs_yuekaGet.unbind;

        uint nItemID = 0;
        uint nItemType = 0;
        uint unbind = num;

        {
            // The popup lists item 50002 of type 51 for either card type; only the count comes
            // from the packet's unbind field.
            nItemID = 50002;
            nItemType = 51;
            unbind = num;
        }

        // The single entry is wrapped in a list because UIGetRewards.ShowResult takes a list.
        UIGetRewards.RewardInfo rewardInfo = new UIGetRewards.RewardInfo();
        rewardInfo.id = nItemID;
        rewardInfo.num = unbind;
        rewardInfo.itemtype = (byte)nItemType;
        List<UIGetRewards.RewardInfo> infoList = new List<UIGetRewards.RewardInfo>();
        infoList.Add(rewardInfo);
        UIGetRewards.ShowResult(infoList);
    }



    /// <summary>
    /// Does nothing; the cards change only through dealYueKaData.
    /// </summary>
    internal override void OnUpdate()
    {

    }

    protected override void OnDestroy()
    {
        // Destroys the panel along with every widget looked up in OnCreate.
        m_uiPanel.Destroy();
    }



}

/*
 * Runs a ZhanBu draw screen for one camp. OnCreate registers handlers for two server replies,
 * builds the panel and a card prefab in the UI scene, and asks the server for the opening state.
 * GetInitMsg stores the camp, remaining tries, lucky score and refresh countdown and fills the
 * texts. GetZhanBuResultMsg stores a draw result and starts a one-second delay, which OnUpdate
 * counts down before ShowResult shows a tip for one item or opens UIShopZhanBuResult2 for several.
 * OnUpdate also hides parts of the background once it loads, paints partner icons onto the card
 * faces once the prefab is ready, spins the cards and counts down the refresh time. Clearing
 * m_bSetIcon makes the faces be repainted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class UIShopPartnerGet2 : IGameUI<UIShopPartnerGet2>
{
    private UIPanel m_uiPanel = null;

    private UIText m_txtMoney = null;
    private UIText m_txtXingYun = null;
    private UIText m_txtRefreshTime = null;
    private UIText m_txtTips = null;
    private UIText m_txtReturnMoney = null;
    private UIText m_txtLeftTime = null;

    private UIText m_txtCost1 = null;
    private UIText m_txtCost10 = null;

    private UIImage m_imageXingYun = null;
    private UIProgress m_progXingYun = null;

    private UIText m_txtNum1 = null;
    private UIButton m_btnNum1 = null;
    private UIButton m_btnNum10 = null;

    private UIIcon[] m_iconPartner = new UIIcon[8];

    private IRenderInstance m_objCard = null;
    private GameObject m_objRotate = null;
    private Vector3 m_vCardPos = new Vector3(0f, 0.25f, 0f);
    private Vector3 m_vRotate = Vector3.zero;

    private SC_ZhanBu m_dataResult = null;

    private double m_fCDTime = 0;
    private float m_fDelayTime = 1f;

    private uint m_nCampType = 0;
    private uint m_nLeftTime = 0;

    private uint m_nCurLucky = 0;
    private uint m_nMaxLucky = 0;

    private bool m_bHide = false;
    private bool m_bSetIcon = false;
    private bool m_bGetResult = false;

    /// <summary>
    /// 界面打开时调用
    /// </summary>
    protected override void OnCreate()
    {
        // Both reply handlers are registered before SendInitMsg is called at the end of this
        // method.
        Register((int)MsgDefine.GaldevioSeverMsgType.SC_OPENZHANBURET, GetInitMsg);
        Register((int)MsgDefine.GaldevioSeverMsgType.SC_ZHANBURET, GetZhanBuResultMsg);


        m_uiPanel = UIManager.CreatePanel("ui/uishoppartnerget2.xml");

        // The close button is fetched with 'as' and a null check, so a missing button is skipped.
        // The casts below have no such check.
        UIButton btnClose = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        if (btnClose != null)
        {
            btnClose.m_pCallBack = OnClickClose;
        }

        m_txtMoney = (UIText)m_uiPanel.GetObject("txt_diamond_num", UIObject.UIObjectType.Text);
        m_txtXingYun = (UIText)m_uiPanel.GetObject("txtexp", UIObject.UIObjectType.Text);
        m_txtRefreshTime = (UIText)m_uiPanel.GetObject("txt_refresh_time", UIObject.UIObjectType.Text);
        m_txtTips = (UIText)m_uiPanel.GetObject("txt_tips", UIObject.UIObjectType.Text);
        m_txtLeftTime = (UIText)m_uiPanel.GetObject("txt_left_times", UIObject.UIObjectType.Text);

        m_txtCost1 = (UIText)m_uiPanel.GetObject("txt_diamon_one", UIObject.UIObjectType.Text);
        m_txtCost10 = (UIText)m_uiPanel.GetObject("txt_diamond_ten", UIObject.UIObjectType.Text);

        m_txtNum1 = (UIText)m_uiPanel.GetObject("txt_get_one", UIObject.UIObjectType.Text);

        m_imageXingYun = (UIImage)m_uiPanel.GetObject("image_xingyun", UIObject.UIObjectType.Image);
        m_imageXingYun.m_pCallBack = OnClickXingYun;
        m_progXingYun = (UIProgress)m_uiPanel.GetObject("progressexp", UIObject.UIObjectType.Progress);

        m_btnNum1 = (UIButton)m_uiPanel.GetObject("btn_get_one", UIObject.UIObjectType.Button);
        m_btnNum10 = (UIButton)m_uiPanel.GetObject("btn_get_ten", UIObject.UIObjectType.Button);
        // Each button's closure passes its own count, 1 or 10, to OnClickZhanBu.
        m_btnNum1.m_pCallBack = delegate() { OnClickZhanBu(1); };
        m_btnNum10.m_pCallBack = delegate() { OnClickZhanBu(10); };
        

        // The mask rect's first two components are half the screen width and height, and the last
        // two are the screen width plus 400 and the height plus 200. ConvertMaskRadius derives the
        // radius from those four values.
        m_uiPanel.m_vMaskRect = new Vector4(UIManager.GetUIScreenWidth() / 2, UIManager.GetUIScreenHeight() / 2, UIManager.GetUIScreenWidth() + 400f, UIManager.GetUIScreenHeight() + 200);
        m_uiPanel.m_MaskRadius = UIObjectRender.ConvertMaskRadius(m_uiPanel.m_vMaskRect.x, m_uiPanel.m_vMaskRect.y, m_uiPanel.m_vMaskRect.z, m_uiPanel.m_vMaskRect.w);


        // The card instance is created at m_vCardPos but may not be loaded yet. SetSceneIcon
        // therefore waits for m_bComplete before touching it.
        m_objCard = ResourceManager.CreateInstance("prefab/ui_sence/ui_xinchoukatai_zhanbu.prefab.fab", ResourceManager.EParentType.UIScene, false, false, true, 0f);
        m_objCard.SetPosition(m_vCardPos);
        m_txtReturnMoney = (UIText)m_uiPanel.GetObject("txt_return_money", UIObject.UIObjectType.Text);
        // The returned-money text is formatted with the fixed value 10000.
        m_txtReturnMoney.SetText(string.Format(StringManager.GetString("SHOP_RETURN_MONEY"), 10000));

        // The diamond count is rewritten on each money-change event.
        RegEvent(EventManager.EventType.MoneyChange, OnMoneyChange);

        SendInitMsg();
    }

    /// <summary>
    /// 界面关闭时调用
    /// </summary>
    protected override void OnDestroy()
    {
        // The card instance is separate from the panel, so it is destroyed here along with it.
        if (m_objCard != null)
            m_objCard.Destroy();

        m_uiPanel.Destroy();
    }

    /// <summary>
    /// 关闭当前界面
    /// </summary>
    private void OnClickClose()
    {
        // Closing opens the UIShopPartner instance so the player returns to it.
        Close();
        IGameUI<UIShopPartner>.Instance(true);
    }

    /// <summary>
    /// 查看兑换
    /// </summary>
    private void OnClickXingYun()
    {
        // Opens the exchange view for the current camp. The flag is true only when the lucky score
        // equals its maximum exactly. CloseCallBack is passed so the card faces are repainted when
        // that panel closes.
        IGameUI<UIShopZhanBuResult1>.Instance(true, CloseCallBack).OpenExchange(m_nCampType, m_nCurLucky == m_nMaxLucky);
    }

    /// <summary>
    /// 开始占卜
    /// </summary>
    private void OnClickZhanBu(uint num)
    {
        // A count above the remaining tries shows a tip and sends nothing. For example, with 3
        // tries left, 10 is refused and 1 is sent.
        if (num > m_nLeftTime)
        {
            TipsManage.ShowTips(StringManager.GetString("SHOP_ZHANBU_NO_TIME"), 2f);
            return;
        }

        // The only callers pass 1 or 10, so the byte cast keeps the value.
        Network.Send(new CS_ZhanBu() { num = (byte)num });
    }

    internal override void OnUpdate()
    {
        // Both steps repeat every frame until they succeed and set their flag, because the
        // background and the card prefab may finish loading later.
        if (!m_bHide)
        {
            UpdateBackScene();
        }

        if (!m_bSetIcon)
        {
            SetSceneIcon();
        }

        // m_fDelayTime starts at 1 and loses each frame's delta time. The result is shown on the
        // first frame it drops below zero, about a second after the effect started.
        if (m_bGetResult)
        {
            m_fDelayTime -= Time.deltaTime;
            if (m_fDelayTime < 0f)
            {
                ShowResult();
                m_bGetResult = false;
            }
        }

        //Card Rotate
        if (m_bSetIcon && m_objRotate != null)
        {
            // Adds 1.3 degrees of Y rotation per frame, so the speed depends on frame rate. At 60
            // frames per second this is 78 degrees a second.
            m_vRotate.y += 1.3f;
            m_objRotate.transform.localRotation = Quaternion.Euler(m_vRotate);
        }

        //CD Time
        if (m_fCDTime > 0)
        {
            m_fCDTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_fCDTime > 0)
                m_txtRefreshTime.SetText(GameCommon.GetTimeStringByNum((int)m_fCDTime));
            else
                m_txtRefreshTime.SetText("");
        }

    }

    private void OnMoneyChange()
    {
        m_txtMoney.SetText(RoleInfo.m_uDiamond.ToString());
    }


    /// <summary>
    /// 发送消息请求初始化数据
    /// </summary>
    private void SendInitMsg()
    {
        CS_OpenZhanBu cs = new CS_OpenZhanBu();
        Network.Send(cs);
    }

    /// <summary>
    /// 接收初始化数据
    /// </summary>
    private void GetInitMsg(GaldevioPacket p)
    {
        // Every stored value below comes from this reply, and the texts that follow are filled
        // from them.
        SC_OpenZhanBu rev = new SC_OpenZhanBu(p);

        m_fCDTime = rev.camptime;
        m_nCampType = rev.camp;
        m_nLeftTime = rev.lefttimes;
        m_nCurLucky = rev.luckyscore;
        m_nMaxLucky = rev.luckyscoremax;

        m_txtLeftTime.SetText(string.Format(StringManager.GetString("SHOP_ZHANBU_LEFT_TIMES"), m_nLeftTime));
        m_txtMoney.SetText(RoleInfo.m_uDiamond.ToString());

        // Lucky progress is the current score over the maximum. For example, 30 of 120 gives 0.25.
        // A maximum of 0 makes the float division give NaN or infinity.
        float fRate = m_nCurLucky / (float)m_nMaxLucky;
        m_progXingYun.SetValue(fRate);
        m_txtXingYun.SetText(StringManager.GetString("SHOP_ZHANBU_LUCKY") + ":" + rev.luckyscore + "/" + rev.luckyscoremax);

        m_txtCost1.SetText(rev.oncecost.ToString());
        m_txtCost10.SetText(rev.tencost.ToString());
        // With free tries left, the single-draw label reads free and its cost text and money image
        // are hidden. Otherwise the paid label and the cost are shown.
        m_txtNum1.SetText(rev.freetimes > 0 ? StringManager.GetString("SHOP_ZHANBU_FREE") : StringManager.GetString("SHOP_ZHANBU_ONE"));
        m_txtCost1.SetVisible(rev.freetimes == 0);
        m_uiPanel.SetObjectVisible("image_money_one", rev.freetimes == 0);

        // ShowTips filters the static ZhanBu tables by the camp just stored, so it runs after
        // m_nCampType is set. Clearing m_bSetIcon makes OnUpdate repaint the cards for this camp.
        ShowItems();
        ShowTips();
        m_bSetIcon = false;

    }

    /// <summary>
    /// 接收占卜结果信息
    /// </summary>
    private void GetZhanBuResultMsg(GaldevioPacket p)
    {
        SC_ZhanBu rev = new SC_ZhanBu(p);
        // The result is kept until ShowResult runs after the delay. A second result before then
        // replaces the first and restarts the delay at 1 second.
        m_dataResult = rev;


        EffectManager.PlayEffect(35, m_vCardPos, m_vCardPos);
        m_bGetResult = true;
        m_fDelayTime = 1f;
    }

    private void ShowResult()
    {
        if (m_dataResult == null)
            return;

        // A single result becomes a tip with the item's coloured name and count. The single-draw
        // button is then switched back to its paid label with the cost shown.
        if (m_dataResult.retlist.Count == 1)
        {
            ItemCommodity.Config config = ItemCommodity.GetCommodity(m_dataResult.retlist[0].id);
            TipsManage.ShowTips(GameCommon.GetQualityColor(config.m_strName, config.m_uQuality) + "x" + m_dataResult.retlist[0].num, 2f);

            m_txtNum1.SetText(StringManager.GetString("SHOP_ZHANBU_ONE"));
            m_txtCost1.SetVisible(true);
            m_uiPanel.SetObjectVisible("image_money_one", true);
        }
        else
        {
            // Several results go to UIShopZhanBuResult2 with CloseCallBack, so the cards are
            // repainted when it closes.
            UIShopZhanBuResult2 ui = IGameUI<UIShopZhanBuResult2>.Instance(true, CloseCallBack);
            ui.ShowResult(m_dataResult.retlist);
        }

        // Clearing the result makes any further call return at the top.
        m_dataResult = null;
    }

    private void CloseCallBack()
    {
        m_bSetIcon = false;
    }

    private void ShowItems()
    {
        // Collects up to eight partners of the current camp, in table order, by taking each ZhanBu
        // item's compose target.
        List<Partner.Config> list = new List<Partner.Config>();
        for (int i = 0; i < ZhanBu.m_ZhanBuItemList.Count; ++i)
        {
            ItemCommodity.Config config = ItemCommodity.GetCommodity(ZhanBu.m_ZhanBuItemList[i].m_nItemID);
            if (config != null)
            {
                Partner.Config PartnerConfig = Partner.GetPartnerItem(config.m_uComposeTarget);
                if (PartnerConfig != null && PartnerConfig.m_uCampType == m_nCampType)
                {
                    list.Add(PartnerConfig);
                    if (list.Count == 8)
                        break;
                }
            }
        }
    }

    private void ShowTips()
    {
        // Takes the two item IDs of the first exchange entry for this camp. Both must resolve to
        // partners for the tip to be set; otherwise the previous tip text stays.
        uint[] items = new uint[2];
        for (int i = 0; i < ZhanBu.m_ZhanBuExchangeList.Count; ++i)
        {
            if (ZhanBu.m_ZhanBuExchangeList[i].m_nCampType == m_nCampType)
            {
                items = ZhanBu.m_ZhanBuExchangeList[i].m_nItemList;
                break;
            }
        }

        Partner.Config config1 = Partner.GetPartnerItem(items[0]);
        Partner.Config config2 = Partner.GetPartnerItem(items[1]);

        if (config1 != null && config2 != null)
        {
            string str = string.Format(StringManager.GetString("SHOP_ZHANBU_TIPS"), GameCommon.GetQualityColor(config1.m_strName, config1.m_uQuality), GameCommon.GetQualityColor(config2.m_strName, config2.m_uQuality));
            m_txtTips.SetText(str);
        }
    }

    /*
     * 隐藏背景
     */
    private void UpdateBackScene()
    {
        // Runs only once the first background object has a render object. It hides children
        // ui_xinchoukatai_001 to _003, the nested ui_xinchoukatai_002 and the lights found under
        // the background, then sets m_bHide so it does not repeat.
        if (m_uiPanel.m_ListBGObject != null && m_uiPanel.m_ListBGObject[0].GetRenderObject() != null)
        {
            IRenderInstance back = m_uiPanel.m_ListBGObject[0];
            for (int i = 1; i < 4; ++i)
            {
                GameObject child = back.GetRenderObject().transform.FindChild("ui_xinchoukatai_00" + i).gameObject;
                if (child != null)
                {
                    child.SetActive(false);
                }
            }

            GameObject nestedChild = back.GetRenderObject().transform.FindChild("ui_xinchoukatai/ui_xinchoukatai_002").gameObject;
            nestedChild.SetActive(false);

            List<Light> listLight = new List<Light>();
            back.GetRenderObject().transform.GetComponentsInChildren<Light>(listLight);
            for (int i = 0; i < listLight.Count; ++i)
            {
                listLight[i].gameObject.SetActive(false);
            }

            m_bHide = true;
        }
    }

    /*
     * 设置卡牌正面
     */
    private void SetSceneIcon()
    {
        // Waits until the card prefab has finished loading. The partner list is then rebuilt as in
        // ShowItems: up to eight partners of the current camp, in table order.
        if (m_objCard.m_bComplete && m_objCard.GetRenderObject() != null)
        {
            List<Partner.Config> list = new List<Partner.Config>();
            for (int i = 0; i < ZhanBu.m_ZhanBuItemList.Count; ++i)
            {
                ItemCommodity.Config config = ItemCommodity.GetCommodity(ZhanBu.m_ZhanBuItemList[i].m_nItemID);
                if (config != null)
                {
                    Partner.Config PartnerConfig = Partner.GetPartnerItem(config.m_uComposeTarget);
                    if (PartnerConfig != null && PartnerConfig.m_uCampType == m_nCampType)
                    {
                        list.Add(PartnerConfig);
                        if (list.Count == 8)
                            break;
                    }
                }
            }

            // Reads list[i] for up to eight cards; cards beyond the camp's partner count are left as they are.
            for (int i = 0; i < 8 && i < list.Count; ++i)
            {
                // Cards are found by the paths card/card_0 to card/card_7 and paired with partners
                // by index.
                GameObject card = m_objCard.GetRenderObject().transform.FindChild("card/card_" + i).gameObject;
                if (card != null)
                {
                    Renderer renderer = card.renderer;

                    if (renderer != null)
                    {
                        // Reading renderer.material gives this card its own material instance, so
                        // each face can hold a different texture.
                        Material mat = renderer.material;
                        UIRender config = UIManager.GetRenderConfig(list[i].m_strIcon);
                        if (config != null)
                        {
                            // The icon's atlas texture is loaded on demand before it is assigned
                            // below.
                            if (config.m_pOwner.m_Texture == null)
                            {
                                config.m_pOwner.LoadTexture();
                            }

                            MeshFilter mf = card.GetComponent<MeshFilter>();
                            if (mf != null)
                            {
                                // mf.mesh likewise returns a mesh owned by this card, so the UV
                                // change affects only this face.
                                Mesh mesh = mf.mesh;
                                if (mesh != null)
                                {
                                    // The four UVs map the icon's atlas sub-rectangle onto the
                                    // card, with V flipped as 1 minus top or bottom. Vertex 0 gets
                                    // right-top, 1 gets left-bottom, 2 gets left-top and 3 gets
                                    // right-bottom. For example, with left 0.25, right 0.5, top 0
                                    // and bottom 0.25, vertex 0 gets (0.5, 1) and vertex 1 gets
                                    // (0.25, 0.75).
                                    Vector2[] meshuv = new Vector2[4];
                                    meshuv[0].x = config.m_rcUV.m_fRight;
                                    meshuv[0].y = 1f - config.m_rcUV.m_fTop;
                                    meshuv[1].x = config.m_rcUV.m_fLeft;
                                    meshuv[1].y = 1f - config.m_rcUV.m_fBottom;
                                    meshuv[3].x = config.m_rcUV.m_fRight;
                                    meshuv[3].y = 1f - config.m_rcUV.m_fBottom;
                                    meshuv[2].x = config.m_rcUV.m_fLeft;
                                    meshuv[2].y = 1f - config.m_rcUV.m_fTop;
                                    mesh.uv = meshuv;
                                }
                            }
                            mat.SetTexture("_MainTex", config.m_pOwner.m_Texture);
                        }
                    }
                }
            }

            // The 'card' parent is the object OnUpdate spins. m_bSetIcon is set even when some
            // cards had no icon config, so those cards are not retried until the flag is cleared
            // again.
            m_objRotate = m_objCard.GetRenderObject().transform.FindChild("card").gameObject;

            m_bSetIcon = true;
        }
    }

}

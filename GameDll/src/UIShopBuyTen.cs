/*
 * Reveals the results of a multi-item partner draw one slot at a time. ShowTenResult stores the
 * partner IDs and starts the reveal, and OnUpdate then fills the next slot each time m_fDelayTime
 * seconds pass. The results, the reveal index and the running flag are static, so they outlive the
 * window, and OnCreate redraws the slots already revealed if the window is rebuilt partway
 * through. A partner of quality 4 or higher pauses the reveal and opens UIShopPartnerShow, whose
 * close callback resumes it. Both the OK button and the end of the list reset the shared state.
 */
using UnityEngine;
using System.Collections.Generic;

class UIShopBuyTen : IGameUI<UIShopBuyTen>
{
    //UI资源
    UIPanel m_uiPanel = null;
    UIButton m_btnOK = null;
    UIText m_txtOk = null;
    UIText m_txtBtnOne = null;

    //顺序抽取
    UIIcon[] m_iconResults = new UIIcon[12];
    UIText[] m_txtResults = new UIText[12];
    UIObject3D[] m_effectResult = new UIObject3D[12];
    float m_fDelayTime = 0.5f;//每次显示延时
    float m_fTime = 0f;//时间计算

    //执行轮
    static List<uint> m_reultList = new List<uint>();//结果列表
    static int m_nShowIndex = 0;//轮到显示的下一个伙伴
    static bool m_bStartShow = false;//是否开始显示

    //加载UI
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uishopbuyten.xml");
        m_btnOK = (UIButton)m_uiPanel.GetObject("btn_ok", UIObject.UIObjectType.Button);
        m_txtOk = (UIText)m_uiPanel.GetObject("txt_ok", UIObject.UIObjectType.Text);
        m_btnOK.m_pCallBack = OnClickClose;
        m_btnOK.SetVisible(false);
        m_txtOk.SetVisible(false);
        m_txtBtnOne = (UIText)m_uiPanel.GetObject("txt_get_one", UIObject.UIObjectType.Text);

        for (int i = 0; i < 12; ++i)
        {
            m_iconResults[i] = (UIIcon)m_uiPanel.GetObject("icon_item" + i.ToString(), UIObject.UIObjectType.Icon);
            m_iconResults[i].SetVisible(false);
            m_txtResults[i] = (UIText)m_uiPanel.GetObject("txt_item" + i.ToString(), UIObject.UIObjectType.Text);
            m_txtResults[i].SetVisible(false);
            m_effectResult[i] = (UIObject3D)m_uiPanel.GetObject("effect_item" + i.ToString(), UIObject.UIObjectType.Object3D);

            // Only slots before m_nShowIndex are restored; high-quality results get their effect
            // back, but no sound plays and no show window opens.
            if (i < m_nShowIndex && i < m_reultList.Count)
            {
                Partner.Config pAttrItem = Partner.GetPartnerItem(m_reultList[i]);
                if (pAttrItem != null)
                {
                    m_iconResults[i].SetVisible(true);
                    m_iconResults[i].Load(pAttrItem.m_strIcon, pAttrItem.m_uQuality, Item.ItemType.Partner, 0);
                    m_txtResults[i].SetVisible(true);
                    m_txtResults[i].SetText(GameCommon.GetQualityColor(pAttrItem.m_strName, pAttrItem.m_uQuality));
                    if (pAttrItem.m_uQuality >= 4)
                        m_effectResult[i].LoadUIEffect(98, 0.0f);
                }
            }
        }
    }

    //释放UI
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
        ActivityManage.judgeGuYongHLRed();
    }

    //点击关闭button
    void OnClickClose()
    {
        m_reultList.Clear();
        m_nShowIndex = 0;
        m_bStartShow = false;
        IGameUI<UIShopBuyTen>.Close();
    }

    internal override void OnUpdate()
    {
        if (m_bStartShow)
        {
            m_fTime += GameRoot.m_fTimeSinceLastFrame;
            // With zero or one result, the OK button is shown at once, and an empty list also
            // stops the reveal.
            if (m_reultList.Count == 1 || m_reultList.Count == 0)
            {
                if (m_reultList.Count == 0)
                    m_bStartShow = false;
                m_btnOK.SetVisible(true);
                m_txtOk.SetVisible(true);
            }
            // One slot is revealed once more than m_fDelayTime has built up. At the default 0.5,
            // the first slot appears after just over 0.5 s and each next one about 0.5 s later.
            if (m_fTime > m_fDelayTime && m_reultList.Count > m_nShowIndex)
            {
                m_fTime = 0.0f;
                if (m_nShowIndex < m_reultList.Count)
                {
                    Partner.Config pAttrItem = Partner.GetPartnerItem(m_reultList[m_nShowIndex]);
                    if (pAttrItem != null)
                    {
                        m_iconResults[m_nShowIndex].SetVisible(true);
                        m_iconResults[m_nShowIndex].Load(pAttrItem.m_strIcon, pAttrItem.m_uQuality, Item.ItemType.Partner, 0);
                        m_txtResults[m_nShowIndex].SetVisible(true);
                        m_txtResults[m_nShowIndex].SetText(GameCommon.GetQualityColor(pAttrItem.m_strName, pAttrItem.m_uQuality));
                        m_effectResult[m_nShowIndex].LoadUIEffect(100, 0.0f);

                        // The index is advanced before pausing so that the same slot is not
                        // revealed again on resume, and the early return skips the end check while
                        // the show window is open.
                        if (pAttrItem.m_uQuality >= 4 && IGameUI<UIShopPartnerShow>.Instance(false) == null)
                        {
                            m_effectResult[m_nShowIndex].LoadUIEffect(98, 0.0f);
                            ++m_nShowIndex;
                            m_bStartShow = false;
                            IGameUI<UIShopPartnerShow>.Instance(true, CloseCallBack).ShowPartner(pAttrItem.m_uID, true);
                            return;
                        }
                        AudioManager.Play("audio/yinxiao_tishi1.wav.audio", false);
                    }
                }
                ++m_nShowIndex;
            }
                
            // After the last slot, the OK button appears and the shared state is reset; the Clear
            // also empties the list that was passed to ShowTenResult.
            if(m_nShowIndex >= m_reultList.Count)
            {
                //btn显示
                m_btnOK.SetVisible(true);
                m_txtOk.SetVisible(true);
                m_bStartShow = false;
                m_nShowIndex = 0;
                m_reultList.Clear();
            }
        }
    }

    void CloseCallBack()
    {
        // Resumes the reveal after the partner show window closes; time did not build up while
        // paused, because OnUpdate does nothing while m_bStartShow is false.
        m_bStartShow = true;
    }

    //抽10个结果
    internal void ShowTenResult(List<uint> reultList)
    {
        // The caller's list object is stored, not a copy of it, so later clearing affects the
        // caller's list too.
        m_reultList = reultList;
        m_bStartShow = true;
        if(ActivityManage.m_InSuperDiscount_Bool)
            ShopManager.UpdateStore(0);
    }
}

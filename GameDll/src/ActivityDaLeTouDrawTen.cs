/*
 * Shows a ten-draw result panel with twelve fixed reward slots. Each slot has an icon, a count, a
 * name, a highlight effect and a marker image, and all of them start hidden. ShowTenResult fills
 * the slots by list position: it looks up each reward's item config and reveals the parts of that
 * slot. It turns on the effect when the reward id appears in the ActivityDaLeTou instance's
 * m_IdRecordList. Tapping a filled icon opens the item info layer, and the OK button closes the
 * panel.
 */
using UnityEngine;
using System.Collections.Generic;

class ActivityDaLeTouDrawTen : IGameUI<ActivityDaLeTouDrawTen>
{
    //界面相关
    private UIPanel m_uiPanel = null;
    private UIButton m_btnOK = null;
    private UIText m_txtOk = null;
    private UIText m_txtBtnOne = null;

    private UIObject3D[] m_effectResult = new UIObject3D[12];
    private float m_fDelayTime = 0.5f;
    private float m_fTime = 0;
    private List<UIIcon> m_iconResults = new List<UIIcon>();
    private List<UIText> m_txtResults = new List<UIText>();
    private List<UIText> m_txtNames = new List<UIText>();
    private List<UIObject3D> m_effectItem = new List<UIObject3D>();
    private List<UIImage> m_image_jifenjlList = new List<UIImage>();

    //-----------------
    private static List<uint> m_reultList = new List<uint>();
    private static int m_nShowIndex = 0;
    private static bool m_bStartShow = false;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiDaLeTouAwardTen.xml");

        m_btnOK = (UIButton)m_uiPanel.GetObject("btn_ok", UIObject.UIObjectType.Button);
        m_txtOk = (UIText)m_uiPanel.GetObject("txt_ok", UIObject.UIObjectType.Text);
        m_btnOK.m_pCallBack = OnClickClose;
        m_btnOK.SetVisible(true);
        m_txtOk.SetVisible(true);

        m_txtBtnOne = (UIText)m_uiPanel.GetObject("txt_get_one", UIObject.UIObjectType.Text);

        // Slots are found by name suffix 0–11 and kept in list order, and ShowTenResult indexes
        // these lists by reward position, so it expects at most twelve rewards.
        for (int i = 0; i < 12; i++)
        {
            UIIcon icon = (UIIcon)m_uiPanel.GetObject("icon_item"+i, UIObject.UIObjectType.Icon);
            icon.SetVisible(false);
            m_iconResults.Add(icon);

            UIText txtResult = (UIText)m_uiPanel.GetObject("txt_item" + i, UIObject.UIObjectType.Text);
            txtResult.SetVisible(false);
            m_txtResults.Add(txtResult);

            UIText txtName = (UIText)m_uiPanel.GetObject("txt_name" + i, UIObject.UIObjectType.Text);
            txtName.SetVisible(false);
            m_txtNames.Add(txtName);
            

            UIObject3D itemEffect = (UIObject3D)m_uiPanel.GetObject("effect_item" + i, UIObject.UIObjectType.Object3D);
            // The effect is loaded once here, and ShowTenResult later only toggles its visibility.
            itemEffect.LoadUIEffect(98, 0f);
            itemEffect.SetVisible(false);
            m_effectItem.Add(itemEffect);

            UIImage imageJifenjl = (UIImage)m_uiPanel.GetObject("image_jifenjl" + i, UIObject.UIObjectType.Image);
            imageJifenjl.SetVisible(false);
            m_image_jifenjlList.Add(imageJifenjl);
            

        }

    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    //------------------------------------------------------------

    private void OnClickClose()
    {
        IGameUI<ActivityDaLeTouDrawTen>.Close();

    }

    internal override void OnUpdate()
    {
    }

    private void CloseCallBack()
    {
        m_bStartShow = true;       
    }

    internal void ShowTenResult(List<OneReward> getRewardList)
    {         
        for (int i = 0; i < getRewardList.Count; i++)
        {
            uint rewardType  = getRewardList[i].RewardType;
            uint id      = getRewardList[i].defineid;
            uint num     = getRewardList[i].count;
            Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, id);

            // The marker depends only on extinfo being "1", so it can appear even when the item
            // lookup below returns null and the rest of the slot stays hidden.
            if (getRewardList[i].extinfo == "1")
            {
                m_image_jifenjlList[i].SetVisible(true);
            }

            if (rewardItem != null)
            {
                m_iconResults[i].LoadItem(rewardItem);
                // rewardItem is a new local on each pass, so each icon's delegate opens its own
                // reward and not the last one in the loop.
                m_iconResults[i].m_pCallBack = delegate { showAwardsInfo(rewardItem); };
                m_iconResults[i].SetVisible(true);
                // A count of 3 is shown as "x3".
                m_txtResults[i].SetText("x" + num.ToString());
                m_txtResults[i].SetVisible(true);
                m_txtNames[i].SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName);
                m_txtNames[i].SetVisible(true);

                // Each recorded id is compared, and a repeated match only sets the same effect
                // visible again.
                for (int j = 0; j < IGameUI<ActivityDaLeTou>.Instance(false).m_IdRecordList.Count; j++)
                {
                    if (IGameUI<ActivityDaLeTou>.Instance(false).m_IdRecordList[j] == id)
                    {
                        m_effectItem[i].SetVisible(true);
                    }
                }
            }
        }
    }

    private void showAwardsInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem, 0, 0);
    }
}

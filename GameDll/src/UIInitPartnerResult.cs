/*
 * Shows the result of getting a partner: its 3D model or effect, its name, camp and role, and a
 * grid of reward items. The public ShowResult only stores the data and arms a one-second timer.
 * OnUpdate counts the timer down and then calls the private ShowResult, which reveals the hidden
 * labels and fills the grid. While this window is open, UIInitPartner's add element is hidden, and
 * closing the window shows it again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class UIInitPartnerResult : IGameUI<UIInitPartnerResult>
{
    UIPanel m_uiPanel = null;
    UIObject3D m_objPartner = null;
    UIText m_txtTips = null;
    UIText m_txtName = null;
    UIText m_txtRoleType = null;
    UIImage m_imageCampType = null;
    UIImage m_imageJobTypeBG = null;
    UIList m_listResult = null;

    /// <summary>
    /// Reward entries to lay out, four to a line; replaced by the public ShowResult.
    /// </summary>
    List<RecycleItem> m_listResultData = new List<RecycleItem>();
    uint m_uPartnerID = 0;
    Vector3 m_vEffectPos = new Vector3(0f, 1f, 0f);

    /// <summary>
    /// Seconds left before the result appears; the countdown runs only while m_bStart is true.
    /// </summary>
    float m_fDelayTime = 1.0f;
    bool m_bStart = false;
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiinitpartner_result.xml");
        // m_SpaceCallBack is set to OnClickClose, so this panel callback closes the window.
        m_uiPanel.m_SpaceCallBack = OnClickClose;

        m_objPartner = m_uiPanel.GetObject("partner3d", UIObject.UIObjectType.Object3D) as UIObject3D;
        m_txtTips = m_uiPanel.GetObject("txt_tips", UIObject.UIObjectType.Text) as UIText;
        m_txtName = m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text) as UIText;
        m_txtRoleType = m_uiPanel.GetObject("role_type", UIObject.UIObjectType.Text) as UIText;
        m_imageCampType = m_uiPanel.GetObject("camp_type", UIObject.UIObjectType.Image) as UIImage;
        m_imageJobTypeBG = m_uiPanel.GetObject("job_type_bg", UIObject.UIObjectType.Image) as UIImage;
        m_listResult = m_uiPanel.GetObject("list_result", UIObject.UIObjectType.List) as UIList;

        // Every label starts hidden, and all of them are revealed together by ShowResult after the
        // delay.
        m_uiPanel.SetObjectVisible("txt_tips", false);
        m_uiPanel.SetObjectVisible("txt_name", false);
        m_uiPanel.SetObjectVisible("role_type", false);
        m_uiPanel.SetObjectVisible("camp_type", false);
        m_uiPanel.SetObjectVisible("job_type_bg", false);
        m_uiPanel.SetObjectVisible("txt_get_tips", false);
        UIInitPartner ui = IGameUI<UIInitPartner>.Instance(false);
        if (ui != null)
        {
            ui.SetAddVisible(false);
        }

        

    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate()
    {
        if (m_txtTips != null)
        {
            // Mathf.PingPong(Time.time, 1) fades the tips text from alpha 0 to 1 and back every
            // two seconds.
            m_txtTips.SetFontAlpha(Mathf.PingPong(Time.time, 1.0f));
        }

        if (m_bStart)
        {
            // Counts down by frame time. Once the value is below zero the result is shown, and
            // m_bStart is cleared so it is shown only once.
            m_fDelayTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_fDelayTime < 0.0f)
            {
                ShowResult();
                m_bStart = false;
            }
        }

    }
    void OnClickClose()
    {
        IGameUI<UIInitPartnerResult>.Close(false);

        UIInitPartner ui = IGameUI<UIInitPartner>.Instance(false);
        if (ui != null)
        {
            ui.SetAddVisible(true);
        }
    }

    internal void ShowResult(List<RecycleItem> listResult, uint uDefineID)
    {
        // m_fDelayTime is not reset here, so only the first call on an instance waits the full
        // second; a later call shows its result on the next frame.
        m_listResultData = listResult;
        m_uPartnerID = uDefineID;
        m_bStart = true;
    }
    void ShowResult()
    {
        m_uiPanel.SetObjectVisible("txt_tips", true);
        m_uiPanel.SetObjectVisible("txt_name", true);
        m_uiPanel.SetObjectVisible("role_type", true);
        m_uiPanel.SetObjectVisible("camp_type", true);
        m_uiPanel.SetObjectVisible("job_type_bg", true);
        m_uiPanel.SetObjectVisible("txt_get_tips", true);

        Partner.Config config = Partner.GetPartnerItem(m_uPartnerID);

        if (config != null)
        {
            // For three config ids, the 3D slot plays a UI effect at scale 1 with m_nAlignY 1
            // instead of loading a model. Every other partner loads m_uModelID with m_nAlignY 2.
            if (config.m_uID == 24511)
            {
                m_objPartner.SetScale(1f);
                m_objPartner.LoadUIEffect(85, 0f);
                m_objPartner.m_nAlignY = 1;
            }
            else if (config.m_uID == 24521)
            {
                m_objPartner.SetScale(1f);
                m_objPartner.LoadUIEffect(86, 0f);
                m_objPartner.m_nAlignY = 1;
            }
            else if (config.m_uID == 24531)
            {
                m_objPartner.SetScale(1f);
                m_objPartner.LoadUIEffect(87, 0f);
                m_objPartner.m_nAlignY = 1;
            }
            else
            {
                m_objPartner.Load(config.m_uModelID, false, 0);
                m_objPartner.m_nAlignY = 2;
            }

            // The name reads baseLevel, a space, then the partner name wrapped in its quality
            // colour.
            string strName = config.baseLevel + " " + GameCommon.GetQualityColor(config.m_strName, config.m_uQuality);
            m_txtName.SetText(strName);

            GameCommon.SetCampType(m_imageCampType, config.m_uCampType);

            GameCommon.SetRoleType(m_imageJobTypeBG, m_txtRoleType, config.m_uJobType);
        }

        // Four items per line, rounded up. Ten items give 10 / 4 = 2 with a remainder, so 3 lines;
        // eight items give exactly 2; an empty list adds no lines.
        int nLine = m_listResultData.Count % 4 == 0 ? m_listResultData.Count / 4 : m_listResultData.Count / 4 + 1;
        for (int i = 0; i < nLine; i++)
        {
            UIList.Element element = m_listResult.AddLine();
            for (int j = 0; j < 4; j++)
            {
                UIIcon Prop_Icon = element.m_Collection.GetObject("iconitem" + j, UIObject.UIObjectType.Icon) as UIIcon;
                UIText PropNum_Text = element.m_Collection.GetObject("txtnum" + j, UIObject.UIObjectType.Text) as UIText;
                UIText PropName_Text = element.m_Collection.GetObject("txtname" + j, UIObject.UIObjectType.Text) as UIText;

                // Slots past the end of the data hide their icon and clear their count text. With
                // 10 items, these are indexes 10 and 11 on the third line.
                if (i * 4 + j < m_listResultData.Count)
                {
                    RecycleItem recycleItem = m_listResultData[i * 4 + j];
                    // itemtype is cast to RewardManager.ERewardType, and the reward is looked up
                    // by that type and id.
                    Item.Config rewardConfig = RewardManager.GetRewardItem((RewardManager.ERewardType)recycleItem.itemtype, recycleItem.id);
                    Prop_Icon.LoadItem(rewardConfig, true);
                    PropNum_Text.SetText("x" + GameCommon.changeWan(recycleItem.num));

                    PropName_Text.SetText(GameCommon.GetQualityColor(rewardConfig.m_strName, rewardConfig.m_uQuality));
                }
                else
                {
                    Prop_Icon.SetVisible(false);
                    PropNum_Text.SetText("");
                }
            }
        }
        // Resizes the list after all lines are added, then sets the global UI click flag to true.
        m_listResult.AdjustSize();
        UIManager.m_bUIClickEnable = true;
    }
}

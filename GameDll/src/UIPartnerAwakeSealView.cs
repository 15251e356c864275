/*
 * Panel that lists up to six awakening seal lines for a partner. OnCreate must run first, because
 * ShowSeal uses the list it looks up. ShowSeal stores the partner id and awake level and rebuilds
 * the list. AwakeConfig entries are read in ascending key order, and entries whose attribute is
 * "maxhp+0" are skipped. Only entries for this partner id or the ids one below and one above are
 * kept, each with a color string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;

class UIPartnerAwakeSealView : IGameUI<UIPartnerAwakeSealView>
{
    private UIPanel   m_uiPanel = null;
    private UIList m_listView = null;

    private UInt32 m_nPartnerID     = 0;
    private UInt32 m_nAwakeLevelCur = 0;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uipartner_awake_seal_view.xml");
        // Pressing space closes the panel.
        m_uiPanel.m_SpaceCallBack = this.OnClickClose;

        m_listView = (UIList)m_uiPanel.GetObject("list_value", UIObject.UIObjectType.List);
        // Scrolling is turned off; AdjustSize later fits the list to its lines.
        m_listView.m_bRollEnable = false;
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }

    private void OnClickClose()
    {
        IGameUI<UIPartnerAwakeSealView>.Close();
    }

    internal void ShowSeal(UInt32 nDefindID, UInt32 nCurLevel)
    {
        m_nPartnerID = nDefindID;
        m_nAwakeLevelCur = nCurLevel;

        UpdateSealList();
    }

    private void UpdateSealList()
    {
        String[] seals = GetStageSeal(m_nPartnerID, m_nAwakeLevelCur);

        // Clearing first means repeated ShowSeal calls replace the lines instead of adding to
        // them.
        m_listView.Clear();

        for (int i = 0; i < seals.Length; i++)
        {
            // Slots past the number of accepted entries stay null and are skipped.
            if (!String.IsNullOrEmpty(seals[i]))
            {
                UIList.Element element = m_listView.AddLine();
                UIText txtValue = (UIText)element.m_Collection.GetObject("txt_value", UIObject.UIObjectType.Text);
                txtValue.SetText(seals[i]);
            }
        }
        m_listView.AdjustSize();
    }

    private String[] GetStageSeal(UInt32 nDefindID, UInt32 nLevel)
    {
        String[] seals=new String[6];

        UInt32 nCount = 0;

        // The keys are copied into an ArrayList and sorted, so seals are numbered in ascending key
        // order.
        ArrayList sortedPartner = new ArrayList(AwakeConfig.m_AwakeParamList.Keys);
        sortedPartner.Sort();
        foreach (UInt32 partID in sortedPartner)
        {
            AwakeConfig.AwakeParam param = (AwakeConfig.AwakeParam)AwakeConfig.m_AwakeParamList[partID];

            if (param.m_strAttrOther == "maxhp+0")
            {
                continue;
            }

            String strColor = "";

            // For the same partner, the active color applies only up to the current level. Id
            // minus one always gets the active color and id plus one always the other color. Any
            // other id keeps an empty color and is skipped.
            if (param.m_nDefinID == nDefindID)
                strColor = param.m_nLevel <= nLevel ? "#c7ef44c" : "#cffffff";
            else if (param.m_nDefinID == nDefindID - 1)
                strColor = "#c7ef44c";
            else if (param.m_nDefinID == nDefindID + 1)
                strColor = "#cffffff";

            if (strColor != "")
            {
                // For example, level 14 gives stage 2, level 2.
                UInt32 nStage = param.m_nLevel / 6;
                UInt32 nLevelTemp = param.m_nLevel % 6;
                String strStageAndLevel = String.Format(StringManager.GetString("STAGE_AND_LEVEL"), nStage, nLevelTemp);
                Partner.Config partConfig = Partner.GetPartnerItem(param.m_nDefinID);
                if (partConfig != null)
                {
                    strStageAndLevel = StringManager.GetString("PARTNER_QUALITY" + partConfig.m_uQuality) + strStageAndLevel;
                }
                // The seal number is nCount + 1, so it counts only accepted entries, not every
                // config entry.
                seals[nCount] = strColor + String.Format(StringManager.GetString("AWAKE_SEAL_ACTIVE"), strStageAndLevel, StringManager.GetString("AWAKE_SEAL") + (nCount + 1) + " " + param.m_strAttrOtherDesc);
                nCount++;
            }

            // The loop stops at six, the size of the seals array.
            if (nCount >= 6)
                break;
        }
        return seals;
    }
}

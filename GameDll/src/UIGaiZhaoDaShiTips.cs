/*
 * Shows a short-lived tip for a master rank. ShowMaster maps a type code from 1 to 5 to a config
 * key and a name-plate image, then looks up the rank entry for the given level. It fills either a
 * one-digit or a two-digit level layout, a condition line, and one list line per attribute value.
 * OnCreate must run first because it caches the panel objects that ShowMaster writes to. OnUpdate
 * closes the tip once m_fCloseTime drops below zero, and the space callback closes it sooner.
 */
using System;
using System.Collections.Generic;  
using UnityEngine;

#region UIGaiZhaoDaShiTips
internal class UIGaiZhaoDaShiTips : IGameUI<UIGaiZhaoDaShiTips> {

    private UIPanel m_uiPanel = null;
    private UIText m_txtCondition = null;
    private UIList m_listAttr = null;
    private UIImage m_imgMasterName0 = null;
    private UIImage m_imgMasterLevel0 = null;
    private UIImage m_imgMasterName1 = null;
    private UIImage m_imgMasterLevel1 = null;
    private UIImage m_imgMasterLevel2 = null;

    /// <summary>
    /// Seconds left before OnUpdate closes the tip. It is set only here and is only decremented, so
    /// calling ShowMaster again does not extend it.
    /// </summary>
    private float m_fCloseTime = 2.0f;

    #region IGameUI
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uigaizhaodashi_tips.xml");
        m_uiPanel.m_SpaceCallBack = OnButtonClose;
        m_txtCondition = m_uiPanel.GetObject("txt_condition", UIObject.UIObjectType.Text) as UIText;
        m_listAttr = m_uiPanel.GetObject("list_attr", UIObject.UIObjectType.List) as UIList;
        m_imgMasterName0 = m_uiPanel.GetObject("dashileixing0",UIObject.UIObjectType.Image) as UIImage;
        m_imgMasterLevel0 = m_uiPanel.GetObject("dengjigewei0", UIObject.UIObjectType.Image) as UIImage;

        m_imgMasterName1 = m_uiPanel.GetObject("dashileixing1", UIObject.UIObjectType.Image) as UIImage;
        m_imgMasterLevel1 = m_uiPanel.GetObject("dengjigewei1", UIObject.UIObjectType.Image) as UIImage;
        m_imgMasterLevel2 = m_uiPanel.GetObject("dengjishiwei1", UIObject.UIObjectType.Image) as UIImage;

        float fAdjust = 100.0f;

        // When Instance(false) returns null, every panel object moves 100 units right, with both
        // rect edges shifted so each width stays the same. The mesh is then rebuilt so the move
        // shows; otherwise the xml layout is kept.
        if (IGameUI<UIPartnerConfig>.Instance(false) == null)
        {
            for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; i++)
            {
                UIObject uiObj = m_uiPanel.m_ObjectCollection.m_ListObject[i];
                if (uiObj != null)
                {
                    uiObj.m_Rect.m_fLeft += fAdjust;
                    uiObj.m_Rect.m_fRight += fAdjust;
                }
            }
            UIMeshBuilder.AddBuildMesh(m_uiPanel);
        }
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate()
    {
        //Timer
        m_fCloseTime -= GameRoot.m_fTimeSinceLastFrame;
        if (m_fCloseTime < 0.0f)
        {
            Close();
        }
    }
    #endregion
    private void OnButtonClose()
    {
        Close();
    }

    internal void ShowMaster(uint nType, uint nLevel)
    {
        string masterType = "";
        // Types 1 to 5 select the key for GaiZhao.GetGaiZhaoByLevel; for any other value the key
        // stays empty and the lookup still runs.
        if (nType == 1)
            masterType = "equipQH";
        else if (nType == 2)
             masterType = "equipJL";
        else if (nType == 3)
             masterType = "fabaoQH";
        else if (nType == 4)
             masterType = "fabaoJL";
        else if (nType == 5)
             masterType = "xuemaiCC";

        GaiZhao.GaiZhaoItem gaizhaoItem = GaiZhao.GetGaiZhaoByLevel(masterType, nLevel);
        if (gaizhaoItem != null)
        {
            // Levels 10 and up show the objects ending in 1, which form the two-digit layout, and
            // hide those ending in 0; below 10 it is the reverse.
            bool bMax = nLevel >= 10;
            m_uiPanel.SetObjectVisible("dashileixing1", bMax);
            m_uiPanel.SetObjectVisible("dashi1", bMax);
            m_uiPanel.SetObjectVisible("dengjigewei1", bMax);
            m_uiPanel.SetObjectVisible("dengjishiwei1", bMax);
            m_uiPanel.SetObjectVisible("dacheng1", bMax);

            m_uiPanel.SetObjectVisible("dashileixing0", !bMax);
            m_uiPanel.SetObjectVisible("dashi0", !bMax);
            m_uiPanel.SetObjectVisible("dengjigewei0", !bMax);
            m_uiPanel.SetObjectVisible("dacheng0", !bMax);

            if (nLevel < 10)
            {
                m_imgMasterName0.Load(GetMasterNameRes(nType));
                m_imgMasterLevel0.Load("dsdc_wz_" + nLevel);
            }
            else
            {
                m_imgMasterName1.Load(GetMasterNameRes(nType));
                // The level is split into digit images: level 12 loads dsdc_wz_1 and dsdc_wz_2,
                // while level 7 in the branch above loads dsdc_wz_7.
                m_imgMasterLevel1.Load("dsdc_wz_" + nLevel / 10);
                m_imgMasterLevel2.Load("dsdc_wz_" + nLevel % 10);
            }
            
            // The format key ends in the type number, for example GAIZHAO_NEXT_CONDITION3 for type
            // 3, and m_uItemLevel fills its first placeholder.
            m_txtCondition.SetText(string.Format(
                StringManager.GetString("GAIZHAO_NEXT_CONDITION" + nType), gaizhaoItem.m_uItemLevel));
           
            // Each '|'-separated value in m_strValue becomes one list line. Type 5 formats it with
            // ChangePercentValue and the others use ChangeValue.
            var masterArr = gaizhaoItem.m_strValue.Split('|');
            for (int i = 0; i < masterArr.Length; i++)
            {
                UIList.Element ele = m_listAttr.AddLine(0, false, true);
                UIText txt = ele.m_Collection.GetObject("txt_attr", UIObject.UIObjectType.Text) as UIText;
                if (nType==5)
                    txt.SetText(GameCommon.GetQualityColor(2)+GameCommon.ChangePercentValue(masterArr[i]));
                else
                    txt.SetText(GameCommon.GetQualityColor(2) + GameCommon.ChangeValue(masterArr[i]));
            }
            m_listAttr.AdjustSize();
        }
    }

    private string GetMasterNameRes(uint nType)
    {
        string temp ="";
        if (nType == 1)
            temp =  "dsdc_wz_zbqh";
        else if (nType == 2)
            temp = "dsdc_wz_zbjl";
        else if (nType == 3)
            temp = "dsdc_wz_bwqh";
        else if (nType == 4)
            temp ="dsdc_wz_bwjl";
        else if (nType == 5)
            temp ="dsdc_wz_xm";
        return temp;
    }
}
#endregion    

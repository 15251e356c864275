/*
 * Shows a popup that lists the refining skills of a fabao or equipment item and highlights the
 * ones unlocked at the item's current refining level. OnCreate builds the panel and sends the
 * panel's space callback and the background pieces to OnClickClose. A caller then invokes one of
 * the two showItemInfo overloads to fill the list and the level text. OnUpdate pulses the continue
 * prompt every frame until Close tears the panel down.
 */
using Protocol;
using System.Collections.Generic;
using UnityEngine;

class ItemEquipJingLianSkill :IGameUI<ItemEquipJingLianSkill>
{
    protected override void OnCreate()
    {
        // 创建UI
        m_uiPanel = UIManager.CreatePanel("ui/itemequipjinglianskill.xml");
        // Closing goes through the static Close, so one OnClickClose serves both the panel
        // callback and the background pieces.
        m_uiPanel.m_SpaceCallBack = new UIManager.UICallBackDelegate(OnClickClose);
        m_uiPanel.m_bProcessEvent = true;

        if (m_uiPanel == null)
        {
            UnityEngine.Debug.Log("ui/itemequipjinglianskill.xml is error");
           return;
        }

        m_jixu = (UIText)m_uiPanel.GetObject("Jixu", UIObject.UIObjectType.Text);
        m_jixu.SetText(StringManager.GetString("AVOIDWARBUY_TIPS_CONTINU"));

        m_list = (UIList)m_uiPanel.GetObject("itemInfo", UIObject.UIObjectType.List);

        m_currLevel = (UIText)m_uiPanel.GetObject("jinglianlevel", UIObject.UIObjectType.Text);

        // 点击任意位置关闭界面
        string tmpstr = "";
        // Tries the pieces named common_dikuang0_1 through common_dikuang0_9 and skips any the
        // layout lacks, so a missing piece causes no error.
        for (int i = 1; i <= 9; i++)
        {
            tmpstr = "common_dikuang0_" + i.ToString();
            UIImage tmpimage = (UIImage)m_uiPanel.GetObject(tmpstr, UIObject.UIObjectType.Image);
            if (tmpimage != null)
            {
                tmpimage.m_pCallBack = OnClickClose;
            }
        }

    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        if (m_jixu != null)
        {
            // PingPong over game time makes the alpha rise from 0 to 1 and fall back every two
            // seconds; at Time.time 1.25 the alpha is 0.75.
            m_jixu.SetFontAlpha(UnityEngine.Mathf.PingPong(UnityEngine.Time.time, 1.0f));
        }
    }

    // 关闭按钮点击
    private void OnClickClose()
    {
        ItemEquipJingLianSkill.Close(false);
    }
    
    /// <summary>
    /// Fills the list for a fabao item and uses m_jingLianLevel1 as the unlock threshold for each
    /// skill.
    /// </summary>
    internal void showItemInfo(RoleItem.FabaoItem item)
    {
        uint tmpNow = item.m_uJLlevel;
        
        // Index i follows the config list, not the lines added, so a skill whose info is missing
        // still uses up its threshold slot.
        for (int i = 0; i < item.m_Config.m_jlskills.Count; i++)
        {
            ItemEquipJingLianSkillInfo info = ItemAllUpManage.getDataFormConfig(item.m_Config.m_jlskills[i]);

            if (info == null)
            {
                continue;
            }
            
            UIList.Element element = m_list.AddLine(0, false);
            if (element != null)
            {
                string sColor = "";
                // Only skills with a threshold entry can be highlighted. With current level 5 and
                // thresholds 3 and 6, the first skill gets the quality-6 color prefix and the
                // second stays plain, as does any skill past the array's end.
                if (i+1 <= ItemAllUpManage.m_jingLianLevel1.Length)
                {
                    if (ItemAllUpManage.m_jingLianLevel1[i] <= tmpNow)
                    {
                        sColor = GameCommon.GetQualityColor(6);
                    }
                }

                UIText txtname = (UIText)element.m_Collection.GetObject("name", UIObject.UIObjectType.Text);
                if (txtname != null)
                {
                    txtname.SetText(sColor + info.m_JingLianSkillInfoName);
                }

                UIText txtcontent = (UIText)element.m_Collection.GetObject("content", UIObject.UIObjectType.Text);
                if (txtcontent != null)
                {
                    txtcontent.SetText(sColor + info.m_JingLianSkillInfoDes);
                }
            }
        }

        // The level shown is the raw refining level, formatted into the localized template.
        string sLevel = string.Format(StringManager.GetString("JINGLIANSKILL_TIPS_0"), tmpNow);
        m_currLevel.SetText(sLevel);

        // Runs once, after every line has been added, so the list is sized to its final contents.
        m_list.AdjustSize();
    }
    
    /// <summary>
    /// Works like the fabao overload, except that the thresholds come from m_jingLianLevel.
    /// </summary>
    internal void showItemInfo(RoleItem.EquipItem item)
    {
        uint tmpNow = item.m_uJLlevel;
        
        for (int i = 0; i < item.m_Config.m_jlskills.Count; i++)
        {
            ItemEquipJingLianSkillInfo info = ItemAllUpManage.getDataFormConfig(item.m_Config.m_jlskills[i]);
            if (info == null)
            {
                continue;
            }

            UIList.Element element = m_list.AddLine(0, false);
            if (element != null)
            {
                string sColor = "";
                if (i+1 <= ItemAllUpManage.m_jingLianLevel.Length)
                {
                    if (ItemAllUpManage.m_jingLianLevel[i] <= tmpNow)
                    {
                        sColor = GameCommon.GetQualityColor(6);
                    }
                }

                UIText txtname = (UIText)element.m_Collection.GetObject("name", UIObject.UIObjectType.Text);
                if (txtname != null)
                {
                    txtname.SetText(sColor + info.m_JingLianSkillInfoName);
                }

                UIText txtcontent = (UIText)element.m_Collection.GetObject("content", UIObject.UIObjectType.Text);
                if (txtcontent != null)
                {
                    txtcontent.SetText(sColor + info.m_JingLianSkillInfoDes);
                }
            }
        }

        string sLevel = string.Format(StringManager.GetString("JINGLIANSKILL_TIPS_0"), tmpNow);
        m_currLevel.SetText(sLevel);

        m_list.AdjustSize();
    }

    //UI 相关 begin
    //UI 相关 begin
    private UIPanel m_uiPanel = null;

    private UIText m_jixu = null;

    private UIList m_list = null;

    private UIText m_currLevel = null;

    //UI 相关 end
    //UI 相关 end
}

/*
 * Shows one fight event: the boss model, its name, its combat power and a list of rewards and
 * buff, with buttons to fight, open the formation screen or close. ShowFight stores the event id
 * in m_nEventID. OnClickFight sends that id, and ReOpenCallBack uses it to rebuild this panel
 * after the formation screen closes.
 */
using System;
using UnityEngine;

class UISuiLuanExploreFight : IGameUI<UISuiLuanExploreFight>
{
    private UIPanel     m_uiPanel   = null;
    private UIList      m_listReward = null;
    private UIObject3D  m_objBoss    = null;
    private UIText      m_txtZDL     = null;
    private UIText      m_txtName    = null;

    /// <summary>
    /// Set by ShowFight even when the event lookup fails. OnClickFight and ReOpenCallBack both read
    /// it.
    /// </summary>
    private UInt32      m_nEventID   = 0;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uisuiluan_explore_fight.xml");
        // Button callbacks are wired by control name on the panel, not through button objects.
        m_uiPanel.SetCallBack("btn_close", OnClickClose);
        m_uiPanel.SetCallBack("btn_fight", OnClickFight);
        m_uiPanel.SetCallBack("btn_buzhen", OnClickBuZhen);

        m_listReward = (UIList)m_uiPanel.GetObject("list_reward");
        m_objBoss    = (UIObject3D)m_uiPanel.GetObject("obj_boss");
        m_txtZDL     = (UIText)m_uiPanel.GetObject("txt_zdl");
        m_txtName    = (UIText)m_uiPanel.GetObject("txt_name");
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }

    void OnClickClose()
    {
        Close();
    }

    void OnClickBuZhen()
    {
        // GameUIManager.Clear runs before UIBuZhen opens, and the close callback set next rebuilds
        // this panel afterwards.
        GameUIManager.Clear();

        UIBuZhen uiBuZhen = IGameUI<UIBuZhen>.Instance();
        uiBuZhen.m_pCloseCallback = ReOpenCallBack;
    }

    void ReOpenCallBack()
    {
        // The event id is read into a local before Clear and EnterSuiLuan run, then passed through
        // ShowFight to the instance that Instance() returns.
        uint nEventID = m_nEventID;

        // The flag is set before EnterSuiLuan is called.
        SuiLuanManager.m_bExploreBack = true;

        GameUIManager.Clear();
        SuiLuanManager.EnterSuiLuan();

        UISuiLuanExploreFight uiFight = IGameUI<UISuiLuanExploreFight>.Instance();
        uiFight.ShowFight(nEventID);
    }

    void OnClickFight()
    {
        // Sends the fight request for the stored event. This method does not close the panel.
        SuiLuanManager.SendTSXYBattleMsg(m_nEventID);
    }

    internal void ShowFight(uint nID)
    {
        m_nEventID = nID;
        TSXYfightEvent QiXiBattle = SuiLuanManager.GetTSXYBattleEvent(nID);

        // An id with no event leaves the model, texts and list from before untouched.
        if (QiXiBattle != null)
        {
            m_objBoss.Load(QiXiBattle.mouleId, false);
            // The name always uses the colour for quality 5.
            m_txtName.SetText(GameCommon.GetQualityColor(QiXiBattle.Name, 5u));
            m_txtZDL.SetText(GameCommon.changeWan(QiXiBattle.zdl));

            m_listReward.Clear();

            // Each reward whose item lookup succeeds adds a template 0 line with its icon and
            // count; for example, a count of 5 shows "x" plus changeWan(5). A failed lookup adds
            // no line.
            for (int i = 0; i < QiXiBattle.reward.Count; i++)
            {
                Item.Config itemRew = RewardManager.GetRewardItem((RewardManager.ERewardType)QiXiBattle.reward[i].RewardType, QiXiBattle.reward[i].defineid);
                if (itemRew != null)
                {
                    UIList.Element e = m_listReward.AddLine(0);
                    UIIcon icon = (UIIcon)e.m_Collection.GetObject("icon_item");
                    UIText txtNum = (UIText)e.m_Collection.GetObject("txt_num");
                    icon.LoadItem(itemRew);
                    txtNum.SetText("x" + GameCommon.changeWan(QiXiBattle.reward[i].count));
                }
            }

            // A buff adds one template 1 line after the rewards. For example, key "atk" with value
            // 10 shows the localized "ATK" string followed by "+10%".
            if (QiXiBattle.buff != null)
            {
                UIList.Element e = m_listReward.AddLine(1);
                UIImage img = (UIImage)e.m_Collection.GetObject("img_buff");
                UIText txtValue = (UIText)e.m_Collection.GetObject("txt_value");
                img.Load(GetBuffImg(QiXiBattle.buff.key));
                txtValue.SetText(StringManager.GetString(QiXiBattle.buff.key.ToUpper()) + "+" + QiXiBattle.buff.value + "%");
            }

            m_listReward.AdjustSize();
        }
    }

    /// <summary>
    /// Maps a buff key to an image name by case-sensitive match. "damadd" and "atk" both give
    /// suiluan_buff_shanghai, "maxhp" gives suiluan_buff_xueliang, and any other key, null
    /// included, gives suiluan_buff_mingzhong.
    /// </summary>
    string GetBuffImg(string strKey)
    {
        string strImg = "suiluan_buff_mingzhong";

        if("damadd" == strKey)
        {
            strImg = "suiluan_buff_shanghai";
        }
        else if ("atk" == strKey)
        {
            strImg = "suiluan_buff_shanghai";
        }
        else if("maxhp" == strKey)
        {
            strImg = "suiluan_buff_xueliang";
        }

        return strImg;
    }
}

/*
 * Shows recommended lineups under four tab buttons. Each tab calls ShowInfo with its index, which
 * highlights that button and rebuilds the list from the StrategyConfig chapters of type idx + 1.
 * Each of the two lines shows a title, a description, the player's partner icon and then the
 * formation partners, plus an optional helper row, and every partner icon opens partner info.
 * Closing reopens UIStrategyDetail with the data given to SetData when it is non-empty.
 */
using System;
using System.Collections.Generic;


class UITuiJian : IGameUI<UITuiJian>
{
    /// <summary>
    /// m_formation and m_help hold partner IDs joined by '-'.
    /// </summary>
    class StrategyTuijian
    {
        public string m_formation;
        public string m_help;
        public string m_desc;
    }

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uituijianzenrong.xml");
        m_list = (UIList)m_uiPanel.GetObject("elist", UIObject.UIObjectType.List);
        for (int i = 0; i < 4; i++)
        {
            m_btns[i] = (UIButton)m_uiPanel.GetObject("ebutton" + i.ToString(), UIObject.UIObjectType.Button);
            // A per-iteration copy, so each delegate captures its own index and not the shared
            // loop variable.
            int idx = i;
            m_btns[i].m_pCallBack = delegate()
            {
                ShowInfo(idx);
            };

            m_btnsTest[i] = (UIText)m_uiPanel.GetObject("txt_type" + i.ToString(), UIObject.UIObjectType.Text);
            // The plain label text is kept so SetBtnState can prefix a colour code without
            // stacking codes.
            m_btnsTestStr[i] = m_btnsTest[i].m_strText;
        }

        m_uiPanel.SetCallBack("btnclose", OnClickClose);

        ShowInfo(0);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    void ShowInfo(int idx)
    {
        SetBtnState(idx);
        m_list.Clear();
        List<StrategyConfig.GonglueChapter> list = StrategyConfig.GetComTypeChapter((uint)idx+1);
        // Reads list[0] and list[1], so the chapter type needs at least two entries.
        for (int i = 0; i < 2; i++)
        {
			var e = m_list.AddLine(0, false);
            
            UIIcon[] icon0 = new UIIcon[6];
            UIIcon[] icon1 = new UIIcon[6];
            for (int j = 0; j < 6; j++)
            {
                icon0[j] = (UIIcon)e.m_Collection.GetObject("eicon0" + j.ToString(), UIObject.UIObjectType.Icon);
                icon1[j] = (UIIcon)e.m_Collection.GetObject("eicon1" + j.ToString(), UIObject.UIObjectType.Icon);
            }

            RolePartner.PartnerItem rp = RolePartner.GetRolePartner();
            string path = rp.m_Config.m_strIcon;
            // Slot 0 of the top row always holds the player's partner, so formation IDs start at
            // slot 1 and at most five fit.
            icon0[0].Load(path);

            UIText title = (UIText)e.m_Collection.GetObject("title", UIObject.UIObjectType.Text);
            UIText desc = (UIText)e.m_Collection.GetObject("desc", UIObject.UIObjectType.Text);

            StrategyTuijian tuijian = new StrategyTuijian();
            switch (i)
            {
                case 0:
                    tuijian.m_formation = list[0].m_formation;
                    tuijian.m_help = list[0].m_help;
                    tuijian.m_desc = list[0].m_desc;
                    title.SetText(list[0].m_title);
                    break;
                case 1:
                    tuijian.m_formation = list[1].m_formation;
                    tuijian.m_help = list[1].m_help;
                    tuijian.m_desc = list[1].m_desc;
                    title.SetText(list[1].m_title);
                    break;
                case 2:
                    tuijian.m_formation = list[2].m_formation;
                    tuijian.m_help = list[2].m_help;
                    tuijian.m_desc = list[2].m_desc;
                    title.SetText(list[2].m_title);
                    break;
            }

            desc.SetText(tuijian.m_desc);

            // "101-205-330" fills top-row slots 1, 2 and 3 with those partners' icons.
            string[] ids = tuijian.m_formation.Split('-');
            for (int j = 0; j < ids.Length; j++)
            {
                uint id = Convert.ToUInt32(ids[j]);
                Partner.Config pInfo = Partner.GetPartnerItem(id);
                icon0[j+1].Load(pInfo.m_strIcon, pInfo.m_uQuality, Item.ItemType.Partner);

                icon0[j + 1].m_pCallBack = delegate()
                {
                    OpenPartnerInfo(pInfo);
                };
            }

            // An empty help string hides all six helper icons; otherwise helper IDs fill from slot
            // 0, up to six.
            if (tuijian.m_help != "")
            {
                string[] ids1 = tuijian.m_help.Split('-');
                for (int j = 0; j < ids1.Length; j++)
                {
                    uint id = Convert.ToUInt32(ids1[j]);
                    Partner.Config pInfo = Partner.GetPartnerItem(id);
                    icon1[j].Load(pInfo.m_strIcon, pInfo.m_uQuality, Item.ItemType.Partner);

                    icon1[j].m_pCallBack = delegate()
                    {
                        OpenPartnerInfo(pInfo);
                    };
                }
            }
            else
            {
                for (int j = 0; j < icon1.Length; j++ )
                {
                    icon1[j].SetVisible(false);
                }
            }
        }

        m_list.AdjustSize();
    }

    /// <summary>
    /// The chosen tab gets state 2, the same image for all three states, and a larger font; the
    /// others get state 0 and normal scale.
    /// </summary>
    void SetBtnState(int idx)
    {
        for (int i = 0; i < 4; i++)
        {
            if (i == idx)
            {
                m_btns[i].SetState(2);
                m_btns[i].Load("nc_huianniu1", "nc_huianniu1", "nc_huianniu1");
                m_btnsTest[i].SetText("#cfef3e2" + m_btnsTestStr[i]);
                m_btnsTest[i].SetFontScale(1.1f);
            }
            else
            {
                m_btns[i].SetState(0);
                m_btns[i].Load("nc_huianniu0", "nc_huianniu1", "nc_huianniu1");
                m_btnsTest[i].SetText("#cd2cbc2" + m_btnsTestStr[i]);
                m_btnsTest[i].SetFontScale(1);
            }
        }
    }

    void OpenPartnerInfo(Partner.Config pInfo)
    {
        IGameUI<UIPartnerChipInfo2>.Instance().ShowPartnerInfo(pInfo.m_uID);
    }

    internal void SetData(List<StrategyConfig.StrategyType> data)
    {
        m_data = data;
    }

    void OnClickClose()
    {
        // Reopens the strategy detail only when SetData supplied entries, then closes this panel.
        if(m_data.Count > 0)
			IGameUI<UIStrategyDetail>.Instance().ShowInfo(m_data);
        IGameUI<UITuiJian>.Close();
    }




    UIPanel m_uiPanel = null;
    UIButton[] m_btns = new UIButton[4];
    UIText[] m_btnsTest = new UIText[4];
    string[] m_btnsTestStr = new string[4];
    UIList m_list = null;
    List<StrategyConfig.StrategyType> m_data = new List<StrategyConfig.StrategyType>();
}

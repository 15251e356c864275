/*
 * Builds the strategy menu as a list of two-cell rows, where each cell stands for one strategy
 * type group fetched by id from StrategyConfig, in order 1 to typeCount. Clicking a cell's button
 * or any of its three background images calls OnJumpToDetail with that cell's group.
 * OnJumpToDetail opens the battle-rule window or the detail window and closes this menu.
 */
using System.Collections.Generic;
using UnityEngine;
class UIStrategyMain : IGameUI<UIStrategyMain>
{
    private UIPanel m_uiPanel = null;
    private UIList m_list = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uistrategy.xml");

        m_uiPanel.SetCallBack("btnclose", OnClickClose);

        m_list = m_uiPanel.GetObject("elist", UIObject.UIObjectType.List) as UIList;

        showTabList();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    /// <summary>
    /// Rows are typeCount/2 rounded up. For example, 5 types give 3 rows covering ids 1–5, with the
    /// right cell of the last row hidden.
    /// </summary>
    private void showTabList()
    {
        m_list.Clear();
        List<StrategyConfig.StrategyType> all = StrategyConfig.m_StrategyList;
        int typeCount = StrategyConfig.GetTypeCount();
        int line = typeCount / 2;
        bool isodd = false;    //true为奇数
        if (typeCount % 2 != 0)
        {
            isodd = true;
            line = line + 1;
        }
        int element = 0;
        for (int i = 0; i < line; i++)
        {
            UIList.Element e = m_list.AddLine(0, false, true, -1);
            UIButton button0 = e.m_Collection.GetObject("ebutton0", UIObject.UIObjectType.Button) as UIButton;
            UIText text0 = e.m_Collection.GetObject("etext0", UIObject.UIObjectType.Text) as UIText;
            UIIcon icon0 = e.m_Collection.GetObject("gw_fuben1", UIObject.UIObjectType.Icon) as UIIcon;
            UIImage img00 = e.m_Collection.GetObject("gl_tankuangxinxibg0", UIObject.UIObjectType.Image) as UIImage;
            UIImage img01 = e.m_Collection.GetObject("gl_tankuangxinxibg1", UIObject.UIObjectType.Image) as UIImage;
            UIImage img02 = e.m_Collection.GetObject("gl_tankuangxinxibg2", UIObject.UIObjectType.Image) as UIImage;
            // The group id is the running element count plus one. Each group is indexed at [0], so
            // every id in 1..typeCount must return a non-empty list.
            List<StrategyConfig.StrategyType> commonTypeList0 = StrategyConfig.GetCommonTypeList((uint)element + 1);
            icon0.Load(commonTypeList0[0].m_sImgRes);
            
            // commonTypeList0 is a new local on each pass, so each row's callbacks capture their
            // own group rather than the last one.
            button0.m_pCallBack = () =>
            {
                OnJumpToDetail(commonTypeList0);
            };
            img00.m_pCallBack = () =>
            {
                OnJumpToDetail(commonTypeList0);
            };
            img01.m_pCallBack = () =>
            {
                OnJumpToDetail(commonTypeList0);
            };
            img02.m_pCallBack = () =>
            {
                OnJumpToDetail(commonTypeList0);
            };
            // Only the first row gets the colour prefix before its question text.
            if (i == 0)
            {
                text0.SetText("#cff5f5f" + commonTypeList0[0].m_sQuestion);
            }
            else
            {
                text0.SetText(commonTypeList0[0].m_sQuestion);
            }

            element = element + 1;

            UIButton button1 = e.m_Collection.GetObject("ebutton1", UIObject.UIObjectType.Button) as UIButton;
            UIText text1 = e.m_Collection.GetObject("etext1", UIObject.UIObjectType.Text) as UIText;
            UIIcon icon1 = e.m_Collection.GetObject("gw_fuben2", UIObject.UIObjectType.Icon) as UIIcon;
            UIImage img10 = e.m_Collection.GetObject("gl_tankuangxinxibg0_0", UIObject.UIObjectType.Image) as UIImage;
            UIImage img11 = e.m_Collection.GetObject("gl_tankuangxinxibg1_1", UIObject.UIObjectType.Image) as UIImage;
            UIImage img12 = e.m_Collection.GetObject("gl_tankuangxinxibg2_2", UIObject.UIObjectType.Image) as UIImage;

            // With an odd count, the last row's right cell is hidden because no group remains for
            // it.
            if (isodd && i == (line - 1))
            {
                button1.SetVisible(false);
                text1.SetVisible(false);
                icon1.SetVisible(false);
                img10.SetVisible(false);
                img11.SetVisible(false);
                img12.SetVisible(false);
            }
            // Stops once every id is used. For example, with 5 types, the third row's left cell
            // raises element to 5, and 5 > 4 ends the loop before a right cell is filled.
            if (element >typeCount-1)
            {
                break;
            }
            else
            {
                List<StrategyConfig.StrategyType> commonTypeList1 = StrategyConfig.GetCommonTypeList((uint)element + 1);
                icon1.Load(commonTypeList1[0].m_sImgRes);
                button1.m_pCallBack = () =>
                {
                    OnJumpToDetail(commonTypeList1);
                };

                img10.m_pCallBack = () =>
                {
                    OnJumpToDetail(commonTypeList1);
                };
                img11.m_pCallBack = () =>
                {
                    OnJumpToDetail(commonTypeList1);
                };
                img12.m_pCallBack = () =>
                {
                    OnJumpToDetail(commonTypeList1);
                };
                if (i == 0)
                {
                    text1.SetText("#cff5f5f" + commonTypeList1[0].m_sQuestion);
                }
                else
                {
                    text1.SetText(commonTypeList1[0].m_sQuestion);
                }
                element = element + 1;
            }
        }
                
        // Runs after the loop, including after the break, so the list animates and resizes for all
        // added rows.
        m_list.ResetAnim(5000, GameRoot.m_uGameFrame + 1);
        m_list.AdjustSize();
    }

    /// <summary>
    /// The first entry's m_nType decides the target: type 2 opens the battle-rule window without
    /// data, and any other type passes the whole group to the detail window. Both paths close this
    /// menu afterwards.
    /// </summary>
    void OnJumpToDetail(List<StrategyConfig.StrategyType> list)
    {
        if (list[0].m_nType == 2)
        {
            IGameUI<UIBattleRule>.Instance(true);
            IGameUI<UIStrategyMain>.Close();
        }
        else
        {
            IGameUI<UIStrategyDetail>.Instance(true).ShowInfo(list);
            IGameUI<UIStrategyMain>.Close();
        }
    }
    void OnClickClose()
    {
        IGameUI<UIStrategyMain>.Close();
    }
}

/*
 * Builds a "become stronger" panel that shows four equipment items, chosen by the role's level,
 * and a list of strengthening entries. OnCreate loads the panel, fills the four icon and name
 * slots, and wires each icon to open a detail window for its equipment config. ShowList rebuilds
 * the list rows from StrengthConfig for a given type. Each row's button jumps to a Getway target
 * with an item id attached.
 */
using UnityEngine;
using System.Collections.Generic;

class UIStrongEquip : IGameUI<UIStrongEquip>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uibestrong_equip.xml");
        m_uiPanel.m_bEventInRect = false;

        m_list = m_uiPanel.GetObject("elist", UIObject.UIObjectType.List) as UIList;

        // Four item configs are picked by level band: up to 25, up to 32, up to 50, or above. For
        // example, level 30 fails the first test and takes the second band.
        Item.Config[] cfgs = new Item.Config[4];
        if(RoleInfo.m_uLevel <= 25)
        {
            cfgs[0] = Item.GetItem(10001);
            cfgs[1] = Item.GetItem(10002);
            cfgs[2] = Item.GetItem(10003);
            cfgs[3] = Item.GetItem(10004);
        }
        else if (RoleInfo.m_uLevel <= 32)
        {
            cfgs[0] = Item.GetItem(10021);
            cfgs[1] = Item.GetItem(10022);
            cfgs[2] = Item.GetItem(10023);
            cfgs[3] = Item.GetItem(10024);
        }
        else if (RoleInfo.m_uLevel <= 50)
        {
            cfgs[0] = Item.GetItem(10041);
            cfgs[1] = Item.GetItem(10042);
            cfgs[2] = Item.GetItem(10043);
            cfgs[3] = Item.GetItem(10044);
        }
        else
        {
            cfgs[0] = Item.GetItem(10091);
            cfgs[1] = Item.GetItem(10092);
            cfgs[2] = Item.GetItem(10093);
            cfgs[3] = Item.GetItem(10094);
        }
        
        for (int i = 0; i < 4; ++i)
        {
            // Widgets are found by suffixed names, "equip0" to "equip3" and "name0" to "name3".
            m_equips[i] = m_uiPanel.GetObject("equip" + i.ToString(), UIObject.UIObjectType.Icon) as UIIcon;
            m_equipNames[i] = m_uiPanel.GetObject("name" + i.ToString(), UIObject.UIObjectType.Text) as UIText;

            m_equips[i].LoadItem(cfgs[i], true);
            m_equipNames[i].SetText(GameCommon.GetQualityColor(cfgs[i].m_strName, cfgs[i].m_uQuality));

            // The lambda captures this per-iteration copy. Capturing cfgs[i] would read i when
            // clicked, after the loop has left it at 4, which is outside the array.
            Item.Config tempCfg = cfgs[i];
            m_equips[i].m_pCallBack = () => OnClickEquip(tempCfg);
        }
    }

    void OnClickEquip(Item.Config cfg)
    {
        // The item's id serves as the key for the equipment config shown in the detail window.
        ItemEquip.Config equip = ItemEquip.GetEquip(cfg.m_uID);
        IGameUI<ItemEquipConfigDetail2>.Instance(true).SetEquip(equip);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal void ShowList(uint tpye)
    {
        // Old rows are removed first, so repeated calls replace the list rather than append to it.
        m_list.Clear();
        List<StrengthConfig.StrengthData> cfgs = StrengthConfig.GetCommonIdList(tpye);
        for(int i = 0;i < cfgs.Count;++i)
        {
            UIList.Element e = m_list.AddLine(0, false, true, -1);
            UIIcon eicon = e.m_Collection.GetObject("eicon", UIObject.UIObjectType.Icon) as UIIcon;
            UIText titleText = e.m_Collection.GetObject("titletext", UIObject.UIObjectType.Text) as UIText;
            UIText descText = e.m_Collection.GetObject("desctext", UIObject.UIObjectType.Text) as UIText;
            UIButton ebutton = e.m_Collection.GetObject("ebutton", UIObject.UIObjectType.Button) as UIButton;
            UIImage[] stars = new UIImage[5];
            for(int j = 0;j < 5;++j)
            {
                stars[j] = e.m_Collection.GetObject("star" + j.ToString(), UIObject.UIObjectType.Image) as UIImage;
                // Stars past m_starNum are hidden. With m_starNum 3, star3 and star4 are hidden.
                if(j+1 > cfgs[i].m_starNum)
                {
                    stars[j].SetVisible(false);
                }
            }

            eicon.Load(cfgs[i].m_icon);
            titleText.SetText(cfgs[i].m_title);
            descText.SetText(cfgs[i].m_desc);
            // Per-row copies keep each button's callback bound to its own row's values.
            uint gotoId = cfgs[i].m_gotoId;
            uint itemId = cfgs[i].m_itemId;
            
            ebutton.m_pCallBack = () => OnToJump(gotoId,itemId);
        }
        m_list.AdjustSize();
    }

    void OnToJump(uint type,uint itemId)
    {
        Getway.Config cway = Getway.GetWay(type);
        // The shop item id is written onto the returned config before it is passed to GoTo.
        cway.m_shopItemId = itemId;
        Getway.GoTo(cway, null, true);
    }

    UIPanel m_uiPanel = null;

    UIList m_list = null;

    /// <summary>
    /// Sized 4 to match the equipment loop in OnCreate.
    /// </summary>
    UIIcon[] m_equips = new UIIcon[4];
    UIText[] m_equipNames = new UIText[4];  
}

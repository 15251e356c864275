/*
 * Shows a fashion item's unlock tiers as a list. ShowInfo splits the item config's dash-separated
 * level, attribute and label strings into parallel arrays and adds one list row per unlock level.
 * Each row goes to SetAttrInfo, which turns the attribute string into readable text and picks the
 * row's colour by comparing the tier level with the item's current level. OnCreate must run first,
 * since it loads the panel and looks up the list and current-level text that ShowInfo writes to.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

class UIDressYulan : IGameUI<UIDressYulan>
{
	private UIPanel m_uiPanel = null;
	private UIList  m_list    = null;
	private UIText  m_curLv   = null;

	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/dress_yulan.xml");
		m_uiPanel.m_bExcluive       = true;
		m_uiPanel.m_SpaceCallBack   = OnClickClose;
		m_list                      = (UIList) m_uiPanel.GetObject("elist",UIObject.UIObjectType.List);
		m_curLv                     = (UIText) m_uiPanel.GetObject("curtxt",UIObject.UIObjectType.Text);
	}

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	internal void ShowInfo(RoleItem.ShizhuangItem item)
	{
		FashionDress.DressConfig config = item.m_Config;
		uint lv = item.m_level;
		// The current level is appended to the key, so level 3 reads the entry DRESS_INFO23.
		m_curLv.SetText(StringManager.GetString("DRESS_INFO2"+lv.ToString()));
		List<uint> jihuolvs = new List<uint>();
		// m_qhJiHuoLv, m_qhJiHuoAttr and m_tfDesc are read as parallel dash-separated lists, where
		// entry i of each describes one tier. The attribute and label lists need at least as many
		// entries as the level list, and each level entry must parse as uint.
		string[] jihuoLv = config.m_qhJiHuoLv.Split('-');
		for(int i = 0 ; i < jihuoLv.Length ; i ++){
			jihuolvs.Add(uint.Parse(jihuoLv[i]));
		}
		string[]  jihuoStr = config.m_qhJiHuoAttr.Split('-');
		UIObjectCollection uiObjCol = null;
		UIText valDesc;
		UIText valDesc2;
		string[] tfDesc = config.m_tfDesc.Split('-');
		// One row is appended per unlock level, and AdjustSize runs once after all rows are added.
		for(int i = 0 ; i < jihuolvs.Count ; i ++){
			uiObjCol = m_list.AddLine(0,false,true).m_Collection;
			valDesc  = (UIText) uiObjCol.GetObject("etext_info",UIObject.UIObjectType.Text);
			valDesc2 = (UIText) uiObjCol.GetObject("etext_infoLimit",UIObject.UIObjectType.Text);
			SetAttrInfo(valDesc,valDesc2,jihuoStr[i],jihuolvs[i],lv,tfDesc[i]);
		}
		m_list.AdjustSize();
	}

	void SetAttrInfo(UIText desc,UIText desc2,string addValue,uint lv,uint curlv,string tfDesc)
	{
		// addValue holds one or more attributes separated by '|', each written key+value. Percent
		// keys are stored as fractions and multiplied by 100, so hitpercent+0.5 shows the label
		// then 50%. Flat keys such as atk append the value text unchanged.
		string[] mulAttr = addValue.Split('|');
		string descStr = "";
	    for(int i = 0 ; i < mulAttr.Length;i ++)
		{
			string singleDesc = "";
			string[] singleAttr = mulAttr[i].Split('+');
			switch(singleAttr[0])
			{
			case "damadd" :
				singleDesc = StringManager.GetString("DRESSUI_DAMADD") + (float.Parse(singleAttr[1]) * 100f).ToString() +"%";
				break;
			case "hurtsub":
				singleDesc = StringManager.GetString("DRESSUI_DAMSUB") + (float.Parse(singleAttr[1]) * 100f).ToString() +"%";
				break;
			case "atk" :
				singleDesc = StringManager.GetString("DRESSUI_ATK") + singleAttr[1];
				break;
			case "hitpercent" :
				singleDesc = StringManager.GetString("DRESSUI_HITPERCENT") + (float.Parse(singleAttr[1]) * 100f).ToString() +"%";
				break;
			case "crichancepercent" :
				singleDesc = StringManager.GetString("DRESSUI_CRICHANCEPER") + (float.Parse(singleAttr[1]) * 100f).ToString() +"%";
				break;
			case "anticrichancepercent" :
				singleDesc = StringManager.GetString("DRESSUI_ANTICRICHANCEPER") + (float.Parse(singleAttr[1]) * 100f).ToString() +"%";
				break;
			case "dodgepercent":
				singleDesc = StringManager.GetString("DRESSUI_DODGEPER") + (float.Parse(singleAttr[1]) * 100f).ToString()+"%";
				break;
			case "def" :
				singleDesc = StringManager.GetString("DRESSUI_DEF") + singleAttr[1];
				break;
			case "mdef" :
				singleDesc = StringManager.GetString("DRESSUI_MDEF") + singleAttr[1];
				break;
			case "hp" :
				singleDesc = StringManager.GetString("DRESSUI_HP") + singleAttr[1];
				break;
			case "addanger" :
				singleDesc = StringManager.GetString("DRESSUI_ADDANGER") + singleAttr[1];
				break;
			case "atkpercent" :
				singleDesc = StringManager.GetString("DRESSUI_ATKPCT") + (float.Parse(singleAttr[1])*100f).ToString() + "%";
				break;
			case "maxhp" :
				singleDesc = StringManager.GetString("DRESSUI_MAXHP") +singleAttr[1];
				break;
			case "maxhppercent" :
				singleDesc = StringManager.GetString("DRESSUI_MAXHPPCT")+(float.Parse(singleAttr[1])*100f).ToString()+"%";
				break;
			case "hurtsubpercent" :
				singleDesc = StringManager.GetString("DRESSUI_HURTSUBPCT")+(float.Parse(singleAttr[1])*100f).ToString()+"%";
				break;
			case "damaddpercent" :
				singleDesc = StringManager.GetString("DRESSUI_ATKPCT")+(float.Parse(singleAttr[1])*100f).ToString()+"%";
				break;	
			case "hurtaddpercent" :
				singleDesc = StringManager.GetString("DRESSUI_SHJC") + (float.Parse(singleAttr[1])*100f).ToString()+"%";
				break;
			case "damsubpercent":
				singleDesc = StringManager.GetString("DRESSUI_SHJM")+ (float.Parse(singleAttr[1])*100f).ToString()+"%";
				break;
			// An unknown key is shown as its raw key followed by the value, with no label lookup.
			default :
				singleDesc = singleAttr[0] + singleAttr[1];
				break;
			}
			// Entries are joined with no separator, and only the last one gets two trailing
			// spaces.
			if( i == (mulAttr.Length - 1))
			{
				singleDesc += "  ";
			}
			descStr += singleDesc;
		}
		// A tier whose unlock level is at or below the item's current level counts as reached, and
		// both texts get the #cff0000 colour prefix. For example, with current level 7, tier level
		// 5 is coloured and tier level 10 is not.
		if(lv <= curlv)
		{
			desc.SetText("#cff0000["+tfDesc+"]" + descStr);
			desc2.SetText("#cff0000("+StringManager.GetString("DRESS_INFO0")+lv.ToString() + StringManager.GetString("DRESS_INFO1") +")");
		}else{
			desc.SetText("["+tfDesc+"]" + descStr);
			desc2.SetText("("+StringManager.GetString("DRESS_INFO0")+lv.ToString() + StringManager.GetString("DRESS_INFO1") +")");
		}
	}

	/// <summary>
	/// Bound to the panel's space callback in OnCreate.
	/// </summary>
	private void OnClickClose()
	{
		Close(false);
	}
}

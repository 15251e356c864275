/*
 * Shows one special entry of a ZhenFa configuration in a panel and pages left and right through
 * every special of that ZhenFa. ShowSpecial loads the list and picks the starting entry, and
 * UpdateSpecial then rebuilds the list view from scratch for the current index: a condition
 * header, one line per set condition, a result header and one line per attribute. Lines take one
 * color code when the values from ZhenFaManager meet a condition and another when they do not.
 */
using UnityEngine;
using System.Collections.Generic;

class UIZhenFaSpecialView:IGameUI<UIZhenFaSpecialView>
{
	UIPanel m_uiPanel = null;
	UIList m_listAttrOne = null;
    UIText m_txtAttrLevel = null;
	List<ZhenFaConfig.ZhenFaSpecial> m_listSpecial = null;
	/// <summary>
	/// Index into m_listSpecial; it survives between ShowSpecial calls, so it keeps its old value
	/// when the requested special is not found.
	/// </summary>
	int m_nShowIndex = 0;
	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/uizhenfa_special_view.xml");
		m_uiPanel.SetCallBack("btn_left", OnClickLeft);
		m_uiPanel.SetCallBack("btn_right", OnClickRight);
		m_uiPanel.m_SpaceCallBack = OnClickClose;
		m_listAttrOne = (UIList)m_uiPanel.GetObject("list_value", UIObject.UIObjectType.List);
        m_txtAttrLevel = (UIText)m_uiPanel.GetObject("txt_special_level", UIObject.UIObjectType.Text);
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
		Close(false);
	}

	void OnClickLeft()
	{
		if (m_nShowIndex > 0)
		{
			--m_nShowIndex;
			UpdateSpecial();
		}
	}
	/// <summary>
	/// Relies on ShowSpecial having set m_listSpecial first.
	/// </summary>
	void OnClickRight()
	{
		if (m_nShowIndex < m_listSpecial.Count - 1)
		{
			++m_nShowIndex;
			UpdateSpecial();
		}
	}

	internal void ShowSpecial(uint uZhenFaID, uint uSpecialID)
	{
		m_listSpecial = ZhenFaConfig.GetZhenFaAllSpecial(uZhenFaID);
		// Selects the entry whose define id matches; with no match the previous index is reused,
		// and UpdateSpecial does nothing if that index is out of range.
		for (int i = 0; i < m_listSpecial.Count; ++i)
		{
			if (m_listSpecial[i].m_uDefineID == uSpecialID)
			{
				m_nShowIndex = i;
				break;
			}
		}
		UpdateSpecial();
	}

	private void UpdateSpecial()
	{
		if (m_listSpecial != null && m_nShowIndex < m_listSpecial.Count)
		{
			ZhenFaConfig.ZhenFaSpecial oneSpecial = m_listSpecial[m_nShowIndex];
            m_listAttrOne.Clear();
            // Clears the level text first, so a null entry leaves it empty.
            m_txtAttrLevel.SetText("");
			if (oneSpecial != null)
			{
				// The last three decimal digits of the define id are the level shown, e.g. 5012
				// gives 12.
				uint uLevel = oneSpecial.m_uDefineID % 1000;
                m_txtAttrLevel.SetText(string.Format(StringManager.GetString("ZHENFA_ATTR_NAME"), uLevel));
                
                UIList.Element elementChild = m_listAttrOne.AddLine(0, false, true, -1);
				UIText uiText = (UIText)elementChild.m_Collection.GetObject("txt_value", UIObject.UIObjectType.Text);
                uiText.SetFontSize(32);
				uiText.SetText(StringManager.GetString("ZHENFA_ATTR_CONDITION") + ":");
                uiText.SetDefaultColor(0xffffc419);
				
				// curCondition is compared index by index with the entry's required values, both
				// here and in CheckSpecialCondition.
				uint[] curCondition = ZhenFaManager.GetLowestCondition();
				uint[] enableCount = ZhenFaManager.GetEnableCount(oneSpecial.m_strCondition);
				// Empty slots from GetCondition are skipped below, so unset conditions add no
				// line.
				string[] strCondition = GetCondition(oneSpecial.m_strCondition, curCondition, enableCount);
				for (int i = 0; i < strCondition.Length; ++i)
				{
					if (strCondition[i] != null && strCondition[i] != "")
					{
						elementChild = m_listAttrOne.AddLine(0, false, true, -1);
						uiText = (UIText)elementChild.m_Collection.GetObject("txt_value", UIObject.UIObjectType.Text);
						uiText.SetText(strCondition[i]);
					}
				}
				elementChild = m_listAttrOne.AddLine(0, false, true, -1);
				uiText = (UIText)elementChild.m_Collection.GetObject("txt_value", UIObject.UIObjectType.Text);
                uiText.SetFontSize(32);
				uiText.SetText(StringManager.GetString("ZHENFA_ATTR_RESULT") + ":");
                uiText.SetDefaultColor(0xffffc419);
				// Every result line gets the first color code only when CheckSpecialCondition
				// passes for the current values, and the second otherwise.
				string strEnable = ZhenFaManager.CheckSpecialCondition(oneSpecial.m_strCondition, curCondition) ? "#c2ae626" : "#cffffff";
				for (int i = 0; i < oneSpecial.m_strAttr.Length; ++i)
				{
					elementChild = m_listAttrOne.AddLine(0, false, true, -1);
					uiText = (UIText)elementChild.m_Collection.GetObject("txt_value", UIObject.UIObjectType.Text);
					uiText.SetText(strEnable + StringManager.GetString("ZHENFA_ALL_ENABLE") + ZhenFaManager.ChangeAttrValue_2(oneSpecial.m_strAttr[i]));
				}

				m_listAttrOne.AdjustSize();
            }
			// Arrow buttons hide at the ends of the list.
			m_uiPanel.SetObjectVisible("btn_left", (m_nShowIndex != 0));
			m_uiPanel.SetObjectVisible("btn_right", (m_nShowIndex != m_listSpecial.Count - 1));
		}
	}

	/// <summary>
	/// Returns five strings, one per condition slot, empty where the required value is 0 or when
	/// either array is not of length 5. Numbering counts only set conditions: required values 0,
	/// 30, 0, 40, 0 put "1) " in slot 1 and "2) " in slot 3. Each line ends with the matching
	/// enableCount over 6.
	/// </summary>
	string[] GetCondition(string[] strCondition, uint[] curCondition, uint[] enableCount)
	{
		string[] strSpecial = new string[5];
		for (int i = 0; i < 5; ++i)
		{
			strSpecial[i] = "";
		}
		uint count = 0;
		if (strCondition.Length == 5 && curCondition.Length == 5)
		{
			uint uGuWuLevel = uint.Parse(strCondition[0]);
			uint uXueMaiLevel = uint.Parse(strCondition[1]);
			uint uJingLianLevel = uint.Parse(strCondition[2]);
			uint uEquipLevel = uint.Parse(strCondition[3]);
			uint uMagicEquipLevel = uint.Parse(strCondition[4]);
			
			if (uGuWuLevel != 0)
			{
				count++;
				// First code when the current value reaches the required one, second otherwise;
				// each slot follows the same rule.
				string strColor = (curCondition[0] >= uGuWuLevel) ? "#c2ae626" : "#cffffff";
				// The first condition packs two numbers as tens and units, e.g. 23 gives 2 and 3
				// for the GUWU_LEVEL format.
				uint uGuwuLevel = uGuWuLevel / 10;
				uint uGuwuJie = uGuWuLevel % 10;
				strSpecial[0] = count + ") " + strColor + string.Format(StringManager.GetString("ZHENFA_ALL_GUWU"), string.Format(StringManager.GetString("GUWU_LEVEL"), uGuwuLevel, uGuwuJie)) + "(" + enableCount[0] + "/6)";
			}
			if (uXueMaiLevel != 0)
			{
				count++;
				string strColor = (curCondition[1] >= uXueMaiLevel) ? "#c2ae626" : "#cffffff";
				strSpecial[1] = count + ") " + strColor + string.Format(StringManager.GetString("ZHENFA_ALL_XUEMAI"), string.Format(StringManager.GetString("LEVEL_JI"), uXueMaiLevel)) + "(" + enableCount[1] + "/6)";
			}
			if (uJingLianLevel != 0)
			{
				count++;
				string strColor = (curCondition[2] >= uJingLianLevel) ? "#c2ae626" : "#cffffff";
				strSpecial[2] = count + ") " + strColor + string.Format(StringManager.GetString("ZHENFA_ALL_ADVANCE"), uJingLianLevel + StringManager.GetString("JINGLIANJIE")) + "(" + enableCount[2] + "/6)";
			}
			if (uEquipLevel != 0)
			{
				count++;
				string strColor = (curCondition[3] >= uEquipLevel) ? "#c2ae626" : "#cffffff";
				strSpecial[3] = count + ") " + strColor + string.Format(StringManager.GetString("ZHENFA_ALL_EQUIP"), string.Format(StringManager.GetString("LEVEL_JI"), uEquipLevel)) + "(" + enableCount[3] + "/6)";
			}
			if (uMagicEquipLevel != 0)
			{
				count++;
				string strColor = (curCondition[4] >= uMagicEquipLevel) ? "#c2ae626" : "#cffffff";
                strSpecial[4] = count + ") " + strColor + string.Format(StringManager.GetString("ZHENFA_ALL_FABAO"), string.Format(StringManager.GetString("LEVEL_JI"), uMagicEquipLevel)) + "(" + enableCount[4] + "/6)";
				
			}
		}
		return strSpecial;
	}
}

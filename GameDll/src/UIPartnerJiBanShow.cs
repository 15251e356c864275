/// <summary>
/// Shows one bond entry, looked up by ID, in a panel: its name, its bonus values as one
/// comma-separated line, and a list of the items it requires, each with an icon and a
/// quality-colored name. The list is shifted so that up to four entries sit centered. ShowJiBan
/// uses widgets fetched in OnCreate, and the panel's space callback closes the window.
/// </summary>
internal class UIPartnerJiBanShow : IGameUI<UIPartnerJiBanShow>
{
        protected override void OnCreate()
        {
                m_uiPanel = UIManager.CreatePanel("ui/uipartner_jiban_show.xml");
                m_uiPanel.m_SpaceCallBack = OnButtonClose;
                m_txtName = (UIText)m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text);
                m_txtDesc = (UIText)m_uiPanel.GetObject("txt_desc", UIObject.UIObjectType.Text);
                m_listCondition = (UIList)m_uiPanel.GetObject("list_condition", UIObject.UIObjectType.List);
        }

        protected override void OnDestroy()
        {
                m_uiPanel.Destroy();
        }

        internal override void OnUpdate()
        {

        }

        private void OnButtonClose()
        {
                UIPartnerJiBanShow.Close(false);
        }

        internal void ShowJiBan(uint nJiBanID)
        {
                // If no bond is found for the ID, the widgets keep their previous content, but the
                // sound at the end still plays.
                JiBan.JiBanItem pJiBan = JiBan.GetPartnerJiBan(nJiBanID);
                if (pJiBan != null)
                {
                        m_txtName.SetText(pJiBan.m_strName);

                        string temp = "";
                        // Each '|'-separated value goes through ChangePercentValue and gets a
                        // comma after it. TrimEnd then removes the last comma, so two values give
                        // "x,y".
                        string[] addValueList = pJiBan.m_strAddValue.Split('|');
                        for (int i = 0; i < addValueList.Length; i++)
                        {
                                temp += GameCommon.ChangePercentValue(addValueList[i]) + ",";
                        }
                        temp = temp.TrimEnd(',');
                        m_txtDesc.SetText(temp);

                        m_listCondition.Clear();
                        // 128 is used as the slot width only when no item line is added. Otherwise
                        // each added element's m_fSize replaces it.
                        float fElementWidth = 128;

                        // Item IDs are '-'-separated and parsed with uint.Parse, which throws on a
                        // non-numeric piece. An ID without an item config adds no line.
                        string[] pItemList = pJiBan.m_strIdList.Split('-');
                        for (int i = 0; i < pItemList.Length; i++)
                        {
                                uint nItemId = uint.Parse(pItemList[i]);
                                Item.Config pItemConfig = Item.GetItem(nItemId);
                                if (pItemConfig != null)
                                {
                                        UIList.Element pElement = m_listCondition.AddLine();
                                        fElementWidth = pElement.m_fSize;
                                        UIIcon pIconObj = (UIIcon)pElement.m_Collection.GetObject("icon_head",
                                                                                                          UIObject.UIObjectType.Icon);
                                        UIText pNameObj = (UIText)pElement.m_Collection.GetObject("txt_name",
                                                                                                          UIObject.UIObjectType.Text);
                                        pIconObj.LoadItem(pItemConfig);
                                        pNameObj.SetText(GameCommon.GetQualityColor(pItemConfig.m_strName, pItemConfig.m_uQuality));
                                  
                                }
                        }

                        m_listCondition.AdjustSize();
                        // Centers the entries in a four-slot row. Two entries of width 128 move
                        // right by (4-2)/2*128 = 128, four entries move 0, and five or more get a
                        // negative shift to the left. Every object in each element moves by this
                        // amount.
                        float fLeftDoffset = (4 - m_listCondition.m_ListElement.Count) / 2f * fElementWidth;
                        for (int i = 0; i < m_listCondition.m_ListElement.Count; ++i)
                        {
                                UIList.Element pElement = m_listCondition.m_ListElement[i];
                                for(int j = 0; j < pElement.m_Collection.m_ListObject.Count; ++j)
                                {
                                        UIObject pItem = pElement.m_Collection.m_ListObject[j];
                                        if (pItem != null)
                                        {
                                                pItem.SetPosition(pItem.m_Rect.m_fLeft  + fLeftDoffset,pItem.m_Rect.m_fTop);
                                        }
                                }
                        }
                }
                // Plays on every call, whether or not the bond was found.
                AudioManager.Play("audio/yinxiao_ui_2.wav.audio");
        }

        UIPanel m_uiPanel = null;
        UIText m_txtName = null;
        UIText m_txtDesc = null;
        UIList m_listCondition = null;
}

/*
 * Lists one partner's JiBan entries as rows whose height follows their text. ShowPlayerJiBan
 * splits the partner config's dash-separated ids, turns each id into coloured text through
 * GetJiBanDesc and adds one list line per id. Each text's parse callback then copies its rendered
 * height into its row and re-lays out the list.
 */
using System;
using UnityEngine;

class UIPlayerJiBan : IGameUI<UIPlayerJiBan>
{
    UIPanel m_uiPanel = null;

    UIList m_listJiBan = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiplayer_jiban.xml");
        m_uiPanel.m_SpaceCallBack = OnClickClose;
        m_listJiBan = (UIList)m_uiPanel.GetObject("list_jiban");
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
        IGameUI<UIPlayerJiBan>.Close(false);
    }

    internal void ShowPlayerJiBan(OnePartner playerInfo)
    {
        // Clearing first keeps repeated calls from stacking rows; if the config lookup returns
        // null the list stays empty.
        m_listJiBan.Clear();

        Partner.Config partner = Partner.GetPartnerItem(playerInfo.defineid);
        if (partner != null)
        {
            string[] jibanlist = partner.m_strJiBan.Split('-');
            for (int i = 0; i < jibanlist.Length; i++)
            {
                // A "none" token ends the list, e.g. "12-7-none" gives rows for 12 and 7 only;
                // Convert.ToUInt32 throws FormatException on any other non-numeric token.
                if (jibanlist[i] == "none")
                {
                    break;
                }

                uint jibanId = Convert.ToUInt32(jibanlist[i]);

                string jiBanDesc = GetJiBanDesc(playerInfo, jibanId);

                UIList.Element ele = m_listJiBan.AddLine(0, false, true, -1);

                UIText jiBanText = (UIText)ele.m_Collection.GetObject("txt_jiban_desc");
                jiBanText.SetText(jiBanDesc);
                // The row element is stored on its text so JiBanTextRenderCallBack can find which
                // row to resize.
                jiBanText.m_UserData = ele;
                jiBanText.m_pParseCallBack = JiBanTextRenderCallBack;
            }
        }

        m_listJiBan.AdjustSize();
    }

    void JiBanTextRenderCallBack(UIText txtInfo)
    {
        UIList.Element ele = (UIList.Element)txtInfo.m_UserData;

        // Row size becomes the wrapped text's rendered height, and AdjustSize re-lays out the list
        // with it.
        ele.m_fSize = txtInfo.m_fRenderHeight;

        m_listJiBan.AdjustSize();
    }

    // 获得对应的伙伴缘分描述
    private string GetJiBanDesc(OnePartner playerInfo, uint uJiBanId)
    {
        string strRet = "";
        JiBan.JiBanItem jibanItem = JiBan.GetPartnerJiBan(uJiBanId);
        // An equip entry counts as activated only when every dash-separated equip id is worn by
        // the partner; the first missing id stops the scan.
        if (jibanItem.m_strType == "equip")
        {
            bool activated = true;
            string[] idlist = jibanItem.m_strIdList.Split('-');
            for (int i = 0; i < idlist.Length; i++)
            {
                uint equipId = Convert.ToUInt32(idlist[i]);
                if (!CheckEquipOnPartner(playerInfo, equipId))
                {
                    activated = false;
                    break;
                }
            }

            return GameCommon.GetJiHuoColor(activated) + "[" + jibanItem.m_strName + "] " + jibanItem.m_strDesc;
        }
        else if (jibanItem.m_strType == "partner")
        {
            // A partner entry shows each |-separated add value through ChangePercentValue, joined
            // by commas, and is activated when the partner's yflist holds this JiBan id. Any other
            // type returns an empty string.
            string partnerAddvalue = "";
            string[] addPartneridlist = jibanItem.m_strAddValue.Split('|');
            for (int i = 0; i < addPartneridlist.Length; i++)
            {
                partnerAddvalue = partnerAddvalue + GameCommon.ChangePercentValue(addPartneridlist[i]) + ",";
            }

            // Drops the trailing separator, e.g. "a,b," becomes "a,b".
            partnerAddvalue = partnerAddvalue.TrimEnd(',');

            return GameCommon.GetJiHuoColor(playerInfo.yflist.Contains(uJiBanId)) + "[" + jibanItem.m_strName + "] " + partnerAddvalue;
        }

        return strRet;
    }

    /// <summary>
    /// Linear search over the partner's equipment define ids.
    /// </summary>
    bool CheckEquipOnPartner(OnePartner playerInfo, uint uEquipID)
    {
        for (int i = 0; i < playerInfo.equiplist.Count; i++)
        {
            if (playerInfo.equiplist[i].defineid == uEquipID)
            {
                return true;
            }
        }

        return false;
    }
}

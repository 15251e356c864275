/*
 * Lists star-wars battle records, one row per record with the result, opponent name, power,
 * bounty, and a button that opens that opponent's formation. The records live in a static list, so
 * they survive across panel instances until the close button clears them. OnCreate redraws from
 * whatever is stored.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

internal class UIStarWarsRecord : IGameUI<UIStarWarsRecord>
{
    private UIPanel m_uiPanel = null;
    private UIList m_listRecord = null;
    /// <summary>
    /// Static, so the records outlive a single panel; only OnClickClose empties it.
    /// </summary>
    private static List<SubmitArenaRecordItem> m_listRecordData = new List<SubmitArenaRecordItem>();
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uistar_wars_record.xml");
        m_uiPanel.SetCallBack("btn_close", OnClickClose, UIObject.UIObjectType.TypeMax, null);
        m_listRecord = (UIList)m_uiPanel.GetObject("list_records", UIObject.UIObjectType.List);
        // 显示记录
        ShowRecords();
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate()
    {
    }

    private void OnClickClose()
    {
        m_listRecordData.Clear();
        IGameUI<UIStarWarsRecord>.Close(false);
    }
    /// <summary>
    /// Passing null redraws the stored records; passing a list first replaces them with a copy.
    /// </summary>
    internal void ShowRecords(List<SubmitArenaRecordItem> listRecord = null)
    {
        // 更新记录
        if (listRecord != null)
        {
            m_listRecordData.Clear();
            m_listRecordData.AddRange(listRecord.ToArray());
        }

        // 组织列表
        m_listRecord.Clear();
        for (int i = 0; i < m_listRecordData.Count; i++)
        {
            SubmitArenaRecordItem record = m_listRecordData[i];
            // Null entries are skipped and get no row.
            if (record != null)
            {
                UIList.Element tmpElement = m_listRecord.AddLine(0, false, true);

                UIText txtResult = (UIText)tmpElement.m_Collection.GetObject("txt_result", UIObject.UIObjectType.Text);
                UIText txtName = (UIText)tmpElement.m_Collection.GetObject("txt_name", UIObject.UIObjectType.Text);
                UIText txtAtk = (UIText)tmpElement.m_Collection.GetObject("txt_atk", UIObject.UIObjectType.Text);
                UIText txtScore = (UIText)tmpElement.m_Collection.GetObject("txt_score", UIObject.UIObjectType.Text);
                UIButton btnDetail = (UIButton)tmpElement.m_Collection.GetObject("btn_info", UIObject.UIObjectType.Button);

                // A record marked Revenge shows the lose text; any other record shows the win
                // text.
                txtResult.SetText(record.Revenge ? StringManager.GetString("STAR_WARS_LOSE") : StringManager.GetString("STAR_WARS_WIN"));
                txtName.SetText(GameCommon.GetQualityColor(record.TargetName, record.Color));
                txtAtk.SetText(StringManager.GetString("ARENA_POWER") + ": " + record.BattleVar.ToString());
                txtScore.SetText(StringManager.GetString("STAR_WARS_LOSS_MOBLIE_BOUNTY") + ": " + record.MobileBounty);

                // Copied into a local inside the loop body so that each row's button opens its own
                // opponent.
                string strPlayerID = record.TargetID;
                btnDetail.m_pCallBack = delegate() {
                    OpenPlayerFormation(strPlayerID);
                };
            }
        }
        m_listRecord.AdjustSize();
    }

    /// <summary>
    /// 查看对方阵容
    /// </summary>
    private void OpenPlayerFormation(string strPlayerID)
    {
        FormationManager.OpenPlayerFormation(strPlayerID);
    }


}

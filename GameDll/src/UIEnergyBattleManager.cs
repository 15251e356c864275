/*
 * Handles the server's result for this battle type. Init registers the handler for message 5379;
 * each packet is parsed and routed to a win panel, a loss panel with rewards, a plain loss panel
 * or an error tip. The static m_spDataID is read here only to decide whether a guide step
 * completes on a win.
 */
using UnityEngine;
using System.Text;
internal static class UIEnergyBattleManager
{
    internal static void Init()
    {
        Network.Register(5379, new Network.NetworkMessageCallBack(onUpdateMonsterUpRequestPk));
    }

    private static void onUpdateMonsterUpRequestPk(GaldevioPacket p)
    {
        SC_FabaoMulctPkResult sc_FabaoMulctPkResult = new SC_FabaoMulctPkResult(p);
        if (sc_FabaoMulctPkResult != null && sc_FabaoMulctPkResult.result.errorcode == 0u)
        {
            if (sc_FabaoMulctPkResult.result.success != 0u)
            {
                // On a win, guide 27 is completed and the guide list restarted only at level 15,
                // while that guide exists, and when m_spDataID holds 48013.
                if (RoleInfo.m_uLevel == 15u && GuideManager.GuideExist(27u) && UIEnergyBattleManager.m_spDataID == 48013u)
                {
                    GuideManager.CompleteGuide(27u);
                    GuideManager.StartGuideList(0u, false);
                }
                IGameUI<UIEnergyBattleWin>.Instance(true).ShowSeccessEnergyResult(sc_FabaoMulctPkResult.result.droplist, sc_FabaoMulctPkResult.result.getexp, sc_FabaoMulctPkResult.result.getbind, sc_FabaoMulctPkResult.result.cardreward, sc_FabaoMulctPkResult.result.FacSkillAddExp);
                return;
            }
            // A loss still opens the reward panel when card rewards came back; otherwise the
            // generic loss panel shows only the exp and bind values.
            if (sc_FabaoMulctPkResult.result.cardreward.Count > 0)
            {
                IGameUI<UIEnergyBattleWin>.Instance(true).ShowFaildEnergyResult(sc_FabaoMulctPkResult.result.droplist, sc_FabaoMulctPkResult.result.getexp, sc_FabaoMulctPkResult.result.getbind, sc_FabaoMulctPkResult.result.cardreward, sc_FabaoMulctPkResult.result.FacSkillAddExp);
                return;
            }
            IGameUI<BattleAllLose>.Instance(true).ShowBattleResultByType(BATTLEALLLOSE_TYPE.BATTLEALLLOSE_TYPE_2, 0u, sc_FabaoMulctPkResult.result.getexp, sc_FabaoMulctPkResult.result.getbind, 0u);
            return;
        }
        else
        {
            string str = "";
            // Codes 1, 3 and 5 share one tip; unknown codes show "error" followed by the number.
            if (sc_FabaoMulctPkResult.result.errorcode == 1u || sc_FabaoMulctPkResult.result.errorcode == 5u)
            {
                str = StringManager.GetString("ROB_TIPS3");
            }
            else if (sc_FabaoMulctPkResult.result.errorcode == 4u)
            {
                str = StringManager.GetString("ROB_TIPS4");
            }
            else if (sc_FabaoMulctPkResult.result.errorcode == 2u)
            {
                str = StringManager.GetString("ROB_TIPS11");
            }
            else if (sc_FabaoMulctPkResult.result.errorcode == 3u)
            {
                str = StringManager.GetString("ROB_TIPS3");
            }
            else
            {
                str = "error" + sc_FabaoMulctPkResult.result.errorcode;
            }
            TipsManage.ShowTips(str, 2f, false);
            return;
        }
    }

    /// <summary>
    /// Read only by the win branch of the result handler here.
    /// </summary>
    internal static uint m_spDataID = 0u;
}

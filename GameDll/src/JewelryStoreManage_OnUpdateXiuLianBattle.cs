internal static partial class JewelryStoreManage
{
    internal static void OnUpdateXiuLianBattle(GaldevioPacket p)
    {
        // During replay the packet is parsed only to read the win flag; the read offset is
        // restored so the queued packet can be parsed again from its start.
        if (AIReplayManager.m_bReplaying)
        {
            int offset = p.GetOffset();
            SC_XiuLianBattle sC_XiuLianBattle = new SC_XiuLianBattle(p);
            BattleManager.m_bWin = sC_XiuLianBattle.win;
            p.SetOffset(offset);
            BattleManager.m_ListMessage.Add(p);
        }
        else
        {
            SC_XiuLianBattle sC_XiuLianBattle2 = new SC_XiuLianBattle(p);
            if (sC_XiuLianBattle2 != null)
            {
                if (sC_XiuLianBattle2.win)
                {
                    RolePartner.PartnerItem rolePartner = RolePartner.GetRolePartner();
                    if (rolePartner != null)
                    {
                        // On a win the partner advance result is shown for the current partner,
                        // passing its config id minus one.
                        IGameUI<UIPartnerLevelUpResult>.Instance(true).ShowRoleAdvanceResult(rolePartner.uuid, rolePartner.m_Config.m_uID - 1u);
                    }
                }
                else
                {
                    // On a loss the defeat screen opens with type 1 and zero values.
                    IGameUI<BattleAllLose>.Instance(true).ShowBattleResultByType(BATTLEALLLOSE_TYPE.BATTLEALLLOSE_TYPE_1, 0u, 0u, 0u, 0u);
                }
            }
        }
    }
}

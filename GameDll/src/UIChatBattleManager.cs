/*
 * Handles message 8211. On success it stores the player ID and uiid in static fields and opens
 * FriendsBattleWin; otherwise it shows BattleAllLose with type 1.
 */
using UnityEngine;

static class UIChatBattleManager
{
	internal static string m_PlayerID = "";
	internal static uint m_uiid = 0;

	internal static void Init()
	{

		Network.Register(8211, onUpdateFriendQiChuo);
	}


	static void onUpdateFriendQiChuo(GaldevioPacket p)
    {
        SC_BattleWithOtherPlayer pk = new SC_BattleWithOtherPlayer(p);
        if (pk != null)
        {
			if(pk.Sucess)
			{
				m_PlayerID = pk.PlayerID;
				m_uiid = pk.uiid;
				IGameUI<FriendsBattleWin>.Instance();
			}
			else
			{
				IGameUI<BattleAllLose>.Instance().ShowBattleResultByType(BATTLEALLLOSE_TYPE.BATTLEALLLOSE_TYPE_1);
			}
        }
    }
}	

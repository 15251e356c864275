/*
 * Registers a handler for the star-occupy server message. It shows the win screen with the reward
 * list when the returned land id is positive, and the all-lose screen otherwise.
 */
using UnityEngine;

static class UIStarBattleManager
{
	internal static void Init()
    {
		Network.Register((int)Network.CLIENT_ARENA_STAR_MESSAGE.SC_STAR_OCCUPYITEM,OnUpdateStarGainJinDi);
    }

	internal static void OnUpdateStarGainJinDi(GaldevioPacket p)
	{
		SC_GainJinDi gainjindi = new SC_GainJinDi(p);
		if(gainjindi != null)
		{
			if(gainjindi.landid > 0)
			{
				StarBattleWin.Instance().ShowStarResult(gainjindi.RewardList,"");
			}else
			{
				BattleAllLose.Instance().ShowBattleResultByType(BATTLEALLLOSE_TYPE.BATTLEALLLOSE_TYPE_1, 0, 0, 0, 0);
			}
		}
	}
}

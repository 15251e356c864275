internal enum SportDailyActivity
{
/// <summary>
/// These three values are set explicitly to 4, 5 and 6.
/// </summary>
guildromp = 4,    			//目标
guildfbtwo = 5,		//抽武将
guildfbthree  = 6,			//抽装备
}

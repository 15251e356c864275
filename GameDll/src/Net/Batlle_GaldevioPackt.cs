/*
 * Battle message identifiers from 0x400 to 0x407 with no gaps. The four-digit form 0x0405 has the
 * same value as 0x405.
 */
namespace Net
{
    enum Batlle_GaldevioPackt
    {
        Batlle_CS_Recycle = 0x400,		//查询可回收的英雄和灵力
        Batlle_SC_Recycle = 0x401,		//回收返回结果
        Batlle_CS_RecycleConfirm = 0x402,   //确认回收
        Batlle_SC_RecycleOk = 0x403,    //回收成功
        Batlle_SC_BattleInfo = 0x404,    //战场信息
        Battle_CS_EndBattle = 0x0405,             //结束战斗
        Battle_SC_EndBattle = 0x0406,             //结束战斗
        Battle_CS_BattleShow = 0x0407,		//播放结束
    }
}

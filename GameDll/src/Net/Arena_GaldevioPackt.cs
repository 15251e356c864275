/*
 * Arena message identifiers from 0x1200 to 0x1206. After the first value, CS requests and SC
 * replies alternate.
 */
namespace Net
{
    enum Arena_GaldevioPackt
    {
        Arena_SC_ArenaHighestRankReward = 0x1200,
        Arena_CS_ArenaPlayerList = 0x1201,
        Arena_SC_ArenaPlayerList = 0x1202,
        Arena_CS_ArenaEnterBattle = 0x1203,

        Arena_SC_ArenaEnterBattle = 0x1204,
        Arena_CS_ArenaSetMsg = 0x1205,

        Arena_SC_ArenaSetMsg = 0x1206,
    }
}

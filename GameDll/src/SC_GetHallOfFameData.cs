/*
 * Packet 4865 holding a bool AutoSend, a uint WorshipTime and two lists of HallOfFamePlayerInfo.
 * The layout is AutoSend, WorshipTime, then PowerList as a uint count and its entries, then
 * LevelList the same way; PowerList comes first on the wire although LevelList is declared first.
 */
using System.Collections.Generic;

internal class SC_GetHallOfFameData : ISerializePacket
{
    internal bool AutoSend;
    internal List<HallOfFamePlayerInfo> LevelList = new List<HallOfFamePlayerInfo>();
    internal List<HallOfFamePlayerInfo> PowerList = new List<HallOfFamePlayerInfo>();
    internal uint WorshipTime;

    internal SC_GetHallOfFameData()
      : base(4865)
    {
    }

    internal SC_GetHallOfFameData(GaldevioPacket r)
      : base(4865)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(AutoSend);
      w.Write(WorshipTime);
      w.Write((uint) PowerList.Count);
      foreach (var info2 in PowerList)
      {
        var value = info2;
        value.Serialize(w);
      }

      w.Write((uint) LevelList.Count);
      foreach (var playerInfo in LevelList)
      {
        var value = playerInfo;
        value.Serialize(w);
      }
    }

    /// <summary>
    /// Each list has its own count, so with counts 3 and 2 the reader builds three power entries,
    /// then reads the second count, then builds two level entries, appending to whatever the lists
    /// already hold.
    /// </summary>
    internal override void Deserialize(GaldevioPacket r)
    {
      AutoSend = r.ReadBool();
      WorshipTime = r.ReadUInt();
      var powerCount = r.ReadUInt();
      for (var index = 0U; index < powerCount; ++index)
      {
        var playerInfo = new HallOfFamePlayerInfo();
        playerInfo.Deserialize(r);
        PowerList.Add(playerInfo);
      }

      var levelCount = r.ReadUInt();
      for (var index = 0U; index < levelCount; ++index)
      {
        var playerInfo = new HallOfFamePlayerInfo();
        playerInfo.Deserialize(r);
        LevelList.Add(playerInfo);
      }
    }
}

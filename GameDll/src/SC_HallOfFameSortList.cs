/*
 * Packet 4870 with two lists of HallOfFamePlayerInfo and no other fields, laid out as PowerList's
 * uint count and entries followed by LevelList's count and entries.
 */
using System.Collections.Generic;

internal class SC_HallOfFameSortList : ISerializePacket
{
    internal List<HallOfFamePlayerInfo> LevelList = new List<HallOfFamePlayerInfo>();
    internal List<HallOfFamePlayerInfo> PowerList = new List<HallOfFamePlayerInfo>();

    internal SC_HallOfFameSortList()
      : base(4870)
    {
    }

    internal SC_HallOfFameSortList(GaldevioPacket r)
      : base(4870)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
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
    /// Deserialize only appends, so a packet built with the reading constructor starts from the two
    /// empty lists set by the field initializers; with counts 0 and 4 it adds nothing to PowerList
    /// and four entries to LevelList.
    /// </summary>
    internal override void Deserialize(GaldevioPacket r)
    {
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

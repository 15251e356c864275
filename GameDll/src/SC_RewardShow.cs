/*
 * Packet 779 whose payload is a list of OneReward entries, sent as a uint count followed by each
 * entry; Deserialize builds a new OneReward per count, lets it read its own fields, and appends it
 * to list.
 */
using System.Collections.Generic;

internal class SC_RewardShow : ISerializePacket
{
    internal List<OneReward> list = new List<OneReward>();

    internal SC_RewardShow()
      : base(779)
    {
    }

    internal SC_RewardShow(GaldevioPacket r)
      : base(779)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write((uint) list.Count);
      foreach (var oneReward in list)
        oneReward.Serialize(w);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      var num = r.ReadUInt();
      for (var index = 0U; index < num; ++index)
      {
        var oneReward = new OneReward();
        oneReward.Deserialize(r);
        list.Add(oneReward);
      }
    }
}

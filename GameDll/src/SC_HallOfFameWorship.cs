/*
 * Packet 4867 with a string TargetID, a bool Sucess and a list of HallOfFameRewardItem entries,
 * laid out in that order with the list as a uint count then each item. Deserialize creates a new
 * item per count, lets it read itself, and appends it to Reward.
 */
using System.Collections.Generic;

internal class SC_HallOfFameWorship : ISerializePacket
{
    internal List<HallOfFameRewardItem> Reward = new List<HallOfFameRewardItem>();
    internal bool Sucess;
    internal string TargetID = "";

    internal SC_HallOfFameWorship()
      : base(4867)
    {
    }

    internal SC_HallOfFameWorship(GaldevioPacket r)
      : base(4867)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(TargetID);
      w.Write(Sucess);
      w.Write((uint) Reward.Count);
      foreach (var reward in Reward)
        reward.Serialize(w);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      TargetID = r.ReadString();
      Sucess = r.ReadBool();
      var num = r.ReadUInt();
      for (var index = 0U; index < num; ++index)
      {
        var hallOfFameRewardItem = new HallOfFameRewardItem();
        hallOfFameRewardItem.Deserialize(r);
        Reward.Add(hallOfFameRewardItem);
      }
    }
}

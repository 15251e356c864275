/*
 * Packet 778 with a uint dressid, a string name, a bool robot and two lists, OneQiling entries
 * then OnePartner entries, each sent as a uint count followed by its items.
 */
using System.Collections.Generic;

internal class SC_LookPlayer : ISerializePacket
{
    internal uint dressid;
    internal string name = "";
    internal List<OnePartner> partnerlist = new List<OnePartner>();
    internal List<OneQiling> qilinglist = new List<OneQiling>();
    internal bool robot;

    internal SC_LookPlayer()
      : base(778)
    {
    }

    internal SC_LookPlayer(GaldevioPacket r)
      : base(778)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(dressid);
      w.Write(name);
      w.Write(robot);
      w.Write((uint) qilinglist.Count);
      foreach (var qiling in qilinglist)
        qiling.Serialize(w);
      w.Write((uint) partnerlist.Count);
      foreach (var partner in partnerlist)
        partner.Serialize(w);
    }

    /// <summary>
    /// The qiling count and all its items must be consumed before the partner count is read, so
    /// with one qiling and two partners the reader takes a count, one item, another count, then two
    /// items.
    /// </summary>
    internal override void Deserialize(GaldevioPacket r)
    {
      dressid = r.ReadUInt();
      name = r.ReadString();
      robot = r.ReadBool();
      var qilingCount = r.ReadUInt();
      for (var index = 0U; index < qilingCount; ++index)
      {
        var oneQiling = new OneQiling();
        oneQiling.Deserialize(r);
        qilinglist.Add(oneQiling);
      }

      var partnerCount = r.ReadUInt();
      for (var index = 0U; index < partnerCount; ++index)
      {
        var onePartner = new OnePartner();
        onePartner.Deserialize(r);
        partnerlist.Add(onePartner);
      }
    }
}

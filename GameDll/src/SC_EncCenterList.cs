/*
 * Packet 781 whose payload is only a list of EncCenterOneItem entries, sent as a uint count and
 * then each item's own serialized fields.
 */
using System.Collections.Generic;

internal class SC_EncCenterList : ISerializePacket
{
    internal List<EncCenterOneItem> enclist = new List<EncCenterOneItem>();

    internal SC_EncCenterList()
      : base(781)
    {
    }

    internal SC_EncCenterList(GaldevioPacket r)
      : base(781)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write((uint) enclist.Count);
      foreach (var encCenterOneItem in enclist)
        encCenterOneItem.Serialize(w);
    }

    /// <summary>
    /// Entries are appended to enclist rather than replacing it; for a count of 2 this builds and
    /// reads two items in turn, and a count of 0 adds nothing.
    /// </summary>
    internal override void Deserialize(GaldevioPacket r)
    {
      var num = r.ReadUInt();
      for (var index = 0U; index < num; ++index)
      {
        var encCenterOneItem = new EncCenterOneItem();
        encCenterOneItem.Deserialize(r);
        enclist.Add(encCenterOneItem);
      }
    }
}

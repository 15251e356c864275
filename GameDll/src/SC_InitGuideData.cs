/*
 * Packet 807 whose payload is a list of uints sent as a uint count followed by the values;
 * Deserialize appends each value it reads, so two entries take three uints on the wire.
 */
using System.Collections.Generic;

internal class SC_InitGuideData : ISerializePacket
{
    internal List<uint> list = new List<uint>();

    internal SC_InitGuideData()
      : base(807)
    {
    }

    internal SC_InitGuideData(GaldevioPacket r)
      : base(807)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write((uint) list.Count);
      foreach (var num in list)
        w.Write(num);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      var num = r.ReadUInt();
      for (var index = 0U; index < num; ++index)
        list.Add(r.ReadUInt());
    }
}

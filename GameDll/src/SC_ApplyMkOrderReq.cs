/*
 * Packet 811 carrying three strings and a variable-length list of strings. Serialize writes
 * productid, order and serial, then a uint count of args followed by each entry; Deserialize reads
 * the same sequence and appends every string it reads to args, so a count of 0 leaves args as it
 * was.
 */
using System.Collections.Generic;

internal class SC_ApplyMkOrderReq : ISerializePacket
{
    internal List<string> args = new List<string>();
    internal string order = "";
    internal string productid = "";
    internal string serial = "";

    internal SC_ApplyMkOrderReq()
      : base(811)
    {
    }

    internal SC_ApplyMkOrderReq(GaldevioPacket r)
      : base(811)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(productid);
      w.Write(order);
      w.Write(serial);
      w.Write((uint) args.Count);
      foreach (var arg in args)
        w.Write(arg);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      productid = r.ReadString();
      order = r.ReadString();
      serial = r.ReadString();
      var num = r.ReadUInt();
      for (var index = 0U; index < num; ++index)
        args.Add(r.ReadString());
    }
}

/*
 * Packet 771 holding a uint mcode and a list of ChargeGoods entries. The list goes on the wire as
 * a uint count followed by each entry's own serialized form, and Deserialize builds a fresh
 * ChargeGoods per counted entry, lets it read its own fields, then appends it to goodslist.
 */
using System.Collections.Generic;

internal class SC_ChargeQueryGoods : ISerializePacket
{
    internal List<ChargeGoods> goodslist = new List<ChargeGoods>();
    internal uint mcode;

    internal SC_ChargeQueryGoods()
      : base(771)
    {
    }

    internal SC_ChargeQueryGoods(GaldevioPacket r)
      : base(771)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(mcode);
      w.Write((uint) goodslist.Count);
      foreach (var chargeGoods in goodslist)
        chargeGoods.Serialize(w);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      mcode = r.ReadUInt();
      var num = r.ReadUInt();
      for (var index = 0U; index < num; ++index)
      {
        var chargeGoods = new ChargeGoods();
        chargeGoods.Deserialize(r);
        goodslist.Add(chargeGoods);
      }
    }
}

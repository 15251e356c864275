/*
 * Carries the IsUseJLD flag, then a uint count and that many tMulctAllResult entries, under packet
 * id 0x1507. Each entry writes and reads its own body. Deserialize appends to resultlist, so it
 * expects a fresh instance.
 */
using System;
using System.Collections.Generic;

internal class SC_FabaoMulctAll : ISerializePacket
{
    internal bool IsUseJLD;
    internal List<tMulctAllResult> resultlist = new List<tMulctAllResult>();

    internal SC_FabaoMulctAll() : base(0x1507)
    {
    }

    internal SC_FabaoMulctAll(GaldevioPacket r) : base(0x1507)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.IsUseJLD);
        w.Write((uint) this.resultlist.Count);
        foreach (tMulctAllResult result in this.resultlist)
        {
            result.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.IsUseJLD = r.ReadBool();
        // A count of zero yields no entries. Otherwise each entry is created, read in wire order
        // and then added.
        uint num = r.ReadUInt();
        for (uint i = 0; i < num; i = (i + 1))
        {
            tMulctAllResult item = new tMulctAllResult();
            item.Deserialize(r);
            this.resultlist.Add(item);
        }
    }
}

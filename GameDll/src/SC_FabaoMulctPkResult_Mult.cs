/*
 * Carries a uint count followed by that many tFabaoMulctPkResult entries under packet id 0x1505.
 * Each entry has the same layout as the single result in packet 0x1503.
 */
using System;
using System.Collections.Generic;

internal class SC_FabaoMulctPkResult_Mult : ISerializePacket
{
    internal List<tFabaoMulctPkResult> resultlist = new List<tFabaoMulctPkResult>();

    internal SC_FabaoMulctPkResult_Mult() : base(0x1505)
    {
    }

    internal SC_FabaoMulctPkResult_Mult(GaldevioPacket r) : base(0x1505)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write((uint) this.resultlist.Count);
        foreach (tFabaoMulctPkResult result in this.resultlist)
        {
            result.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        // Each entry gets a new object that reads its own bytes. A count of zero adds nothing, and
        // earlier contents stay because the list is not cleared.
        uint num = r.ReadUInt();
        for (uint i = 0; i < num; i = (i + 1))
        {
            tFabaoMulctPkResult item = new tFabaoMulctPkResult();
            item.Deserialize(r);
            this.resultlist.Add(item);
        }
    }
}

/*
 * A reply carrying a list of unsigned 32-bit values, sent as a uint count followed by that many
 * uints.
 */
using System;
using System.Collections.Generic;

//[协议]申请战斗力的列表返回

internal class SC_ApplyZDLList : ISerializePacket
{
    /// <summary>
    /// Filled by Deserialize, which appends to this list that starts out empty.
    /// </summary>
    internal List<uint> zdllist = new List<uint>();

    internal SC_ApplyZDLList()
        : base((int)MessageID.SC_APPLYZDLLIST)
    { }

    internal SC_ApplyZDLList(GaldevioPacket r)
        : base((int)MessageID.SC_APPLYZDLLIST)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // The count prefix: a list of three entries writes 3 and then three uints.
        w.Write((uint)this.zdllist.Count);
        foreach (uint data in this.zdllist)
        {
            w.Write(data);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        // A count of 0 leaves the list empty; otherwise each value read is appended in wire order.
        uint count = r.ReadUInt();
        for (uint i = 0; i < count; i++)
        {
            uint data = new uint();
            data = r.ReadUInt();
            this.zdllist.Add(data);
        }
    }
}

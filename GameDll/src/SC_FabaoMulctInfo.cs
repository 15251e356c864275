/*
 * Carries two counted lists back to back under packet id 0x150c: ComposeCount entries that each
 * serialize themselves, then plain uint typepos values. Each list has its own uint count in front
 * of it.
 */
using System;
using System.Collections.Generic;

internal class SC_FabaoMulctInfo : ISerializePacket
{
    internal List<ComposeCount> ComposeList = new List<ComposeCount>();
    internal List<uint> typeposList = new List<uint>();

    internal SC_FabaoMulctInfo() : base(0x150c)
    {
    }

    internal SC_FabaoMulctInfo(GaldevioPacket r) : base(0x150c)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write((uint) this.ComposeList.Count);
        foreach (ComposeCount count in this.ComposeList)
        {
            count.Serialize(w);
        }
        w.Write((uint) this.typeposList.Count);
        foreach (uint typepos in this.typeposList)
        {
            w.Write(typepos);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        uint count = r.ReadUInt();
        for (uint i = 0; i < count; i = (i + 1))
        {
            ComposeCount item = new ComposeCount();
            item.Deserialize(r);
            this.ComposeList.Add(item);
        }
        // This count is read only after every ComposeCount has used up its bytes. If a
        // ComposeCount reads a different length than it wrote, this value comes from the wrong
        // place.
        uint typeposCount = r.ReadUInt();
        for (uint j = 0; j < typeposCount; j = (j + 1))
        {
            this.typeposList.Add(r.ReadUInt());
        }
    }
}

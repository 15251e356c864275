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
        foreach (uint num in this.typeposList)
        {
            w.Write(num);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        uint num = r.ReadUInt();
        for (uint i = 0; i < num; i = (uint) (i + 1))
        {
            ComposeCount item = new ComposeCount();
            item.Deserialize(r);
            this.ComposeList.Add(item);
        }
        uint num3 = r.ReadUInt();
        for (uint j = 0; j < num3; j = (uint) (j + 1))
        {
            this.typeposList.Add(r.ReadUInt());
        }
    }
}

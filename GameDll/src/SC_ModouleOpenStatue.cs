/*
 * A reply listing ModuleStatue entries: a uint count is written first, then each entry writes
 * itself through its own Serialize. The layout of one entry therefore belongs to ModuleStatue and
 * has to match its Deserialize.
 */
using System;
using System.Collections.Generic;


//[协议]模块开启的状态
internal class SC_ModouleOpenStatue : ISerializePacket
{
    /// <summary>
    /// Starts empty; Deserialize appends one new ModuleStatue for each counted entry.
    /// </summary>
    internal System.Collections.Generic.List<ModuleStatue> ModuleStatueList = new List<ModuleStatue>();
    internal SC_ModouleOpenStatue()
        : base((int)MessageID.SC_MODOULEOPENSTATUE)
    { }

    internal SC_ModouleOpenStatue(GaldevioPacket r)
        : base((int)MessageID.SC_MODOULEOPENSTATUE)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write((uint)this.ModuleStatueList.Count);
        foreach (ModuleStatue data in this.ModuleStatueList)
        {
            data.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        // A count of zero gives an empty list, and nothing more is read.
        uint count = r.ReadUInt();
        for (uint i = 0; i < count; i++)
        {
            ModuleStatue data = new ModuleStatue();
            data.Deserialize(r);
            this.ModuleStatueList.Add(data);
        }
    }
}

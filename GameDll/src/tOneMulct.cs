using System.Collections.Generic;

/// <summary>
/// One robbery target in SC_FabaoMulctRequestList (0x1501): level, name, the partner ids shown,
/// and mtype (1 or below a real player, above 1 an NPC).
/// </summary>
internal class tOneMulct
{
    internal uint mtype;

    internal uint mlevel;

    internal string mname = "";

    internal List<uint> mpartners = new List<uint>();

    internal void Serialize(GaldevioPacket w)
    {
        w.Write(this.mtype);
        w.Write(this.mlevel);
        w.Write(this.mname);
        w.Write((uint)this.mpartners.Count);
        foreach (uint partner in this.mpartners)
        {
            w.Write(partner);
        }
    }

    internal void Deserialize(GaldevioPacket r)
    {
        this.mtype = r.ReadUInt();
        this.mlevel = r.ReadUInt();
        this.mname = r.ReadString();
        uint num = r.ReadUInt();
        for (uint i = 0; i < num; i++)
        {
            this.mpartners.Add(r.ReadUInt());
        }
    }
}

using System.Collections.Generic;

/// <summary>
/// One owned spirit weapon (器灵) in QL_SC_QLList (9472) and the activation reply: id, strengthen
/// level, temper level and the gems inlaid in it.
/// </summary>
class QiLingInfo
{
    internal uint qlid;
    internal uint level;        //强化等级
    internal byte cllevel;      //淬炼等级
    internal List<QiLingxianqian> xqlist = new List<QiLingxianqian>();  //镶嵌的宝石

    internal void Serialize(GaldevioPacket w)
    {
        w.Write(qlid);
        w.Write(level);
        w.Write(cllevel);
        w.Write((uint)xqlist.Count);
        foreach (QiLingxianqian xq in xqlist)
        {
            xq.Serialize(w);
        }
    }

    internal void Deserialize(GaldevioPacket r)
    {
        qlid = r.ReadUInt();
        level = r.ReadUInt();
        cllevel = r.ReadByte();
        uint count = r.ReadUInt();
        for (uint i = 0; i < count; i++)
        {
            QiLingxianqian xq = new QiLingxianqian();
            xq.Deserialize(r);
            xqlist.Add(xq);
        }
    }
}

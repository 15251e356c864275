/*
 * Lays out packet 0x1501 as errorcode, then a counted list of tOneMulct entries, then fabaospid.
 * Because fabaospid follows the variable-length list, it can only be read after every entry has
 * been parsed.
 */
using System;
using System.Collections.Generic;

internal class SC_FabaoMulctRequestList : ISerializePacket
{
    internal uint errorcode;
    internal uint fabaospid;
    internal List<tOneMulct> mulctlist = new List<tOneMulct>();

    internal SC_FabaoMulctRequestList() : base(0x1501)
    {
    }

    internal SC_FabaoMulctRequestList(GaldevioPacket r) : base(0x1501)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.errorcode);
        w.Write((uint) this.mulctlist.Count);
        foreach (tOneMulct mulct in this.mulctlist)
        {
            mulct.Serialize(w);
        }
        // fabaospid goes after the list rather than next to errorcode, and Deserialize reads it
        // from the same trailing spot.
        w.Write(this.fabaospid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.errorcode = r.ReadUInt();
        uint num = r.ReadUInt();
        for (uint i = 0; i < num; i = (i + 1))
        {
            tOneMulct item = new tOneMulct();
            item.Deserialize(r);
            this.mulctlist.Add(item);
        }
        this.fabaospid = r.ReadUInt();
    }
}

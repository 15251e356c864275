/*
 * A reply with errcode, a count-prefixed list of Resourcedata entries, and days. days is declared
 * before the list but written and read after it, so the wire order is errcode, count, entries,
 * days.
 */
using System;
using System.Collections.Generic;

//[协议]资源找回的数据

internal class SC_ZiYuanBackRet : ISerializePacket
{
    internal byte errcode;
    internal byte days;
    internal List<Resourcedata> datalist = new List<Resourcedata>();
    internal SC_ZiYuanBackRet()
        : base((int)MessageID.SC_ZIYUANBACKRET)
    { }

    internal SC_ZiYuanBackRet(GaldevioPacket r)
        : base((int)MessageID.SC_ZIYUANBACKRET)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.errcode);
        w.Write((uint)this.datalist.Count);
        foreach (Resourcedata rankData in this.datalist)
        {
            rankData.Serialize(w);
        }
        // Must stay after the list: Deserialize reads days only once every entry has been
        // consumed.
        w.Write(this.days);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.errcode = r.ReadByte();
        // The entry count; with 3, three Resourcedata entries each deserialize themselves before
        // days is read.
        uint count = r.ReadUInt();
        for (uint i = 0; i < count; i++)
        {
            Resourcedata rankData = new Resourcedata();
            rankData.Deserialize(r);
            this.datalist.Add(rankData);
        }
        this.days = r.ReadByte();
    }
}

/*
 * A reply with five fixed fields followed by a count-prefixed list of OneReward items. The wire
 * order is errorcode, id, mxanum, curnum and nextime, then the uint item count and each item's own
 * serialized form. Deserialize reads in exactly this order, and curnum is the only signed field.
 */
using System;
using System.Collections.Generic;


//[协议]在线礼包的当前的条数
internal class SC_NewOnlineGiftTimeRet : ISerializePacket
{
    internal uint errorcode;
    internal uint id;
    internal uint mxanum;
    /// <summary>
    /// Signed, written with Write(int) and read with ReadInt, unlike the uint fields around it.
    /// </summary>
    internal int curnum;
    internal uint nextime;

    internal List<OneReward> ItemList = new List<OneReward>();
    internal SC_NewOnlineGiftTimeRet()
        : base((int)MessageID.SC_NEWONLINEGIFTTIMERET)
    { }

    internal SC_NewOnlineGiftTimeRet(GaldevioPacket r)
        : base((int)MessageID.SC_NEWONLINEGIFTTIMERET)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.errorcode);
        w.Write(this.id);
        w.Write(this.mxanum);
        w.Write(this.curnum);
        w.Write(this.nextime);
        w.Write((uint)this.ItemList.Count);
        foreach (OneReward data in this.ItemList)
        {
            data.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.errorcode = r.ReadUInt();
        this.id = r.ReadUInt();
        this.mxanum = r.ReadUInt();
        this.curnum = r.ReadInt();
        this.nextime = r.ReadUInt();
        // The item count comes after nextime; with a count of 2, two OneReward entries are read
        // next, each deserializing its own fields.
        uint iCount = r.ReadUInt();
        for (uint i = 0; i < iCount; i++)
        {
            OneReward data = new OneReward();
            data.Deserialize(r);
            this.ItemList.Add(data);
        }
    }
}

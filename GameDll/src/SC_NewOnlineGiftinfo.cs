/*
 * A message holding mxanum, curnum and nextime followed by a count-prefixed list of OneReward
 * items. Its layout matches SC_NewOnlineGiftTimeRet without the leading errorcode and id fields.
 * Serialize and Deserialize go through the fields in the same order.
 */
using System;
using System.Collections.Generic;

///在线礼包

internal class SC_NewOnlineGiftinfo : ISerializePacket
{
    internal uint mxanum;
    /// <summary>
    /// A signed int on the wire, placed between two uints.
    /// </summary>
    internal int curnum;
    internal uint nextime;

    internal List<OneReward> ItemList = new List<OneReward>();
    internal SC_NewOnlineGiftinfo()
        : base((int)MessageID.SC_NEWONLINEGIFTINFO)
    { }

    internal SC_NewOnlineGiftinfo(GaldevioPacket r)
        : base((int)MessageID.SC_NEWONLINEGIFTINFO)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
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
        this.mxanum = r.ReadUInt();
        this.curnum = r.ReadInt();
        this.nextime = r.ReadUInt();
        // Zero leaves ItemList empty; otherwise each OneReward reads its own fields in turn.
        uint iCount = r.ReadUInt();
        for (uint i = 0; i < iCount; i++)
        {
            OneReward data = new OneReward();
            data.Deserialize(r);
            this.ItemList.Add(data);
        }
    }
}

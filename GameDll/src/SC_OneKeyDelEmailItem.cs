/*
 * A reply with a list of strings, sent as a uint count followed by each string, which is the same
 * layout SC_OneKeyGetEmailItem uses; Deserialize appends the strings in the order received.
 */
using System;
using System.Collections.Generic;

//协议一键删除所有没有物品的邮件
internal class SC_OneKeyDelEmailItem : ISerializePacket
{
    /// <summary>
    /// Starts empty, and a count of 0 on the wire leaves it empty.
    /// </summary>
    internal List<string> uuidllist = new List<string>();
    internal SC_OneKeyDelEmailItem()
        : base((int)MessageID.SC_ONEKEYDELEMAILITEM)
    { }

    internal SC_OneKeyDelEmailItem(GaldevioPacket r)
        : base((int)MessageID.SC_ONEKEYDELEMAILITEM)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write((uint)this.uuidllist.Count);
        foreach (string data in this.uuidllist)
        {
            w.Write(data);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        // The count decides how many ReadString calls follow, so it must equal the number of
        // strings written.
        uint count = r.ReadUInt();
        for (uint i = 0; i < count; i++)
        {
            string data;
            data = r.ReadString();
            this.uuidllist.Add(data);
        }

    }
}

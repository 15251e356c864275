/*
 * Sends taskid followed by a uint count and that many strings from parterlist, as packet 0x1107.
 * Deserialize reads them back in the same order.
 */
using System;
using System.Collections.Generic;

internal class CS_MissionXSRecieve : ISerializePacket
{
    internal List<string> parterlist = new List<string>();
    internal uint taskid;

    internal CS_MissionXSRecieve() : base(0x1107)
    {
    }

    internal CS_MissionXSRecieve(GaldevioPacket r) : base(0x1107)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.taskid);
        w.Write((uint) this.parterlist.Count);
        foreach (string str in this.parterlist)
        {
            w.Write(str);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.taskid = r.ReadUInt();
        // Deserialize appends to parterlist without clearing it, so reading into a used instance
        // keeps the earlier names. A count of zero leaves the list as it was.
        uint num = r.ReadUInt();
        for (uint i = 0; i < num; i = (i + 1))
        {
            this.parterlist.Add(r.ReadString());
        }
    }
}

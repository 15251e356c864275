/*
 * A reply carrying a list of PlayerInfo entries, sent as a uint count followed by each entry's own
 * serialized form. Nothing in this type limits the count.
 */
using System;
using System.Collections.Generic;

//[协议]战力排行榜前十名返回
internal class SC_ZDLTop10 : ISerializePacket
{
    /// <summary>
    /// Deserialize appends one new PlayerInfo for each counted entry.
    /// </summary>
    internal List<PlayerInfo> playerlist = new List<PlayerInfo>();
    internal SC_ZDLTop10()
        : base((int)MessageID.SC_ZDLTOP10)

    { }

    internal SC_ZDLTop10(GaldevioPacket r)
        : base((int)MessageID.SC_ZDLTOP10)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write((uint)this.playerlist.Count);
        foreach (PlayerInfo data in this.playerlist)
        {
            data.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        uint count = r.ReadUInt();
        for (uint i = 0; i < count; i++)
        {
            // A fresh PlayerInfo for each entry, which reads its own fields from the packet and is
            // then added in wire order.
            PlayerInfo data = new PlayerInfo();
            data.Deserialize(r);
            this.playerlist.Add(data);
        }
    }

}

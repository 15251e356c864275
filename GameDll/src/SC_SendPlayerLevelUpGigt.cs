/*
 * A message with a count-prefixed list of uints followed by a PlayerlvGiftList that serializes
 * itself. Deserialize reads the list first and then hands the rest of the packet to
 * PlayerlvGiftList.
 */
using System;
using System.Collections.Generic;

///[协议]已经占到的到等级奖励
internal class SC_SendPlayerLevelUpGigt : ISerializePacket
{
    internal List<uint> getlist = new List<uint>();
    /// <summary>
    /// Created here so that Deserialize can fill it in place.
    /// </summary>
    internal PlayerlvGiftList list = new PlayerlvGiftList();
    internal SC_SendPlayerLevelUpGigt()
        : base((int)MessageID.SC_SENDPLAYERLEVELUPGIGT)
    { }

    internal SC_SendPlayerLevelUpGigt(GaldevioPacket r)
        : base((int)MessageID.SC_SENDPLAYERLEVELUPGIGT)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write((uint)this.getlist.Count);
        foreach (uint rankData in this.getlist)
        {
            w.Write(rankData);
        }
        // Written after the uint list, so its data starts right after the last uint.
        this.list.Serialize(w);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        uint count = r.ReadUInt();
        for (uint i = 0; i < count; i++)
        {
            // Each uint is appended in wire order.
            this.getlist.Add(r.ReadUInt());
        }
        this.list.Deserialize(r);
    }
}

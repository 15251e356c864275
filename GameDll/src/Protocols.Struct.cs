/*
 * Packet payload types that each write their fields to a GaldevioPacket in a fixed order and read
 * them back in that same order, so reader and writer must agree field by field. Every list goes on
 * the wire as a uint count followed by each element's own serialized form, and element types
 * handle their own bytes. Deserialize fills the existing instance rather than returning a new one.
 */
using System.Collections.Generic;

class PlayerlvGiftList
{
    internal List<PlayerlvGift> list = new List<PlayerlvGift>();
    internal void Serialize(GaldevioPacket w)
    {
        // The count must come before the elements because Deserialize reads it first to know how
        // many PlayerlvGift entries to consume; an empty list writes only a zero count.
        uint count = (uint)list.Count;
        w.Write(count);
        foreach (var i in list)
        {
            i.Serialize(w);
        }
    }
    internal void Deserialize(GaldevioPacket r)
    {
        uint count = r.ReadUInt();
        // Items are appended to whatever the list already holds, so deserializing twice into one
        // instance doubles its contents; a count of 0 leaves it unchanged.
        for (uint i = 0; i < count; ++i)
        {
            var tmp3 = new PlayerlvGift();
            tmp3.Deserialize(r);
            list.Add(tmp3);
        }
    }
}
class QiLingxianqian
{
    internal uint index;
    internal uint defineid;
    internal void Serialize(GaldevioPacket w)
    {
        w.Write(index);
        w.Write(defineid);
    }
    internal void Deserialize(GaldevioPacket r)
    {
        index = r.ReadUInt();
        defineid = r.ReadUInt();
    }
}
class RPLogInfo
{
    internal string playername;
    internal byte color;
    internal List<OneReward> rpreward = new List<OneReward>();
    internal void Serialize(GaldevioPacket w)
    {
        w.Write(playername);
        w.Write(color);
        uint count = (uint)rpreward.Count;
        w.Write(count);
        foreach (var i in rpreward)
        {
            i.Serialize(w);
        }
    }
    internal void Deserialize(GaldevioPacket r)
    {
        playername = r.ReadString();
        color = r.ReadByte();
        uint count = r.ReadUInt();
        for (uint i = 0; i < count; ++i)
        {
            var tmp4 = new OneReward();
            tmp4.Deserialize(r);
            rpreward.Add(tmp4);
        }
    }
}
class Resourcedata
{
    internal byte id;
    internal string title;
    internal uint cost0;
    internal byte buynum0;
    internal uint cost1;
    internal byte buynum1;
    internal byte gettype;
	internal List<OneReward> reward = new List<OneReward>();
    internal void Serialize(GaldevioPacket w)
    {
        w.Write(id);
        w.Write(title);
        // Each cost and buy-count pair is written as a uint then a byte, matching the ReadUInt
        // then ReadByte calls in Deserialize.
        w.Write(cost0);
        w.Write(buynum0);
        w.Write(cost1);
        w.Write(buynum1);
        w.Write(gettype);
        uint count = (uint)reward.Count;
        w.Write(count);
        foreach (var i in reward)
        {
            i.Serialize(w);
        }
    }
    internal void Deserialize(GaldevioPacket r)
    {
        id = r.ReadByte();
        title = r.ReadString();
        cost0 = r.ReadUInt();
        buynum0 = r.ReadByte();
        cost1 = r.ReadUInt();
        buynum1 = r.ReadByte();
        gettype = r.ReadByte();
        uint count = r.ReadUInt();
        for (uint i = 0; i < count; ++i)
        {
            var tmp7 = new OneReward();
            tmp7.Deserialize(r);
            reward.Add(tmp7);
        }
    }
}
class SubmitArenaAchievementData
{
	internal List<SubmitArenaAchievementItem> List = new List<SubmitArenaAchievementItem>();
    internal void Serialize(GaldevioPacket w)
    {
        uint ListCount = (uint)List.Count;
        w.Write(ListCount);
        foreach (var ListItem in List)
        {
            ListItem.Serialize(w);
        }
    }
    internal void Deserialize(GaldevioPacket r)
    {
        uint ListCount = r.ReadUInt();
        for (uint i = 0; i < ListCount; i++)
        {
            var ListItem = new SubmitArenaAchievementItem();
            ListItem.Deserialize(r);
            List.Add(ListItem);
        }
    }
}

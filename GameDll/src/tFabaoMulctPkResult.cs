/*
 * Writes and reads the result as a fixed sequence with no field names: five uints, then droplist
 * and then cardreward, each led by a uint count. Serialize and Deserialize must keep this order in
 * step, or every later value is read from the wrong bytes.
 */
using System.Collections.Generic;

/// <summary>
/// Result of one treasure-fragment robbery (SC_FabaoMulctPkResult 0x1503 and its multiple form):
/// errorcode 0 on success; success is the fragment id gained, 0 for none.
/// </summary>
internal class tFabaoMulctPkResult
{
    internal uint errorcode;

    internal uint success;

    internal uint getexp;

    internal uint getbind;

    internal uint FacSkillAddExp;

    internal List<OneReward> droplist = new List<OneReward>();

    internal List<tCardReward> cardreward = new List<tCardReward>();

    internal void Serialize(GaldevioPacket w)
    {
        w.Write(this.errorcode);
        w.Write(this.success);
        w.Write(this.getexp);
        w.Write(this.getbind);
        w.Write(this.FacSkillAddExp);
        // The count goes first so Deserialize knows how many OneReward bodies follow; an empty
        // list writes just 0 and no items.
        w.Write((uint)this.droplist.Count);
        foreach (OneReward reward in this.droplist)
        {
            reward.Serialize(w);
        }
        w.Write((uint)this.cardreward.Count);
        foreach (tCardReward card in this.cardreward)
        {
            card.Serialize(w);
        }
    }

    internal void Deserialize(GaldevioPacket r)
    {
        this.errorcode = r.ReadUInt();
        this.success = r.ReadUInt();
        this.getexp = r.ReadUInt();
        this.getbind = r.ReadUInt();
        this.FacSkillAddExp = r.ReadUInt();
        // Items are appended to the existing lists, which are not cleared first, so a second
        // Deserialize on the same object keeps the earlier entries.
        uint num = r.ReadUInt();
        for (uint i = 0; i < num; i++)
        {
            OneReward reward = new OneReward();
            reward.Deserialize(r);
            this.droplist.Add(reward);
        }
        num = r.ReadUInt();
        for (uint i = 0; i < num; i++)
        {
            tCardReward card = new tCardReward();
            card.Deserialize(r);
            this.cardreward.Add(card);
        }
    }
}

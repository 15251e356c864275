/*
 * Defines three packet types: one with an empty body, one whose body is a bool flag followed by a
 * counted list of SubmitRewardItem entries, and one carrying a single byte. Each Deserialize reads
 * fields in exactly the order its Serialize writes them.
 */
using System.Collections.Generic;

internal class C2S_GetSubmitRankEnc : ISerializePacket
{
    internal C2S_GetSubmitRankEnc() : base(8720) {}
    internal C2S_GetSubmitRankEnc(GaldevioPacket r) : base(8720){Deserialize(r);}

    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {
    }
}

internal class S2C_GetSubmitRankEnc : ISerializePacket
{
    internal S2C_GetSubmitRankEnc() : base(8721) { }
    internal S2C_GetSubmitRankEnc(GaldevioPacket r) : base(8721) { Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        // The flag comes before the count, so a reader must take the bool before the uint count.
        w.Write(Sucess);
        w.Write((uint)List.Count);
        foreach (SubmitRewardItem item in List)
        {
            item.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        Sucess = r.ReadBool();
        // The loop appends to List without clearing it; a count of 0 reads nothing more.
        uint tCount = r.ReadUInt();
        for (uint i = 0; i < tCount; i++)
        {
            SubmitRewardItem tItem = new SubmitRewardItem();
            tItem.Deserialize(r);
            List.Add(tItem);
        }
    }

    internal bool Sucess;
    internal List<SubmitRewardItem> List = new List<SubmitRewardItem>();
}

internal class S2C_UpdateGetRankEncType : ISerializePacket
{
    internal S2C_UpdateGetRankEncType() : base(8722) { }
    internal S2C_UpdateGetRankEncType(GaldevioPacket r) : base(8722) { Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(Type);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        // Reads a single byte, matching the one byte that Serialize writes.
        Type = r.ReadByte();
    }

    internal byte Type;
}

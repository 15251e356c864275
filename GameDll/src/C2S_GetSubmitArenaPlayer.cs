/*
 * Defines four packet types of two kinds: ones with no body, and ones whose body is a uint count
 * followed by that many items, with each item serializing itself. Every type passes its own fixed
 * number to the ISerializePacket base. The constructor taking a GaldevioPacket fills the object at
 * once through Deserialize.
 */
using System.Collections.Generic;

internal class C2S_GetSubmitArenaPlayer : ISerializePacket
{
    internal C2S_GetSubmitArenaPlayer() : base(8709){}
    internal C2S_GetSubmitArenaPlayer(GaldevioPacket r) : base(8709){Deserialize(r);}

    /// <summary>
    /// Writes nothing, and Deserialize reads nothing, so the two stay in step.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {

    }
}

internal class S2C_GetSubmitArenaPlayer : ISerializePacket
{
    internal S2C_GetSubmitArenaPlayer() : base(8710) { }
    internal S2C_GetSubmitArenaPlayer(GaldevioPacket r) : base(8710) { Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        // The count goes first so Deserialize knows how many items follow; an empty list writes
        // only a 0.
        w.Write((uint)List.Count);
        foreach (SubmitArenaPlayerItem item in List)
        {
            item.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        uint tCount = r.ReadUInt();
        // Items are appended to List without clearing it, so deserializing into an already filled
        // object adds to what it holds; a count of 0 reads nothing further.
        for (uint i = 0; i < tCount; i++)
        {
            SubmitArenaPlayerItem tItem = new SubmitArenaPlayerItem();
            tItem.Deserialize(r);
            List.Add(tItem);
        }
    }

    internal List<SubmitArenaPlayerItem> List = new List<SubmitArenaPlayerItem>();
}

internal class C2S_GetSubmitArenaRecord : ISerializePacket
{
    internal C2S_GetSubmitArenaRecord() : base(8711) { }
    internal C2S_GetSubmitArenaRecord(GaldevioPacket r) : base(8711) { Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {

    }
}

internal class S2C_GetSubmitArenaRecord : ISerializePacket
{
    internal S2C_GetSubmitArenaRecord() : base(8712) { }
    internal S2C_GetSubmitArenaRecord(GaldevioPacket r) : base(8712) { Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write((uint)List.Count);
        foreach (SubmitArenaRecordItem item in List)
        {
            item.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        uint tCount = r.ReadUInt();
        for (uint i = 0; i < tCount; i++)
        {
            SubmitArenaRecordItem tItem = new SubmitArenaRecordItem();
            tItem.Deserialize(r);
            List.Add(tItem);
        }
    }

    internal List<SubmitArenaRecordItem> List = new List<SubmitArenaRecordItem>();
}

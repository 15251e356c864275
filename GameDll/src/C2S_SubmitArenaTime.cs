/// <summary>
/// Defines three packet types: one with an empty body, one carrying a uint Type and Count, and one
/// carrying a success flag, the same Type and Count, and a nested SubmitArenaTimeData block. In
/// each type, Deserialize reads fields in the same order Serialize writes them.
/// </summary>
internal class C2S_GetSubmitArenaData : ISerializePacket
{
    internal C2S_GetSubmitArenaData() : base(8717) {}
    internal C2S_GetSubmitArenaData(GaldevioPacket r) : base(8717) {Deserialize(r);}

    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {
    }
}

internal class C2S_BuySubmitArenaTime : ISerializePacket
{
    internal C2S_BuySubmitArenaTime() : base(8718) { }
    internal C2S_BuySubmitArenaTime(GaldevioPacket r) : base(8718) { Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        // Type is written before Count. Both are uint, so if one side swapped their order the
        // values would trade places without any read failing.
        w.Write(Type);
        w.Write(Count);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        Type = r.ReadUInt();
        Count = r.ReadUInt();
    }

    internal uint Type;
    internal uint Count;
}

internal class S2C_BuySubmitArenaTime : ISerializePacket
{
    internal S2C_BuySubmitArenaTime() : base(8719) { }
    internal S2C_BuySubmitArenaTime(GaldevioPacket r) : base(8719) { Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(Sucess);
        w.Write(Type);
        w.Write(Count);
        // The time block goes last, after the three scalar fields.
        TimeData.Serialize(w);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        Sucess = r.ReadBool();
        Type = r.ReadUInt();
        Count = r.ReadUInt();
        TimeData.Deserialize(r);
    }

    internal bool Sucess;
    internal uint Type;
    internal uint Count;
    internal SubmitArenaTimeData TimeData = new SubmitArenaTimeData();
}

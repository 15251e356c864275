/// <summary>
/// Asks the server for a demonstration fight: showtype 1 a recommended-lineup battle, 2 a
/// fashion preview, id naming which. The fight then comes as Batlle_SC_BattleInfo.
/// </summary>
class CS_BattleShow : ISerializePacket
{
    internal CS_BattleShow() : base((ushort)Net.Batlle_GaldevioPackt.Battle_CS_BattleShow)
    {
    }

    internal CS_BattleShow(GaldevioPacket r) : base((ushort)Net.Batlle_GaldevioPackt.Battle_CS_BattleShow)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.id);
        w.Write(this.showtype);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.id = r.ReadUInt();
        this.showtype = r.ReadUInt();
    }

    internal uint id;
    internal uint showtype;
}

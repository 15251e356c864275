/// <summary>
/// Passes 12831 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class GS_AlterEquipAttr : ISerializePacket
{
    internal GS_AlterEquipAttr() : base(12831)
    {
    }

    internal GS_AlterEquipAttr(GaldevioPacket r) : base(12831)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {
    }
}

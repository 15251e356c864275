/// <summary>
/// Passes 12832 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class SG_AlterEquipAttr : ISerializePacket
{
    internal SG_AlterEquipAttr() : base(12832)
    {
    }

    internal SG_AlterEquipAttr(GaldevioPacket r) : base(12832)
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

/// <summary>
/// Passes 12830 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class SG_AlterPartnerAttr : ISerializePacket
{
    internal SG_AlterPartnerAttr() : base(12830)
    {
    }

    internal SG_AlterPartnerAttr(GaldevioPacket r) : base(12830)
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

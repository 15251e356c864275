/// <summary>
/// Passes 12829 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class GS_AlterPartnerAttr : ISerializePacket
{
    internal GS_AlterPartnerAttr() : base(12829)
    {
    }

    internal GS_AlterPartnerAttr(GaldevioPacket r) : base(12829)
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

/// <summary>
/// Passes 12850 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class GS_DeleteMail : ISerializePacket
{
    internal GS_DeleteMail() : base(12850)
    {
    }

    internal GS_DeleteMail(GaldevioPacket r) : base(12850)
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

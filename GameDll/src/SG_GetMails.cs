/// <summary>
/// Passes 12849 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class SG_GetMails : ISerializePacket
{
    internal SG_GetMails() : base(12849)
    {
    }

    internal SG_GetMails(GaldevioPacket r) : base(12849)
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

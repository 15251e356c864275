/// <summary>
/// Passes 12848 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class GS_GetMails : ISerializePacket
{
    internal GS_GetMails() : base(12848)
    {
    }

    internal GS_GetMails(GaldevioPacket r) : base(12848)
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

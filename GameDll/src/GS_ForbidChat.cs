/// <summary>
/// Passes 12840 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class GS_ForbidChat : ISerializePacket
{
    internal GS_ForbidChat() : base(12840)
    {
    }

    internal GS_ForbidChat(GaldevioPacket r) : base(12840)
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

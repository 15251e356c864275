/// <summary>
/// Passes 12841 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class GS_QueryForbidChat : ISerializePacket
{
    internal GS_QueryForbidChat() : base(12841)
    {
    }

    internal GS_QueryForbidChat(GaldevioPacket r) : base(12841)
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

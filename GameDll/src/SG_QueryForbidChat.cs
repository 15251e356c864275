/// <summary>
/// Passes 12842 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class SG_QueryForbidChat : ISerializePacket
{
    internal SG_QueryForbidChat() : base(12842)
    {
    }

    internal SG_QueryForbidChat(GaldevioPacket r) : base(12842)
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

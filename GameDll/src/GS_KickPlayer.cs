/// <summary>
/// Passes 12835 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class GS_KickPlayer : ISerializePacket
{
    internal GS_KickPlayer() : base(12835)
    {
    }

    internal GS_KickPlayer(GaldevioPacket r) : base(12835)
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

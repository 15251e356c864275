/// <summary>
/// Passes 12836 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class GS_KickAllPlayer : ISerializePacket
{
    internal GS_KickAllPlayer() : base(12836)
    {
    }

    internal GS_KickAllPlayer(GaldevioPacket r) : base(12836)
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

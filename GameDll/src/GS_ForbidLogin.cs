/// <summary>
/// Passes 12837 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class GS_ForbidLogin : ISerializePacket
{
    internal GS_ForbidLogin() : base(12837)
    {
    }

    internal GS_ForbidLogin(GaldevioPacket r) : base(12837)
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

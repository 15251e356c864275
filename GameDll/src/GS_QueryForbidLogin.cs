/// <summary>
/// Passes 12838 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class GS_QueryForbidLogin : ISerializePacket
{
    internal GS_QueryForbidLogin() : base(12838)
    {
    }

    internal GS_QueryForbidLogin(GaldevioPacket r) : base(12838)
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

/// <summary>
/// Passes 12839 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class SG_QueryForbidLogin : ISerializePacket
{
    internal SG_QueryForbidLogin() : base(12839)
    {
    }

    internal SG_QueryForbidLogin(GaldevioPacket r) : base(12839)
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

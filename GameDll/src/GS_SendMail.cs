/// <summary>
/// Passes 12847 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class GS_SendMail : ISerializePacket
{
    internal GS_SendMail() : base(12847)
    {
    }

    internal GS_SendMail(GaldevioPacket r) : base(12847)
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

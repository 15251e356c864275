/// <summary>
/// Passes 12821 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class GS_DeleteEquips : ISerializePacket
{
    internal GS_DeleteEquips() : base(12821)
    {
    }

    internal GS_DeleteEquips(GaldevioPacket r) : base(12821)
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

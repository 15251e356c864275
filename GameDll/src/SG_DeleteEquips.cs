/// <summary>
/// Passes 12822 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class SG_DeleteEquips : ISerializePacket
{
    internal SG_DeleteEquips() : base(12822)
    {
    }

    internal SG_DeleteEquips(GaldevioPacket r) : base(12822)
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

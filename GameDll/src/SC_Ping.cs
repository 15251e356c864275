/// <summary>
/// A packet numbered 0 with no fields, so serialization writes and reads nothing.
/// </summary>
internal class SC_Ping : ISerializePacket
{
    internal SC_Ping() : base(0) { }
    internal SC_Ping(GaldevioPacket r) : base(0) { Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
    }
    internal override void Deserialize(GaldevioPacket r)
    {
    }
}

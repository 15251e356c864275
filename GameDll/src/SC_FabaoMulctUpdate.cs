/// <summary>
/// Wraps a single ComposeCount under packet id 0x150d. This is the same type listed in packet
/// 0x150c, and it writes and reads its own fields in place.
/// </summary>
internal class SC_FabaoMulctUpdate : ISerializePacket
{
    internal ComposeCount stUpdateData = new ComposeCount();

    internal SC_FabaoMulctUpdate() : base(0x150d)
    {
    }

    internal SC_FabaoMulctUpdate(GaldevioPacket r) : base(0x150d)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        this.stUpdateData.Serialize(w);
    }
    
    internal override void Deserialize(GaldevioPacket r)
    {
        this.stUpdateData.Deserialize(r);
    }
}

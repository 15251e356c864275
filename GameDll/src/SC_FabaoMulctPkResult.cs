/// <summary>
/// Wraps one tFabaoMulctPkResult under packet id 0x1503. The result is created with the packet and
/// serializes and deserializes its own fields in place.
/// </summary>
internal class SC_FabaoMulctPkResult : ISerializePacket
{
    internal tFabaoMulctPkResult result = new tFabaoMulctPkResult();

    internal SC_FabaoMulctPkResult() : base(0x1503)
    {
    }

    internal SC_FabaoMulctPkResult(GaldevioPacket r) : base(0x1503)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        this.result.Serialize(w);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.result.Deserialize(r);
    }
}

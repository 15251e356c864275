/// <summary>
/// Replies with errorcode and then id, both uints, under packet id 0x150b. The reading constructor
/// fills both at once, and both methods must keep this order.
/// </summary>
internal class SC_FabaoMulctGetRewardRet : ISerializePacket
{
    internal uint errorcode;
    internal uint id;

    internal SC_FabaoMulctGetRewardRet() : base(0x150b)
    {
    }

    internal SC_FabaoMulctGetRewardRet(GaldevioPacket r) : base(0x150b)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.errorcode);
        w.Write(this.id);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.errorcode = r.ReadUInt();
        this.id = r.ReadUInt();
    }
}

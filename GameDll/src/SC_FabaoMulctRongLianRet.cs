/// <summary>
/// Carries only the uint errorcode under packet id 0x1509. Serialize writes it, and Deserialize or
/// the reading constructor reads it back.
/// </summary>
internal class SC_FabaoMulctRongLianRet : ISerializePacket
{
    internal uint errorcode;

    internal SC_FabaoMulctRongLianRet() : base(0x1509)
    {
    }

    internal SC_FabaoMulctRongLianRet(GaldevioPacket r) : base(0x1509)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.errorcode);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.errorcode = r.ReadUInt();
    }
}

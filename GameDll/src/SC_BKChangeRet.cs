//[协议]变个边框的返回
 
internal class SC_BKChangeRet : ISerializePacket
{
    /// <summary>
    /// The only field of the reply, a uint named like the biankuangId in CS_BKChange, with nothing
    /// matching that request's biankuangType byte.
    /// </summary>
    internal uint biankuangId;
    
    internal SC_BKChangeRet()
        : base((int)MessageID.SC_BKCHANGERET)
    { }

    internal SC_BKChangeRet(GaldevioPacket r)
        : base((int)MessageID.SC_BKCHANGERET)
    {
        this.Deserialize(r);
    }

    /// <summary>
    /// Writes one uint, and Deserialize reads one uint back.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.biankuangId);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.biankuangId = r.ReadUInt();
    }

}

//[协议]离线经验兑换的返回

internal class SC_OfflineExpExChangeRet : ISerializePacket
{
    /// <summary>
    /// Written before offlineexp; both fields are uint.
    /// </summary>
    internal uint errorcode;
    internal uint offlineexp;
    internal SC_OfflineExpExChangeRet()
        : base((int)MessageID.SC_OFFLINEEXPEXCHANGERET)
    { }

    internal SC_OfflineExpExChangeRet(GaldevioPacket r)
        : base((int)MessageID.SC_OFFLINEEXPEXCHANGERET)
    {
        this.Deserialize(r);
    }

    /// <summary>
    /// The order is errorcode and then offlineexp, and Deserialize must read the same two uints in
    /// the same order.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.errorcode);
        w.Write(this.offlineexp);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.errorcode = r.ReadUInt();
        this.offlineexp = r.ReadUInt();
    }
}

///[协议]离线经验兑换

internal class CS_OfflineExpExChange : ISerializePacket
{
    /// <summary>
    /// The only payload, a single byte that Serialize writes and Deserialize reads back.
    /// </summary>
    internal byte exchangetype;
    internal CS_OfflineExpExChange()
        : base((int)MessageID.CS_OFFLINEEXPEXCHANGE)
    { }

    /// <summary>
    /// Builds the message from an incoming packet, reading exchangetype at once, so the byte is set
    /// before the constructor returns.
    /// </summary>
    internal CS_OfflineExpExChange(GaldevioPacket r)
        : base((int)MessageID.CS_OFFLINEEXPEXCHANGE)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.exchangetype);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.exchangetype = r.ReadByte();
    }
}

//[协议]领取在线奖励
internal class CS_OnlineGiftGet : ISerializePacket
{
    /// <summary>
    /// The gift identifier, sent as an unsigned 32-bit value; SC_OnlineGiftGetRet carries a giftid
    /// field of the same type.
    /// </summary>
    internal uint giftid;

    internal CS_OnlineGiftGet()
        : base((int)MessageID.CS_ONLINEGIFTGET)
    { }

    /// <summary>
    /// Fills giftid from the packet during construction.
    /// </summary>
    internal CS_OnlineGiftGet(GaldevioPacket r)
        : base((int)MessageID.CS_ONLINEGIFTGET)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.giftid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.giftid = r.ReadUInt();
    }
}

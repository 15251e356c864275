//[协议]领取在线礼包的时长
internal class CS_NewOnlineGiftGet : ISerializePacket
{
    /// <summary>
    /// A request with an empty body; the MessageID.CS_NEWONLINEGIFTGET tag set here is all the
    /// message carries.
    /// </summary>
    internal CS_NewOnlineGiftGet()
        : base((int)MessageID.CS_NEWONLINEGIFTGET)
    { }

    internal CS_NewOnlineGiftGet(GaldevioPacket r)
        : base((int)MessageID.CS_NEWONLINEGIFTGET)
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

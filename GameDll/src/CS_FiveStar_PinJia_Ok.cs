//[协议]5星好评领奖
internal class CS_FiveStar_PinJia_Ok : ISerializePacket
{
    /// <summary>
    /// The only payload, written and read as an unsigned 32-bit value.
    /// </summary>
    internal uint defineid;
    internal CS_FiveStar_PinJia_Ok()
        : base((int)MessageID.CS_FIVESTAR_PINJIA_OK)
    { }

    /// <summary>
    /// Builds the message from an incoming packet by reading defineid straight away.
    /// </summary>
    internal CS_FiveStar_PinJia_Ok(GaldevioPacket r)
        : base((int)MessageID.CS_FIVESTAR_PINJIA_OK)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.defineid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.defineid = r.ReadUInt();
    }


}

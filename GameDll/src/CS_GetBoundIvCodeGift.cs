//领取绑定码的礼品
internal class CS_GetBoundIvCodeGift : ISerializePacket
{
    /// <summary>
    /// A request with no payload: Serialize and Deserialize leave the packet untouched, so only the
    /// MessageID.CS_GETBOUNDIVCODEGIFT tag is sent.
    /// </summary>
    internal CS_GetBoundIvCodeGift()
        : base((int)MessageID.CS_GETBOUNDIVCODEGIFT)
    { }

    internal CS_GetBoundIvCodeGift(GaldevioPacket r)
        : base((int)MessageID.CS_GETBOUNDIVCODEGIFT)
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

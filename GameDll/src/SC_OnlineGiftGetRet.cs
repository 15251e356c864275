//[协议]领取在线奖励的返回
internal class SC_OnlineGiftGetRet : ISerializePacket
{
    /// <summary>
    /// The first of three uints on the wire, followed by giftid and gettime.
    /// </summary>
    internal uint errorcode;
    internal uint giftid;
    internal uint gettime;
    internal SC_OnlineGiftGetRet()
        : base((int)MessageID.SC_ONLINEGIFTGETRET)
    { }

    internal SC_OnlineGiftGetRet(GaldevioPacket r)
        : base((int)MessageID.SC_ONLINEGIFTGETRET)
    {
        this.Deserialize(r);
    }

    /// <summary>
    /// Writes errorcode, giftid and gettime in that order, and Deserialize reads them back in the
    /// same sequence.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.errorcode);
        w.Write(this.giftid);
        w.Write(this.gettime);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.errorcode = r.ReadUInt();
        this.giftid = r.ReadUInt();
        this.gettime = r.ReadUInt();
    }
}

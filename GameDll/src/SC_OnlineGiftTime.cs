//[协议]在线奖励的时间和礼包的id最大值
internal class SC_OnlineGiftTime : ISerializePacket
{
    /// <summary>
    /// The same two uint fields as the tail of SC_OnlineGiftGetRet, without its leading errorcode.
    /// </summary>
    internal uint giftid;
    internal uint gettime;
    internal SC_OnlineGiftTime()
        : base((int)MessageID.SC_ONLINEGIFTTIME)
    { }

    internal SC_OnlineGiftTime(GaldevioPacket r)
        : base((int)MessageID.SC_ONLINEGIFTTIME)
    {
        this.Deserialize(r);
    }

    /// <summary>
    /// Writes giftid and then gettime, the order Deserialize reads them in.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.giftid);
        w.Write(this.gettime);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.giftid = r.ReadUInt();
        this.gettime = r.ReadUInt();
    }
}

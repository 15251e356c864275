//[协议]领取资源找回的返回
internal class SC_GetZiYuanBackGiftRet : ISerializePacket
{
    /// <summary>
    /// The first byte of the reply, ahead of the index and itype bytes that match the fields of
    /// CS_GetZiYuanBackGift.
    /// </summary>
    internal byte errcode;

    /// <summary>
    ///index代表需要获取的是昨天，前天还是大前天的资源信息
    /// </summary>
    internal byte index;

    internal byte itype;
    internal SC_GetZiYuanBackGiftRet()
        : base((int)MessageID.SC_GETZIYUANBACKGIFTRET)
    { }

    internal SC_GetZiYuanBackGiftRet(GaldevioPacket r)
        : base((int)MessageID.SC_GETZIYUANBACKGIFTRET)
    {
        this.Deserialize(r);
    }

    /// <summary>
    /// Writes three single bytes in a fixed order, errcode, index and itype, and Deserialize reads
    /// them in the same sequence.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.errcode);
        w.Write(this.index);
        w.Write(this.itype);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.errcode = r.ReadByte();
        this.index = r.ReadByte();
        this.itype = r.ReadByte();
    }
}

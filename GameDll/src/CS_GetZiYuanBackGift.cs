//[协议]领取资源找回中的礼包

internal class CS_GetZiYuanBackGift : ISerializePacket
{
    ///index代表需要获取的是昨天，前天还是大前天的资源信息
    internal byte index;

    /// <summary>
    /// The second byte on the wire, after index; SC_GetZiYuanBackGiftRet carries the same index and
    /// itype bytes after its errcode.
    /// </summary>
    internal byte itype;
    internal CS_GetZiYuanBackGift()
        : base((int)MessageID.CS_GETZIYUANBACKGIFT)
    { }

    internal CS_GetZiYuanBackGift(GaldevioPacket r)
        : base((int)MessageID.CS_GETZIYUANBACKGIFT)
    {
        this.Deserialize(r);
    }

    /// <summary>
    /// Writes two single bytes, index and then itype, and Deserialize must read them in that order.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.index);
        w.Write(this.itype);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.index = r.ReadByte();
        this.itype = r.ReadByte();
    }
}

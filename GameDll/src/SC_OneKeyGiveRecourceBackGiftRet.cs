//[协议]一键领取资源找回的返回
internal class SC_OneKeyGiveRecourceBackGiftRet : ISerializePacket
{
    /// <summary>
    /// The only payload, a single byte that is written and read as it stands.
    /// </summary>
    internal byte errcode;
    /// <summary>
    /// Tagged with MessageID.SC_ONEKEYGETRECOURCEBACKGIFTRET, which is spelled differently from the
    /// class name.
    /// </summary>
    internal SC_OneKeyGiveRecourceBackGiftRet()
        : base((int)MessageID.SC_ONEKEYGETRECOURCEBACKGIFTRET)
    { }

    internal SC_OneKeyGiveRecourceBackGiftRet(GaldevioPacket r)
        : base((int)MessageID.SC_ONEKEYGETRECOURCEBACKGIFTRET)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.errcode);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.errcode = r.ReadByte();
    }
}

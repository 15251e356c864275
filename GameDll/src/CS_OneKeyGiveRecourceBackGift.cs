///[协议]一键领取资源找回
internal class CS_OneKeyGiveRecourceBackGift : ISerializePacket
{
    /// <summary>
    /// Tagged with MessageID.CS_ONEKEYGETRECOURCEBACKGIFT, which is spelled differently from the
    /// class name; the body is empty, so Serialize and Deserialize do nothing.
    /// </summary>
    internal CS_OneKeyGiveRecourceBackGift()
        : base((int)MessageID.CS_ONEKEYGETRECOURCEBACKGIFT)
    { }

    internal CS_OneKeyGiveRecourceBackGift(GaldevioPacket r)
        : base((int)MessageID.CS_ONEKEYGETRECOURCEBACKGIFT)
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

//[协议]一键领取所有的邮件

internal class CS_OneKeyGetEmailItem : ISerializePacket
{

    /// <summary>
    /// The body is empty; both serialization methods do nothing, so sending this message sends just
    /// its MessageID.CS_ONEKEYGETEMAILITEM tag.
    /// </summary>
    internal CS_OneKeyGetEmailItem()
        : base((int)MessageID.CS_ONEKEYGETEMAILITEM)
    { }

    internal CS_OneKeyGetEmailItem(GaldevioPacket r)
        : base((int)MessageID.CS_ONEKEYGETEMAILITEM)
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

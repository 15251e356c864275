//[协议]一键删除所有没有物品的邮件
internal class CS_OneKeyDelEmail : ISerializePacket
{
    /// <summary>
    /// Carries no fields; Serialize and Deserialize are empty, so the request is known only by
    /// MessageID.CS_ONEKEYDELEMAIL.
    /// </summary>
    internal CS_OneKeyDelEmail()
        : base((int)MessageID.CS_ONEKEYDELEMAIL)
    { }

    internal CS_OneKeyDelEmail(GaldevioPacket r)
        : base((int)MessageID.CS_ONEKEYDELEMAIL)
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

//[协议]领取绑定码的礼品的返回

internal class SC_GetBoundIvCodeGiftRet : ISerializePacket
{

    /// <summary>
    /// One raw byte, not a bool: despite the name it can carry any value from 0 to 255, and
    /// Serialize and Deserialize pass it through unchanged.
    /// </summary>
    internal byte isSuccess;
    internal SC_GetBoundIvCodeGiftRet()
        : base((int)MessageID.SC_GETBOUNDIVCODEGIFTRET)
    { }

    internal SC_GetBoundIvCodeGiftRet(GaldevioPacket r)
        : base((int)MessageID.SC_GETBOUNDIVCODEGIFTRET)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // The body is this single byte.
        w.Write(this.isSuccess);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.isSuccess = r.ReadByte();
    }
}

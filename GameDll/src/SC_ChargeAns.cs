//[协议]充值验证返回

internal class SC_ChargeAns : ISerializePacket
{
    /// <summary>
    /// Starts as an empty string and is replaced by the string that Deserialize reads.
    /// </summary>
    internal string orderId = "";
    internal SC_ChargeAns()
        : base((int)MessageID.SC_CHARGEANS)
    { }

    internal SC_ChargeAns(GaldevioPacket r)
        : base((int)MessageID.SC_CHARGEANS)
    {
        this.Deserialize(r);
    }

    /// <summary>
    /// The body is this one string.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.orderId);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.orderId = r.ReadString();
    }

}

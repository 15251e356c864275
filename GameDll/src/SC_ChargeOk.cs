//[协议]充值成功

internal class SC_ChargeOk : ISerializePacket
{
    /// <summary>
    /// Starts as an empty string; Deserialize replaces it with the one string in the body.
    /// </summary>
    internal string productname="";
    internal SC_ChargeOk()
        : base((int)MessageID.SC_CHARGEOK)
    { }

    internal SC_ChargeOk(GaldevioPacket r)
        : base((int)MessageID.SC_CHARGEOK)
    {
        this.Deserialize(r);
    }

    /// <summary>
    /// Writes only productname, matched by a single ReadString.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.productname);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.productname = r.ReadString();
    }

}

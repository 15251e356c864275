//[协议]尝试绑定邀请码
internal class CS_TryBoundIvCode :ISerializePacket
{


    /// <summary>
    /// 机器码
    /// </summary>
    internal string IMEIID="";

    /// <summary>
    /// 需要绑定的邀请码
    /// </summary>
    internal string BoundIvCode="";
    /// <summary>
    /// Both string fields start as empty strings, so a request built here and sent without setting
    /// them writes two empty strings rather than nulls.
    /// </summary>
    internal CS_TryBoundIvCode()
        : base((int)MessageID.CS_TRYBOUNDIVCODE)
    { }

    internal CS_TryBoundIvCode(GaldevioPacket r)
        : base((int)MessageID.CS_TRYBOUNDIVCODE)
    {
        this.Deserialize(r);
    }

    /// <summary>
    /// Writes IMEIID before BoundIvCode, and Deserialize reads the two strings in that same order,
    /// so the order must not change.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.IMEIID);
        w.Write(this.BoundIvCode);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.IMEIID = r.ReadString();
        this.BoundIvCode = r.ReadString();
    }
}

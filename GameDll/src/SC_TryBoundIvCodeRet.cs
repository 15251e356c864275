//[协议]尝试绑定邀请码的返回

internal class SC_TryBoundIvCodeRet : ISerializePacket
{

    /// <summary>
    /// 绑定是否成功0为成功，1为自己的机器码不对，2为邀请码绑定过了，3为需要绑定的邀请码不存在
    /// </summary>
    internal byte RetCode;

    ///机器码
    internal string boundid="";
    ///信息
    internal string tips="";
    /// <summary>
    /// The strings default to empty and RetCode to 0, which the field comment lists as success, so
    /// an unfilled instance reports success.
    /// </summary>
    internal SC_TryBoundIvCodeRet()
        : base((int)MessageID.SC_TRYBOUNDIVCODERET)
    { }

    internal SC_TryBoundIvCodeRet(GaldevioPacket r)
        : base((int)MessageID.SC_TRYBOUNDIVCODERET)
    {
        this.Deserialize(r);
    }

    /// <summary>
    /// Writes the RetCode byte and then the boundid and tips strings; Deserialize reads a byte, a
    /// string and a string in that order.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.RetCode);
        w.Write(this.boundid);
        w.Write(this.tips);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.RetCode = r.ReadByte();
        this.boundid = r.ReadString();
        this.tips = r.ReadString();
    }
}

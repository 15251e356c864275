///[协议]发送邀请码数据

internal class SC_SendIvCodeData : ISerializePacket
{
    /// <summary>
    /// 自己的邀请码
    /// </summary>
    internal string MYIVcode="";

    /// <summary>
    /// 是否已经有绑定的人
    /// </summary>
    internal byte IfHasBound;

    /// <summary>
    /// 绑定的人编号
    /// </summary>
    internal string BoundCode="";

    /// <summary>
    /// 是否可以领取礼包
    /// </summary>
    internal byte IsCanGetEnc;
    /// <summary>
    /// Both strings default to empty, so an instance sent without setting them writes empty strings
    /// rather than nulls.
    /// </summary>
    internal SC_SendIvCodeData()
        : base((int)MessageID.SC_SENDIVCODEDATA)
    { }

    internal SC_SendIvCodeData(GaldevioPacket r)
        : base((int)MessageID.SC_SENDIVCODEDATA)
    {
        this.Deserialize(r);
    }

    /// <summary>
    /// The layout alternates string and byte: MYIVcode, IfHasBound, BoundCode, IsCanGetEnc.
    /// Deserialize reads in the same order, so moving one field would shift every read after it.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.MYIVcode);
        w.Write(this.IfHasBound);
        w.Write(this.BoundCode);
        w.Write(this.IsCanGetEnc);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.MYIVcode = r.ReadString();
        // Read as a raw byte, not a bool, so any value from 0 to 255 comes through unchanged.
        this.IfHasBound = r.ReadByte();
        this.BoundCode = r.ReadString();
        this.IsCanGetEnc = r.ReadByte();
    }
}

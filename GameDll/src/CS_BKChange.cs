//[协议]变换边框

internal class CS_BKChange : ISerializePacket
{
    /// <summary>
    /// Written first, as an unsigned 32-bit value, ahead of biankuangType.
    /// </summary>
    internal uint biankuangId;
    internal byte biankuangType;
    internal CS_BKChange()
        : base((int)MessageID.CS_BKCHANGE)
    { }

    internal CS_BKChange(GaldevioPacket r)
        : base((int)MessageID.CS_BKCHANGE)
    {
        this.Deserialize(r);
    }

    /// <summary>
    /// Writes biankuangId and then biankuangType; Deserialize reads a uint and then a byte in that
    /// same order, so a change to one method must be made in both.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.biankuangId);
        w.Write(this.biankuangType);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.biankuangId = r.ReadUInt();
        this.biankuangType = r.ReadByte();
    }

}

//[协议]领取等级奖励
internal class CS_LevelReward : ISerializePacket
{
    /// <summary>
    /// Holds 0 to 255 and goes on the wire as one byte; SC_LevelReward returns a defineid of the
    /// same width.
    /// </summary>
    internal byte defineid;
    internal CS_LevelReward()
        : base((int)MessageID.CS_LEVELREWARD)
    { }

    internal CS_LevelReward(GaldevioPacket r)
        : base((int)MessageID.CS_LEVELREWARD)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // Writes only this byte, and Deserialize reads exactly one byte back.
        w.Write(this.defineid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.defineid = r.ReadByte();
    }
}

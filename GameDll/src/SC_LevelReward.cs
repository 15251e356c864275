//[协议]领取等级奖励的返回

internal class SC_LevelReward : ISerializePacket
{
    /// <summary>
    /// The same one-byte width as the defineid in CS_LevelReward.
    /// </summary>
    internal byte defineid;
    /// <summary>
    /// The second byte, read after defineid.
    /// </summary>
    internal byte errId;
    internal SC_LevelReward()
        : base((int)MessageID.SC_LEVELREWARD)
    { }

    internal SC_LevelReward(GaldevioPacket r)
        : base((int)MessageID.SC_LEVELREWARD)
    {
        this.Deserialize(r);
    }

    /// <summary>
    /// Writes defineid and then errId, which is the order Deserialize expects.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.defineid);
        w.Write(this.errId);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.defineid = r.ReadByte();
        this.errId = r.ReadByte();
    }

}

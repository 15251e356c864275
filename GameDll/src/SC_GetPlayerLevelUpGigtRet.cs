///[协议]领取升级礼包返回结果
internal class SC_GetPlayerLevelUpGigtRet : ISerializePacket
{
    /// <summary>
    /// Written first and followed by errorcode; both fields are uint.
    /// </summary>
    internal uint id;
    internal uint errorcode;

    internal SC_GetPlayerLevelUpGigtRet()
        : base((int)MessageID.SC_GETPLAYERLEVELUPGIGTRET)
    { }

    internal SC_GetPlayerLevelUpGigtRet(GaldevioPacket r)
        : base((int)MessageID.SC_GETPLAYERLEVELUPGIGTRET)
    {
        this.Deserialize(r);
    }

    /// <summary>
    /// The order is id and then errorcode, and Deserialize must read the two uints in that same
    /// order.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.id);
        w.Write(this.errorcode);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.id = r.ReadUInt();
        this.errorcode = r.ReadUInt();
    }
}

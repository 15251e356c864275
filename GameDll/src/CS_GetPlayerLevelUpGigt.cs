///[协议]领取升级礼包 
internal class CS_GetPlayerLevelUpGigt : ISerializePacket
{
    /// <summary>
    /// The only payload, written and read as an unsigned 32-bit value by Serialize and Deserialize.
    /// </summary>
    internal uint defineid;
    internal CS_GetPlayerLevelUpGigt()
        : base((int)MessageID.CS_GETPLAYERLEVELUPGIGT)
    { }

    /// <summary>
    /// Reads defineid from the packet during construction, so the instance is filled in when the
    /// constructor returns.
    /// </summary>
    internal CS_GetPlayerLevelUpGigt(GaldevioPacket r)
        : base((int)MessageID.CS_GETPLAYERLEVELUPGIGT)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.defineid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.defineid = r.ReadUInt();
    }
}

//[协议]同步离线经验

internal class SC_OfflineExp : ISerializePacket
{
    /// <summary>
    /// The only payload, an unsigned 32-bit value that Serialize writes and Deserialize reads.
    /// </summary>
    internal uint offlineexp;
    internal SC_OfflineExp()
        : base((int)MessageID.SC_OFFLINEEXP)
    { }

    /// <summary>
    /// Reads offlineexp during construction.
    /// </summary>
    internal SC_OfflineExp(GaldevioPacket r)
        : base((int)MessageID.SC_OFFLINEEXP)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.offlineexp);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.offlineexp = r.ReadUInt();
    }
}

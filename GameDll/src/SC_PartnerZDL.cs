//[协议]通知战斗力
internal class SC_PartnerZDL : ISerializePacket
{
    /// <summary>
    /// The only field, sent as an unsigned 32-bit value.
    /// </summary>
    internal uint PartnerZDL;
    internal SC_PartnerZDL()
        : base((int)MessageID.SC_PARTNERZDL)
    { }

    /// <summary>
    /// Reads PartnerZDL at construction.
    /// </summary>
    internal SC_PartnerZDL(GaldevioPacket r)
        : base((int)MessageID.SC_PARTNERZDL)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.PartnerZDL);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.PartnerZDL = r.ReadUInt();
    }
}

/// <summary>
/// Packet 790 carrying one string, emailid, which starts empty and is the only value written or
/// read for this packet.
/// </summary>
internal class CS_GetEmailItem : ISerializePacket
{
    internal string emailid = "";

    internal CS_GetEmailItem()
      : base(790)
    {
    }

    internal CS_GetEmailItem(GaldevioPacket r)
      : base(790)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(emailid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      emailid = r.ReadString();
    }
}

/// <summary>
/// Packet 791 carrying one string, emailid, which starts empty and is the only value written by
/// Serialize and read by Deserialize.
/// </summary>
internal class SC_GetEmailItem : ISerializePacket
{
    internal string emailid = "";

    internal SC_GetEmailItem()
      : base(791)
    {
    }

    internal SC_GetEmailItem(GaldevioPacket r)
      : base(791)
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

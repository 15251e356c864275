/// <summary>
/// Packet 794 carrying one string, emailid, which starts empty and is the whole payload, written
/// with Write and read with ReadString.
/// </summary>
internal class SC_DelEmail : ISerializePacket
{
    internal string emailid = "";

    internal SC_DelEmail()
      : base(794)
    {
    }

    internal SC_DelEmail(GaldevioPacket r)
      : base(794)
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

/// <summary>
/// Packet 793 carrying one string, emailid, which starts empty, so a freshly built packet writes an
/// empty string until a value is assigned.
/// </summary>
internal class CS_DelEmail : ISerializePacket
{
    internal string emailid = "";

    internal CS_DelEmail()
      : base(793)
    {
    }

    internal CS_DelEmail(GaldevioPacket r)
      : base(793)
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

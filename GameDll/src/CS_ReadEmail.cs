/// <summary>
/// Packet 789 carrying one string, emailid, which starts empty and is the only value that Serialize
/// writes and Deserialize reads.
/// </summary>
internal class CS_ReadEmail : ISerializePacket
{
    internal string emailid = "";

    internal CS_ReadEmail()
      : base(789)
    {
    }

    internal CS_ReadEmail(GaldevioPacket r)
      : base(789)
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

/// <summary>
/// Packet 803 with two uints; errorcode is written and read before defineid, the reverse of their
/// declaration order, and both methods must keep that sequence.
/// </summary>
internal class SC_FundBackRet : ISerializePacket
{
    internal uint defineid;
    internal uint errorcode;

    internal SC_FundBackRet()
      : base(803)
    {
    }

    internal SC_FundBackRet(GaldevioPacket r)
      : base(803)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(errorcode);
      w.Write(defineid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      errorcode = r.ReadUInt();
      defineid = r.ReadUInt();
    }
}

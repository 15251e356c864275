/// <summary>
/// Packet 787 holding two strings; although msg is declared first, targetId goes on the wire first
/// and Deserialize reads it first, so declaration order says nothing about layout.
/// </summary>
internal class CS_SendEmail : ISerializePacket
{
    internal string msg = "";
    internal string targetId = "";

    internal CS_SendEmail()
      : base(787)
    {
    }

    internal CS_SendEmail(GaldevioPacket r)
      : base(787)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(targetId);
      w.Write(msg);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      targetId = r.ReadString();
      msg = r.ReadString();
    }
}

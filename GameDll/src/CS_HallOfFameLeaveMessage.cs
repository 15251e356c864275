/// <summary>
/// Packet 4868 carrying one string, Message, which starts empty and forms the entire payload,
/// written with Write and read with ReadString.
/// </summary>
internal class CS_HallOfFameLeaveMessage : ISerializePacket
{
    internal string Message = "";

    internal CS_HallOfFameLeaveMessage()
      : base(4868)
    {
    }

    internal CS_HallOfFameLeaveMessage(GaldevioPacket r)
      : base(4868)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(Message);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      Message = r.ReadString();
    }
}

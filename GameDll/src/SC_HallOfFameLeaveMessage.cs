/// <summary>
/// Packet 4869 with a bool Sucess followed by a string Message; both methods use that order, which
/// is the reverse of how the fields are declared.
/// </summary>
internal class SC_HallOfFameLeaveMessage : ISerializePacket
{
    internal string Message = "";
    internal bool Sucess;

    internal SC_HallOfFameLeaveMessage()
      : base(4869)
    {
    }

    internal SC_HallOfFameLeaveMessage(GaldevioPacket r)
      : base(4869)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(Sucess);
      w.Write(Message);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      Sucess = r.ReadBool();
      Message = r.ReadString();
    }
}

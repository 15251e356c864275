/// <summary>
/// Packet 773 with a byte channel, a string msg and a byte from; the string sits between the two
/// bytes on the wire, and Deserialize reads channel, msg and from in that order.
/// </summary>
internal class SC_PlayerChatRespone : ISerializePacket
{
    internal byte channel;
    internal byte from;
    internal string msg = "";

    internal SC_PlayerChatRespone()
      : base(773)
    {
    }

    internal SC_PlayerChatRespone(GaldevioPacket r)
      : base(773)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(channel);
      w.Write(msg);
      w.Write(from);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      channel = r.ReadByte();
      msg = r.ReadString();
      from = r.ReadByte();
    }
}

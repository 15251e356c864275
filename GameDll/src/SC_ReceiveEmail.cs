/// <summary>
/// Packet 788 that holds one EmailOneItem and hands both writing and reading to it, so its payload
/// is exactly that item's layout.
/// </summary>
internal class SC_ReceiveEmail : ISerializePacket
{
    internal EmailOneItem mail = new EmailOneItem();

    internal SC_ReceiveEmail()
      : base(788)
    {
    }

    internal SC_ReceiveEmail(GaldevioPacket r)
      : base(788)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      mail.Serialize(w);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      mail.Deserialize(r);
    }
}

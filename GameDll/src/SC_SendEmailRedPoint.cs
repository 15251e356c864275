/// <summary>
/// Packet 792 with a single bool, have_item, written with the bool overload and read back with
/// ReadBool as the whole payload.
/// </summary>
internal class SC_SendEmailRedPoint : ISerializePacket
{
    internal bool have_item;

    internal SC_SendEmailRedPoint()
      : base(792)
    {
    }

    internal SC_SendEmailRedPoint(GaldevioPacket r)
      : base(792)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(have_item);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      have_item = r.ReadBool();
    }
}

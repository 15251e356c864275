/// <summary>
/// One buff offered in the SuiLuan dungeon (随乱): its SuiLuan buff id and the stars it costs.
/// </summary>
internal class ChoosePropItem
{
    internal uint defineid;

    internal uint consume;

    internal void Serialize(GaldevioPacket w)
    {
        w.Write(this.defineid);
        w.Write(this.consume);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        this.defineid = r.ReadUInt();
        this.consume = r.ReadUInt();
    }
}

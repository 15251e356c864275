/// <summary>
/// One reward of a won trial floor: its reward type, the amount and the crit level it rolled.
/// </summary>
class FightEndEnc
{
    internal uint enctype;
    internal uint num;
    internal int baoji;

    internal void Serialize(GaldevioPacket w)
    {
        w.Write(enctype);
        w.Write(num);
        w.Write(baoji);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        enctype = r.ReadUInt();
        num = r.ReadUInt();
        baoji = r.ReadInt();
    }
}

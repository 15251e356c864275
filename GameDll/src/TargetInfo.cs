/// <summary>
/// One target line of a recorded attack: what happened (type, effect id, value) to which position,
/// and the HP and anger it was left with. Large values travel as doubles, like stKFFighter.
/// </summary>
class TargetInfo
{
    internal int type;
    internal int pos;
    internal long hp;
    internal long anger;
    internal uint effectid;
    internal long param1;

    internal void Serialize(GaldevioPacket w)
    {
        w.Write(type);
        w.Write(pos);
        w.Write((double)hp);
        w.Write((double)anger);
        w.Write(effectid);
        w.Write((double)param1);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        type = r.ReadInt();
        pos = r.ReadInt();
        hp = (long)r.ReadDouble();
        anger = (long)r.ReadDouble();
        effectid = r.ReadUInt();
        param1 = (long)r.ReadDouble();
    }
}

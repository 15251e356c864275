/// <summary>
/// Writes one boss record's seven fields to a GaldevioPacket and reads them back in the same fixed
/// order: a string, two uints, a string, a byte, then two uints; reordering one method without the
/// other shifts every later read onto the wrong field.
/// </summary>
internal class MBossBase
{
    internal string bossguid;
    internal uint bossid;
    internal uint modelid;
    internal string bossname;
    internal byte bosscolor;
    internal uint opentime;
    internal uint endtime;

    internal void Serialize(GaldevioPacket w)
    {
        w.Write(bossguid);
        w.Write(bossid);
        w.Write(modelid);
        w.Write(bossname);
        w.Write(bosscolor);
        w.Write(opentime);
        w.Write(endtime);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        bossguid = r.ReadString();
        bossid = r.ReadUInt();
        modelid = r.ReadUInt();
        bossname = r.ReadString();
        bosscolor = r.ReadByte();
        opentime = r.ReadUInt();
        endtime = r.ReadUInt();
    }

}

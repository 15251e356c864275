/// <summary>
/// Packs eight fields into a GaldevioPacket and unpacks them in the identical order: a byte, a
/// string, a byte, a uint, a string, then three uints. Deserialize takes values purely by position,
/// so any field added or moved must change both methods at the same spot.
/// </summary>
internal class MBossRedPacket
{
    internal byte wintype;
    internal string beatname;
    internal byte color;
    internal uint serverid;
    internal string servername;
    internal uint rpopentime;
    internal uint rpendtime;
    internal uint loottimes;

    internal void Serialize(GaldevioPacket w)
    {
        w.Write(wintype);
        w.Write(beatname);
        w.Write(color);
        w.Write(serverid);
        w.Write(servername);
        w.Write(rpopentime);
        w.Write(rpendtime);
        w.Write(loottimes);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        wintype = r.ReadByte();
        beatname = r.ReadString();
        color = r.ReadByte();
        serverid = r.ReadUInt();
        servername = r.ReadString();
        rpopentime = r.ReadUInt();
        rpendtime = r.ReadUInt();
        loottimes = r.ReadUInt();
    }

}

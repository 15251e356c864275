/// <summary>
/// One line of the beast-incursion rankings: the player, the name colour, VIP level and the
/// contribution or damage value.
/// </summary>
class MonsterUpOneSort
{
    internal string playerid;
    internal string name;
    internal uint color;
    internal uint viplevel;
    internal uint value;

    internal void Serialize(GaldevioPacket w)
    {
        w.Write(playerid);
        w.Write(name);
        w.Write(color);
        w.Write(viplevel);
        w.Write(value);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        playerid = r.ReadString();
        name = r.ReadString();
        color = r.ReadUInt();
        viplevel = r.ReadUInt();
        value = r.ReadUInt();
    }
}

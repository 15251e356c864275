/// <summary>
/// The first-ranked player of the SuiLuan dungeon: head icon, colour, name and stars.
/// </summary>
internal class stSjzdFristInfo
{
    internal uint icon;

    internal uint color;

    internal string name = "";

    internal uint star;

    internal void Serialize(GaldevioPacket w)
    {
        w.Write(this.icon);
        w.Write(this.color);
        w.Write(this.name);
        w.Write(this.star);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        this.icon = r.ReadUInt();
        this.color = r.ReadUInt();
        this.name = r.ReadString();
        this.star = r.ReadUInt();
    }
}

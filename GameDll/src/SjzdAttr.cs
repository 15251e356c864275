/// <summary>
/// One buff already taken in the SuiLuan dungeon: the attribute name (a string key) and its
/// percentage.
/// </summary>
internal class SjzdAttr
{
    internal string attrtype = "";

    internal uint var;

    internal void Serialize(GaldevioPacket w)
    {
        w.Write(this.attrtype);
        w.Write(this.var);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        this.attrtype = r.ReadString();
        this.var = r.ReadUInt();
    }
}

/// <summary>
/// One world-boss ranking line: the player (name colour, head icon, power, faction) and the
/// ranked value.
/// </summary>
internal class The_MBossRankOne
{
    internal void Serialize(GaldevioPacket w)
    {
        w.Write(this.name);
        w.Write(this.color);
        w.Write(this.icon);
        w.Write(this.zdl);
        w.Write(this.faction);
        w.Write(this.value);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        this.name = r.ReadString();
        this.color = r.ReadUInt();
        this.icon = r.ReadUInt();
        this.zdl = r.ReadUInt();
        this.faction = r.ReadString();
        this.value = r.ReadUInt();
    }

    internal string name; //名字
    internal uint color; //颜色
    internal uint icon; //头像
    internal uint zdl; //战斗力
    internal string faction; //军团
    internal uint value; //数值
}

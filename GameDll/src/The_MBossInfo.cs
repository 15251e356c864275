/// <summary>
/// The world boss as it stands: its model, name and level, HP, and the server time from which it
/// can be attacked again.
/// </summary>
internal class The_MBossInfo
{
    internal void Serialize(GaldevioPacket w)
    {
        w.Write(this.ModelId);
        w.Write(this.monsterName);
        w.Write(this.level);
        w.Write(this.curhp);
        w.Write(this.maxhp);
        w.Write(this.canatktime);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        this.ModelId = r.ReadUInt();
        this.monsterName = r.ReadString();
        this.level = r.ReadUInt();
        this.curhp = r.ReadUInt();
        this.maxhp = r.ReadUInt();
        this.canatktime = r.ReadUInt();
    }

    internal uint ModelId; //模型
    internal string monsterName; //名字
    internal uint level; //等级(层数)
    internal uint curhp; //当前血量
    internal uint maxhp; //最大血量
    internal uint canatktime; //可攻击时间
}

/// <summary>
/// One world-boss report: the boss level, who attacked and when, the attack type (1 the killing
/// blow, otherwise the other report slot) and the item it won (index, count, type).
/// </summary>
internal class The_MBossLogOne
{
    internal void Serialize(GaldevioPacket w)
    {
        w.Write(this.bosslevel);
        w.Write(this.atktype);
        w.Write(this.atkname);
        w.Write(this.atktime);
        w.Write(this.type);
        w.Write(this.index);
        w.Write(this.count);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        this.bosslevel = r.ReadUShort();
        this.atktype = r.ReadByte();
        this.atkname = r.ReadString();
        this.atktime = r.ReadDouble();
        this.type = r.ReadUInt();
        this.index = r.ReadUInt();
        this.count = r.ReadUInt();
    }

    internal ushort bosslevel; //BOSS等级
    internal byte atktype; //攻击类型
    internal string atkname; //攻击者
    internal double atktime; //攻击时间
    internal uint type; //奖励类型
    internal uint index; //奖励ID
    internal uint count; //奖励数量
}

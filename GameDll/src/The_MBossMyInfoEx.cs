/// <summary>
/// The player's world-boss standing: honour and damage with their ranks, and the faction's rank
/// (0 for unranked).
/// </summary>
internal class The_MBossMyInfoEx
{
    internal void Serialize(GaldevioPacket w)
    {
        w.Write(this.ryvalue);
        w.Write(this.ryrank);
        w.Write(this.shvalue);
        w.Write(this.shrank);
        w.Write(this.facrank);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        this.ryvalue = r.ReadUInt();
        this.ryrank = r.ReadUInt();
        this.shvalue = r.ReadUInt();
        this.shrank = r.ReadUInt();
        this.facrank = r.ReadUInt();
    }

    internal uint ryvalue; //荣誉
    internal uint ryrank; //荣誉排名
    internal uint shvalue; //伤害
    internal uint shrank; //伤害排名
    internal uint facrank; //军团排名
}

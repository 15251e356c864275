/// <summary>
/// The player's own world-boss counters: attempts bought and used, and the chosen side (0 none).
/// </summary>
internal class The_MBossMyInfo
{
    internal void Serialize(GaldevioPacket w)
    {
        w.Write(this.buytimes);
        w.Write(this.atktimes);
        w.Write(this.selectzy);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        this.buytimes = r.ReadByte();
        this.atktimes = r.ReadByte();
        this.selectzy = r.ReadByte();
    }

    internal byte buytimes; //购买次数
    internal byte atktimes; //攻击次数
    internal byte selectzy; //选择的阵营
}

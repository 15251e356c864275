/// <summary>
/// One spirit (QiLing) of a battle side: its config, power use, cooldown and the few stats a
/// spirit attack reads. The "r" ratio fields are in thousandths; large stats travel as doubles.
/// </summary>
class StOneQLFighterData
{
    internal uint qlid;
    internal int usepower;
    internal int targetcount;
    internal int skillcd;
    internal uint skillid;
    internal uint destroydefr;
    internal uint destroydefv;
    internal uint controlratio;
    internal uint reoverpower;
    internal uint recoverhp;
    internal long atk;
    internal long hit;
    internal long crichance;
    internal long damadd;

    internal void Serialize(GaldevioPacket w)
    {
        w.Write(qlid);
        w.Write(usepower);
        w.Write(targetcount);
        w.Write(skillcd);
        w.Write(skillid);
        w.Write(destroydefr);
        w.Write(destroydefv);
        w.Write(controlratio);
        w.Write(reoverpower);
        w.Write(recoverhp);
        w.Write((double)atk);
        w.Write((double)hit);
        w.Write((double)crichance);
        w.Write((double)damadd);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        qlid = r.ReadUInt();
        usepower = r.ReadInt();
        targetcount = r.ReadInt();
        skillcd = r.ReadInt();
        skillid = r.ReadUInt();
        destroydefr = r.ReadUInt();
        destroydefv = r.ReadUInt();
        controlratio = r.ReadUInt();
        reoverpower = r.ReadUInt();
        recoverhp = r.ReadUInt();
        atk = (long)r.ReadDouble();
        hit = (long)r.ReadDouble();
        crichance = (long)r.ReadDouble();
        damadd = (long)r.ReadDouble();
    }
}

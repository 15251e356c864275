/*
 * Carries one fighter's battle attributes and skill ids over the packet stream. Serialize and
 * Deserialize handle the fields in one fixed order: bytes for camp and occupation, uints for the
 * paired r and v fields, doubles for the long stats, and a uint count ahead of the skill ids. A
 * field added to one method must be added at the same place in the other. The long stats come back
 * by truncating doubles, which hold integers exactly only up to 2^53.
 */
using System.Collections.Generic;

/// <summary>
/// A fighter's attribute record: camp, attack type, the base stats and its skill ids. The "r"
/// ratio fields are in thousandths; large stats travel as doubles, like stKFFighter.
/// </summary>
class AttiTypeData
{
    internal byte camp;
    internal byte occupation;
    /// <summary>
    /// Read and written as a double right after occupation, apart from the other long stats further
    /// down.
    /// </summary>
    internal long tmdamadd;
    internal uint attackrecoverhpr;
    internal uint attackrecoverhpv;
    internal uint shieldr;
    internal uint shieldv;
    internal uint reboundattackr;
    internal uint reboundattackv;
    internal uint destroydefr;
    internal uint destroydefv;
    internal uint passiveinvincibler;
    internal uint passivehitr;
    internal long atk;
    internal long def;
    internal long mdef;
    internal long dodge;
    internal long hit;
    internal long crichance;
    internal long anticrichance;
    internal long damadd;
    internal long damsub;
    internal long hurtadd;
    internal long hurtsub;
    internal long addanger;
    internal long damaddbeimeng;
    internal long damaddximeng;
    internal long damaddsanmeng;
    internal long damaddhuameng;
    internal long pvpdamadd;
    internal long pvpdamsub;
    /// <summary>
    /// Deserialize appends to this list without clearing it, so reading into a reused object adds
    /// to the ids already there.
    /// </summary>
    internal List<uint> skills = new List<uint>();

    internal void Serialize(GaldevioPacket w)
    {
        w.Write(camp);
        w.Write(occupation);
        // Written as a double here and read back at the same position, so the order of these
        // writes must match Deserialize exactly.
        w.Write((double)tmdamadd);
        w.Write(attackrecoverhpr);
        w.Write(attackrecoverhpv);
        w.Write(shieldr);
        w.Write(shieldv);
        w.Write(reboundattackr);
        w.Write(reboundattackv);
        w.Write(destroydefr);
        w.Write(destroydefv);
        w.Write(passiveinvincibler);
        w.Write(passivehitr);
        w.Write((double)atk);
        w.Write((double)def);
        w.Write((double)mdef);
        w.Write((double)dodge);
        w.Write((double)hit);
        w.Write((double)crichance);
        w.Write((double)anticrichance);
        w.Write((double)damadd);
        w.Write((double)damsub);
        w.Write((double)hurtadd);
        w.Write((double)hurtsub);
        w.Write((double)addanger);
        w.Write((double)damaddbeimeng);
        w.Write((double)damaddximeng);
        w.Write((double)damaddsanmeng);
        w.Write((double)damaddhuameng);
        w.Write((double)pvpdamadd);
        w.Write((double)pvpdamsub);
        // The id count goes first so Deserialize knows how many uints follow; an empty list writes
        // just a 0.
        w.Write((uint)skills.Count);
        foreach (uint id in skills)
        {
            w.Write(id);
        }
    }

    internal void Deserialize(GaldevioPacket r)
    {
        camp = r.ReadByte();
        occupation = r.ReadByte();
        // The cast truncates toward zero, so a value sent as 12.9 becomes 12.
        tmdamadd = (long)r.ReadDouble();
        attackrecoverhpr = r.ReadUInt();
        attackrecoverhpv = r.ReadUInt();
        shieldr = r.ReadUInt();
        shieldv = r.ReadUInt();
        reboundattackr = r.ReadUInt();
        reboundattackv = r.ReadUInt();
        destroydefr = r.ReadUInt();
        destroydefv = r.ReadUInt();
        passiveinvincibler = r.ReadUInt();
        passivehitr = r.ReadUInt();
        atk = (long)r.ReadDouble();
        def = (long)r.ReadDouble();
        mdef = (long)r.ReadDouble();
        dodge = (long)r.ReadDouble();
        hit = (long)r.ReadDouble();
        crichance = (long)r.ReadDouble();
        anticrichance = (long)r.ReadDouble();
        damadd = (long)r.ReadDouble();
        damsub = (long)r.ReadDouble();
        hurtadd = (long)r.ReadDouble();
        hurtsub = (long)r.ReadDouble();
        addanger = (long)r.ReadDouble();
        damaddbeimeng = (long)r.ReadDouble();
        damaddximeng = (long)r.ReadDouble();
        damaddsanmeng = (long)r.ReadDouble();
        damaddhuameng = (long)r.ReadDouble();
        pvpdamadd = (long)r.ReadDouble();
        pvpdamsub = (long)r.ReadDouble();
        // Reads the count, then exactly that many ids; a count of 0 adds nothing.
        uint uCount = r.ReadUInt();
        for (uint i = 0; i < uCount; i++)
        {
            skills.Add(r.ReadUInt());
        }
    }
}

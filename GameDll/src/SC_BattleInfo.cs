using System.Collections.Generic;

/// <summary>
/// A battle to fight (Batlle_SC_BattleInfo): its kind, its battle config and map, the rules
/// (win condition, round limit, what the player may use), the drops to show, both sides' waves
/// and, when the server already fought it, the recorded fight to replay. Without a record the
/// client computes the fight and sends CS_EndBattle when it is over.
/// </summary>
class SC_BattleInfo : ISerializePacket
{
    internal SC_BattleInfo() : base((ushort)Net.Batlle_GaldevioPackt.Batlle_SC_BattleInfo)
    {
    }

    internal SC_BattleInfo(GaldevioPacket r) : base((ushort)Net.Batlle_GaldevioPackt.Batlle_SC_BattleInfo)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.battletype);
        w.Write(this.battleid);
        w.Write(this.config);
        w.Write(this.mapid);
        w.Write(this.isboss);
        w.Write(this.qlenable);
        w.Write(this.autoenable);
        w.Write(this.skipenable);
        w.Write(this.forceuseskill);
        w.Write(this.firstattacker);
        w.Write(this.wintype);
        w.Write(this.winparam);
        w.Write(this.maxround);
        w.Write(this.enemyzfid);
        w.Write(this.enemyzflevel);
        w.Write(this.dropbox);
        w.Write(this.dropcommon);
        w.Write(this.dropsuipian);
        this.info.Serialize(w);
        w.Write((uint)this.replay.Count);
        foreach (Z_BattleQueue q in this.replay)
        {
            q.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.battletype = r.ReadByte();
        this.battleid = r.ReadString();
        this.config = r.ReadString();
        this.mapid = r.ReadUInt();
        this.isboss = r.ReadBool();
        this.qlenable = r.ReadBool();
        this.autoenable = r.ReadBool();
        this.skipenable = r.ReadBool();
        this.forceuseskill = r.ReadBool();
        this.firstattacker = r.ReadByte();
        this.wintype = r.ReadByte();
        this.winparam = r.ReadUInt();
        this.maxround = r.ReadUInt();
        this.enemyzfid = r.ReadUInt();
        this.enemyzflevel = r.ReadUInt();
        this.dropbox = r.ReadUInt();
        this.dropcommon = r.ReadUInt();
        this.dropsuipian = r.ReadUInt();
        this.info.Deserialize(r);
        uint uCount = r.ReadUInt();
        for (uint i = 0; i < uCount; i++)
        {
            Z_BattleQueue q = new Z_BattleQueue();
            q.Deserialize(r);
            this.replay.Add(q);
        }
    }

    internal byte battletype;       // BattleManager.EBattleType
    internal string battleid = "";
    internal string config = "";    // config/battle/<name>.xml
    internal uint mapid;            // used when the battle config names no map
    internal bool isboss;
    internal bool qlenable;         // spirits may be called
    internal bool autoenable;       // auto button allowed
    internal bool skipenable;       // skip button allowed
    internal bool forceuseskill;    // team skills fire without the QTE
    internal byte firstattacker;    // 0 the player's side opens
    internal byte wintype;          // BattleManager.EBattleWinType, 0 for none
    internal uint winparam;
    internal uint maxround;
    internal uint enemyzfid;        // enemy formation and its level
    internal uint enemyzflevel;
    internal uint dropbox;          // drops shown as enemies fall
    internal uint dropcommon;
    internal uint dropsuipian;
    internal StBattleInfo info = new StBattleInfo();
    internal List<Z_BattleQueue> replay = new List<Z_BattleQueue>();
}

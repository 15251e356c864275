using System.Collections.Generic;

/// <summary>
/// Tells the server that a battle the client computed is over (Battle_CS_EndBattle): the battle
/// id, the outcome and the waves and rounds fought, with the player's team skills and spirit
/// casts for checking (AIReplayManager.m_ListVerifyReplay). The mode's own result packet answers.
/// </summary>
class CS_EndBattle : ISerializePacket
{
    internal CS_EndBattle() : base((ushort)Net.Batlle_GaldevioPackt.Battle_CS_EndBattle)
    {
    }

    internal CS_EndBattle(GaldevioPacket r) : base((ushort)Net.Batlle_GaldevioPackt.Battle_CS_EndBattle)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.battleid);
        w.Write(this.win);
        w.Write(this.battleround);
        w.Write(this.round);
        w.Write((uint)this.verifylist.Count);
        foreach (VerifyOne v in this.verifylist)
        {
            w.Write(v.battleround);
            w.Write(v.round);
            w.Write(v.pos);
            w.Write(v.skillid);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.battleid = r.ReadString();
        this.win = r.ReadBool();
        this.battleround = r.ReadInt();
        this.round = r.ReadInt();
        uint uCount = r.ReadUInt();
        for (uint i = 0; i < uCount; i++)
        {
            VerifyOne v = new VerifyOne();
            v.battleround = r.ReadInt();
            v.round = r.ReadInt();
            v.pos = r.ReadInt();
            v.skillid = r.ReadUInt();
            this.verifylist.Add(v);
        }
    }

    internal class VerifyOne
    {
        internal int battleround;
        internal int round;
        internal int pos;
        internal uint skillid;
    }

    internal string battleid = "";
    internal bool win;
    internal int battleround;
    internal int round;
    internal List<VerifyOne> verifylist = new List<VerifyOne>();
}

/*
 * Defines message types that each convert a fixed set of fields to and from a GaldevioPacket
 * stream, and each class hands its numeric id to the ISerializePacket base constructor. Serialize
 * writes fields in a fixed order and Deserialize reads them back in exactly that order, so both
 * methods of a class, and whatever decodes the stream, must agree field for field. Every list goes
 * out as a uint element count followed by the elements, written directly or through the element's
 * own Serialize and Deserialize. The constructor that takes a packet runs the parameterless one
 * first, so list and nested-object initializers exist before Deserialize fills them. Classes with
 * empty method bodies write and read no fields of their own.
 */
using System;
using System.Collections.Generic;

class CS_OpenSjzd : ISerializePacket
{
    internal CS_OpenSjzd() : base(6400)
    {
    }
    /// <summary>
    /// Builds an instance from received data: this() runs first so the base gets 6400, then
    /// Deserialize consumes the payload from r, which for this class is nothing.
    /// </summary>
    internal CS_OpenSjzd(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    /// <summary>
    /// Writes no fields, so the id given to the base is all that sets this message apart.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
/// <summary>
/// Its wire order differs from the field declaration order below, so read Serialize rather than the
/// field list to learn the layout.
/// </summary>
class SC_OpenSjzd : ISerializePacket
{
    internal uint currlevel;
    internal uint totalstar;
    internal uint todaylevel;
    internal uint lastlevel;
    internal uint todaystar;
    internal uint leftstar;
    internal byte freetimes;
    internal byte unfreetimes;
    internal byte done;
    internal byte fanbei;
    internal uint resetmoney;
    internal byte property;
    /// <summary>
    /// Goes on the wire right after chestlefttimes, not at this declared position.
    /// </summary>
    internal List<OneReward> totalreward = new List<OneReward>();
    internal byte jyfightcount;
    internal byte jybuycount;
    internal bool chestfree;
    internal byte chestlefttimes;
    internal uint jytotallevel;
    internal List<SjzdAttr> attrlist = new List<SjzdAttr>();
    internal List<byte> starnum = new List<byte>();
    /// <summary>
    /// Created inline and never replaced in this class, so Serialize and Deserialize call into it
    /// without a null check; setting it to null would make Serialize throw.
    /// </summary>
    internal stSjzdFristInfo firstinfo = new stSjzdFristInfo();
    /// <summary>
    /// Written right after jytotallevel and before attrlist, not last as declared.
    /// </summary>
    internal uint zdl;

    internal SC_OpenSjzd() : base(6401)
    {
    }
    internal SC_OpenSjzd(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    /// <summary>
    /// Order here is scalars first, then totalreward, jytotallevel, zdl, attrlist, starnum and
    /// finally firstinfo; Deserialize repeats exactly this sequence.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.currlevel);
        w.Write(this.totalstar);
        w.Write(this.todaylevel);
        w.Write(this.lastlevel);
        w.Write(this.todaystar);
        w.Write(this.leftstar);
        // The field's type picks the Write overload and the matching Read call, so changing a byte
        // field to uint here changes the layout on both sides and must be mirrored in Deserialize.
        w.Write(this.freetimes);
        w.Write(this.unfreetimes);
        w.Write(this.done);
        w.Write(this.fanbei);
        w.Write(this.resetmoney);
        w.Write(this.property);
        w.Write(this.jyfightcount);
        w.Write(this.jybuycount);
        // Written through the bool overload and read back with ReadBool.
        w.Write(this.chestfree);
        w.Write(this.chestlefttimes);
        // Count prefix: the int Count is cast to the uint that Deserialize reads back as its loop
        // bound; with two rewards this writes 2 followed by the two OneReward bodies.
        w.Write((uint)(this.totalreward.Count));
        foreach (OneReward totalreward_v in this.totalreward)
        {
            totalreward_v.Serialize(w);
        }
        w.Write(this.jytotallevel);
        w.Write(this.zdl);
        w.Write((uint)(this.attrlist.Count));
        foreach (SjzdAttr attrlist_v in this.attrlist)
        {
            attrlist_v.Serialize(w);
        }
        w.Write((uint)(this.starnum.Count));
        foreach (byte starnum_v in this.starnum)
        {
            w.Write(starnum_v);
        }
        // The nested struct goes last with no count or length prefix, so its own Serialize alone
        // decides how many values follow.
        this.firstinfo.Serialize(w);
    }

    /// <summary>
    /// Each read must mirror Serialize step for step; moving one read shifts every value after it.
    /// </summary>
    internal override void Deserialize(GaldevioPacket r)
    {
        this.currlevel = r.ReadUInt();
        this.totalstar = r.ReadUInt();
        this.todaylevel = r.ReadUInt();
        this.lastlevel = r.ReadUInt();
        this.todaystar = r.ReadUInt();
        this.leftstar = r.ReadUInt();
        this.freetimes = r.ReadByte();
        this.unfreetimes = r.ReadByte();
        this.done = r.ReadByte();
        this.fanbei = r.ReadByte();
        this.resetmoney = r.ReadUInt();
        this.property = r.ReadByte();
        this.jyfightcount = r.ReadByte();
        this.jybuycount = r.ReadByte();
        this.chestfree = r.ReadBool();
        this.chestlefttimes = r.ReadByte();
        // Entries are added to the existing list without clearing it, so this expects a freshly
        // constructed instance; a count of zero leaves the list empty and reading moves straight
        // on to jytotallevel.
        uint totalreward_count = r.ReadUInt();
        for (uint totalreward_i = 0; totalreward_i < totalreward_count; ++totalreward_i)
        {
            // A new object per entry, so each list item is filled separately from the stream.
            OneReward totalreward_v = new OneReward();
            totalreward_v.Deserialize(r);
            this.totalreward.Add(totalreward_v);
        }
        this.jytotallevel = r.ReadUInt();
        this.zdl = r.ReadUInt();
        uint attrlist_count = r.ReadUInt();
        for (uint attrlist_i = 0; attrlist_i < attrlist_count; ++attrlist_i)
        {
            SjzdAttr attrlist_v = new SjzdAttr();
            attrlist_v.Deserialize(r);
            this.attrlist.Add(attrlist_v);
        }
        uint starnum_count = r.ReadUInt();
        for (uint starnum_i = 0; starnum_i < starnum_count; ++starnum_i)
        {
            // Byte elements are read inline, with no element object.
            this.starnum.Add(r.ReadByte());
        }
        // Reads into the instance created by the field initializer rather than allocating a new
        // one.
        this.firstinfo.Deserialize(r);
    }
}
class CS_SjzdBattle : ISerializePacket
{
    internal uint id;

    internal CS_SjzdBattle() : base(6402)
    {
    }
    internal CS_SjzdBattle(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.id);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.id = r.ReadUInt();
    }
}
class CS_ChooseProp : ISerializePacket
{
    internal List<uint> ids = new List<uint>();

    internal CS_ChooseProp() : base(6403)
    {
    }
    internal CS_ChooseProp(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        // An empty list writes only the zero prefix, and Deserialize then adds nothing.
        w.Write((uint)(this.ids.Count));
        foreach (uint ids_v in this.ids)
        {
            w.Write(ids_v);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        uint ids_count = r.ReadUInt();
        for (uint ids_i = 0; ids_i < ids_count; ++ids_i)
        {
            this.ids.Add(r.ReadUInt());
        }
    }
}
/// <summary>
/// Like SC_OpenSjzd, its wire order differs from the declaration order: curlevel is declared last
/// but written fourth.
/// </summary>
class SC_SjzdSendBattWin : ISerializePacket
{
    internal uint curstar;
    internal uint maxstar;
    internal uint leftstar;
    internal List<byte> starnum = new List<byte>();
    internal List<FightEndEnc> enclist = new List<FightEndEnc>();
    internal uint curlevel;

    internal SC_SjzdSendBattWin() : base(6404)
    {
    }
    internal SC_SjzdSendBattWin(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.curstar);
        w.Write(this.maxstar);
        w.Write(this.leftstar);
        // curlevel comes before both lists on the wire.
        w.Write(this.curlevel);
        w.Write((uint)(this.starnum.Count));
        foreach (byte starnum_v in this.starnum)
        {
            w.Write(starnum_v);
        }
        w.Write((uint)(this.enclist.Count));
        foreach (FightEndEnc enclist_v in this.enclist)
        {
            enclist_v.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.curstar = r.ReadUInt();
        this.maxstar = r.ReadUInt();
        this.leftstar = r.ReadUInt();
        this.curlevel = r.ReadUInt();
        // starnum is read before enclist, matching the order Serialize writes them.
        uint starnum_count = r.ReadUInt();
        for (uint starnum_i = 0; starnum_i < starnum_count; ++starnum_i)
        {
            this.starnum.Add(r.ReadByte());
        }
        uint enclist_count = r.ReadUInt();
        for (uint enclist_i = 0; enclist_i < enclist_count; ++enclist_i)
        {
            FightEndEnc enclist_v = new FightEndEnc();
            enclist_v.Deserialize(r);
            this.enclist.Add(enclist_v);
        }
    }
}
class SC_ChooseProp : ISerializePacket
{
    internal List<ChoosePropItem> attrlist = new List<ChoosePropItem>();

    internal SC_ChooseProp() : base(6405)
    {
    }
    internal SC_ChooseProp(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        // Each element writes its own fields after the count; ChoosePropItem decides their layout.
        w.Write((uint)(this.attrlist.Count));
        foreach (ChoosePropItem attrlist_v in this.attrlist)
        {
            attrlist_v.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        uint attrlist_count = r.ReadUInt();
        for (uint attrlist_i = 0; attrlist_i < attrlist_count; ++attrlist_i)
        {
            ChoosePropItem attrlist_v = new ChoosePropItem();
            attrlist_v.Deserialize(r);
            this.attrlist.Add(attrlist_v);
        }
    }
}
class CS_SjzdGetEnc : ISerializePacket
{
    internal uint landid;

    internal CS_SjzdGetEnc() : base(6406)
    {
    }
    internal CS_SjzdGetEnc(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        // A single uint payload, read back with ReadUInt.
        w.Write(this.landid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.landid = r.ReadUInt();
    }
}
class CS_SjzdReset : ISerializePacket
{
    internal CS_SjzdReset() : base(6407)
    {
    }
    internal CS_SjzdReset(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
class SC_SjzdEnd : ISerializePacket
{
    internal uint level;
    internal uint totalstar;
    internal SjzdSecret secret = new SjzdSecret();

    internal SC_SjzdEnd() : base(6408)
    {
    }
    internal SC_SjzdEnd(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        // level and totalstar come before the nested secret, which is written inline with no
        // prefix.
        w.Write(this.level);
        w.Write(this.totalstar);
        this.secret.Serialize(w);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.level = r.ReadUInt();
        this.totalstar = r.ReadUInt();
        this.secret.Deserialize(r);
    }
}
class CS_SjzdBuySecret : ISerializePacket
{
    internal CS_SjzdBuySecret() : base(6409)
    {
    }
    internal CS_SjzdBuySecret(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
class SC_SjzdBuySecretOk : ISerializePacket
{
    internal SC_SjzdBuySecretOk() : base(6410)
    {
    }
    internal SC_SjzdBuySecretOk(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
class CS_SjzdYiJianSanXing : ISerializePacket
{
    internal CS_SjzdYiJianSanXing() : base(6411)
    {
    }
    internal CS_SjzdYiJianSanXing(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
class SC_SjzdHongDian : ISerializePacket
{
    internal SC_SjzdHongDian() : base(6412)
    {
    }
    internal SC_SjzdHongDian(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
class SC_SjzdBattleEnd : ISerializePacket
{
    internal SC_SjzdBattleEnd() : base(6413)
    {
    }
    internal SC_SjzdBattleEnd(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
class CS_SjzdJingYingCountBuy : ISerializePacket
{
    internal CS_SjzdJingYingCountBuy() : base(6414)
    {
    }
    internal CS_SjzdJingYingCountBuy(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
class SC_SjzdJingYingCountBuyResult : ISerializePacket
{
    internal byte err;
    internal byte buycount;

    internal SC_SjzdJingYingCountBuyResult() : base(6415)
    {
    }
    internal SC_SjzdJingYingCountBuyResult(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        // err is written before buycount, and both go through the byte overloads.
        w.Write(this.err);
        w.Write(this.buycount);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.err = r.ReadByte();
        this.buycount = r.ReadByte();
    }
}
class CS_SjzdJingYingFight : ISerializePacket
{
    internal uint level;

    internal CS_SjzdJingYingFight() : base(6416)
    {
    }
    internal CS_SjzdJingYingFight(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.level);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.level = r.ReadUInt();
    }
}
class SC_SjzdJingYingFightResult : ISerializePacket
{
    internal byte win;
    internal uint level;

    internal SC_SjzdJingYingFightResult() : base(6417)
    {
    }
    internal SC_SjzdJingYingFightResult(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        // win is a byte here, unlike the bool win of SC_TSXY_Battle, so it is read back with
        // ReadByte.
        w.Write(this.win);
        w.Write(this.level);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.win = r.ReadByte();
        this.level = r.ReadUInt();
    }
}
class CS_SjzdOpenChest : ISerializePacket
{
    internal bool jump;
    internal byte times;

    internal CS_SjzdOpenChest() : base(6418)
    {
    }
    internal CS_SjzdOpenChest(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        // A bool followed by a byte; Deserialize reads them with ReadBool then ReadByte.
        w.Write(this.jump);
        w.Write(this.times);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.jump = r.ReadBool();
        this.times = r.ReadByte();
    }
}
class SC_SjzdOpenChest : ISerializePacket
{
    internal byte errorcode;
    internal List<OneReward> reward = new List<OneReward>();

    internal SC_SjzdOpenChest() : base(6419)
    {
    }
    internal SC_SjzdOpenChest(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        // errorcode is always written, and the reward count follows it even when the list is
        // empty.
        w.Write(this.errorcode);
        w.Write((uint)(this.reward.Count));
        foreach (OneReward reward_v in this.reward)
        {
            reward_v.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.errorcode = r.ReadByte();
        uint reward_count = r.ReadUInt();
        for (uint reward_i = 0; reward_i < reward_count; ++reward_i)
        {
            OneReward reward_v = new OneReward();
            reward_v.Deserialize(r);
            this.reward.Add(reward_v);
        }
    }
}
class CS_SjzdCleanUp : ISerializePacket
{
    internal uint startlevel;
    internal uint endlevel;

    internal CS_SjzdCleanUp() : base(6420)
    {
    }
    internal CS_SjzdCleanUp(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        // Both levels are copied as given; nothing here enforces any ordering between them.
        w.Write(this.startlevel);
        w.Write(this.endlevel);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.startlevel = r.ReadUInt();
        this.endlevel = r.ReadUInt();
    }
}
class SC_SjzdCleanUp : ISerializePacket
{
    internal uint startlevel;
    internal uint endlevel;
    internal List<OneReward> reward = new List<OneReward>();

    internal SC_SjzdCleanUp() : base(6421)
    {
    }
    internal SC_SjzdCleanUp(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.startlevel);
        w.Write(this.endlevel);
        w.Write((uint)(this.reward.Count));
        foreach (OneReward reward_v in this.reward)
        {
            reward_v.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.startlevel = r.ReadUInt();
        this.endlevel = r.ReadUInt();
        uint reward_count = r.ReadUInt();
        for (uint reward_i = 0; reward_i < reward_count; ++reward_i)
        {
            OneReward reward_v = new OneReward();
            reward_v.Deserialize(r);
            this.reward.Add(reward_v);
        }
    }
}
class CS_TSXY_SendData : ISerializePacket
{
    internal CS_TSXY_SendData() : base(6422)
    {
    }
    internal CS_TSXY_SendData(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
class SC_TSXY_SendData : ISerializePacket
{
    internal bool isScan;
    internal uint count;
    internal uint buycount;
    internal uint buyuse;
    internal List<TSXYfightEvent> ftevent = new List<TSXYfightEvent>();
    internal List<TSXYEncEvent> encevent = new List<TSXYEncEvent>();
    internal List<TSXY_buff> bufflist = new List<TSXY_buff>();

    internal SC_TSXY_SendData() : base(6423)
    {
    }
    internal SC_TSXY_SendData(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        // Four scalars first, then three count-prefixed lists in the order ftevent, encevent,
        // bufflist.
        w.Write(this.isScan);
        w.Write(this.count);
        w.Write(this.buycount);
        w.Write(this.buyuse);
        w.Write((uint)(this.ftevent.Count));
        foreach (TSXYfightEvent ftevent_v in this.ftevent)
        {
            ftevent_v.Serialize(w);
        }
        w.Write((uint)(this.encevent.Count));
        foreach (TSXYEncEvent encevent_v in this.encevent)
        {
            encevent_v.Serialize(w);
        }
        w.Write((uint)(this.bufflist.Count));
        foreach (TSXY_buff bufflist_v in this.bufflist)
        {
            bufflist_v.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        // Reads must follow the same scalar-then-list order as Serialize.
        this.isScan = r.ReadBool();
        this.count = r.ReadUInt();
        this.buycount = r.ReadUInt();
        this.buyuse = r.ReadUInt();
        uint ftevent_count = r.ReadUInt();
        for (uint ftevent_i = 0; ftevent_i < ftevent_count; ++ftevent_i)
        {
            TSXYfightEvent ftevent_v = new TSXYfightEvent();
            ftevent_v.Deserialize(r);
            this.ftevent.Add(ftevent_v);
        }
        uint encevent_count = r.ReadUInt();
        for (uint encevent_i = 0; encevent_i < encevent_count; ++encevent_i)
        {
            TSXYEncEvent encevent_v = new TSXYEncEvent();
            encevent_v.Deserialize(r);
            this.encevent.Add(encevent_v);
        }
        uint bufflist_count = r.ReadUInt();
        for (uint bufflist_i = 0; bufflist_i < bufflist_count; ++bufflist_i)
        {
            TSXY_buff bufflist_v = new TSXY_buff();
            bufflist_v.Deserialize(r);
            this.bufflist.Add(bufflist_v);
        }
    }
}
class CS_TSXY_Scan : ISerializePacket
{
    internal CS_TSXY_Scan() : base(6424)
    {
    }
    internal CS_TSXY_Scan(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
class SC_TSXY_Scan : ISerializePacket
{
    internal SC_TSXY_Scan() : base(6425)
    {
    }
    internal SC_TSXY_Scan(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
class CS_TSXY_Battle : ISerializePacket
{
    internal uint id;

    internal CS_TSXY_Battle() : base(6426)
    {
    }
    internal CS_TSXY_Battle(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.id);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.id = r.ReadUInt();
    }
}
class SC_TSXY_Battle : ISerializePacket
{
    internal uint id;
    internal bool win;

    internal SC_TSXY_Battle() : base(6427)
    {
    }
    internal SC_TSXY_Battle(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.id);
        w.Write(this.win);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.id = r.ReadUInt();
        this.win = r.ReadBool();
    }
}
class CS_TSXY_GetEnc : ISerializePacket
{
    internal uint id;

    internal CS_TSXY_GetEnc() : base(6428)
    {
    }
    internal CS_TSXY_GetEnc(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.id);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.id = r.ReadUInt();
    }
}
class SC_TSXY_GetEnc : ISerializePacket
{
    internal uint id;

    internal SC_TSXY_GetEnc() : base(6429)
    {
    }
    internal SC_TSXY_GetEnc(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.id);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.id = r.ReadUInt();
    }
}
class CS_TSXY_BuyCount : ISerializePacket
{
    internal CS_TSXY_BuyCount() : base(6430)
    {
    }
    internal CS_TSXY_BuyCount(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
class SC_TSXY_BuyCount : ISerializePacket
{
    internal uint count;
    internal uint buycount;
    internal uint buyuse;

    internal SC_TSXY_BuyCount() : base(6431)
    {
    }
    internal SC_TSXY_BuyCount(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        // The same three counters that SC_TSXY_SendData carries, in the same order, without its
        // other fields.
        w.Write(this.count);
        w.Write(this.buycount);
        w.Write(this.buyuse);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.count = r.ReadUInt();
        this.buycount = r.ReadUInt();
        this.buyuse = r.ReadUInt();
    }
}
class QL_SC_QLList : ISerializePacket
{
    internal List<QiLingInfo> qllist = new List<QiLingInfo>();
    internal List<uint> usedqlid = new List<uint>();

    internal QL_SC_QLList() : base(9472)
    {
    }
    internal QL_SC_QLList(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        // Two count-prefixed lists back to back: QiLingInfo records, then plain uint ids.
        w.Write((uint)(this.qllist.Count));
        foreach (QiLingInfo qllist_v in this.qllist)
        {
            qllist_v.Serialize(w);
        }
        w.Write((uint)(this.usedqlid.Count));
        foreach (uint usedqlid_v in this.usedqlid)
        {
            w.Write(usedqlid_v);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        uint qllist_count = r.ReadUInt();
        for (uint qllist_i = 0; qllist_i < qllist_count; ++qllist_i)
        {
            QiLingInfo qllist_v = new QiLingInfo();
            qllist_v.Deserialize(r);
            this.qllist.Add(qllist_v);
        }
        uint usedqlid_count = r.ReadUInt();
        // Ids are read inline as uints and added in stream order.
        for (uint usedqlid_i = 0; usedqlid_i < usedqlid_count; ++usedqlid_i)
        {
            this.usedqlid.Add(r.ReadUInt());
        }
    }
}
class QL_CS_Activate : ISerializePacket
{
    internal uint qlid;

    internal QL_CS_Activate() : base(9473)
    {
    }
    internal QL_CS_Activate(GaldevioPacket r)
        : this()
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        // The single qlid is the whole payload.
        w.Write(this.qlid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.qlid = r.ReadUInt();
    }
}

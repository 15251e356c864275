/*
 * Defines the request and reply messages numbered 5901 to 5923, one class per id, each passing its
 * fixed id to the ISerializePacket base constructor. An outgoing message is built with the
 * parameterless constructor, its fields are set, and Serialize writes them to a GaldevioPacket. An
 * incoming message is built with the GaldevioPacket constructor, which runs Deserialize to read
 * the same fields back in the same order and widths. Each list goes on the wire as a uint count
 * followed by its elements, and each element writes and reads itself through its own Serialize and
 * Deserialize. The body-less requests (5901, 5907, 5912, 5920, 5923) have empty Serialize and
 * Deserialize, so they send only their id.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Request with an empty body. Only its id, 5901, goes on the wire.
/// </summary>
internal class CS_MBossGetInfo : ISerializePacket
{
    internal CS_MBossGetInfo()
        : base(5901)
    {

    }

    /// <summary>
    /// Deserialize reads nothing here, so this constructor leaves the packet position unchanged.
    /// </summary>
    internal CS_MBossGetInfo(GaldevioPacket r)
        : base(5901)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {

    }

    internal override void Deserialize(GaldevioPacket r)
    {

    }
}

internal class SC_MBossGetInfoRet : ISerializePacket
{
    internal SC_MBossGetInfoRet()
        : base(5902)
    {

    }

    /// <summary>
    /// Field initializers run before the base constructor, so the three lists already exist when
    /// Deserialize fills them from this constructor.
    /// </summary>
    internal SC_MBossGetInfoRet(GaldevioPacket r)
        : base(5902)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // err is a single byte, unlike the uint errorcode of the other boss replies, and is read
        // with ReadByte.
        w.Write(this.err);

        // Three lists of different element types follow, each with its own uint count. Their order
        // here must match Deserialize exactly.
        w.Write((uint)this.upinfolist.Count);
        // Each element writes its own bytes with no length prefix, so the reader can find the
        // start of the next count only if each element's Deserialize consumes exactly what its
        // Serialize wrote.
        foreach (var item in this.upinfolist)
        {
            item.Serialize(w);
        }

        w.Write((uint)this.myinfolist.Count);
        foreach (var item in this.myinfolist)
        {
            item.Serialize(w);
        }

        w.Write((uint)this.myinfoexlist.Count);
        foreach (var item in this.myinfoexlist)
        {
            item.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        // Reads the one-byte status before any list count. Reading it as a uint would shift every
        // later field by three bytes.
        this.err = r.ReadByte();

        // The count is taken as sent. A zero count skips the loop, and the next uint is read as
        // the second list's count. For example, err 0 followed by counts 2, 0 and 1 yields two
        // The_MBossInfo, no The_MBossMyInfo and one The_MBossMyInfoEx.
        var upInfoCount = r.ReadUInt();
        for (uint i = 0; i < upInfoCount; i++)
        {
            // A new instance is made for each entry, so the list items share no state.
            var temp = new The_MBossInfo();
            temp.Deserialize(r);
            // Entries are appended to whatever the list already holds, so a second Deserialize on
            // the same object adds to the earlier results.
            this.upinfolist.Add(temp);
        }

        var myInfoCount = r.ReadUInt();
        for (uint i = 0; i < myInfoCount; i++)
        {
            var temp = new The_MBossMyInfo();
            temp.Deserialize(r);
            this.myinfolist.Add(temp);
        }

        var myInfoExCount = r.ReadUInt();
        for (uint i = 0; i < myInfoExCount; i++)
        {
            var temp = new The_MBossMyInfoEx();
            temp.Deserialize(r);
            this.myinfoexlist.Add(temp);
        }
    }

    internal byte err; //0开启,1关闭
    internal List<The_MBossInfo> upinfolist = new List<The_MBossInfo>();
    internal List<The_MBossMyInfo> myinfolist = new List<The_MBossMyInfo>();
    internal List<The_MBossMyInfoEx> myinfoexlist = new List<The_MBossMyInfoEx>();
}

/// <summary>
/// Request whose body is the single byte zy.
/// </summary>
internal class CS_MBossSelectZy : ISerializePacket
{
    internal CS_MBossSelectZy()
        : base(5903)
    {

    }

    internal CS_MBossSelectZy(GaldevioPacket r)
        : base(5903)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.zy);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        // zy is a single byte, so at most 256 distinct values fit.
        this.zy = r.ReadByte();
    }

    internal byte zy;
}

internal class SC_MBossSelectZyRet : ISerializePacket
{
    internal SC_MBossSelectZyRet()
        : base(5904)
    {

    }

    internal SC_MBossSelectZyRet(GaldevioPacket r)
        : base(5904)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // The reply writes zy at the same one-byte width as the request, so both bodies are one
        // byte long.
        w.Write(this.zy);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.zy = r.ReadByte();
    }

    internal byte zy; //bossid
}

/// <summary>
/// The body matches the upinfolist part of SC_MBossGetInfoRet alone, with no leading err byte and
/// no other lists.
/// </summary>
internal class SC_MBossRelive : ISerializePacket
{
    internal SC_MBossRelive()
        : base(5905)
    {

    }

    internal SC_MBossRelive(GaldevioPacket r)
        : base(5905)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write((uint)this.upinfolist.Count);
        foreach (var item in this.upinfolist)
        {
            item.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        // An empty list arrives as a lone zero count, and upinfolist then stays empty.
        var upInfoCount = r.ReadUInt();
        for (uint i = 0; i < upInfoCount; i++)
        {
            var temp = new The_MBossInfo();
            temp.Deserialize(r);
            this.upinfolist.Add(temp);
        }
    }

    internal List<The_MBossInfo> upinfolist = new List<The_MBossInfo>();
}

internal class SC_MBossRedPointer : ISerializePacket
{
    internal SC_MBossRedPointer()
        : base(5906)
    {

    }

    internal SC_MBossRedPointer(GaldevioPacket r)
        : base(5906)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // Layout is a byte type, then two uints.
        w.Write(this.type);
        w.Write(this.ryvalue);
        w.Write(this.bosslevel);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        // Reading type with ReadUInt would take three bytes that belong to ryvalue and misalign
        // both uints.
        this.type = r.ReadByte();
        this.ryvalue = r.ReadUInt();
        this.bosslevel = r.ReadUInt();
    }

    internal byte type; //1荣誉，2历史排名
    internal uint ryvalue; //荣誉值
    internal uint bosslevel; //奖励level
}

internal class CS_MBossQuestPk : ISerializePacket
{
    internal CS_MBossQuestPk()
        : base(5907)
    {

    }

    internal CS_MBossQuestPk(GaldevioPacket r)
        : base(5907)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {

    }

    internal override void Deserialize(GaldevioPacket r)
    {

    }
}

internal class SC_MBossQuestPkRet : ISerializePacket
{
    internal SC_MBossQuestPkRet()
        : base(5908)
    {

    }

    internal SC_MBossQuestPkRet(GaldevioPacket r)
        : base(5908)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // err is written before the three amounts, so the reader gets the status first, as in the
        // other replies in this group.
        w.Write(this.err);
        // After the one-byte err come three uints in this order. The reader takes them in the same
        // order.
        w.Write(this.giveunbind);
        w.Write(this.givezg);
        w.Write(this.giverongyu);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.err = r.ReadByte();
        this.giveunbind = r.ReadUInt();
        this.givezg = r.ReadUInt();
        this.giverongyu = r.ReadUInt();
    }

    internal byte err; //0成功领取
    internal uint giveunbind; //绑定钻
    internal uint givezg; //主公令
    internal uint giverongyu; //荣誉值
}

internal class SC_MBossBroadcast : ISerializePacket
{
    internal SC_MBossBroadcast()
        : base(5909)
    {

    }

    internal SC_MBossBroadcast(GaldevioPacket r)
        : base(5909)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // playername has a variable length on the wire. hurtvalue follows it directly, so
        // ReadString must consume the whole string before ReadUInt runs.
        w.Write(this.playername);
        w.Write(this.hurtvalue);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.playername = r.ReadString();
        this.hurtvalue = r.ReadUInt();
    }

    internal string playername = "";
    internal uint hurtvalue; //对BOSS的伤害
}

/// <summary>
/// Carries only the third list of SC_MBossGetInfoRet, as a uint count followed by The_MBossMyInfoEx
/// entries, with no err byte.
/// </summary>
internal class SC_MBossMyInfoEx : ISerializePacket
{
    internal SC_MBossMyInfoEx()
        : base(5910)
    {

    }

    internal SC_MBossMyInfoEx(GaldevioPacket r)
        : base(5910)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write((uint)this.myinfoexlist.Count);
        foreach (var item in this.myinfoexlist)
        {
            item.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        var myInfoExCount = r.ReadUInt();
        for (uint i = 0; i < myInfoExCount; i++)
        {
            var temp = new The_MBossMyInfoEx();
            temp.Deserialize(r);
            this.myinfoexlist.Add(temp);
        }
    }

    internal List<The_MBossMyInfoEx> myinfoexlist = new List<The_MBossMyInfoEx>();
}

internal class SC_MBossLogOne : ISerializePacket
{
    internal SC_MBossLogOne()
        : base(5911)
    {

    }

    internal SC_MBossLogOne(GaldevioPacket r)
        : base(5911)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // The whole body is one The_MBossLogOne. The same struct is sent as a list in
        // SC_MBossGetLogsRet.
        this.logdata.Serialize(w);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.logdata.Deserialize(r);
    }

    /// <summary>
    /// Created by the initializer, so Serialize works without setting it first, and Deserialize
    /// fills this same instance in place.
    /// </summary>
    internal The_MBossLogOne logdata = new The_MBossLogOne();
}

/// <summary>
/// Request with an empty body. Only its id, 5912, is sent.
/// </summary>
internal class CS_MBossGetLogs : ISerializePacket
{
    internal CS_MBossGetLogs()
        : base(5912)
    {
    }

    internal CS_MBossGetLogs(GaldevioPacket r)
        : base(5912)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {
    }
}

internal class SC_MBossGetLogsRet : ISerializePacket
{
    internal SC_MBossGetLogsRet() : base(5913) { }

    internal SC_MBossGetLogsRet(GaldevioPacket r) : base(5913) { this.Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        // A reply with no log entries is just a zero count.
        w.Write((uint)this.loglist.Count);
        foreach (var item in this.loglist)
        {
            item.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        var logCount = r.ReadUInt();
        for (uint i = 0; i < logCount; i++)
        {
            var temp = new The_MBossLogOne();
            temp.Deserialize(r);
            this.loglist.Add(temp);
        }
    }

    internal List<The_MBossLogOne> loglist = new List<The_MBossLogOne>();
}

/// <summary>
/// The request body is two bytes, ranktype then zy, and SC_MBossGetRankRet repeats both.
/// </summary>
internal class CS_MBossGetRank : ISerializePacket
{
    internal CS_MBossGetRank()
        : base(5914)
    {
    }

    internal CS_MBossGetRank(GaldevioPacket r)
        : base(5914)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // Both fields are single bytes, so the request is two bytes after the id.
        w.Write(this.ranktype);
        w.Write(this.zy);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        // Read in the order they were written. Swapping the two lines would still consume two
        // bytes but would swap the values.
        this.ranktype = r.ReadByte();
        this.zy = r.ReadByte();
    }

    internal byte ranktype; //1最高伤害 2单次伤害
    internal byte zy; //bossid
}

internal class SC_MBossGetRankRet : ISerializePacket
{
    internal SC_MBossGetRankRet() : base(5915) { }

    internal SC_MBossGetRankRet(GaldevioPacket r) : base(5915) { this.Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        // The reply repeats ranktype and zy ahead of the list, so it can be matched to its
        // request.
        w.Write(this.ranktype);
        w.Write(this.zy);
        w.Write((uint)this.ranklist.Count);
        foreach (var item in this.ranklist)
        {
            item.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.ranktype = r.ReadByte();
        this.zy = r.ReadByte();
        // The count comes after the two echoed bytes. For example, ranktype 1, zy 3 and count 2
        // take 1 + 1 + 4 = 6 bytes, and then two The_MBossRankOne entries follow.
        uint rankCount = r.ReadUInt();
        for (uint i = 0; i < rankCount; i++)
        {
            var temp = new The_MBossRankOne();
            temp.Deserialize(r);
            this.ranklist.Add(temp);
        }
    }

    internal byte ranktype; //1最高伤害 2单次伤害
    internal byte zy; //bossid
    internal List<The_MBossRankOne> ranklist = new List<The_MBossRankOne>();
}

internal class CS_MBossBuyTimes : ISerializePacket
{
    internal CS_MBossBuyTimes()
        : base(5916)
    {
    }

    internal CS_MBossBuyTimes(GaldevioPacket r)
        : base(5916)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // Both are uints in this order. The reply sends back only a single count.
        w.Write(this.useunbind);
        w.Write(this.buycount);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        // Both are read as uints in the order Serialize writes them, so the body is 8 bytes.
        this.useunbind = r.ReadUInt();
        this.buycount = r.ReadUInt();
    }

    internal uint useunbind; //使用绑定钻
    internal uint buycount; //购买的次数
}

internal class SC_MBossBuyTimesRet : ISerializePacket
{
    internal SC_MBossBuyTimesRet()
        : base(5917)
    {
    }

    internal SC_MBossBuyTimesRet(GaldevioPacket r)
        : base(5917)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // The reply body is a single uint, 4 bytes, with no error code.
        w.Write(this.buycount);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.buycount = r.ReadUInt();
    }

    internal uint buycount; //总共购买的次数
}

internal class CS_MBossGetRewards : ISerializePacket
{
    internal CS_MBossGetRewards()
        : base(5918)
    {

    }

    internal CS_MBossGetRewards(GaldevioPacket r)
        : base(5918)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // One byte for the type, then a uint. defineid is sent as a uint even when it holds a zy,
        // which is a byte elsewhere.
        w.Write(this.type);
        w.Write(this.defineid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        // type is read as one byte and defineid as four, so the body is 5 bytes.
        this.type = r.ReadByte();
        this.defineid = r.ReadUInt();
    }

    internal byte type; //0额度奖励 1单次伤害 2总伤排行 3击杀奖励
    internal uint defineid; //排行奖励填zy,其他填怪物id
}

internal class SC_MBossGetRewardsRet : ISerializePacket
{
    internal SC_MBossGetRewardsRet()
        : base(5919)
    {

    }

    internal SC_MBossGetRewardsRet(GaldevioPacket r)
        : base(5919)
    {
        this.Deserialize(r);
    }

    /// <summary>
    /// Same layout as CS_MBossGetRewards, so one body can be read as either message.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.type);
        w.Write(this.defineid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        // Reads the same 5-byte layout as CS_MBossGetRewards: one byte of type, then a uint
        // defineid.
        this.type = r.ReadByte();
        this.defineid = r.ReadUInt();
    }

    internal byte type; //0额度奖励 1单次伤害 2总伤排行 3击杀奖励
    internal uint defineid; //排行奖励填zy,其他填怪物id
}

internal class CS_MBossGetTop5 : ISerializePacket
{
    internal CS_MBossGetTop5()
        : base(5920)
    {

    }

    internal CS_MBossGetTop5(GaldevioPacket r)
        : base(5920)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {

    }

    internal override void Deserialize(GaldevioPacket r)
    {

    }
}

/// <summary>
/// Same list layout as SC_MBossGetRankRet, but without the leading ranktype and zy bytes.
/// </summary>
internal class SC_MBossGetTop5Ret : ISerializePacket
{
    internal SC_MBossGetTop5Ret() : base(5921) { }

    internal SC_MBossGetTop5Ret(GaldevioPacket r) : base(5921) { this.Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        // The count is written as a uint no matter how many entries the list holds, so an empty
        // ranklist sends only 0.
        w.Write((uint)this.ranklist.Count);
        foreach (var item in this.ranklist)
        {
            item.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        // A count of zero leaves ranklist empty and ends the body right after the count.
        uint rankCount = r.ReadUInt();
        for (uint i = 0; i < rankCount; i++)
        {
            var temp = new The_MBossRankOne();
            temp.Deserialize(r);
            this.ranklist.Add(temp);
        }
    }

    internal List<The_MBossRankOne> ranklist = new List<The_MBossRankOne>();
}

/// <summary>
/// Has no body, so the message id alone carries its meaning.
/// </summary>
internal class SC_MBossNewRound : ISerializePacket
{
    internal SC_MBossNewRound()
        : base(5922)
    {

    }

    internal SC_MBossNewRound(GaldevioPacket r)
        : base(5922)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {

    }

    internal override void Deserialize(GaldevioPacket r)
    {

    }
}

/// <summary>
/// Request with an empty body. Only its id, 5923, goes on the wire.
/// </summary>
internal class CS_MBossLeave : ISerializePacket
{
    internal CS_MBossLeave()
        : base(5923)
    {

    }

    internal CS_MBossLeave(GaldevioPacket r)
        : base(5923)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {

    }

    internal override void Deserialize(GaldevioPacket r)
    {

    }
}

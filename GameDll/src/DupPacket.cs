/*
 * Defines the request and reply messages for the feature its comments call 副本. Each class holds a
 * few fixed fields, sometimes followed by a counted list, and passes a number to the
 * ISerializePacket base constructor; request and reply pairs such as CS_DupStarRank (1548) and
 * SC_DupStarRank (1549) take adjacent numbers. Every class has two constructors: a parameterless
 * one for building a message to send, and one that fills the fields at once from a GaldevioPacket
 * through Deserialize. Serialize and Deserialize walk the fields in the same order, so that order
 * is the wire layout. Lists go out as a UInt32 count followed by each element's own Serialize
 * output.
 */
using System;
using System.Collections.Generic;
//副本相关消息
class CS_DupStarRank : ISerializePacket
{
    //排行榜请求数据类型  0利息积分  1据点  2通关时间 3闯关积分
    internal byte Type;

    /// <summary>
    /// Used when building a message to send; Type stays 0 until the caller sets it, and 0 is a
    /// valid value in the range listed above.
    /// </summary>
    internal CS_DupStarRank():base(1548)
    {
    }

    /// <summary>
    /// Deserialize reads fields one after another, so the reader must stand at this message's first
    /// field when the constructor runs.
    /// </summary>
    internal CS_DupStarRank(GaldevioPacket r):base(1548)
    {
        Deserialize(r);
    }

    override internal void Serialize(GaldevioPacket w)
    {
        w.Write(Type);
    }

    override internal void Deserialize(GaldevioPacket r)
    {
        Type = r.ReadByte();
    }
}

class SC_DupStarRank : ISerializePacket
{
    internal byte Type;            //排行榜类型  0利息积分  1据点  2通关时间 3闯关积分
    /// <summary>
    /// Created with the message so Deserialize can fill it in place and Serialize never meets null;
    /// it goes on the wire before the list and is not one of its entries.
    /// </summary>
    internal StarRankPlayer Mine = new StarRankPlayer();
    internal List<StarRankPlayer> List = new List<StarRankPlayer>();

    internal SC_DupStarRank():base(1549)
    {
    }

    internal SC_DupStarRank(GaldevioPacket r):base(1549)
    {
        Deserialize(r);
    }

    override internal void Serialize(GaldevioPacket w)
    {
        w.Write(Type);
        Mine.Serialize(w);
        // The count goes first so the reader knows how many entries follow; an empty list writes
        // only a zero count.
        w.Write((System.UInt32)List.Count);
        foreach (StarRankPlayer d in List)
        {
            d.Serialize(w);
        }
    }

    override internal void Deserialize(GaldevioPacket r)
    {
        // Reads in exactly the order Serialize writes: Type, then Mine, then the count, then the
        // entries.
        Type = r.ReadByte();
        Mine.Deserialize(r);
        // Example: a count of 3 makes the loop build three StarRankPlayer objects, each reading
        // its own fields in turn, and add them to List after any entries already there.
        System.UInt32 uCount = r.ReadUInt();
        for (System.UInt32 i = 0; i < uCount; ++i)
        {
            StarRankPlayer data = new StarRankPlayer();
            data.Deserialize(r);
            List.Add(data);
        }
    }
}

class SC_DupUpdatePointTime : ISerializePacket
{
    /// <summary>
    /// Has the same layout as SC_DupUpdateShareTime except that DefineID sits second, between Type
    /// and UsedBuyCount.
    /// </summary>
    internal byte Type;
    internal uint DefineID;
    internal uint UsedBuyCount;
    internal uint UsedCountLimit;
    internal uint ExtraCount;
    internal bool isBuyTime;

    internal SC_DupUpdatePointTime() : base(1550)
    {

    }

    internal SC_DupUpdatePointTime(GaldevioPacket r) : base(1550)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // Fixed order on the wire: a byte, four uints, then the bool; moving one write without the
        // matching read shifts every later value.
        w.Write(Type);
        w.Write(DefineID);
        w.Write(UsedBuyCount);
        w.Write(UsedCountLimit);
        w.Write(ExtraCount);
        w.Write(isBuyTime);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        Type = r.ReadByte();
        DefineID = r.ReadUInt();
        UsedBuyCount = r.ReadUInt();
        UsedCountLimit = r.ReadUInt();
        ExtraCount = r.ReadUInt();
        // isBuyTime is read last, so the reader has to consume all four uints before it.
        isBuyTime = r.ReadBool();
    }
}

class SC_DupUpdateShareTime : ISerializePacket
{
    /// <summary>
    /// Carries the same counters as SC_DupUpdatePointTime but no DefineID, so its layout is a byte,
    /// three uints and a bool.
    /// </summary>
    internal byte Type;
    internal uint UsedBuyCount;
    internal uint UsedCountLimit;
    internal uint ExtraCount;
    internal bool isBuyTime;

    internal SC_DupUpdateShareTime() : base(1551)
    {

    }

    internal SC_DupUpdateShareTime(GaldevioPacket r) : base(1551)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(Type);
        w.Write(UsedBuyCount);
        w.Write(UsedCountLimit);
        w.Write(ExtraCount);
        w.Write(isBuyTime);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        Type = r.ReadByte();
        UsedBuyCount = r.ReadUInt();
        UsedCountLimit = r.ReadUInt();
        ExtraCount = r.ReadUInt();
        isBuyTime = r.ReadBool();
    }
}

class CS_DupBuyTimes : ISerializePacket
{
    /// <summary>
    /// Type followed by a uint is the same two-field layout used by CS_ChapterInfo (with
    /// ChapterID), CS_GetCheckPointBox, CS_DupStimulate and CS_GetOneDupPointTime.
    /// </summary>
    internal byte Type;
    internal uint DefineID;

    internal CS_DupBuyTimes() : base(1552)
    {

    }

    internal CS_DupBuyTimes(GaldevioPacket r) : base(1552)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(Type);
        w.Write(DefineID);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        Type = r.ReadByte();
        DefineID = r.ReadUInt();
    }
}

//客户端请求章节状态
class CS_ChapterInfo : ISerializePacket
{
    internal byte Type;
    internal uint ChapterID;

    internal CS_ChapterInfo() : base(1553)
    {

    }

    internal CS_ChapterInfo(GaldevioPacket r) : base(1553)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(Type);
        w.Write(ChapterID);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        Type = r.ReadByte();
        ChapterID = r.ReadUInt();
    }
}

//服务器通知章节状态
class SC_ChapterInfo : ISerializePacket
{
    /// <summary>
    /// All wire content comes from stChapterInfo's own Serialize and Deserialize; the field is
    /// created up front so Deserialize can fill it in place.
    /// </summary>
    internal stChapterInfo data = new stChapterInfo();
    internal SC_ChapterInfo() : base(1554)
    {

    }

    internal SC_ChapterInfo(GaldevioPacket r) : base(1554)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        data.Serialize(w);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        data.Deserialize(r);
    }
}

//领取宝箱
class CS_GetCheckPointBox : ISerializePacket
{
    internal byte Type;
    internal uint DefineID;

    internal CS_GetCheckPointBox() : base(1555)
    {

    }

    internal CS_GetCheckPointBox(GaldevioPacket r) : base(1555)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(Type);
        w.Write(DefineID);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        Type = r.ReadByte();
        DefineID = r.ReadUInt();
    }
}

//领取宝箱应答
class SC_GetCheckPointBox : ISerializePacket
{
    internal byte Type;
    internal uint DefineID;
    /// <summary>
    /// Type and DefineID go on the wire ahead of the count and the DupResultItems entries.
    /// </summary>
    internal List<DupResultItems> List = new List<DupResultItems>();

    internal SC_GetCheckPointBox() : base(1556)
    {

    }

    internal SC_GetCheckPointBox(GaldevioPacket r) : base(1556)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(Type);
        w.Write(DefineID);
        w.Write((UInt32)List.Count);
        foreach (DupResultItems d in List)
        {
            d.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        Type = r.ReadByte();
        DefineID = r.ReadUInt();

        // Example: a count of 0 leaves List empty, and reading stops right after the count.
        UInt32 uCount = r.ReadUInt();
        for (UInt32 i = 0; i < uCount; ++i)
        {
            DupResultItems data = new DupResultItems();
            data.Deserialize(r);
            List.Add(data);
        }
    }
}

//请求刷新敌人
class CS_DupStimulate : ISerializePacket
{
    internal byte Type;
    internal uint DefineID;

    internal CS_DupStimulate() : base(1557)
    {

    }

    internal CS_DupStimulate(GaldevioPacket r) : base(1557)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(Type);
        w.Write(DefineID);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        Type = r.ReadByte();
        DefineID = r.ReadUInt();
    }
}

//请求刷新敌人返回
class SC_DupStimulate : ISerializePacket
{
    /// <summary>
    /// Type is signed here. It is written with the SByte overload and read back with ReadSByte,
    /// unlike the byte Type in CS_DupStimulate, so both sides must keep the signed form.
    /// </summary>
    internal SByte Type;
    internal uint DefineID;
    internal bool Sucess;

    internal SC_DupStimulate() : base(1558)
    {

    }

    internal SC_DupStimulate(GaldevioPacket r) : base(1558)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(Type);
        w.Write(DefineID);
        // The bool is written last, after DefineID, to match the read order in Deserialize.
        w.Write(Sucess);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        Type = r.ReadSByte();
        DefineID = r.ReadUInt();
        Sucess = r.ReadBool();
    }
}

//获取限时副本信息
class CS_DupTimeLimitData : ISerializePacket
{
    /// <summary>
    /// Has no fields: Serialize writes nothing and Deserialize reads nothing, so the only thing
    /// this class supplies is the number passed to the base.
    /// </summary>
    internal CS_DupTimeLimitData() : base(1559)
    {

    }

    internal CS_DupTimeLimitData(GaldevioPacket r) : base(1559)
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

//下发限时副本信息
class SC_DupTimeLimitData : ISerializePacket
{
    /// <summary>
    /// TotalReward is a single DupResultItems written before the counted list of
    /// stGetCheckPointInfo, so the reader takes it first.
    /// </summary>
    internal DupResultItems TotalReward = new DupResultItems();
    internal List<stGetCheckPointInfo> List = new List<stGetCheckPointInfo>();

    internal SC_DupTimeLimitData() : base(1560)
    {

    }

    internal SC_DupTimeLimitData(GaldevioPacket r) : base(1560)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // TotalReward is always written, even when it holds nothing, so the reader always finds it
        // before the count.
        TotalReward.Serialize(w);
        w.Write((UInt32)List.Count);
        foreach (stGetCheckPointInfo d in List)
        {
            d.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        TotalReward.Deserialize(r);
        UInt32 uCount = r.ReadUInt();
        for (UInt32 i = 0; i < uCount; ++i)
        {
            stGetCheckPointInfo data = new stGetCheckPointInfo();
            data.Deserialize(r);
            List.Add(data);
        }
    }
}

//通知客户端重新请求数据
class SC_DupDataNeedUpdate : ISerializePacket
{
    /// <summary>
    /// Has an empty body like CS_DupTimeLimitData; the number passed to the base is all it
    /// supplies.
    /// </summary>
    internal SC_DupDataNeedUpdate() : base(1561)
    {

    }

    internal SC_DupDataNeedUpdate(GaldevioPacket r) : base(1561)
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

//加载干扰军数据
class SC_FoeInvasionData : ISerializePacket
{
    /// <summary>
    /// The whole payload is this counted list; there are no header fields before the count.
    /// </summary>
    internal List<DupFoeInfo> FoeInfoData = new List<DupFoeInfo>();

    internal SC_FoeInvasionData() : base(1562)
    {

    }

    internal SC_FoeInvasionData(GaldevioPacket r) : base(1562)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write((UInt32)FoeInfoData.Count);
        foreach (DupFoeInfo d in FoeInfoData)
        {
            d.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        // Each DupFoeInfo reads its own fields; a count of 0 gives an empty list.
        UInt32 uCount = r.ReadUInt();
        for(UInt32 i = 0; i < uCount; ++i)
        {
            DupFoeInfo data = new DupFoeInfo();
            data.Deserialize(r);
            FoeInfoData.Add(data);
        }
    }
}

//请求干扰军战斗
class CS_ChallengeFoe : ISerializePacket
{
    internal UInt32 FoeID;

    internal CS_ChallengeFoe() : base(1563)
    {

    }

    internal CS_ChallengeFoe(GaldevioPacket r) : base(1563)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(FoeID);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        FoeID = r.ReadUInt();
    }
}

//请求干扰军战斗返回
class SC_ChallengeFoeRet : ISerializePacket
{
    /// <summary>
    /// FoeID, WinFlag and the three UInt32 amounts come in a fixed order before the item count; the
    /// layout does not depend on WinFlag, so Items is read whether the fight was won or lost.
    /// </summary>
    internal UInt32 FoeID;
    internal Boolean WinFlag;
    internal UInt32 Exp;
    internal UInt32 FacSkillAddExp;
    internal UInt32 Coins;
    internal List<DupResultItems> Items = new List<DupResultItems>();

    internal SC_ChallengeFoeRet() : base(1564)
    {

    }

    internal SC_ChallengeFoeRet(GaldevioPacket r) : base(1564)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(FoeID);
        w.Write(WinFlag);
        w.Write(Exp);
        w.Write(FacSkillAddExp);
        w.Write(Coins);

        // Items are counted and written the same way as the lists in the other messages: a UInt32
        // count, then each element.
        w.Write((UInt32)Items.Count);
        foreach (DupResultItems d in Items)
        {
            d.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        FoeID = r.ReadUInt();
        WinFlag = r.ReadBool();
        Exp = r.ReadUInt();
        FacSkillAddExp = r.ReadUInt();
        Coins = r.ReadUInt();

        UInt32 uCount = r.ReadUInt();
        for (UInt32 i = 0; i < uCount; ++i)
        {
            DupResultItems data = new DupResultItems();
            data.Deserialize(r);
            Items.Add(data);
        }
    }
}

//请求重置次数信息
class SC_PointsTime : ISerializePacket
{
    /// <summary>
    /// The whole payload is this counted list of stDupsChallengeTime entries.
    /// </summary>
    internal List<stDupsChallengeTime> challengeTimes = new List<stDupsChallengeTime>();
    internal SC_PointsTime() : base(1565)
    {

    }

    internal SC_PointsTime(GaldevioPacket r) : base(1565)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write((UInt32)challengeTimes.Count);
        foreach (stDupsChallengeTime d in challengeTimes)
        {
            d.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        UInt32 uCount = r.ReadUInt();
        for (UInt32 i = 0; i < uCount; ++i)
        {
            stDupsChallengeTime data = new stDupsChallengeTime();
            data.Deserialize(r);
            challengeTimes.Add(data);
        }
    }
}

//请求某个副本重置次数
class CS_GetOneDupPointTime : ISerializePacket
{
    /// <summary>
    /// Same Type and DefineID layout as CS_DupBuyTimes.
    /// </summary>
    internal byte Type;
    internal uint DefineID;

    internal CS_GetOneDupPointTime() : base(1566)
    {

    }

    internal CS_GetOneDupPointTime(GaldevioPacket r) : base(1566)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(Type);
        w.Write(DefineID);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        Type = r.ReadByte();
        DefineID = r.ReadUInt();
    }
}

//请求某个副本重置次数
class SC_GetOneDupPointTime : ISerializePacket
{
    internal byte Type;
    internal uint DefineID;
    /// <summary>
    /// Star is a single byte between DefineID and the two counters; unlike SC_DupUpdatePointTime
    /// there is no ExtraCount or isBuyTime.
    /// </summary>
    internal byte Star;
    internal uint UsedBuyCount;
    internal uint UsedCountLimit;

    internal SC_GetOneDupPointTime() : base(1567)
    {

    }

    internal SC_GetOneDupPointTime(GaldevioPacket r) : base(1567)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(Type);
        w.Write(DefineID);
        w.Write(Star);
        w.Write(UsedBuyCount);
        w.Write(UsedCountLimit);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        Type = r.ReadByte();
        DefineID = r.ReadUInt();
        Star = r.ReadByte();
        UsedBuyCount = r.ReadUInt();
        UsedCountLimit = r.ReadUInt();
    }
}

//请求扫荡数据
class CS_GetNewDupClean : ISerializePacket
{
    /// <summary>
    /// Another empty message: nothing is written or read.
    /// </summary>
    internal CS_GetNewDupClean() : base(1568)
    {

    }

    internal CS_GetNewDupClean(GaldevioPacket r) : base(1568)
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

//请求新副本返回数据
class SC_GetNewDupClean : ISerializePacket
{
    /// <summary>
    /// The reply carries a single uint and no Type byte.
    /// </summary>
    internal uint DefineID;

    internal SC_GetNewDupClean() : base(1569)
    {

    }

    internal SC_GetNewDupClean(GaldevioPacket r) : base(1569)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(DefineID);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        DefineID = r.ReadUInt();
    }
}

/*
 * Defines packet classes with ids 5888 to 5900 that turn their fields into a GaldevioPacket and
 * back, with Serialize and Deserialize going through the same fields in the same order.
 * SC_MonsterUpRequestListRet, SC_MonsterUpRequestPkRet, SC_MonsterUpGetSortListRet and
 * SC_MonsterUpGetGxRewardsRet open with a uint errorcode ahead of their data. Lists go as a uint
 * count followed by stMonsterUpCome, MonsterUpOneSort or uint elements. String fields such as
 * ownerid go through Write and ReadString and start as empty strings, so a string value is present
 * even if it is never set. CS_MonsterUpShare, CS_MonsterUpRequestList and CS_MonsterUpGetSortList
 * carry no fields and send only their id.
 */
using System;
using System.Collections.Generic;

internal class SC_MonsterUpCome : ISerializePacket
{
    internal SC_MonsterUpCome() : base(5888) { }

    /// <summary>
    /// data already exists when Deserialize runs, because field initializers run before the
    /// constructor body, so it is filled in place.
    /// </summary>
    internal SC_MonsterUpCome(GaldevioPacket r) : base(5888) { this.Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        // The whole payload is one stMonsterUpCome, whose own Serialize sets the layout; the same
        // type is the element type of uplist in SC_MonsterUpRequestListRet.
        this.data.Serialize(w);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.data.Deserialize(r);
    }

    internal stMonsterUpCome data = new stMonsterUpCome();
}

internal class CS_MonsterUpShare : ISerializePacket
{
    internal CS_MonsterUpShare() : base(5889) { }

    internal CS_MonsterUpShare(GaldevioPacket r) : base(5889) { this.Deserialize(r); }

    /// <summary>
    /// Writes and reads nothing; id 5889 alone is the message.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {
    }
}

internal class SC_MonsterUpShareRet : ISerializePacket
{
    internal SC_MonsterUpShareRet() : base(5890) { }

    internal SC_MonsterUpShareRet(GaldevioPacket r) : base(5890) { this.Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        // isok is a uint, written and read as ReadUInt, not as a bool.
        w.Write(this.isok);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.isok = r.ReadUInt();
    }

    internal uint isok;
}

internal class CS_MonsterUpRequestList : ISerializePacket
{
    internal CS_MonsterUpRequestList() : base(5891) { }

    internal CS_MonsterUpRequestList(GaldevioPacket r) : base(5891) { this.Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {
    }
}

internal class SC_MonsterUpRequestListRet : ISerializePacket
{
    internal SC_MonsterUpRequestListRet() : base(5892) { }

    internal SC_MonsterUpRequestListRet(GaldevioPacket r) : base(5892) { this.Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        // errorcode goes first, and the list count follows whatever errorcode holds, because
        // Deserialize reads the count in every case; with nothing to send, the sender still writes
        // 0.
        w.Write(this.errorcode);

        w.Write((uint)this.uplist.Count);
        foreach (stMonsterUpCome item in this.uplist)
        {
            item.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.errorcode = r.ReadUInt();

        uint count = r.ReadUInt();
        // A uint loop counter matches the uint count; a count of 0 runs no iterations, and the
        // entries are appended to uplist without clearing it.
        for (uint i = 0; i < count; i++)
        {
            stMonsterUpCome temp = new stMonsterUpCome();
            temp.Deserialize(r);
            this.uplist.Add(temp);
        }
    }

    internal uint errorcode; //0成功
    internal List<stMonsterUpCome> uplist = new List<stMonsterUpCome>();
}

internal class CS_MonsterUpRequestPk : ISerializePacket
{
    internal CS_MonsterUpRequestPk() : base(5893) { }

    internal CS_MonsterUpRequestPk(GaldevioPacket r) : base(5893) { this.Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        // ownerid is a string written by GaldevioPacket's string encoding and read back with
        // ReadString, so its size on the wire varies.
        w.Write(this.ownerid);
        // pvmtype comes after a variable-length string, so its position depends on ownerid, and
        // the reader has to take ownerid first.
        w.Write(this.pvmtype);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.ownerid = r.ReadString();
        this.pvmtype = r.ReadUInt();
    }

    internal string ownerid = "";
    internal uint pvmtype; //0精英，1世界
}

internal class SC_MonsterUpRequestPkRet : ISerializePacket
{
    internal SC_MonsterUpRequestPkRet() : base(5894) { }

    internal SC_MonsterUpRequestPkRet(GaldevioPacket r) : base(5894) { this.Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        // Eleven fields in all: errorcode, the ownerid string, eight more uints and the win bool,
        // each matched by a Read call in the same position in Deserialize.
        w.Write(this.errorcode);
        w.Write(this.ownerid);
        w.Write(this.hurthp);
        w.Write(this.getmoney);
        w.Write(this.getgx);
        w.Write(this.getzg);
        w.Write(this.oldGXrank);
        w.Write(this.newGXrank);
        w.Write(this.oldSHrank);
        w.Write(this.newSHrank);
        // win is the only bool field in this file; its bool type picks the Write overload, which
        // must stay paired with ReadBool.
        w.Write(this.win);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.errorcode = r.ReadUInt();
        this.ownerid = r.ReadString();
        this.hurthp = r.ReadUInt();
        this.getmoney = r.ReadUInt();
        this.getgx = r.ReadUInt();
        this.getzg = r.ReadUInt();
        this.oldGXrank = r.ReadUInt();
        this.newGXrank = r.ReadUInt();
        this.oldSHrank = r.ReadUInt();
        this.newSHrank = r.ReadUInt();
        this.win = r.ReadBool();
    }

    internal uint errorcode; //0成功
    internal string ownerid = "";
    internal uint hurthp; //个人总输出，用于排序
    internal uint getmoney; //获得银两
    internal uint getgx; //获得功勋，只有世界BOSS才有功勋
    internal uint getzg; //个人主公，只有世界BOSS才有主公
    internal uint oldGXrank; //旧功勋排行
    internal uint newGXrank; //新功勋排行
    internal uint oldSHrank; //旧伤害排行
    internal uint newSHrank; //新伤害排行
    internal bool win; //boss是否被杀死，死了则为true
}

internal class SC_MonsterUpPkReport : ISerializePacket
{
    internal SC_MonsterUpPkReport() : base(5895) { }

    internal SC_MonsterUpPkReport(GaldevioPacket r) : base(5895) { this.Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        // Two strings then a uint: hurthp's position depends on the length of both strings, so
        // reading must follow exactly this order.
        w.Write(this.ownerid);
        w.Write(this.atkname);
        w.Write(this.hurthp);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.ownerid = r.ReadString();
        this.atkname = r.ReadString();
        this.hurthp = r.ReadUInt();
    }

    internal string ownerid = ""; //Boss标识
    internal string atkname = ""; //攻击人名称
    internal uint hurthp; //攻击人伤害
}

internal class SC_MonsterUpDead : ISerializePacket
{
    internal SC_MonsterUpDead() : base(5896) { }

    internal SC_MonsterUpDead(GaldevioPacket r) : base(5896) { this.Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        // The whole payload is the one ownerid string.
        w.Write(this.ownerid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.ownerid = r.ReadString();
    }

    internal string ownerid = ""; //Boss标识
}

internal class CS_MonsterUpGetSortList : ISerializePacket
{
    internal CS_MonsterUpGetSortList() : base(5897) { }

    internal CS_MonsterUpGetSortList(GaldevioPacket r) : base(5897) { this.Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {
    }
}

internal class SC_MonsterUpGetSortListRet : ISerializePacket
{
    internal SC_MonsterUpGetSortListRet() : base(5898) { }

    internal SC_MonsterUpGetSortListRet(GaldevioPacket r) : base(5898) { this.Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        // errorcode and the three mysort_gx, mysort_sh and myvale_sh values go before either list,
        // then each list gets its own count, so sortlist_gx is fully read before sortlist_sh
        // begins.
        w.Write(this.errorcode);

        w.Write(this.mysort_gx);
        w.Write(this.mysort_sh);
        w.Write(this.myvale_sh);

        w.Write((uint)this.sortlist_gx.Count);
        foreach (var item in this.sortlist_gx)
        {
            item.Serialize(w);
        }

        w.Write((uint)this.sortlist_sh.Count);
        foreach (var item in this.sortlist_sh)
        {
            item.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.errorcode = r.ReadUInt();
        this.mysort_gx = r.ReadUInt();
        this.mysort_sh = r.ReadUInt();
        this.myvale_sh = r.ReadUInt();

        // gxCount covers only sortlist_gx; the second count is read only after all of those
        // elements, so a wrong first count misreads everything after it.
        uint gxCount = r.ReadUInt();
        for (uint i = 0; i < gxCount; i++)
        {
            MonsterUpOneSort temp = new MonsterUpOneSort();
            temp.Deserialize(r);
            this.sortlist_gx.Add(temp);
        }

        // Separate count for sortlist_sh; with both counts 0 the reply is just the four leading
        // uints and two zeros.
        uint shCount = r.ReadUInt();
        for (uint i = 0; i < shCount; i++)
        {
            MonsterUpOneSort temp = new MonsterUpOneSort();
            temp.Deserialize(r);
            this.sortlist_sh.Add(temp);
        }
    }

    internal uint errorcode; //0成功
    internal uint mysort_gx;
    internal uint mysort_sh;
    internal uint myvale_sh;

    internal List<MonsterUpOneSort> sortlist_gx = new List<MonsterUpOneSort>();
    internal List<MonsterUpOneSort> sortlist_sh = new List<MonsterUpOneSort>();
}

internal class CS_MonsterUpGetGxRewards : ISerializePacket
{
    internal CS_MonsterUpGetGxRewards() : base(5899) { }

    internal CS_MonsterUpGetGxRewards(GaldevioPacket r) : base(5899) { this.Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        // Count then ids: defineids {3, 5} writes 2, 3, 5, and an empty list writes only 0.
        w.Write((uint)this.defineids.Count);
        foreach (var item in this.defineids)
        {
            w.Write(item);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        uint count = r.ReadUInt();
        for (uint i = 0; i < count; i++)
        {
            this.defineids.Add(r.ReadUInt());
        }
    }

    internal List<uint> defineids = new List<uint>(); //要求领取的
}

internal class SC_MonsterUpGetGxRewardsRet : ISerializePacket
{
    internal SC_MonsterUpGetGxRewardsRet() : base(5900) { }

    internal SC_MonsterUpGetGxRewardsRet(GaldevioPacket r) : base(5900) { this.Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        // Same count-prefixed uint list as the request, but after a leading errorcode, so the two
        // classes can't read each other's data.
        w.Write(this.errorcode);
        w.Write((uint)this.defineids.Count);
        foreach (var item in this.defineids)
        {
            w.Write(item);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.errorcode = r.ReadUInt();
        uint count = r.ReadUInt();
        for (uint i = 0; i < count; i++)
        {
            // Appends without clearing, so a fresh object is expected, as the reading constructor
            // provides.
            this.defineids.Add(r.ReadUInt());
        }
    }

    internal uint errorcode; //0成功
    internal List<uint> defineids = new List<uint>(); //领取成功的
}

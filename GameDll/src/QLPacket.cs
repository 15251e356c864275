/*
 * Request and reply packets for QiLing operations: activate, strengthen, refine, rank-up,
 * formation swap, unseat, gem setting, gem removal and gem combining. Each class hands its
 * GamePacket.ID value to the ISerializePacket base. The parameterless constructor leaves fields at
 * their defaults to be filled before Serialize, while the GaldevioPacket constructor fills them at
 * once through Deserialize. Serialize and Deserialize handle the same fields in the same order and
 * width, so one mismatch shifts every later field. Lists go out as a uint count followed by
 * entries that serialize themselves.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// Reply to an activation request: a one-byte error code followed by the full QiLingInfo. Field
/// order here is the wire order and must match the server exactly.
/// </summary>
class QL_SC_ActivateRet : ISerializePacket
{
    /// <summary>
    /// Field defaults are zero, and qlinfo is already allocated, so a fresh reply can be filled and
    /// serialized without further setup.
    /// </summary>
    internal QL_SC_ActivateRet() : base((int)GamePacket.ID.QL_SC_ACTIVATERET)
    {
    }

    /// <summary>
    /// Deserialize runs inside the constructor, so the returned object is fully populated from r's
    /// current read position.
    /// </summary>
    internal QL_SC_ActivateRet(GaldevioPacket r) : base((int)GamePacket.ID.QL_SC_ACTIVATERET)
    {
        Deserialize(r);
    }

    /// <summary>
    /// The Write overload is picked by each field's static type, so changing a field's type changes
    /// its width on the wire and must be mirrored in Deserialize.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(errcode);
        // qlinfo is created at construction, so Serialize and Deserialize never see it null; it
        // reads its own fields from the same stream straight after errcode.
        qlinfo.Serialize(w);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        errcode = r.ReadByte();
        qlinfo.Deserialize(r);
    }

    internal byte errcode;
    internal QiLingInfo qlinfo = new QiLingInfo();
};

//强化旗灵
class QL_CS_QiangHua : ISerializePacket
{
    /// <summary>
    /// A client request built empty; the caller sets qlid and qhtype before it is serialized.
    /// </summary>
    internal QL_CS_QiangHua() : base((int)GamePacket.ID.QL_CS_QIANGHUA)
    {
    }

    internal QL_CS_QiangHua(GaldevioPacket r) : base((int)GamePacket.ID.QL_CS_QIANGHUA)
    {
        Deserialize(r);
    }

    /// <summary>
    /// Writes qlid as a uint, then qhtype as a byte.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(qlid);
        w.Write(qhtype);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        // Reads in the same order and widths that Serialize writes.
        qlid = r.ReadUInt();
        qhtype = r.ReadByte();
    }

    internal uint qlid;
    internal byte qhtype;		//强化类型
};

/// <summary>
/// Strengthen reply: errcode (byte), qlid (uint), level (uint); level is four bytes here, unlike
/// cllevel in the refine reply.
/// </summary>
class QL_SC_QiangHuaRet : ISerializePacket
{
    internal QL_SC_QiangHuaRet() : base((int)GamePacket.ID.QL_SC_QIANGHUARET)
    {
    }

    internal QL_SC_QiangHuaRet(GaldevioPacket r) : base((int)GamePacket.ID.QL_SC_QIANGHUARET)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // The reply echoes qlid after errcode, then gives the new level as a uint.
        w.Write(errcode);
        w.Write(qlid);
        w.Write(level);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        errcode = r.ReadByte();
        qlid = r.ReadUInt();
        // level is read with ReadUInt to match the uint field written by Serialize.
        level = r.ReadUInt();
    }

    internal byte errcode;
    internal uint qlid;
    internal uint level;
};
//淬炼旗灵
class QL_CS_CuiLian : ISerializePacket
{
    internal QL_CS_CuiLian() : base((int)GamePacket.ID.QL_CS_CUILIAN)
    {
    }

    internal QL_CS_CuiLian(GaldevioPacket r) : base((int)GamePacket.ID.QL_CS_CUILIAN)
    {
        Deserialize(r);
    }

    /// <summary>
    /// The refine request carries only the uint qlid.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(qlid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        qlid = r.ReadUInt();
    }

    internal uint qlid;
};

class QL_SC_CuiLianRet : ISerializePacket
{
    internal QL_SC_CuiLianRet() : base((int)GamePacket.ID.QL_SC_CUILIANRET)
    {
    }

    internal QL_SC_CuiLianRet(GaldevioPacket r) : base((int)GamePacket.ID.QL_SC_CUILIANRET)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // Same errcode and qlid prefix as the strengthen reply, but the level that follows is a
        // byte.
        w.Write(errcode);
        w.Write(qlid);
        w.Write(cllevel);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        errcode = r.ReadByte();
        qlid = r.ReadUInt();
        // cllevel is a single byte on the wire, so values range 0 to 255.
        cllevel = r.ReadByte();
    }

    internal byte errcode;
    internal uint qlid;
    internal byte cllevel;
};

//旗灵升阶
class QL_CS_UpQiLing : ISerializePacket
{
    internal QL_CS_UpQiLing() : base((int)GamePacket.ID.QL_CS_UPQILING)
    {
    }

    internal QL_CS_UpQiLing(GaldevioPacket r) : base((int)GamePacket.ID.QL_CS_UPQILING)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // Writes qlid as a uint, then the target rank slot pos as a byte.
        w.Write(qlid);
        w.Write(pos);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        qlid = r.ReadUInt();
        pos = r.ReadByte();
    }

    internal uint qlid;//旗灵标识
    internal byte pos;		//目标阶位
};

class QL_SC_UpQiLingRet : ISerializePacket
{
    internal QL_SC_UpQiLingRet() : base((int)GamePacket.ID.QL_SC_UPQILINGRET)
    {
    }

    internal QL_SC_UpQiLingRet(GaldevioPacket r) : base((int)GamePacket.ID.QL_SC_UPQILINGRET)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // The reply echoes qlid and pos after errcode, so the client can match it to its request.
        w.Write(errcode);
        w.Write(qlid);
        w.Write(pos);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        errcode = r.ReadByte();
        qlid = r.ReadUInt();
        pos = r.ReadByte();
    }

    internal byte errcode;
    internal uint qlid;
    internal byte pos;
};

//布阵
class QL_CS_BuZhen : ISerializePacket
{
    internal QL_CS_BuZhen() : base((int)GamePacket.ID.QL_CS_BUZHEN)
    {
    }

    internal QL_CS_BuZhen(GaldevioPacket r) : base((int)GamePacket.ID.QL_CS_BUZHEN)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // The two positions are written in field order, switchpos then switchpos1, and the reply
        // repeats them in the same order.
        w.Write(switchpos);
        w.Write(switchpos1);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        switchpos = r.ReadByte();
        switchpos1 = r.ReadByte();
    }

    /// <summary>
    /// The first of the two formation positions named in the swap request.
    /// </summary>
    internal byte switchpos;
    internal byte switchpos1;
};

class QL_SC_BuZhenRet : ISerializePacket
{
    internal QL_SC_BuZhenRet() : base((int)GamePacket.ID.QL_SC_BUZHENRET)
    {
    }

    internal QL_SC_BuZhenRet(GaldevioPacket r) : base((int)GamePacket.ID.QL_SC_BUZHENRET)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // errcode comes first, followed by the two positions as single bytes.
        w.Write(errcode);
        w.Write(switchpos);
        w.Write(switchpos1);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        errcode = r.ReadByte();
        switchpos = r.ReadByte();
        switchpos1 = r.ReadByte();
    }

    internal byte errcode;
    internal byte switchpos;
    internal byte switchpos1;
};

//下阵
class QL_CS_DownQiLing : ISerializePacket
{
    internal QL_CS_DownQiLing() : base((int)GamePacket.ID.QL_CS_DOWNQILING)
    {
    }

    internal QL_CS_DownQiLing(GaldevioPacket r) : base((int)GamePacket.ID.QL_CS_DOWNQILING)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // The unseat request is a single byte naming the slot to clear.
        w.Write(pos);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        pos = r.ReadByte();
    }

    internal byte pos;		//下阵位置
};

class QL_SC_DownQiLingRet : ISerializePacket
{
    internal QL_SC_DownQiLingRet() : base((int)GamePacket.ID.QL_SC_DOWNQILINGRET)
    {
    }

    internal QL_SC_DownQiLingRet(GaldevioPacket r) : base((int)GamePacket.ID.QL_SC_DOWNQILINGRET)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // The reply carries errcode and echoes the slot that was cleared.
        w.Write(errcode);
        w.Write(pos);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        errcode = r.ReadByte();
        pos = r.ReadByte();
    }

    internal byte errcode;
    internal byte pos;
};
//旗灵镶嵌
class QL_CS_QLXiangQian : ISerializePacket
{
    internal QL_CS_QLXiangQian() : base((int)GamePacket.ID.QL_CS_QLXIANGQIAN)
    {
    }

    internal QL_CS_QLXiangQian(GaldevioPacket r) : base((int)GamePacket.ID.QL_CS_QLXIANGQIAN)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // Here qlid is written as a byte, whereas the strengthen, refine and rank-up requests
        // write it as a uint.
        w.Write(qlid);
        // The count is written as a uint ahead of the entries; the reader loops exactly that many
        // times. An empty list sends a count of 0 and no entries.
        w.Write((uint)xqlist.Count);
        // Entries go out in list order, and each QiLingxianqian writes its own fields straight
        // after the count.
        foreach (QiLingxianqian temp in xqlist)
        {
            temp.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        // Reads one byte to match the byte write in Serialize.
        qlid = r.ReadByte();
        // Deserialize appends to xqlist without clearing it, so each instance should be read only
        // once.
        uint size = r.ReadUInt();
        // Using a uint index keeps the comparison with the uint count free of signed conversion.
        for (uint i = 0; i < size; ++i)
        {
            // A new instance is created for every entry, so no two list elements share state.
            QiLingxianqian temp = new QiLingxianqian();
            temp.Deserialize(r);
            xqlist.Add(temp);
        }
    }

    internal byte qlid;
    /// <summary>
    /// Allocated at construction, so Serialize can send an empty list with a count of 0 without a
    /// null check.
    /// </summary>
    internal List<QiLingxianqian> xqlist = new List<QiLingxianqian>();
};

/// <summary>
/// Gem-set reply: errcode, qlid, shibnub (all one byte), then a uint count and that many
/// QiLingxianqian entries.
/// </summary>
class QL_SC_QLXiangQianRet : ISerializePacket
{
    internal QL_SC_QLXiangQianRet() : base((int)GamePacket.ID.QL_SC_QLXIANGQIANRET)
    {
    }

    internal QL_SC_QLXiangQianRet(GaldevioPacket r) : base((int)GamePacket.ID.QL_SC_QLXIANGQIANRET)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // Three single bytes (errcode, qlid, shibnub) come before the length-prefixed list.
        w.Write(errcode);
        w.Write(qlid);
        w.Write(shibnub);
        // Same count-then-entries layout as the gem-set request, so both directions can share
        // QiLingxianqian handling.
        w.Write((uint)xqlist.Count);
        foreach (QiLingxianqian temp in xqlist)
        {
            temp.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        errcode = r.ReadByte();
        qlid = r.ReadByte();
        // shibnub is read as the third byte, before the count, matching its place in Serialize.
        shibnub = r.ReadByte();
        // The size comes from the stream, so a bad count makes the loop read past this packet's
        // data.
        uint size = r.ReadUInt();
        for (uint i = 0; i < size; ++i)
        {
            QiLingxianqian temp = new QiLingxianqian();
            temp.Deserialize(r);
            xqlist.Add(temp);
        }
    }

    internal byte errcode;
    internal byte qlid;
    internal byte shibnub;
    /// <summary>
    /// Allocated at construction; Deserialize only appends to it, so a reused instance would also
    /// keep its earlier entries.
    /// </summary>
    internal List<QiLingxianqian> xqlist = new List<QiLingxianqian>();
};

//旗灵宝石卸下
class QL_CS_QLBaoShiXieXia : ISerializePacket
{
    internal QL_CS_QLBaoShiXieXia() : base((int)GamePacket.ID.QL_CS_QLBAOSHIXIEXIA)
    {
    }

    internal QL_CS_QLBaoShiXieXia(GaldevioPacket r) : base((int)GamePacket.ID.QL_CS_QLBAOSHIXIEXIA)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // Both qlid and index are written as bytes.
        w.Write(qlid);
        w.Write(index);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        // Reads two bytes, matching the two byte writes in Serialize.
        qlid = r.ReadByte();
        index = r.ReadByte();
    }

    internal byte qlid;
    internal byte index;
};

class QL_SC_QLBaoShiXieXiaRet : ISerializePacket
{
    internal QL_SC_QLBaoShiXieXiaRet() : base((int)GamePacket.ID.QL_SC_QLBAOSHIXIEXIARET)
    {
    }

    internal QL_SC_QLBaoShiXieXiaRet(GaldevioPacket r) : base((int)GamePacket.ID.QL_SC_QLBAOSHIXIEXIARET)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // The reply echoes qlid and index after errcode, then adds bsid.
        w.Write(errcode);
        w.Write(qlid);
        w.Write(index);
        w.Write(bsid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        errcode = r.ReadByte();
        qlid = r.ReadByte();
        index = r.ReadByte();
        // bsid is the only uint in this reply; the three fields before it are bytes.
        bsid = r.ReadUInt();
    }

    internal byte errcode;
    internal byte qlid;
    internal byte index;
    internal uint bsid;
};

//旗灵宝石合成
class QL_CS_QLBaoShiHeCheng : ISerializePacket
{
    internal QL_CS_QLBaoShiHeCheng() : base((int)GamePacket.ID.QL_CS_QLBAOSHIHECHENG)
    {
    }

    internal QL_CS_QLBaoShiHeCheng(GaldevioPacket r) : base((int)GamePacket.ID.QL_CS_QLBAOSHIHECHENG)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // Writes defineid as a uint, then the count num as a byte, so num is limited to 0 to 255.
        w.Write(defineid);
        w.Write(num);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        // Reads in the same order: uint defineid, then byte num.
        defineid = r.ReadUInt();
        num = r.ReadByte();
    }

    internal uint defineid;
    internal byte num;
};

/// <summary>
/// Combine reply: errcode byte then the uint bsid of the resulting gem.
/// </summary>
class QL_SC_BaoShiHeChengRet : ISerializePacket
{
    internal QL_SC_BaoShiHeChengRet() : base((int)GamePacket.ID.QL_SC_BAOSHIHECHENGRET)
    {
    }

    internal QL_SC_BaoShiHeChengRet(GaldevioPacket r) : base((int)GamePacket.ID.QL_SC_BAOSHIHECHENGRET)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // errcode is written before bsid, and Deserialize reads the two in that order.
        w.Write(errcode);
        w.Write(bsid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        errcode = r.ReadByte();
        bsid = r.ReadUInt();
    }

    internal byte errcode;
    internal uint bsid;
};

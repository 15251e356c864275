/*
 * Defines many small message classes, each an ISerializePacket subclass whose ushort message id is
 * the BPNetDefine member of the same name, passed to the base constructor. Every class mirrors its
 * Serialize and Deserialize: fields go out in declaration order through GaldevioPacket.Write and
 * come back in the same order through the matching Read call, so the two methods must always
 * change together. Variable-length data travels as a UInt32 count followed by that many items,
 * either raw UInt32 values or nested records such as ActivityOneItem, FuLiData or SpecialLoginData
 * that serialize themselves into the same packet. Because reading is sequential, one misordered or
 * mistyped field shifts every value after it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Request carrying an id and a Type. Like every class here, the parameterless constructor builds
/// an outgoing message and the GaldevioPacket constructor parses an incoming one at once.
/// </summary>
internal class CS_GetCBPReward : ISerializePacket
{
    /// <summary>
    /// Both fields are written and read as UInt32 with id before Type; swapping the order on only
    /// one side would silently exchange their values rather than fail.
    /// </summary>
    internal UInt32 id = 0;
    internal UInt32 Type = 0;
    /// <summary>
    /// The cast turns the BPNetDefine member into the ushort message id the base class takes; every
    /// class here passes the member named like itself, so renaming a class means checking this
    /// argument too.
    /// </summary>
    internal CS_GetCBPReward() : base((ushort)BPNetDefine.CS_GetCBPReward) { }
    internal CS_GetCBPReward(GaldevioPacket r)
        : base((ushort)BPNetDefine.CS_GetCBPReward)
    {
        // Field initializers have already run when this call is reached, so Deserialize overwrites
        // the zero defaults with values taken from the reader.
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(id);
        w.Write(Type);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        id = r.ReadUInt();
        Type = r.ReadUInt();
    }
}
internal class SC_GetCBPReward : ISerializePacket
{
    /// <summary>
    /// Nine UInt32 fields with no count prefix make a fixed-size payload; the reader must take
    /// exactly nine values in this declaration order.
    /// </summary>
    internal UInt32 ResetTime = 0;
    internal UInt32 Breakfast = 0;
    internal UInt32 Lunch = 0;
    internal UInt32 Dinner = 0;
    internal UInt32 Supper = 0;
    internal UInt32 Stamina = 0;
    internal UInt32 Unbind = 0;
    internal UInt32 Bind = 0;
    internal UInt32 jld = 0;


    internal SC_GetCBPReward() : base((ushort)BPNetDefine.SC_GetCBPReward) { }
    internal SC_GetCBPReward(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_GetCBPReward)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // Writes the nine fields in declaration order; a new field has to be added at the same
        // position here and in Deserialize, or every later field reads the wrong value.
        w.Write(ResetTime);
        w.Write(Breakfast);
        w.Write(Lunch);
        w.Write(Dinner);
        w.Write(Supper);
        w.Write(Stamina);
        w.Write(Unbind);
        w.Write(Bind);
        w.Write(jld);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        // Each ReadUInt advances the reader, so this sequence of calls is the only thing that maps
        // wire values to fields.
        ResetTime = r.ReadUInt();
        Breakfast = r.ReadUInt();
        Lunch = r.ReadUInt();
        Dinner = r.ReadUInt();
        Supper = r.ReadUInt();
        Stamina = r.ReadUInt();
        Unbind = r.ReadUInt();
        Bind = r.ReadUInt();
        jld = r.ReadUInt();
    }
}
internal class SC_ActivityDataList : ISerializePacket
{
    /// <summary>
    /// Starts empty from its initializer; Deserialize only appends, so a freshly constructed
    /// instance ends up holding exactly the decoded entries.
    /// </summary>
    internal List<ActivityOneItem> activitylist = new List<ActivityOneItem>();
    internal SC_ActivityDataList() : base((ushort)BPNetDefine.SC_ActivityDataList) { }
    internal SC_ActivityDataList(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_ActivityDataList)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // The count prefix is cast to uint to pair with the ReadUInt in Deserialize; with two
        // items the stream is the value 2 followed by each item's own serialized fields in list
        // order.
        w.Write((uint)activitylist.Count);
        foreach (ActivityOneItem e in activitylist)
        {
            e.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        // The count read from the stream alone decides how many items follow; a count of zero
        // leaves the list empty and performs no item reads.
        UInt32 number = r.ReadUInt();
        for (UInt32 i = 0; i < number; i++)
        {
            // A new ActivityOneItem is created per iteration, so each list entry is a distinct
            // object that reads its fields from the current reader position.
            ActivityOneItem temp = new ActivityOneItem();
            temp.Deserialize(r);
            activitylist.Add(temp);
        }
    }
}
internal class CS_ActivityGetEnc : ISerializePacket
{
    internal UInt32 avtid = 0;
    internal UInt32 no = 0;
    internal UInt32 encno = 0;
    internal UInt32 num = 0;
    internal CS_ActivityGetEnc() : base((ushort)BPNetDefine.CS_ActivityGetEnc) { }
    internal CS_ActivityGetEnc(GaldevioPacket r)
        : base((ushort)BPNetDefine.CS_ActivityGetEnc)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // Four UInt32 values go out in the fixed order avtid, no, encno, num, and Deserialize
        // reads them back in that order.
        w.Write(avtid);
        w.Write(no);
        w.Write(encno);
        w.Write(num);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        avtid = r.ReadUInt();
        no = r.ReadUInt();
        encno = r.ReadUInt();
        num = r.ReadUInt();
    }
}
internal class SC_ActivityGetEncRet : ISerializePacket
{
    internal UInt32 avtid = 0;
    internal UInt32 no = 0;
    /// <summary>
    /// encno is Int32 here while the field of the same name in CS_ActivityGetEnc is UInt32, so this
    /// class reads it with ReadInt; the declared type and the Read call must stay in step.
    /// </summary>
    internal Int32 encno = 0;
    internal UInt32 num = 0;
    internal SC_ActivityGetEncRet() : base((ushort)BPNetDefine.SC_ActivityGetEncRet) { }
    internal SC_ActivityGetEncRet(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_ActivityGetEncRet)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(avtid);
        w.Write(no);
        // Because encno is declared Int32, overload resolution picks the Int32 form of Write for
        // it, unlike the other three fields.
        w.Write(encno);
        w.Write(num);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        avtid = r.ReadUInt();
        no = r.ReadUInt();
        // ReadInt pairs with the Int32 write above; reading it with ReadUInt would no longer match
        // the signed field type.
        encno = r.ReadInt();
        num = r.ReadUInt();
    }
}
internal class SC_ActivityUpdate : ISerializePacket
{
    internal UInt32 avtid = 0;
    internal SC_ActivityUpdate() : base((ushort)BPNetDefine.SC_ActivityUpdate) { }
    internal SC_ActivityUpdate(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_ActivityUpdate)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // The whole payload is this single UInt32.
        w.Write(avtid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        avtid = r.ReadUInt();
    }
}
internal class CS_ActivityDataList : ISerializePacket
{
    /// <summary>
    /// Same single-UInt32 layout as SC_ActivityUpdate; only the message id passed to the base
    /// constructor tells the two apart.
    /// </summary>
    internal UInt32 avtid = 0;
    internal CS_ActivityDataList() : base((ushort)BPNetDefine.CS_ActivityDataList) { }
    internal CS_ActivityDataList(GaldevioPacket r)
        : base((ushort)BPNetDefine.CS_ActivityDataList)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(avtid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        avtid = r.ReadUInt();
    }
}
internal class SC_ActivityDataOne : ISerializePacket
{
    /// <summary>
    /// Created up front so Deserialize can fill it in place; unlike SC_ActivityDataList there is no
    /// count prefix, and the item's own fields form the whole payload.
    /// </summary>
    internal ActivityOneItem activity = new ActivityOneItem();
    internal SC_ActivityDataOne() : base((ushort)BPNetDefine.SC_ActivityDataOne) { }
    internal SC_ActivityDataOne(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_ActivityDataOne)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        activity.Serialize(w);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        // Delegates entirely to ActivityOneItem, so any change to that record's layout changes
        // this message and SC_ActivityDataList together.
        activity.Deserialize(r);
    }
}
internal class SC_ActivityYueKa : ISerializePacket
{
    internal List<YueKaZhouKa> list = new List<YueKaZhouKa>();
    internal SC_ActivityYueKa() : base((ushort)BPNetDefine.SC_ActivityYueKa) { }
    internal SC_ActivityYueKa(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_ActivityYueKa)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // Same count-then-items layout as SC_ActivityDataList, here with YueKaZhouKa records
        // serializing themselves one after another.
        w.Write((uint)list.Count);
        foreach (YueKaZhouKa e in list)
        {
            e.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        // The loop runs exactly as many times as this count says; each pass reads one whole
        // YueKaZhouKa before the next begins.
        UInt32 number = r.ReadUInt();
        for (UInt32 i = 0; i < number; i++)
        {
            YueKaZhouKa temp = new YueKaZhouKa();
            temp.Deserialize(r);
            list.Add(temp);
        }
    }
}
internal class CS_ActivityYueKaGetEnc : ISerializePacket
{
    /// <summary>
    /// Declared byte, so Write resolves to its byte overload and Deserialize must use ReadByte;
    /// widening the field means changing both methods.
    /// </summary>
    internal byte enctype = 0;
    internal CS_ActivityYueKaGetEnc() : base((ushort)BPNetDefine.CS_ActivityYueKaGetEnc) { }
    internal CS_ActivityYueKaGetEnc(GaldevioPacket r)
        : base((ushort)BPNetDefine.CS_ActivityYueKaGetEnc)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(enctype);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        enctype = r.ReadByte();
    }
}
internal class SC_ActivityYueKaGetEnc : ISerializePacket
{
    internal byte enctype = 0;
    internal UInt32 unbind = 0;
    internal SC_ActivityYueKaGetEnc() : base((ushort)BPNetDefine.SC_ActivityYueKaGetEnc) { }
    internal SC_ActivityYueKaGetEnc(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_ActivityYueKaGetEnc)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // A byte and then a UInt32; the reader must take the byte first or both values come out
        // shifted.
        w.Write(enctype);
        w.Write(unbind);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        enctype = r.ReadByte();
        unbind = r.ReadUInt();
    }
}
internal class SC_ShouChongData : ISerializePacket
{
    internal UInt32 charge = 0;
    internal List<UInt32> get = new List<UInt32>();
    internal SC_ShouChongData() : base((ushort)BPNetDefine.SC_ShouChongData) { }
    internal SC_ShouChongData(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_ShouChongData)
    {
        Deserialize(r);
    }

    /// <summary>
    /// A fixed UInt32 comes before the list count; for charge 300 and get holding 1 and 2 the
    /// values written are 300, 2, 1, 2.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(charge);
        w.Write((uint)get.Count);
        foreach (UInt32 e in get)
        {
            w.Write(e);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        charge = r.ReadUInt();
        // The count is read only after charge, matching the order in Serialize; each loop pass
        // appends one raw UInt32.
        UInt32 number = r.ReadUInt();
        for (UInt32 i = 0; i < number; i++)
        {
            get.Add(r.ReadUInt());
        }
    }
}
internal class CS_ShouChongGetEnc : ISerializePacket
{
    internal UInt32 id = 0;
    internal CS_ShouChongGetEnc() : base((ushort)BPNetDefine.CS_ShouChongGetEnc) { }
    internal CS_ShouChongGetEnc(GaldevioPacket r)
        : base((ushort)BPNetDefine.CS_ShouChongGetEnc)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(id);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        id = r.ReadUInt();
    }
}
internal class CS_LiPinMaGetEnc : ISerializePacket
{
    /// <summary>
    /// Holds the single string field; Deserialize replaces it with whatever ReadString returns.
    /// </summary>
    internal String code = "";
    internal CS_LiPinMaGetEnc() : base((ushort)BPNetDefine.CS_LiPinMaGetEnc) { }
    internal CS_LiPinMaGetEnc(GaldevioPacket r)
        : base((ushort)BPNetDefine.CS_LiPinMaGetEnc)
    {
        Deserialize(r);
    }

    /// <summary>
    /// The string is written by GaldevioPacket.Write(String); ReadString must consume exactly what that
    /// writes.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(code);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        code = r.ReadString();
    }
}
internal class SC_FenXiangData : ISerializePacket
{
    internal List<UInt32> alreadyget = new List<UInt32>();
    internal List<UInt32> get = new List<UInt32>();
    internal SC_FenXiangData() : base((ushort)BPNetDefine.SC_FenXiangData) { }
    internal SC_FenXiangData(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_FenXiangData)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // Two independent count-prefixed lists, alreadyget first; with alreadyget holding 4 and
        // get holding 7 and 8 the stream is 1, 4, 2, 7, 8.
        w.Write((uint)alreadyget.Count);
        foreach (UInt32 id in alreadyget)
        {
            w.Write(id);
        }
        // The cast to UInt32 is the same type as the uint cast above, so both counts pair with
        // ReadUInt.
        w.Write((UInt32)get.Count);
        foreach (UInt32 id2 in get)
        {
            w.Write(id2);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        // Reads the alreadyget count and then exactly that many values before touching the second
        // list.
        UInt32 number = r.ReadUInt();
        for (UInt32 i = 0; i < number; ++i)
        {
            alreadyget.Add(r.ReadUInt());
        }
        // This second count is only reached after every alreadyget value is consumed, so the first
        // list's length decides where this read lands.
        UInt32 number2 = r.ReadUInt();
        for (UInt32 j = 0; j < number2; ++j)
        {
            get.Add (r.ReadUInt());
        }
    }
}
internal class CS_FenXiang : ISerializePacket
{
    internal UInt32 id = 0;
    internal CS_FenXiang() : base((ushort)BPNetDefine.CS_FenXiang) { }
    internal CS_FenXiang(GaldevioPacket r)
        : base((ushort)BPNetDefine.CS_FenXiang)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // The only field, written and read as one UInt32.
        w.Write(id);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        id = r.ReadUInt();
    }
}
internal class CS_FenXiangData : ISerializePacket
{
    internal CS_FenXiangData() : base((ushort)BPNetDefine.CS_FenXiangData) { }
    internal CS_FenXiangData(GaldevioPacket r)
        : base((ushort)BPNetDefine.CS_FenXiangData)
    {
        Deserialize(r);
    }

    /// <summary>
    /// Writes nothing; the message has no fields, so only the id given to the base constructor
    /// identifies it.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
    }

    /// <summary>
    /// Reads nothing and leaves the reader where it was.
    /// </summary>
    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
internal class CS_FenXiangGetEnc : ISerializePacket
{
    internal UInt32 id = 0;
    internal String code = "";
    internal CS_FenXiangGetEnc() : base((ushort)BPNetDefine.CS_FenXiangGetEnc) { }
    internal CS_FenXiangGetEnc(GaldevioPacket r)
        : base((ushort)BPNetDefine.CS_FenXiangGetEnc)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // id comes first and the string last, so however Write(String) encodes code it cannot
        // shift where id is read.
        w.Write(id);
        w.Write(code);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        id = r.ReadUInt();
        code = r.ReadString();
    }
}
internal class CS_StoreBuyVipEnc : ISerializePacket
{
    /// <summary>
    /// A byte field, so values above 255 cannot be held; Deserialize reads it back with ReadByte.
    /// </summary>
    internal byte level = 0;
    internal CS_StoreBuyVipEnc() : base((ushort)BPNetDefine.CS_StoreBuyVipEnc) { }
    internal CS_StoreBuyVipEnc(GaldevioPacket r)
        : base((ushort)BPNetDefine.CS_StoreBuyVipEnc)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(level);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        level = r.ReadByte();
    }
}
internal class SC_StoreBuyVipEncOk : ISerializePacket
{
    internal byte level = 0;
    internal SC_StoreBuyVipEncOk() : base((ushort)BPNetDefine.SC_StoreBuyVipEncOk) { }
    internal SC_StoreBuyVipEncOk(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_StoreBuyVipEncOk)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // Same single-byte layout as CS_StoreBuyVipEnc; the two classes differ only in their
        // message id.
        w.Write(level);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        level = r.ReadByte();
    }
}
internal class SC_StoreBuyVipData : ISerializePacket
{
    internal List<UInt32> list = new List<UInt32>();
    internal SC_StoreBuyVipData() : base((ushort)BPNetDefine.SC_StoreBuyVipData) { }
    internal SC_StoreBuyVipData(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_StoreBuyVipData)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // A bare count-prefixed UInt32 list with no other fields; an empty list writes just the
        // count 0.
        w.Write((uint)list.Count);
        foreach (UInt32 e in list)
        {
            w.Write(e);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        UInt32 number = r.ReadUInt();
        for (UInt32 i = 0; i < number; i++)
        {
            list.Add(r.ReadUInt());
        }
    }
}
internal class CS_GetHandBookData : ISerializePacket
{
    internal UInt32 Type = 0;
    internal CS_GetHandBookData() : base((ushort)BPNetDefine.CS_GetHandBookData) { }
    internal CS_GetHandBookData(GaldevioPacket r)
        : base((ushort)BPNetDefine.CS_GetHandBookData)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // The whole payload is this single UInt32 Type.
        w.Write(Type);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        Type = r.ReadUInt();
    }
}
internal class SC_GetHandBookData : ISerializePacket
{
    internal UInt32 Type = 0;
    internal List<UInt32> Record = new List<UInt32>();
    internal SC_GetHandBookData() : base((ushort)BPNetDefine.SC_GetHandBookData) { }
    internal SC_GetHandBookData(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_GetHandBookData)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // Starts with the same single UInt32 Type that CS_GetHandBookData carries, then the
        // count-prefixed Record list; with Type 3 and Record holding 10 and 11 the stream is 3, 2,
        // 10, 11.
        w.Write(Type);
        w.Write((UInt32)Record.Count);
        foreach (UInt32 id in Record)
        {
            w.Write(id);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        Type = r.ReadUInt();
        // The count is read after Type and drives how many Record values are appended.
        UInt32 number = r.ReadUInt();
        for (UInt32 i = 0; i < number; ++i)
        {
            Record.Add(r.ReadUInt());
        }
    }
}
internal class CS_Day7ZdlGetList : ISerializePacket
{
    internal CS_Day7ZdlGetList() : base((ushort)BPNetDefine.CS_Day7ZdlGetList) { }
    internal CS_Day7ZdlGetList(GaldevioPacket r)
        : base((ushort)BPNetDefine.CS_Day7ZdlGetList)
    {
        Deserialize(r);
    }

    /// <summary>
    /// Empty payload, like CS_FenXiangData; the message id alone carries the request.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
internal class SC_Day7ZdlGetListRet : ISerializePacket
{
    /// <summary>
    /// A byte read before the list; Deserialize does not branch on it, so the list count is read
    /// after it whatever its value.
    /// </summary>
    internal byte errorcode = 0;
    internal List<OneDay7Zdl> list = new List<OneDay7Zdl>();
    internal SC_Day7ZdlGetListRet() : base((ushort)BPNetDefine.SC_Day7ZdlGetListRet) { }
    internal SC_Day7ZdlGetListRet(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_Day7ZdlGetListRet)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // errorcode leads, then the count, then each OneDay7Zdl in list order.
        w.Write(errorcode);
        w.Write((uint)list.Count);
        foreach (OneDay7Zdl e in list)
        {
            e.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        errorcode = r.ReadByte();
        UInt32 number = r.ReadUInt();
        for (UInt32 i = 0; i < number; i++)
        {
            // Each OneDay7Zdl reads its own fields from the shared reader before the next
            // iteration starts.
            OneDay7Zdl temp = new OneDay7Zdl();
            temp.Deserialize(r);
            list.Add(temp);
        }
    }
}
internal class CS_Day7ZdlGetRewards : ISerializePacket
{
    internal CS_Day7ZdlGetRewards() : base((ushort)BPNetDefine.CS_Day7ZdlGetRewards) { }
    internal CS_Day7ZdlGetRewards(GaldevioPacket r)
        : base((ushort)BPNetDefine.CS_Day7ZdlGetRewards)
    {
        Deserialize(r);
    }

    /// <summary>
    /// Writes nothing; this request has no fields.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
internal class SC_Day7ZdlGetRewardsRet : ISerializePacket
{
    internal byte errorcode = 0;
    /// <summary>
    /// UInt16, the only 16-bit field in this document, so it is paired with ReadUShort rather than
    /// ReadUInt.
    /// </summary>
    internal UInt16 getid = 0;
    internal SC_Day7ZdlGetRewardsRet() : base((ushort)BPNetDefine.SC_Day7ZdlGetRewardsRet) { }
    internal SC_Day7ZdlGetRewardsRet(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_Day7ZdlGetRewardsRet)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(errorcode);
        w.Write(getid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        errorcode = r.ReadByte();
        // ReadUShort follows the byte errorcode, matching the two writes in Serialize.
        getid = r.ReadUShort();
    }
}
internal class CS_DellNewActFlag : ISerializePacket
{
    /// <summary>
    /// Has no initializer; as a C# field it is 0 until assigned.
    /// </summary>
    internal UInt32 id;
    internal CS_DellNewActFlag() : base((ushort)BPNetDefine.CS_DellNewActFlag) { }
    internal CS_DellNewActFlag(GaldevioPacket r)
        : base((ushort)BPNetDefine.CS_DellNewActFlag)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(id);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        id = r.ReadUInt();
    }
}
internal class SC_MonthFundDataList : ISerializePacket
{
    /// <summary>
    /// Two byte flags, then a UInt32, then two count-prefixed lists; the fields without
    /// initializers start at 0.
    /// </summary>
    internal byte isOpen1;
    internal byte isOpen2;
    internal UInt32 encendtime;
    internal List<UInt32> typelist1 = new List<UInt32>();
    internal List<UInt32> typelist2 = new List<UInt32>();
    internal SC_MonthFundDataList() : base((ushort)BPNetDefine.SC_MonthFundDataList) { }
    internal SC_MonthFundDataList(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_MonthFundDataList)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // With isOpen1 1, isOpen2 0, encendtime 100, typelist1 holding 2 and typelist2 empty, the
        // values written are 1, 0, 100, 1, 2, 0.
        w.Write(isOpen1);
        w.Write(isOpen2);
        w.Write(encendtime);
        w.Write((UInt32)typelist1.Count);
        foreach (UInt32 id in typelist1)
        {
            w.Write(id);
        }
        w.Write((UInt32)typelist2.Count);
        foreach (UInt32 id2 in typelist2)
        {
            w.Write(id2);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        // The two bytes must be read with ReadByte before encendtime; reading either as a UInt32
        // would misplace every later value.
        isOpen1 = r.ReadByte();
        isOpen2 = r.ReadByte();
        encendtime = r.ReadUInt();
        UInt32 number = r.ReadUInt();
        for (UInt32 i = 0; i < number; ++i)
        {
            typelist1.Add(r.ReadUInt());
        }
        // The second list's count is only reached after all typelist1 values are consumed.
        UInt32 number2 = r.ReadUInt();
        for (UInt32 j = 0; j < number2; ++j)
        {
            typelist2.Add(r.ReadUInt());
        }
    }
}
internal class CS_MonthFundGetEnc : ISerializePacket
{
    /// <summary>
    /// Type is a byte here, read with ReadByte, while dayindex is a UInt32 read after it.
    /// </summary>
    internal byte Type;
    internal UInt32 dayindex = 0;
    internal CS_MonthFundGetEnc() : base((ushort)BPNetDefine.CS_MonthFundGetEnc) { }
    internal CS_MonthFundGetEnc(GaldevioPacket r)
        : base((ushort)BPNetDefine.CS_MonthFundGetEnc)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(Type);
        w.Write(dayindex);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        Type = r.ReadByte();
        dayindex = r.ReadUInt();
    }
}
internal class SC_MonthFundGetEnc : ISerializePacket
{
    internal byte errorcode = 0;
    internal byte Type;
    internal UInt32 dayindex = 0;
    internal SC_MonthFundGetEnc() : base((ushort)BPNetDefine.SC_MonthFundGetEnc) { }
    internal SC_MonthFundGetEnc(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_MonthFundGetEnc)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // Same Type and dayindex layout as CS_MonthFundGetEnc with an errorcode byte in front, so
        // errorcode must be read first.
        w.Write(errorcode);
        w.Write(Type);
        w.Write(dayindex);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        errorcode = r.ReadByte();
        Type = r.ReadByte();
        dayindex = r.ReadUInt();
    }
}
internal class SC_XueMaiAct : ISerializePacket
{
    internal UInt32 secDefid;
    internal UInt32 curLevel = 0;
    internal byte encShowType;
    internal UInt32 encendtime;
    internal List<UInt32> typelist11 = new List<UInt32>();
    internal SC_XueMaiAct() : base((ushort)BPNetDefine.SC_XueMaiAct) { }
    internal SC_XueMaiAct(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_XueMaiAct)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // Four scalar fields of mixed width precede the count-prefixed typelist11: UInt32, UInt32,
        // byte, UInt32.
        w.Write(secDefid);
        w.Write(curLevel);
        w.Write(encShowType);
        w.Write(encendtime);
        w.Write((uint)typelist11.Count);
        foreach (UInt32 e in typelist11)
        {
            w.Write(e);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        secDefid = r.ReadUInt();
        curLevel = r.ReadUInt();
        // The byte sits between two UInt32 reads; reading it as a UInt32 would misplace encendtime
        // and the whole list after it.
        encShowType = r.ReadByte();
        encendtime = r.ReadUInt();
        UInt32 number = r.ReadUInt();
        for (UInt32 i = 0; i < number; i++)
        {
            typelist11.Add(r.ReadUInt());
        }
    }
}
internal class CS_XueMaiActSeclect : ISerializePacket
{
    internal String uuid = "";
    internal CS_XueMaiActSeclect() : base((ushort)BPNetDefine.CS_XueMaiActSeclect) { }
    internal CS_XueMaiActSeclect(GaldevioPacket r)
        : base((ushort)BPNetDefine.CS_XueMaiActSeclect)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // The only field, written with Write(String) and read back with ReadString, like code in
        // CS_LiPinMaGetEnc.
        w.Write(uuid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        uuid = r.ReadString();
    }
}
internal class SC_XueMaiActSeclect : ISerializePacket
{
    internal UInt32 secDefid;
    internal byte errorcode = 0;
    internal SC_XueMaiActSeclect() : base((ushort)BPNetDefine.SC_XueMaiActSeclect) { }
    internal SC_XueMaiActSeclect(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_XueMaiActSeclect)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // errorcode follows secDefid here, whereas in SC_Day7ZdlGetListRet and SC_MonthFundGetEnc
        // it leads, so its position has to be taken from each class.
        w.Write(secDefid);
        w.Write(errorcode);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        secDefid = r.ReadUInt();
        errorcode = r.ReadByte();
    }
}
internal class CS_XueMaiActBuy : ISerializePacket
{
    internal UInt32 id = 0;
    internal CS_XueMaiActBuy() : base((ushort)BPNetDefine.CS_XueMaiActBuy) { }
    internal CS_XueMaiActBuy(GaldevioPacket r)
        : base((ushort)BPNetDefine.CS_XueMaiActBuy)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(id);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        id = r.ReadUInt();
    }
}
internal class SC_XueMaiActBuy : ISerializePacket
{
    internal UInt32 id = 0;
    internal byte errorcode = 0;
    internal SC_XueMaiActBuy() : base((ushort)BPNetDefine.SC_XueMaiActBuy) { }
    internal SC_XueMaiActBuy(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_XueMaiActBuy)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // id then errorcode; the same UInt32 id that CS_XueMaiActBuy sends comes first.
        w.Write(id);
        w.Write(errorcode);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        id = r.ReadUInt();
        errorcode = r.ReadByte();
    }
}
internal class CS_XueMaiActGetEnc : ISerializePacket
{
    internal CS_XueMaiActGetEnc() : base((ushort)BPNetDefine.CS_XueMaiActGetEnc) { }
    internal CS_XueMaiActGetEnc(GaldevioPacket r)
        : base((ushort)BPNetDefine.CS_XueMaiActGetEnc)
    {
        Deserialize(r);
    }

    /// <summary>
    /// No fields; the request is identified only by its message id.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
internal class SC_XueMaiActGetEnc : ISerializePacket
{
    internal UInt32 level = 0;
    internal byte errorcode = 0;
    internal SC_XueMaiActGetEnc() : base((ushort)BPNetDefine.SC_XueMaiActGetEnc) { }
    internal SC_XueMaiActGetEnc(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_XueMaiActGetEnc)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // level is a UInt32 written before the errorcode byte, the same trailing-errorcode order
        // as SC_XueMaiActBuy.
        w.Write(level);
        w.Write(errorcode);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        level = r.ReadUInt();
        errorcode = r.ReadByte();
    }
}
internal class CS_GetDay7UnBindAct : ISerializePacket
{
    internal CS_GetDay7UnBindAct() : base((ushort)BPNetDefine.CS_GetDay7UnBindAct) { }
    internal CS_GetDay7UnBindAct(GaldevioPacket r)
        : base((ushort)BPNetDefine.CS_GetDay7UnBindAct)
    {
        Deserialize(r);
    }

    /// <summary>
    /// Writes nothing; this request has an empty payload.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
internal class SC_GetDay7UnBindAct : ISerializePacket
{
    internal UInt32 unbind = 0;
    internal UInt32 indexDay = 0;
    internal List<UInt32> list = new List<UInt32>();
    internal SC_GetDay7UnBindAct() : base((ushort)BPNetDefine.SC_GetDay7UnBindAct) { }
    internal SC_GetDay7UnBindAct(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_GetDay7UnBindAct)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // Two UInt32 scalars precede the count-prefixed list; unbind 50, indexDay 2 and list
        // holding 1 gives 50, 2, 1, 1.
        w.Write(unbind);
        w.Write(indexDay);
        w.Write((uint)list.Count);
        foreach (UInt32 e in list)
        {
            w.Write(e);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        unbind = r.ReadUInt();
        indexDay = r.ReadUInt();
        // The count follows both scalars, so unbind and indexDay must be consumed first.
        UInt32 number = r.ReadUInt();
        for (UInt32 i = 0; i < number; i++)
        {
            list.Add(r.ReadUInt());
        }
    }
}
internal class SC_FuLiLaiXiData : ISerializePacket
{
    /// <summary>
    /// A payload field of its own; nothing here ties it to typelist11.Count, which is written
    /// separately as the list prefix.
    /// </summary>
    internal UInt32 count = 0;
    internal UInt32 encendtime;
    internal List<FuLiData> typelist11 = new List<FuLiData>();
    internal SC_FuLiLaiXiData() : base((ushort)BPNetDefine.SC_FuLiLaiXiData) { }
    internal SC_FuLiLaiXiData(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_FuLiLaiXiData)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // count and encendtime go out before the list prefix, so the reader sees three UInt32
        // values before the first FuLiData fields.
        w.Write(count);
        w.Write(encendtime);
        w.Write((uint)typelist11.Count);
        foreach (FuLiData e in typelist11)
        {
            e.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        count = r.ReadUInt();
        encendtime = r.ReadUInt();
        UInt32 number = r.ReadUInt();
        for (UInt32 i = 0; i < number; i++)
        {
            // Each FuLiData deserializes itself from the shared reader, and its layout decides
            // where the next item starts.
            FuLiData temp = new FuLiData();
            temp.Deserialize(r);
            typelist11.Add(temp);
        }
    }
}
internal class CS_FuLiLaiXiBuy : ISerializePacket
{
    internal UInt32 id = 0;
    internal UInt32 num = 0;
    internal CS_FuLiLaiXiBuy() : base((ushort)BPNetDefine.CS_FuLiLaiXiBuy) { }
    internal CS_FuLiLaiXiBuy(GaldevioPacket r)
        : base((ushort)BPNetDefine.CS_FuLiLaiXiBuy)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // id then num, both UInt32.
        w.Write(id);
        w.Write(num);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        id = r.ReadUInt();
        num = r.ReadUInt();
    }
}
internal class SC_FuLiLaiXiBuy : ISerializePacket
{
    internal UInt32 id = 0;
    internal UInt32 num = 0;
    internal byte errorcode = 0;
    internal SC_FuLiLaiXiBuy() : base((ushort)BPNetDefine.SC_FuLiLaiXiBuy) { }
    internal SC_FuLiLaiXiBuy(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_FuLiLaiXiBuy)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // Same id and num as CS_FuLiLaiXiBuy, followed by the errorcode byte last.
        w.Write(id);
        w.Write(num);
        w.Write(errorcode);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        id = r.ReadUInt();
        num = r.ReadUInt();
        errorcode = r.ReadByte();
    }
}
internal class CS_FuLiLaiXiChange : ISerializePacket
{
    internal UInt32 unbindNum = 0;
    internal CS_FuLiLaiXiChange() : base((ushort)BPNetDefine.CS_FuLiLaiXiChange) { }
    internal CS_FuLiLaiXiChange(GaldevioPacket r)
        : base((ushort)BPNetDefine.CS_FuLiLaiXiChange)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // The single UInt32 payload.
        w.Write(unbindNum);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        unbindNum = r.ReadUInt();
    }
}
internal class SC_FuLiLaiXiChange : ISerializePacket
{
    internal UInt32 unbindNum = 0;
    internal byte errorcode = 0;
    internal SC_FuLiLaiXiChange() : base((ushort)BPNetDefine.SC_FuLiLaiXiChange) { }
    internal SC_FuLiLaiXiChange(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_FuLiLaiXiChange)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // unbindNum then errorcode, so the byte is the final value read.
        w.Write(unbindNum);
        w.Write(errorcode);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        unbindNum = r.ReadUInt();
        errorcode = r.ReadByte();
    }
}
internal class SC_15WanActData : ISerializePacket
{
    internal UInt32 day = 0;
    internal List<actData> list = new List<actData>();
    internal SC_15WanActData() : base((ushort)BPNetDefine.SC_15WanActData) { }
    internal SC_15WanActData(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_15WanActData)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // day is written before the list count; the actData records then follow back to back.
        w.Write(day);
        w.Write((uint)list.Count);
        foreach (actData e in list)
        {
            e.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        day = r.ReadUInt();
        UInt32 number = r.ReadUInt();
        for (UInt32 i = 0; i < number; i++)
        {
            // A fresh actData per entry reads its own fields, and the loop count came from the
            // value read just before.
            actData temp = new actData();
            temp.Deserialize(r);
            list.Add(temp);
        }
    }
}
internal class CS_15WanActGetEnc : ISerializePacket
{
    internal UInt32 id = 0;
    internal CS_15WanActGetEnc() : base((ushort)BPNetDefine.CS_15WanActGetEnc) { }
    internal CS_15WanActGetEnc(GaldevioPacket r)
        : base((ushort)BPNetDefine.CS_15WanActGetEnc)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // The single UInt32 payload.
        w.Write(id);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        id = r.ReadUInt();
    }
}
internal class SC_15WanActGetEnc : ISerializePacket
{
    internal UInt32 id = 0;
    internal byte errorcode = 0;
    internal SC_15WanActGetEnc() : base((ushort)BPNetDefine.SC_15WanActGetEnc) { }
    internal SC_15WanActGetEnc(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_15WanActGetEnc)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // id then errorcode, the same trailing-byte order as SC_XueMaiActBuy.
        w.Write(id);
        w.Write(errorcode);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        id = r.ReadUInt();
        errorcode = r.ReadByte();
    }
}
internal class SC_LoginShow : ISerializePacket
{
    internal List<UInt32> list = new List<UInt32>();
    internal SC_LoginShow() : base((ushort)BPNetDefine.SC_LoginShow) { }
    internal SC_LoginShow(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_LoginShow)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // A bare count-prefixed UInt32 list with no leading fields.
        w.Write((uint)list.Count);
        foreach (UInt32 e in list)
        {
            w.Write(e);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        UInt32 number = r.ReadUInt();
        for (UInt32 i = 0; i < number; i++)
        {
            list.Add(r.ReadUInt());
        }
    }
}
internal class SC_ChongZhiFL : ISerializePacket
{
    internal UInt32 bindnum = 0;
    internal SC_ChongZhiFL() : base((ushort)BPNetDefine.SC_ChongZhiFL) { }
    internal SC_ChongZhiFL(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_ChongZhiFL)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // The single UInt32 payload.
        w.Write(bindnum);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        bindnum = r.ReadUInt();
    }
}
internal class CS_ChongZhiFLGet : ISerializePacket
{
    internal CS_ChongZhiFLGet() : base((ushort)BPNetDefine.CS_ChongZhiFLGet) { }
    internal CS_ChongZhiFLGet(GaldevioPacket r)
        : base((ushort)BPNetDefine.CS_ChongZhiFLGet)
    {
        Deserialize(r);
    }

    /// <summary>
    /// Writes nothing; the request carries no fields.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
internal class SC_ChongZhiFLGetRet : ISerializePacket
{
    internal byte errorcode = 0;
    internal UInt32 bindnum = 0;
    internal SC_ChongZhiFLGetRet() : base((ushort)BPNetDefine.SC_ChongZhiFLGetRet) { }
    internal SC_ChongZhiFLGetRet(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_ChongZhiFLGetRet)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // errorcode leads here, then bindnum, the reverse of the id-then-errorcode order in
        // SC_15WanActGetEnc.
        w.Write(errorcode);
        w.Write(bindnum);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        errorcode = r.ReadByte();
        bindnum = r.ReadUInt();
    }
}
internal class SC_SpecialLogin : ISerializePacket
{
    internal UInt32 avtid = 0;
    internal List<SpecialLoginData> list = new List<SpecialLoginData>();
    internal SC_SpecialLogin() : base((ushort)BPNetDefine.SC_SpecialLogin) { }
    internal SC_SpecialLogin(GaldevioPacket r)
        : base((ushort)BPNetDefine.SC_SpecialLogin)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // avtid precedes the count-prefixed list of SpecialLoginData records.
        w.Write(avtid);
        w.Write((uint)list.Count);
        foreach (SpecialLoginData e in list)
        {
            e.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        avtid = r.ReadUInt();
        UInt32 number = r.ReadUInt();
        for (UInt32 i = 0; i < number; i++)
        {
            // Each SpecialLoginData reads its fields from the shared reader in turn, so its layout
            // governs where the next entry begins.
            SpecialLoginData temp = new SpecialLoginData();
            temp.Deserialize(r);
            list.Add(temp);
        }
    }
}
internal class CS_GetSpecialLoginReward : ISerializePacket
{
    internal UInt32 avtid = 0;
    internal UInt32 id = 0;
    internal CS_GetSpecialLoginReward() : base((ushort)BPNetDefine.CS_GetSpecialLoginReward) { }
    internal CS_GetSpecialLoginReward(GaldevioPacket r)
        : base((ushort)BPNetDefine.CS_GetSpecialLoginReward)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // avtid then id, both UInt32; avtid is the same leading field type that SC_SpecialLogin
        // writes before its list.
        w.Write(avtid);
        w.Write(id);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        avtid = r.ReadUInt();
        id = r.ReadUInt();
    }
}

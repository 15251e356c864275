/*
 * Defines the network messages for several in-game activities, each as a class that serializes
 * itself to and from a GaldevioPacket. Every class hands a fixed message code to the
 * ISerializePacket base constructor. The parameterless constructor builds an empty message to fill
 * and send, and the GaldevioPacket constructor decodes one at once through Deserialize. Serialize
 * and Deserialize walk the same fields in the same order, so any field added, removed or reordered
 * must change both together. Lists go out as a uint count followed by that many elements, and
 * nested structures encode themselves inline.
 */
using System.Collections.Generic;

/// <summary>
/// Message 5733 is nine uints, then a counted list of topChargeRankShow entries, then a counted
/// list of topChargeRank entries.
/// </summary>
class SC_topCharge_SendData : ISerializePacket
{
    internal uint actid;
    internal uint startTime;
    internal uint endTime;
    internal uint endEncTime;
    internal uint MyJifen;
    internal uint MyRank;
    internal uint buttonType;
    internal uint JifenByUse;
    internal uint JifenByCharge;
    /// <summary>
    /// C# runs field initializers before the base constructor call, so this list already exists
    /// when the GaldevioPacket constructor calls Deserialize and adds to it.
    /// </summary>
    internal List<topChargeRankShow> EncShow = new List<topChargeRankShow>();    
    internal List<topChargeRank> RankShow = new List<topChargeRank>();
    /// <summary>
    /// The parameterless constructor is for building an outgoing message. The GaldevioPacket constructor
    /// parses one that has arrived. Both pin the code to 5733.
    /// </summary>
    internal SC_topCharge_SendData() : base(5733) { }
    internal SC_topCharge_SendData(GaldevioPacket r) : base(5733)
    {
        Deserialize(r);
    }
    
    /// <summary>
    /// The write order here is the read order in Deserialize below. Swapping two uints would still
    /// parse without error but would put each value into the wrong field on the other side.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(actid);
        w.Write(startTime);
        w.Write(endTime);
        w.Write(endEncTime);
        w.Write(MyJifen);
        w.Write(MyRank);
        w.Write(buttonType);
        w.Write(JifenByUse);
        w.Write(JifenByCharge);
        // The count goes out as a uint ahead of the entries, so the reader knows how many
        // topChargeRankShow encodings to consume before RankShow starts.
        w.Write((uint)EncShow.Count);
        foreach (topChargeRankShow i in EncShow)
        {
            i.Serialize(w);
        }
        w.Write((uint)RankShow.Count);
        foreach (topChargeRank i in RankShow)
        {
            i.Serialize(w);
        }
    }
    
    /// <summary>
    /// Deserialize appends to EncShow and RankShow rather than replacing them, so a second call on
    /// the same instance leaves the entries from both reads in the lists.
    /// </summary>
    internal override void Deserialize(GaldevioPacket r)
    {
        actid = r.ReadUInt();
        startTime = r.ReadUInt();
        endTime = r.ReadUInt();
        endEncTime = r.ReadUInt();
        MyJifen = r.ReadUInt();
        MyRank = r.ReadUInt();
        buttonType = r.ReadUInt();
        JifenByUse = r.ReadUInt();
        JifenByCharge = r.ReadUInt();
        // A count of zero skips the loop and leaves EncShow empty. Each nested Deserialize
        // consumes only its own entry, so the next one starts where the last one ended.
        uint SC_topCharge_SendData_EncShow_list = r.ReadUInt();
        for (uint i = 0; i < SC_topCharge_SendData_EncShow_list; i++)
        {
            topChargeRankShow temp = new topChargeRankShow();
            temp.Deserialize(r);
            EncShow.Add(temp);
        }
        // This count can only be read after every EncShow entry has been consumed, because it sits
        // right after them in the stream.
        uint SC_topCharge_SendData_RankShow_list = r.ReadUInt();
        for (uint i = 0; i < SC_topCharge_SendData_RankShow_list; i++)
        {
            topChargeRank temp = new topChargeRank();
            temp.Deserialize(r);
            RankShow.Add(temp);
        }
    }
}

/// <summary>
/// Message 5734 has no payload, so the message code alone carries the request.
/// </summary>
class CS_topCharge_GetEnc : ISerializePacket
{
    internal CS_topCharge_GetEnc() : base(5734) { }
    internal CS_topCharge_GetEnc(GaldevioPacket r) : base(5734)
    {
        Deserialize(r);
    }
    
    /// <summary>
    /// Nothing is written, and Deserialize reads nothing, so the body stays empty in both
    /// directions.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
    }
    
    internal override void Deserialize(GaldevioPacket r)
    {
    }
}

/// <summary>
/// Message 5735 is errorcode, buttonType, a count, then the rewards. For example, two rewards
/// encode as errorcode, buttonType, 2, then two OneReward encodings back to back.
/// </summary>
class SC_topCharge_GetEnc : ISerializePacket
{
    internal uint errorcode;
    internal uint buttonType;
    internal List<OneReward> reward = new List<OneReward>();
    internal SC_topCharge_GetEnc() : base(5735) { }
    internal SC_topCharge_GetEnc(GaldevioPacket r) : base(5735)
    {
        Deserialize(r);
    }
    
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(errorcode);
        w.Write(buttonType);
        // The count precedes the rewards so Deserialize can size its loop. An empty list writes
        // just a 0 here.
        w.Write((uint)reward.Count);
        foreach (OneReward i in reward)
        {
            i.Serialize(w);
        }
    }
    
    /// <summary>
    /// The fields are read in the order Serialize wrote them, and the reward count must be read
    /// before any OneReward.
    /// </summary>
    internal override void Deserialize(GaldevioPacket r)
    {
        errorcode = r.ReadUInt();
        buttonType = r.ReadUInt();
        uint SC_topCharge_GetEnc_reward_list = r.ReadUInt();
        for (uint i = 0; i < SC_topCharge_GetEnc_reward_list; i++)
        {
            OneReward temp = new OneReward();
            temp.Deserialize(r);
            reward.Add(temp);
        }
    }
}

/// <summary>
/// Like 5734, message 5736 has no payload, and both methods are left empty.
/// </summary>
class CS_topCharge_SendData : ISerializePacket
{
    internal CS_topCharge_SendData() : base(5736) { }
    internal CS_topCharge_SendData(GaldevioPacket r) : base(5736)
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

/// <summary>
/// Message 5737 carries eight uints, then a uint count and that many strings. Each string is
/// written and read by the GaldevioPacket string methods, so any change to their length format changes
/// this layout too.
/// </summary>
class SC_Zhaocaimao_SendData : ISerializePacket
{
    internal uint actid;
    internal uint startTime;
    internal uint endTime;
    internal uint endEncTime;
    internal uint maximum;
    internal uint demand;
    internal uint total;
    internal uint viplv;
    internal List<string> List = new List<string>();    
    internal SC_Zhaocaimao_SendData() : base(5737) { }
    internal SC_Zhaocaimao_SendData(GaldevioPacket r) : base(5737)
    {
        Deserialize(r);
    }
    
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(actid);
        w.Write(startTime);
        w.Write(endTime);
        w.Write(endEncTime);
        w.Write(maximum);
        w.Write(demand);
        w.Write(total);
        w.Write(viplv);
        // The strings follow the count one after another, each in the GaldevioPacket string
        // format, with no separator between them.
        w.Write((uint)List.Count);
        foreach (string i in List)
        {
            w.Write(i);
        }
    }
    
    internal override void Deserialize(GaldevioPacket r)
    {
        actid = r.ReadUInt();
        startTime = r.ReadUInt();
        endTime = r.ReadUInt();
        endEncTime = r.ReadUInt();
        maximum = r.ReadUInt();
        demand = r.ReadUInt();
        total = r.ReadUInt();
        viplv = r.ReadUInt();
        // A count of 0 leaves List empty. Otherwise ReadString is called that many times, and each
        // call consumes one string.
        uint SC_Zhaocaimao_SendData_List_list = r.ReadUInt();
        for (uint i = 0; i < SC_Zhaocaimao_SendData_List_list; i++)
        {
            List.Add(r.ReadString());
        }
    }
}

/// <summary>
/// Message 5738 carries only actid as a single uint.
/// </summary>
class CS_Zhaocaimao_Get : ISerializePacket
{
    internal uint actid;
    internal CS_Zhaocaimao_Get() : base(5738) { }
    internal CS_Zhaocaimao_Get(GaldevioPacket r) : base(5738)
    {
        Deserialize(r);
    }
    
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(actid);
    }
    
    internal override void Deserialize(GaldevioPacket r)
    {
        actid = r.ReadUInt();
    }
}

/// <summary>
/// Message 5739 starts with encnum and beishu in place of 5737's actid and time fields. It then
/// carries maximum, demand, total and viplv and ends with the same counted string list.
/// </summary>
class SC_Zhaocaimao_Get : ISerializePacket
{
    internal uint encnum;
    internal uint beishu;
    internal uint maximum;
    internal uint demand;
    internal uint total;
    internal uint viplv;
    internal List<string> List = new List<string>();    
    internal SC_Zhaocaimao_Get() : base(5739) { }
    internal SC_Zhaocaimao_Get(GaldevioPacket r) : base(5739)
    {
        Deserialize(r);
    }
    
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(encnum);
        w.Write(beishu);
        w.Write(maximum);
        w.Write(demand);
        w.Write(total);
        w.Write(viplv);
        // As in 5737, this is a uint count followed by that many strings.
        w.Write((uint)List.Count);
        foreach (string i in List)
        {
            w.Write(i);
        }
    }
    
    internal override void Deserialize(GaldevioPacket r)
    {
        encnum = r.ReadUInt();
        beishu = r.ReadUInt();
        maximum = r.ReadUInt();
        demand = r.ReadUInt();
        total = r.ReadUInt();
        viplv = r.ReadUInt();
        // The string count is the last uint before the strings, so the six uints above must all be
        // read first.
        uint SC_Zhaocaimao_Get_List_list = r.ReadUInt();
        for (uint i = 0; i < SC_Zhaocaimao_Get_List_list; i++)
        {
            List.Add(r.ReadString());
        }
    }
}

/// <summary>
/// Message 5740 is loginDay, two bools, then two OneReward structures. The rewards are fixed in
/// number and written inline with no count prefix.
/// </summary>
class SC_FuLiYueKa_SendData : ISerializePacket
{
    internal uint loginDay;        
    internal bool enctype1;        
    internal bool enctype2;        
    /// <summary>
    /// Both rewards are created up front. Deserialize fills these existing instances, and Serialize
    /// always writes both, even when no reward data was set.
    /// </summary>
    internal OneReward reward1 = new OneReward();        
    internal OneReward reward2 = new OneReward();
    internal SC_FuLiYueKa_SendData() : base(5740) { }
    internal SC_FuLiYueKa_SendData(GaldevioPacket r) : base(5740)
    {
        Deserialize(r);
    }
    
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(loginDay);
        w.Write(enctype1);
        w.Write(enctype2);
        // reward1 must come before reward2 to match the read order in Deserialize.
        reward1.Serialize(w);
        reward2.Serialize(w);
    }
    
    internal override void Deserialize(GaldevioPacket r)
    {
        loginDay = r.ReadUInt();
        // The bools use ReadBool and the matching Write overload. Their encoded width is whatever
        // GaldevioPacket uses, and the reward data follows right after.
        enctype1 = r.ReadBool();
        enctype2 = r.ReadBool();
        reward1.Deserialize(r);
        reward2.Deserialize(r);
    }
}

/// <summary>
/// Message 5741 carries a single byte, Type.
/// </summary>
class CS_FuLiYueKa_Get : ISerializePacket
{
    internal byte Type;
    internal CS_FuLiYueKa_Get() : base(5741) { }
    internal CS_FuLiYueKa_Get(GaldevioPacket r) : base(5741)
    {
        Deserialize(r);
    }
    
    internal override void Serialize(GaldevioPacket w)
    {
        // Because Type is a byte, this call picks the byte overload of Write. It must stay paired
        // with ReadByte below, or the two sides would disagree on its width.
        w.Write(Type);
    }
    
    internal override void Deserialize(GaldevioPacket r)
    {
        Type = r.ReadByte();
    }
}

/// <summary>
/// Message 5742 has the same one-byte layout as 5741 under its own code.
/// </summary>
class SC_FuLiYueKa_Get : ISerializePacket
{
    internal byte Type;
    internal SC_FuLiYueKa_Get() : base(5742) { }
    internal SC_FuLiYueKa_Get(GaldevioPacket r) : base(5742)
    {
        Deserialize(r);
    }
    
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(Type);
    }
    
    internal override void Deserialize(GaldevioPacket r)
    {
        Type = r.ReadByte();
    }
}

/// <summary>
/// Message 5743 carries opentype as a single uint.
/// </summary>
class CS_XSTG_SendData : ISerializePacket
{
    internal uint opentype;
    internal CS_XSTG_SendData() : base(5743) { }
    internal CS_XSTG_SendData(GaldevioPacket r) : base(5743)
    {
        Deserialize(r);
    }
    
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(opentype);
    }
    
    internal override void Deserialize(GaldevioPacket r)
    {
        opentype = r.ReadUInt();
    }
}

/// <summary>
/// Message 5744 is five uints, then a counted list of XSTGData entries.
/// </summary>
class SC_XSTG_SendData : ISerializePacket
{
    internal uint startTime;
    internal uint endTime;
    internal uint Dianjuan;
    internal uint Jifen;    
    internal uint opentype;    
    internal List<XSTGData> List = new List<XSTGData>();
    internal SC_XSTG_SendData() : base(5744) { }
    internal SC_XSTG_SendData(GaldevioPacket r) : base(5744)
    {
        Deserialize(r);
    }
    
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(startTime);
        w.Write(endTime);
        w.Write(Dianjuan);
        w.Write(Jifen);
        w.Write(opentype);
        // The XSTGData entries follow the count directly, each written by its own Serialize.
        w.Write((uint)List.Count);
        foreach (XSTGData i in List)
        {
            i.Serialize(w);
        }
    }
    
    internal override void Deserialize(GaldevioPacket r)
    {
        startTime = r.ReadUInt();
        endTime = r.ReadUInt();
        Dianjuan = r.ReadUInt();
        Jifen = r.ReadUInt();
        opentype = r.ReadUInt();
        // The count is read after opentype. Each XSTGData then decodes itself from the current
        // position in the packet.
        uint SC_XSTG_SendData_List_list = r.ReadUInt();
        for (uint i = 0; i < SC_XSTG_SendData_List_list; i++)
        {
            XSTGData temp = new XSTGData();
            temp.Deserialize(r);
            List.Add(temp);
        }
    }
}

/// <summary>
/// Message 5745 carries one uint, defineid.
/// </summary>
class CS_XSTG_Buy : ISerializePacket
{
    internal uint defineid;
    internal CS_XSTG_Buy() : base(5745) { }
    internal CS_XSTG_Buy(GaldevioPacket r) : base(5745)
    {
        Deserialize(r);
    }
    
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(defineid);
    }
    
    internal override void Deserialize(GaldevioPacket r)
    {
        defineid = r.ReadUInt();
    }
}

/// <summary>
/// Message 5746 has the same single defineid layout as 5745.
/// </summary>
class SC_XSTG_Buy : ISerializePacket
{
    internal uint defineid;
    internal SC_XSTG_Buy() : base(5746) { }
    internal SC_XSTG_Buy(GaldevioPacket r) : base(5746)
    {
        Deserialize(r);
    }
    
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(defineid);
    }
    
    internal override void Deserialize(GaldevioPacket r)
    {
        defineid = r.ReadUInt();
    }
}

/// <summary>
/// Message 5747 is empty in both directions, and its code alone is the request.
/// </summary>
class CS_XSTG_GetEncData : ISerializePacket
{
    internal CS_XSTG_GetEncData() : base(5747) { }
    internal CS_XSTG_GetEncData(GaldevioPacket r) : base(5747)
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

/// <summary>
/// Message 5748 is just a counted list of XSTGEncData entries. An empty list is encoded as a lone
/// 0.
/// </summary>
class SC_XSTG_GetEncData : ISerializePacket
{
    internal List<XSTGEncData> List = new List<XSTGEncData>();
    internal SC_XSTG_GetEncData() : base(5748) { }
    internal SC_XSTG_GetEncData(GaldevioPacket r) : base(5748)
    {
        Deserialize(r);
    }
    
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write((uint)List.Count);
        foreach (XSTGEncData i in List)
        {
            i.Serialize(w);
        }
    }
    
    /// <summary>
    /// Every entry is a fresh XSTGEncData that reads itself before being appended.
    /// </summary>
    internal override void Deserialize(GaldevioPacket r)
    {
        uint SC_XSTG_GetEncData_List_list = r.ReadUInt();
        for (uint i = 0; i < SC_XSTG_GetEncData_List_list; i++)
        {
            XSTGEncData temp = new XSTGEncData();
            temp.Deserialize(r);
            List.Add(temp);
        }
    }
}

/// <summary>
/// Message 5749 carries one uint, defineid.
/// </summary>
class CS_XSTG_GetEnc : ISerializePacket
{
    internal uint defineid;
    internal CS_XSTG_GetEnc() : base(5749) { }
    internal CS_XSTG_GetEnc(GaldevioPacket r) : base(5749)
    {
        Deserialize(r);
    }
    
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(defineid);
    }
    
    internal override void Deserialize(GaldevioPacket r)
    {
        defineid = r.ReadUInt();
    }
}

/// <summary>
/// Message 5750 has the same single defineid layout as 5749.
/// </summary>
class SC_XSTG_GetEnc : ISerializePacket
{
    internal uint defineid;
    internal SC_XSTG_GetEnc() : base(5750) { }
    internal SC_XSTG_GetEnc(GaldevioPacket r) : base(5750)
    {
        Deserialize(r);
    }
    
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(defineid);
    }
    
    internal override void Deserialize(GaldevioPacket r)
    {
        defineid = r.ReadUInt();
    }
}

/// <summary>
/// Message 5751 is two uints, index then numb.
/// </summary>
class CS_GetHandBookBoxBox : ISerializePacket
{
    internal uint index;
    internal uint numb;
    internal CS_GetHandBookBoxBox() : base(5751) { }
    internal CS_GetHandBookBoxBox(GaldevioPacket r) : base(5751)
    {
        Deserialize(r);
    }
    
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(index);
        w.Write(numb);
    }
    
    internal override void Deserialize(GaldevioPacket r)
    {
        index = r.ReadUInt();
        numb = r.ReadUInt();
    }
}

/// <summary>
/// Message 5752 repeats index and numb and then adds error as a third uint, so it is one uint
/// longer than 5751.
/// </summary>
class SC_GetHandBookBoxRet : ISerializePacket
{
    internal uint index;
    internal uint numb;
    internal uint error;
    internal SC_GetHandBookBoxRet() : base(5752) { }
    internal SC_GetHandBookBoxRet(GaldevioPacket r) : base(5752)
    {
        Deserialize(r);
    }
    
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(index);
        w.Write(numb);
        w.Write(error);
    }
    
    internal override void Deserialize(GaldevioPacket r)
    {
        index = r.ReadUInt();
        numb = r.ReadUInt();
        error = r.ReadUInt();
    }
}

/// <summary>
/// Message 5753 is three counted uint lists back to back. For example, list1 {4, 9}, an empty list2
/// and list3 {1} encode as 2, 4, 9, 0, 1, 1.
/// </summary>
class SC_SendHandBookBoxData : ISerializePacket
{
    internal List<uint> list1 = new List<uint>();
    internal List<uint> list2 = new List<uint>();
    internal List<uint> list3 = new List<uint>();
    internal SC_SendHandBookBoxData() : base(5753) { }
    internal SC_SendHandBookBoxData(GaldevioPacket r) : base(5753)
    {
        Deserialize(r);
    }
    
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write((uint)list1.Count);
        foreach (uint i in list1)
        {
            // Each element is copied into a uint local before Write, so the uint overload is the
            // one used.
            uint value = i;
            w.Write(value);
        }
        w.Write((uint)list2.Count);
        foreach (uint i in list2)
        {
            uint value = i;
            w.Write(value);
        }
        w.Write((uint)list3.Count);
        foreach (uint i in list3)
        {
            uint value = i;
            w.Write(value);
        }
    }
    
    internal override void Deserialize(GaldevioPacket r)
    {
        // Each list's count is read immediately before its own elements. The list2 count is
        // therefore only reached after all list1 values have been consumed.
        uint SC_SendHandBookBoxData_list1_list = r.ReadUInt();
        for (uint SC_SendHandBookBoxData_list1_listger = 0; SC_SendHandBookBoxData_list1_listger < SC_SendHandBookBoxData_list1_list; SC_SendHandBookBoxData_list1_listger++)
        {
            list1.Add(r.ReadUInt());
        }
        uint SC_SendHandBookBoxData_list2_list = r.ReadUInt();
        for (uint SC_SendHandBookBoxData_list2_listger = 0; SC_SendHandBookBoxData_list2_listger < SC_SendHandBookBoxData_list2_list; SC_SendHandBookBoxData_list2_listger++)
        {
            list2.Add(r.ReadUInt());
        }
        // list3 comes last, so once its count has been read, the remaining uints all belong to it.
        uint SC_SendHandBookBoxData_list3_list = r.ReadUInt();
        for (uint SC_SendHandBookBoxData_list3_listger = 0; SC_SendHandBookBoxData_list3_listger < SC_SendHandBookBoxData_list3_list; SC_SendHandBookBoxData_list3_listger++)
        {
            list3.Add(r.ReadUInt());
        }
    }
}

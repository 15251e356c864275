/*
 * Defines packet classes that move their fields into a GaldevioPacket and back out, each one tied
 * to its own fixed id from 1312 to 1325 through the ISerializePacket base constructor. Every
 * class's Serialize and Deserialize go through the same fields in the same order, with Write calls
 * paired to matching ReadUInt or ReadByte calls. The shown methods write only values and no field
 * names, so that shared order is the only thing that lets a reader find each value. Lists go as a
 * uint count followed by that many elements. CS_QLCJSendData, CS_ZhaoJiangZhenYingInfo and
 * CS_ZhaoJiangZhenYingChest carry no fields and are told apart only by their id.
 */
using System;
using System.Collections.Generic;

internal class CS_QLCJSendData : ISerializePacket
{
    internal CS_QLCJSendData()
        : base(1312)
    {
    }

    /// <summary>
    /// Builds the object straight from a received packet: the base gets the id first, then
    /// Deserialize fills the fields (here there are none).
    /// </summary>
    internal CS_QLCJSendData(GaldevioPacket r)
        : base(1312)
    {
        this.Deserialize(r);
    }

    /// <summary>
    /// Writes nothing, and Deserialize reads nothing, so the two stay in step and the packet's
    /// whole content is its id 1312.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {
    }
}

internal class SC_QLCJSendData : ISerializePacket
{
    internal SC_QLCJSendData()
        : base(1313)
    {
    }

    internal SC_QLCJSendData(GaldevioPacket r)
        : base(1313)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // Seven uints go first in this fixed order, then nextEnc, then the box list; Deserialize
        // reads the same sequence, so moving or retyping a field here without changing it there
        // shifts every later value.
        w.Write(this.freeCD);
        w.Write(this.freeNum);
        w.Write(this.totalToday);
        w.Write(this.nextEncCount);
        w.Write(this.use);
        w.Write(this.use10);
        w.Write(this.zhekou);
        // nextEnc writes its own fields through OneReward.Serialize, so the layout of this part is
        // whatever OneReward defines, read back by OneReward.Deserialize.
        this.nextEnc.Serialize(w);
        // Count prefix for the list: alreadyGetBox {7, 9} writes 2, 7, 9, and an empty list writes
        // just 0; the int Count is cast to uint to match the ReadUInt on the other side.
        w.Write((uint)this.alreadyGetBox.Count);
        foreach (uint boxId in this.alreadyGetBox)
        {
            w.Write(boxId);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.freeCD = r.ReadUInt();
        this.freeNum = r.ReadUInt();
        this.totalToday = r.ReadUInt();
        this.nextEncCount = r.ReadUInt();
        this.use = r.ReadUInt();
        this.use10 = r.ReadUInt();
        this.zhekou = r.ReadUInt();
        // nextEnc is not null here because field initializers run before any constructor body,
        // including the one that calls Deserialize.
        this.nextEnc.Deserialize(r);
        // With a count of 0 the loop is skipped and alreadyGetBox stays empty.
        uint count = r.ReadUInt();
        uint i = 0u;
        while (i < count)
        {
            // Appends without clearing, so Deserialize expects a fresh object like the one the
            // packet constructor gives; a second call on the same object would add the ids again.
            this.alreadyGetBox.Add(r.ReadUInt());
            i += 1u;
        }
    }

    internal uint freeCD;

    internal uint freeNum;

    internal uint totalToday;

    internal uint nextEncCount;

    internal uint use;

    internal uint use10;

    internal uint zhekou;

    internal OneReward nextEnc = new OneReward();

    internal List<uint> alreadyGetBox = new List<uint>();
}

internal class CS_QLCJGetEnc : ISerializePacket
{
    internal CS_QLCJGetEnc()
        : base(1314)
    {
    }

    internal CS_QLCJGetEnc(GaldevioPacket r)
        : base(1314)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.num);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.num = r.ReadUInt();
    }

    internal uint num;
}

internal class SC_QLCJGetEnc : ISerializePacket
{
    internal SC_QLCJGetEnc()
        : base(1315)
    {
    }

    internal SC_QLCJGetEnc(GaldevioPacket r)
        : base(1315)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // Here the list comes before nextEnc, the opposite of SC_QLCJSendData; the reader only
        // finds where nextEnc starts after reading count OneReward records, so the count must
        // equal the number of records written.
        w.Write((uint)this.enclist.Count);
        foreach (OneReward oneReward in this.enclist)
        {
            oneReward.Serialize(w);
        }
        this.nextEnc.Serialize(w);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        uint count = r.ReadUInt();
        uint i = 0u;
        while (i < count)
        {
            // A new OneReward per element keeps each list entry a separate object filled from the
            // stream.
            OneReward oneReward = new OneReward();
            oneReward.Deserialize(r);
            this.enclist.Add(oneReward);
            i += 1u;
        }
        // Read last, after the whole list, mirroring Serialize.
        this.nextEnc.Deserialize(r);
    }

    internal List<OneReward> enclist = new List<OneReward>();

    internal OneReward nextEnc = new OneReward();
}

internal class CS_QLCJGetBox : ISerializePacket
{
    internal CS_QLCJGetBox()
        : base(1316)
    {
    }

    internal CS_QLCJGetBox(GaldevioPacket r)
        : base(1316)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // A single uint is the whole payload.
        w.Write(this.id);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.id = r.ReadUInt();
    }

    internal uint id;
}

internal class SC_QLCJGetBox : ISerializePacket
{
    internal SC_QLCJGetBox()
        : base(1317)
    {
    }

    internal SC_QLCJGetBox(GaldevioPacket r)
        : base(1317)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // Same layout as CS_QLCJGetBox, a single uint id; only the ids 1316 and 1317 tell the two
        // apart.
        w.Write(this.id);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.id = r.ReadUInt();
    }

    internal uint id;
}

internal class SC_QLCJIsFree : ISerializePacket
{
    internal SC_QLCJIsFree()
        : base(1318)
    {
    }

    internal SC_QLCJIsFree(GaldevioPacket r)
        : base(1318)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // freeCD then freeNum, the same two uints in the same order that open SC_QLCJSendData.
        w.Write(this.freeCD);
        w.Write(this.freeNum);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.freeCD = r.ReadUInt();
        this.freeNum = r.ReadUInt();
    }

    internal uint freeCD;

    internal uint freeNum;
}

internal class CS_ZhaoJiangZhenYingInfo : ISerializePacket
{
    internal CS_ZhaoJiangZhenYingInfo()
        : base(1319)
    {
    }

    internal CS_ZhaoJiangZhenYingInfo(GaldevioPacket r)
        : base(1319)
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

internal class SC_ZhaoJiangZhenYingInfo : ISerializePacket
{
    internal SC_ZhaoJiangZhenYingInfo()
        : base(1320)
    {
    }

    internal SC_ZhaoJiangZhenYingInfo(GaldevioPacket r)
        : base(1320)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // camp and zjrate are bytes and are read back with ReadByte, while the other five use
        // ReadUInt; the field's C# type picks the Write overload, so changing a type here also
        // means changing its Read call.
        w.Write(this.camp);
        w.Write(this.zjrate);
        w.Write(this.lefttimes);
        w.Write(this.chesttimes);
        w.Write(this.freetimes);
        w.Write(this.chestitemid);
        w.Write(this.oncecost);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.camp = r.ReadByte();
        this.zjrate = r.ReadByte();
        this.lefttimes = r.ReadUInt();
        this.chesttimes = r.ReadUInt();
        this.freetimes = r.ReadUInt();
        this.chestitemid = r.ReadUInt();
        this.oncecost = r.ReadUInt();
    }

    internal byte camp;

    internal byte zjrate;

    internal uint lefttimes;

    internal uint chesttimes;

    internal uint freetimes;

    internal uint chestitemid;

    internal uint oncecost;
}

internal class CS_ZhaoJiangZhenYingChooseCamp : ISerializePacket
{
    internal CS_ZhaoJiangZhenYingChooseCamp()
        : base(1321)
    {
    }

    internal CS_ZhaoJiangZhenYingChooseCamp(GaldevioPacket r)
        : base(1321)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // camp is a byte, the same type as camp in SC_ZhaoJiangZhenYingInfo.
        w.Write(this.camp);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.camp = r.ReadByte();
    }

    internal byte camp;
}

internal class CS_ZhaoJiangZhenYing : ISerializePacket
{
    internal CS_ZhaoJiangZhenYing()
        : base(1322)
    {
    }

    internal CS_ZhaoJiangZhenYing(GaldevioPacket r)
        : base(1322)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // num is a byte, so it holds only 0 to 255, and it is read back with ReadByte.
        w.Write(this.num);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.num = r.ReadByte();
    }

    internal byte num;
}

internal class SC_ZhaoJiangZhenYing : ISerializePacket
{
    internal SC_ZhaoJiangZhenYing()
        : base(1323)
    {
    }

    internal SC_ZhaoJiangZhenYing(GaldevioPacket r)
        : base(1323)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // Count prefix, then each StZhanBuItemList writes itself; with an empty retlist only the 0
        // is sent.
        w.Write((uint)this.retlist.Count);
        foreach (StZhanBuItemList stZhanBuItemList in this.retlist)
        {
            stZhanBuItemList.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        uint count = r.ReadUInt();
        uint i = 0u;
        while (i < count)
        {
            // Each element is a fresh StZhanBuItemList filled from the stream and appended; the
            // list is not cleared first.
            StZhanBuItemList stZhanBuItemList = new StZhanBuItemList();
            stZhanBuItemList.Deserialize(r);
            this.retlist.Add(stZhanBuItemList);
            i += 1u;
        }
    }

    internal List<StZhanBuItemList> retlist = new List<StZhanBuItemList>();
}

internal class CS_ZhaoJiangZhenYingChest : ISerializePacket
{
    internal CS_ZhaoJiangZhenYingChest()
        : base(1324)
    {
    }

    internal CS_ZhaoJiangZhenYingChest(GaldevioPacket r)
        : base(1324)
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

internal class SC_ZhaoJiangZhenYingChest : ISerializePacket
{
    internal SC_ZhaoJiangZhenYingChest()
        : base(1325)
    {
    }

    internal SC_ZhaoJiangZhenYingChest(GaldevioPacket r)
        : base(1325)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // A single uint id, the same layout as SC_QLCJGetBox but under id 1325.
        w.Write(this.id);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.id = r.ReadUInt();
    }

    internal uint id;
}

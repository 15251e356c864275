/*
 * Plain record classes that copy their fields to and from a GaldevioPacket. Each Serialize writes
 * its fields in a fixed order, and the matching Deserialize reads them back in that same order, so
 * the two methods of a class must change together. No type tag or length marker comes before a
 * record, so the reader must already know which class comes next in the packet. DonateItem is the
 * only nested case: it carries a list of DonateLogNum records that is prefixed by a uint count.
 */
using System.Collections.Generic;

class DonateCfg
{
    internal uint          lasttime;
    internal uint          requesttime4;
    internal uint          requesttime5;
    internal uint          donatetime4;
    internal uint          donatetime5;
    internal uint          amount;
    internal string        getreward4;
    internal string        getreward5;
    internal byte          limitlv;

    /// <summary>
    /// Writes five uint fields, then amount, the two reward strings and finally the limitlv byte.
    /// The order here is the wire layout that Deserialize below must follow.
    /// </summary>
    internal void Serialize(GaldevioPacket w)
    {
        w.Write(lasttime);
        w.Write(requesttime4);
        w.Write(requesttime5);
        w.Write(donatetime4);
        w.Write(donatetime5);
        w.Write(amount);
        w.Write(getreward4);
        w.Write(getreward5);
        w.Write(limitlv);
    }

    /// <summary>
    /// Reads in exactly the order Serialize writes. If one field is swapped or dropped on only one
    /// side, every later field is read from the wrong position. For example, reading getreward4
    /// before amount would take string data where a uint is expected.
    /// </summary>
    internal void Deserialize(GaldevioPacket r)
    {
        lasttime = r.ReadUInt();
        requesttime4 = r.ReadUInt();
        requesttime5 = r.ReadUInt();
        donatetime4 = r.ReadUInt();
        donatetime5 = r.ReadUInt();
        amount = r.ReadUInt();
        getreward4 = r.ReadString();
        getreward5 = r.ReadString();
        limitlv = r.ReadByte();
    }
};

class DonateItem
{
    internal string        ownername;
    internal string        ownerid;
    internal byte          ownercolor;
    internal byte          facpos;
    internal uint          spid;
    internal byte          neednum;
    internal byte          curnum;
    internal uint          createtime;
    internal uint          closetime;
    internal string        applydec;
    /// <summary>
    /// This list is created with the object so Deserialize can call Add straight away. Deserialize
    /// appends to the list and never clears it, so it expects a freshly constructed DonateItem.
    /// Reading into a reused instance would keep the entries it already had.
    /// </summary>
    internal List<DonateLogNum> donateridlist = new List<DonateLogNum>();

    /// <summary>
    /// Writes the ten scalar fields first and the donor list last. The list's position at the end
    /// is part of the layout that Deserialize relies on.
    /// </summary>
    internal void Serialize(GaldevioPacket w)
    {
        w.Write(ownername);
        w.Write(ownerid);
        w.Write(ownercolor);
        w.Write(facpos);
        w.Write(spid);
        w.Write(neednum);
        w.Write(curnum);
        w.Write(createtime);
        w.Write(closetime);
        w.Write(applydec);
        {
            // The entry count is written as a uint before the entries, and this is the only length
            // information the reader gets. An empty list writes just 0. For two donors the output
            // is 2, then the first entry's donaterid and spnum, then the second entry's donaterid
            // and spnum.
            w.Write((uint)donateridlist.Count);
            foreach (var item in donateridlist)
                item.Serialize(w);
        }
    }

    /// <summary>
    /// Mirrors Serialize. It reads the scalar fields first, then the count, then that many
    /// DonateLogNum records.
    /// </summary>
    internal void Deserialize(GaldevioPacket r)
    {
        ownername = r.ReadString();
        ownerid = r.ReadString();
        ownercolor = r.ReadByte();
        facpos = r.ReadByte();
        spid = r.ReadUInt();
        neednum = r.ReadByte();
        curnum = r.ReadByte();
        createtime = r.ReadUInt();
        closetime = r.ReadUInt();
        applydec = r.ReadString();
        {
            // The count is taken straight from the packet without any bound check. When n is 0 the
            // loop body never runs and the list keeps only what it held before.
            var n = r.ReadUInt();
            for (uint i = 0; i < n; i++)
            {
                // A new DonateLogNum is built for each entry so that every list slot is a separate
                // object filled from its own part of the packet.
                var item = new DonateLogNum();
                item.Deserialize(r);
                donateridlist.Add(item);
            }
        }
    }
};

class DonateLog
{
    internal string        donatername;
    internal byte          color;
    internal byte          facpos;
    internal uint          spid;
    internal uint          spnum;

    /// <summary>
    /// Layout is the name string, two bytes, then two uints. DonateLog shares no code with
    /// DonateLogNum, even though both carry an spnum.
    /// </summary>
    internal void Serialize(GaldevioPacket w)
    {
        w.Write(donatername);
        w.Write(color);
        w.Write(facpos);
        w.Write(spid);
        w.Write(spnum);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        donatername = r.ReadString();
        color = r.ReadByte();
        facpos = r.ReadByte();
        spid = r.ReadUInt();
        spnum = r.ReadUInt();
    }
};

/// <summary>
/// Holds one donateridlist entry, a donor id paired with an spnum. Each entry is written as a
/// string followed by a uint.
/// </summary>
class DonateLogNum
{
    internal string        donaterid;
    internal uint          spnum;

    internal void Serialize(GaldevioPacket w)
    {
        w.Write(donaterid);
        w.Write(spnum);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        donaterid = r.ReadString();
        spnum = r.ReadUInt();
    }
};

class DonateSort
{
    internal string        memname;
    internal uint          defineid;
    internal uint          totaldonate;
    internal uint          curdonate;
    internal byte          vip;

    /// <summary>
    /// Writes the name, three uints and the trailing vip byte. The byte sits last, so its position
    /// is fixed relative to the three uint fields.
    /// </summary>
    internal void Serialize(GaldevioPacket w)
    {
        w.Write(memname);
        w.Write(defineid);
        w.Write(totaldonate);
        w.Write(curdonate);
        w.Write(vip);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        memname = r.ReadString();
        defineid = r.ReadUInt();
        totaldonate = r.ReadUInt();
        curdonate = r.ReadUInt();
        vip = r.ReadByte();
    }
};

class FB_EnrollData
{
    internal string        facGuid;
    internal string        facName;
    internal uint          facZdl;
    internal uint          facLevel;
    internal uint          iconid;

    /// <summary>
    /// Writes two strings followed by three uints. Deserialize reads them back in the same order.
    /// </summary>
    internal void Serialize(GaldevioPacket w)
    {
        w.Write(facGuid);
        w.Write(facName);
        w.Write(facZdl);
        w.Write(facLevel);
        w.Write(iconid);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        facGuid = r.ReadString();
        facName = r.ReadString();
        facZdl = r.ReadUInt();
        facLevel = r.ReadUInt();
        iconid = r.ReadUInt();
    }
};

class FB_HaiDao
{
    internal string        haidaoId;
    internal string        name;
    internal uint          gsid;
    internal uint          zdl;
    internal bool          isPlayer;

    /// <summary>
    /// The record ends with isPlayer, which is written through the bool overload and read with
    /// ReadBool. The write and read types must stay paired for the bytes to line up.
    /// </summary>
    internal void Serialize(GaldevioPacket w)
    {
        w.Write(haidaoId);
        w.Write(name);
        w.Write(gsid);
        w.Write(zdl);
        w.Write(isPlayer);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        haidaoId = r.ReadString();
        name = r.ReadString();
        gsid = r.ReadUInt();
        zdl = r.ReadUInt();
        isPlayer = r.ReadBool();
    }
};

class FB_PlayerBattleInfo
{
    internal string        playerId;
    internal uint          pos;
    internal uint          icon;
    internal uint          zdl;
    internal string        name;
    internal uint          gsid;
    internal uint          viplevel;
    internal uint          color;
    internal uint          model;

    /// <summary>
    /// String and uint fields alternate here: playerId, three uints, name, then four uints. Keeping
    /// the same interleaving in Deserialize is what keeps the two names in their correct slots.
    /// </summary>
    internal void Serialize(GaldevioPacket w)
    {
        w.Write(playerId);
        w.Write(pos);
        w.Write(icon);
        w.Write(zdl);
        w.Write(name);
        w.Write(gsid);
        w.Write(viplevel);
        w.Write(color);
        w.Write(model);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        playerId = r.ReadString();
        pos = r.ReadUInt();
        icon = r.ReadUInt();
        zdl = r.ReadUInt();
        name = r.ReadString();
        gsid = r.ReadUInt();
        viplevel = r.ReadUInt();
        color = r.ReadUInt();
        model = r.ReadUInt();
    }
};

class FB_Ruqing
{
    internal uint          defineid;
    internal uint          Time;
    internal uint          encNum;

    /// <summary>
    /// Three uints in a row. Because they all share one type, reordering them on only one side
    /// would not break the read, but the values would silently land in the wrong fields.
    /// </summary>
    internal void Serialize(GaldevioPacket w)
    {
        w.Write(defineid);
        w.Write(Time);
        w.Write(encNum);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        defineid = r.ReadUInt();
        Time = r.ReadUInt();
        encNum = r.ReadUInt();
    }
};

class FB_StarBase
{
    internal uint          defineid;
    internal uint          Type;
    internal string        StarName;
    internal string        ZhanlingfacName;
    internal uint          ZhanlingFacLevel;
    internal uint          ZhanlingFacZdl;
    internal uint          ZhanlingFacIcon;
    internal uint          facLevelLimit;
    internal string        facGuid;

    /// <summary>
    /// Two uints, two strings, four uints, then facGuid last. Deserialize follows the same
    /// sequence.
    /// </summary>
    internal void Serialize(GaldevioPacket w)
    {
        w.Write(defineid);
        w.Write(Type);
        w.Write(StarName);
        w.Write(ZhanlingfacName);
        w.Write(ZhanlingFacLevel);
        w.Write(ZhanlingFacZdl);
        w.Write(ZhanlingFacIcon);
        w.Write(facLevelLimit);
        w.Write(facGuid);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        defineid = r.ReadUInt();
        Type = r.ReadUInt();
        StarName = r.ReadString();
        ZhanlingfacName = r.ReadString();
        ZhanlingFacLevel = r.ReadUInt();
        ZhanlingFacZdl = r.ReadUInt();
        ZhanlingFacIcon = r.ReadUInt();
        facLevelLimit = r.ReadUInt();
        facGuid = r.ReadString();
    }
};

class FB_winSortData
{
    internal uint          gsid;
    internal uint          num;
    internal string        playerId;
    internal string        name;

    /// <summary>
    /// The two uints come before the two strings, which is the reverse of the id-first order used
    /// by several records above.
    /// </summary>
    internal void Serialize(GaldevioPacket w)
    {
        w.Write(gsid);
        w.Write(num);
        w.Write(playerId);
        w.Write(name);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        gsid = r.ReadUInt();
        num = r.ReadUInt();
        playerId = r.ReadString();
        name = r.ReadString();
    }
};

class HurtSort
{
    internal string        playerid;
    internal string        playername;
    internal byte          vip;
    internal byte          color;
    internal uint          serverid;
    internal string        servername;
    /// <summary>
    /// hurtvalue is a string, not a number, and it is written and read with the string calls, so it
    /// stays text on the wire.
    /// </summary>
    internal string        hurtvalue;
    internal byte          rank;

    /// <summary>
    /// Three strings and two bytes are interleaved with one uint, and the rank byte closes the
    /// record. Deserialize reads in the same sequence.
    /// </summary>
    internal void Serialize(GaldevioPacket w)
    {
        w.Write(playerid);
        w.Write(playername);
        w.Write(vip);
        w.Write(color);
        w.Write(serverid);
        w.Write(servername);
        w.Write(hurtvalue);
        w.Write(rank);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        playerid = r.ReadString();
        playername = r.ReadString();
        vip = r.ReadByte();
        color = r.ReadByte();
        serverid = r.ReadUInt();
        servername = r.ReadString();
        hurtvalue = r.ReadString();
        rank = r.ReadByte();
    }
};

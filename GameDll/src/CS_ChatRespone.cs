/*
 * Defines the chat and player-lookup packets, each giving its own id to the ISerializePacket base
 * and turning its fields to and from a GaldevioPacket. Every class writes in Serialize and reads
 * in Deserialize in exactly the same field order, so each pair has to be edited together. The
 * order on the wire follows those two methods, not the order the fields are declared in. The
 * constructor that takes a GaldevioPacket calls Deserialize at once, so the reader must already be
 * at the start of this packet's body.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Client chat request, id 0x1000; the wire order is channeltype, desplayer, chatstring, colorid,
/// recordpath, recordurl, recordsec.
/// </summary>
internal class CS_ChatRequest : ISerializePacket
{
    internal string desplayer = "";
    internal byte colorid; 
    internal string chatstring = "";
    internal string recordpath = "";
    internal string recordurl = "";
    internal uint channeltype; 
    internal byte recordsec; 
    internal CS_ChatRequest() : base(0x1000)
    {
    }
    internal CS_ChatRequest(GaldevioPacket r) : base(0x1000)
    {
        // Reads every field straight from r; a reader that is not at this packet's first byte
        // would put values into the wrong fields.
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(channeltype);
        w.Write(desplayer);
        w.Write(chatstring);
        w.Write(colorid);
        w.Write(recordpath);
        w.Write(recordurl);
        w.Write(recordsec);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        channeltype = r.ReadUInt();
        desplayer = r.ReadString();
        chatstring = r.ReadString();
        colorid = r.ReadByte();
        recordpath = r.ReadString();
        recordurl = r.ReadString();
        recordsec = r.ReadByte();
    }
}
/// <summary>
/// Server chat message, id 0x1001; it carries 19 fields in the order Serialize writes them,
/// beginning with channeltype.
/// </summary>
internal class SC_ChatRespone : ISerializePacket
{
    internal string speakerid = "";
    internal string speaker = "";
    internal string listenerid = "";
    internal string listener = "";
    internal string chatstring = "";
    internal string faction = "";
    internal uint listener_color; 
    internal uint icon; 
    internal uint color; 
    internal uint vip; 
    internal uint level; 
    internal string recordpath = "";
    internal string recordurl = "";
    internal uint power;
    internal uint titleId; 
    internal uint modelId; 
    internal uint tplevel;
    internal uint channeltype; 
    internal byte recordsec; 
    internal SC_ChatRespone() : base(0x1001)
    {
    }
    internal SC_ChatRespone(GaldevioPacket r) : base(0x1001)
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(channeltype);
        w.Write(speakerid);
        w.Write(speaker);
        w.Write(listenerid);
        w.Write(listener);
        w.Write(listener_color);
        w.Write(chatstring);
        w.Write(icon);
        w.Write(color);
        w.Write(vip);
        w.Write(faction);
        w.Write(level);
        w.Write(power);
        w.Write(titleId);
        w.Write(modelId);
        w.Write(tplevel);
        w.Write(recordpath);
        w.Write(recordurl);
        w.Write(recordsec);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        channeltype = r.ReadUInt();
        speakerid = r.ReadString();
        speaker = r.ReadString();
        listenerid = r.ReadString();
        listener = r.ReadString();
        listener_color = r.ReadUInt();
        chatstring = r.ReadString();
        icon = r.ReadUInt();
        color = r.ReadUInt();
        vip = r.ReadUInt();
        // faction is a string read between vip and level, so both uints around it depend on this
        // exact order.
        faction = r.ReadString();
        level = r.ReadUInt();
        power = r.ReadUInt();
        titleId = r.ReadUInt();
        modelId = r.ReadUInt();
        tplevel = r.ReadUInt();
        recordpath = r.ReadString();
        recordurl = r.ReadString();
        recordsec = r.ReadByte();
    }
}

/// <summary>
/// The ids 4098 to 4102 in the classes below are 0x1002 to 0x1006, which carry on the series after
/// 0x1000 and 0x1001.
/// </summary>
internal class CS_RequestChatPlayerInfo : ISerializePacket
{
    internal string playerid = ""; 
    internal CS_RequestChatPlayerInfo()
        : base(4098)
    {
    }
    internal CS_RequestChatPlayerInfo(GaldevioPacket r)
        : base(4098)
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(playerid);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        playerid = r.ReadString();
    }
}


internal class SC_ReplyChatPlayerInfo : ISerializePacket
{
    /// <summary>
    /// Created up front so Deserialize can fill it in place; its own Serialize writes first, before
    /// titleId and tplevel.
    /// </summary>
    internal SuggistOne info = new SuggistOne();
    internal uint titleId; 
    internal uint tplevel; 
    internal SC_ReplyChatPlayerInfo()
        : base(4099)
    {
    }
    internal SC_ReplyChatPlayerInfo(GaldevioPacket r)
        : base(4099)
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        info.Serialize(w);
        w.Write(titleId);
        w.Write(tplevel);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        // The nested object reads its part of the stream first, so titleId comes from the bytes
        // that follow it.
        info.Deserialize(r);
        titleId = r.ReadUInt();
        tplevel = r.ReadUInt();
    }
}

internal class CS_PlayerOnlineStatus : ISerializePacket
{
    internal string name = "";

    internal CS_PlayerOnlineStatus()
        : base(4100)
    {
    }
    internal CS_PlayerOnlineStatus(GaldevioPacket r)
        : base(4100)
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(name);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        name = r.ReadString();
    }
}

internal class SC_PlayerOnlineStatus : ISerializePacket
{
    /// <summary>
    /// Goes on the wire as a bool ahead of info; SC_PlayerOnlineStatus then appends titleId and
    /// modelId instead of tplevel.
    /// </summary>
    internal bool online;
    internal SuggistOne info = new SuggistOne();

    internal uint titleId; 
    internal uint modelId; 
    internal SC_PlayerOnlineStatus()
        : base(4101)
    {
    }
    internal SC_PlayerOnlineStatus(GaldevioPacket r)
        : base(4101)
    {
        Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(online);
        info.Serialize(w);
        w.Write(titleId);
        w.Write(modelId);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        online = r.ReadBool();
        info.Deserialize(r);
        titleId = r.ReadUInt();
        modelId = r.ReadUInt();
    }
}

internal class SC_BarrageCache : ISerializePacket
{
    /// <summary>
    /// Deserialize adds to this list and never clears it, so a reused instance keeps any entries it
    /// already held.
    /// </summary>
    internal List<string> list = new List<string>();
    internal SC_BarrageCache() : base(4102)
    {

    }
    internal SC_BarrageCache(GaldevioPacket r)
        : base(4102)
    {
        Deserialize(r);
    }


    internal override void Serialize(GaldevioPacket w)
    {
        // The count is written as a uint before the items; for example, ["a","b"] writes 2, then
        // "a", then "b".
        w.Write((uint)list.Count);
        foreach(string c in list)
        {
            w.Write(c);
        }
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        // The loop reads exactly count strings; a count of zero leaves the list as it was.
        uint count = r.ReadUInt();
        for (uint i = 0; i < count; ++i)
        {
            list.Add(r.ReadString());
        }
    }
}

/// <summary>
/// Defines the friend-related messages as packet classes. Each one passes a fixed message id to the
/// ISerializePacket base, and its Serialize and Deserialize write and read the same fields in the
/// same order. The constructor that takes a GaldevioPacket reads the body at once, while the
/// parameterless one leaves defaults for a sender to fill. Most messages carry only a player id
/// string. The request message carries one FriendOne, and the sync and add messages carry a uint
/// count followed by that many FriendOne records.
/// </summary>
internal class SC_BattleWithOtherPlayer : ISerializePacket
{
    internal bool Sucess;
    internal uint uiid;
    internal string PlayerID = "";
    internal SC_BattleWithOtherPlayer() : base(8211)
    {
    }

    internal SC_BattleWithOtherPlayer(GaldevioPacket r) : base(8211)
    {
        this.Deserialize(r);
    }

    /// <summary>
    /// PlayerID goes first, then Sucess, then uiid. Deserialize reads in this same order, so
    /// changing one side alone misreads every field after the change.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.PlayerID);
        w.Write(this.Sucess);
        w.Write(this.uiid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.PlayerID = r.ReadString();
        this.Sucess = r.ReadBool();
        this.uiid = r.ReadUInt();
    }
}
internal class SC_JingLiGiftFrom : ISerializePacket
{
    internal string playerid = "";
    internal SC_JingLiGiftFrom() : base(8212)
    {
    }

    internal SC_JingLiGiftFrom(GaldevioPacket r) : base(8212)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.playerid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.playerid = r.ReadString();
    }
}
/// <summary>
/// Wraps a single FriendOne and hands both directions to that record's own Serialize and
/// Deserialize, so the wire layout is whatever FriendOne defines.
/// </summary>
internal class SC_AddFriendRequest : ISerializePacket
{
    internal FriendOne friendData = new FriendOne();
    internal SC_AddFriendRequest() : base(8213)
    {
    }

    internal SC_AddFriendRequest(GaldevioPacket r) : base(8213)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        this.friendData.Serialize(w);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.friendData.Deserialize(r);
    }
}
internal class SC_FriendBlackAddOne : ISerializePacket
{
    internal string playerid = "";
    internal SC_FriendBlackAddOne() : base(8214)
    {
    }

    internal SC_FriendBlackAddOne(GaldevioPacket r) : base(8214)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.playerid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.playerid = r.ReadString();
    }
}
internal class SC_FriendSync : ISerializePacket
{
    internal System.Collections.Generic.List<FriendOne> friendlist = new System.Collections.Generic.List<FriendOne>();
    internal SC_FriendSync() : base(8215)
    {
    }
    internal SC_FriendSync(GaldevioPacket r) : base(8215)
    {
        this.Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        // The count is written as a uint ahead of the records so the reader knows how many
        // FriendOne entries follow. An empty list writes only a zero.
        w.Write((uint)this.friendlist.Count);
        foreach (FriendOne current in this.friendlist)
        {
            current.Serialize(w);
        }
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        // Entries are appended to friendlist without clearing it first. On a freshly built object
        // the list holds exactly the count read, for example three records for a count of 3.
        uint num = r.ReadUInt();
        for (uint num2 = 0u; num2 < num; num2 += 1u)
        {
            FriendOne item = new FriendOne();
            item.Deserialize(r);
            this.friendlist.Add(item);
        }
    }
}
/// <summary>
/// Same layout as SC_FriendSync, a uint count followed by FriendOne records, but sent under id
/// 8216.
/// </summary>
internal class SC_FriendAdd : ISerializePacket
{
    internal System.Collections.Generic.List<FriendOne> friendlist = new System.Collections.Generic.List<FriendOne>();
    internal SC_FriendAdd() : base(8216)
    {
    }
    internal SC_FriendAdd(GaldevioPacket r) : base(8216)
    {
        this.Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write((uint)this.friendlist.Count);
        foreach (FriendOne current in this.friendlist)
        {
            current.Serialize(w);
        }
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        // Reads the count, then builds one new FriendOne per entry and fills it from the stream in
        // order. The records must be laid out exactly as FriendOne.Serialize writes them.
        uint num = r.ReadUInt();
        for (uint num2 = 0u; num2 < num; num2 += 1u)
        {
            FriendOne item = new FriendOne();
            item.Deserialize(r);
            this.friendlist.Add(item);
        }
    }
}
/// <summary>
/// Carries one player id string, which is written and read as the message's only field.
/// </summary>
internal class SC_FriendRemove : ISerializePacket
{
    internal string playerid = "";
    internal SC_FriendRemove() : base(8217)
    {
    }
    internal SC_FriendRemove(GaldevioPacket r) : base(8217)
    {
        this.Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.playerid);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        this.playerid = r.ReadString();
    }
}
/// <summary>
/// Same single-string layout as SC_FriendRemove, sent under id 8218.
/// </summary>
internal class SC_FriendMax : ISerializePacket
{
    internal string playerid = "";
    internal SC_FriendMax() : base(8218)
    {
    }
    internal SC_FriendMax(GaldevioPacket r) : base(8218)
    {
        this.Deserialize(r);
    }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.playerid);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        this.playerid = r.ReadString();
    }
}

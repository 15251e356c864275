/// <summary>
/// Defines the request and reply messages for the KF camp battle and arena features and for the
/// MBoss fights, each class holding a field set and handing its message id from NetMsg, cast to
/// ushort, to the ISerializePacket base constructor. CS_ classes take C2S_ ids and SC_ classes take
/// S2C_ ids. In every class Deserialize reads fields from a GaldevioPacket in exactly the order and
/// width that Serialize writes them, so the wire layout is set by these two methods rather than by
/// the order the fields are declared in. Every list goes on the wire as a uint count followed by
/// its elements, and the constructor that takes a GaldevioPacket deserializes at once.
/// </summary>
internal class SC_OpenKFDlg : ISerializePacket
{
    internal uint begintime;
    internal uint endtime;
    internal uint arenabegintime;
    internal uint arenaendtime;
    /// <summary>
    /// camp is the only byte among these scalars; every other value here is a uint, so changing its
    /// width on one side shifts every later field on the other.
    /// </summary>
    internal byte camp;
    internal uint battletimes;
    internal uint arenatimes;
    internal uint jifen;
    internal uint buytimes;
    internal uint buyarenatimes;
    internal uint sortno;
    internal uint wintimes;
    /// <summary>
    /// Both lists start empty rather than null, because Deserialize appends to them from the
    /// reading constructor; field initializers run before the base constructor and the constructor
    /// body, so the lists exist by the time Deserialize runs.
    /// </summary>
    internal System.Collections.Generic.List<stKFTargetItem> playerlist = new System.Collections.Generic.List<stKFTargetItem>();
    internal System.Collections.Generic.List<stKFSortFirstItem> sortfirst = new System.Collections.Generic.List<stKFSortFirstItem>();
    /// <summary>
    /// Parameterless form for building an outgoing message: fields keep their defaults (zeros and
    /// empty lists) until assigned, and Serialize writes whatever they hold.
    /// </summary>
    internal SC_OpenKFDlg() : base((ushort)NetMsg.S2C_OpenKFDlg) { }
    /// <summary>
    /// Reads the body straight from r, so r must already be positioned where begintime starts; the
    /// object is fully populated once the constructor returns.
    /// </summary>
    internal SC_OpenKFDlg(GaldevioPacket r) : base((ushort)NetMsg.S2C_OpenKFDlg) { Deserialize(r); }
    /// <summary>
    /// Writes twelve scalars (eleven uints and the camp byte) in declaration order, then playerlist
    /// and sortfirst, each as a count followed by its items.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.begintime);
        w.Write(this.endtime);
        w.Write(this.arenabegintime);
        w.Write(this.arenaendtime);
        w.Write(this.camp);
        w.Write(this.battletimes);
        w.Write(this.arenatimes);
        w.Write(this.jifen);
        w.Write(this.buytimes);
        w.Write(this.buyarenatimes);
        w.Write(this.sortno);
        w.Write(this.wintimes);
        // Count is an int and is cast to uint for the prefix; with two players this writes 2 and
        // then both item encodings, and with none it writes just 0, so the reader's loop runs zero
        // times.
        w.Write((uint)playerlist.Count);
        foreach (stKFTargetItem v in this.playerlist)
        {
            // Each element writes itself, so the element layout is defined by stKFTargetItem and
            // must match that type's own Deserialize.
            v.Serialize(w);
        }
        // The sortfirst count comes straight after the last player item with no separator, so the
        // reader reaches it only by consuming every player item exactly.
        w.Write((uint)sortfirst.Count);
        foreach (stKFSortFirstItem v in this.sortfirst)
        {
            v.Serialize(w);
        }
    }
    /// <summary>
    /// Must follow Serialize field for field; reading any value out of place or at the wrong width
    /// misaligns everything after it, including both list counts.
    /// </summary>
    internal override void Deserialize(GaldevioPacket r)
    {
        this.begintime = r.ReadUInt();
        this.endtime = r.ReadUInt();
        this.arenabegintime = r.ReadUInt();
        this.arenaendtime = r.ReadUInt();
        // ReadByte matches Write(byte) in Serialize; reading a wider value here would consume
        // bytes that belong to battletimes.
        this.camp = r.ReadByte();
        this.battletimes = r.ReadUInt();
        this.arenatimes = r.ReadUInt();
        this.jifen = r.ReadUInt();
        this.buytimes = r.ReadUInt();
        this.buyarenatimes = r.ReadUInt();
        this.sortno = r.ReadUInt();
        this.wintimes = r.ReadUInt();
        // The count is read before any items; a count of 0 skips the loop and leaves playerlist as
        // it was.
        uint cnt_playerlist = r.ReadUInt();
        for (uint v = 0; v < cnt_playerlist; ++v)
        {
            // A fresh item is created on each pass and filled by its own Deserialize before being
            // appended.
            stKFTargetItem val = new stKFTargetItem();
            val.Deserialize(r);
            // Add appends, so on a freshly constructed packet the list ends up holding exactly
            // cnt_playerlist items in wire order.
            playerlist.Add(val);
        }
        // Read only after every player item has been consumed, since the sortfirst count sits
        // right after them on the wire.
        uint cnt_sortfirst = r.ReadUInt();
        for (uint v = 0; v < cnt_sortfirst; ++v)
        {
            stKFSortFirstItem val = new stKFSortFirstItem();
            val.Deserialize(r);
            sortfirst.Add(val);
        }
    }
}
/// <summary>
/// 选择阵营
/// </summary>
internal class CS_ChooseCamp : ISerializePacket
{
    /// <summary>
    /// 阵营
    /// </summary>
    internal byte camp;
    /// <summary>
    /// Outgoing request form; the body is the single camp byte.
    /// </summary>
    internal CS_ChooseCamp() : base((ushort)NetMsg.C2S_ChooseCamp) { }
    internal CS_ChooseCamp(GaldevioPacket r) : base((ushort)NetMsg.C2S_ChooseCamp) { Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.camp);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        // The whole body is this one byte, so the reader advances by exactly one byte-sized field.
        this.camp = r.ReadByte();
    }
}
/// <summary>
/// 阵营战求挑战
/// </summary>
internal class CS_KFBattle : ISerializePacket
{
    /// <summary>
    /// guid
    /// </summary>
    internal string targetId = "";
    /// <summary>
    /// Request whose body is just targetId.
    /// </summary>
    internal CS_KFBattle() : base((ushort)NetMsg.C2S_KFBattle) { }
    internal CS_KFBattle(GaldevioPacket r) : base((ushort)NetMsg.C2S_KFBattle) { Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        // targetId is written with the string overload; it starts out initialized, so the field is
        // non-null unless something assigns null to it.
        w.Write(this.targetId);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        // Reads back the one string that Serialize wrote; nothing else follows in this body.
        this.targetId = r.ReadString();
    }
}
/// <summary>
/// 阵营战战斗结果
/// </summary>
internal class SC_KFBattle : ISerializePacket
{
    /// <summary>
    /// 要求挑战guid
    /// </summary>
    internal string targetId = "";
    /// <summary>
    /// 胜负 0负 1胜
    /// </summary>
    internal byte win;
    /// <summary>
    /// 当前积分
    /// </summary>
    internal uint jifen;
    /// <summary>
    /// 胜利次数
    /// </summary>
    internal uint wintimes;
    /// <summary>
    /// Reward entries are appended by Deserialize, so this list must start empty on a fresh packet.
    /// </summary>
    internal System.Collections.Generic.List<OneReward> reward = new System.Collections.Generic.List<OneReward>();
    internal SC_KFBattle() : base((ushort)NetMsg.S2C_KFBattle) { }
    internal SC_KFBattle(GaldevioPacket r) : base((ushort)NetMsg.S2C_KFBattle) { Deserialize(r); }
    /// <summary>
    /// Wire order is targetId, win, jifen, wintimes, then the reward list; Deserialize reads the
    /// same sequence.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.targetId);
        w.Write(this.win);
        w.Write(this.jifen);
        w.Write(this.wintimes);
        // The reward count goes last; an empty reward list still writes a 0 count, which the
        // reader needs to finish the body.
        w.Write((uint)reward.Count);
        foreach (OneReward v in this.reward)
        {
            v.Serialize(w);
        }
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        this.targetId = r.ReadString();
        // win is a single byte, read before jifen exactly as Serialize wrote it.
        this.win = r.ReadByte();
        this.jifen = r.ReadUInt();
        this.wintimes = r.ReadUInt();
        // Once the scalars are consumed, this count tells how many OneReward items follow; each is
        // read by OneReward.Deserialize.
        uint cnt_reward = r.ReadUInt();
        for (uint v = 0; v < cnt_reward; ++v)
        {
            OneReward val = new OneReward();
            val.Deserialize(r);
            reward.Add(val);
        }
    }
}
/// <summary>
/// 领取胜利次数宝箱
/// </summary>
internal class CS_KFGetEnc : ISerializePacket
{
    /// <summary>
    /// 宝箱索引
    /// </summary>
    internal byte id;
    /// <summary>
    /// Request and reply for this feature share the same one-byte id body and differ only in the
    /// message id passed to the base.
    /// </summary>
    internal CS_KFGetEnc() : base((ushort)NetMsg.C2S_KFGetEnc) { }
    internal CS_KFGetEnc(GaldevioPacket r) : base((ushort)NetMsg.C2S_KFGetEnc) { Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        // id is one byte, so values run from 0 to 255.
        w.Write(this.id);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        this.id = r.ReadByte();
    }
}
/// <summary>
/// 领取胜利次数宝箱
/// </summary>
internal class SC_KFGetEnc : ISerializePacket
{
    /// <summary>
    /// 宝箱索引
    /// </summary>
    internal byte id;
    /// <summary>
    /// Reply form of the same one-byte body, keyed by S2C_KFGetEnc.
    /// </summary>
    internal SC_KFGetEnc() : base((ushort)NetMsg.S2C_KFGetEnc) { }
    internal SC_KFGetEnc(GaldevioPacket r) : base((ushort)NetMsg.S2C_KFGetEnc) { Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.id);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        this.id = r.ReadByte();
    }
}
/// <summary>
/// 获取本阵营排行榜
/// </summary>
internal class CS_GetKFSort : ISerializePacket
{
    /// <summary>
    /// 排行榜阵营
    /// </summary>
    internal byte camp;
    /// <summary>
    /// Request whose body is only the camp byte selecting whose sort list to fetch.
    /// </summary>
    internal CS_GetKFSort() : base((ushort)NetMsg.C2S_GetKFSort) { }
    internal CS_GetKFSort(GaldevioPacket r) : base((ushort)NetMsg.C2S_GetKFSort) { Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.camp);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        this.camp = r.ReadByte();
    }
}
/// <summary>
/// 获取本阵营排行榜
/// </summary>
internal class SC_GetKFSort : ISerializePacket
{
    /// <summary>
    /// The body holds nothing but this list; an empty sortlist serializes as a lone 0 count.
    /// </summary>
    internal System.Collections.Generic.List<stKFSortItem> sortlist = new System.Collections.Generic.List<stKFSortItem>();
    internal SC_GetKFSort() : base((ushort)NetMsg.S2C_GetKFSort) { }
    internal SC_GetKFSort(GaldevioPacket r) : base((ushort)NetMsg.S2C_GetKFSort) { Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write((uint)sortlist.Count);
        foreach (stKFSortItem v in this.sortlist)
        {
            v.Serialize(w);
        }
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        // Reads the count first, then that many stKFSortItem entries, each filling itself from r.
        uint cnt_sortlist = r.ReadUInt();
        for (uint v = 0; v < cnt_sortlist; ++v)
        {
            stKFSortItem val = new stKFSortItem();
            val.Deserialize(r);
            sortlist.Add(val);
        }
    }
}
/// <summary>
/// 查看对方阵容
/// </summary>
internal class CS_KFLookPlayer : ISerializePacket
{
    /// <summary>
    /// 玩家guid
    /// </summary>
    internal string targetId = "";
    /// <summary>
    /// gsid follows targetId on the wire, so a reader must take the string before the uint.
    /// </summary>
    internal uint gsid;
    internal CS_KFLookPlayer() : base((ushort)NetMsg.C2S_KFLookPlayer) { }
    internal CS_KFLookPlayer(GaldevioPacket r) : base((ushort)NetMsg.C2S_KFLookPlayer) { Deserialize(r); }
    /// <summary>
    /// Writes targetId then gsid; Deserialize reads in the same order.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.targetId);
        w.Write(this.gsid);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        this.targetId = r.ReadString();
        this.gsid = r.ReadUInt();
    }
}
/// <summary>
/// 查看对方阵容
/// </summary>
internal class SC_KFLookPlayer : ISerializePacket
{
    /// <summary>
    /// 穿戴id
    /// </summary>
    internal uint dressid;
    /// <summary>
    /// 玩家名称
    /// </summary>
    internal string name = "";
    /// <summary>
    /// 是否机器人
    /// </summary>
    internal bool robot;
    /// <summary>
    /// gsid sits between robot and the two list counts in the wire order.
    /// </summary>
    internal uint gsid;
    internal System.Collections.Generic.List<OneQiling> qilinglist = new System.Collections.Generic.List<OneQiling>();
    internal System.Collections.Generic.List<OnePartner> partnerlist = new System.Collections.Generic.List<OnePartner>();
    internal SC_KFLookPlayer() : base((ushort)NetMsg.S2C_KFLookPlayer) { }
    internal SC_KFLookPlayer(GaldevioPacket r) : base((ushort)NetMsg.S2C_KFLookPlayer) { Deserialize(r); }
    /// <summary>
    /// Wire order is dressid, name, robot, gsid, then qilinglist and partnerlist, each prefixed by
    /// its own count.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.dressid);
        w.Write(this.name);
        // robot uses the bool overloads Write(bool) and ReadBool, so its width is whatever
        // GaldevioPacket uses for bool, and both sides must keep it a bool.
        w.Write(this.robot);
        w.Write(this.gsid);
        w.Write((uint)qilinglist.Count);
        foreach (OneQiling v in this.qilinglist)
        {
            v.Serialize(w);
        }
        // The partnerlist count comes right after the last OneQiling item, so the qiling items
        // must be read completely first.
        w.Write((uint)partnerlist.Count);
        foreach (OnePartner v in this.partnerlist)
        {
            v.Serialize(w);
        }
    }
    /// <summary>
    /// Scalars first in the Serialize order, then the OneQiling items, then the OnePartner items.
    /// </summary>
    internal override void Deserialize(GaldevioPacket r)
    {
        this.dressid = r.ReadUInt();
        this.name = r.ReadString();
        this.robot = r.ReadBool();
        this.gsid = r.ReadUInt();
        // A count of 0 leaves qilinglist empty and moves straight on to the partner count.
        uint cnt_qilinglist = r.ReadUInt();
        for (uint v = 0; v < cnt_qilinglist; ++v)
        {
            OneQiling val = new OneQiling();
            val.Deserialize(r);
            qilinglist.Add(val);
        }
        uint cnt_partnerlist = r.ReadUInt();
        for (uint v = 0; v < cnt_partnerlist; ++v)
        {
            OnePartner val = new OnePartner();
            val.Deserialize(r);
            partnerlist.Add(val);
        }
    }
}
/// <summary>
/// 刷新阵营首席
/// </summary>
internal class CS_KFRefreshTarget : ISerializePacket
{
    /// <summary>
    /// This request has no body: both methods do nothing, so the message id alone carries the
    /// request.
    /// </summary>
    internal CS_KFRefreshTarget() : base((ushort)NetMsg.C2S_KFRefreshTarget) { }
    internal CS_KFRefreshTarget(GaldevioPacket r) : base((ushort)NetMsg.C2S_KFRefreshTarget) { Deserialize(r); }
    /// <summary>
    /// No fields are written.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
    }
    /// <summary>
    /// Reads nothing, so r is left where it was.
    /// </summary>
    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
/// <summary>
/// 武道会选人界面
/// </summary>
internal class CS_KFArenaSelectPlayer : ISerializePacket
{
    /// <summary>
    /// Another body-less request identified only by its C2S_KFArenaSelectPlayer id.
    /// </summary>
    internal CS_KFArenaSelectPlayer() : base((ushort)NetMsg.C2S_KFArenaSelectPlayer) { }
    internal CS_KFArenaSelectPlayer(GaldevioPacket r) : base((ushort)NetMsg.C2S_KFArenaSelectPlayer) { Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
    }
    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
/// <summary>
/// 武道会选人界面
/// </summary>
internal class SC_KFArenaSelectPlayer : ISerializePacket
{
    /// <summary>
    /// 当前排名
    /// </summary>
    internal uint rank;
    /// <summary>
    /// Filled by Deserialize after rank, so it must start empty.
    /// </summary>
    internal System.Collections.Generic.List<stKFArenaItem> kfarenalist = new System.Collections.Generic.List<stKFArenaItem>();
    internal SC_KFArenaSelectPlayer() : base((ushort)NetMsg.S2C_KFArenaSelectPlayer) { }
    internal SC_KFArenaSelectPlayer(GaldevioPacket r) : base((ushort)NetMsg.S2C_KFArenaSelectPlayer) { Deserialize(r); }
    /// <summary>
    /// rank goes first, then the kfarenalist count and items.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.rank);
        w.Write((uint)kfarenalist.Count);
        foreach (stKFArenaItem v in this.kfarenalist)
        {
            v.Serialize(w);
        }
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        // rank is read before the list count, matching Serialize.
        this.rank = r.ReadUInt();
        uint cnt_kfarenalist = r.ReadUInt();
        for (uint v = 0; v < cnt_kfarenalist; ++v)
        {
            stKFArenaItem val = new stKFArenaItem();
            val.Deserialize(r);
            kfarenalist.Add(val);
        }
    }
}
/// <summary>
/// 武道会挑战
/// </summary>
internal class CS_KFArenaBattle : ISerializePacket
{
    /// <summary>
    /// 挑战对象guid
    /// </summary>
    internal string targetId = "";
    /// <summary>
    /// Request whose body is only targetId.
    /// </summary>
    internal CS_KFArenaBattle() : base((ushort)NetMsg.C2S_KFArenaBattle) { }
    internal CS_KFArenaBattle(GaldevioPacket r) : base((ushort)NetMsg.C2S_KFArenaBattle) { Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        // Writes the single string field that makes up the body.
        w.Write(this.targetId);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        this.targetId = r.ReadString();
    }
}
/// <summary>
/// 更新武道会排行
/// </summary>
internal class SC_KFArenaUpdateRank : ISerializePacket
{
    /// <summary>
    /// 胜负 0负 1胜
    /// </summary>
    internal sbyte ret;
    /// <summary>
    /// 自己guid
    /// </summary>
    internal string playerId = "";
    /// <summary>
    /// 自己排名
    /// </summary>
    internal uint playerrank;
    /// <summary>
    /// 对方guid
    /// </summary>
    internal string targetId = "";
    /// <summary>
    /// 对方排名
    /// </summary>
    internal uint targetrank;
    /// <summary>
    /// Reply whose five fields alternate between strings and uints on the wire.
    /// </summary>
    internal SC_KFArenaUpdateRank() : base((ushort)NetMsg.S2C_KFArenaUpdateRank) { }
    internal SC_KFArenaUpdateRank(GaldevioPacket r) : base((ushort)NetMsg.S2C_KFArenaUpdateRank) { Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        // ret is an sbyte written and read with the sbyte overloads; a value of -1 read back
        // through ReadByte instead would come out as 255, so both sides must stay signed.
        w.Write(this.ret);
        w.Write(this.playerId);
        w.Write(this.playerrank);
        w.Write(this.targetId);
        w.Write(this.targetrank);
    }
    /// <summary>
    /// Order is ret, playerId, playerrank, targetId, targetrank, the same as Serialize.
    /// </summary>
    internal override void Deserialize(GaldevioPacket r)
    {
        this.ret = r.ReadSByte();
        this.playerId = r.ReadString();
        this.playerrank = r.ReadUInt();
        this.targetId = r.ReadString();
        this.targetrank = r.ReadUInt();
    }
}
/// <summary>
/// 购买次数
/// </summary>
internal class CS_KFBuyTimes : ISerializePacket
{
    /// <summary>
    /// times is a byte, so one request carries 0 to 255; assigning a larger int needs a cast that
    /// keeps only the low 8 bits, so (byte)300 becomes 44.
    /// </summary>
    internal byte times;
    /// <summary>
    /// Request form; the body is the single times byte.
    /// </summary>
    internal CS_KFBuyTimes() : base((ushort)NetMsg.C2S_KFBuyTimes) { }
    internal CS_KFBuyTimes(GaldevioPacket r) : base((ushort)NetMsg.C2S_KFBuyTimes) { Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.times);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        this.times = r.ReadByte();
    }
}
/// <summary>
/// 购买次数
/// </summary>
internal class SC_KFBuyTimes : ISerializePacket
{
    /// <summary>
    /// Reply form with the same one-byte times body as the request, keyed by S2C_KFBuyTimes.
    /// </summary>
    internal byte times;
    internal SC_KFBuyTimes() : base((ushort)NetMsg.S2C_KFBuyTimes) { }
    internal SC_KFBuyTimes(GaldevioPacket r) : base((ushort)NetMsg.S2C_KFBuyTimes) { Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.times);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        this.times = r.ReadByte();
    }
}
/// <summary>
/// 购买武道会次数
/// </summary>
internal class CS_KFArenaBuyTimes : ISerializePacket
{
    /// <summary>
    /// Same one-byte layout as CS_KFBuyTimes but sent under the C2S_KFArenaBuyTimes id.
    /// </summary>
    internal byte times;
    internal CS_KFArenaBuyTimes() : base((ushort)NetMsg.C2S_KFArenaBuyTimes) { }
    internal CS_KFArenaBuyTimes(GaldevioPacket r) : base((ushort)NetMsg.C2S_KFArenaBuyTimes) { Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.times);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        this.times = r.ReadByte();
    }
}
/// <summary>
/// 购买武道会次数
/// </summary>
internal class SC_KFArenaBuyTimes : ISerializePacket
{
    /// <summary>
    /// One-byte times body under the S2C_KFArenaBuyTimes id.
    /// </summary>
    internal byte times;
    internal SC_KFArenaBuyTimes() : base((ushort)NetMsg.S2C_KFArenaBuyTimes) { }
    internal SC_KFArenaBuyTimes(GaldevioPacket r) : base((ushort)NetMsg.S2C_KFArenaBuyTimes) { Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.times);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        this.times = r.ReadByte();
    }
}
/// <summary>
/// 获取阵营战胜利次数简易宝箱
/// </summary>
internal class CS_KFOpenWinTimesEnc : ISerializePacket
{
    /// <summary>
    /// Body-less request; only its message id is meaningful.
    /// </summary>
    internal CS_KFOpenWinTimesEnc() : base((ushort)NetMsg.C2S_KFOpenWinTimesEnc) { }
    internal CS_KFOpenWinTimesEnc(GaldevioPacket r) : base((ushort)NetMsg.C2S_KFOpenWinTimesEnc) { Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
    }
    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
/// <summary>
/// 获取胜利次数宝箱领取状态
/// </summary>
internal class SC_KFOpenWinTimesEnc : ISerializePacket
{
    /// <summary>
    /// Elements are raw bytes, written one at a time with Write(byte) instead of an element
    /// Serialize method.
    /// </summary>
    internal System.Collections.Generic.List<byte> getlist = new System.Collections.Generic.List<byte>();
    internal SC_KFOpenWinTimesEnc() : base((ushort)NetMsg.S2C_KFOpenWinTimesEnc) { }
    internal SC_KFOpenWinTimesEnc(GaldevioPacket r) : base((ushort)NetMsg.S2C_KFOpenWinTimesEnc) { Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        // With getlist holding three entries this writes the count 3 followed by three single
        // bytes.
        w.Write((uint)getlist.Count);
        foreach (byte v in this.getlist)
        {
            w.Write(v);
        }
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        uint cnt_getlist = r.ReadUInt();
        for (uint v = 0; v < cnt_getlist; ++v)
        {
            // Each entry is one ReadByte, appended in the order it arrives.
            getlist.Add(r.ReadByte());
        }
    }
}
/// <summary>
/// 获取武道会排行界面数据
/// </summary>
internal class CS_KFGetArenaSort : ISerializePacket
{
    /// <summary>
    /// Body-less request identified by C2S_KFGetArenaSort alone.
    /// </summary>
    internal CS_KFGetArenaSort() : base((ushort)NetMsg.C2S_KFGetArenaSort) { }
    internal CS_KFGetArenaSort(GaldevioPacket r) : base((ushort)NetMsg.C2S_KFGetArenaSort) { Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
    }
    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
/// <summary>
/// 获取武道会排行界面数据
/// </summary>
internal class SC_KFGetArenaSort : ISerializePacket
{
    /// <summary>
    /// The body is just this count-prefixed list of stKFArenaSortItem entries.
    /// </summary>
    internal System.Collections.Generic.List<stKFArenaSortItem> arenasortlist = new System.Collections.Generic.List<stKFArenaSortItem>();
    internal SC_KFGetArenaSort() : base((ushort)NetMsg.S2C_KFGetArenaSort) { }
    internal SC_KFGetArenaSort(GaldevioPacket r) : base((ushort)NetMsg.S2C_KFGetArenaSort) { Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        // Count first, then each item's own encoding.
        w.Write((uint)arenasortlist.Count);
        foreach (stKFArenaSortItem v in this.arenasortlist)
        {
            v.Serialize(w);
        }
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        // Reads the count, then that many items; 0 leaves the list empty.
        uint cnt_arenasortlist = r.ReadUInt();
        for (uint v = 0; v < cnt_arenasortlist; ++v)
        {
            stKFArenaSortItem val = new stKFArenaSortItem();
            val.Deserialize(r);
            arenasortlist.Add(val);
        }
    }
}
/// <summary>
/// 武道大会领取战力排行阶段宝箱
/// </summary>
internal class CS_KFOpenArenaSortEnc : ISerializePacket
{
    /// <summary>
    /// Body-less request identified by C2S_KFOpenArenaSortEnc alone.
    /// </summary>
    internal CS_KFOpenArenaSortEnc() : base((ushort)NetMsg.C2S_KFOpenArenaSortEnc) { }
    internal CS_KFOpenArenaSortEnc(GaldevioPacket r) : base((ushort)NetMsg.C2S_KFOpenArenaSortEnc) { Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
    }
    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
/// <summary>
/// 武道大会领取战力排行阶段宝箱
/// </summary>
internal class SC_KFOpenArenaSortEnc : ISerializePacket
{
    /// <summary>
    /// cangetlist and getenclist are plain uint lists written element by element, unlike
    /// arenasortlist, whose items serialize themselves.
    /// </summary>
    internal System.Collections.Generic.List<uint> cangetlist = new System.Collections.Generic.List<uint>();
    internal System.Collections.Generic.List<uint> getenclist = new System.Collections.Generic.List<uint>();
    internal System.Collections.Generic.List<stKFArenaSortItem> arenasortlist = new System.Collections.Generic.List<stKFArenaSortItem>();
    internal SC_KFOpenArenaSortEnc() : base((ushort)NetMsg.S2C_KFOpenArenaSortEnc) { }
    internal SC_KFOpenArenaSortEnc(GaldevioPacket r) : base((ushort)NetMsg.S2C_KFOpenArenaSortEnc) { Deserialize(r); }
    /// <summary>
    /// Three count-prefixed lists back to back in the order cangetlist, getenclist, arenasortlist;
    /// there are no scalar fields.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write((uint)cangetlist.Count);
        foreach (uint v in this.cangetlist)
        {
            // t holds the same value as v; passing a uint selects the uint overload of Write.
            uint t = v;
            w.Write(t);
        }
        // The getenclist count follows the last cangetlist value directly.
        w.Write((uint)getenclist.Count);
        foreach (uint v in this.getenclist)
        {
            uint t = v;
            w.Write(t);
        }
        w.Write((uint)arenasortlist.Count);
        foreach (stKFArenaSortItem v in this.arenasortlist)
        {
            v.Serialize(w);
        }
    }
    /// <summary>
    /// Reads the three lists in the same order Serialize wrote them; each loop must consume its
    /// items fully before the next count is read.
    /// </summary>
    internal override void Deserialize(GaldevioPacket r)
    {
        uint cnt_cangetlist = r.ReadUInt();
        for (uint v = 0; v < cnt_cangetlist; ++v)
        {
            // Each element is one ReadUInt, matching the Write(uint) on the sending side.
            cangetlist.Add(r.ReadUInt());
        }
        uint cnt_getenclist = r.ReadUInt();
        for (uint v = 0; v < cnt_getenclist; ++v)
        {
            getenclist.Add(r.ReadUInt());
        }
        uint cnt_arenasortlist = r.ReadUInt();
        for (uint v = 0; v < cnt_arenasortlist; ++v)
        {
            stKFArenaSortItem val = new stKFArenaSortItem();
            val.Deserialize(r);
            arenasortlist.Add(val);
        }
    }
}
/// <summary>
/// 领取排行宝箱
/// </summary>
internal class CS_GetKFArenaSortEnc : ISerializePacket
{
    /// <summary>
    /// 玩家排名
    /// </summary>
    internal uint rank;
    /// <summary>
    /// Request whose body is the single rank uint.
    /// </summary>
    internal CS_GetKFArenaSortEnc() : base((ushort)NetMsg.C2S_GetKFArenaSortEnc) { }
    internal CS_GetKFArenaSortEnc(GaldevioPacket r) : base((ushort)NetMsg.C2S_GetKFArenaSortEnc) { Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.rank);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        this.rank = r.ReadUInt();
    }
}
/// <summary>
/// 领取排行宝箱
/// </summary>
internal class SC_GetKFArenaSortEnc : ISerializePacket
{
    /// <summary>
    /// Reply body is the single rank uint, the same layout as the request.
    /// </summary>
    internal uint rank;
    internal SC_GetKFArenaSortEnc() : base((ushort)NetMsg.S2C_GetKFArenaSortEnc) { }
    internal SC_GetKFArenaSortEnc(GaldevioPacket r) : base((ushort)NetMsg.S2C_GetKFArenaSortEnc) { Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.rank);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        this.rank = r.ReadUInt();
    }
}
/// <summary>
/// 武道会邀请好友
/// </summary>
internal class CS_KFArenaInvite : ISerializePacket
{
    /// <summary>
    /// Body-less request identified by C2S_KFArenaInvite alone.
    /// </summary>
    internal CS_KFArenaInvite() : base((ushort)NetMsg.C2S_KFArenaInvite) { }
    internal CS_KFArenaInvite(GaldevioPacket r) : base((ushort)NetMsg.C2S_KFArenaInvite) { Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
    }
    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
/// <summary>
/// 武道会邀请好友
/// </summary>
internal class SC_KFArenaInvite : ISerializePacket
{
    /// <summary>
    /// 邀请玩家名次
    /// </summary>
    internal uint inviterank;
    /// <summary>
    /// gsid sits between inviterank and servername on the wire.
    /// </summary>
    internal uint gsid;
    internal string servername = "";
    internal SC_KFArenaInvite() : base((ushort)NetMsg.S2C_KFArenaInvite) { }
    internal SC_KFArenaInvite(GaldevioPacket r) : base((ushort)NetMsg.S2C_KFArenaInvite) { Deserialize(r); }
    /// <summary>
    /// Order is inviterank, gsid, servername; Deserialize reads uint, uint, string in that
    /// sequence.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.inviterank);
        w.Write(this.gsid);
        w.Write(this.servername);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        this.inviterank = r.ReadUInt();
        this.gsid = r.ReadUInt();
        this.servername = r.ReadString();
    }
}
/// <summary>
/// 进入游戏时发送阵营战和武道会相关数据
/// </summary>
internal class SC_KFEnterGameInit : ISerializePacket
{
    /// <summary>
    /// Shares several field names with SC_OpenKFDlg but not its order: here camp comes after
    /// battletimes and arenatimes, so the two bodies cannot be read with one routine.
    /// </summary>
    internal uint begintime;
    internal uint endtime;
    internal uint arenabegintime;
    internal uint arenaendtime;
    internal uint battletimes;
    internal uint arenatimes;
    internal byte camp;
    internal uint wintimes;
    /// <summary>
    /// Byte elements written directly, the same layout as getlist in SC_KFOpenWinTimesEnc.
    /// </summary>
    internal System.Collections.Generic.List<byte> getlist = new System.Collections.Generic.List<byte>();
    internal SC_KFEnterGameInit() : base((ushort)NetMsg.S2C_KFEnterGameInit) { }
    internal SC_KFEnterGameInit(GaldevioPacket r) : base((ushort)NetMsg.S2C_KFEnterGameInit) { Deserialize(r); }
    /// <summary>
    /// Writes six uints, the camp byte, wintimes, then the getlist count and bytes.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.begintime);
        w.Write(this.endtime);
        w.Write(this.arenabegintime);
        w.Write(this.arenaendtime);
        w.Write(this.battletimes);
        w.Write(this.arenatimes);
        w.Write(this.camp);
        w.Write(this.wintimes);
        w.Write((uint)getlist.Count);
        foreach (byte v in this.getlist)
        {
            w.Write(v);
        }
    }
    /// <summary>
    /// Follows the Serialize order exactly; camp is read with ReadByte after the first six uints.
    /// </summary>
    internal override void Deserialize(GaldevioPacket r)
    {
        this.begintime = r.ReadUInt();
        this.endtime = r.ReadUInt();
        this.arenabegintime = r.ReadUInt();
        this.arenaendtime = r.ReadUInt();
        this.battletimes = r.ReadUInt();
        this.arenatimes = r.ReadUInt();
        this.camp = r.ReadByte();
        this.wintimes = r.ReadUInt();
        uint cnt_getlist = r.ReadUInt();
        for (uint v = 0; v < cnt_getlist; ++v)
        {
            // One byte per entry, appended in wire order.
            getlist.Add(r.ReadByte());
        }
    }
}
/// <summary>
/// 进入游戏时发送全服浩劫基础信息
/// </summary>
internal class SC_MBossEnterGameInit : ISerializePacket
{
    /// <summary>
    /// The body is just this count-prefixed list of MBossBase entries.
    /// </summary>
    internal System.Collections.Generic.List<MBossBase> MBossBaseList = new System.Collections.Generic.List<MBossBase>();
    internal SC_MBossEnterGameInit() : base((ushort)NetMsg.S2C_MBossEnterGameInit) { }
    internal SC_MBossEnterGameInit(GaldevioPacket r) : base((ushort)NetMsg.S2C_MBossEnterGameInit) { Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        // Count then each MBossBase encoding; an empty list writes only 0.
        w.Write((uint)MBossBaseList.Count);
        foreach (MBossBase v in this.MBossBaseList)
        {
            v.Serialize(w);
        }
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        // Creates and fills one MBossBase per counted entry.
        uint cnt_MBossBaseList = r.ReadUInt();
        for (uint v = 0; v < cnt_MBossBaseList; ++v)
        {
            MBossBase val = new MBossBase();
            val.Deserialize(r);
            MBossBaseList.Add(val);
        }
    }
}
/// <summary>
/// 打开全服浩劫详细信息界面（最新BOSS服更精简主界面信息）
/// </summary>
internal class CS_MBossCurBossInfo : ISerializePacket
{
    /// <summary>
    /// Body-less request identified by C2S_MBossCurBossInfo alone.
    /// </summary>
    internal CS_MBossCurBossInfo() : base((ushort)NetMsg.C2S_MBossCurBossInfo) { }
    internal CS_MBossCurBossInfo(GaldevioPacket r) : base((ushort)NetMsg.C2S_MBossCurBossInfo) { Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
    }
    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
/// <summary>
/// 当前BOSS详细信息返回
/// </summary>
internal class SC_MBossCurBossInfoRet : ISerializePacket
{
    /// <summary>
    /// 等级（前端判定和npc一致）
    /// </summary>
    internal uint level;
    /// <summary>
    /// 免费挑战次数
    /// </summary>
    internal uint freetimes;
    /// <summary>
    /// A uint read between freetimes and battletimes on the wire.
    /// </summary>
    internal uint conunbind;
    /// <summary>
    /// 挑战次数
    /// </summary>
    internal uint battletimes;
    /// <summary>
    /// 我的总伤害
    /// </summary>
    internal string myhurt = "";
    /// <summary>
    /// 我的总排名
    /// </summary>
    internal uint myrank;
    /// <summary>
    /// Created up front so Deserialize can fill it in place; although declared after several
    /// scalars, it is the first thing on the wire.
    /// </summary>
    internal MBossBase bossinfo = new MBossBase();
    /// <summary>
    /// 最大血量
    /// </summary>
    internal string maxhp = "";
    /// <summary>
    /// 当前血量
    /// </summary>
    internal string hp = "";
    /// <summary>
    /// Also filled in place; it sits between myrank and the sortlist count on the wire.
    /// </summary>
    internal MBossRedPacket redpacketinfo = new MBossRedPacket();
    internal System.Collections.Generic.List<HurtSort> sortlist = new System.Collections.Generic.List<HurtSort>();
    internal SC_MBossCurBossInfoRet() : base((ushort)NetMsg.S2C_MBossCurBossInfoRet) { }
    internal SC_MBossCurBossInfoRet(GaldevioPacket r) : base((ushort)NetMsg.S2C_MBossCurBossInfoRet) { Deserialize(r); }
    /// <summary>
    /// Wire order is bossinfo, maxhp, hp, level, freetimes, conunbind, battletimes, myhurt, myrank,
    /// redpacketinfo, then sortlist, which differs from declaration order.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        // The nested object writes its own fields first, so its layout is defined by MBossBase.
        this.bossinfo.Serialize(w);
        // maxhp and hp travel as strings, not integers, so a reader must use ReadString for them.
        w.Write(this.maxhp);
        w.Write(this.hp);
        w.Write(this.level);
        w.Write(this.freetimes);
        w.Write(this.conunbind);
        w.Write(this.battletimes);
        w.Write(this.myhurt);
        w.Write(this.myrank);
        // The nested red-packet block comes before the sortlist count; its own Serialize defines
        // how many bytes it takes.
        this.redpacketinfo.Serialize(w);
        w.Write((uint)sortlist.Count);
        foreach (HurtSort v in this.sortlist)
        {
            v.Serialize(w);
        }
    }
    /// <summary>
    /// Reads in the Serialize order, not the declaration order.
    /// </summary>
    internal override void Deserialize(GaldevioPacket r)
    {
        // Fills the existing bossinfo object rather than replacing it.
        this.bossinfo.Deserialize(r);
        this.maxhp = r.ReadString();
        this.hp = r.ReadString();
        this.level = r.ReadUInt();
        this.freetimes = r.ReadUInt();
        this.conunbind = r.ReadUInt();
        this.battletimes = r.ReadUInt();
        // myhurt is another string-valued field among the uints.
        this.myhurt = r.ReadString();
        this.myrank = r.ReadUInt();
        this.redpacketinfo.Deserialize(r);
        // The HurtSort count is read only after the whole red-packet block has been consumed.
        uint cnt_sortlist = r.ReadUInt();
        for (uint v = 0; v < cnt_sortlist; ++v)
        {
            HurtSort val = new HurtSort();
            val.Deserialize(r);
            sortlist.Add(val);
        }
    }
}
/// <summary>
/// 当前没有BOSS
/// </summary>
internal class SC_MBossNoBossInfoRet : ISerializePacket
{
    /// <summary>
    /// 没有boss时候显示的npc模型id
    /// </summary>
    internal uint showmodel;
    /// <summary>
    /// 名字颜色（根据下场boss与下两场高级决定）
    /// </summary>
    internal byte color;
    /// <summary>
    /// 下一场boss开启时间
    /// </summary>
    internal uint opentime;
    /// <summary>
    /// 当前boss描述
    /// </summary>
    internal string bossdesc = "";
    /// <summary>
    /// 下场boss名称
    /// </summary>
    internal string nextbossname = "";
    /// <summary>
    /// Reply for the case with no current boss; it carries five fields and no lists.
    /// </summary>
    internal SC_MBossNoBossInfoRet() : base((ushort)NetMsg.S2C_MBossNoBossInfoRet) { }
    internal SC_MBossNoBossInfoRet(GaldevioPacket r) : base((ushort)NetMsg.S2C_MBossNoBossInfoRet) { Deserialize(r); }
    /// <summary>
    /// Wire order is bossdesc, showmodel, nextbossname, color, opentime, which differs from
    /// declaration order; Deserialize follows the same sequence.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.bossdesc);
        w.Write(this.showmodel);
        w.Write(this.nextbossname);
        w.Write(this.color);
        w.Write(this.opentime);
    }
    /// <summary>
    /// Reads string, uint, string, byte, uint in that order.
    /// </summary>
    internal override void Deserialize(GaldevioPacket r)
    {
        this.bossdesc = r.ReadString();
        this.showmodel = r.ReadUInt();
        this.nextbossname = r.ReadString();
        this.color = r.ReadByte();
        this.opentime = r.ReadUInt();
    }
}
/// <summary>
/// 挑战BOSS
/// </summary>
internal class CS_MBossBattle : ISerializePacket
{
    /// <summary>
    /// BossGuid
    /// </summary>
    internal string bossguid = "";
    /// <summary>
    /// Request whose body is only bossguid.
    /// </summary>
    internal CS_MBossBattle() : base((ushort)NetMsg.C2S_MBossBattle) { }
    internal CS_MBossBattle(GaldevioPacket r) : base((ushort)NetMsg.C2S_MBossBattle) { Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.bossguid);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        this.bossguid = r.ReadString();
    }
}
/// <summary>
/// 挑战BOSS结果返回
/// </summary>
internal class SC_MBossBattleRet : ISerializePacket
{
    /// <summary>
    /// Bossguid
    /// </summary>
    internal string bossguid = "";
    /// <summary>
    /// 当前挑战玩家总伤害
    /// </summary>
    internal string myhurt = "";
    /// <summary>
    /// 剩余挑战次数
    /// </summary>
    internal uint battleTimes;
    /// <summary>
    /// 总奖励集合（去重）
    /// </summary>
    internal System.Collections.Generic.List<OneReward> firstreward = new System.Collections.Generic.List<OneReward>();
    /// <summary>
    /// 基础奖励集合（去重）
    /// </summary>
    internal System.Collections.Generic.List<OneReward> commomreward = new System.Collections.Generic.List<OneReward>();
    /// <summary>
    /// Reply carrying bossguid, myhurt, battleTimes and two reward lists.
    /// </summary>
    internal SC_MBossBattleRet() : base((ushort)NetMsg.S2C_MBossBattleRet) { }
    internal SC_MBossBattleRet(GaldevioPacket r) : base((ushort)NetMsg.S2C_MBossBattleRet) { Deserialize(r); }
    /// <summary>
    /// Scalars first, then firstreward and commomreward, each prefixed by its own count.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.bossguid);
        w.Write(this.myhurt);
        w.Write(this.battleTimes);
        w.Write((uint)firstreward.Count);
        foreach (OneReward v in this.firstreward)
        {
            // t refers to the same element as v; it is what gets serialized.
            OneReward t = v;
            t.Serialize(w);
        }
        // The commomreward count follows the last firstreward item with no separator.
        w.Write((uint)commomreward.Count);
        foreach (OneReward v in this.commomreward)
        {
            OneReward t = v;
            t.Serialize(w);
        }
    }
    /// <summary>
    /// Same order as Serialize: two strings, one uint, then the two lists.
    /// </summary>
    internal override void Deserialize(GaldevioPacket r)
    {
        this.bossguid = r.ReadString();
        this.myhurt = r.ReadString();
        this.battleTimes = r.ReadUInt();
        // A count of 0 leaves firstreward empty and the next read is the commomreward count.
        uint cnt_firstreward = r.ReadUInt();
        for (uint v = 0; v < cnt_firstreward; ++v)
        {
            OneReward val = new OneReward();
            val.Deserialize(r);
            firstreward.Add(val);
        }
        uint cnt_commomreward = r.ReadUInt();
        for (uint v = 0; v < cnt_commomreward; ++v)
        {
            OneReward val = new OneReward();
            val.Deserialize(r);
            commomreward.Add(val);
        }
    }
}
/// <summary>
/// BOSS死亡返回
/// </summary>
internal class SC_MBossBattleDeathRet : ISerializePacket
{
    /// <summary>
    /// Bossguid
    /// </summary>
    internal string bossguid = "";
    /// <summary>
    /// 玩家击杀奖励
    /// </summary>
    internal System.Collections.Generic.List<OneReward> killreward = new System.Collections.Generic.List<OneReward>();
    /// <summary>
    /// Reply carrying bossguid and a count-prefixed killreward list.
    /// </summary>
    internal SC_MBossBattleDeathRet() : base((ushort)NetMsg.S2C_MBossBattleDeathRet) { }
    internal SC_MBossBattleDeathRet(GaldevioPacket r) : base((ushort)NetMsg.S2C_MBossBattleDeathRet) { Deserialize(r); }
    /// <summary>
    /// bossguid first, then the count and each OneReward.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.bossguid);
        w.Write((uint)killreward.Count);
        foreach (OneReward v in this.killreward)
        {
            v.Serialize(w);
        }
    }
    /// <summary>
    /// Reads bossguid, then the counted OneReward items.
    /// </summary>
    internal override void Deserialize(GaldevioPacket r)
    {
        this.bossguid = r.ReadString();
        uint cnt_killreward = r.ReadUInt();
        for (uint v = 0; v < cnt_killreward; ++v)
        {
            OneReward val = new OneReward();
            val.Deserialize(r);
            killreward.Add(val);
        }
    }
}
/// <summary>
/// 挑战BOSS失败返回
/// </summary>
internal class SC_MBossBattleErrRet : ISerializePacket
{
    /// <summary>
    /// 错误代码 1BOSSID不相同 2挑战次数不足 3别人在挑战
    /// </summary>
    internal uint errorcode;
    /// <summary>
    /// Bossguid
    /// </summary>
    internal string bossguid = "";
    /// <summary>
    /// Reply carrying bossguid and a uint errorcode.
    /// </summary>
    internal SC_MBossBattleErrRet() : base((ushort)NetMsg.S2C_MBossBattleErrRet) { }
    internal SC_MBossBattleErrRet(GaldevioPacket r) : base((ushort)NetMsg.S2C_MBossBattleErrRet) { Deserialize(r); }
    /// <summary>
    /// bossguid is written before errorcode even though errorcode is declared first.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.bossguid);
        w.Write(this.errorcode);
    }
    /// <summary>
    /// Reads the string then the uint, matching Serialize.
    /// </summary>
    internal override void Deserialize(GaldevioPacket r)
    {
        this.bossguid = r.ReadString();
        this.errorcode = r.ReadUInt();
    }
}
/// <summary>
/// 刷新BoosHP
/// </summary>
internal class CS_MBossRefreshHP : ISerializePacket
{
    /// <summary>
    /// 当前bossguid
    /// </summary>
    internal string bossguid = "";
    /// <summary>
    /// Request whose body is only bossguid.
    /// </summary>
    internal CS_MBossRefreshHP() : base((ushort)NetMsg.C2S_MBossRefreshHP) { }
    internal CS_MBossRefreshHP(GaldevioPacket r) : base((ushort)NetMsg.C2S_MBossRefreshHP) { Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.bossguid);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        this.bossguid = r.ReadString();
    }
}
/// <summary>
/// 刷新BossHP返回
/// </summary>
internal class SC_MBossRefreshHPRet : ISerializePacket
{
    /// <summary>
    /// 当前bossguid
    /// </summary>
    internal string bossguid = "";
    /// <summary>
    /// 当前血量
    /// </summary>
    internal string curhp = "";
    /// <summary>
    /// Reply with two strings: bossguid, then curhp.
    /// </summary>
    internal SC_MBossRefreshHPRet() : base((ushort)NetMsg.S2C_MBossRefreshHPRet) { }
    internal SC_MBossRefreshHPRet(GaldevioPacket r) : base((ushort)NetMsg.S2C_MBossRefreshHPRet) { Deserialize(r); }
    /// <summary>
    /// curhp travels as a string, like the hp fields in SC_MBossCurBossInfoRet.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.bossguid);
        w.Write(this.curhp);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        this.bossguid = r.ReadString();
        this.curhp = r.ReadString();
    }
}
/// <summary>
/// 发送红包信息
/// </summary>
internal class SC_MBossRedPacketInfo : ISerializePacket
{
    /// <summary>
    /// BossID
    /// </summary>
    internal string bossguid = "";
    /// <summary>
    /// Filled in place by Deserialize after bossguid.
    /// </summary>
    internal MBossRedPacket redpacketinfo = new MBossRedPacket();
    internal SC_MBossRedPacketInfo() : base((ushort)NetMsg.S2C_MBossRedPacketInfo) { }
    internal SC_MBossRedPacketInfo(GaldevioPacket r) : base((ushort)NetMsg.S2C_MBossRedPacketInfo) { Deserialize(r); }
    /// <summary>
    /// bossguid first, then the nested red-packet block written by MBossRedPacket itself.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.bossguid);
        this.redpacketinfo.Serialize(w);
    }
    /// <summary>
    /// Must read bossguid before handing r to the nested object.
    /// </summary>
    internal override void Deserialize(GaldevioPacket r)
    {
        this.bossguid = r.ReadString();
        this.redpacketinfo.Deserialize(r);
    }
}
/// <summary>
/// 抢红包
/// </summary>
internal class CS_MBossLootRedPacket : ISerializePacket
{
    /// <summary>
    /// Bossguid
    /// </summary>
    internal string bossguid = "";
    /// <summary>
    /// Request whose body is only bossguid.
    /// </summary>
    internal CS_MBossLootRedPacket() : base((ushort)NetMsg.C2S_MBossLootRedPacket) { }
    internal CS_MBossLootRedPacket(GaldevioPacket r) : base((ushort)NetMsg.C2S_MBossLootRedPacket) { Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.bossguid);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        this.bossguid = r.ReadString();
    }
}
/// <summary>
/// 抢红包返回
/// </summary>
internal class SC_MBossLootRedPacketRet : ISerializePacket
{
    /// <summary>
    /// 错误代码 0成功抢，1boss不同，2抢过红包次数不足
    /// </summary>
    internal byte errorcode;
    /// <summary>
    /// 当前抢过红包的次数
    /// </summary>
    internal uint loottimes;
    /// <summary>
    /// Appended to by Deserialize, so it starts empty.
    /// </summary>
    internal System.Collections.Generic.List<OneReward> rpreward = new System.Collections.Generic.List<OneReward>();
    internal SC_MBossLootRedPacketRet() : base((ushort)NetMsg.S2C_MBossLootRedPacketRet) { }
    internal SC_MBossLootRedPacketRet(GaldevioPacket r) : base((ushort)NetMsg.S2C_MBossLootRedPacketRet) { Deserialize(r); }
    /// <summary>
    /// errorcode here is a single byte, unlike the uint errorcode in SC_MBossBattleErrRet; the two
    /// are read with different widths.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.errorcode);
        w.Write(this.loottimes);
        w.Write((uint)rpreward.Count);
        foreach (OneReward v in this.rpreward)
        {
            v.Serialize(w);
        }
    }
    /// <summary>
    /// Reads the byte, the uint loottimes, then the counted rewards.
    /// </summary>
    internal override void Deserialize(GaldevioPacket r)
    {
        this.errorcode = r.ReadByte();
        this.loottimes = r.ReadUInt();
        uint cnt_rpreward = r.ReadUInt();
        for (uint v = 0; v < cnt_rpreward; ++v)
        {
            OneReward val = new OneReward();
            val.Deserialize(r);
            rpreward.Add(val);
        }
    }
}
/// <summary>
/// 当前BOSS排行榜界面
/// </summary>
internal class CS_MBossSortList : ISerializePacket
{
    /// <summary>
    /// Body-less request identified by C2S_MBossSortList alone.
    /// </summary>
    internal CS_MBossSortList() : base((ushort)NetMsg.C2S_MBossSortList) { }
    internal CS_MBossSortList(GaldevioPacket r) : base((ushort)NetMsg.C2S_MBossSortList) { Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
    }
    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
/// <summary>
/// 当前BOSS排行榜界面返回
/// </summary>
internal class SC_MBossSortListRet : ISerializePacket
{
    /// <summary>
    /// Same HurtSort list layout as the tail of SC_MBossCurBossInfoRet, sent here with no preceding
    /// fields.
    /// </summary>
    internal System.Collections.Generic.List<HurtSort> sortlist = new System.Collections.Generic.List<HurtSort>();
    internal SC_MBossSortListRet() : base((ushort)NetMsg.S2C_MBossSortListRet) { }
    internal SC_MBossSortListRet(GaldevioPacket r) : base((ushort)NetMsg.S2C_MBossSortListRet) { Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        // Count then each HurtSort; an empty list writes just 0.
        w.Write((uint)sortlist.Count);
        foreach (HurtSort v in this.sortlist)
        {
            v.Serialize(w);
        }
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        // Reads the count, then creates and fills that many HurtSort entries in order.
        uint cnt_sortlist = r.ReadUInt();
        for (uint v = 0; v < cnt_sortlist; ++v)
        {
            HurtSort val = new HurtSort();
            val.Deserialize(r);
            sortlist.Add(val);
        }
    }
}

//[协议]服务器开关
internal class SC_ServerSwitch : ISerializePacket
{
    /// <summary>
    /// A signed int, written before flag.
    /// </summary>
    internal int id;
    internal bool flag;
    internal SC_ServerSwitch()
        : base((int)MessageID.SC_SERVERSWITCH)
    { }

    internal SC_ServerSwitch(GaldevioPacket r)
        : base((int)MessageID.SC_SERVERSWITCH)
    {
        this.Deserialize(r);
    }

    /// <summary>
    /// Writes id and then flag; Deserialize calls ReadInt and then ReadBool in that same order.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.id);
        w.Write(this.flag);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.id = r.ReadInt();
        this.flag = r.ReadBool();
    }

}

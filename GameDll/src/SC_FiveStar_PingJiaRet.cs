//[协议]5星好评

internal class SC_FiveStar_PingJiaRet : ISerializePacket
{
    /// <summary>
    /// The only payload string; it starts empty and is replaced by Deserialize.
    /// </summary>
    internal string str="";
    internal SC_FiveStar_PingJiaRet()
        : base((int)MessageID.SC_FIVESTAR_PINGJIARET)
    { }

    internal SC_FiveStar_PingJiaRet(GaldevioPacket r)
        : base((int)MessageID.SC_FIVESTAR_PINGJIARET)
    {
        this.Deserialize(r);
    }

    /// <summary>
    /// Writes only str, which Deserialize mirrors with one ReadString.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.str);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.str = r.ReadString();
    }
}

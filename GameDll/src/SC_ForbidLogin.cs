///禁止登陆
internal class SC_ForbidLogin : ISerializePacket
{
    /// <summary>
    /// The text the message carries, empty until it is set or read.
    /// </summary>
    internal string TipMsg = "";
    internal SC_ForbidLogin()
        : base((int)MessageID.SC_FORBIDLOGIN)
    { }

    /// <summary>
    /// Reads TipMsg from the packet at construction.
    /// </summary>
    internal SC_ForbidLogin(GaldevioPacket r)
        : base((int)MessageID.SC_FORBIDLOGIN)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.TipMsg);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.TipMsg = r.ReadString();
    }

}

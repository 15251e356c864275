//[协议]清除加经验的表情

internal class SC_CleanTmexp : ISerializePacket
{
    /// <summary>
    /// A notification with no body; both methods are empty, so the MessageID.SC_CLEANTMEXP tag is
    /// the whole message.
    /// </summary>
    internal SC_CleanTmexp()
        : base((int)MessageID.SC_CLEANTMEXP)
    { }

    internal SC_CleanTmexp(GaldevioPacket r)
        : base((int)MessageID.SC_CLEANTMEXP)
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

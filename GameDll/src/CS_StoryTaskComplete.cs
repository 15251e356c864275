//[协议]剧情类型任务的完成
internal class CS_StoryTaskComplete : ISerializePacket
{
    /// <summary>
    /// A signed 32-bit value on the wire, read with ReadInt, the same type as the defid that
    /// SC_StoryTaskId carries.
    /// </summary>
    internal int defid;

    internal CS_StoryTaskComplete()
        : base((int)MessageID.CS_STORYTASKCOMPLETE)
    { }

    internal CS_StoryTaskComplete(GaldevioPacket r)
        : base((int)MessageID.CS_STORYTASKCOMPLETE)
    {
        this.Deserialize(r);
    }

    /// <summary>
    /// Writes the single int field, and Deserialize mirrors it.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.defid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.defid = r.ReadInt();
    }
}

//[协议]完成修炼系统的神秘任务


internal class CS_StudyTaskComplete : ISerializePacket
{
    /// <summary>
    /// Written first as a uint, followed by the islog flag.
    /// </summary>
    internal uint id;
    internal bool islog;
    internal CS_StudyTaskComplete()
        : base((int)MessageID.CS_STUDYTASKCOMPLETE)
    { }

    internal CS_StudyTaskComplete(GaldevioPacket r)
        : base((int)MessageID.CS_STUDYTASKCOMPLETE)
    {
        this.Deserialize(r);
    }

    /// <summary>
    /// The order is id and then islog; Deserialize reads a uint and then a bool, so swapping the
    /// two writes would misread both fields.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.id);
        w.Write(this.islog);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.id = r.ReadUInt();
        this.islog =r.ReadBool();
    }

}

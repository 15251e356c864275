//[协议]完成修炼系统的神秘任务的返回
internal class SC_StudyTaskComplete : ISerializePacket
{
    /// <summary>
    /// The only payload, a uint of the same type as id in CS_StudyTaskComplete.
    /// </summary>
    internal uint id;
    internal SC_StudyTaskComplete()
        : base((int)MessageID.SC_STUDYTASKCOMPLETE)
    { }

    /// <summary>
    /// Reads id at construction.
    /// </summary>
    internal SC_StudyTaskComplete(GaldevioPacket r)
        : base((int)MessageID.SC_STUDYTASKCOMPLETE)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.id);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.id = r.ReadUInt();
    }
}

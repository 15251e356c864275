/// <summary>
/// Replies under packet id 0x1108 with a uint errorcode followed by one XSTaskInfo. The XSTaskInfo
/// is created with the packet and reads and writes its own fields in place.
/// </summary>
internal class SC_MissionXSRecievRet : ISerializePacket
{
    internal uint errorcode;
    internal XSTaskInfo taskinfo = new XSTaskInfo();

    internal SC_MissionXSRecievRet() : base(0x1108)
    {
    }

    internal SC_MissionXSRecievRet(GaldevioPacket r) : base(0x1108)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.errorcode);
        this.taskinfo.Serialize(w);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.errorcode = r.ReadUInt();
        this.taskinfo.Deserialize(r);
    }
}

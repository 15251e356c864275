/// <summary>
/// Lays out packet 0x110a as errorcode and finishid as uints, then the success bool, then an
/// XSTaskInfo that writes its own fields. The nested info is written every time and is created with
/// the packet, so Deserialize fills it in place.
/// </summary>
internal class SC_MissionXSFinishRet : ISerializePacket
{
    internal uint errorcode;
    internal uint finishid;
    internal bool success;
    internal XSTaskInfo taskinfo = new XSTaskInfo();

    internal SC_MissionXSFinishRet() : base(0x110a)
    {
    }

    internal SC_MissionXSFinishRet(GaldevioPacket r) : base(0x110a)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.errorcode);
        w.Write(this.finishid);
        w.Write(this.success);
        this.taskinfo.Serialize(w);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.errorcode = r.ReadUInt();
        this.finishid = r.ReadUInt();
        this.success = r.ReadBool();
        this.taskinfo.Deserialize(r);
    }
}

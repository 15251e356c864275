/// <summary>
/// Replies under packet id 0x150f with a one-byte errorcode, unlike the uint codes in the other
/// replies, followed by the fabaouuid string. The byte width must match on both sides.
/// </summary>
internal class SC_FabaoUpColorRet : ISerializePacket
{
    internal byte errorcode;
    internal string fabaouuid = "";

    internal SC_FabaoUpColorRet() : base(0x150f)
    {
    }

    internal SC_FabaoUpColorRet(GaldevioPacket r) : base(0x150f)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.errorcode);
        w.Write(this.fabaouuid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.errorcode = r.ReadByte();
        this.fabaouuid = r.ReadString();
    }
}

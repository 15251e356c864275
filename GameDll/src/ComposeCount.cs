/// <summary>
/// How many times energy blocks of one colour (ComposeType) were composed today
/// (SC_FabaoMulctInfo, SC_FabaoMulctUpdate).
/// </summary>
internal class ComposeCount
{
    internal uint ComposeType;

    internal uint count;

    internal void Serialize(GaldevioPacket w)
    {
        w.Write(this.ComposeType);
        w.Write(this.count);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        this.ComposeType = r.ReadUInt();
        this.count = r.ReadUInt();
    }
}

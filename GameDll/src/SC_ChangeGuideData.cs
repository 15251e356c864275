//[协议]更改guid 值
internal class SC_ChangeGuideData : ISerializePacket
{
    /// <summary>
    /// A signed 32-bit value, written with Write(int) and read with ReadInt, so both ends must
    /// agree that it is signed.
    /// </summary>
    internal int value;
    internal SC_ChangeGuideData()
        : base((int)MessageID.SC_CHANGEGUIDEDATA)
    { }

    /// <summary>
    /// Reads value at construction.
    /// </summary>
    internal SC_ChangeGuideData(GaldevioPacket r)
        : base((int)MessageID.SC_CHANGEGUIDEDATA)

    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.value);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.value = r.ReadInt();
    }

}

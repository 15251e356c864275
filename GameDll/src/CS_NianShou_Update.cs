/// <summary>
/// Holds a single BossLevel value, which Serialize writes and Deserialize reads back; the
/// constructor that takes a packet fills it straight from the reader.
/// </summary>
internal class CS_NianShou_Update : ISerializePacket 
{
	internal uint BossLevel;
	internal CS_NianShou_Update ()
		: base (5702)
	{
	}
	
	internal CS_NianShou_Update (GaldevioPacket r)
		: base (5702)
	{
		Deserialize (r);
	}
	
	internal override void Serialize (GaldevioPacket w)
	{
        w.Write(BossLevel);
	}
	
	internal override void Deserialize (GaldevioPacket r)
	{
		BossLevel=r.ReadUInt();
	}
}

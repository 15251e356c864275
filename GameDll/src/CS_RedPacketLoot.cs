/// <summary>
/// Holds one byte, id, which Serialize writes and Deserialize reads; building from a packet reads
/// it at once, and both constructors pass 5717 to the base.
/// </summary>
internal class CS_RedPacketLoot : ISerializePacket 
{
	internal byte id;
	internal CS_RedPacketLoot ()
		: base (5717)
	{
	}
	
	internal CS_RedPacketLoot (GaldevioPacket r)
		: base (5717)
	{
		Deserialize (r);
	}
	
	internal override void Serialize (GaldevioPacket w)
	{
        w.Write(id);
	}
	
	internal override void Deserialize (GaldevioPacket r)
	{
		id=r.ReadByte();
	}
}

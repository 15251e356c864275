/// <summary>
/// Holds one byte, id, which Serialize writes and Deserialize reads; building from a packet reads
/// it at once, and both constructors pass 5715 to the base.
/// </summary>
internal class CS_RedPacketCurNum : ISerializePacket 
{
	internal byte id;
	internal CS_RedPacketCurNum ()
		: base (5715)
	{
	}
	
	internal CS_RedPacketCurNum (GaldevioPacket r)
		: base (5715)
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

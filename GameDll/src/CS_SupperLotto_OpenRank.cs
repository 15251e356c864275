/// <summary>
/// Holds one uint, Type, which Serialize writes and Deserialize reads; building from a packet reads
/// it at once, and both constructors pass 5729 to the base.
/// </summary>
internal class CS_SupperLotto_OpenRank : ISerializePacket 
{
	internal uint Type;
	internal CS_SupperLotto_OpenRank ()
		: base (5729)
	{
	}
	
	internal CS_SupperLotto_OpenRank (GaldevioPacket r)
		: base (5729)
	{
		Deserialize (r);
	}
	
	internal override void Serialize (GaldevioPacket w)
	{
        w.Write(Type);
	}
	
	internal override void Deserialize (GaldevioPacket r)
	{
		Type=r.ReadUInt();
	}
}

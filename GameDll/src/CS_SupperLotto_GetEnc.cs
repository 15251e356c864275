/// <summary>
/// Holds one byte, num, which Serialize writes and Deserialize reads; building from a packet reads
/// it at once, and both constructors pass 5727 to the base.
/// </summary>
internal class CS_SupperLotto_GetEnc : ISerializePacket 
{
	internal byte num;
	internal CS_SupperLotto_GetEnc ()
		: base (5727)
	{
	}
	
	internal CS_SupperLotto_GetEnc (GaldevioPacket r)
		: base (5727)
	{
		Deserialize (r);
	}
	
	internal override void Serialize (GaldevioPacket w)
	{
        w.Write(num);
	}
	
	internal override void Deserialize (GaldevioPacket r)
	{
		num=r.ReadByte();
	}
}

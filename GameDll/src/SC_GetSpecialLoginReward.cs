/// <summary>
/// Carries a byte errorcode followed by a uint id, which are written and read in that order;
/// swapping the order on only one side would misread both values.
/// </summary>
internal class SC_GetSpecialLoginReward : ISerializePacket 
{
	internal byte errorcode;
	internal uint id;
	internal SC_GetSpecialLoginReward ()
		: base (5700)
	{
	}
	
	internal SC_GetSpecialLoginReward (GaldevioPacket r)
		: base (5700)
	{
		Deserialize (r);
	}
	
	internal override void Serialize (GaldevioPacket w)
	{
        w.Write(errorcode);
        w.Write(id);
	}
	
	internal override void Deserialize (GaldevioPacket r)
	{
		errorcode=r.ReadByte();
		id=r.ReadUInt();
	}
}

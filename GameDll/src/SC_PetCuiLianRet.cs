/// <summary>
/// Message 6194, the reply to CS_PetCuiLian: an error code, 0 on success.
/// </summary>
internal class SC_PetCuiLianRet : ISerializePacket
{
	internal byte err;

	internal SC_PetCuiLianRet()
		: base(6194)
	{
	}

	internal SC_PetCuiLianRet(GaldevioPacket r)
		: base(6194)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(err);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		err = r.ReadByte();
	}
}

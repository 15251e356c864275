/// <summary>
/// Carries one string, masGuid, which is empty by default; Serialize and Deserialize handle only
/// that field.
/// </summary>
internal class CS_FactionTanhe : ISerializePacket
{
	internal string masGuid = "";

	internal CS_FactionTanhe() : base(2329)
	{
	}

	internal CS_FactionTanhe(GaldevioPacket r) : base(2329)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.masGuid);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.masGuid = r.ReadString();
	}
}

/// <summary>
/// Carries only facname, a string that defaults to empty, so an unset instance serializes an empty
/// string.
/// </summary>
internal class CS_FactionSearchOne : ISerializePacket
{
	internal string facname = "";

	internal CS_FactionSearchOne() : base(2315)
	{
	}

	internal CS_FactionSearchOne(GaldevioPacket r) : base(2315)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.facname);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.facname = r.ReadString();
	}
}

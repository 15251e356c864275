/// <summary>
/// Has no fields, so Serialize and Deserialize write and read nothing and the packet body stays
/// empty.
/// </summary>
internal class CS_FactionBaseInfo : ISerializePacket
{
	internal CS_FactionBaseInfo() : base(2323)
	{
	}

	internal CS_FactionBaseInfo(GaldevioPacket r) : base(2323)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
	}

	internal override void Deserialize(GaldevioPacket r)
	{
	}
}

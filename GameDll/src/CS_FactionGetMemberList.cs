/// <summary>
/// Has no fields: both constructors pass 2317 to the base, and the two methods write and read
/// nothing.
/// </summary>
internal class CS_FactionGetMemberList : ISerializePacket
{
	internal CS_FactionGetMemberList() : base(2317)
	{
	}

	internal CS_FactionGetMemberList(GaldevioPacket r) : base(2317)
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

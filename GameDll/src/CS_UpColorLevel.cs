/// <summary>
/// Message 6195: awaken (colour up) the partner with this uuid. The reply is SC_UpColorLevel (6196).
/// </summary>
internal class CS_UpColorLevel : ISerializePacket
{
	internal string uuid = "";

	internal CS_UpColorLevel()
		: base(6195)
	{
	}

	internal CS_UpColorLevel(GaldevioPacket r)
		: base(6195)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(uuid);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
	}
}

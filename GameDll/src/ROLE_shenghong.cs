/// <summary>
/// CS_EquipOrFaBaoShengHong carries two strings, itype then uuid, and SC_EquipOrFaBaoShengHongRet
/// carries a single uint errorcode. Each Deserialize reads in its Serialize order.
/// </summary>
internal class CS_EquipOrFaBaoShengHong : ISerializePacket
{
	internal string itype = "";

	internal string uuid = "";

	internal CS_EquipOrFaBaoShengHong()
		: base(6197)
	{
	}

	internal CS_EquipOrFaBaoShengHong(GaldevioPacket r)
		: base(6197)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		// itype is written first. Both fields are plain strings, so swapping these lines would
		// swap their values on read without any error.
		w.Write(itype);
		w.Write(uuid);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		itype = r.ReadString();
		uuid = r.ReadString();
	}
}

internal class SC_EquipOrFaBaoShengHongRet : ISerializePacket
{
	internal uint errorcode;

	internal SC_EquipOrFaBaoShengHongRet()
		: base(6198)
	{
	}

	internal SC_EquipOrFaBaoShengHongRet(GaldevioPacket r)
		: base(6198)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(errorcode);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		errorcode = r.ReadUInt();
	}
}

/// <summary>
/// CS_EquipUpStar carries a uuid and a usetype byte. SC_EquipUpStarRet carries a uuid followed by
/// four byte fields and four uint fields. Both mirror Serialize and Deserialize over a
/// GaldevioPacket.
/// </summary>
internal class CS_EquipUpStar : ISerializePacket
{
	internal string uuid = "";

	internal byte usetype;

	internal CS_EquipUpStar()
		: base(6186)
	{
	}

	internal CS_EquipUpStar(GaldevioPacket r)
		: base(6186)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(uuid);
		w.Write(usetype);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
		usetype = r.ReadByte();
	}
}

internal class SC_EquipUpStarRet : ISerializePacket
{
	internal byte usetype;

	internal byte err;

	internal byte issuc;

	internal byte isdou;

	internal uint addexp;

	internal uint addvalue;

	internal uint addsucratio;

	internal uint addlucky;

	internal string uuid = "";

	internal SC_EquipUpStarRet()
		: base(6187)
	{
	}

	internal SC_EquipUpStarRet(GaldevioPacket r)
		: base(6187)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		// uuid is written first even though it is declared last. The wire order is the order of
		// these Write calls, and Deserialize reads the same sequence.
		w.Write(uuid);
		w.Write(usetype);
		w.Write(err);
		w.Write(issuc);
		w.Write(isdou);
		w.Write(addexp);
		w.Write(addvalue);
		w.Write(addsucratio);
		w.Write(addlucky);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
		usetype = r.ReadByte();
		err = r.ReadByte();
		issuc = r.ReadByte();
		isdou = r.ReadByte();
		addexp = r.ReadUInt();
		addvalue = r.ReadUInt();
		addsucratio = r.ReadUInt();
		addlucky = r.ReadUInt();
	}
}

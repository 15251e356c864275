/// <summary>
/// Carries a single uint facid; Serialize writes it and Deserialize reads it back, with no other
/// content.
/// </summary>
internal class CS_FactionDelete : ISerializePacket
{
	internal uint facid;

	internal CS_FactionDelete() : base(2311)
	{
	}

	internal CS_FactionDelete(GaldevioPacket r) : base(2311)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.facid);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.facid = r.ReadUInt();
	}
}

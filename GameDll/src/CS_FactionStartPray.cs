/// <summary>
/// Carries a single uint praytype, written by Serialize and read by Deserialize, with no other
/// payload.
/// </summary>
internal class CS_FactionStartPray : ISerializePacket
{
	internal uint praytype;

	internal CS_FactionStartPray() : base(2336)
	{
	}

	internal CS_FactionStartPray(GaldevioPacket r) : base(2336)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.praytype);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.praytype = r.ReadUInt();
	}
}

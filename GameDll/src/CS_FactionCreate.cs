/// <summary>
/// Carries facname and facicon, written as a string first and then a uint.
/// </summary>
internal class CS_FactionCreate : ISerializePacket
{
	internal string facname = "";
	internal uint facicon;

	internal CS_FactionCreate() : base(2306)
	{
	}

	internal CS_FactionCreate(GaldevioPacket r) : base(2306)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.facname);
		w.Write(this.facicon);
	}

	/// <summary>
	/// Reads in the same order that Serialize writes, string then uint, so the two methods must
	/// change together.
	/// </summary>
	internal override void Deserialize(GaldevioPacket r)
	{
		this.facname = r.ReadString();
		this.facicon = r.ReadUInt();
	}
}

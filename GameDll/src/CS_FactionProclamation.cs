/// <summary>
/// Carries a byte type and a string text.
/// </summary>
internal class CS_FactionProclamation : ISerializePacket
{
	internal byte type;
	internal string text = "";

	internal CS_FactionProclamation() : base(2321)
	{
	}

	internal CS_FactionProclamation(GaldevioPacket r) : base(2321)
	{
		this.Deserialize(r);
	}

	/// <summary>
	/// Text goes out before type, even though type is declared first; Deserialize reads them in
	/// this same order.
	/// </summary>
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.text);
		w.Write(this.type);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.text = r.ReadString();
		this.type = r.ReadByte();
	}
}

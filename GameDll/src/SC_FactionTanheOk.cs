/// <summary>
/// Carries errorcode then newmas, a uint followed by a string that defaults to empty; Deserialize
/// reads them back in that order.
/// </summary>
internal class SC_FactionTanheOk : ISerializePacket
{
	internal uint errorcode;
	internal string newmas = "";

	internal SC_FactionTanheOk() : base(2331)
	{
	}

	internal SC_FactionTanheOk(GaldevioPacket r) : base(2331)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.errorcode);
		w.Write(this.newmas);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.errorcode = r.ReadUInt();
		this.newmas = r.ReadString();
	}
}

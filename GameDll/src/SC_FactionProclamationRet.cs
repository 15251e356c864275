/// <summary>
/// Carries errorcode, text and type; as in CS_FactionProclamation, text is written before type, and
/// Deserialize reads errorcode, then text, then type.
/// </summary>
internal class SC_FactionProclamationRet : ISerializePacket
{
	internal uint errorcode;
	internal byte type;
	internal string text = "";

	internal SC_FactionProclamationRet() : base(2322)
	{
	}

	internal SC_FactionProclamationRet(GaldevioPacket r) : base(2322)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.errorcode);
		w.Write(this.text);
		w.Write(this.type);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.errorcode = r.ReadUInt();
		this.text = r.ReadString();
		this.type = r.ReadByte();
	}
}
